/*
 * An item header with creation and change dates and a nullable TOTAL_PRICE, which ITEM_DETAIL rows
 * reference by ITEM_ID.
 */
using System;

namespace CRM.DataAccess.Entities
{
    public class ITEM
    {
        public long ID { get; set; }
        public DateTime? DATE_CREATED { get; set; }
        public DateTime? DATE_MODIFIED { get; set; }
        public double? TOTAL_PRICE { get; set; }
    }
}
