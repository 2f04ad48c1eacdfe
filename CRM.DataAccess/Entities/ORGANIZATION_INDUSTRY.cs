/*
 * A lookup pair of id and display name for an organization industry.
 */
namespace CRM.DataAccess.Entities
{
    public class ORGANIZATION_INDUSTRY
    {
        public long ID { get; set; }
        public string NAME { get; set; }
    }
}
