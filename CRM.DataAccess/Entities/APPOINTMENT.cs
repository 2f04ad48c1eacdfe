/*
 * An appointment row tied to a contact by CONTACT_ID, with a nullable flag and a reason text.
 */
using System;

namespace CRM.DataAccess.Entities
{
    public class APPOINTMENT
    {
        public long ID { get; set; }
        public long CONTACT_ID { get; set; }
        public bool? APPOINTMENT1 { get; set; }
        public string NO_REASON { get; set; }
    }
}
