/*
 * A payment collection entry for a contact, with nullable flags for collection and for closing the
 * case, and a reason text.
 */
using System;

namespace CRM.DataAccess.Entities
{
    public class PAYMENT_COLLECTIONS
    {
        public long ID { get; set; }
        public long CONTACT_ID { get; set; }
        public bool? IS_CLOSE_CASE { get; set; }
        public string NO_REASON { get; set; }
        public bool? PAYMENT_COLLECTION { get; set; }
    }
}
