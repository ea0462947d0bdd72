using System.Runtime.InteropServices;
using CentralServer.Interop.Logic;

namespace CentralServer.Interop
{
  /// <summary>
  /// Exposed to COM; every method only forwards its arguments unchanged to eFilingCore, so the
  /// order of arguments must match the core signatures exactly.
  /// </summary>
  [ComVisible(true)]
  public static class CentralServereFiling
  {

    #region PRCloud eFiling

    /// <summary>
    ///   Register a new citizen
    /// </summary>
    /// <example>PRCloudCitizenRegistration(string pName, string pLastName, string pSecondLastName, string pSocialSecurity, string pHomeLine1, string pHomeLine2, string pHomeState, string pHomeCity, string pHomeZip5, string pHomeZip4, string pPostalLine1, string pPostalLine2, string pPostalCity, string pPostalState, string pPostalZip5, string pPostalZip4, string pPhone, string pFax, string pEmail, string pUserName, string pPassword, string pSoftwareVendorId, string pSoftwareVendorPassword, string pSoftwareCertificate, "0.00", false, "0.00", pSecurityQuestion, pSecurityQuestionAnswer, phttpURL, pFileName);</example>
    public static string PRCloudCitizenRegistration(string pName,
      string pLastName,
      string pSecondLastName,
      string pSocialSecurity,
      string pHomeLine1,
      string pHomeLine2,
      string pHomeState,
      string pHomeCity,
      string pHomeZip5,
      string pHomeZip4,
      string pPostalLine1,
      string pPostalLine2,
      string pPostalCity,
      string pPostalState,
      string pPostalZip5,
      string pPostalZip4,
      string pPhone,
      string pFax,
      string pEmail,
      string pUserName,
      string pPassword,
      string pSoftwareVendorId,
      string pSoftwareVendorPassword,
      string pSoftwareCertificate,
      string dTaxDetermined,
      bool bRefund,
      string dRefundAmount,
      string pSecurityQuestion,
      string pSecurityQuestionAnswer,
      string phttpURL,
      string pFileName)
    {
      // The many positional string arguments are easy to swap, as home and postal addresses use
      // different orders of city and state; keep each name paired with the same name in the call.
      return eFilingCore.BrataLorCitizenRegistration(
        pName,
        pLastName,
        pSecondLastName,
        pSocialSecurity,
        pHomeLine1,
        pHomeLine2,
        pHomeState,
        pHomeCity,
        pHomeZip5,
        pHomeZip4,
        pPostalLine1,
        pPostalLine2,
        pPostalCity,
        pPostalState,
        pPostalZip5,
        pPostalZip4,
        pPhone,
        pFax,
        pEmail,
        pUserName,
        pPassword,
        pSoftwareVendorId,
        pSoftwareVendorPassword,
        pSoftwareCertificate,
        dTaxDetermined,
        bRefund,
        dRefundAmount,
        pSecurityQuestion,
        pSecurityQuestionAnswer,
        phttpURL,
        pFileName);
    }

    /// <summary>
    ///   Register a new a new citizen or spouse by a PIN
    /// </summary>
    public static string PRCloudCitizenPINRegistration(string pUserType,
      string pTaxPayerSSNo,
      string pSpouseSSNo,
      string pPIN,
      string pName,
      string pLastName,
      string pSecondLastName,
      string pSocialSecurity,
      string pHomeLine1,
      string pHomeLine2,
      string pHomeState,
      string pHomeCity,
      string pHomeZip5,
      string pHomeZip4,
      string pPostalLine1,
      string pPostalLine2,
      string pPostalCity,
      string pPostalState,
      string pPostalZip5,
      string pPostalZip4,
      string pPhone,
      string pFax,
      string pEmail,
      string pUserName,
      string pPassword,
      string pSoftwareVendorId,
      string pSoftwareVendorPassword,
      string pSoftwareCertificate,
      string pSecurityQuestion,
      string pSecurityQuestionAnswer,
      string phttpURL,
      string pFileName)
    {
      // Same rule as the plain registration: arguments are passed by position, so their order must
      // stay aligned with eFilingCore.
      return eFilingCore.BrataLorCitizenPINRegistration(
        pUserType,
        pTaxPayerSSNo,
        pSpouseSSNo,
        pPIN,
        pName,
        pLastName,
        pSecondLastName,
        pSocialSecurity,
        pHomeLine1,
        pHomeLine2,
        pHomeState,
        pHomeCity,
        pHomeZip5,
        pHomeZip4,
        pPostalLine1,
        pPostalLine2,
        pPostalCity,
        pPostalState,
        pPostalZip5,
        pPostalZip4,
        pPhone,
        pFax,
        pEmail,
        pUserName,
        pPassword,
        pSoftwareVendorId,
        pSoftwareVendorPassword,
        pSoftwareCertificate,
        pSecurityQuestion,
        pSecurityQuestionAnswer,
        phttpURL,
        pFileName);
    }

