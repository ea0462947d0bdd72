/*
 * Types for submitting a filing through EnqueueEFileV2 and taking it out through DequeueEFile: the
 * form kinds, a case-insensitive parser from text to them, the submission itself and the two
 * replies. FormHelper turns a form name given as text into the FormType that the submission
 * carries.
 */
using System;

namespace CentralServer.Interop.Logic.eFiling {
    /// <summary>
    /// The member order fixes the values 0 to 2, which numeric text also parses to; reordering the
    /// members changes them.
    /// </summary>
    public enum FormType {
        Form1040PR,
        Form480,
        FormIVU
    }

    public static class FormHelper {
        /// <summary>
        /// The form type of that name, ignoring case; unknown text throws.
        /// </summary>
        public static FormType GetEnum(string text) {
            // Enum.Parse also takes numeric text, so "1" gives Form480 and "7" gives an undefined
            // FormType without throwing; null throws ArgumentNullException, and an unknown name
            // throws ArgumentException.
            return (FormType)Enum.Parse(typeof(FormType), text, true);
        }
    }

    /// <summary>
    /// A filing sent to the server's queue.
    /// </summary>
    public class EFileV2 {
        public string LicenseKey { get; set; }
        public string FormData { get; set; }
        public string FormHash { get; set; }
        public FormType FormType { get; set; }
        public bool QueueNeeded { get; set; }
        public string FilingPeriod { get; set; }
        public bool Printed { get; set; }
        public string Credentials { get; set; }
        public string ProductCode { get; set; }
        public string UserCode { get; set; }
    }

    public enum EFileSubmitResponseErrorType {
        None,
        AgencyError
    }

    public class EFileSubmitResponse {
        public string Id { get; set; }
        public bool Queued { get; set; }
        public EFileSubmitResponseErrorType ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public string ConfirmationNumber { get; set; }
    }

    public class EFileDequeueResponse {
        public string Status { get; set; }
        public EFileSubmitResponseErrorType ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
}
