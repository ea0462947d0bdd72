using System.Runtime.InteropServices;
using CentralServer.Utils.Encryption;
using CentralServer.Interop.Logic;

namespace CentralServer.Interop
{
  /// <summary>
  /// Exposed to COM as a static helper class; all members forward to logic classes or return
  /// directly.
  /// </summary>
  [ComVisible(true)]
  public static  class CentralServerUtils
  {
    #region Constants

    private const string Secret = "<SECRET_KEY>";

    #endregion

    #region Utils

    /// <summary>
    ///   Encrypts the given string using the AES algorithm.
    /// </summary>
    public static string EncryptString(string plainText)
    {
      return Crypt.EncryptStringAES(plainText, Secret);
    }

    /// <summary>
    ///   Decrypts the given string using the AES algorithm.
    /// </summary>
    public static string DecryptString(string encryptedText)
    {
      // The key used for decryption is the fixed Secret constant, so any text decrypted here must
      // have been encrypted with the same key.
      return Crypt.DecryptStringAES(encryptedText, Secret);
    }

    /// <summary>
    /// Downloads a file to the given location
    /// </summary>
    /// <param name="hwnd">Parent Windows Handler</param>
    /// <param name="url">The URL to download the file</param>
    /// <param name="filepath">The full path of the file</param>
    /// <param name="showWindow">True: Shows a windows with a progress bar. False: Does not show windows progress.</param>
    /// <param name="lang">ENGLISH:English, SPANISH:Spanish</param>
    /// <returns>TRUE: success. FALSE: Failure.</returns>
    public static bool DownloadFile(int hwnd, string url, string filepath, bool showWindow, string lang)
    {
      // hwnd is the parent window for the progress window shown when showWindow is true.
      return Logic.DownloadFile.Do(hwnd, url, filepath, showWindow, lang);
    }

    /// <summary>
    /// Get the DLL version.
    /// </summary>
    public static string GetVersion(string applicationName)
    {
      return Logic.Utils.GetVersion(applicationName);
    }

    /// <summary>
    /// Validates a regex with a value.
    /// </summary>
    public static bool ValidateRegex(string regex, string value)
    {
      // The pattern is wrapped as ^pattern$ so the whole value must match, not just part of it;
      // "\d{3}" accepts "123" but not "1234". A pattern holding its own alternation needs
      // grouping, since "a|b" becomes "^a|b$".
      return Logic.Utils.ValidateRegex(string.Format("^{0}$", regex), value);
    }
    #endregion
  }

}
