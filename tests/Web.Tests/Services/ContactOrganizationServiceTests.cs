/*
 * Checks the company and contact services directly against the database. Each test first makes its
 * own owner with UserRoleServiceTests.NewUser. Filters on that owner, or on parts of unique names,
 * make sure rows from other tests cannot change the expected counts. Companies and contacts are
 * made through the helpers here, which assert that each add reports one row. Steps counts a
 * contact's rows in the three step tables, so the tests can see which step rows an add, update or
 * delete leaves behind.
 */
using System;
using System.Linq;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Web.Tests.Http;
using Xunit;

namespace Web.Tests.Services
{
    public class ContactOrganizationServiceTests
    {
        /// <summary>
        /// A fixed entry date, so the date-range filters give the same results on every run: a
        /// range [Day, Day+1) covers it, and a range that ends at Day does not.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2001, 2, 3);

        private static ORGANIZATION NewCompany(long? owner, DateTime? entered = null)
        {
            // With no entered date the company is stamped with the current time. Contact number
            // and email are fixed so the search test can match "0202" and "CO.EXAMPLE".
            ORGANIZATION o = new ORGANIZATION { ORGANIZATION_NAME = Db.Unique("Co"), CONTACT_NUMBER = "777-0202", PRIMARY_EMAIL = "info@co.example", ASSIGN_TO = owner, DATE_ENTERED = entered ?? DateTime.Now };
            Assert.Equal(1, OrganizationService.AddNewOrganization(o));
            return o;
        }

        private static CONTACT NewContact(long owner, long? orgID, string finalStep = null, APPOINTMENT a = null, QUOTATION_ISSUES q = null)
        {
            CONTACT c = new CONTACT { SUR_NAME = Db.Unique("First"), NAME = "Last", ORGANIZATION_ID = orgID, ASSIGNED_USER_ID = owner, STATUS_ID = 1, STATUS_FINAL_STEP = finalStep, DATE_ENTERED = Day };
            // Passes the appointment and quotation-issue steps through and leaves the other three
            // step arguments null; a result of 1 means the contact was added.
            Assert.Equal(1, ContactService.AddNewContact(c, a, q, null, null, null));
            return c;
        }

        private static int Steps(long contactID)
        {
            // Adds up the contact's rows in appointment, quotation_issues and deposit_collections.
            // For example, a contact with an appointment and a quotation issue gives 1 + 1 + 0 =
            // 2.
            return Db.Scalar<int>("SELECT (SELECT COUNT(*) FROM appointment WHERE contact_id = @id) + (SELECT COUNT(*) FROM quotation_issues WHERE contact_id = @id) + (SELECT COUNT(*) FROM deposit_collections WHERE contact_id = @id)", new { id = contactID });
        }

        [Fact]
        public void CompanySearchFilters()
        {
            long owner = UserRoleServiceTests.NewUser().ID;
            ORGANIZATION o = NewCompany(owner, Day);
            // Eight characters from inside the unique name, upper-cased, so a match shows the name
            // filter is case-insensitive and matches inside the text rather than only at the
            // start.
            string part = o.ORGANIZATION_NAME.Substring(2, 8).ToUpper();
            Assert.True(o.ID > 0);
            Assert.Equal(o.ORGANIZATION_NAME, OrganizationService.GetOrganizationByID(o.ID).ORGANIZATION_NAME);
            Assert.Equal(owner, OrganizationService.GetOrganizationDetailByID(o.ID).ASSIGN_TO_ID);
            // Every filter is set at once, and only this company matches: a range starting at Day
            // includes it, and the phone and email filters take fragments of the stored values.
            Assert.Single(OrganizationService.GetCompanyByCondition(Day, Day.AddDays(1), owner, part, "0202", "CO.EXAMPLE"));
            // A range whose end equals the entry date returns nothing, so the end of the range is
            // exclusive.
            Assert.Empty(OrganizationService.GetCompanyByCondition(Day.AddDays(-1), Day, owner, null, null, null));
            // The name fits but owner 1 does not, which shows that the filters combine.
            Assert.Empty(OrganizationService.GetCompanyByCondition(null, null, 1, part, null, null));
            // An empty phone string counts as no filter, just as null does.
            Assert.Single(OrganizationService.GetCompanyByCondition(null, null, null, part, "", null));
            Assert.Contains(OrganizationService.GetCompanyByCondition(null, null, null, null, null, null), x => x.ID == o.ID);
        }

        [Fact]
        public void CompanyDeleteBlockedWhileAContactNamesIt()
        {
            long owner = UserRoleServiceTests.NewUser().ID;
            ORGANIZATION o = NewCompany(owner);
            CONTACT c = NewContact(owner, o.ID);
            // A result of 0 means the delete was refused while a contact still points at the
            // company; once that contact is gone the same call returns 1.
            Assert.Equal(0, OrganizationService.DeleteOrganization(o.ID));
            Assert.Equal(1, ContactService.DeleteContact(c.ID));
            Assert.Equal(1, OrganizationService.DeleteOrganization(o.ID));
        }

