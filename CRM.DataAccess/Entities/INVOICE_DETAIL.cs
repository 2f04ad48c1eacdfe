/*
 * A read model for an invoice view that holds the invoice's fields plus names resolved for the
 * contact, assignee, organization and status, the contact's mobile phone, and a TOTAL_PRICE. The
 * key is InvoiceID and the organization id is OrgID, and Dapper matches both to columns regardless
 * of case.
 */
using System;

namespace CRM.DataAccess.Entities
{
    public class INVOICE_DETAIL
    {
        public long? ASSIGN_TO_ID { get; set; }
        public string ASSIGN_TO_NAME { get; set; }
        public long? CONTACT_ID { get; set; }
        public string CONTACT_NAME { get; set; }
        public string CUSTOMER_NO { get; set; }
        public DateTime? DATE_ENTERED { get; set; }
        public DateTime? DUE_DATE { get; set; }
        public string HOME_ADDRESS { get; set; }
        public string HOME_CITY { get; set; }
        public string HOME_COUNTRY { get; set; }
        public string HOME_POSTAL_CODE { get; set; }
        public string HOME_PO_BOX { get; set; }
        public string HOME_STATE { get; set; }
        /// <summary>
        /// There is no ID property, so code written against INVOICE.ID must read InvoiceID instead.
        /// </summary>
        public long InvoiceID { get; set; }
        public DateTime? INVOICE_DATE { get; set; }
        public string INVOICE_NUMBER { get; set; }
        public long? ITEM_ID { get; set; }
        public string OFFICE_ADDRESS { get; set; }
        public string OFFICE_CITY { get; set; }
        public string OFFICE_COUNTRY { get; set; }
        public string OFFICE_POSTAL_CODE { get; set; }
        public string OFFICE_PO_BOX { get; set; }
        public string OFFICE_STATE { get; set; }
        public string ORGANIZATION_NAME { get; set; }
        public long? OrgID { get; set; }
        public string PHONE_MOBILE { get; set; }
        public string PURCHASE_ORDER { get; set; }
        public double? SALES_COMMISSION { get; set; }
        public long? STATUS_ID { get; set; }
        public string STATUS_NAME { get; set; }
        public double? TOTAL_PRICE { get; set; }
    }
}
