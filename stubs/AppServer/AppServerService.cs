// Stand-in: a plain replacement for the KNmLisfe application server behind IKNmLisfeWCF, which
// can't be had here. Its answers come from the caller's input, the session and one in-memory
// table of providers and their rows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using KNmLisfeBD.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class AppServerService : IKNmLisfeWCF
    {
        // Provider name -> its rows, shared by all sessions.
        private static readonly Dictionary<string, List<string>> Providers = new Dictionary<string, List<string>>();
        private string user, company;

        /// <summary>Hosts the service at net.tcp://localhost:{port}/IKNmLisfeWCF.</summary>
        public static ServiceHost Open(int port)
        {
            ServiceHost host = new ServiceHost(typeof(AppServerService));
            host.AddServiceEndpoint(typeof(IKNmLisfeWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + port + "/IKNmLisfeWCF");
            host.Open();
            return host;
        }

        private void LoggedIn()
        {
            if (user == null)
                throw new FaultException("No login in this session");
        }

        private static List<string> Rows(string ProviderName)
        {
            List<string> rows;
            if (!Providers.TryGetValue(ProviderName, out rows))
                throw new FaultException("Unknown provider " + ProviderName);
            return rows;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = null;
            if (string.IsNullOrEmpty(Convert.ToString(pDataIN[0])) || string.IsNullOrEmpty(Convert.ToString(pDataIN[1])))
            {
                pStError = "User and password are required";
                return 1;
            }
            user = Convert.ToString(pDataIN[0]);
            pDataOUT = new object[] { user };
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            LoggedIn();
            lock (Providers)
            {
                if (!Providers.ContainsKey(ProviderName))
                    Providers[ProviderName] = new List<string>();
                Providers[ProviderName].Add(Convert.ToString(Delta));
            }
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            LoggedIn();
            string filter = Convert.ToString(Params[0]);
            lock (Providers)
            {
                IEnumerable<string> rows = Rows(ProviderName).Where(r => r.Contains(filter));
                if (Count > 0)
                    rows = rows.Take(Count);
                string[] found = rows.ToArray();
                RecsOut = found.Length;
                return string.Join("\n", found);
            }
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            LoggedIn();
            return string.Join(",", Data);
        }

        public object AS_GetProviderNames()
        {
            LoggedIn();
            lock (Providers)
                return string.Join(",", Providers.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            LoggedIn();
            lock (Providers)
                return Rows(ProviderName).Count;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            LoggedIn();
            lock (Providers)
                return Rows(ProviderName)[Convert.ToInt32(Row)];
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            LoggedIn();
            lock (Providers)
                Params = Rows(ProviderName).RemoveAll(r => r.Contains(CommandText));
        }

        public DateTime BuscarFechaServidor()
        {
            LoggedIn();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            LoggedIn();
            if (string.IsNullOrEmpty(pStCodProg))
                throw new FaultException("Program code is required");
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            LoggedIn();
            company = Convert.ToString(pDataIN[0]);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            LoggedIn();
            pDataOUT = pArrPrograma.Select(p => (object)(company + "/" + p)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            LoggedIn();
            return pDataIN.Length;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            LoggedIn();
            pDataOUT = pDataIN.Reverse().ToArray();
            return pDataIN.Length;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            return Reversed(pDataIN, out pDataOUT, out pStError);
        }

        public int Procesar(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            return Reversed(pDataIn, out pDataOut, out pStError);
        }

        public int Progreso(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            return Reversed(pDataIn, out pDataOut, out pStError);
        }

        // pDataOUT is pDataIN reversed; an empty first item is an error.
        private int Reversed(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            LoggedIn();
            pDataOUT = pDataIN.Reverse().ToArray();
            pStError = string.IsNullOrEmpty(Convert.ToString(pDataIN[0])) ? "The first item is empty" : "";
            return pStError == "" ? 0 : 1;
        }
    }
}
