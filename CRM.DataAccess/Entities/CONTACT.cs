/*
 * A property bag for a contact row that Dapper fills by property name, so each name must match a
 * column. Everything except ID is nullable, so a row whose columns are empty still maps without
 * error. Links to other tables, such as the assigned user, lead source, loyalty, organization,
 * salutation and status, are held as raw ids.
 */
using System;

namespace CRM.DataAccess.Entities
{
    public class CONTACT
    {
        /// <summary>
        /// Only the id is held here, while CONTACT_DETAIL carries both ASSIGN_TO_ID and
        /// ASSIGN_TO_NAME.
        /// </summary>
        public long? ASSIGNED_USER_ID { get; set; }
        public DateTime? DATE_ENTERED { get; set; }
        public DateTime? DATE_MODIFIED { get; set; }
        public DateTime? DATE_OF_BIRTH { get; set; }
        public string DEPARTMENT { get; set; }
        public string DESIGNATION { get; set; }
        public string FAX { get; set; }
        public string HOME_CITY { get; set; }
        public string HOME_COUNTRY { get; set; }
        public string HOME_PO_BOX { get; set; }
        public string HOME_STATE { get; set; }
        public string HOME_STREET { get; set; }
        public string HOME_ZIP { get; set; }
        /// <summary>
        /// A query that does not select id leaves this at 0, because Dapper sets only the columns
        /// it receives.
        /// </summary>
        public long ID { get; set; }
        public long? LEAD_SOURCE_ID { get; set; }
        public long? LOYALTY_ID { get; set; }
        public string LOYALTY_NAME { get; set; }
        public long? LOYALTY_STARTER_ID { get; set; }
        public string NAME { get; set; }
        public string OFFICE_CITY { get; set; }
        public string OFFICE_COUNTRY { get; set; }
        public string OFFICE_PO_BOX { get; set; }
        public string OFFICE_STATE { get; set; }
        public string OFFICE_STREET { get; set; }
        public string OFFICE_ZIP { get; set; }
        public long? ORGANIZATION_ID { get; set; }
        public string PHONE_HOME { get; set; }
        public string PHONE_MOBILE { get; set; }
        public string PHONE_OFFICE { get; set; }
        public string PHONE_SECONDARY { get; set; }
        /// <summary>
        /// POINTS is a double, so point totals are held as floating-point values.
        /// </summary>
        public double? POINTS { get; set; }
        public string PRIMARY_EMAIL { get; set; }
        public long? SALUTATION_ID { get; set; }
        public string STATUS_FINAL_STEP { get; set; }
        public long? STATUS_ID { get; set; }
        public string STATUS_NOTE { get; set; }
        public DateTime? SUPPORT_END_DATE { get; set; }
        public DateTime? SUPPORT_START_DATE { get; set; }
        public string SUR_NAME { get; set; }
    }
}
