/*
 * Stores invoices, each tied to an item holding its lines, and keeps product stock in step with
 * them through ItemService. Searches read the invoice_detail view, newest first; single reads use
 * the invoice table or that view. AddNewInvoice and UpdateInvoice do all their work on one
 * connection and one transaction. They save the item before the invoice, so the invoice can carry
 * item.ID. Stock moves happen in the same transaction, so a failed save leaves stock as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CRM.Business.DBConnection;
using CRM.DataAccess.Entities;
using Dapper;

namespace CRM.Business.Services
{
    // Invoices move stock: their lines' quantities are taken off the products' BALANCE (and added to QTY_OUT_STOCK).
    public static class InvoiceService
    {
        private static readonly string[] Columns =
        {
            "INVOICE_NUMBER", "CUSTOMER_NO", "PURCHASE_ORDER", "INVOICE_DATE", "DUE_DATE", "SALES_COMMISSION", "STATUS_ID",
            "CONTACT_ID", "ORGANIZATION_ID", "ITEM_ID", "OFFICE_ADDRESS", "OFFICE_PO_BOX", "OFFICE_CITY", "OFFICE_STATE",
            "OFFICE_POSTAL_CODE", "OFFICE_COUNTRY", "HOME_ADDRESS", "HOME_PO_BOX", "HOME_CITY", "HOME_STATE", "HOME_POSTAL_CODE",
            "HOME_COUNTRY", "ASSIGNED_TO", "DATE_ENTERED", "DATE_MODIFIED"
        };
        /// <summary>
        /// Run with ExecuteScalar, its result taken as the new invoice id; ITEM_ID is among the
        /// columns, so it must be set before the statement runs.
        /// </summary>
        private static readonly string Insert = Connection.InsertSql("invoice", Columns);
        private static readonly string Update = Connection.UpdateSql("invoice", Columns);

        public static List<INVOICE_DETAIL> GetInvoiceByCondition(DateTime? dateFrom, DateTime? dateTo, long? statusID, string invoiceNumber, string orgName, long? assignedTo)
        {
            using (var c = Connection.Open())
            {
                // Null or empty filters are skipped and dateTo is exclusive. Ties on date_entered
                // are broken by invoice id, newest first.
                return c.Query<INVOICE_DETAIL>("SELECT * FROM invoice_detail WHERE (CAST(@dateFrom AS timestamp) IS NULL OR date_entered >= @dateFrom) AND (CAST(@dateTo AS timestamp) IS NULL OR date_entered < @dateTo) "
                    + "AND (@statusID IS NULL OR status_id = @statusID) AND (COALESCE(@invoiceNumber, '') = '' OR invoice_number ILIKE '%' || @invoiceNumber || '%') "
                    + "AND (COALESCE(@orgName, '') = '' OR organization_name ILIKE '%' || @orgName || '%') "
                    + "AND (@assignedTo IS NULL OR assign_to_id = @assignedTo) ORDER BY date_entered DESC, invoiceid DESC",
                    new { dateFrom, dateTo, statusID, invoiceNumber, orgName, assignedTo }).ToList();
            }
        }

        public static INVOICE GetInvoiceByID(long id)
        {
            using (var c = Connection.Open())
            {
                return c.QueryFirstOrDefault<INVOICE>("SELECT * FROM invoice WHERE id = @id", new { id });
            }
        }

        // Null when assignedTo is set and is not the invoice's owner.
        public static INVOICE_DETAIL GetInvoiceDetailByID(long id, long? assignedTo)
        {
            using (var c = Connection.Open())
            {
                return c.QueryFirstOrDefault<INVOICE_DETAIL>("SELECT * FROM invoice_detail WHERE invoiceid = @id AND (@assignedTo IS NULL OR assign_to_id = @assignedTo)", new { id, assignedTo });
            }
        }

        public static List<INVOICE_STATUS> GetAllInvoiceStatus()
        {
            using (var c = Connection.Open())
            {
                return c.Query<INVOICE_STATUS>("SELECT * FROM invoice_status ORDER BY id").ToList();
            }
        }

        // Inserts the item, its lines and the invoice, and takes the lines' quantities from stock, in one transaction.
        public static int AddNewInvoice(INVOICE invoice, ITEM item, List<ITEM_DETAIL> itemDetails)
        {
            return Connection.Run(c =>
            {
                using (var t = c.BeginTransaction())
                {
                    ItemService.SaveItem(c, t, item, itemDetails);
                    // Direction 1 takes the new lines' quantities from stock; it runs after
                    // SaveItem and uses item.ID as it stands then.
                    ItemService.MoveStock(c, t, item.ID, 1);
                    invoice.ITEM_ID = item.ID;
                    invoice.ID = c.ExecuteScalar<long>(Insert, invoice, t);
                    t.Commit();
                    return 1;
                }
            });
        }

        // Gives back the stock of the invoice's old lines, replaces the lines, takes the new ones, in one transaction.
        public static int UpdateInvoice(INVOICE invoice, ITEM item, List<ITEM_DETAIL> itemDetails)
        {
            return Connection.Run(c =>
            {
                using (var t = c.BeginTransaction())
                {
                    // FOR UPDATE locks the invoice row until commit. A second update of the same
                    // invoice therefore waits here, then reads the item this one wrote, instead of
                    // giving back the same old stock twice.
                    var old = c.Query<long?>("SELECT item_id FROM invoice WHERE id = @ID FOR UPDATE", invoice, t).ToList();
                    if (old.Count != 1)
                    {
                        // For an unknown id this returns 0, and the uncommitted transaction
                        // changes nothing.
                        return 0;
                    }
                    // An invoice with no item has no stock to give back.
                    if (old[0] != null)
                    {
                        // Direction -1 returns the old lines' quantities before the new ones are
                        // taken. A line cut from 5 units to 3 gives back 5 and takes 3, leaving 2
                        // more in BALANCE.
                        ItemService.MoveStock(c, t, old[0].Value, -1);
                    }
                    ItemService.SaveItem(c, t, item, itemDetails);
                    ItemService.MoveStock(c, t, item.ID, 1);
                    invoice.ITEM_ID = item.ID;
                    // The row count is not checked because the locked row is known to exist.
                    c.Execute(Update, invoice, t);
                    t.Commit();
                    return 1;
                }
            });
        }
    }
}
