/*
 * A user row that UserService reads with SELECT * and writes through its column list, so every
 * name in that list must exist here. The password is held only as USER_HASH, which UserLogin
 * matches and ChangePassword replaces. ID is the only non-nullable property, and AddNewUser sets
 * it after the insert.
 */
using System;

namespace CRM.DataAccess.Entities
{
    public class USER
    {
        public bool? ACTIVE { get; set; }
        public string ADDRESS_CITY { get; set; }
        public string ADDRESS_COUNTRY { get; set; }
        public string ADDRESS_POSTALCODE { get; set; }
        public string ADDRESS_STATE { get; set; }
        public string ADDRESS_STREET { get; set; }
        public long? CREATED_BY { get; set; }
        public string CRM_EXTENSION { get; set; }
        public DateTime? DATE_ENTERED { get; set; }
        public DateTime? DATE_MODIFIED { get; set; }
        public bool? DELETED { get; set; }
        public string DEPARTMENT { get; set; }
        public string FAX { get; set; }
        public long ID { get; set; }
        public string IMAGE { get; set; }
        public bool? IS_ADMIN { get; set; }
        public bool? IS_SUPER_USER { get; set; }
        public long? MODIFIED_USER_ID { get; set; }
        public string NAME { get; set; }
        public string OTHER_EMAIL { get; set; }
        public string PHONE_HOME { get; set; }
        public string PHONE_MOBILE { get; set; }
        public string PHONE_OFFICE { get; set; }
        public string PHONE_SECONDARY { get; set; }
        public string PRIMARY_EMAIL { get; set; }
        /// <summary>
        /// ChangePassword sets this from the server's local clock.
        /// </summary>
        public DateTime? PWD_LAST_CHANGED { get; set; }
        public long? ROLE_ID { get; set; }
        public string SUR_NAME { get; set; }
        public string TITLE { get; set; }
        public string USER_HASH { get; set; }
        public string USER_NAME { get; set; }
    }
}
