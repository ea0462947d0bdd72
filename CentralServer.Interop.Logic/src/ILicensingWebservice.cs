/*
 * WCF contract of the licence service's install, uninstall and validate calls, together with the
 * reply that all three share. Clients call it through a channel built from this interface, so the
 * operation and parameter names here have to match the service.
 */
using System.ServiceModel;

namespace CentralServer.Interop.Logic {
    /// <summary>
    /// The central server's licence service, with the operations LicensingCore calls.
    /// </summary>
    [ServiceContract]
    public interface ILicensingWebservice {
        [OperationContract]
        LicenseResponse Install(string accountNumber, string productCode, string email, string appCertificate, string language);

        [OperationContract]
        LicenseResponse Uninstall(string accountNumber, string productCode, string email, string appCertificate, string language);

        [OperationContract]
        LicenseResponse Validate(string productCode, string licenseKey, string userCode, string lastValidated, string unlockCode, string accountNumber, string appCertificate, string language, string email);
    }

    /// <summary>
    /// Accepted decides the outcome, and Message goes back to the caller either way; UserCode and
    /// Days are read only after an accepted install, which stores them.
    /// </summary>
    public class LicenseResponse {
        public bool Accepted { get; set; }
        public string Message { get; set; }
        public string UserCode { get; set; }
        public int Days { get; set; }
    }
}
