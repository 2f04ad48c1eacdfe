/*
 * An invoice row as stored. Its links to the contact, organization, item, status and assigned user
 * are nullable ids, and the home and office addresses are copied onto the invoice itself. Dapper
 * fills it by column name, and only ID is non-nullable.
 */
using System;

namespace CRM.DataAccess.Entities
{
    public class INVOICE
    {
        /// <summary>
        /// The same link is named ASSIGNED_TO here and ASSIGN_TO_ID in INVOICE_DETAIL.
        /// </summary>
        public long? ASSIGNED_TO { get; set; }
        public long? CONTACT_ID { get; set; }
        public string CUSTOMER_NO { get; set; }
        public DateTime? DATE_ENTERED { get; set; }
        public DateTime? DATE_MODIFIED { get; set; }
        public DateTime? DUE_DATE { get; set; }
        public string HOME_ADDRESS { get; set; }
        public string HOME_CITY { get; set; }
        public string HOME_COUNTRY { get; set; }
        public string HOME_POSTAL_CODE { get; set; }
        public string HOME_PO_BOX { get; set; }
        public string HOME_STATE { get; set; }
        public long ID { get; set; }
        public DateTime? INVOICE_DATE { get; set; }
        public string INVOICE_NUMBER { get; set; }
        /// <summary>
        /// ITEM_DETAIL rows carry an ITEM_ID of the same kind, which groups the lines under one
        /// item.
        /// </summary>
        public long? ITEM_ID { get; set; }
        public string OFFICE_ADDRESS { get; set; }
        public string OFFICE_CITY { get; set; }
        public string OFFICE_COUNTRY { get; set; }
        public string OFFICE_POSTAL_CODE { get; set; }
        public string OFFICE_PO_BOX { get; set; }
        public string OFFICE_STATE { get; set; }
        public long? ORGANIZATION_ID { get; set; }
        public string PURCHASE_ORDER { get; set; }
        public double? SALES_COMMISSION { get; set; }
        public long? STATUS_ID { get; set; }
    }
}
