/*
 * A lookup pair of id and display name for a product usage unit.
 */
namespace CRM.DataAccess.Entities
{
    public class PRODUCT_USAGE_UNIT
    {
        public long ID { get; set; }
        public string NAME { get; set; }
    }
}
