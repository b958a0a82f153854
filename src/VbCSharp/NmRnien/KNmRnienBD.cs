/*
 * Exposes a remote application-server service to COM clients. KNmRnien implements a COM-visible
 * interface and the IAppServer interface, and forwards each call to a WCF channel held in com.
 * Callers must first call Set_Appserver to build the channel, and then usually ProgramLogin, whose
 * input is stored so the session can be rebuilt later. Each method turns COM variants (object)
 * into the object[] shapes the service contract expects, and turns WCF exceptions into
 * COMException. A few methods rebuild the channel, log in again and retry once after a
 * communication or timeout failure; Dispose closes or aborts the channel.
 */
using System;
using System.ServiceModel;
using System.Runtime.InteropServices;
using KactusDiscovery;
using AppServerBridge.ServiceReference;

namespace KNmRnienBD
{
    /// <summary>
    /// COM-facing contract for the non-IAppServer operations. Array arguments are typed as object
    /// so a COM variant holding an array can be passed; the class casts them to object[] before
    /// calling the service.
    /// </summary>
    [ComVisible(true)]
    [System.Runtime.InteropServices.Guid("9368B8DE-DA06-4111-A521-F318966B9964")]
    public interface IKNmRnien
    {
        /// <summary>
        /// Must run before any other member, because it is what creates the channel in com.
        /// </summary>
        void Set_Appserver(string address, string serviceName);
        /// <summary>
        /// Returns the service's result code. The class also returns 1 itself, with the exception
        /// text in p_txtError, when the channel fails or times out, and InicializaServer treats 1
        /// as a failed login.
        /// </summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int ValidaIngLey(object pDataIn, out object pDataOut, out string pStError);
        int CalcuValor(object pDataIn, out object pDataOut, out string pStError);
        int ExecRemoteFunction(string FunctionName, object pDataIn, out object pDataOut, out string pStError);
        int GenerarReporte(object pDataIn, out object pDataOut, out string pStError);
    }

    /// <summary>
    /// AutoDual publishes a class interface covering all public members, so COM clients can reach
    /// the IAppServer methods as well as the IKNmRnien ones through the ProgId.
    /// </summary>
    [ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.Guid("E08B1990-27C0-4E0C-9BE5-1BF0B65ED5AC")]
    [System.Runtime.InteropServices.ProgId("KNmRnienBD.KNmRnien")]
    public class KNmRnien : IKNmRnien, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Channel to the service. It stays null until Set_Appserver runs, and every other call
        /// dereferences it.
        /// </summary>
        IAppServerService com = null;
        /// <summary>
        /// Last login input passed to ProgramLogin, kept so InicializaServer can replay the same
        /// login after a reconnect.
        /// </summary>
        object g_data_in;
        /// <summary>
        /// Login output and error text written by the replayed login in InicializaServer; only
        /// g_Txterror is read back, as the text of the thrown exception.
        /// </summary>
        object g_data_out;
        string g_Txterror;
        /// <summary>
        /// Address and service name from the last Set_Appserver call, reused when the channel is
        /// rebuilt.
        /// </summary>
        string g_address;
        string g_serviceName;

