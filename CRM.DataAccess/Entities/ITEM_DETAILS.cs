/*
 * The display form of an item line: the values of ITEM_DETAIL joined with product fields such as
 * name, description, image, balance and usage unit name. Its key is ITEM_DETAIL_ID. GST appears
 * here as GST_PERCENT, and PRODUCT_ID is non-nullable here although ITEM_DETAIL declares it
 * nullable.
 */
using System;

namespace CRM.DataAccess.Entities
{
    public class ITEM_DETAILS
    {
        public double? BALANCE { get; set; }
        public string DESCRIPTION { get; set; }
        public double? DISCOUNT_PERCENT { get; set; }
        public double? DISCOUNT_PRICE { get; set; }
        public double? GST_PERCENT { get; set; }
        public string IMAGE { get; set; }
        public long ITEM_DETAIL_ID { get; set; }
        public long? ITEM_ID { get; set; }
        public double? PRICE { get; set; }
        public long PRODUCT_ID { get; set; }
        public string PRODUCT_NAME { get; set; }
        public double? QUANTITY { get; set; }
        public double? UNIT_PRICE { get; set; }
        public string USAGE_UNIT_NAME { get; set; }
    }
}
