using System;
using System.Net;
using System.Net.Mail;

namespace CentralServer.Interop.Logic {
    public class Validation {
        /// <summary>
        /// True for a well-formed address whose domain resolves.
        /// </summary>
        public bool IsValidEmail(string email) {
            try {
                var address = new MailAddress(email);
                return address.Address == email && Dns.GetHostAddresses(address.Host).Length > 0;
            } catch (Exception) {
                return false;
            }
        }
    }
}
