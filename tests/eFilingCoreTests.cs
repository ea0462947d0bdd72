using System.Linq;
using CentralServer.Interop.Logic;
using CentralServerStub;
using Xunit;

namespace Tests
{
  [Collection("Central server")]
  public class eFilingCoreTests
  {
    private static string Process(string licenseKey, string xml, string additionalData = "", string additionalSecurity = "", string formType = "Form480")
    {
      return eFilingCore.PRCProcessEFile(licenseKey, ServerFixture.WriteTemp(xml), additionalData, formType, false, false, "u", "p", "P1", "Q1", additionalSecurity, "UC");
    }

    [Fact]
    public void GetCertificateGivesTheServersCertificate()
    {
      // The lower-case form480 is accepted and gives the '@'-separated certificate, while Form941
      // gives 0|.
      Assert.Equal("1@1.0@480@V480@P480@C480@http://localhost:8733/eFiling@0@1", eFilingCore.GetCertificate(false, "CERT", "form480", "P1"));
      Assert.Equal("0|", eFilingCore.GetCertificate(false, "CERT", "Form941", "P1"));
    }

    [Fact]
    public void My1040PRAccessUploadsTheDataFile()
    {
      eFilingCore.My1040PRAccess("000042", "UPLOAD", "123-45-6789", "EN", "P1", ServerFixture.WriteTemp("<Return>upload me</Return>"));
      Assert.Contains(Program.EFiling.Uploads.Values, data => data.Contains("upload me"));
    }

    [Fact]
    public void PRCProcessEFileReportsAnUnknownFormType()
    {
      // After 0@False@-- comes the text that .NET's Enum.Parse gives for an unknown name, here the
      // form type.
      Assert.StartsWith("0@False@--@Requested value 'Form941' was not found.", Process("UNKNOWN", "<Return/>", formType: "Form941"));
    }

    [Fact]
    public void PRCProcessEFileAddsTheAdditionalSecurityCredentials()
    {
      Process("SECURE3", "<Return/>", "Pin:1@@Seal:2", "V1@@P1@C1");
      Process("SECURE2", "<Return/>", "", "V1@P1");
      var credentials = Program.EFiling.Filings.Values.ToDictionary(f => f.LicenseKey, f => f.Credentials);
      // Pin:1@@Seal:2 becomes Pin:1|Seal:2 after the user fields. The four-field V1@@P1@C1 adds
      // vendor id V1, password P1 and certificate C1, while the two-field V1@P1 and empty data add
      // nothing.
      Assert.Equal("UserId:u|UserPassword:p|Pin:1|Seal:2|SoftwareVendorId:V1|SoftwareVendorPassword:P1|SoftwareCertificate:C1", credentials["SECURE3"]);
      Assert.Equal("UserId:u|UserPassword:p", credentials["SECURE2"]);
    }

    [Fact]
    public void PRCProcessEFileDescribesAnAgencyError()
    {
      // The unclosed Return element gives 0, False and the description, and a fourth field that
      // starts with the same description and a '|'.
      string[] reply = Process("REJECTED", "<Return>").Split('@');
      Assert.Equal(new[] { "0", "False", "Malformed form data" }, reply.Take(3));
      Assert.StartsWith("Malformed form data|", reply[3]);
    }
  }
}
