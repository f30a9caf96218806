/*
 * Hosts RefusingLicenseServer on a free loopback port over either TCP or HTTP, points a
 * LicenseServerClient at it with the matching binding, and checks that every call comes back as a
 * refusal, false or null, through client and binding alike.
 */
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using LicenseServerStandIn;
using Ralvovex.Server.Common;
using Ralvovex.Server.Licensing;
using Ralvovex.Server.Licensing.Bindings;
using Xunit;

namespace Ralvovex.Server.Tests
{
    public class LicenseServerClientTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void StandInRefusalsArriveThroughClientAndBinding(bool http)
        {
            // Port 0 makes the system pick a free port; the listener is stopped again so the
            // service host can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // TCP uses the client's own endpoint factory; HTTP builds the address by hand with the
            // LicensingServer path.
            EndpointAddress address = http
                ? new EndpointAddress("http://127.0.0.1:" + port + "/LicensingServer")
                : LicenseServerClient.CreateLicensingServerEndpoint("127.0.0.1", port);
            Binding hostBinding = new LicenseServerTCPBinding();
            if (http)
            {
                // Exact on the transport keeps Mono's HTTP listener on 127.0.0.1, as in the stand-in.
                var custom = new CustomBinding(new LicenseServerWSHTTPBinding());
                custom.Elements.Find<HttpTransportBindingElement>().HostNameComparisonMode = HostNameComparisonMode.Exact;
                hostBinding = custom;
            }
            // The host serves the LicenseServer contract at the same URI the client calls.
            var host = new ServiceHost(typeof(RefusingLicenseServer));
            host.AddServiceEndpoint(typeof(LicenseServer), hostBinding, address.Uri);
            host.Open();
            try
            {
                var client = new LicenseServerClient(http ? (Binding)new LicenseServerWSHTTPBinding() : new LicenseServerTCPBinding(), address);
                var computer = new LicenseComputer { ComputerName = "pc", CurrentVersion = new SoftwareVersion { Major = 1, Suffix = "beta" } };

                Assert.False(client.VerifyLicenseKey("ANY-KEY", computer));
                Assert.Null(client.AuthorizeLicenseKeyComputer("ANY-KEY", computer));
                Assert.False(client.DeauthorizeLicenseKeyComputer("ANY-KEY", computer));
                Assert.Null(client.GetLicenseInfo("ANY-KEY"));
                client.Close();
            }
            finally
            {
                // Closed in finally so a failed assertion does not leave the host listening.
                host.Close();
            }
        }
    }
}
