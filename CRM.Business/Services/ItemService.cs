using System;
using System.Collections.Generic;
using System.Linq;
using CRM.Business.DBConnection;
using CRM.DataAccess.Entities;
using Dapper;
using Npgsql;

namespace CRM.Business.Services
{
    // The product lines of a quote or an invoice: an ITEM and its ITEM_DETAIL rows.
    public static class ItemService
    {
        public static ITEM GetItemByID(long? id)
        {
            if (id == null)
            {
                return null;
            }
            using (var c = Connection.Open())
            {
                return c.QueryFirstOrDefault<ITEM>("SELECT * FROM item WHERE id = @id", new { id });
            }
        }

        public static List<ITEM_DETAILS> GetListItemDetailByItemID(long? itemID)
        {
            using (var c = Connection.Open())
            {
                return c.Query<ITEM_DETAILS>("SELECT * FROM item_details WHERE item_id = @itemID ORDER BY item_detail_id", new { itemID }).ToList();
            }
        }

        // Deletes the item and (by cascade) its lines; an item that is already gone counts as deleted.
        public static int DeleteItem(long id)
        {
            return Connection.Run(c =>
            {
                c.Execute("DELETE FROM item WHERE id = @id", new { id });
                return 1;
            });
        }

        // Inserts the item (ID 0) or updates its total, then replaces its lines; sets the new IDs.
        internal static void SaveItem(NpgsqlConnection c, NpgsqlTransaction t, ITEM item, List<ITEM_DETAIL> details)
        {
            if (item.ID == 0)
            {
                item.ID = c.ExecuteScalar<long>("INSERT INTO item (total_price, date_created, date_modified) VALUES (@TOTAL_PRICE, @DATE_CREATED, @DATE_MODIFIED) RETURNING id", item, t);
            }
            else
            {
                c.Execute("UPDATE item SET total_price = @TOTAL_PRICE, date_modified = @DATE_MODIFIED WHERE id = @ID", item, t);
                c.Execute("DELETE FROM item_detail WHERE item_id = @ID", item, t);
            }
            foreach (var d in details ?? new List<ITEM_DETAIL>())
            {
                d.ITEM_ID = item.ID;
                d.ID = c.ExecuteScalar<long>("INSERT INTO item_detail (item_id, product_id, unit_price, quantity, gst, discount_percent, discount_price, price) "
                    + "VALUES (@ITEM_ID, @PRODUCT_ID, @UNIT_PRICE, @QUANTITY, @GST, @DISCOUNT_PERCENT, @DISCOUNT_PRICE, @PRICE) RETURNING id", d, t);
            }
        }

        // Takes (sign 1) or gives back (sign -1) the quantities of an item's lines from their products' stock.
        internal static void MoveStock(NpgsqlConnection c, NpgsqlTransaction t, long itemID, int sign)
        {
            c.Execute("UPDATE product p SET balance = COALESCE(p.balance, 0) - @sign * s.qty, qty_out_stock = COALESCE(p.qty_out_stock, 0) + @sign * s.qty "
                + "FROM (SELECT product_id, SUM(COALESCE(quantity, 0)) AS qty FROM item_detail WHERE item_id = @itemID GROUP BY product_id) s "
                + "WHERE p.id = s.product_id", new { itemID, sign }, t);
        }
    }
}
