using System;
using System.IO;

namespace CentralServer.Utils.Logging {
    public static class Logger {
        private static readonly string LogFile = Path.Combine(Path.GetTempPath(), "CentralServer.Interop.log");

        /// <summary>
        /// Appends a dated line to the log file in the temp folder.
        /// </summary>
        public static void Log(string message) {
            File.AppendAllText(LogFile, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, message, Environment.NewLine));
        }

        public static void Exception(Exception exception) {
            Log(exception.ToString());
        }
    }
}
