// STAND-IN: the real application server behind IKNmCarexWCF is a host program that cannot be had
// here. This console program hosts ServidorKNmCarex, a plain stand-in of that service, so that
// KNmCarex can be run end to end over net.tcp on this machine.
using System;
using System.ServiceModel;
using System.Threading;
using KNmCarexBD.ServiceReference;


namespace AppServer
{
    public static class Program
    {
        /// <summary>
        /// Opens the stand-in service at net.tcp://localhost:{puerto}/KNmCarex. The tests call it too.
        /// </summary>
        public static ServiceHost AbrirHost(int puerto)
        {
            ServiceHost host = new ServiceHost(typeof(ServidorKNmCarex));
            host.AddServiceEndpoint(typeof(IKNmCarexWCF), new NetTcpBinding(SecurityMode.None),
                                    "net.tcp://localhost:" + puerto + "/KNmCarex");
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            int puerto = args.Length > 0 ? int.Parse(args[0]) : 8523;

            AbrirHost(puerto);
            Console.WriteLine("Servidor de prueba en net.tcp://localhost:" + puerto + "/KNmCarex");

            // Stays up until the process is stopped.
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
