/*
 * Loads the id and name of every salutation, ordered by id, into a new list on each call, with
 * nothing kept between calls.
 */
using System.Collections.Generic;
using System.Linq;
using CRM.Business.DBConnection;
using CRM.DataAccess.Entities;
using Dapper;
using Npgsql;

namespace CRM.Business.Services
{
    public static class SalutationService
    {
        // Spelled as the pages call it.
        public static List<SALUTATION> GetAllSalutatioin()
        {
            using (NpgsqlConnection c = Connection.Open())
            {
                return c.Query<SALUTATION>("SELECT id, name FROM salutation ORDER BY id").ToList();
            }
        }
    }
}
