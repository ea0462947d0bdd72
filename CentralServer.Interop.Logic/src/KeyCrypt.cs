using System;
using System.IO;

namespace CentralServer.Utils.Encryption {
    /// <summary>
    /// The local licence store, an encrypted file in the user's application-data folder that an accepted
    /// install fills and an accepted uninstall frees. Fields: [0] account number, [1] user code, [2] days.
    /// </summary>
    public class KeyCrypt {
        private static readonly string StoreFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CentralServer", "license.dat");

        public bool IsValid() {
            try {
                return Decrypt().Length >= 3;
            } catch (Exception) {
                return false;
            }
        }

        public string[] Decrypt() {
            return Crypt.DecryptStringAES(File.ReadAllText(StoreFile), Environment.MachineName).Split('|');
        }

        public void Encrypt(params string[] fields) {
            Directory.CreateDirectory(Path.GetDirectoryName(StoreFile));
            File.WriteAllText(StoreFile, Crypt.EncryptStringAES(string.Join("|", fields), Environment.MachineName));
        }

        public void Delete() {
            File.Delete(StoreFile);
        }
    }
}
