/*
 * Stores and looks up application users in PostgreSQL through Dapper. The INSERT and UPDATE
 * statements are built once from Columns when the class is first used and are then reused, so
 * every name in that list must match a USER property for Dapper to bind it. Reads open and dispose
 * their own connection. Writes go through Connection.Run and yield 1 when a single row is affected
 * and 0 otherwise. Login compares a stored hash, so callers must hash the password the same way
 * before calling UserLogin.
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
    public static class UserService
    {
        /// <summary>
        /// The names are given to Connection.InsertSql and UpdateSql, and each must have a matching
        /// USER property. ID is not in this list, so adding a column means adding it both here and
        /// to USER.
        /// </summary>
        private static readonly string[] Columns =
        {
            "USER_NAME", "USER_HASH", "NAME", "SUR_NAME", "TITLE", "DEPARTMENT", "PHONE_HOME", "PHONE_MOBILE", "PHONE_OFFICE",
            "PHONE_SECONDARY", "FAX", "PRIMARY_EMAIL", "OTHER_EMAIL", "ADDRESS_STREET", "ADDRESS_CITY", "ADDRESS_STATE",
            "ADDRESS_COUNTRY", "ADDRESS_POSTALCODE", "CRM_EXTENSION", "IMAGE", "IS_ADMIN", "IS_SUPER_USER", "ACTIVE", "DELETED",
            "ROLE_ID", "CREATED_BY", "MODIFIED_USER_ID", "DATE_ENTERED", "DATE_MODIFIED", "PWD_LAST_CHANGED"
        };
        /// <summary>
        /// This runs in the static initializer, so an exception here surfaces as a
        /// TypeInitializationException on the first use of UserService.
        /// </summary>
        private static readonly string Insert = Connection.InsertSql("users", Columns);
        private static readonly string Update = Connection.UpdateSql("users", Columns);

        // The user with this name and password hash, or null.
        public static USER UserLogin(string userName, string hash)
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                // Both the name and the hash must match exactly, and a wrong hash returns null
                // rather than throwing.
                return c.QueryFirstOrDefault<USER>("SELECT * FROM users WHERE user_name = @userName AND user_hash = @hash", new { userName, hash });
            }
        }

        public static int CheckExist(string userName)
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                return c.ExecuteScalar<int>("SELECT COUNT(*) FROM users WHERE user_name = @userName", new { userName });
            }
        }

        public static USER GetUserByUsername(string userName)
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                // ORDER BY id makes the row with the lowest id win when several rows share the
                // name.
                return c.QueryFirstOrDefault<USER>("SELECT * FROM users WHERE user_name = @userName ORDER BY id", new { userName });
            }
        }

        public static USER GetUserByID(long id)
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                return c.QueryFirstOrDefault<USER>("SELECT * FROM users WHERE id = @id", new { id });
            }
        }

        public static USER_DETAIL GetUserDetailByID(long id)
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                // user_detail is keyed by its userid column, and the method returns null when no
                // row matches.
                return c.QueryFirstOrDefault<USER_DETAIL>("SELECT * FROM user_detail WHERE userid = @id", new { id });
            }
        }

        /// <summary>
        /// Each filter is skipped when null, and the text filters are also skipped when empty. For
        /// example, roleID 3 with everything else null returns every user of role 3, ordered by
        /// userid. isAdmin false matches only rows where is_admin is false, because a null is_admin
        /// makes the comparison null.
        /// </summary>
        public static List<USER_DETAIL> GetUserByCondition(string userName, bool? isAdmin, string primaryEmail, string officePhone, long? roleID)
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                return c.Query<USER_DETAIL>(@"SELECT * FROM user_detail
                    WHERE (COALESCE(@userName, '') = '' OR user_name ILIKE '%' || @userName || '%')
                      AND (@isAdmin IS NULL OR is_admin = @isAdmin)
                      AND (COALESCE(@primaryEmail, '') = '' OR primary_email ILIKE '%' || @primaryEmail || '%')
                      AND (COALESCE(@officePhone, '') = '' OR phone_office ILIKE '%' || @officePhone || '%')
                      AND (@roleID IS NULL OR role_id = @roleID)
                    ORDER BY userid", new { userName, isAdmin, primaryEmail, officePhone, roleID }).ToList();
            }
        }

        public static List<USER> ListAll()
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                return c.Query<USER>("SELECT * FROM users ORDER BY id").ToList();
            }
        }

        public static int AddNewUser(USER user)
        {
            return Connection.Run(c =>
            {
                // ExecuteScalar takes the first column of the first row that the Insert statement
                // returns and stores it in user.ID.
                user.ID = c.ExecuteScalar<long>(Insert, user);
                return 1;
            });
        }

        public static int UpdateUser(USER user)
        {
            // Gives 1 only when exactly one row changed.
            return Connection.Run(c => c.Execute(Update, user) == 1 ? 1 : 0);
        }

        // Sets only the hash and the date the password changed.
        public static int ChangePassword(USER user)
        {
            // DateTime.Now reads the server's local clock, so pwd_last_changed is stored in local
            // time.
            return Connection.Run(c => c.Execute("UPDATE users SET user_hash = @USER_HASH, pwd_last_changed = @now WHERE id = @ID",
                new { user.USER_HASH, now = DateTime.Now, user.ID }) == 1 ? 1 : 0);
        }

        public static int DeleteUser(long id)
        {
            // Gives 1 only when one row was removed, so an unknown id gives 0.
            return Connection.Run(c => c.Execute("DELETE FROM users WHERE id = @id", new { id }) == 1 ? 1 : 0);
        }
    }
}
