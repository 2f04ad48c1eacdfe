/*
 * A product row holding pricing (unit price, GST, commission, sales and service percentages),
 * stock quantities and reorder level, sales and support date ranges, and the ids of the
 * manufacturer, usage unit and assigned user. Every field except ID is nullable, so a product can
 * be stored with only some fields set. Dapper fills it by column name.
 */
using System;

namespace CRM.DataAccess.Entities
{
    public class PRODUCT
    {
        public long? ASSIGN_TO { get; set; }
        public double? BALANCE { get; set; }
        public double? COMMISSION_RATE { get; set; }
        public DateTime? DATE_ENTERED { get; set; }
        public DateTime? DATE_MODIFIED { get; set; }
        public string DESCRIPTION { get; set; }
        public double? GST_PERCENT { get; set; }
        public long ID { get; set; }
        public string IMAGE { get; set; }
        public long? MANUFACTURER_ID { get; set; }
        /// <summary>
        /// PRODUCT_ACTIVE is a nullable bool, so null is a third state beside true and false, and
        /// code that tests it must decide how null counts.
        /// </summary>
        public bool? PRODUCT_ACTIVE { get; set; }
        public string PRODUCT_CATEGORY { get; set; }
        public string PRODUCT_NAME { get; set; }
        public double? QTY_IN_DEMAND { get; set; }
        public double? QTY_IN_STOCK { get; set; }
        public double? QTY_OUT_STOCK { get; set; }
        public double? REORDER_LEVEL { get; set; }
        public DateTime? SALES_END_DATE { get; set; }
        public double? SALES_PERCENT { get; set; }
        public DateTime? SALES_START_DATE { get; set; }
        public string SERIAL_NO { get; set; }
        public double? SERVICE_PERCENT { get; set; }
        public DateTime? SUPPORT_EXPIRY_DATE { get; set; }
        public DateTime? SUPPORT_START_DATE { get; set; }
        public double? UNIT_PRICE { get; set; }
        public long? USAGE_UNIT_ID { get; set; }
        public string WEBSITE { get; set; }
    }
}
