using System;
using System.ServiceModel;


namespace KactusDiscovery
{
    /// <summary>
    /// Opens a session channel of the contract T to the service servicio of the application server
    /// servidor ("host:port"), over net.tcp.
    /// </summary>
    public class ServiceWrapper<T>
    {
        private readonly ChannelFactory<T> factory;

        public ServiceWrapper(string servidor, string servicio)
        {
            factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                                            new EndpointAddress("net.tcp://" + servidor + "/" + servicio));
        }

        /// <summary>
        /// A new channel from the factory. It is also an IClientChannel.
        /// </summary>
        public T Channel
        {
            get
            {
                return factory.CreateChannel();
            }
        }
    }
}
