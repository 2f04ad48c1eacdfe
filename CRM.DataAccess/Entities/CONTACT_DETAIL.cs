/*
 * A flattened read model for one contact that joins the contact's own fields with names of related
 * rows (organization, assignee) and the flags from the appointment, deposit, payment,
 * process-order and quotation records. It lets one object feed a contact view. It has no ID
 * property: the contact key is CONTACT_ID and the organization key is OrgID. Dapper matches those
 * names to columns regardless of case.
 */
using System;

namespace CRM.DataAccess.Entities
{
    public class CONTACT_DETAIL
    {
        /// <summary>
        /// This flag is named APPOINTMENT here but APPOINTMENT1 in the APPOINTMENT class, so the
        /// query that fills this class must produce a column called appointment.
        /// </summary>
        public bool? APPOINTMENT { get; set; }
        public long? ASSIGN_TO_ID { get; set; }
        public string ASSIGN_TO_NAME { get; set; }
        public long CONTACT_ID { get; set; }
        public string CONTACT_NAME { get; set; }
        public DateTime? DATE_ENTERED { get; set; }
        public DateTime? DATE_OF_BIRTH { get; set; }
        public string DEPARTMENT { get; set; }
        /// <summary>
        /// The deposit fields are prefixed copies of the DEPOSIT_COLLECTIONS fields. AMOUNT there
        /// becomes DEPOSIT_COLLECTED_AMOUNT here, and NO_REASON there becomes
        /// DEPOSIT_COLLECTED_NO_REASON.
        /// </summary>
        public bool? DEPOSIT_COLLECTED { get; set; }
        public double? DEPOSIT_COLLECTED_AMOUNT { get; set; }
        public string DEPOSIT_COLLECTED_NO_REASON { get; set; }
        public bool? DEPOSIT_INVOICE_ISSUE { get; set; }
        public string DESIGNATION { get; set; }
        public string FAX { get; set; }
        public string HOME_CITY { get; set; }
        public string HOME_COUNTRY { get; set; }
        public string HOME_PO_BOX { get; set; }
        public string HOME_STATE { get; set; }
        public string HOME_STREET { get; set; }
        public string HOME_ZIP { get; set; }
        public long? LEAD_SOURCE_ID { get; set; }
        public string LOYALTY_NAME { get; set; }
        public long? LOYALTY_STARTER_ID { get; set; }
        public string NAME { get; set; }
        public string NO_APPOINTMENT_REASON { get; set; }
        public string NO_DEPOSIT_INVOICE_ISSUE_REASON { get; set; }
        public string OFFICE_CITY { get; set; }
        public string OFFICE_COUNTRY { get; set; }
        public string OFFICE_PO_BOX { get; set; }
        public string OFFICE_STATE { get; set; }
        public string OFFICE_STREET { get; set; }
        public string OFFICE_ZIP { get; set; }
        public string ORGANIZATION_NAME { get; set; }
        /// <summary>
        /// Dapper fills OrgID from a column named orgid in any letter case.
        /// </summary>
        public long? OrgID { get; set; }
        public bool? PAYMENT_COLLECTION { get; set; }
        public string PAYMENT_COLLECTION_NO_REASON { get; set; }
        public string PHONE_HOME { get; set; }
        public string PHONE_MOBILE { get; set; }
        public string PHONE_OFFICE { get; set; }
        public string PHONE_SECONDARY { get; set; }
        public string PRIMARY_EMAIL { get; set; }
        /// <summary>
        /// The four PROCESS_ORDER_ properties mirror FULL_INVOICE_ISSUE, IS_COMPLETED, IS_PENDING
        /// and PENDING_DATE from PROCESS_ORDERS.
        /// </summary>
        public bool? PROCESS_ORDER_FULL_INVOICE_ISSUE { get; set; }
        public bool? PROCESS_ORDER_IS_COMPLETED { get; set; }
        public bool? PROCESS_ORDER_IS_PENDING { get; set; }
        public DateTime? PROCESS_ORDER_PENDING_DATE { get; set; }
        /// <summary>
        /// The QUOTATION_ISSUE_ properties mirror QUOTATION_ISSUES, with REJECTED_REASON appearing
        /// here as QUOTATION_ISSUE_REJECTED_RREASON.
        /// </summary>
        public bool? QUOTATION_ISSUE { get; set; }
        public bool? QUOTATION_ISSUE_IS_APPOINTMENT { get; set; }
        public bool? QUOTATION_ISSUE_IS_CALL_BACK { get; set; }
        public bool? QUOTATION_ISSUE_IS_PENDING { get; set; }
        public bool? QUOTATION_ISSUE_IS_REJECTED { get; set; }
        /// <summary>
        /// Dapper fills this only from a column spelled exactly the same way, ignoring case.
        /// </summary>
        public string QUOTATION_ISSUE_REJECTED_RREASON { get; set; }
        public long? SALUTATION_ID { get; set; }
        public long? STATUS_ID { get; set; }
        public string STATUS_FINAL_STEP { get; set; }
        public string STATUS_NOTE { get; set; }
        public DateTime? SUPPORT_END_DATE { get; set; }
        public DateTime? SUPPORT_START_DATE { get; set; }
        public string SUR_NAME { get; set; }
    }
}
