#pragma warning disable 1591

namespace Ralvovex.Server.Licensing {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class LicenseServerClient : System.ServiceModel.ClientBase<LicenseServer>, LicenseServer {
        
        public static System.Uri LicensingServerURI {
            get {
                return new System.Uri("net.tcp://licenses.example:31333/LicensingServer");
            }
        }



        public static System.ServiceModel.EndpointAddress CreateLicensingServerEndpoint() {
            return new System.ServiceModel.EndpointAddress(new System.Uri("net.tcp://licenses.example:31333/LicensingServer"));
        }
        
        public static System.ServiceModel.EndpointAddress CreateLicensingServerEndpoint(string Address) {
            return new System.ServiceModel.EndpointAddress(new System.Uri("net.tcp://" + Address + ":31333/LicensingServer"));
        }
        
        public static System.ServiceModel.EndpointAddress CreateLicensingServerEndpoint(int Port) {
            return new System.ServiceModel.EndpointAddress(new System.Uri("net.tcp://licenses.example:" + Port.ToString () + "/LicensingServer"));
        }
        
        public static System.ServiceModel.EndpointAddress CreateLicensingServerEndpoint(string Address, int Port) {
            return new System.ServiceModel.EndpointAddress(new System.Uri("net.tcp://" + Address + ":" + Port.ToString () + "/LicensingServer"));
        }
        
        
        public static System.ServiceModel.EndpointAddress CreateLicensingServerEndpoint(System.ServiceModel.EndpointIdentity Identity) {
            return new System.ServiceModel.EndpointAddress(new System.Uri("net.tcp://licenses.example:31333/LicensingServer"), Identity);
        }
        
        public static System.ServiceModel.EndpointAddress CreateLicensingServerEndpoint(string Address, System.ServiceModel.EndpointIdentity Identity) {
            return new System.ServiceModel.EndpointAddress(new System.Uri("net.tcp://" + Address + ":31333/LicensingServer"), Identity);
        }
        
        public static System.ServiceModel.EndpointAddress CreateLicensingServerEndpoint(int Port, System.ServiceModel.EndpointIdentity Identity) {
            return new System.ServiceModel.EndpointAddress(new System.Uri("net.tcp://licenses.example:" + Port.ToString () + "/LicensingServer"), Identity);
        }
        
        public static System.ServiceModel.EndpointAddress CreateLicensingServerEndpoint(string Address, int Port, System.ServiceModel.EndpointIdentity Identity) {
            return new System.ServiceModel.EndpointAddress(new System.Uri("net.tcp://" + Address + ":" + Port.ToString () + "/LicensingServer"), Identity);
        }

        public LicenseServerClient() {
        }
        
        public LicenseServerClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public LicenseServerClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public LicenseServerClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LicenseServerClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public bool VerifyLicenseKey(string Key, LicenseComputer ComputerInfo) {
            return base.Channel.VerifyLicenseKey(Key, ComputerInfo);
        }
        
        public string AuthorizeLicenseKeyComputer(string Key, LicenseComputer ComputerInfo) {
            return base.Channel.AuthorizeLicenseKeyComputer(Key, ComputerInfo);
        }
        
        public bool DeauthorizeLicenseKeyComputer(string Key, LicenseComputer ComputerInfo) {
            return base.Channel.DeauthorizeLicenseKeyComputer(Key, ComputerInfo);
        }
        
        public LicenseInfo GetLicenseInfo(string Key) {
            return base.Channel.GetLicenseInfo(Key);
        }
    }
}
#pragma warning restore 1591
