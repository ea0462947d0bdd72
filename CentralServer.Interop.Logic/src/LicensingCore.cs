using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

using CentralServer.Utils.Encryption;
using CentralServer.Utils.Logging;

namespace CentralServer.Interop.Logic {
    public class LicensingCore {
        /// <summary>
        /// Asks the licence service to install the licence; an accepted one fills the local licence store.
        /// </summary>
        /// <returns>"1|message" when accepted, "0|message" otherwise.</returns>
        public string PRCInstall(string accountNumber, string productCode, string email, string appCertificate, string language) {
            return Ask(
                service => service.Install(accountNumber, productCode, email, appCertificate, language),
                response => new KeyCrypt().Encrypt(accountNumber, response.UserCode, response.Days.ToString()));
        }

        /// <summary>
        /// Asks the licence service to uninstall the licence; an accepted one frees the local licence store.
        /// </summary>
        public string PRCUninstall(string accountNumber, string productCode, string email, string appCertificate, string language) {
            return Ask(
                service => service.Uninstall(accountNumber, productCode, email, appCertificate, language),
                response => new KeyCrypt().Delete());
        }

        private static string Ask(Func<ILicensingWebservice, LicenseResponse> call, Action<LicenseResponse> accepted) {
            try {
                var response = call(Utils.CreateClient<ILicensingWebservice>());
                if (!response.Accepted) {
                    return "0|" + response.Message;
                }
                accepted(response);
                return "1|" + response.Message;
            } catch (Exception exception) {
                Logger.Exception(exception);
                return "0|" + exception.Message;
            }
        }

        /// <summary>
        /// An Adler-32 checksum of this DLL's file.
        /// </summary>
        public uint PRCDllKey() {
            uint a = 1, b = 0;
            foreach (var value in File.ReadAllBytes(typeof(LicensingCore).Assembly.Location)) {
                a = (a + value) % 65521;
                b = (b + a) % 65521;
            }
            return (b << 16) | a;
        }

        /// <summary>
        /// "FULL" when validate is set and the licence service accepts; otherwise "TRIAL" while the days after
        /// the creation date last, then "EXPIRED".
        /// </summary>
        public string GetMode(bool validate, string productCode, string licenseKey, string userCode, string lastValidated, string unlockCode, string accountNumber, string appCertificate, string language, string email, DateTime creationDate, int days) {
            if (validate) {
                try {
                    var service = Utils.CreateClient<ILicensingWebservice>();
                    if (service.Validate(productCode, licenseKey, userCode, lastValidated, unlockCode, accountNumber, appCertificate, language, email).Accepted) {
                        return "FULL";
                    }
                } catch (Exception exception) {
                    Logger.Exception(exception);
                }
            }
            return DateTime.Now <= creationDate.AddDays(days) ? "TRIAL" : "EXPIRED";
        }

        /// <summary>
        /// The fields of the local licence store: [0] account number, [1] user code, [2] days.
        /// </summary>
        public static string[] UserCode() {
            return new KeyCrypt().Decrypt();
        }

        /// <summary>
        /// This computer's IPv4 address.
        /// </summary>
        public static string ComputerIP() {
            return Dns.GetHostAddresses(Dns.GetHostName()).First(a => a.AddressFamily == AddressFamily.InterNetwork).ToString();
        }
    }
}
