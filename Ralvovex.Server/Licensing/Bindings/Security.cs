/*
 * Static factories that return a new NetTcpSecurity or WSHttpSecurity whose Mode is
 * SecurityMode.None. The parameterless TCP factory supplies the default Security for
 * LicenseServerTCPBinding. Each call builds a fresh object, so a caller can change it without
 * affecting other bindings.
 */
namespace Ralvovex.Server.Licensing.Bindings
{
    using System.ServiceModel;
    using System.Security.Authentication.ExtendedProtection;

    public class Security
    {
        public static NetTcpSecurity CreateLicenseServerTCPSecuritySecurity()
        {
            return new NetTcpSecurity() { Mode = System.ServiceModel.SecurityMode.None };
        }

        public static NetTcpSecurity CreateLicenseServerTCPSecuritySecurity(ExtendedProtectionPolicy Policy)
        {
            return new NetTcpSecurity() { Mode = System.ServiceModel.SecurityMode.None };
        }

        public static WSHttpSecurity CreateLicenseServerWSHTTPSecuritySecurity()
        {
            return new WSHttpSecurity() { Mode = System.ServiceModel.SecurityMode.None };
        }
    }
}
