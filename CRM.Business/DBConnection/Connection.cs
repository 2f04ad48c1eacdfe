using System;
using System.Configuration;
using System.Linq;
using Npgsql;

namespace CRM.Business.DBConnection
{
    public static class Connection
    {
        // The "CRM" connection string of the web site, or CRM_DB for the tests.
        public static NpgsqlConnection Open()
        {
            ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings["CRM"];
            string connectionString = setting != null ? setting.ConnectionString : Environment.GetEnvironmentVariable("CRM_DB");
            NpgsqlConnection connection = new NpgsqlConnection(connectionString);
            connection.Open();
            return connection;
        }

        // "INSERT INTO table (A, B) VALUES (@A, @B) RETURNING id": each column takes the entity member of its name.
        public static string InsertSql(string table, string[] columns)
        {
            return "INSERT INTO " + table + " (" + string.Join(", ", columns) + ") VALUES (@" + string.Join(", @", columns) + ") RETURNING id";
        }

        // "UPDATE table SET A = @A, B = @B WHERE id = @ID".
        public static string UpdateSql(string table, string[] columns)
        {
            return "UPDATE " + table + " SET " + string.Join(", ", columns.Select(x => x + " = @" + x)) + " WHERE id = @ID";
        }

        // 1 or 0 from the write; 0 too when it fails (e.g. the database refuses it for a foreign key).
        public static int Run(Func<NpgsqlConnection, int> write)
        {
            try
            {
                using (NpgsqlConnection c = Open())
                {
                    return write(c);
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
