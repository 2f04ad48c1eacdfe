/*
 * Reads and writes loyalty schemes. Every read shares one SELECT that joins the owner from users,
 * and the list, search and single-row methods append their WHERE clause to it. Writes map the
 * entity's properties straight to columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CRM.Business.DBConnection;
using CRM.DataAccess.Entities;
using Dapper;

namespace CRM.Business.Services
{
    // ASSIGN_TO_NAME is read from the owner (surname, then name); it is not stored.
    public static class LoyaltyService
    {
        /// <summary>
        /// The trailing space lets a WHERE clause be appended. The LEFT JOIN keeps schemes with no
        /// owner. concat treats null names as empty, so sur_name X with no name gives "X", and no
        /// owner at all gives '', which NULLIF turns into null.
        /// </summary>
        private const string Select = "SELECT l.*, NULLIF(trim(concat(u.sur_name, ' ', u.name)), '') AS assign_to_name FROM loyalty l LEFT JOIN users u ON u.id = l.assign_to_id ";

        public static List<LOYALTY> ListAll(long? assignedTo)
        {
            using (var c = Connection.Open())
            {
                // With assignedTo null, every scheme is listed.
                return c.Query<LOYALTY>(Select + "WHERE @assignedTo IS NULL OR l.assign_to_id = @assignedTo ORDER BY l.name, l.id", new { assignedTo }).ToList();
            }
        }

        public static List<LOYALTY> GetLoyaltyByCondition(DateTime? dateFrom, DateTime? dateTo, string name, double? pointsToAward, double? exchangeRate, long? assignedTo)
        {
            using (var c = Connection.Open())
            {
                // pointsToAward and exchangeRate must equal the stored doubles exactly to match;
                // newest schemes come first.
                return c.Query<LOYALTY>(Select + "WHERE (CAST(@dateFrom AS timestamp) IS NULL OR l.date_created >= @dateFrom) AND (CAST(@dateTo AS timestamp) IS NULL OR l.date_created < @dateTo) "
                    + "AND (COALESCE(@name, '') = '' OR l.name ILIKE '%' || @name || '%') AND (@pointsToAward IS NULL OR l.points_to_award = @pointsToAward) "
                    + "AND (@exchangeRate IS NULL OR l.exchange_rate = @exchangeRate) AND (@assignedTo IS NULL OR l.assign_to_id = @assignedTo) "
                    + "ORDER BY l.date_created DESC, l.id DESC", new { dateFrom, dateTo, name, pointsToAward, exchangeRate, assignedTo }).ToList();
            }
        }

        public static LOYALTY GetLoyaltyByID(long id)
        {
            using (var c = Connection.Open())
            {
                return c.QueryFirstOrDefault<LOYALTY>(Select + "WHERE l.id = @id", new { id });
            }
        }

        public static int AddNewLoyalty(LOYALTY loyalty)
        {
            return Connection.Run(c =>
            {
                // RETURNING id puts the new key in loyalty.ID.
                loyalty.ID = c.ExecuteScalar<long>("INSERT INTO loyalty (name, description, points_to_award, exchange_rate, assign_to_id, date_created, date_modified) "
                    + "VALUES (@NAME, @DESCRIPTION, @POINTS_TO_AWARD, @EXCHANGE_RATE, @ASSIGN_TO_ID, @DATE_CREATED, @DATE_MODIFIED) RETURNING id", loyalty);
                return 1;
            });
        }

        public static int UpdateLoyalty(LOYALTY loyalty)
        {
            return Connection.Run(c =>
            {
                // date_created is written too, so the object must carry the original creation time
                // or it is overwritten. Returns 0 when no row has that ID.
                return c.Execute("UPDATE loyalty SET name = @NAME, description = @DESCRIPTION, points_to_award = @POINTS_TO_AWARD, exchange_rate = @EXCHANGE_RATE, "
                    + "assign_to_id = @ASSIGN_TO_ID, date_created = @DATE_CREATED, date_modified = @DATE_MODIFIED WHERE id = @ID", loyalty) == 1 ? 1 : 0;
            });
        }

        // A loyalty that a contact holds cannot be deleted (0).
        public static int DeleteLoyalty(long id)
        {
            return Connection.Run(c =>
            {
                return c.Execute("DELETE FROM loyalty WHERE id = @id", new { id }) == 1 ? 1 : 0;
            });
        }
    }
}
