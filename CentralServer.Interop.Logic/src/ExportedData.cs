/*
 * Payload and reply types around the e-filing service. ExportedData wraps application data as one
 * string, UploadResponse carries the token that UploadApplicationData returns, and
 * EFileCertificate holds the per-form software credentials and service address that
 * GetCertificates gives.
 */
namespace CentralServer.Interop.Logic.eFiling {
    /// <summary>
    /// The application data uploaded for the portal.
    /// </summary>
    public class ExportedData {
        public string Data { get; set; }
    }

    public class UploadResponse {
        public string Token { get; set; }
    }

    public class EFileCertificate {
        public string FormVersion { get; set; }
        public string SoftwareID { get; set; }
        public string SoftwareVendorId { get; set; }
        public string SoftwareVendorPassword { get; set; }
        public string SoftwareCertificate { get; set; }
        public string URL { get; set; }
        public bool IsProduction { get; set; }
        public bool EFileAvailable { get; set; }
    }
}
