/*
 * Data sent to and returned by the citizen registration and the confirmation-number recovery
 * operations of the e-filing service. ETIEUserPinInformation extends the full registration record,
 * so ETIECitizenPINRegistration receives every ETIEUsers field as well as the PIN and the two
 * Social Security numbers.
 */
namespace CentralServer.Interop.Logic.eFiling {
    /// <summary>
    /// A citizen's registration, as eFilingCore fills it.
    /// </summary>
    public class ETIEUsers {
        public string Name { get; set; }
        public string LastName { get; set; }
        public string SecondLastName { get; set; }
        public string SocialSecurity { get; set; }
        public string HomeLine1 { get; set; }
        public string HomeLine2 { get; set; }
        public string HomeState { get; set; }
        public string HomeCity { get; set; }
        public string HomeZip5 { get; set; }
        public string HomeZip4 { get; set; }
        public string PostalLine1 { get; set; }
        public string PostalLine2 { get; set; }
        public string PostalCity { get; set; }
        public string PostalState { get; set; }
        public string PostalZip5 { get; set; }
        public string PostalZip4 { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// The amounts are decimal here, while RecorverConfirmationNumber takes the refund and the
        /// balance due as int, so a caller that passes both must convert them.
        /// </summary>
        public decimal TaxDetermined { get; set; }
        public bool Refund { get; set; }
        public decimal RefundAmount { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// These three match the fields of the same names in EFileCertificate, which
        /// GetCertificates returns.
        /// </summary>
        public string SoftwareVendorId { get; set; }
        public string SoftwareVendorPassword { get; set; }
        public string SoftwareCertificate { get; set; }
        public string SecurityQuestion { get; set; }
        public string SecurityQuestionAnswer { get; set; }
    }

    /// <summary>
    /// A citizen's or spouse's registration by a PIN.
    /// </summary>
    public class ETIEUserPinInformation : ETIEUsers {
        public string PIN { get; set; }
        public string SpouseSSNo { get; set; }
        public string TaxPayerSSNo { get; set; }
        public string UserType { get; set; }
    }

    /// <summary>
    /// The reply to a registration or a recovery: ResponseCode "0" on success.
    /// </summary>
    public class ETIEResponse {
        /// <summary>
        /// ResponseCode is text, so success is tested by comparing it with the string "0", not with
        /// a number.
        /// </summary>
        public string ResponseCode { get; set; }
        public string ReceiptNumber { get; set; }
        public string ResponseMessage { get; set; }
    }
}
