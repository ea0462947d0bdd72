/*
 * Puts invoice upload on a COM-visible class, passing all five strings unchanged to
 * InvoicingCore.PRCUploadInvoiceData.
 */
using System.Runtime.InteropServices;
using CentralServer.Interop.Logic;

namespace CentralServer.Interop
{
  [ComVisible(true)]
  public class CentralServerInvoicing
  {
    #region InvoicingCore

    public static void PRCUploadInvoiceData(string productCode, string licenseKey, string userCode, string accountNumber, string invoiceData)
    {
      // Unlike the licensing entry points, accountNumber goes through without six-digit zero
      // padding.
      InvoicingCore.PRCUploadInvoiceData(productCode, licenseKey, userCode, accountNumber, invoiceData);
    }

    #endregion


  }
}
