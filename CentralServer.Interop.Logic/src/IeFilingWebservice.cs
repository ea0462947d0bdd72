/*
 * WCF contract of the e-filing web service. It covers citizen registration with or without a PIN,
 * confirmation-number recovery, queuing and dequeuing of filings, status lookups, per-form
 * certificates and the upload of application data.
 */
using System.ServiceModel;

namespace CentralServer.Interop.Logic.eFiling {
    /// <summary>
    /// The central server's e-filing web service, with the operations eFilingCore calls.
    /// </summary>
    [ServiceContract]
    public interface IeFilingWebservice {
        [OperationContract]
        ETIEResponse ETIECitizenRegistration(ETIEUsers information);

        [OperationContract]
        ETIEResponse ETIECitizenPINRegistration(ETIEUserPinInformation information);

        /// <summary>
        /// The operation name forms part of the SOAP action, so it keeps this spelling; renaming it
        /// breaks the match with the service. The refund and the balance due are passed as int.
        /// </summary>
        [OperationContract]
        ETIEResponse RecorverConfirmationNumber(int taxYear, string softwareVendorId, string softwareVendorPassword, string softwareCertificate, string ssn, int refund, int balanceTaxDue, string taxPayerName, int softwareId, string formType);

        [OperationContract]
        EFileSubmitResponse EnqueueEFileV2(EFileV2 eFile);

        [OperationContract]
        EFileDequeueResponse DequeueEFile(EFileStatus eFile);

        [OperationContract]
        long[] GetPendingEFileIds(string licenseKey);

        [OperationContract]
        EFileStatus GetEFileStatusV2(EFileStatusFiltered filter);

        [OperationContract]
        EFileStatuses GetEFileStatuses(string licenseKey, string product, string form, long maxId);

        /// <summary>
        /// formType is plain text here, while EFileV2 carries a FormType; FormHelper.GetEnum
        /// converts from the text form.
        /// </summary>
        [OperationContract]
        EFileCertificate GetCertificates(bool isUserSpecialist, string licenseKey, string formType, string productCode, string computerIP);

        [OperationContract]
        UploadResponse UploadApplicationData(string accountNumber, string licenseKey, string productCode, int year, string ssn, string data, string hash);
    }
}
