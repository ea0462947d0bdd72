using System;

using CentralServer.Utils.Logging;

namespace CentralServer.Interop.Logic {
    public static class InvoicingCore {
        /// <summary>
        /// Sends the invoice data to the invoicing service; a failure is logged.
        /// </summary>
        public static void PRCUploadInvoiceData(string productCode, string licenseKey, string userCode, string accountNumber, string invoiceData) {
            try {
                Utils.CreateClient<IInvoicingWebservice>().UploadInvoiceData(productCode, licenseKey, userCode, accountNumber, invoiceData);
            } catch (Exception exception) {
                Logger.Exception(exception);
            }
        }
    }
}
