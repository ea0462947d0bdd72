using System;
using System.Reflection;
using System.Runtime.InteropServices;
using CentralServer.Interop.Logic;
using NorraRa.Library;

namespace CentralServer.Interop
{
  /// <summary>
  /// This class allows you to install and uninstall the license.
  /// </summary>
  [ComVisible(true)]
  public static class CentralServerLicensing
  {

    #region License Management

    /// <summary>
    ///   Performs the complete process to install the PRCloud License into the current computer.
    /// </summary>
    /// <param name = "productCode">Code of the product.</param>
    /// <param name = "email">Email where the verification code is going to be emailed.</param>
    /// <param name = "language">(EN) or (ES)</param>
    public static string PRCInstall(string accountNumber, string productCode, string email, string appCertificate, string language) {
      // Convert.ToInt32 throws on a null-free non-numeric or out-of-range value, so the caller
      // must pass digits only; the number is then padded to six places, e.g. "42" becomes
      // "000042".
      accountNumber = IntExtensions.LeadingZeros(Convert.ToInt32(accountNumber), 6);
      var c = new LicensingCore();
      return c.PRCInstall(accountNumber, productCode, email, appCertificate, language);
    }

    /// <summary>
    /// Uninstalls the license from the current computer.
    /// When doing so, the storage is freed.
    /// Used when we uninstall or change computers.
    /// </summary>
    /// <param name="email">Email</param>
    /// <param name="appCertificate">App Certificate</param>
    /// <param name="language">EN Or ES</param>
    public static string PRCUninstall(string accountNumber, string productCode, string email, string appCertificate, string language)
    {
      // Same normalisation as install, so both calls send the account number in one form, e.g.
      // "1234" becomes "001234".
      accountNumber = IntExtensions.LeadingZeros(Convert.ToInt32(accountNumber), 6);
      var c = new LicensingCore();
      return c.PRCUninstall(accountNumber, productCode, email, appCertificate, language);
    }

    /// <summary>
    ///   Provides the DLL check sum.
    /// </summary>
    /// <returns> A number with the value of the check sum of the current DLL in memory. </returns>
    public static uint PRCDllKey()
    {
      // A new LicensingCore is built on every call; no state is kept between calls from the host
      // program.
      var c = new LicensingCore();
      return c.PRCDllKey();
    }

    public static string GetMode(
      string productCode,
      string licenseKey,
      string userCode,
      string lastValidated,
      string unlockCode,
      string accountNumber,
      string appCertificate,
      string language,
      string email)
    {
      // Unlike install and uninstall, an empty or null account number is allowed here and passed
      // on as is instead of being padded.
      if (!string.IsNullOrEmpty(accountNumber))
        accountNumber = IntExtensions.LeadingZeros(Convert.ToInt32(accountNumber), 6);
      var cFolder = new Utils.ComputerInfo.Folder();
      // The creation date of this DLL's own file is passed on, so copying or replacing the file
      // changes the date the mode is worked out from.
      DateTime creationDate = cFolder.GetCreationDate(Assembly.GetExecutingAssembly().Location);
      // Stays 0 when the key store is not valid or its third field is not a whole number, since
      // TryParse leaves 0 on failure.
      int days = 0;

      var encryption = new Utils.Encryption.KeyCrypt();
      if (encryption.IsValid())
      {
        // Only the third decrypted field is read; the code assumes Decrypt returns at least three
        // entries when IsValid is true.
        string decrypt = encryption.Decrypt()[2];
        int.TryParse(decrypt, out days);
      }

      var c = new LicensingCore();
      // The first argument is always true from this entry point.
      string mode = c.GetMode(true, productCode, licenseKey, userCode, lastValidated, unlockCode, accountNumber, appCertificate, language, email, creationDate, days);
      return mode;
    }

    #endregion

  }
}
