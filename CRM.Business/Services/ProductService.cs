/*
 * Maintains the product catalogue and its manufacturer list. Searches read the product_detail
 * view, newest first, while picker and single-row reads use the product table; GetTop1Product
 * reuses the picker list. Insert and update statements are built once from the same column list,
 * which includes the stock counters BALANCE, QTY_IN_STOCK and QTY_OUT_STOCK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CRM.Business.DBConnection;
using CRM.DataAccess.Entities;
using Dapper;

namespace CRM.Business.Services
{
    public static class ProductService
    {
        private static readonly string[] Columns =
        {
            "PRODUCT_NAME", "PRODUCT_ACTIVE", "PRODUCT_CATEGORY", "SERIAL_NO", "DESCRIPTION", "WEBSITE", "IMAGE",
            "MANUFACTURER_ID", "USAGE_UNIT_ID", "UNIT_PRICE", "GST_PERCENT", "SALES_PERCENT", "SERVICE_PERCENT",
            "COMMISSION_RATE", "BALANCE", "QTY_IN_STOCK", "QTY_OUT_STOCK", "QTY_IN_DEMAND", "REORDER_LEVEL", "SALES_START_DATE",
            "SALES_END_DATE", "SUPPORT_START_DATE", "SUPPORT_EXPIRY_DATE", "ASSIGN_TO", "DATE_ENTERED", "DATE_MODIFIED"
        };
        private static readonly string Insert = Connection.InsertSql("product", Columns);
        /// <summary>
        /// An update writes the stock counters from the object as given, replacing any values that
        /// stock moves have set since the object was read.
        /// </summary>
        private static readonly string Update = Connection.UpdateSql("product", Columns);

        public static List<PRODUCT_DETAIL> GetProductByCondition(DateTime? dateFrom, DateTime? dateTo, string name, string partNumber, double? unitPrice, long? assignedTo)
        {
            using (var c = Connection.Open())
            {
                // partNumber is matched against serial_no, and unitPrice must equal the stored
                // price exactly. Null or empty filters are skipped, and dateTo is exclusive.
                return c.Query<PRODUCT_DETAIL>("SELECT * FROM product_detail WHERE (CAST(@dateFrom AS timestamp) IS NULL OR date_entered >= @dateFrom) AND (CAST(@dateTo AS timestamp) IS NULL OR date_entered < @dateTo) "
                    + "AND (COALESCE(@name, '') = '' OR product_name ILIKE '%' || @name || '%') AND (COALESCE(@partNumber, '') = '' OR serial_no ILIKE '%' || @partNumber || '%') "
                    + "AND (@unitPrice IS NULL OR unit_price = @unitPrice) AND (@assignedTo IS NULL OR assign_to_id = @assignedTo) ORDER BY date_entered DESC, id DESC",
                    new { dateFrom, dateTo, name, partNumber, unitPrice, assignedTo }).ToList();
            }
        }

        public static PRODUCT GetProductByID(long id)
        {
            using (var c = Connection.Open())
            {
                return c.QueryFirstOrDefault<PRODUCT>("SELECT * FROM product WHERE id = @id", new { id });
            }
        }

        // The products a user may pick (all of them when assignedTo is null), by name.
        public static List<PRODUCT> GetAllProduct(long? assignedTo)
        {
            using (var c = Connection.Open())
            {
                // Ordered by name, with id separating products that share one.
                return c.Query<PRODUCT>("SELECT * FROM product WHERE @assignedTo IS NULL OR assign_to = @assignedTo ORDER BY product_name, id", new { assignedTo }).ToList();
            }
        }

        public static PRODUCT GetTop1Product(long? assignedTo)
        {
            // Returns the first product by name then id, or null when the user has none; the whole
            // list is read to pick it.
            return GetAllProduct(assignedTo).FirstOrDefault();
        }

        public static List<PRODUCT_USAGE_UNIT> GetProductUsageUnit()
        {
            using (var c = Connection.Open())
            {
                return c.Query<PRODUCT_USAGE_UNIT>("SELECT * FROM product_usage_unit ORDER BY id").ToList();
            }
        }

        public static List<PRODUCT_MANUFACTURER> GetProductManufacturer()
        {
            using (var c = Connection.Open())
            {
                // Sorted by name, unlike the other lookups, which sort by id.
                return c.Query<PRODUCT_MANUFACTURER>("SELECT * FROM product_manufacturer ORDER BY name, id").ToList();
            }
        }

        public static int AddNewProduct(PRODUCT product)
        {
            return Connection.Run(c =>
            {
                // The id returned by the insert is stored in product.ID.
                product.ID = c.ExecuteScalar<long>(Insert, product);
                return 1;
            });
        }

        public static int UpdateProduct(PRODUCT product)
        {
            return Connection.Run(c =>
            {
                // Gives 0 when no product has that ID.
                return c.Execute(Update, product) == 1 ? 1 : 0;
            });
        }

        // A product that a quote or invoice line names cannot be deleted (0).
        public static int DeleteProduct(long id)
        {
            return Connection.Run(c =>
            {
                return c.Execute("DELETE FROM product WHERE id = @id", new { id }) == 1 ? 1 : 0;
            });
        }

        public static int AddNewSupplier(PRODUCT_MANUFACTURER manufacturer)
        {
            return Connection.Run(c =>
            {
                // Only name, website and primary e-mail are written; RETURNING id fills
                // manufacturer.ID.
                manufacturer.ID = c.ExecuteScalar<long>("INSERT INTO product_manufacturer (name, website, primary_email) VALUES (@NAME, @WEBSITE, @PRIMARY_EMAIL) RETURNING id", manufacturer);
                return 1;
            });
        }
    }
}
