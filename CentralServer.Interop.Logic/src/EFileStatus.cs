/*
 * Data the e-filing service exchanges about filings: one status record, a filter naming the filing
 * to look up, and a batch of records together with a MaxId.
 */
using System;

namespace CentralServer.Interop.Logic.eFiling {
    /// <summary>
    /// The status record of a filing.
    /// </summary>
    public class EFileStatus {
        public long Id { get; set; }
        public string LicenseKey { get; set; }
        public string Status { get; set; }
        public string ErrorMessage { get; set; }
        public string ConfirmationNumber { get; set; }
        public DateTime SubmittedDate { get; set; }
        public DateTime LastUpdate { get; set; }
        public string GovernmentId { get; set; }
        public string FilingPeriod { get; set; }
    }

    /// <summary>
    /// Passed to GetEFileStatusV2 to pick one filing; Form names the form as text rather than as a
    /// FormType.
    /// </summary>
    public class EFileStatusFiltered {
        public string LicenseKey { get; set; }
        public string GovernmentId { get; set; }
        public string FilingPeriod { get; set; }
        public string Form { get; set; }
    }

    public class EFileStatuses {
        public EFileStatus[] EFiles { get; set; }
        public long MaxId { get; set; }
    }
}
