using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;

namespace CentralServer.Interop.Logic {
    public static class Utils {
        /// <summary>
        /// A channel to the web service at the address kept in the setting named like the contract.
        /// </summary>
        public static T CreateClient<T>() {
            var factory = new ChannelFactory<T>(new BasicHttpBinding(), new EndpointAddress(GetAppSetting(typeof(T).Name)));
            return factory.CreateChannel();
        }

        /// <summary>
        /// Reads the appSettings of this DLL's own config file, since the programs that load it have their own.
        /// </summary>
        public static string GetAppSetting(string key) {
            var dllPath = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
            return ConfigurationManager.OpenExeConfiguration(dllPath).AppSettings.Settings[key]?.Value;
        }

        /// <summary>
        /// The text of the file, or null when it can't be read.
        /// </summary>
        public static string GetFileContents(string path) {
            try {
                return File.ReadAllText(path);
            } catch (Exception) {
                return null;
            }
        }

        /// <summary>
        /// A date in one fixed culture-invariant format; other text comes back as it came.
        /// </summary>
        public static string ChangeDateTimeFormat(string text) {
            DateTime date;
            return DateTime.TryParse(text, out date) ? date.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) : text;
        }

        public static string ToJson<T>(T value) {
            using (var stream = new MemoryStream()) {
                new DataContractJsonSerializer(typeof(T)).WriteObject(stream, value);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// The version of the assembly of that name.
        /// </summary>
        public static string GetVersion(string applicationName) {
            return Assembly.Load(applicationName).GetName().Version.ToString();
        }

        public static bool ValidateRegex(string pattern, string value) {
            return Regex.IsMatch(value, pattern);
        }
    }
}
