using System.Runtime.InteropServices;
using CentralServer.Interop.Logic;

namespace CentralServer.Interop
{
  /// <summary>
  /// Exposed to COM; each call creates its own Validation object.
  /// </summary>
  [ComVisible(true)]
  public static class CentralServerValidation
  {

    #region Validation

    /// <summary>
    /// Checks if the email is valid and exists.
    /// </summary>
    public static bool IsValidEmail(string email)
    {
      var v = new Validation();
      return v.IsValidEmail(email);
    }

    #endregion
  }

}