    /// <summary>
    ///   Recovers the Radicación number.
    /// </summary>
    public static string RecoverConfirmationNumber(
      string phttpURL,
      string pSoftwareVendorId,
      string pSoftwareVendorPassword,
      string pSoftwareCertificate,
      string pSSN,
      string pTaxPayerName,
      int taxyear,
      int Refund,
      int BalanceTaxDue,
      int SoftwareId,
      string formType)
    {
      // Refund, BalanceTaxDue and taxyear are passed as whole numbers here, unlike registration,
      // which takes amounts as strings.
      return eFilingCore.RecoverConfirmationNumber(phttpURL, pSoftwareVendorId, pSoftwareVendorPassword, pSoftwareCertificate, pSSN, pTaxPayerName, taxyear, Refund, BalanceTaxDue, SoftwareId, formType);
    }

    /// <summary>
    /// Process an eFileI tax data
    /// </summary>
    /// <param name="licenseKey">License key</param>
    /// <param name="taxData">Tax Data in XML</param>
    /// <param name="additionalData">Additional (Extra) Data in XML</param>
    /// <param name="formType">Tax form being filed</param>
    /// <param name="queueNeeded">True if the system is to queue it. If not, it s not queued. It is send directly to the eFile web service.</param>
    /// <param name="printed">True if the seal has been printed.</param>
    /// <param name="userId">User Id for the eFile web service.</param>
    /// <param name="userPassword">User Password for the eFile web service.</param>
    /// <param name="productCode">Product Code</param>
    /// <param name="filingPeriod">This should always be Q1</param>
    /// <param name="additionalSecurity">This should always be empty (for now)</param>
    /// <param name="userCode">User code</param>
    /// <returns>Returns the bunch of codes that includes the information regarding the submission.</returns>
    public static string PRCProcessEFile(
      string licenseKey,
      string taxData,
      string additionalData,
      string formType,
      bool queueNeeded,
      bool printed,
      string userId,
      string userPassword,
      string productCode,
      string filingPeriod,
      string additionalSecurity,
      string userCode)
    {
      // The result is returned as the string the core gives back; the caller reads the submission
      // codes from it.
      return eFilingCore.PRCProcessEFile(licenseKey, taxData, additionalData, formType, queueNeeded, printed, userId, userPassword, productCode, filingPeriod, additionalSecurity, userCode);
    }

    /// <summary>
    /// Dequeues an eFile in the server queue.
    /// </summary>
    /// <param name="licenseKey">License Key</param>
    /// <param name="id">Database Id</param>
    /// <returns>"-1" if error. "0" if submission is not in queue. "1" if the submission is in queue.</returns>
    public static string DequeueEFile(string licenseKey, long id)
    {
      // The id is the database id of the queued submission, not the EID used by the status calls.
      return eFilingCore.DequeueEFile(licenseKey, id.ToString());
    }

    /// <summary>
    /// Gets a list of pending id's to be applied when eFile.
    /// </summary>
    /// <param name="licenseKey">License Key/</param>
    /// <returns>-1 if error</returns>
    /// <example>GetPendingEFileIds("ATEST"); // will return "0" if no ids to send.</example>
    public static string GetPendingEFileIds(string licenseKey)
    {
      // A result of "0" means no pending ids and "-1" means an error, so the caller must check
      // both before reading ids.
      return eFilingCore.GetPendingEFileIds(licenseKey);
    }

    /// <summary>
    /// Gets the status of an eFile.
    /// </summary>
    /// <param name="licenseKey">License Key</param>
    /// <param name="eid">The EID for the submission.</param>
    /// <param name="form">Form type.</param>
    /// <param name="filingPeriod">This should always be Q1</param>
    public static string GetEFileStatus(string licenseKey, string eid, string form, string filingPeriod)
    {
      return eFilingCore.GetEFileStatus(licenseKey, eid, form, filingPeriod);
    }

    /// <summary>
    /// Gets a list of the eFile statuses and other interesting information based on the eids (Id's in the eFile database table)
    /// </summary>
    public static string GetEFileStatuses(string licenseKey, string product, string form, string maxIdString)
    {
      // maxIdString is handed on as text without parsing here, so any checking of it is left to
      // the core.
      return eFilingCore.GetEFileStatuses(licenseKey, product, form, maxIdString);
    }
    #endregion
  }
}
