using System;
using System.Configuration;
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
