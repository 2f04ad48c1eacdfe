/*
 * A manufacturer lookup with id, name, website and primary email, which PRODUCT references through
 * MANUFACTURER_ID.
 */
namespace CRM.DataAccess.Entities
{
    public class PRODUCT_MANUFACTURER
    {
        public long ID { get; set; }
        public string NAME { get; set; }
        public string WEBSITE { get; set; }
        public string PRIMARY_EMAIL { get; set; }
    }
}
