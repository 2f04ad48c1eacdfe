/*
 * A salutation id and name, the two columns that SalutationService selects.
 */
namespace CRM.DataAccess.Entities
{
    public class SALUTATION
    {
        public long ID { get; set; }
        public string NAME { get; set; }
    }
}