        [Fact]
        public void ContactSearchFilters()
        {
            long owner = UserRoleServiceTests.NewUser().ID;
            ORGANIZATION o = NewCompany(owner);
            CONTACT c = NewContact(owner, o.ID);
            // A slice from inside the first name, lower-cased, paired with "LAS" for the last
            // name, to test case-insensitive matching on both.
            string part = c.SUR_NAME.Substring(5, 8).ToLower();
            CONTACT_DETAIL d = ContactService.GetContactByCondition(Day, Day.AddDays(1), part, "LAS", o.ID, o.ORGANIZATION_NAME.ToLower(), null, "", owner).Single();
            Assert.Equal(c.ID, d.CONTACT_ID);
            Assert.Equal(o.ORGANIZATION_NAME, d.ORGANIZATION_NAME);
            Assert.Empty(ContactService.GetContactByCondition(Day.AddDays(-1), Day, part, null, null, null, null, null, null));
            Assert.Empty(ContactService.GetContactByCondition(null, null, part, null, null, null, null, null, 1));
            // The owner was made for this test and has one contact, so filtering on the owner
            // alone yields exactly one row.
            Assert.Single(ContactService.GetContactByCondition(null, null, null, null, null, null, null, null, owner));
        }

        [Fact]
        public void ContactStepsWrittenReplacedRemoved()
        {
            long owner = UserRoleServiceTests.NewUser().ID;
            // Final step "2" with an appointment and a pending quotation issue gives two step rows
            // and no company.
            CONTACT c = NewContact(owner, null, "2", new APPOINTMENT { APPOINTMENT1 = true }, new QUOTATION_ISSUES { QUOTATION_ISSUE = false, IS_PENDING = true });
            Assert.True(c.ID > 0);
            CONTACT_DETAIL d = ContactService.GetContactDetailByID(c.ID);
            Assert.True(d.APPOINTMENT);
            Assert.True(d.QUOTATION_ISSUE_IS_PENDING);
            Assert.Null(d.OrgID);
            Assert.Equal(2, Steps(c.ID));

            c.STATUS_FINAL_STEP = "31";
            // The update passes three steps. The count then becomes 3, not 2 + 3 = 5, so the old
            // step rows are replaced. The quotation issue given here has no IS_PENDING, and the
            // pending flag reads back null.
            Assert.Equal(1, ContactService.UpdateContact(c, new APPOINTMENT { APPOINTMENT1 = true }, new QUOTATION_ISSUES { QUOTATION_ISSUE = true }, new DEPOSIT_COLLECTIONS { DEPOSIT_COLLECTED = true, AMOUNT = 12.5 }, null, null));
            d = ContactService.GetContactDetailByID(c.ID);
            Assert.True(d.QUOTATION_ISSUE);
            Assert.Null(d.QUOTATION_ISSUE_IS_PENDING);
            Assert.Equal(12.5, d.DEPOSIT_COLLECTED_AMOUNT);
            Assert.Equal(3, Steps(c.ID));

            // With no final step and no step objects, the update removes every step row, so the
            // count drops to 0 and the detail fields read back null.
            c.STATUS_ID = 2;
            c.STATUS_FINAL_STEP = null;
            Assert.Equal(1, ContactService.UpdateContact(c, null, null, null, null, null));
            d = ContactService.GetContactDetailByID(c.ID);
            Assert.Null(d.APPOINTMENT);
            Assert.Null(d.DEPOSIT_COLLECTED);
            Assert.Equal(0, Steps(c.ID));

            // Adds a step again before deleting, so the delete is seen to remove the step rows
            // together with the contact.
            Assert.Equal(1, ContactService.UpdateContact(c, new APPOINTMENT { APPOINTMENT1 = false }, null, null, null, null));
            Assert.Equal(1, ContactService.DeleteContact(c.ID));
            Assert.Equal(0, Steps(c.ID));
            Assert.Null(ContactService.GetContactByID(c.ID));
        }

        [Fact]
        public void SalesPipelineFiltersByStepAndAnswer()
        {
            long owner = UserRoleServiceTests.NewUser().ID;
            // Three contacts have a final step and different appointment answers. The fourth has
            // no final step and must never show up in the pipeline.
            long yes1 = NewContact(owner, null, "1", new APPOINTMENT { APPOINTMENT1 = true }).ID;
            long no1 = NewContact(owner, null, "1", new APPOINTMENT { APPOINTMENT1 = false }).ID;
            long yes2 = NewContact(owner, null, "2", new APPOINTMENT { APPOINTMENT1 = true }, new QUOTATION_ISSUES { QUOTATION_ISSUE = true }).ID;
            NewContact(owner, null);
            // Sorts the IDs so the checks do not depend on the order in which the service returns
            // rows.
            Func<string, bool?, long[]> ids = (step, value) => ContactService.GetSalesPipeline(owner, step, value).Select(x => x.CONTACT_ID).OrderBy(x => x).ToArray();
            // With no step or answer filter, the pipeline lists every contact of the owner that
            // has a final step.
            Assert.Equal(new[] { yes1, no1, yes2 }, ids(null, null));
            Assert.Equal(new[] { yes1, no1 }, ids("1", null));
            Assert.Equal(new[] { yes1 }, ids("1", true));
            Assert.Equal(new[] { no1 }, ids(null, false));
            Assert.Equal(new[] { yes1, yes2 }, ids(null, true));
            Assert.Equal("2", ContactService.GetSalesPipeline(owner, "2", true).Single().STATUS_FINAL_STEP);
        }
    }
}
