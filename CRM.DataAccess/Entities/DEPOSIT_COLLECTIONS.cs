/*
 * A deposit record for one contact, with a nullable amount and two yes/no flags, each with its own
 * reason text.
 */
using System;

namespace CRM.DataAccess.Entities
{
    public class DEPOSIT_COLLECTIONS
    {
        public long ID { get; set; }
        public long CONTACT_ID { get; set; }
        public double? AMOUNT { get; set; }
        public bool? DEPOSIT_COLLECTED { get; set; }
        public bool? DEPOSIT_INVOICE_ISSUE { get; set; }
        public string NO_DEPOSIT_INVOICE_ISSUE_REASON { get; set; }
        public string NO_REASON { get; set; }
    }
}
