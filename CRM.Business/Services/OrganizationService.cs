/*
 * Keeps companies (organization rows) and reads the lookup lists their forms need: type, rating
 * and industry, each ordered by id. The column list is turned once into shared insert and update
 * statements, so a column added there is written by both. The detail read uses the
 * organization_detail view instead of the table. Each method opens its own connection.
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
    public static class OrganizationService
    {
        private static readonly string[] Columns =
        {
            "ORGANIZATION_NAME", "COMPANY_WEBSITE", "COMPANY_REGISTRATION_NUMBER", "CONTACT_NUMBER", "PHONE_SECONDARY", "FAX",
            "PRIMARY_EMAIL", "SECONDARY_EMAIL", "EMPLOYEE", "OWNERSHIP", "TICKER_SYMBOL", "MEMBER_OF_ORG_ID", "TYPE_ID", "RATING_ID",
            "INDUSTRY_ID", "OFFICE_ADDRESS", "OFFICE_PO_BOX", "OFFICE_CITY", "OFFICE_STATE", "OFFICE_POSTAL_CODE", "OFFICE_COUNTRY",
            "HOME_ADDRESS", "HOME_PO_BOX", "HOME_CITY", "HOME_STATE", "HOME_POSTAL_CODE", "HOME_COUNTRY", "ASSIGN_TO", "CREATED_BY",
            "DATE_ENTERED", "DATE_MODIFIED"
        };
        /// <summary>
        /// Run with ExecuteScalar, whose result becomes org.ID.
        /// </summary>
        private static readonly string Insert = Connection.InsertSql("organization", Columns);
        /// <summary>
        /// Every listed column, CREATED_BY and DATE_ENTERED included, is overwritten on update, so
        /// the object must hold their stored values.
        /// </summary>
        private static readonly string Update = Connection.UpdateSql("organization", Columns);

        // Companies created in [dateFrom, dateTo), owned by assignedTo; empty filters match all.
        public static List<ORGANIZATION> GetCompanyByCondition(DateTime? dateFrom, DateTime? dateTo, long? assignedTo, string name, string contactNumber, string primaryEmail)
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                // Null filters are skipped, and empty text filters too. Text matches are
                // case-insensitive substrings, so name "abc" finds "xABCy". The date range
                // includes dateFrom and excludes dateTo, and results come in id order.
                return c.Query<ORGANIZATION>(@"SELECT * FROM organization
                    WHERE (CAST(@dateFrom AS timestamp) IS NULL OR date_entered >= @dateFrom)
                      AND (CAST(@dateTo AS timestamp) IS NULL OR date_entered < @dateTo)
                      AND (@assignedTo IS NULL OR assign_to = @assignedTo)
                      AND (COALESCE(@name, '') = '' OR organization_name ILIKE '%' || @name || '%')
                      AND (COALESCE(@contactNumber, '') = '' OR contact_number ILIKE '%' || @contactNumber || '%')
                      AND (COALESCE(@primaryEmail, '') = '' OR primary_email ILIKE '%' || @primaryEmail || '%')
                    ORDER BY id", new { dateFrom, dateTo, assignedTo, name, contactNumber, primaryEmail }).ToList();
            }
        }

        public static ORGANIZATION GetOrganizationByID(long id)
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                // Null when no company has the id; the detail read below behaves the same.
                return c.QueryFirstOrDefault<ORGANIZATION>("SELECT * FROM organization WHERE id = @id", new { id });
            }
        }

        public static ORGANIZATION_DETAIL GetOrganizationDetailByID(long id)
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                return c.QueryFirstOrDefault<ORGANIZATION_DETAIL>("SELECT * FROM organization_detail WHERE id = @id", new { id });
            }
        }

        /// <summary>
        /// The three lookup reads return every row; an empty table yields an empty list, not null.
        /// </summary>
        public static List<ORGANIZATION_TYPE> GetOrganizationType()
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                return c.Query<ORGANIZATION_TYPE>("SELECT id, name FROM organization_type ORDER BY id").ToList();
            }
        }

        public static List<ORGANIZATION_RATING> GetOrganizationRating()
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                return c.Query<ORGANIZATION_RATING>("SELECT id, name FROM organization_rating ORDER BY id").ToList();
            }
        }

        public static List<ORGANIZATION_INDUSTRY> GetOrganizationIndustry()
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                return c.Query<ORGANIZATION_INDUSTRY>("SELECT id, name FROM organization_industry ORDER BY id").ToList();
            }
        }

        public static int AddNewOrganization(ORGANIZATION org)
        {
            return Connection.Run(c =>
            {
                // org.ID is assigned only once the insert has returned.
                org.ID = c.ExecuteScalar<long>(Insert, org);
                return 1;
            });
        }

        public static int UpdateOrganization(ORGANIZATION org)
        {
            // Gives 0 when no row matched the update.
            return Connection.Run(c => c.Execute(Update, org) == 1 ? 1 : 0);
        }

        // 0 while contacts, subsidiaries, quotes or invoices name the company (foreign keys).
        public static int DeleteOrganization(long id)
        {
            return Connection.Run(c => c.Execute("DELETE FROM organization WHERE id = @id", new { id }) == 1 ? 1 : 0);
        }
    }
}
