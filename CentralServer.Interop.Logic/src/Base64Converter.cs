using System;
using System.Text;

namespace CentralServer.Utils {
    public static class Base64Converter {
        /// <summary>
        /// Base64 text of the UTF-8 bytes of the given text.
        /// </summary>
        public static string To(string text) {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }
    }
}
