/*
 * xUnit tests that run the KNmRnien client against a KNmRnienWCF host in the same process on a
 * loopback port. xUnit builds a new instance for each test, so each test gets its own host. The
 * tests check login results, the round trip of rows through the provider calls, and logging in
 * again after the host restarts. They also check that server faults and calls made after Dispose
 * surface as COMException.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;
using AppServer;
using KNmRnienBD;
using Xunit;

namespace KNmRnienBD.Tests
{
    public class KNmRnienTests : IDisposable
    {
        readonly string address;
        ServiceHost host;
        readonly KNmRnien server = new KNmRnien();

        public KNmRnienTests()
        {
            // Binding to port 0 lets the OS choose a free port. The listener is then stopped so
            // that the host can take that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            address = IPAddress.Loopback + ":" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            host = KNmRnienWCF.Open(address, "ana", "clave");
            server.Set_Appserver(address, "KNmRnienWCF");
        }

        public void Dispose()
        {
            host.Abort();
        }

        int Login(string password, out object dataOut, out string error)
        {
            return server.ProgramLogin(new object[] { "ana", password }, out dataOut, out error);
        }

        void Login()
        {
            object dataOut;
            string error;
            Assert.Equal(0, Login("clave", out dataOut, out error));
        }

        [Fact]
        public void ProgramLoginAcceptsRightPasswordAndRefusesWrongOneOrLostServer()
        {
            object dataOut;
            string error;
            // A wrong password gives 1 and the server's message. The right one gives 0, with the
            // user name first in dataOut.
            Assert.Equal(1, Login("mala", out dataOut, out error));
            Assert.Equal("Usuario o clave inválidos", error);
            Assert.Equal(0, Login("clave", out dataOut, out error));
            Assert.Equal("ana", ((object[])dataOut)[0]);
            // Once the host is closed, the login is expected to report failure through its return
            // code and a non-empty error rather than by throwing.
            host.Close();
            Assert.Equal(1, Login("clave", out dataOut, out error));
            Assert.NotEqual("", error);
        }

        [Fact]
        public void AppServerAppliesAndReturnsRecords()
        {
            Login();
            Midas.IAppServer appServer = server;
            object ownerData = null;
            int errorCount;
            // The stub returns null here, and the client is expected to hand that back as
            // DBNull.Value.
            Assert.Equal(DBNull.Value, appServer.AS_ApplyUpdates("Datos", Encoding.UTF8.GetBytes("1;Ana\n2;Luis"), -1, out errorCount, ref ownerData));
            int recsOut;
            object parameters = DBNull.Value;
            object records = appServer.AS_GetRecords("Datos", -1, out recsOut, 0, null, ref parameters, ref ownerData);
            Assert.Equal("1;Ana\n2;Luis", Encoding.UTF8.GetString((byte[])records));
            Assert.Equal(2, recsOut);
            Assert.Equal("", parameters);
            Assert.Contains("Datos", ((string)appServer.AS_GetProviderNames()).Split(','));
        }

        [Fact]
        public void KactusCallsSendTheirData()
        {
            Login();
            object dataOut;
            string error;
            // A DBNull argument is expected to reach the server as a one-element array holding an
            // empty string, so the echo returns its length, 1.
            Assert.Equal(1, server.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, dataOut);
            Assert.Equal(2, server.EjecutarSQL(new object[] { "1;Ana", "2;Luis" }, out dataOut, out error));
            Assert.Equal(new object[] { "1;Ana", "2;Luis" }, dataOut);
        }

        [Fact]
        public void DroppedSessionLogsInAgainOrReportsRefusal()
        {
            Login();
            object ownerData = null;
            int errorCount;
            server.AS_ApplyUpdates("Sesion", Encoding.UTF8.GetBytes("1;Ana"), -1, out errorCount, ref ownerData);
            // Restarting the host drops the session, while the rows survive in the stub's static
            // dictionary. The read then passes only if the client logs in again by itself.
            host.Close();
            host = KNmRnienWCF.Open(address, "ana", "clave");
            int recsOut;
            object parameters = DBNull.Value;
            object records = server.AS_GetRecords("Sesion", -1, out recsOut, 0, null, ref parameters, ref ownerData);
            Assert.Equal("1;Ana", Encoding.UTF8.GetString((byte[])records));

            host.Close();
            // The new host expects another password, so the client's renewed login is refused and
            // the refusal text arrives as a COMException.
            host = KNmRnienWCF.Open(address, "ana", "otra");
            COMException e = Assert.Throws<COMException>(() => server.AS_GetRecords("Sesion", -1, out recsOut, 0, null, ref parameters, ref ownerData));
            Assert.Equal("Usuario o clave inválidos", e.Message);
        }

        [Fact]
        public void ServerFaultBecomesComException()
        {
            object dataOut;
            // Without a login the stub throws a fault, which is expected to arrive as a
            // COMException with the same text.
            COMException e = Assert.Throws<COMException>(() => server.Generic(DBNull.Value, out dataOut));
            Assert.Equal("Sesión no iniciada", e.Message);
        }

        [Fact]
        public void CallAfterDisposeThrowsComException()
        {
            Login();
            server.Dispose();
            object dataOut;
            Assert.Throws<COMException>(() => server.Generic(DBNull.Value, out dataOut));
        }
    }
}
