/*
 * A loyalty scheme with a name, description, exchange rate and points to award, plus the assigned
 * user's id and name and the creation and change dates.
 */
using System;

namespace CRM.DataAccess.Entities
{
    public class LOYALTY
    {
        public long? ASSIGN_TO_ID { get; set; }
        public string ASSIGN_TO_NAME { get; set; }
        public DateTime? DATE_CREATED { get; set; }
        public DateTime? DATE_MODIFIED { get; set; }
        public string DESCRIPTION { get; set; }
        public double? EXCHANGE_RATE { get; set; }
        public long ID { get; set; }
        public string NAME { get; set; }
        public double? POINTS_TO_AWARD { get; set; }
    }
}
