using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using AppServer;

namespace KNmLisfeBD.Tests
{
    // The stand-in application server hosted in-process on a free loopback port.
    public static class Server
    {
        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
