// Stand-in for the central server, which these machines lack: hosts its web services with ServiceHost at
// the addresses of the logic DLL's config file, keeps their state in memory and prints a line per call.
using System;
using System.ServiceModel;
using System.Threading;

using CentralServer.Interop.Logic;
using CentralServer.Interop.Logic.eFiling;

namespace CentralServerStub {
    public static class Program {
        public static readonly EFilingService EFiling = new EFilingService();
        public static readonly InvoicingService Invoicing = new InvoicingService();

        public static ServiceHost[] Start() {
            return new[] {
                Host<IeFilingWebservice>(EFiling),
                Host<ILicensingWebservice>(new LicensingService()),
                Host<IInvoicingWebservice>(Invoicing)
            };
        }

        private static ServiceHost Host<T>(object service) {
            var host = new ServiceHost(service);
            host.AddServiceEndpoint(typeof(T), new BasicHttpBinding(), Utils.GetAppSetting(typeof(T).Name));
            host.Open();
            return host;
        }

        /// <summary>
        /// Prints a line for a call served.
        /// </summary>
        public static void Print(string format, params object[] args) {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + string.Format(format, args));
        }

        public static void Main() {
            Start();
            Print("Central server stand-in running; Ctrl+C stops it.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
