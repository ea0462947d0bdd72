// Stand-in for the central server's invoicing service: it keeps each invoice in memory and prints that it came.
using System.Collections.Generic;
using System.ServiceModel;

using CentralServer.Interop.Logic;

namespace CentralServerStub {
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class InvoicingService : IInvoicingWebservice {
        public readonly List<string> Invoices = new List<string>();

        public void UploadInvoiceData(string productCode, string licenseKey, string userCode, string accountNumber, string invoiceData) {
            Invoices.Add(invoiceData);
            Program.Print("UploadInvoiceData {0} {1}: invoice received", accountNumber, productCode);
        }
    }
}
