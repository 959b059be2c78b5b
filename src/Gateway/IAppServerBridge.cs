/*
 * Declares the COM-visible interface, with a fixed Guid, for the bridge's own operations: channel
 * setup, program login and the generic and specific server calls, with array arguments typed
 * object so COM clients can pass variants.
 */
using System;
using System.Runtime.InteropServices;

namespace Gateway
{
    [ComVisible(true)]
    [Guid("D3819A22-9AAA-4920-8EB9-38684CB381AC")]
    public interface IAppServerBridge
    {
        /// <summary>
        /// Must be called before the other members; it creates the channel they all use.
        /// </summary>
        void Set_Appserver(string host, string port);

        //LOGIN PARA PROGRAMAS---------------------------------------    
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);        

        int Generic(object pDataIN, out object pDataOUT);

        DateTime BuscarFechaServidor();

        void ActualizarSalidas(string pStCodProg);

        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        int GenerarRMT(object pDataIN);        

        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
