using System;
using System.Security.Cryptography;
using System.Text;

namespace CentralServer.Utils.Hashing {
    public enum HashType {
        SHA512
    }

    public static class Hash {
        /// <summary>
        /// Hex digest of the UTF-8 bytes of the given text.
        /// </summary>
        public static string Compute(string text, HashType type) {
            using (var algorithm = HashAlgorithm.Create(type.ToString())) {
                var digest = algorithm.ComputeHash(Encoding.UTF8.GetBytes(text));
                return BitConverter.ToString(digest).Replace("-", string.Empty);
            }
        }
    }
}
