/*
 * Encrypts and decrypts text with AES under a key derived from a secret string, putting the random
 * IV in front of the cipher bytes so that decryption needs only the secret. Both methods build
 * their cipher through Create, so one secret gives one key, while the IV differs for each
 * encryption.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CentralServer.Utils.Encryption {
    /// <summary>
    /// AES with a key derived from a secret; the encrypted text is Base64 of the IV followed by the cipher.
    /// </summary>
    public static class Crypt {
        private static readonly byte[] Salt = Encoding.UTF8.GetBytes("CentralServer.Utils");

        public static string EncryptStringAES(string plainText, string secret) {
            using (var aes = Create(secret)) {
                var plain = Encoding.UTF8.GetBytes(plainText);
                var cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                // Aes.Create makes a random IV when it is first read, so the same text encrypts
                // differently each time; for example, 5 plain bytes pad to one 16-byte block, plus
                // the 16-byte IV gives 32 bytes, or 44 Base64 characters.
                return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
            }
        }

        public static string DecryptStringAES(string encryptedText, string secret) {
            var data = Convert.FromBase64String(encryptedText);
            using (var aes = Create(secret)) {
                // The IV is one block, 16 bytes, so the rest of the decoded data is the cipher;
                // data shorter than 16 bytes gives an IV of the wrong length, which throws.
                aes.IV = data.Take(aes.IV.Length).ToArray();
                var plain = aes.CreateDecryptor().TransformFinalBlock(data, aes.IV.Length, data.Length - aes.IV.Length);
                return Encoding.UTF8.GetString(plain);
            }
        }

        private static Aes Create(string secret) {
            var aes = Aes.Create();
            using (var key = new Rfc2898DeriveBytes(secret, Salt)) {
                // 32 bytes gives AES-256; the fixed salt is what makes DecryptStringAES derive the
                // same key that EncryptStringAES used.
                aes.Key = key.GetBytes(32);
            }
            return aes;
        }
    }
}
