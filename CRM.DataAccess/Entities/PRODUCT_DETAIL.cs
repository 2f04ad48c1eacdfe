using System;

namespace CRM.DataAccess.Entities
{
    public class PRODUCT_DETAIL
    {
        public long ID { get; set; }
    }
}
