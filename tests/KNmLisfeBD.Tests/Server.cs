using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using AppServer;

namespace KNmLisfeBD.Tests
{
    // The stand-in application server hosted in-process on a free loopback port.
    public static class Server
    {
        public static ServiceHost Open(out int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return AppServerService.Open(port);
        }

        // A client of the server on port, logged in with password ("" is rejected).
        public static KNmLisfe Client(int port, string password = "secret")
        {
            KNmLisfe client = new KNmLisfe();
            client.Set_Appserver("localhost", port.ToString());
            object dataOut;
            string error;
            client.ProgramLogin(new object[] { "ana", password }, out dataOut, out error);
            return client;
        }
    }
}
