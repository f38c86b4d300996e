using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using AppServer;
using Xunit;

namespace KNmLisfeBD.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void CallsReconnectAndReplayTheLogin()
        {
            ServiceHost host = Server.Open(out int port);
            KNmLisfe client = Server.Client(port);
            KNmLisfe rejected = Server.Client(port, "");
            object owner = null, parameters = DBNull.Value, dataOut;
            int count;
            string error;
            client.AS_ApplyUpdates("Reconectar", "1,Ana", 0, out count, ref owner);

            host.Close();
            host = AppServerService.Open(port);
            // The first host's session is gone, so this read succeeds only if the client logged in
            // again; the row survived because the provider table is static.
            Assert.Equal("1,Ana", client.AS_GetRecords("Reconectar", -1, out count, 0, null, ref parameters, ref owner));
            host.Close();
            host = AppServerService.Open(port);
            // Mono reports the lost connection as a timeout, after which the statement is not sent
            // again: the call fails once the channel is rebuilt, and the next one runs.
            Assert.Throws<COMException>(() => client.EjecutarSQL(new object[] { "a", 1 }, out dataOut, out error));
            Assert.Equal(0, client.EjecutarSQL(new object[] { "a", 1 }, out dataOut, out error));
            Assert.Equal(new object[] { 1, "a" }, dataOut);
            // The login replayed with the empty password fails, and its error text is what the
            // caller sees.
            Assert.Equal("User and password are required", Assert.Throws<COMException>(() => rejected.EjecutarSQL(new object[] { "a" }, out dataOut, out error)).Message);
            host.Close();
        }

        [Fact]
        public void DisposeClosesTheChannelAndDoesNotThrowOnceTheServerHasGone()
        {
            ServiceHost host = Server.Open(out int port);
            KNmLisfe client = Server.Client(port);
            KNmLisfe abandoned = Server.Client(port);
            client.Dispose();
            Assert.Throws<COMException>(() => client.BuscarFechaServidor());

            host.Abort();
            Assert.Throws<COMException>(() => abandoned.BuscarFechaServidor());
            abandoned.Dispose();
        }
    }
}
