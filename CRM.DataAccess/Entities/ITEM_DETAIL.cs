/*
 * One line under an item that links ITEM_ID to PRODUCT_ID and holds quantity, unit price,
 * discount, GST and price, all as nullable doubles.
 */
using System;

namespace CRM.DataAccess.Entities
{
    public class ITEM_DETAIL
    {
        public long ID { get; set; }
        public long? ITEM_ID { get; set; }
        public double? DISCOUNT_PERCENT { get; set; }
        public double? DISCOUNT_PRICE { get; set; }
        public double? GST { get; set; }
        public double? PRICE { get; set; }
        public long? PRODUCT_ID { get; set; }
        public double? QUANTITY { get; set; }
        public double? UNIT_PRICE { get; set; }
    }
}
