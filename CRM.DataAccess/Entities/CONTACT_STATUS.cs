/*
 * A lookup pair of id and display name for a contact status.
 */
namespace CRM.DataAccess.Entities
{
    public class CONTACT_STATUS
    {
        public long ID { get; set; }
        public string NAME { get; set; }
    }
}
