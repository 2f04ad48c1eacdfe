using System;

namespace CRM.DataAccess.Entities
{
    // A row of the product lists (Products, SearchPopUp/Product): the product with its owner's name.
    public class PRODUCT_DETAIL
    {
        public string ASSIGN_TO_NAME { get; set; }
        public double? BALANCE { get; set; }
        public DateTime? DATE_ENTERED { get; set; }
        public string DESCRIPTION { get; set; }
        public double? GST_PERCENT { get; set; }
        public long ID { get; set; }
        public string IMAGE { get; set; }
        public string PRODUCT_NAME { get; set; }
        public string SERIAL_NO { get; set; }
        public double? UNIT_PRICE { get; set; }
    }
}