        /// <summary>
        /// Fixed inactivity notice that asks the user to log in again. Several methods send it in
        /// place of the real exception text on channel failures and timeouts.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Creates no channel; Set_Appserver must be called before any service method.
        /// </summary>
        public KNmRnien()
        {}
        /// <summary>
        /// Rebuilds the channel with the stored address and service name, then logs in again with
        /// the stored input. ProgramLogin catches its own communication and timeout errors and
        /// returns 1, so a failed reconnect surfaces here as a COMException carrying that error
        /// text, not as a recursive retry.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_address, g_serviceName);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }
        public void Set_Appserver(string address, string serviceName)
        {
            g_address = address;
            g_serviceName = serviceName;

            // Replaces any earlier channel without closing it; only Dispose closes the channel
            // held at that moment.
            com = new ServiceWrapper<IAppServerService>(address, serviceName).Channel;
        }
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                // A null reply becomes DBNull.Value, so the COM caller receives a null variant
                // rather than an empty reference.
                return com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData) ?? DBNull.Value;
            }
            catch (FaultException e)
            {
                // FaultException derives from CommunicationException in WCF, so this clause must
                // stay ahead of the CommunicationException clause or service faults would trigger
                // a reconnect instead of being reported.
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // Reconnect and retry once. An exception thrown by the retry leaves this catch
                // block directly; the later catch clauses of the same try do not handle it, so it
                // reaches the caller unwrapped.
                InicializaServer();
                return com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData) ?? DBNull.Value;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                return com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData) ?? DBNull.Value;
            }
            catch (Exception e)
            {
                // Prefixing the full type name keeps the kind of failure visible, since
                // COMException carries only the message text.
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null CommandText is sent as an empty string.
            if (CommandText == null)
                CommandText = "";

            // DBNull becomes "", so the wrapping below sends a one-element array {""} for it.
            if (Params is DBNull)
                Params = "";

            object[] parametros;
            // An array is passed through as is; any other value is wrapped, for example Params = 5
            // gives parametros = {5}.
            if (Params is object[] && !(Params is DBNull))
                parametros = (object[])Params;
            else
            {
                parametros = new object[1];
                parametros[0] = Params;
            }

            try
            {
                object retorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref parametros, ref OwnerData);
                // Params returns to the COM caller as an empty string, whatever the service wrote
                // back into parametros.
                Params = "";
                return retorno;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // Same single reconnect-and-retry as AS_ApplyUpdates; here RecsOut and OwnerData
                // are set by the retried call.
                InicializaServer();
                object retorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref parametros, ref OwnerData);
                Params = "";
                return retorno;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object retorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref parametros, ref OwnerData);
                Params = "";
                return retorno;
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] parametros;
            // Any value other than DBNull must already be an object[]. The cast runs before the
            // try, so any other value fails with InvalidCastException rather than COMException.
            if (!(Data is DBNull))
                parametros = (object[])Data;
            else
            {
                // DBNull is sent as the one-element array {""}.
                parametros = new object[1];
                parametros[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, parametros);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // Only communication failures are retried here; a timeout is reported with the
                // inactivity notice instead.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, parametros);
            }
            catch (TimeoutException e)
            {
                // The timeout's own text is dropped; the caller gets the type name followed by the
                // inactivity notice.
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // Reconnect and retry once; a failure in the retry propagates unwrapped.
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // Reconnect and retry once, with OwnerData passed by reference again to the new
                // channel.
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // Reconnect and retry once; Row and RequestType are sent unchanged.
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                // Has no retry path: every failure, communication errors included, becomes a
                // COMException.
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the call, so the input is kept for later reconnects even if this
                // login fails.
                g_data_in = p_data_in;
                object[] p_data_outA;
                // The contract returns its output as object[]; a typed local receives it and is
                // then assigned to the object out parameter the COM interface exposes.
                int resultado = com.ProgramLogin((object[])p_data_in, out p_data_outA, out p_txtError);
                p_data_out = p_data_outA;
                return resultado;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Communication and timeout failures do not throw here; they come back as result
                // 1, with 0 in p_data_out and the exception text in p_txtError. InicializaServer
                // depends on this to detect a failed reconnect.
                p_data_out = 0;
                p_txtError = e.Message;
                return 1;
            }
            catch (TimeoutException e)
            {
                p_data_out = 0;
                p_txtError = e.Message;
                return 1;
            }
            catch (Exception e)
            {
                // Unlike the other methods, the type name is not prefixed here.
                throw new COMException(e.Message);
            }
        }
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] parametros;
            // DBNull is sent as {""}; any other value must be an object[], and the cast runs
            // outside the try.
            if (pDataIN is DBNull)
            {
                parametros = new object[1];
                parametros[0] = "";
            }
            else
                parametros = (object[])pDataIN;

            try
            {
                object[] pDataOUTA;
                int resultado = com.Generic(parametros, out pDataOUTA);
                pDataOUT = pDataOUTA;
                return resultado;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Channel failures and timeouts both give the type name followed by the inactivity
                // notice, with no reconnect.
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Same mapping as Generic, but with two spaces between the type name and the text.
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                // Fire-and-forget from the caller's side: no result, and every failure becomes a
                // COMException.
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] pDataOUTA;
                // pArrPrograma must be an object[]; a wrong type raises InvalidCastException
                // inside the try and is rewrapped by the last catch.
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out pDataOUTA);
                pDataOUT = pDataOUTA;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // The service's integer result is returned unchanged; failures follow the same
                // mapping as ActualizarSalidas.
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // pDataIN must be an object[], cast inside the try.
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] pDataOUTA;
                // On success the service sets pStError; the COM caller gets the output array
                // through the object out parameter.
                int resultado = com.EjecutarSQL((object[])pDataIN, out pDataOUTA, out pStError);
                pDataOUT = pDataOUTA;
                return resultado;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // One of the few calls that reconnects and retries once after a communication
                // failure; the retried call assigns both out parameters again.
                InicializaServer();
                object[] pDataOUTA;
                int resultado = com.EjecutarSQL((object[])pDataIN, out pDataOUTA, out pStError);
                pDataOUT = pDataOUTA;
                return resultado;
            }
            catch (TimeoutException)
            {
                // A timeout is retried the same way. If the replayed login in InicializaServer
                // fails, its COMException replaces the original timeout.
                InicializaServer();
                object[] pDataOUTA;
                int resultado = com.EjecutarSQL((object[])pDataIN, out pDataOUTA, out pStError);
                pDataOUT = pDataOUTA;
                return resultado;
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        public int ValidaIngLey(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] pDataOutA;
                // No reconnect here: channel failures and timeouts are reported with the
                // inactivity notice.
                int resultado = com.ValidaIngLey((object[])pDataIn, out pDataOutA, out pStError);
                pDataOut = pDataOutA;
                return resultado;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        public int CalcuValor(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] pDataOutA;
                // Same shape and error mapping as ValidaIngLey.
                int resultado = com.CalcuValor((object[])pDataIn, out pDataOutA, out pStError);
                pDataOut = pDataOutA;
                return resultado;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        public int ExecRemoteFunction(string FunctionName, object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] pDataOutA;
                // FunctionName is passed through unchecked; the service decides what to run with
                // it.
                int resultado = com.ExecRemoteFunction(FunctionName, (object[])pDataIn, out pDataOutA, out pStError);
                pDataOut = pDataOutA;
                return resultado;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        public int GenerarReporte(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] pDataOutA;
                // Same shape and error mapping as ValidaIngLey, with no retry.
                int resultado = com.GenerarReporte((object[])pDataIn, out pDataOutA, out pStError);
                pDataOut = pDataOutA;
                return resultado;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        public void Dispose()
        {
            // Nothing to release when Set_Appserver was never called.
            if (com != null)
            {
                // The cast relies on the object behind com also implementing IClientChannel, as
                // WCF channel proxies do.
                IClientChannel channel = (IClientChannel)com;
                // In WCF, Close on a faulted channel throws, so a faulted channel is aborted
                // instead.
                if (channel.State == System.ServiceModel.CommunicationState.Faulted)
                {
                    channel.Abort();
                    return;
                }

                // Close lets a healthy channel shut down in an orderly way; it can still throw if
                // the service cannot be reached.
                channel.Close();
            }
        }
    }
}
