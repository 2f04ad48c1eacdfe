/*
 * The read model returned by the user_detail queries in UserService: the user's profile fields
 * plus ROLE_NAME, keyed by UserID. It holds no USER_HASH, no CREATED_BY and no creation or change
 * dates, so it cannot be passed to UpdateUser, which expects a USER.
 */
using System;

namespace CRM.DataAccess.Entities
{
    public class USER_DETAIL
    {
        public bool? ACTIVE { get; set; }
        public string ADDRESS_CITY { get; set; }
        public string ADDRESS_COUNTRY { get; set; }
        public string ADDRESS_POSTALCODE { get; set; }
        public string ADDRESS_STATE { get; set; }
        public string ADDRESS_STREET { get; set; }
        public string CRM_EXTENSION { get; set; }
        public string DEPARTMENT { get; set; }
        public string FAX { get; set; }
        public string IMAGE { get; set; }
        public bool? IS_ADMIN { get; set; }
        public bool? IS_SUPER_USER { get; set; }
        public string NAME { get; set; }
        public string OTHER_EMAIL { get; set; }
        public string PHONE_HOME { get; set; }
        public string PHONE_MOBILE { get; set; }
        public string PHONE_OFFICE { get; set; }
        public string PHONE_SECONDARY { get; set; }
        public string PRIMARY_EMAIL { get; set; }
        public long? ROLE_ID { get; set; }
        public string ROLE_NAME { get; set; }
        public string SUR_NAME { get; set; }
        public string TITLE { get; set; }
        public string USER_NAME { get; set; }
        /// <summary>
        /// Dapper fills this from the userid column, which both user_detail queries filter or sort
        /// on.
        /// </summary>
        public long UserID { get; set; }
    }
}
