// Asks a licence server about a key through LicenseServerClient and prints the answers.
//
// Usage: LicenseClientExample.exe ADDRESS PORT [http]
//   without "http": net.tcp://ADDRESS:PORT/LicensingServer with LicenseServerTCPBinding
//   with "http":    http://ADDRESS:PORT/LicensingServer with LicenseServerWSHTTPBinding

namespace LicenseClientExample
{
    using System;
    using System.ServiceModel;
    using Ralvovex.Server.Common;
    using Ralvovex.Server.Licensing;
    using Ralvovex.Server.Licensing.Bindings;

    internal static class Program
    {
        private static int Main(string[] args)
        {
            int t_Port;

            // Accepts exactly ADDRESS PORT or ADDRESS PORT http. A non-numeric port, a fourth
            // argument, or a third one other than lowercase "http" prints usage and exits with 2.
            // int.TryParse accepts any integer, negative ones included, and no range check is made
            // here.
            if (args.Length < 2 || args.Length > 3 || !int.TryParse(args[1], out t_Port) || (args.Length == 3 && args[2] != "http"))
            {
                Console.Error.WriteLine("Usage: LicenseClientExample.exe ADDRESS PORT [http]");
                return 2;
            }

            // The argument count picks both binding and scheme. The TCP address comes from
            // LicenseServerClient.CreateLicensingServerEndpoint, while the HTTP address is
            // assembled here from the same ADDRESS and PORT.
            LicenseServerClient t_Client = args.Length == 3
                ? new LicenseServerClient(new LicenseServerWSHTTPBinding(), new EndpointAddress("http://" + args[0] + ":" + t_Port + "/LicensingServer"))
                : new LicenseServerClient(new LicenseServerTCPBinding(), LicenseServerClient.CreateLicensingServerEndpoint(args[0], t_Port));

            LicenseComputer t_Computer = new LicenseComputer();
            // A new Guid on every run, so the server sees a different computer each time.
            t_Computer.ID = Guid.NewGuid();
            t_Computer.ComputerName = Environment.MachineName;
            t_Computer.CurrentVersion = new SoftwareVersion() { Major = 1, Minor = 0, Build = 0, Revision = 0 };

            // One fixed key, sent unchanged to all four operations.
            string t_Key = "NO-SUCH-KEY";

            Console.WriteLine("Server: " + t_Client.Endpoint.Address.Uri);
            Console.WriteLine("Computer: " + t_Computer.ComputerName);
            Console.WriteLine("VerifyLicenseKey: " + t_Client.VerifyLicenseKey(t_Key, t_Computer));
            // String concatenation would print a null reply as nothing, so it is written out as
            // "null".
            Console.WriteLine("AuthorizeLicenseKeyComputer: " + (t_Client.AuthorizeLicenseKeyComputer(t_Key, t_Computer) ?? "null"));
            Console.WriteLine("DeauthorizeLicenseKeyComputer: " + t_Client.DeauthorizeLicenseKeyComputer(t_Key, t_Computer));

            // The reply may be null; the check keeps the member reads below from throwing.
            LicenseInfo t_Info = t_Client.GetLicenseInfo(t_Key);
            if (t_Info == null)
                Console.WriteLine("GetLicenseInfo: null");
            else
                Console.WriteLine("GetLicenseInfo: " + t_Info.Key + ", " + t_Info.LicenseeName + ", " + t_Info.CompanyName + ", computers " + t_Info.Computers + " of " + t_Info.MaxComputers + ", expires " + t_Info.LicenseExpiration);

            t_Client.Close();
            return 0;
        }
    }
}
