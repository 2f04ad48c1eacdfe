/*
 * A lookup pair of id and display name for an organization type.
 */
namespace CRM.DataAccess.Entities
{
    public class ORGANIZATION_TYPE
    {
        public long ID { get; set; }
        public string NAME { get; set; }
    }
}
