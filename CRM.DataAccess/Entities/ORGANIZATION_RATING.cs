/*
 * A lookup pair of id and display name for an organization rating.
 */
namespace CRM.DataAccess.Entities
{
    public class ORGANIZATION_RATING
    {
        public long ID { get; set; }
        public string NAME { get; set; }
    }
}
