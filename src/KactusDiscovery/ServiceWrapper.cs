using System.ServiceModel;

namespace KactusDiscovery
{
    // Builds the client channel to the application server that hosts the contract T.
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        /// <summary>
        /// valueA is the application server's host name and valueB its port; the service listens
        /// at net.tcp://{valueA}:{valueB}/{name of T}.
        /// </summary>
        public ServiceWrapper(string valueA, string valueB)
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress address = new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/" + typeof(T).Name);
            Channel = new ChannelFactory<T>(binding, address).CreateChannel();
        }
    }
}
