/*
 * Bridges string-only callers to an e-filing WCF service. Each public method builds a fresh client
 * through Utils.CreateClient, fills a request from its arguments and calls one service operation.
 * It then flattens the response into a delimited string: '@' separates fields, and '|' separates
 * records or comes before trailing text. Exceptions are caught inside each method and turned into
 * sentinel strings such as "--", "0|" or "0@NoInternet@@", sometimes with a message box or a log
 * entry. The only shared state is the read-only GetLongToString converter, so the calls need no
 * particular order. GetPRTaxYear serves only My1040PRAccess.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using CentralServer.Interop.Logic.eFiling;
using CentralServer.Utils;
using CentralServer.Utils.Hashing;
using CentralServer.Utils.Logging;

namespace CentralServer.Interop.Logic {
    public static class eFilingCore {
        /// <summary>
        /// Used by Array.ConvertAll in GetPendingEFileIds to turn each numeric id into its plain
        /// ToString text.
        /// </summary>
        private static Converter<long, string> GetLongToString = (Int64 id) => id.ToString();

        /// <summary>
        /// Registers a citizen and returns the receipt number on success, otherwise the service
        /// response code. If anything throws, it shows a message box and returns "--".
        /// dTaxDetermined and dRefundAmount go through Convert.ToDecimal, which follows the current
        /// culture. Non-numeric text throws FormatException, which ends up in the same "--" path.
        /// </summary>
        public static string BrataLorCitizenRegistration(string pName, string pLastName, string pSecondLastName, string pSocialSecurity, string pHomeLine1, string pHomeLine2, string pHomeState, string pHomeCity, string pHomeZip5, string pHomeZip4, string pPostalLine1, string pPostalLine2, string pPostalCity, string pPostalState, string pPostalZip5, string pPostalZip4, string pPhone, string pFax, string pEmail, string pUserName, string pPassword, string pSoftwareVendorId, string pSoftwareVendorPassword, string pSoftwareCertificate, string dTaxDetermined, bool bRefund, string dRefundAmount, string pSecurityQuestion, string pSecurityQuestionAnswer, string phttpURL, string pFileName) {
            // Stays "--" only when an exception prevents the assignment below.
            string strReceiptNumber = "--";
            try {
                // Create a client object for the WCF web service 
                var eFilingWebservice = Utils.CreateClient<IeFilingWebservice>();

                // Create the details object to provide to the WCF service 
                var newInformation = new ETIEUsers {
                    Name = pName,
                    LastName = pLastName,
                    SecondLastName = pSecondLastName,
                    SocialSecurity = pSocialSecurity,
                    HomeLine1 = pHomeLine1,
                    HomeLine2 = pHomeLine2,
                    HomeState = pHomeState,
                    HomeCity = pHomeCity,
                    HomeZip5 = pHomeZip5,
                    HomeZip4 = pHomeZip4,
                    PostalLine1 = pPostalLine1,
                    PostalLine2 = pPostalLine2,
                    PostalCity = pPostalCity,
                    PostalState = pPostalState,
                    PostalZip5 = pPostalZip5,
                    PostalZip4 = pPostalZip4,
                    Phone = pPhone,
                    Fax = pFax,
                    Email = pEmail,
                    TaxDetermined = Convert.ToDecimal(dTaxDetermined),
                    Refund = bRefund,
                    RefundAmount = Convert.ToDecimal(dRefundAmount),
                    UserName = pUserName,
                    Password = pPassword,
                    SoftwareVendorId = pSoftwareVendorId,
                    SoftwareVendorPassword = pSoftwareVendorPassword,
                    SoftwareCertificate = pSoftwareCertificate,
                    SecurityQuestion = pSecurityQuestion,
                    SecurityQuestionAnswer = pSecurityQuestionAnswer,
                };

                // Submit the request
                var response = eFilingWebservice.ETIECitizenRegistration(newInformation);

                // Success needs both code "0" and a non-empty receipt. For example, code "0" with
                // receipt "R1" gives "R1", while code "0" with an empty receipt gives "0".
                strReceiptNumber = response.ResponseCode == "0" && !string.IsNullOrEmpty(response.ReceiptNumber) ? response.ReceiptNumber : response.ResponseCode;
                // This one response code is rewritten to "-Timeout" so callers get a readable
                // status instead of the raw code.
                if (strReceiptNumber == "-12041979") strReceiptNumber = "-Timeout";
            } catch (Exception errorException) {
                // Display error message
                MessageBox.Show(errorException.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return strReceiptNumber;
        }

        /// <summary>
        /// Works like the citizen registration above but sends the PIN, taxpayer and spouse numbers
        /// and the user type, with no decimal conversions. On failure the exception is both shown
        /// and logged before "--" is returned.
        /// </summary>
        public static string BrataLorCitizenPINRegistration(string pUserType, string pTaxPayerSSNo, string pSpouseSSNo,
            string pPIN, string pName, string pLastName, string pSecondLastName, string pSocialSecurity, string pHomeLine1,
            string pHomeLine2, string pHomeState, string pHomeCity, string pHomeZip5, string pHomeZip4, string pPostalLine1,
            string pPostalLine2, string pPostalCity, string pPostalState, string pPostalZip5, string pPostalZip4, string pPhone,
            string pFax, string pEmail, string pUserName, string pPassword, string pSoftwareVendorId, string pSoftwareVendorPassword,
            string pSoftwareCertificate, string pSecurityQuestion, string pSecurityQuestionAnswer, string phttpURL, string pFileName) {
            string strReceiptNumber = "--";
            try {
                // Create a client object for the WCF web service 
                var eFilingWebservice = Utils.CreateClient<IeFilingWebservice>();

                // Create the details object to provide to the WCF service 
                var newCitizenInformation = new ETIEUserPinInformation {
                    Name = pName,
                    LastName = pLastName,
                    SecondLastName = pSecondLastName,
                    SocialSecurity = pSocialSecurity,
                    HomeLine1 = pHomeLine1,
                    HomeLine2 = pHomeLine2,
                    HomeState = pHomeState,
                    HomeCity = pHomeCity,
                    HomeZip5 = pHomeZip5,
                    HomeZip4 = pHomeZip4,
                    PostalLine1 = pPostalLine1,
                    PostalLine2 = pPostalLine2,
                    PostalCity = pPostalCity,
                    PostalState = pPostalState,
                    PostalZip5 = pPostalZip5,
                    PostalZip4 = pPostalZip4,
                    Phone = pPhone,
                    Fax = pFax,
                    Email = pEmail,
                    UserName = pUserName,
                    Password = pPassword,
                    SoftwareVendorId = pSoftwareVendorId,
                    SoftwareVendorPassword = pSoftwareVendorPassword,
                    SoftwareCertificate = pSoftwareCertificate,
                    PIN = pPIN,
                    SpouseSSNo = pSpouseSSNo,
                    TaxPayerSSNo = pTaxPayerSSNo,
                    UserType = pUserType,
                    SecurityQuestion = pSecurityQuestion,
                    SecurityQuestionAnswer = pSecurityQuestionAnswer,
                };

                // Submit the request
                var response = eFilingWebservice.ETIECitizenPINRegistration(newCitizenInformation);

                // Same result rule as the plain registration: the receipt only when the code is
                // "0" and a receipt exists.
                strReceiptNumber = response.ResponseCode == "0" && !string.IsNullOrEmpty(response.ReceiptNumber) ? response.ReceiptNumber : response.ResponseCode;
                if (strReceiptNumber == "-12041979") strReceiptNumber = "-Timeout";
            } catch (Exception errorException) {
                // Display error message
                MessageBox.Show(errorException.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                CentralServer.Utils.Logging.Logger.Exception(errorException);
            }

            return strReceiptNumber;
        }

        /// <summary>
        /// Returns "receipt@date" when the response code is "0". The response message is treated as
        /// date-time text and reformatted by Utils.ChangeDateTimeFormat. Otherwise it returns the
        /// non-empty response code, or "--". Exceptions are only logged; no message box is shown
        /// here.
        /// </summary>
        public static string RecoverConfirmationNumber(string phttpURL, string pSoftwareVendorId, string pSoftwareVendorPassword, string pSoftwareCertificate, string pSSN, string pTaxPayerName, int taxyear, int Refund, int BalanceTaxDue, int SoftwareId, string formType) {
            string strReceiptNumber = "--";
            try {
                // Create a client object for the WCF web service 
                var eFilingWebservice = Utils.CreateClient<IeFilingWebservice>();
                
                var response = eFilingWebservice.RecorverConfirmationNumber(taxyear, pSoftwareVendorId, pSoftwareVendorPassword, pSoftwareCertificate, pSSN, Refund, BalanceTaxDue, pTaxPayerName, SoftwareId, formType);

                // For example, code "0" with receipt "123" gives "123@" followed by the converted
                // message. An empty code with no exception still yields "--".
                strReceiptNumber = 
                    response.ResponseCode == "0"
                    ? string.Format("{0}@{1}", response.ReceiptNumber, Utils.ChangeDateTimeFormat(response.ResponseMessage))
                    : !string.IsNullOrEmpty(response.ResponseCode)
                      ? response.ResponseCode
                      : strReceiptNumber;
            } catch (Exception errorException) {
                CentralServer.Utils.Logging.Logger.Exception(errorException);
            }

            return strReceiptNumber;
        }

        /// <summary>
        /// Reads the tax data file, encodes it and queues it with EnqueueEFileV2. Returns five '@'
        /// fields: Id, Queued, error description, a message or converted date, and the confirmation
        /// number. Bool fields print as "True" or "False".
        /// </summary>
        public static string PRCProcessEFile(string licenseKey, string taxData, string additionalData, string formType, bool queueNeeded, bool printed, string userId, string userPassword, string productCode, string filingPeriod, string additionalSecurity, string userCode) {
            string queueResponse;

            IeFilingWebservice eFilingWebservice;

            try {
                eFilingWebservice = Utils.CreateClient<IeFilingWebservice>();

                // Get the file contents
                var sFileData = Utils.GetFileContents(taxData);
                // Removes every empty default-namespace declaration before the emptiness check and
                // before hashing, so the hash matches the text actually sent.
                sFileData = sFileData.Replace(" xmlns=\"\"", "");

                // A placeholder document keeps the payload well-formed XML even when the file
                // yields nothing.
                if (string.IsNullOrEmpty(sFileData)) {
                    sFileData = "<?xml version=\"1.0\"?><empty></empty>";
                }

                // Encode the file information
                var sEncodedBase64FileData = Base64Converter.To(sFileData);

                // A product code starting with "m-" in any case replaces the key with "M-" plus
                // the second element of LicensingCore.UserCode(); for example, "M-PRO" gives "M-"
                // + UserCode()[1]. The hash covers the Base64 text, not the raw XML. In
                // credentials, "@@" in additionalData becomes '|'; for example, "A:1@@B:2" gives
                // "UserId:u|UserPassword:p|A:1|B:2".
                var fields = new EFileV2 {
                    LicenseKey = productCode.ToLower().StartsWith("m-") 
                    ? String.Format("M-{0}", LicensingCore.UserCode()[1])
                    : licenseKey,
                    FormData = sEncodedBase64FileData,
                    FormHash = Hash.Compute(sEncodedBase64FileData, HashType.SHA512),
                    FormType = FormHelper.GetEnum(formType),
                    QueueNeeded = queueNeeded,
                    FilingPeriod = filingPeriod,
                    Printed = printed,
                    Credentials = string.IsNullOrEmpty(additionalData)
                    ? string.Format("UserId:{0}|UserPassword:{1}", userId, userPassword)
                    : string.Format("UserId:{0}|UserPassword:{1}|{2}", userId, userPassword, additionalData.Replace("@@", "|")),
                    ProductCode = productCode,
                    UserCode = userCode
                };

                // Expects exactly three parts. "v@@pw@@cert" collapses to "v@pw@cert" and is
                // appended as vendor id, vendor password and certificate. Any other part count
                // leaves the credentials unchanged.
                if (!string.IsNullOrEmpty(additionalSecurity)) {
                    var parts = additionalSecurity.Replace("@@","@").Split('@');
                    if (parts.Length == 3) {
                        fields.Credentials = String.Format("{0}|SoftwareVendorId:{1}|SoftwareVendorPassword:{2}|SoftwareCertificate:{3}", fields.Credentials, parts[0], parts[1], parts[2]);
                    }
                }

                var response = eFilingWebservice.EnqueueEFileV2(fields);

                var sErrorDescription = string.Empty;

                // For printed filings the description stays empty. Otherwise an AgencyError keeps
                // the first '|' segment of the message, and every other error type gives "--".
                if (!printed) {
                    switch (response.ErrorCode) {
                        case EFileSubmitResponseErrorType.AgencyError:
                            sErrorDescription = response.ErrorMessage.Split('|')[0];
                            if (sErrorDescription == "-12041979") sErrorDescription = "-Timeout";
                            break;
                        default:
                            sErrorDescription = "--";
                            break;
                    }
                }

                // The fourth field passes the raw error message through when Id is blank or "0".
                // Otherwise the message is read as a date and converted. For example, Id "57",
                // queued, not printed and no agency error gives "57@True@--@<converted
                // date>@<confirmation>".
                queueResponse = String.Format("{0}@{1}@{2}@{3}@{4}",
                    response.Id, response.Queued, sErrorDescription, (string.IsNullOrWhiteSpace(response.Id) || response.Id == "0") ? response.ErrorMessage : Utils.ChangeDateTimeFormat(response.ErrorMessage), response.ConfirmationNumber);
            } catch (TimeoutException) {
                // Gives "0@False@-Timeout@@", leaving the last two fields empty.
                queueResponse = String.Format("{0}@{1}@{2}@{3}@{4}", 0, false, "-Timeout", string.Empty, string.Empty);
            } catch (Exception exception) {
                // Gives "0@False@--@<message and stack trace>@0". The trailing field is "0" here
                // but empty in the timeout case.
                queueResponse = String.Format("{0}@{1}@{2}@{3}@{4}", 0, false, "--", exception.Message + " " + exception.StackTrace, 0);
            }

            return queueResponse;
        }

        /// <summary>
        /// Returns "id@Status@ErrorCode@ErrorMessage", echoing the caller's id string rather than
        /// the parsed number. A non-numeric id makes Convert.ToInt64 throw, which returns the same
        /// "0@NoInternet@@" as a failed service call.
        /// </summary>
        public static string DequeueEFile(string licenseKey, string id) {
            try {
                var eFilingWebservice = Utils.CreateClient<IeFilingWebservice>();
                var eFileStatus = new EFileStatus {
                    Id = Convert.ToInt64(id),
                    LicenseKey = licenseKey,
                };
                var dequeueResponse = eFilingWebservice.DequeueEFile(eFileStatus);

                return string.Format("{0}@{1}@{2}@{3}", id, dequeueResponse.Status, dequeueResponse.ErrorCode, dequeueResponse.ErrorMessage);
            } catch (Exception exception) {
                CentralServer.Utils.Logging.Logger.Exception(exception);
                return "0@NoInternet@@";
            }
        }

        public static string GetPendingEFileIds(string licenseKey) {
            try {
                var eFilingWebservice = Utils.CreateClient<IeFilingWebservice>();
                var responseIds = eFilingWebservice.GetPendingEFileIds(licenseKey);

                var responseIdStrings = Array.ConvertAll(
                    responseIds,
                    GetLongToString
                    );

                // No pending ids gives "0", and ids 5 and 9 give "5@9". A null array makes
                // ConvertAll throw, which returns "--".
                return responseIdStrings.Length == 0 ? "0" : string.Join("@", responseIdStrings);
            } catch (Exception exception) {
                CentralServer.Utils.Logging.Logger.Exception(exception);
                return "--";
            }
        }

        /// <summary>
        /// Looks up one filing by government id, form and period. Returns six '@' fields, where
        /// both dates go through ToString and then Utils.ChangeDateTimeFormat. Errors are shown in
        /// a message box and return "--".
        /// </summary>
        public static string GetEFileStatus(string licenseKey, string eid, string form, string filingPeriod) {
            try {
                var eFilingWebservice = Utils.CreateClient<IeFilingWebservice>();
                var request = new EFileStatusFiltered {
                    LicenseKey = licenseKey,
                    GovernmentId = eid,
                    FilingPeriod = filingPeriod,
                    Form = form
                };

                var response = eFilingWebservice.GetEFileStatusV2(request);

                return string.Format("{0}@{1}@{2}@{3}@{4}@{5}", response.Id, response.Status, response.ErrorMessage, response.ConfirmationNumber, Utils.ChangeDateTimeFormat(response.SubmittedDate.ToString()), Utils.ChangeDateTimeFormat(response.LastUpdate.ToString()));
            } catch (Exception errorException) {
                MessageBox.Show(errorException.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "--";
            }
        }

        /// <summary>
        /// Fetches statuses newer than a cursor and returns "newCursor|records". Records are
        /// separated by '|' and each holds eight '@' fields. The caller passes the returned cursor
        /// back on the next call. Errors are logged and return "--|" plus the exception message.
        /// </summary>
        public static string GetEFileStatuses(string licenseKey, string product, string form, string maxIdString) {
            try {
                var maxId = Convert.ToInt64(maxIdString);
                
                var eFilingWebservice = Utils.CreateClient<IeFilingWebservice>();
                var result = eFilingWebservice.GetEFileStatuses(licenseKey, product, form, maxId);
                
                var eFileStatuses = string.Empty;

                if (result != null) {
                    // The first record is added without a leading '|', and each later record is
                    // appended with one.
                    foreach (var eFile in result.EFiles) {
                        eFileStatuses = string.IsNullOrEmpty(eFileStatuses)
                                            ? string.Format(
                                                "{0}@{1}@{2}@{3}@{4}@{5}@{6}@{7}", eFile.Id, eFile.Status,
                                                eFile.ErrorMessage,
                                                eFile.ConfirmationNumber, Utils.ChangeDateTimeFormat(eFile.SubmittedDate.ToString()),Utils.ChangeDateTimeFormat(eFile.LastUpdate.ToString()), eFile.GovernmentId, eFile.FilingPeriod)
                                            : eFileStatuses +
                                              string.Format("|{0}@{1}@{2}@{3}@{4}@{5}@{6}@{7}", eFile.Id, eFile.Status,
                                                            eFile.ErrorMessage,
                                                            eFile.ConfirmationNumber,
                                                            Utils.ChangeDateTimeFormat(eFile.SubmittedDate.ToString()), Utils.ChangeDateTimeFormat(eFile.LastUpdate.ToString()), eFile.GovernmentId, eFile.FilingPeriod);
                    }

                    // When the service reports MaxId 0, any records are dropped and the parsed
                    // cursor is returned. Because it is parsed, input "007" comes back as "7|".
                    return result.MaxId != 0 ? (result.MaxId + "|" + eFileStatuses) : (maxId + "|");
                }
                // A null result echoes the caller's original text, so "007" stays "007|".
                return string.Format("{0}|", maxIdString);

            } catch (Exception exception) {
                CentralServer.Utils.Logging.Logger.Exception(exception);
                return string.Format("--|{0}", exception.Message);
            }
        }

        /// <summary>
        /// Sends the local computer IP from LicensingCore.ComputerIP with the request. Success
        /// gives "1@" followed by eight fields, with IsProduction and EFileAvailable printed as "1"
        /// or "0". Both a null certificate and a logged exception return "0|", so callers cannot
        /// tell them apart.
        /// </summary>
        public static string GetCertificate(bool isUserSpecialist, string licenseKey, string formType, string productCode) {
            try {
                var eFilingWebservice = Utils.CreateClient<IeFilingWebservice>();
                var certificate = eFilingWebservice.GetCertificates(isUserSpecialist, licenseKey, formType, productCode, LicensingCore.ComputerIP());

                if (certificate == null) {
                    return "0|";
                }

                return string.Format("1@{0}@{1}@{2}@{3}@{4}@{5}@{6}@{7}", certificate.FormVersion, certificate.SoftwareID, certificate.SoftwareVendorId, certificate.SoftwareVendorPassword, certificate.SoftwareCertificate, certificate.URL, certificate.IsProduction ? "1" : "0", certificate.EFileAvailable ? "1" : "0");
            } catch (Exception exception) {
                CentralServer.Utils.Logging.Logger.Exception(exception);
                return "0|";
            }
        }

        /// <summary>
        /// Opens the portal whose base URL comes from the "my1040pr" app setting. With account and
        /// license present, it first uploads the form file's text and opens a login link carrying
        /// the returned token. Returns "1|" when a browser launch was attempted without error,
        /// otherwise "0|".
        /// </summary>
        public static string My1040PRAccess(string accountNumber, string licenseKey, string ssn,string language, string productCode, string formData) {
            try {
                var url = Utils.GetAppSetting("my1040pr");
                // Without an account or license nothing is uploaded; only the base URL is opened.
                // An empty setting makes Process.Start throw, which leads to "0|".
                if (string.IsNullOrEmpty(accountNumber) || string.IsNullOrEmpty(licenseKey)) {
                    System.Diagnostics.Process.Start(url);
                    return "1|";
                }
                
                var exportedData = new ExportedData();
                // A whitespace-only path sends empty data. A path that cannot be read throws, is
                // logged and gives "0|".
                if (string.IsNullOrWhiteSpace(formData)) {
                    exportedData.Data = string.Empty;
                } else {
                    exportedData.Data = System.IO.File.ReadAllText( formData );
                }
                // The content is serialized to JSON, then Base64-encoded, and the SHA-512 hash is
                // taken over the encoded text.
                var source = Utils.ToJson<ExportedData>(exportedData);
                var sFileData = Base64Converter.To(source);
                var formHash = Hash.Compute(sFileData, HashType.SHA512);

                var eFilingWebservice = Utils.CreateClient<IeFilingWebservice>();
                
                var year = GetPRTaxYear();
                var response = eFilingWebservice.UploadApplicationData(accountNumber, licenseKey, productCode, year, ssn, sFileData, formHash);
                // All three checks must pass. A valid token with an empty URL still returns "0|",
                // even though the upload already happened.
                if (!string.IsNullOrEmpty(response.Token) && response.Token != Guid.Empty.ToString() && !string.IsNullOrEmpty(url)) {
                    // For example, URL "u", year 2017, account "A", license "L" and token "T" open
                    // "u/2017/#/Login/A/L/T".
                    System.Diagnostics.Process.Start(string.Format(
                        "{0}/{1}/#/Login/{2}/{3}/{4}",
                        url,
                        year,
                        accountNumber,
                        licenseKey,
                        response.Token));
                    return "1|";
                }
            } catch (Exception exception) {
                // Only the message is logged, not the stack trace.
                Logger.Log(exception.Message);
            }
            return "0|";
        }

        /// <summary>
        /// Takes the first "PRTax*.exe" next to the executing assembly, strips "prtax" and ".exe"
        /// after lowercasing, and prefixes "20". For example, "PRTax17.exe" gives "17" and then
        /// 2017. With no match, the null file name makes ToLower throw. A non-numeric suffix makes
        /// Convert.ToInt32 throw. Either way the method returns 2015.
        /// </summary>
        private static int GetPRTaxYear() {
            try {
                var executingPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                // If several files match, the one picked depends on the order GetFiles returns
                // them in.
                var prTaxPath = System.IO.Directory.GetFiles(executingPath, "PRTax*.exe").FirstOrDefault();
                var year = System.IO.Path.GetFileName(prTaxPath).ToLower().Replace("prtax", string.Empty).Replace(".exe", string.Empty);
                return Convert.ToInt32("20" + year);   
            } catch (Exception) {
                return 2015;
            }
        }
    }
}
