using System.IO;
using CentralServer.Interop;
using CentralServerStub;
using Xunit;

namespace Tests
{
  [Collection("Central server")]
  public class FacadeTests
  {
    [Fact]
    public void PRCUploadInvoiceDataReachesTheServer()
    {
      CentralServerInvoicing.PRCUploadInvoiceData("P1", "INVOICE", "UC", "000042", "<Invoice>7</Invoice>");
      Assert.Contains("<Invoice>7</Invoice>", Program.Invoicing.Invoices);
    }

    [Fact]
    public void PRCInstallAndPRCUninstallAreRefused()
    {
      Assert.Equal("0|The licence service stand-in refuses every licence.", CentralServerLicensing.PRCInstall("42", "P1", "ana@example.com", "C1", "EN"));
      Assert.Equal("0|The licence service stand-in refuses every licence.", CentralServerLicensing.PRCUninstall("42", "P1", "ana@example.com", "C1", "EN"));
    }

    [Fact]
    public void PRCDllKeyIsTheSameOnEveryCall()
    {
      uint key = CentralServerLicensing.PRCDllKey();
      Assert.NotEqual(0u, key);
      // The key must be non-zero and must stay the same from one call to the next.
      Assert.Equal(key, CentralServerLicensing.PRCDllKey());
    }

    [Fact]
    public void GetModeIsExpiredWithoutALicence()
    {
      Assert.Equal("EXPIRED", CentralServerLicensing.GetMode("P1", "KEY", "UC", "", "", "42", "C1", "EN", "ana@example.com"));
    }

    [Fact]
    public void EncryptStringIsUndoneByDecryptString()
    {
      string encrypted = CentralServerUtils.EncryptString("tax data");
      Assert.NotEqual("tax data", encrypted);
      Assert.Equal("tax data", CentralServerUtils.DecryptString(encrypted));
    }

    [Fact]
    public void DownloadFileCopiesTheUrl()
    {
      string source = ServerFixture.WriteTemp("downloaded");
      string target = Path.GetTempFileName();
      // The source is the file URI of a temp file, and the target must end up holding its text.
      Assert.True(CentralServerUtils.DownloadFile(0, new System.Uri(source).AbsoluteUri, target, false, "ENGLISH"));
      Assert.Equal("downloaded", File.ReadAllText(target));
    }

    [Fact]
    public void GetVersionGivesTheAssemblysVersion()
    {
      Assert.Equal(typeof(CentralServerUtils).Assembly.GetName().Version.ToString(), CentralServerUtils.GetVersion("CentralServer.Interop"));
    }

    [Fact]
    public void ValidateRegexMatchesTheWholeValue()
    {
      Assert.True(CentralServerUtils.ValidateRegex(@"\d{3}", "123"));
      // 1234 contains a three-digit match yet fails, so the pattern has to cover the whole value.
      Assert.False(CentralServerUtils.ValidateRegex(@"\d{3}", "1234"));
    }

    [Fact]
    public void IsValidEmailNeedsAWellFormedAddressThatResolves()
    {
      Assert.True(CentralServerValidation.IsValidEmail("someone@localhost"));
      Assert.False(CentralServerValidation.IsValidEmail("not an email"));
    }
  }
}
