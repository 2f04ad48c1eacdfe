/*
 * The quotation state for a contact: whether a quotation was issued, flags for appointment,
 * call-back, pending and rejected, and the rejection reason.
 */
using System;

namespace CRM.DataAccess.Entities
{
    public class QUOTATION_ISSUES
    {
        public long ID { get; set; }
        public long CONTACT_ID { get; set; }
        public bool? IS_APPOINTMENT { get; set; }
        public bool? IS_CALL_BACK { get; set; }
        public bool? IS_PENDING { get; set; }
        public bool? IS_REJECTED { get; set; }
        public bool? QUOTATION_ISSUE { get; set; }
        public string REJECTED_REASON { get; set; }
    }
}
