/*
 * Runs one-off SQL against the crm PostgreSQL database through Dapper, so page tests can seed rows
 * and check what a page saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CRM.Business.DBConnection;
using Dapper;
using Npgsql;

namespace Web.Tests.Http
{
    // Reads and prepares rows in the crm database for the page tests.
    public static class Db
    {
        // A name no other test uses.
        public static string Unique(string prefix)
        {
            // Keeps the first 10 hex digits of a new GUID: prefix "role" gives "role" followed by
            // 10 characters.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        public static T Scalar<T>(string sql, object param = null)
        {
            // Each call opens its own connection from Connection.Open and disposes it on return,
            // so nothing is held between calls.
            using (NpgsqlConnection c = Connection.Open())
                return c.ExecuteScalar<T>(sql, param);
        }

        public static List<T> Query<T>(string sql, object param = null)
        {
            using (NpgsqlConnection c = Connection.Open())
                return c.Query<T>(sql, param).ToList();
        }

        public static int Execute(string sql, object param = null)
        {
            using (NpgsqlConnection c = Connection.Open())
                return c.Execute(sql, param);
        }
    }
}
