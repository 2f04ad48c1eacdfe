/*
 * Lists every lead source, id and name only, in id order, through a connection opened and closed
 * within the call.
 */
using System.Collections.Generic;
using System.Linq;
using CRM.Business.DBConnection;
using CRM.DataAccess.Entities;
using Dapper;
using Npgsql;

namespace CRM.Business.Services
{
    public static class LeadSourceService
    {
        public static List<LEAD_SOURCE> GetAllLeadSource()
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                return c.Query<LEAD_SOURCE>("SELECT id, name FROM lead_source ORDER BY id").ToList();
            }
        }
    }
}
