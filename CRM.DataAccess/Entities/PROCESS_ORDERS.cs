/*
 * The process-order state for a contact, with nullable flags for full invoice, completion and
 * pending, and a pending date.
 */
using System;

namespace CRM.DataAccess.Entities
{
    public class PROCESS_ORDERS
    {
        public long ID { get; set; }
        public long CONTACT_ID { get; set; }
        public bool? FULL_INVOICE_ISSUE { get; set; }
        public bool? IS_COMPLETED { get; set; }
        public bool? IS_PENDING { get; set; }
        public DateTime? PENDING_DATE { get; set; }
    }
}
