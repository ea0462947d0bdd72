using System.ServiceModel;

namespace CentralServer.Interop.Logic {
    /// <summary>
    /// The central server's invoicing service, with the operation InvoicingCore calls.
    /// </summary>
    [ServiceContract]
    public interface IInvoicingWebservice {
        [OperationContract]
        void UploadInvoiceData(string productCode, string licenseKey, string userCode, string accountNumber, string invoiceData);
    }
}
