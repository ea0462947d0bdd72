/*
 * Downloads a URL to a file, either directly or behind a modal progress window, and turns errors
 * into a logged false rather than an exception. The window path starts the asynchronous download
 * only once the dialog is shown. It then relies on the completion handler to record the result and
 * close the dialog, which ends ShowDialog.
 */
using System;
using System.Net;
using System.Windows.Forms;

using CentralServer.Utils.Logging;

namespace CentralServer.Interop.Logic {
    public static class DownloadFile {
        /// <summary>
        /// Downloads the URL to the file; with showWindow a progress window, owned by hwnd where that is a
        /// window, shows the download and closes itself when done.
        /// </summary>
        public static bool Do(int hwnd, string url, string filepath, bool showWindow, string lang) {
            try {
                using (var client = new WebClient()) {
                    if (!showWindow) {
                        client.DownloadFile(url, filepath);
                        return true;
                    }
                    return ShowProgress(client, hwnd, url, filepath, lang);
                }
            } catch (Exception exception) {
                Logger.Exception(exception);
                return false;
            }
        }

        private static bool ShowProgress(WebClient client, int hwnd, string url, string filepath, string lang) {
            // Stays false unless the completion handler sees neither an error nor a cancellation,
            // so closing the window before the download ends returns false.
            var done = false;
            using (var form = new Form()) {
                var bar = new ProgressBar { Dock = DockStyle.Fill };
                // Any lang other than exactly "SPANISH" gets the English title.
                form.Text = lang == "SPANISH" ? "Descargando archivo..." : "Downloading file...";
                form.Width = 380;
                form.Height = 80;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.Controls.Add(bar);
                client.DownloadProgressChanged += (sender, e) => bar.Value = e.ProgressPercentage;
                client.DownloadFileCompleted += (sender, e) => {
                    if (e.Error != null) {
                        Logger.Exception(e.Error);
                    }
                    done = e.Error == null && !e.Cancelled;
                    form.Close();
                };
                // Starting here, rather than before ShowDialog, means form.Close in the completion
                // handler acts on a dialog that is already open; DownloadFileAsync raises its
                // events on this UI thread, so they can set bar.Value and close the form directly.
                form.Shown += (sender, e) => client.DownloadFileAsync(new Uri(url), filepath);
                // Control.FromHandle gives null when hwnd belongs to no WinForms control of this
                // process, and the dialog then gets no owner from it.
                form.ShowDialog(Control.FromHandle(new IntPtr(hwnd)));
            }
            return done;
        }
    }
}
