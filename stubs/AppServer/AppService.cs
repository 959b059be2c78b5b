// Stand-in for the application server: answers each IAppServiceWcf call from the request, the
// session's login and company, and provider rows held in memory for all sessions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Gateway.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppService : IAppServiceWcf
    {
        public static readonly Dictionary<string, string> Users = new Dictionary<string, string>();
        public static readonly Dictionary<string, List<object>> Providers = new Dictionary<string, List<object>>();
        public static readonly List<string> Salidas = new List<string>();

        string user, company;

        /// <summary>
        /// Prints the call and refuses it while the session has not logged in.
        /// </summary>
        void Serve(string call)
        {
            Console.WriteLine(user + " " + call);
            if (user == null)
            {
                throw new FaultException("Debe iniciar sesión antes de llamar a " + call);
            }
        }

        List<object> Rows(string ProviderName)
        {
            List<object> rows;
            if (!Providers.TryGetValue(ProviderName, out rows))
            {
                throw new FaultException("Proveedor desconocido: " + ProviderName);
            }
            return rows;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Serve("AS_ApplyUpdates " + ProviderName);
            if (!Providers.ContainsKey(ProviderName))
            {
                Providers[ProviderName] = new List<object>();
            }
            Providers[ProviderName].AddRange((object[])Delta);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Serve("AS_GetRecords " + ProviderName);
            object[] rows = Rows(ProviderName).ToArray();
            if (Count >= 0)
            {
                rows = rows.Take(Count).ToArray();
            }
            RecsOut = rows.Length;
            return rows;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Serve("AS_DataRequest " + ProviderName);
            return new object[] { ProviderName }.Concat(Data).ToArray();
        }

        public object AS_GetProviderNames()
        {
            Serve("AS_GetProviderNames");
            return string.Join(",", Providers.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Serve("AS_GetParams " + ProviderName);
            return new object[] { ProviderName, Rows(ProviderName).Count };
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Serve("AS_RowRequest " + ProviderName);
            return Rows(ProviderName)[Convert.ToInt32(Row)];
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Serve("AS_Execute " + ProviderName + " " + CommandText);
            if (CommandText != "DELETE")
            {
                throw new FaultException("Comando no soportado: " + CommandText);
            }
            object[] keys = Params as object[] ?? new object[] { Params };
            OwnerData = Rows(ProviderName).RemoveAll(row => keys.Contains(((object[])row)[0]));
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Console.WriteLine("ProgramLogin " + pDataIN[0]);
            string password;
            if (Users.TryGetValue(Convert.ToString(pDataIN[0]), out password) && password == Convert.ToString(pDataIN[1]))
            {
                user = Convert.ToString(pDataIN[0]);
                pDataOUT = new object[] { user };
                pStError = "";
                return 0;
            }
            pDataOUT = null;
            pStError = "Usuario o contraseña incorrectos";
            return 1;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Serve("Generic");
            pDataOUT = new object[] { user, company }.Concat(pDataIN).ToArray();
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Serve("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Serve("ActualizarSalidas");
            Salidas.Add(user + " " + pStCodProg);
            Console.WriteLine(Salidas.Last());
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Serve("BuscarPathProgramaArreglo");
            pDataOUT = Array.ConvertAll(pArrPrograma, program => (object)(Path.GetFullPath(program + ".exe") + " " + pStParams));
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Serve("GenerarRMT " + string.Join(" ", pDataIN));
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Serve("AsignaEmpresa");
            company = Convert.ToString(pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Serve("EjecutarSQL");
            string statement = Convert.ToString(pDataIN[0]);
            if (statement == "")
            {
                pDataOUT = null;
                pStError = "La sentencia SQL está vacía";
                return 1;
            }
            pDataOUT = new object[] { statement, pDataIN.Length - 1 };
            pStError = "";
            return 0;
        }
    }
}
