// Stand-in for the central server's e-filing web service: registrations and filings kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Xml.Linq;

using CentralServer.Interop.Logic.eFiling;
using CentralServer.Utils.Hashing;

namespace CentralServerStub {
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class EFilingService : IeFilingWebservice {
        private static readonly Dictionary<string, EFileCertificate> Certificates = new Dictionary<string, EFileCertificate>(StringComparer.OrdinalIgnoreCase) {
            { "Form480", new EFileCertificate { FormVersion = "1.0", SoftwareID = "480", SoftwareVendorId = "V480", SoftwareVendorPassword = "P480", SoftwareCertificate = "C480", URL = "http://localhost:8733/eFiling", EFileAvailable = true } },
            { "Form1040PR", new EFileCertificate { FormVersion = "2.0", SoftwareID = "1040", SoftwareVendorId = "V1040", SoftwareVendorPassword = "P1040", SoftwareCertificate = "C1040", URL = "http://localhost:8733/eFiling", EFileAvailable = true } }
        };

        private readonly Dictionary<string, ETIEResponse> registrations = new Dictionary<string, ETIEResponse>();
        private readonly Dictionary<long, EFileStatus> statuses = new Dictionary<long, EFileStatus>();
        public readonly Dictionary<long, EFileV2> Filings = new Dictionary<long, EFileV2>();
        public readonly Dictionary<Guid, string> Uploads = new Dictionary<Guid, string>();
        private int lastNumber;

        public ETIEResponse ETIECitizenRegistration(ETIEUsers information) {
            return Register("ETIECitizenRegistration", information.SocialSecurity);
        }

        public ETIEResponse ETIECitizenPINRegistration(ETIEUserPinInformation information) {
            if (string.IsNullOrEmpty(information.PIN)) {
                Program.Print("ETIECitizenPINRegistration {0}: no PIN", information.SocialSecurity);
                return new ETIEResponse { ResponseCode = "2", ResponseMessage = "A PIN is required" };
            }
            return Register("ETIECitizenPINRegistration", information.SocialSecurity);
        }

        private ETIEResponse Register(string operation, string ssn) {
            ETIEResponse response;
            if (registrations.ContainsKey(ssn)) {
                response = new ETIEResponse { ResponseCode = "1", ResponseMessage = "Already registered" };
            } else {
                response = new ETIEResponse { ResponseCode = "0", ReceiptNumber = NewNumber("R"), ResponseMessage = DateTime.Now.ToString("s") };
                registrations[ssn] = response;
            }
            Program.Print("{0} {1}: {2}", operation, ssn, response.ReceiptNumber ?? response.ResponseMessage);
            return response;
        }

        public ETIEResponse RecorverConfirmationNumber(int taxYear, string softwareVendorId, string softwareVendorPassword, string softwareCertificate, string ssn, int refund, int balanceTaxDue, string taxPayerName, int softwareId, string formType) {
            ETIEResponse response;
            if (!registrations.TryGetValue(ssn, out response)) {
                response = new ETIEResponse { ResponseCode = "3", ResponseMessage = "Not registered" };
            }
            Program.Print("RecorverConfirmationNumber {0}: {1}", ssn, response.ResponseCode);
            return response;
        }

        public EFileSubmitResponse EnqueueEFileV2(EFileV2 eFile) {
            var reason = Check(eFile);
            if (reason != null) {
                Program.Print("EnqueueEFileV2 {0} refused: {1}", eFile.LicenseKey, reason);
                return new EFileSubmitResponse { Id = "0", ErrorCode = EFileSubmitResponseErrorType.AgencyError, ErrorMessage = reason };
            }
            var now = DateTime.Now;
            long id = statuses.Count + 1;
            var status = new EFileStatus { Id = id, LicenseKey = eFile.LicenseKey, Status = "Queued", SubmittedDate = now, LastUpdate = now, GovernmentId = "EID" + id, FilingPeriod = eFile.FilingPeriod };
            statuses[id] = status;
            Filings[id] = eFile;
            if (!eFile.QueueNeeded) {
                File(status);
            }
            Program.Print("EnqueueEFileV2 {0}: {1} {2}", eFile.LicenseKey, id, status.Status);
            return new EFileSubmitResponse { Id = id.ToString(), Queued = eFile.QueueNeeded, ErrorMessage = now.ToString("s"), ConfirmationNumber = status.ConfirmationNumber };
        }

        /// <summary>
        /// Why the form data is refused ("reason|detail"), or null when it is a well-formed XML whose hash matches.
        /// </summary>
        private static string Check(EFileV2 eFile) {
            if (Hash.Compute(eFile.FormData, HashType.SHA512) != eFile.FormHash) {
                return "Hash mismatch|FormHash does not match FormData";
            }
            try {
                XDocument.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(eFile.FormData)));
                return null;
            } catch (Exception exception) {
                return "Malformed form data|" + exception.Message;
            }
        }

        private void File(EFileStatus status) {
            status.Status = "Filed";
            status.ConfirmationNumber = NewNumber("C");
            status.LastUpdate = DateTime.Now;
        }

        private string NewNumber(string prefix) {
            return prefix + (++lastNumber).ToString("D8");
        }

        public EFileDequeueResponse DequeueEFile(EFileStatus eFile) {
            EFileStatus status;
            if (statuses.TryGetValue(eFile.Id, out status) && status.LicenseKey == eFile.LicenseKey && status.Status == "Queued") {
                File(status);
                Program.Print("DequeueEFile {0}: {1}", eFile.Id, status.ConfirmationNumber);
                return new EFileDequeueResponse { Status = status.Status, ErrorMessage = status.ConfirmationNumber };
            }
            Program.Print("DequeueEFile {0}: not in the queue", eFile.Id);
            return new EFileDequeueResponse { Status = "NotInQueue", ErrorCode = EFileSubmitResponseErrorType.AgencyError, ErrorMessage = "Not in the queue" };
        }

        public long[] GetPendingEFileIds(string licenseKey) {
            var ids = statuses.Values.Where(s => s.LicenseKey == licenseKey && s.Status == "Queued").Select(s => s.Id).ToArray();
            Program.Print("GetPendingEFileIds {0}: {1}", licenseKey, ids.Length);
            return ids;
        }

        public EFileStatus GetEFileStatusV2(EFileStatusFiltered filter) {
            var status = statuses.Values.FirstOrDefault(s => s.LicenseKey == filter.LicenseKey && s.GovernmentId == filter.GovernmentId && s.FilingPeriod == filter.FilingPeriod && IsForm(s.Id, filter.Form));
            Program.Print("GetEFileStatusV2 {0}: {1}", filter.GovernmentId, status == null ? "unknown" : status.Status);
            return status ?? new EFileStatus();
        }

        public EFileStatuses GetEFileStatuses(string licenseKey, string product, string form, long maxId) {
            var files = statuses.Values.Where(s => s.LicenseKey == licenseKey && s.Id > maxId && Filings[s.Id].ProductCode == product && IsForm(s.Id, form)).ToArray();
            Program.Print("GetEFileStatuses {0} since {1}: {2}", licenseKey, maxId, files.Length);
            return new EFileStatuses { EFiles = files, MaxId = files.Length == 0 ? 0 : files.Max(s => s.Id) };
        }

        private bool IsForm(long id, string form) {
            return string.Equals(Filings[id].FormType.ToString(), form, StringComparison.OrdinalIgnoreCase);
        }

        public EFileCertificate GetCertificates(bool isUserSpecialist, string licenseKey, string formType, string productCode, string computerIP) {
            EFileCertificate certificate;
            Certificates.TryGetValue(formType, out certificate);
            Program.Print("GetCertificates {0} from {1}: {2}", formType, computerIP, certificate == null ? "none" : certificate.SoftwareID);
            return certificate;
        }

        public UploadResponse UploadApplicationData(string accountNumber, string licenseKey, string productCode, int year, string ssn, string data, string hash) {
            var token = Hash.Compute(data, HashType.SHA512) == hash ? Guid.NewGuid() : Guid.Empty;
            if (token != Guid.Empty) {
                Uploads[token] = Encoding.UTF8.GetString(Convert.FromBase64String(data));
            }
            Program.Print("UploadApplicationData {0} {1}: token {2}", accountNumber, year, token);
            return new UploadResponse { Token = token.ToString() };
        }
    }
}
