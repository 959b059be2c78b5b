/*
 * Exposes a remote WCF service to COM clients as an AppServer-style object. Each public method
 * forwards its call to the channel held in com, first reshaping COM variant arguments into object
 * arrays where the contract needs them. Set_Appserver must be called first to build the channel.
 * ProgramLogin stores its input so that InicializaServer can later rebuild the channel and replay
 * the login. Errors reach the caller as COMException: server faults pass their message through,
 * while a lost connection or timeout leads, in some methods, to one reconnect and one retry of the
 * same call and, in others, to an inactivity message.
 */
using System;
using System.ServiceModel;
using KactusDiscovery;
using System.Runtime.InteropServices;
using Gateway.ServiceReference;
using System.ServiceModel.Channels;

namespace Gateway
{
    /// <summary>
    /// Registered for COM under this ProgId and Guid; AutoDual generates a class interface covering
    /// every public method, so both late- and early-bound COM clients reach the AppServer and
    /// bridge methods.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KNmNovRlBD.KNmNovRl")]
    [Guid("37C2B7FD-7D47-4B54-B55E-57FD5772E9BC")]
    public class AppServerBridge : IAppServerBridge, Midas.IAppServer, IDisposable
    {
        #region "Inicializa Server"
        /// <summary>
        /// Channel to the remote service, null until Set_Appserver runs; a call made before that
        /// throws NullReferenceException, which each method's last catch turns into a COMException.
        /// Set_Appserver and Dispose cast it to IClientChannel.
        /// </summary>
        IAppServiceWcf com;
        /// <summary>
        /// g_data_in keeps the input of the last ProgramLogin call so a reconnect can log in again
        /// with it; g_data_out only receives the output of that replayed login.
        /// </summary>
        object g_data_in, g_data_out;
        /// <summary>
        /// Error text from the replayed login, used as the COMException message when that login
        /// returns 1.
        /// </summary>
        string g_Txterror;
        /// <summary>
        /// Endpoint from the last Set_Appserver call, reused by InicializaServer to reconnect to
        /// the same server.
        /// </summary>
        string g_host, g_port;
        /// <summary>
        /// Appended to the exception type name when a lost connection or timeout is reported rather
        /// than retried; the two are joined with no separator in the AppServer and generic methods
        /// and with two spaces in the specific ones.
        /// </summary>
        private string InactivityMessage = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";


        /// <summary>
        /// COM creation through the ProgId needs a public parameterless constructor; no channel
        /// exists until Set_Appserver is called.
        /// </summary>
        public AppServerBridge()
        {
        }

