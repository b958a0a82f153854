// Stand-in for the Kactus application server's KNmRnienWCF service: it keeps each provider's rows in memory and answers every call from its input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using AppServerBridge.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KNmRnienWCF : IAppServerService
    {
        static readonly Dictionary<string, List<string>> Providers = new Dictionary<string, List<string>>();
        bool logged;

        class Host : ServiceHost
        {
            public readonly string User, Password;

            public Host(string user, string password) : base(typeof(KNmRnienWCF))
            {
                User = user;
                Password = password;
            }
        }

        static void Main(string[] args)
        {
            ServiceHost host = Open(args[0], args[1], args[2]);
            Console.WriteLine("AppServer escuchando en " + host.Description.Endpoints[0].Address);
            Thread.Sleep(Timeout.Infinite);
        }

        public static ServiceHost Open(string address, string user, string password)
        {
            ServiceHost host = new Host(user, password);
            host.AddServiceEndpoint(typeof(IAppServerService), new NetTcpBinding(SecurityMode.Transport), "net.tcp://" + address + "/KNmRnienWCF");
            host.Open();
            return host;
        }

        static string Text(object value)
        {
            object[] array = value as object[];
            if (array != null)
                return "{" + string.Join(", ", array.Select(Text)) + "}";
            byte[] bytes = value as byte[];
            return bytes != null ? Encoding.UTF8.GetString(bytes) : Convert.ToString(value);
        }

        void Call(string name, params object[] args)
        {
            Console.WriteLine(name + "(" + string.Join(", ", args.Select(Text)) + ")");
            if (!logged)
                throw new FaultException("Sesión no iniciada");
        }

        static string[] Rows(string provider)
        {
            lock (Providers)
            {
                List<string> rows;
                return Providers.TryGetValue(provider, out rows) ? rows.ToArray() : new string[0];
            }
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Console.WriteLine("ProgramLogin(" + Text(pDataIN) + ")");
            Host host = (Host)OperationContext.Current.Host;
            logged = pDataIN.Length > 1 && host.User.Equals(pDataIN[0]) && host.Password.Equals(pDataIN[1]);
            pDataOUT = logged ? new object[] { host.User, DateTime.Now } : new object[0];
            pStError = logged ? "" : "Usuario o clave inválidos";
            return logged ? 0 : 1;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Call("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            lock (Providers)
            {
                List<string> rows;
                if (!Providers.TryGetValue(ProviderName, out rows))
                    Providers[ProviderName] = rows = new List<string>();
                rows.AddRange(Encoding.UTF8.GetString((byte[])Delta).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
            }
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Call("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            IEnumerable<string> matching = Rows(ProviderName).Where(row => string.IsNullOrEmpty(CommandText) || row.Contains(CommandText));
            string[] rows = (Count == -1 ? matching : matching.Take(Count)).ToArray();
            RecsOut = rows.Length;
            return Encoding.UTF8.GetBytes(string.Join("\n", rows));
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Call("AS_DataRequest", ProviderName, Data);
            return string.Join(",", Data);
        }

        public object AS_GetProviderNames()
        {
            Call("AS_GetProviderNames");
            lock (Providers)
                return string.Join(",", Providers.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Call("AS_GetParams", ProviderName, OwnerData);
            return Rows(ProviderName).Length;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Call("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Call("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            Params = CommandText;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            string error;
            return Echo("Generic", pDataIN, out pDataOUT, out error);
        }

        public DateTime BuscarFechaServidor()
        {
            Call("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Call("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Call("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Call("GenerarRMT", (object)pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Call("AsignaEmpresa", (object)pDataIN);
        }

        int Echo(string name, object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            Call(name, (object)pDataIn);
            pDataOut = pDataIn;
            pStError = "";
            return pDataIn.Length;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            return Echo("EjecutarSQL", pDataIN, out pDataOUT, out pStError);
        }

        public int ValidaIngLey(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            return Echo("ValidaIngLey", pDataIn, out pDataOut, out pStError);
        }

        public int CalcuValor(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            return Echo("CalcuValor", pDataIn, out pDataOut, out pStError);
        }

        public int ExecRemoteFunction(string FunctionName, object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            return Echo("ExecRemoteFunction " + FunctionName, pDataIn, out pDataOut, out pStError);
        }

        public int GenerarReporte(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            return Echo("GenerarReporte", pDataIn, out pDataOut, out pStError);
        }
    }
}
