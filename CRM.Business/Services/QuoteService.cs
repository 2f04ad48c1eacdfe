/*
 * Stores quotes, each linked to an item that holds its lines, and reads them through the
 * quote_detail view for lists and details. Add and update run on one connection in one
 * transaction. ItemService.SaveItem runs first, the quote then takes item.ID as its ITEM_ID, and
 * then the quote row is written. Delete removes the quote and then its item in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CRM.Business.DBConnection;
using CRM.DataAccess.Entities;
using Dapper;

namespace CRM.Business.Services
{
    // Quotes move no stock: their lines only record the offer.
    public static class QuoteService
    {
        private static readonly string[] Columns =
        {
            "SUBJECT", "QUOTE_STAGE_ID", "VALID_UNTIL", "CONTACT_ID", "ORGANIZATION_ID", "ITEM_ID", "OFFICE_ADDRESS",
            "OFFICE_PO_BOX", "OFFICE_CITY", "OFFICE_STATE", "OFFICE_POSTAL_CODE", "OFFICE_COUNTRY", "HOME_ADDRESS", "HOME_PO_BOX",
            "HOME_CITY", "HOME_STATE", "HOME_POSTAL_CODE", "HOME_COUNTRY", "ASSIGNED_TO", "DATE_ENTERED", "DATE_MODIFIED"
        };
        /// <summary>
        /// Run with ExecuteScalar; its result becomes quote.ID.
        /// </summary>
        private static readonly string Insert = Connection.InsertSql("quote", Columns);
        private static readonly string Update = Connection.UpdateSql("quote", Columns);

        public static List<QUOTE_DETAIL> GetQuoteByCondition(DateTime? dateFrom, DateTime? dateTo, string subject, long? stageID, string contactName, string orgName, long? assignedTo)
        {
            using (var c = Connection.Open())
            {
                // contactName and orgName match the view's joined names as case-insensitive
                // substrings. Null or empty filters are skipped, and dateTo is exclusive. Newest
                // quotes come first, with quote id breaking ties.
                return c.Query<QUOTE_DETAIL>("SELECT * FROM quote_detail WHERE (CAST(@dateFrom AS timestamp) IS NULL OR date_entered >= @dateFrom) AND (CAST(@dateTo AS timestamp) IS NULL OR date_entered < @dateTo) "
                    + "AND (COALESCE(@subject, '') = '' OR subject ILIKE '%' || @subject || '%') AND (@stageID IS NULL OR quote_stage_id = @stageID) "
                    + "AND (COALESCE(@contactName, '') = '' OR contact_name ILIKE '%' || @contactName || '%') "
                    + "AND (COALESCE(@orgName, '') = '' OR organization_name ILIKE '%' || @orgName || '%') "
                    + "AND (@assignedTo IS NULL OR assign_to_id = @assignedTo) ORDER BY date_entered DESC, quoteid DESC",
                    new { dateFrom, dateTo, subject, stageID, contactName, orgName, assignedTo }).ToList();
            }
        }

        public static QUOTE GetQuoteByID(long id)
        {
            using (var c = Connection.Open())
            {
                return c.QueryFirstOrDefault<QUOTE>("SELECT * FROM quote WHERE id = @id", new { id });
            }
        }

        public static QUOTE_DETAIL GetQuoteDetailByID(long id)
        {
            using (var c = Connection.Open())
            {
                // Null when the id is unknown.
                return c.QueryFirstOrDefault<QUOTE_DETAIL>("SELECT * FROM quote_detail WHERE quoteid = @id", new { id });
            }
        }

        public static List<QUOTE_STAGE> GetAllQuoteStage()
        {
            using (var c = Connection.Open())
            {
                return c.Query<QUOTE_STAGE>("SELECT * FROM quote_stage ORDER BY id").ToList();
            }
        }

        // Inserts the item, its lines and the quote in one transaction; sets item.ID, quote.ITEM_ID and quote.ID.
        public static int AddNewQuote(QUOTE quote, ITEM item, List<ITEM_DETAIL> itemDetails)
        {
            return Connection.Run(c =>
            {
                using (var t = c.BeginTransaction())
                {
                    ItemService.SaveItem(c, t, item, itemDetails);
                    // ITEM_ID is read from item after SaveItem, since the quote's insert writes
                    // it.
                    quote.ITEM_ID = item.ID;
                    quote.ID = c.ExecuteScalar<long>(Insert, quote, t);
                    t.Commit();
                    return 1;
                }
            });
        }

        // Saves the item (its lines replaced) and the quote, which then points at that item.
        public static int UpdateQuote(QUOTE quote, ITEM item, List<ITEM_DETAIL> itemDetails)
        {
            return Connection.Run(c =>
            {
                using (var t = c.BeginTransaction())
                {
                    ItemService.SaveItem(c, t, item, itemDetails);
                    quote.ITEM_ID = item.ID;
                    // An unknown quote id returns 0. The transaction is disposed uncommitted, so
                    // the item writes from SaveItem are undone too.
                    if (c.Execute(Update, quote, t) != 1)
                    {
                        return 0;
                    }
                    t.Commit();
                    return 1;
                }
            });
        }

        // Deletes the quote and its item with the lines.
        public static int DeleteQuote(long id)
        {
            return Connection.Run(c =>
            {
                using (var t = c.BeginTransaction())
                {
                    // RETURNING item_id hands back the item to remove. No row means the id was
                    // unknown, and 0 is returned with nothing deleted.
                    var deleted = c.Query<long?>("DELETE FROM quote WHERE id = @id RETURNING item_id", new { id }, t).ToList();
                    if (deleted.Count != 1)
                    {
                        return 0;
                    }
                    // For a quote with no item this value is null, and id = NULL matches no row,
                    // so only the quote is deleted.
                    c.Execute("DELETE FROM item WHERE id = @itemID", new { itemID = deleted[0] }, t);
                    t.Commit();
                    return 1;
                }
            });
        }
    }
}
