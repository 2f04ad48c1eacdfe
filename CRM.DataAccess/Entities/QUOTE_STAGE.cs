/*
 * A lookup pair of id and display name for a quote stage.
 */
namespace CRM.DataAccess.Entities
{
    public class QUOTE_STAGE
    {
        public long ID { get; set; }
        public string NAME { get; set; }
    }
}
