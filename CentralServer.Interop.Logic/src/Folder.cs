using System;
using System.IO;

namespace CentralServer.Utils.ComputerInfo {
    public class Folder {
        /// <summary>
        /// The creation time of the file.
        /// </summary>
        public DateTime GetCreationDate(string path) {
            return File.GetCreationTime(path);
        }
    }
}
