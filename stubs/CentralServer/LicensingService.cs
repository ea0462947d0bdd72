// Stand-in for the central server's licence service: it always refuses, so no licence is granted here.
using System.ServiceModel;

using CentralServer.Interop.Logic;

namespace CentralServerStub {
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class LicensingService : ILicensingWebservice {
        public LicenseResponse Install(string accountNumber, string productCode, string email, string appCertificate, string language) {
            return Refuse("Install", accountNumber);
        }

        public LicenseResponse Uninstall(string accountNumber, string productCode, string email, string appCertificate, string language) {
            return Refuse("Uninstall", accountNumber);
        }

        public LicenseResponse Validate(string productCode, string licenseKey, string userCode, string lastValidated, string unlockCode, string accountNumber, string appCertificate, string language, string email) {
            return Refuse("Validate", accountNumber);
        }

        private static LicenseResponse Refuse(string operation, string accountNumber) {
            Program.Print("{0} {1}: refused", operation, accountNumber);
            return new LicenseResponse { Message = "The licence service stand-in refuses every licence." };
        }
    }
}