        /// <summary>
        /// Reconnects after a lost connection: rebuilds the channel to the stored host and port,
        /// then repeats the last login with its saved input, before the failed call is retried. If
        /// no login has been made yet, g_data_in is null and is passed as a null array.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_host,g_port);
            // A result of 1 is a failed login. ProgramLogin also returns 1 when it catches a
            // communication failure or timeout, so a login that still cannot reach the server
            // ends here with a COM error carrying that text.
            if (this.ProgramLogin(this.g_data_in, out this.g_data_out, out this.g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }


        public void Set_Appserver(string host, string port)
        {
            g_host = host;
            g_port = port;
            // Each call builds a new channel. The old one is aborted, as it may be faulted or
            // point at a server that is gone.
            if (com != null)
            {
                ((IClientChannel)com).Abort();
            }
            // The new channel carries no login; InicializaServer follows this with ProgramLogin.
            com = new ServiceWrapper<IAppServiceWcf>(host, port).Channel;
        }

        void OnChannelFaulted(object sender, EventArgs e)
        {
        }
        #endregion


        #region "Interface IAppServer"
        //----------------------------------------------------------------------------------------------
        // Integración de AppServer
        //----------------------------------------------------------------------------------------------
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // Forwards the update delta; a lost connection or timeout leads to one reconnect
            // through InicializaServer and one repeat of the call, and a failure in that repeat is
            // not caught here and reaches COM unwrapped.
            object pDataOUT;
            try
            {
                pDataOUT = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (pDataOUT == null)
                {
                    // A null result is returned as DBNull.Value, which COM interop marshals as
                    // VT_NULL rather than VT_EMPTY.
                    return System.DBNull.Value;
                }
                else
                {
                    return pDataOUT;
                }
            }
            catch (FaultException ex)
            {
                // FaultException derives from CommunicationException, so it has to be caught
                // first; server faults are reported with their own message and are never retried.
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                pDataOUT = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (pDataOUT == null)
                {
                    return System.DBNull.Value;
                }
                else
                {
                    return pDataOUT;
                }                
            }
            catch (TimeoutException )
            {
                InicializaServer();
                pDataOUT = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (pDataOUT == null)
                {
                    return System.DBNull.Value;
                }
                else
                {
                    return pDataOUT;
                }
            }           
            catch (Exception ex)
            {
                // Any other error, for example NullReferenceException when no channel exists, is
                // reported as its full type name followed directly by its message.
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // Params is normalised to an object[] for the contract: DBNull becomes a one-element
            // array holding an empty string, an object[] is passed as is, and any other value is
            // wrapped, so Params = 5 is sent as a one-element array holding 5.
            object[] paramAS_GetRecords;

            if (CommandText == null)
            {
                CommandText = "";
            }
            //26-01-2008 correccion de bug para recibir cualquier tipo de datos en forma generica
            if (Params is System.DBNull)
            {
                Params = "";
            }

            if (Params is object[] && !(Params is System.DBNull))
            {
                paramAS_GetRecords = (object[])Params;
            }
            else
            {
                paramAS_GetRecords = new object[1];
                paramAS_GetRecords[0] = Params;
            }
            //fin de correccion

            object retorno;

            try
            {
                retorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref paramAS_GetRecords, ref OwnerData);
                // The caller's Params is set to an empty string after the call; the array the
                // server returns through the ref is not passed back.
                Params = "";
                return retorno;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Both CommunicationException and TimeoutException trigger one reconnect and one
                // retry; an exception thrown by the retry leaves this method unwrapped.
                InicializaServer();
                retorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref paramAS_GetRecords, ref OwnerData);
                Params = "";
                return retorno;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                retorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref paramAS_GetRecords, ref OwnerData);
                Params = "";
                return retorno;
            }            
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
       }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            // DBNull is sent as a one-element array holding an empty string; any other value must
            // already be an object[], because this cast runs outside the try and a mismatch throws
            // InvalidCastException straight to the caller.
            object[] paramAS_DataRequest;

            //26-01-2008 correccion de bug para recibir cualquier tipo de datos en forma generica
            if (!(Data is System.DBNull))
            {
                paramAS_DataRequest = (object[])Data;
            }
            else
            {
                paramAS_DataRequest = new object[1];
                paramAS_DataRequest[0] = "";
            }
            //fin de correccion

            try
            {
                return com.AS_DataRequest(ProviderName, paramAS_DataRequest);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Only a lost connection is retried here; a timeout is reported with the
                // inactivity message.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, paramAS_DataRequest);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + InactivityMessage);
            }            
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }    
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Same policy as AS_DataRequest: reconnect and retry once on a lost connection,
                // inactivity message on a timeout.
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + InactivityMessage);
            }            
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }    
         
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + InactivityMessage);
            }            
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }    
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Same policy as AS_DataRequest: one reconnect and retry on a lost connection
                // only.
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + InactivityMessage);
            }            
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }    
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                // Never retried: a lost connection is reported with its own message and a timeout
                // with the inactivity message.
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + InactivityMessage);
            }            
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }    
        }
        #endregion

        #region "Metodos Genericos"

        //LOGIN PARA PROGRAMAS---------------------------------------    
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Saved before the call so that a later reconnect replays this login, whether or
                // not it succeeds.
                g_data_in = p_data_in;
                object[] dataout;
                // A p_data_in that is not an object[] throws InvalidCastException here, which the
                // last catch turns into a COMException carrying only its message.
                int returnvalue = com.ProgramLogin((object[])p_data_in,out  dataout,out p_txtError);  
                p_data_out = dataout;
                // The server's result is returned unchanged; InicializaServer treats 1 as a failed
                // login.
                return returnvalue;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException e)
            {
                // On a lost connection this returns 1, as a failed login does, and puts the error
                // text in p_txtError rather than throwing.
                p_data_out = 0;
                p_txtError = e.Message;
                return 1;
            }
            catch (TimeoutException e)
            {
                // Same handling as a lost connection: output 0, error text in p_txtError, result
                // 1.
                p_data_out = 0;
                p_txtError = e.Message;
                return 1;
            }            
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }    
        }
        
        //18/01/2008 Se agrega entrada de parametros a la interface para que sean recibidos de forma correcta en VFP
        public int Generic(object pDataIN, out object pDataOUT) 
        {
            // DBNull becomes a one-element array holding an empty string; anything else must be an
            // object[], and because this cast runs before the try, a mismatch throws
            // InvalidCastException uncaught.
            object[] pDatain;
            if (pDataIN is System.DBNull)
            {
                pDatain = new object[1];
                pDatain[0] = "";
            }
            else
            {
                pDatain = (object[])pDataIN;
            }

            try
            {
                object[] pDataout;
                int returnvalue = com.Generic(pDatain, out pDataout);
                pDataOUT = pDataout;
                return returnvalue;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException e)
            {
                // Generic is never retried; a lost connection and a timeout both give the
                // inactivity message.
                throw new COMException(e.GetType().FullName + InactivityMessage);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + InactivityMessage);
            }            
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }    
        }
        #endregion

        #region "Metodos Especificos"

        /// <summary>
        /// The methods from here to AsignaEmpresa are never retried; they join the exception type
        /// name and text with two spaces, and their casts of arguments to object[] run inside the
        /// try, so a mismatch becomes a COMException.
        /// </summary>
        public DateTime BuscarFechaServidor()
        { 
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }            
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }    
            
        }

        public void ActualizarSalidas(string pStCodProg)
        { 
            try
            {
                // Passes the program code through unchanged; nothing is returned to the caller.
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }             
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }    
            
        }
        
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        { 
            try
            {
                object[] pDataOut;
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out pDataOut);
                // The server's array is handed back to COM through the object out parameter.
                pDataOUT = pDataOut;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }             
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }    
            
        }

        public int GenerarRMT(object pDataIN)
        { 
            try
            {
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }             
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }    
            
        }

        public void AsignaEmpresa(object pDataIN)
        { 
            try
            {
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }             
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }    
            
        }

        /// <summary>
        /// Unlike the other specific methods, a lost connection or timeout here leads to one
        /// reconnect and one repeat of the call; the repeat casts pDataIN again, and its failures
        /// are not caught.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        { 
            object[] pDataout;
            int returnvalue;
            
            try
            {
                returnvalue = com.EjecutarSQL((object[])pDataIN, out pDataout, out pStError);
                pDataOUT = pDataout;
                return returnvalue;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                returnvalue = com.EjecutarSQL((object[])pDataIN, out pDataout, out pStError);
                pDataOUT = pDataout;
                return returnvalue;

            }
            catch (TimeoutException)
            {
                InicializaServer();
                returnvalue = com.EjecutarSQL((object[])pDataIN, out pDataout, out pStError);
                pDataOUT = pDataout;
                return returnvalue;
            }            
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }    
        }
        #endregion

        #region "Implementacion Interface Disposable"

        /// <summary>
        /// A faulted channel must be aborted, because Close on a faulted channel throws. Only the
        /// current channel is released. Channels replaced by Set_Appserver are aborted there.
        /// </summary>
        public void Dispose()
        {
            // Nothing is released if Set_Appserver was never called.
            if (com != null)
            {
                IClientChannel channel = (IClientChannel)com;
                if (channel.State == CommunicationState.Faulted)
                {
                    channel.Abort();
                }
                else
                {
                    channel.Close();
                }
            }
        }
        #endregion    
    }
}
