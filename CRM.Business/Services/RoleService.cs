/*
 * Reads and writes rows of the role table with Dapper over a PostgreSQL connection, mapping each
 * row to ROLE by column name. Each read opens a connection from Connection.Open inside a using
 * block, so the connection is disposed as soon as the query returns. Each write passes a lambda
 * over the connection to Connection.Run, and the lambda yields 1 for success and 0 otherwise.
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
    public static class RoleService
    {
        public static ROLE GetRoleByID(long id)
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                // Returns null when no row has this id.
                return c.QueryFirstOrDefault<ROLE>("SELECT * FROM role WHERE id = @id", new { id });
            }
        }

        public static List<ROLE> GetRoles()
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                return c.Query<ROLE>("SELECT * FROM role ORDER BY id").ToList();
            }
        }

        /// <summary>
        /// Each filter is skipped when its argument is null, and the name filter is also skipped
        /// when the name is empty, so (null, null, null) returns every role. A name such as "adm"
        /// matches any role_name containing it, ignoring case.
        /// </summary>
        public static List<ROLE> GetRoleByCondition(string roleName, bool? isActive, bool? isManager)
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                return c.Query<ROLE>(@"SELECT * FROM role
                    WHERE (COALESCE(@roleName, '') = '' OR role_name ILIKE '%' || @roleName || '%')
                      AND (@isActive IS NULL OR active = @isActive)
                      AND (@isManager IS NULL OR is_manager = @isManager)
                    ORDER BY id", new { roleName, isActive, isManager }).ToList();
            }
        }

        public static int CheckExist(string roleName)
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                // This is an exact match, unlike the ILIKE search above, so any count above 0
                // means this exact name already exists.
                return c.ExecuteScalar<int>("SELECT COUNT(*) FROM role WHERE role_name = @roleName", new { roleName });
            }
        }

        public static int AddNewRole(ROLE role)
        {
            return Connection.Run(c =>
            {
                // The id from RETURNING is written back into role.ID, so the caller's object
                // carries its new key afterwards. Dapper binds @ROLE_NAME and the other parameters
                // from the properties of role that have the same names.
                role.ID = c.ExecuteScalar<long>("INSERT INTO role (role_name, description, active, is_manager) VALUES (@ROLE_NAME, @DESCRIPTION, @ACTIVE, @IS_MANAGER) RETURNING id", role);
                return 1;
            });
        }

        public static int UpdateRole(ROLE role)
        {
            // Gives 1 only when exactly one row changed, so an ID that matches no row gives 0.
            return Connection.Run(c => c.Execute("UPDATE role SET role_name = @ROLE_NAME, description = @DESCRIPTION, active = @ACTIVE, is_manager = @IS_MANAGER WHERE id = @ID", role) == 1 ? 1 : 0);
        }

        // 0 while a user holds the role (foreign key).
        public static int DeleteRole(long id)
        {
            return Connection.Run(c => c.Execute("DELETE FROM role WHERE id = @id", new { id }) == 1 ? 1 : 0);
        }
    }
}
