/*
 * A role row that RoleService reads and writes. ACTIVE and IS_MANAGER are the non-nullable fields
 * that its search filters on.
 */
using System;

namespace CRM.DataAccess.Entities
{
    public class ROLE
    {
        public bool ACTIVE { get; set; }
        public string DESCRIPTION { get; set; }
        public long ID { get; set; }
        public bool IS_MANAGER { get; set; }
        public string ROLE_NAME { get; set; }
    }
}
