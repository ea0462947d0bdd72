using CentralServer.Interop;
using Xunit;

namespace Tests
{
  [Collection("Central server")]
  public class CentralServereFilingTests
  {
    /// <summary>
    /// Matches a timestamp such as 01/02/2024 13:05:09: two digits, two digits and four digits
    /// joined by '/', then a space and hh:mm:ss.
    /// </summary>
    private const string Date = @"\d\d/\d\d/\d{4} \d\d:\d\d:\d\d";

    private static string Register(string ssn)
    {
      return CentralServereFiling.PRCloudCitizenRegistration("Ana", "Rivera", "Soto", ssn, "1 Calle Sol", "", "PR", "San Juan", "00901", "", "1 Calle Sol", "", "San Juan", "PR", "00901", "",
        "787-555-0100", "", "ana@example.com", "ana", "secret", "V1", "P1", "C1", "0.00", false, "0.00", "Pet?", "Rex", "", "");
    }

    private static string RegisterByPin(string ssn, string pin)
    {
      return CentralServereFiling.PRCloudCitizenPINRegistration("T", ssn, "", pin, "Ana", "Rivera", "Soto", ssn, "1 Calle Sol", "", "PR", "San Juan", "00901", "", "1 Calle Sol", "", "San Juan", "PR", "00901", "",
        "787-555-0100", "", "ana@example.com", "ana", "secret", "V1", "P1", "C1", "Pet?", "Rex", "", "");
    }

    private static string Process(string licenseKey, bool queueNeeded)
    {
      return CentralServereFiling.PRCProcessEFile(licenseKey, ServerFixture.WriteTemp("<Return><Total>10</Total></Return>"), "", "Form480", queueNeeded, false, "u", "p", "P1", "Q1", "", "UC");
    }

    [Fact]
    public void PRCloudCitizenRegistrationGivesAReceiptOnce()
    {
      // A first registration gives a receipt of R followed by eight digits; registering the same
      // SSN again gives 1 instead of a second receipt.
      Assert.Matches("^R\\d{8}$", Register("100-00-0001"));
      Assert.Equal("1", Register("100-00-0001"));
    }

    [Fact]
    public void PRCloudCitizenPINRegistrationNeedsAPin()
    {
      Assert.Matches("^R\\d{8}$", RegisterByPin("100-00-0002", "1234"));
      // A fresh SSN is used so that the 2 from an empty PIN cannot come from a repeated
      // registration.
      Assert.Equal("2", RegisterByPin("100-00-0003", ""));
    }

    [Fact]
    public void RecoverConfirmationNumberGivesTheReceiptAndDate()
    {
      string receipt = Register("100-00-0004");
      // The recovered reply is the receipt from registration, '@' and a timestamp; an SSN that was
      // never registered gives 3.
      Assert.Matches("^" + receipt + "@" + Date + "$", CentralServereFiling.RecoverConfirmationNumber("", "V1", "P1", "C1", "100-00-0004", "Ana", 2024, 0, 0, 1, "Form480"));
      Assert.Equal("3", CentralServereFiling.RecoverConfirmationNumber("", "V1", "P1", "C1", "100-00-0005", "Ana", 2024, 0, 0, 1, "Form480"));
    }

    [Fact]
    public void PRCProcessEFileFilesAtOnceUnlessQueued()
    {
      // The reply's fields are the filing id, the queued flag, --, a timestamp and a confirmation
      // number; a queued filing has no confirmation yet, so its last field is empty.
      Assert.Matches("^\\d+@False@--@" + Date + "@C\\d{8}$", Process("PROCESS", false));
      Assert.Matches("^\\d+@True@--@" + Date + "@$", Process("PROCESS", true));
    }

    [Fact]
    public void DequeueEFileFilesAQueuedOne()
    {
      long id = long.Parse(Process("DEQUEUE", true).Split('@')[0]);
      Assert.Matches("^" + id + "@Filed@None@C\\d{8}$", CentralServereFiling.DequeueEFile("DEQUEUE", id));
      // Dequeuing the same id a second time gives NotInQueue, which shows the first call took it
      // out of the queue.
      Assert.Equal(id + "@NotInQueue@AgencyError@Not in the queue", CentralServereFiling.DequeueEFile("DEQUEUE", id));
    }

    [Fact]
    public void GetPendingEFileIdsListsTheQueuedIds()
    {
      // With nothing queued under PENDING the reply is 0. After two queued filings and one filed
      // at once, only the queued ids are listed, in the order they were queued, joined by '@'.
      Assert.Equal("0", CentralServereFiling.GetPendingEFileIds("PENDING"));
      string first = Process("PENDING", true).Split('@')[0];
      Process("PENDING", false);
      string second = Process("PENDING", true).Split('@')[0];
      Assert.Equal(first + "@" + second, CentralServereFiling.GetPendingEFileIds("PENDING"));
    }

    [Fact]
    public void GetEFileStatusReportsTheFiling()
    {
      string[] reply = Process("STATUS", false).Split('@');
      // GetEFileStatus takes the id prefixed with EID, and reply[4] is the confirmation from
      // Process. The status holds the id, Filed, an empty field, that confirmation and two
      // timestamps. Asking for EID0 gives a reply starting 0 with empty fields.
      Assert.Matches("^" + reply[0] + "@Filed@@" + reply[4] + "@" + Date + "@" + Date + "$", CentralServereFiling.GetEFileStatus("STATUS", "EID" + reply[0], "Form480", "Q1"));
      Assert.StartsWith("0@@@@", CentralServereFiling.GetEFileStatus("STATUS", "EID0", "Form480", "Q1"));
    }

    [Fact]
    public void GetEFileStatusesReportsTheFilingsSinceMaxId()
    {
      string first = Process("STATUSES", false).Split('@')[0];
      string second = Process("STATUSES", true).Split('@')[0];
      // With max id 0 the reply is '|'-separated: the highest id first, then one record per filing
      // with id, status, an empty field, confirmation, two timestamps, the EID and the Q1 that
      // Process passes. The queued record has an empty confirmation.
      string[] reply = CentralServereFiling.GetEFileStatuses("STATUSES", "P1", "Form480", "0").Split('|');
      Assert.Equal(second, reply[0]);
      Assert.Matches("^" + first + "@Filed@@C\\d{8}@" + Date + "@" + Date + "@EID" + first + "@Q1$", reply[1]);
      Assert.Matches("^" + second + "@Queued@@@" + Date + "@" + Date + "@EID" + second + "@Q1$", reply[2]);
      // Passing the highest id as max id returns no records, so only filings above it are listed.
      Assert.Equal(second + "|", CentralServereFiling.GetEFileStatuses("STATUSES", "P1", "Form480", second));
    }
  }
}
