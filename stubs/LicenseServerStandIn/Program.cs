// A stand-in for the licence server that Ralvovex.Server's LicenseServerClient talks to. The real
// server is not part of this project. This one always refuses, whatever the key: no licence key
// exists here, none is made, and no licence check can pass against it. It listens on 127.0.0.1 only.
//
// Usage: LicenseServerStandIn.exe TCPPORT HTTPPORT
//   net.tcp://127.0.0.1:TCPPORT/LicensingServer   (LicenseServerTCPBinding)
//   http://127.0.0.1:HTTPPORT/LicensingServer     (LicenseServerWSHTTPBinding)
// It runs until Enter is pressed or it is killed.

namespace LicenseServerStandIn
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Threading;
    using Ralvovex.Server.Licensing;
    using Ralvovex.Server.Licensing.Bindings;

    /// <summary>
    /// The LicenseServer contract answered with a refusal for every key.
    /// </summary>
    public class RefusingLicenseServer : LicenseServer
    {
        public bool VerifyLicenseKey(string Key, LicenseComputer ComputerInfo)
        {
            return false;
        }

        public string AuthorizeLicenseKeyComputer(string Key, LicenseComputer ComputerInfo)
        {
            return null;
        }

        public bool DeauthorizeLicenseKeyComputer(string Key, LicenseComputer ComputerInfo)
        {
            return false;
        }

        public LicenseInfo GetLicenseInfo(string Key)
        {
            return null;
        }
    }

    internal static class Program
    {
        private static int Main(string[] args)
        {
            int t_TcpPort, t_HttpPort;

            if (args.Length != 2 || !int.TryParse(args[0], out t_TcpPort) || !int.TryParse(args[1], out t_HttpPort))
            {
                Console.Error.WriteLine("Usage: LicenseServerStandIn.exe TCPPORT HTTPPORT");
                return 2;
            }

            // LicenseServerWSHTTPBinding's StrongWildcard would take the HTTP port on every interface,
            // and Mono's WSHttpBinding does not hand the binding's HostNameComparisonMode to its
            // transport, so Exact is set on the transport itself to keep the port on 127.0.0.1.
            CustomBinding t_HttpBinding = new CustomBinding(new LicenseServerWSHTTPBinding());
            t_HttpBinding.Elements.Find<HttpTransportBindingElement>().HostNameComparisonMode = HostNameComparisonMode.Exact;

            ServiceHost t_Host = new ServiceHost(typeof(RefusingLicenseServer));
            t_Host.AddServiceEndpoint(typeof(LicenseServer), new LicenseServerTCPBinding(), "net.tcp://127.0.0.1:" + t_TcpPort + "/LicensingServer");
            t_Host.AddServiceEndpoint(typeof(LicenseServer), t_HttpBinding, "http://127.0.0.1:" + t_HttpPort + "/LicensingServer");
            t_Host.Open();

            foreach (var t_Endpoint in t_Host.Description.Endpoints)
                Console.WriteLine("Listening at " + t_Endpoint.Address.Uri);
            Console.WriteLine("Licence server stand-in: refuses every key. Press Enter to stop.");

            // With no console input (started in the background) ReadLine gives null at once, so
            // the stand-in then waits until it is killed.
            if (Console.ReadLine() == null)
                Thread.Sleep(Timeout.Infinite);
            t_Host.Close();
            return 0;
        }
    }
}
