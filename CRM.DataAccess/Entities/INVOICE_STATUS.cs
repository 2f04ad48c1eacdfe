/*
 * A lookup pair of id and display name for an invoice status.
 */
namespace CRM.DataAccess.Entities
{
    public class INVOICE_STATUS
    {
        public long ID { get; set; }
        public string NAME { get; set; }
    }
}
