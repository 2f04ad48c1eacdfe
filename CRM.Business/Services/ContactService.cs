/*
 * Reads and writes contacts together with their five sales-step rows: appointment, quotation
 * issue, deposit collection, process order and payment collection. Each read opens a connection
 * for the call and queries either the contact table or the contact_detail view. The search methods
 * turn each null or empty filter into a condition that is always true. Add and update share one
 * connection and one transaction: the contact row is written first, then its id goes to
 * WriteSteps, which upserts or deletes each step row by contact_id, and only then is the
 * transaction committed. A failure disposes the transaction without commit, so no contact is left
 * with half-written steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CRM.Business.DBConnection;
using CRM.DataAccess.Entities;
using Dapper;
using Npgsql;

namespace CRM.Business.Services
{
    public static class ContactService
    {
        // LOYALTY_ID and POINTS are written on add only: the edit pages do not carry them.
        private static readonly string[] Columns =
        {
            "SALUTATION_ID", "SUR_NAME", "NAME", "ORGANIZATION_ID", "LEAD_SOURCE_ID", "STATUS_ID", "STATUS_NOTE", "STATUS_FINAL_STEP",
            "DESIGNATION", "DEPARTMENT", "PHONE_OFFICE", "PHONE_MOBILE", "PHONE_HOME", "PHONE_SECONDARY", "FAX", "PRIMARY_EMAIL",
            "DATE_OF_BIRTH", "LOYALTY_STARTER_ID", "LOYALTY_NAME", "SUPPORT_START_DATE", "SUPPORT_END_DATE", "OFFICE_STREET",
            "OFFICE_PO_BOX", "OFFICE_CITY", "OFFICE_STATE", "OFFICE_ZIP", "OFFICE_COUNTRY", "HOME_STREET", "HOME_PO_BOX", "HOME_CITY",
            "HOME_STATE", "HOME_ZIP", "HOME_COUNTRY", "ASSIGNED_USER_ID", "DATE_ENTERED", "DATE_MODIFIED"
        };
        /// <summary>
        /// The add statement lists LOYALTY_ID and POINTS ahead of the shared columns; it is run
        /// with ExecuteScalar and its single result is taken as the new contact's id.
        /// </summary>
        private static readonly string Insert = Connection.InsertSql("contact", new[] { "LOYALTY_ID", "POINTS" }.Concat(Columns).ToArray());
        /// <summary>
        /// Built from Columns alone, so an update leaves LOYALTY_ID and POINTS as they are in the
        /// row.
        /// </summary>
        private static readonly string Update = Connection.UpdateSql("contact", Columns);

        // Contacts created in [dateFrom, dateTo), owned by assignedTo; empty filters match all.
        public static List<CONTACT_DETAIL> GetContactByCondition(DateTime? dateFrom, DateTime? dateTo, string firstName, string lastName, long? orgID, string orgName, string primaryEmail, string officePhone, long? assignedTo)
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                // A filter is skipped when its argument is null; text filters are also skipped
                // when empty, since COALESCE folds null into ''. Text filters are case-insensitive
                // substring matches, so "abc" finds "xABCy". dateTo is exclusive, so passing the
                // day after the last wanted day covers that whole day.
                return c.Query<CONTACT_DETAIL>(@"SELECT * FROM contact_detail
                    WHERE (CAST(@dateFrom AS timestamp) IS NULL OR date_entered >= @dateFrom)
                      AND (CAST(@dateTo AS timestamp) IS NULL OR date_entered < @dateTo)
                      AND (COALESCE(@firstName, '') = '' OR sur_name ILIKE '%' || @firstName || '%')
                      AND (COALESCE(@lastName, '') = '' OR name ILIKE '%' || @lastName || '%')
                      AND (@orgID IS NULL OR orgid = @orgID)
                      AND (COALESCE(@orgName, '') = '' OR organization_name ILIKE '%' || @orgName || '%')
                      AND (COALESCE(@primaryEmail, '') = '' OR primary_email ILIKE '%' || @primaryEmail || '%')
                      AND (COALESCE(@officePhone, '') = '' OR phone_office ILIKE '%' || @officePhone || '%')
                      AND (@assignedTo IS NULL OR assign_to_id = @assignedTo)
                    ORDER BY contact_id", new { dateFrom, dateTo, firstName, lastName, orgID, orgName, primaryEmail, officePhone, assignedTo }).ToList();
            }
        }

        public static CONTACT GetContactByID(long id)
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                // QueryFirstOrDefault gives null for an unknown id.
                return c.QueryFirstOrDefault<CONTACT>("SELECT * FROM contact WHERE id = @id", new { id });
            }
        }

        // The contact with its company, owner and the five sales steps flattened.
        public static CONTACT_DETAIL GetContactDetailByID(long id)
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                return c.QueryFirstOrDefault<CONTACT_DETAIL>("SELECT * FROM contact_detail WHERE contact_id = @id", new { id });
            }
        }

        public static List<CONTACT_STATUS> GetAllContactStatus()
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                return c.Query<CONTACT_STATUS>("SELECT id, name FROM contact_status ORDER BY id").ToList();
            }
        }

        // Contacts that reached a sales step (finalStep: that one); with value, those whose answer at that step equals it.
        public static List<CONTACT_DETAIL> GetSalesPipeline(long? assignedTo, string finalStep, bool? value)
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                // Rows with no final step never appear. With finalStep "31" and value true, the
                // CASE picks deposit_collected and keeps only contacts whose deposit was
                // collected. When value is given, a step code outside the six listed makes the
                // CASE null, so that contact is dropped. Results are grouped by step code as text,
                // then by contact.
                return c.Query<CONTACT_DETAIL>(@"SELECT * FROM contact_detail
                    WHERE status_final_step IS NOT NULL
                      AND (@assignedTo IS NULL OR assign_to_id = @assignedTo)
                      AND (COALESCE(@finalStep, '') = '' OR status_final_step = @finalStep)
                      AND (@value IS NULL OR CASE status_final_step
                          WHEN '1' THEN appointment WHEN '2' THEN quotation_issue WHEN '31' THEN deposit_collected
                          WHEN '32' THEN deposit_invoice_issue WHEN '4' THEN process_order_full_invoice_issue
                          WHEN '5' THEN payment_collection END = @value)
                    ORDER BY status_final_step, contact_id", new { assignedTo, finalStep, value }).ToList();
            }
        }

        public static int AddNewContact(CONTACT contact, APPOINTMENT appointment, QUOTATION_ISSUES quotationIssue, DEPOSIT_COLLECTIONS depositCollection, PROCESS_ORDERS processOrder, PAYMENT_COLLECTIONS paymentCollection)
        {
            return Connection.Run(c =>
            {
                using (NpgsqlTransaction tx = c.BeginTransaction())
                {
                    // The contact row goes in first because every step row is keyed by its new id.
                    long id = c.ExecuteScalar<long>(Insert, contact, tx);
                    WriteSteps(c, tx, id, appointment, quotationIssue, depositCollection, processOrder, paymentCollection);
                    tx.Commit();
                    // The id is copied back only after the commit, so the caller's object keeps
                    // its old ID when any step throws.
                    contact.ID = id;
                    return 1;
                }
            });
        }

        public static int UpdateContact(CONTACT contact, APPOINTMENT appointment, QUOTATION_ISSUES quotationIssue, DEPOSIT_COLLECTIONS depositCollection, PROCESS_ORDERS processOrder, PAYMENT_COLLECTIONS paymentCollection)
        {
            return Connection.Run(c =>
            {
                using (NpgsqlTransaction tx = c.BeginTransaction())
                {
                    // When no row matches, 0 is returned before any step is written; the
                    // transaction is disposed without commit, so nothing changes.
                    if (c.Execute(Update, contact, tx) != 1)
                    {
                        return 0;
                    }
                    WriteSteps(c, tx, contact.ID, appointment, quotationIssue, depositCollection, processOrder, paymentCollection);
                    tx.Commit();
                    return 1;
                }
            });
        }

        // The steps go with the contact (ON DELETE CASCADE); 0 while a quote or invoice names it.
        public static int DeleteContact(long id)
        {
            // Returns 0 also when no contact has that id.
            return Connection.Run(c => c.Execute("DELETE FROM contact WHERE id = @id", new { id }) == 1 ? 1 : 0);
        }

        // Writes the steps given and removes those passed as null.
        private static void WriteSteps(NpgsqlConnection c, NpgsqlTransaction tx, long contactID, APPOINTMENT appointment, QUOTATION_ISSUES quotationIssue, DEPOSIT_COLLECTIONS depositCollection, PROCESS_ORDERS processOrder, PAYMENT_COLLECTIONS paymentCollection)
        {
            // All five tables are touched on every add and update. A null argument deletes that
            // step's row, so a caller must pass every step it wants kept, unchanged ones included.
            WriteStep(c, tx, contactID, "appointment", appointment, "APPOINTMENT1", "NO_REASON");
            WriteStep(c, tx, contactID, "quotation_issues", quotationIssue, "QUOTATION_ISSUE", "IS_PENDING", "IS_REJECTED", "IS_CALL_BACK", "IS_APPOINTMENT", "REJECTED_REASON");
            WriteStep(c, tx, contactID, "deposit_collections", depositCollection, "DEPOSIT_COLLECTED", "AMOUNT", "NO_REASON", "DEPOSIT_INVOICE_ISSUE", "NO_DEPOSIT_INVOICE_ISSUE_REASON");
            WriteStep(c, tx, contactID, "process_orders", processOrder, "FULL_INVOICE_ISSUE", "IS_PENDING", "IS_COMPLETED", "PENDING_DATE");
            WriteStep(c, tx, contactID, "payment_collections", paymentCollection, "PAYMENT_COLLECTION", "NO_REASON", "IS_CLOSE_CASE");
        }

        private static void WriteStep(NpgsqlConnection c, NpgsqlTransaction tx, long contactID, string table, object step, params string[] columns)
        {
            // On add this delete finds nothing, since the contact is new.
            if (step == null)
            {
                c.Execute("DELETE FROM " + table + " WHERE contact_id = @contactID", new { contactID }, tx);
                return;
            }
            // The step object's properties supply the column values by name; contactID is added so
            // the statement can reference it.
            DynamicParameters p = new DynamicParameters(step);
            p.Add("contactID", contactID);
            // For the appointment step this builds: INSERT INTO appointment (contact_id,
            // APPOINTMENT1, NO_REASON) VALUES (@contactID, @APPOINTMENT1, @NO_REASON) ON CONFLICT
            // (contact_id) DO UPDATE SET APPOINTMENT1 = EXCLUDED.APPOINTMENT1, NO_REASON =
            // EXCLUDED.NO_REASON. The first save inserts and later saves overwrite the listed
            // columns. PostgreSQL needs a unique index or constraint on contact_id for this
            // target, so each contact has at most one row per step table.
            c.Execute("INSERT INTO " + table + " (contact_id, " + string.Join(", ", columns) + ") VALUES (@contactID, @" + string.Join(", @", columns)
                + ") ON CONFLICT (contact_id) DO UPDATE SET " + string.Join(", ", columns.Select(x => x + " = EXCLUDED." + x)), p, tx);
        }
    }
}
