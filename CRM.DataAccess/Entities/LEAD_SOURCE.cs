/*
 * A lookup pair of id and display name for a lead source.
 */
namespace CRM.DataAccess.Entities
{
    public class LEAD_SOURCE
    {
        public long ID { get; set; }
        public string NAME { get; set; }
    }
}
