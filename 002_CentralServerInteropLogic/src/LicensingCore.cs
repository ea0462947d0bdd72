using System.Linq;
using System.Net;
using System.Net.Sockets;

using CentralServer.Utils.Encryption;

namespace CentralServer.Interop.Logic {
    public class LicensingCore {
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
