/*
 * A named email template holding a subject, a message and a description, keyed by ID.
 */
using System;

namespace CRM.DataAccess.Entities
{
    public class EMAIL_TEMPLATE
    {
        public string DESCRIPTION { get; set; }
        public long ID { get; set; }
        public string MESSAGE { get; set; }
        public string SUBJECT { get; set; }
        public string TEMPLATE_NAME { get; set; }
    }
}
