#pragma warning disable 1591

namespace Ralvovex.Server.Licensing {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.ralvovexsoftware.com/Server/Licensing", ConfigurationName="Ralvovex.Server.Licensing.LicenseServer")]
    public interface LicenseServer {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ralvovexsoftware.com/Server/Licensing/LicenseServer/VerifyLicenseKey", ReplyAction="http://www.ralvovexsoftware.com/Server/Licensing/LicenseServer/VerifyLicenseKeyResponse")]
        bool VerifyLicenseKey(string Key, LicenseComputer ComputerInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ralvovexsoftware.com/Server/Licensing/LicenseServer/AuthorizeLicenseKeyComputer", ReplyAction="http://www.ralvovexsoftware.com/Server/Licensing/LicenseServer/AuthorizeLicenseKeyComputerResponse")]
        string AuthorizeLicenseKeyComputer(string Key, LicenseComputer ComputerInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ralvovexsoftware.com/Server/Licensing/LicenseServer/DeauthorizeLicenseKeyComputer", ReplyAction="http://www.ralvovexsoftware.com/Server/Licensing/LicenseServer/DeauthorizeLicenseKeyComputerResponse")]
        bool DeauthorizeLicenseKeyComputer(string Key, LicenseComputer ComputerInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ralvovexsoftware.com/Server/Licensing/LicenseServer/GetLicenseInfo", ReplyAction="http://www.ralvovexsoftware.com/Server/Licensing/LicenseServer/GetLicenseInfoResponse")]
        LicenseInfo GetLicenseInfo(string Key);
    }
}
#pragma warning restore 1591
