/*
 * Carries the same fields as ORGANIZATION, except that it has no key property, no CREATED_BY and
 * no creation or change dates, and ASSIGN_TO is renamed ASSIGN_TO_ID. Code that needs an
 * organization's id cannot get it from this class and must use ORGANIZATION. Dapper fills the
 * properties by column name.
 */
using System;

namespace CRM.DataAccess.Entities
{
    public class ORGANIZATION_DETAIL
    {
        public long? ASSIGN_TO_ID { get; set; }
        public string COMPANY_REGISTRATION_NUMBER { get; set; }
        public string COMPANY_WEBSITE { get; set; }
        public string CONTACT_NUMBER { get; set; }
        public string EMPLOYEE { get; set; }
        public string FAX { get; set; }
        public string HOME_ADDRESS { get; set; }
        public string HOME_CITY { get; set; }
        public string HOME_COUNTRY { get; set; }
        public string HOME_POSTAL_CODE { get; set; }
        public string HOME_PO_BOX { get; set; }
        public string HOME_STATE { get; set; }
        public long? INDUSTRY_ID { get; set; }
        public long? MEMBER_OF_ORG_ID { get; set; }
        public string OFFICE_ADDRESS { get; set; }
        public string OFFICE_CITY { get; set; }
        public string OFFICE_COUNTRY { get; set; }
        public string OFFICE_POSTAL_CODE { get; set; }
        public string OFFICE_PO_BOX { get; set; }
        public string OFFICE_STATE { get; set; }
        public string ORGANIZATION_NAME { get; set; }
        public string OWNERSHIP { get; set; }
        public string PHONE_SECONDARY { get; set; }
        public string PRIMARY_EMAIL { get; set; }
        public long? RATING_ID { get; set; }
        public string SECONDARY_EMAIL { get; set; }
        public string TICKER_SYMBOL { get; set; }
        public long? TYPE_ID { get; set; }
    }
}
