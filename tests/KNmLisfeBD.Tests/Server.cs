using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Threading;
using AppServer;
using Xunit;

// Mono's configuration reader, which each new ServiceHost uses, is not thread-safe, so the
// tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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
            // Under Mono, a reconnect that comes within moments of this login now and then gets no
            // answer from the listener, and the client waits on it without a timeout; the pause
            // keeps clear of that.
            Thread.Sleep(300);
            return client;
        }
    }

    // Drops the reply to the first call of operation that host receives, after the server has
    // done its work, by aborting the session (Mono's client reports that as a timeout). Under
    // Mono it must be made before the host's first connection.
    public class LoseReply : IDispatchMessageInspector
    {
        private string action;

        public LoseReply(ServiceHost host, string operation)
        {
            action = "http://kactus/IKNmLisfeWCF/" + operation;
            foreach (ChannelDispatcher dispatcher in host.ChannelDispatchers)
                foreach (EndpointDispatcher endpoint in dispatcher.Endpoints)
                    endpoint.DispatchRuntime.MessageInspectors.Add(this);
        }

        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            bool lose = request.Headers.Action == action;
            if (lose)
                action = null;
            return lose;
        }

        public void BeforeSendReply(ref Message reply, object lose)
        {
            if ((bool)lose)
                OperationContext.Current.Channel.Abort();
        }
    }
}
