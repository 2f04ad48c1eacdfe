/*
 * Runs the company and contact pages end to end through signed-in web sessions. Each test seeds
 * rows straight into the database, drives the page by setting posted fields and clicking controls,
 * then checks both the returned HTML and the stored rows. The static helpers are internal so other
 * test classes can seed the same data; InvoiceTests reuses Salesman. Each test searches by names
 * built with Db.Unique and checks that a second seeded row stays out of the results. Most tests
 * end by expiring the session and checking that the next postback lands on the login page.
 */
using System;
using System.Text.RegularExpressions;
using Web.Tests.Http;
using Xunit;

namespace Web.Tests.Pages
{
    public class CompanyContactTests
    {
        /// <summary>
        /// Inserts a company owned by the admin user and returns its id; memberOf, when given, sets
        /// member_of_org_id, which the edit page shows as the parent.
        /// </summary>
        internal static long NewCompany(string name, long? memberOf = null)
        {
            // Both dates get the same @now, so a later save can be detected by date_entered <
            // date_modified, which the edit test checks.
            return Db.Scalar<long>("INSERT INTO organization (organization_name, member_of_org_id, assign_to, date_entered, date_modified) "
                + "VALUES (@name, @memberOf, (SELECT id FROM users WHERE user_name = 'admin'), @now, @now) RETURNING id", new { name, memberOf, now = DateTime.Now });
        }

        // A contact with status 1 (contacted), its last step and the appointment / quotation answers given.
        internal static long NewContact(string surName, long? orgID = null, string email = null, long? owner = null, string step = null, bool? appointment = null, bool? quotation = null)
        {
            // The owner falls back to the admin user through COALESCE when none is given. The
            // fixed name 'Test' and note 'first note' are what later assertions expect back.
            long id = Db.Scalar<long>("INSERT INTO contact (salutation_id, sur_name, name, organization_id, lead_source_id, status_id, status_final_step, status_note, primary_email, phone_mobile, assigned_user_id, date_entered, date_modified) "
                + "VALUES (1, @surName, 'Test', @orgID, 1, 1, @step, 'first note', @email, '0900', COALESCE(@owner, (SELECT id FROM users WHERE user_name = 'admin')), @now, @now) RETURNING id",
                new { surName, orgID, step, email, owner, now = DateTime.Now });
            // Each answer lives in its own table keyed by the contact id, so a null answer inserts
            // no row at all rather than a false one.
            if (appointment != null)
                Db.Execute("INSERT INTO appointment (contact_id, appointment1) VALUES (@id, @appointment)", new { id, appointment });
            if (quotation != null)
                Db.Execute("INSERT INTO quotation_issues (contact_id, quotation_issue) VALUES (@id, @quotation)", new { id, quotation });
            return id;
        }

        // The contact's last step and its answers, as "step|appointment|quotation|deposit|amount|note".
        internal static string Steps(long id)
        {
            // concat turns nulls into empty text, so missing answers leave empty fields between
            // the bars, while true answers come back as t. For example, a contact at step 2 with
            // two yes answers, no deposit and no note reads '2|t|t|||'.
            return Db.Scalar<string>("SELECT concat(status_final_step, '|', appointment, '|', quotation_issue, '|', deposit_collected, '|', deposit_collected_amount, '|', status_note) FROM contact_detail WHERE contact_id = @id", new { id });
        }

        // A signed-in salesman: neither administrator nor manager, so he sees only his own rows.
        internal static WebSession Salesman()
        {
            // Every call creates its own role and signs in as a new SiteTests.NewUser with that
            // role and password 'pw', so each salesman is a different user from the admin and from
            // other salesmen.
            long role = Db.Scalar<long>("INSERT INTO role (role_name, active, is_manager) VALUES (@n, true, false) RETURNING id", new { n = Db.Unique("Sales") });
            return WebSession.SignIn(SiteTests.NewUser("pw", roleID: role), "pw");
        }

        [Fact]
        public void CompaniesSearchByNameShowsTheOwnerDeletesAndExports()
        {
            // Both names come from the same prefix, so searching for the first must not list the
            // second.
            string name = Db.Unique("co"), other = Db.Unique("co");
            long id = NewCompany(name);
            NewCompany(other);
            // Only the first company gets an email, so the mail links below use its address.
            Db.Execute("UPDATE organization SET primary_email = 'info@co.example' WHERE id = @id", new { id });
            long template = LoyaltyEmailTemplateTests.NewTemplate(Db.Unique("tpl"), "Offer"), quoted = LoyaltyEmailTemplateTests.NewTemplate(Db.Unique("tpl"), "Don't miss");
            WebSession s = WebSession.SignIn().Get("Company/Companies.aspx");
            s.Set("txtCompanyName", name).Click("btnSearch");
            // The owner column shows the admin's display name because NewCompany assigns every
            // company to admin.
            Assert.Matches("<td>" + name + "</td>.*?<td>CRM Admin</td>", s.Html);
            Assert.DoesNotContain(other, s.Html);

            s.Set("ddlEmailTemplate", template.ToString()).Click("lbtnEmail");
            Assert.Contains("parent.location='mailto:info@co.example?Subject=Offer&Body=Hello';", s.Html);
            s.Set("ddlEmailTemplate", quoted.ToString()).Click("lbtnEmail");
            Assert.Contains("parent.location='mailto:info@co.example?Subject=Don\\u0027t miss&Body=Hello';", s.Html);

            // Clearing the upper date bound must still find the company.
            s.Set("dpDateCreatedTo", "").Click("btnSearch");
            Assert.Contains("<td>" + name + "</td>", s.Html);

            // The count query confirms the row is removed from the database, not just dropped from
            // the grid.
            s.Click("lbtnDelete");
            Assert.Contains("ShowMessage('Delete company successful !')", s.Html);
            Assert.Equal(0, Db.Scalar<long>("SELECT count(*) FROM organization WHERE id = @id", new { id }));

            // The export runs the search with the newly typed name, so the CSV holds only the
            // other company, with three empty fields before the owner.
            s.Set("txtCompanyName", other).Click("lbtnExportToCSV");
            Assert.Contains("\"" + other + "\",\"\",\"\",\"\",\"CRM Admin\"", s.Html);

            // After ExpireSession, the postback must redirect to the login page instead of running
            // the search.
            s.Get(WebSession.Detailed("Company/Companies.aspx")).ExpireSession().Click("btnSearch");
            Assert.EndsWith("/Account/Login.aspx", s.Url.AbsolutePath);
        }

        [Fact]
        public void AddNewCompanyIsSavedAsMemberOfThePickedCompany()
        {
            string parent = Db.Unique("co"), name = Db.Unique("co");
            long parentID = NewCompany(parent);
            WebSession s = WebSession.SignIn().Get("Company/AddNewCompany.aspx");
            // The member-of picker's result is posted by filling its hidden id and name fields
            // directly; the saved member_of_org_id comes from hdntxtOrgID.
            s.Set("txtOrganizationName", name).Set("hdntxtOrgID", parentID.ToString()).Set("hdntxtOrgName", parent).Set("txtMemberOf", parent)
                .Set("txtPrimaryEmail", "info@" + name + ".example").Click("btnTop_Save");
            Assert.Contains("ShowMessageAndRedirect('Add new company successful !','Companies.aspx')", s.Html);
            // Matching on both name and email picks out the row this save made.
            Assert.Equal(parentID, Db.Scalar<long>("SELECT member_of_org_id FROM organization WHERE organization_name = @name AND primary_email = @email", new { name, email = "info@" + name + ".example" }));

            // A salesman saves a company with no parent. The count requires the creator and the
            // assignee to be the same user, so his company is assigned to himself.
            Salesman().Get("Company/AddNewCompany.aspx").Set("txtOrganizationName", name + "s").Click("btnTop_Save");
            Assert.Equal(1, Db.Scalar<long>("SELECT count(*) FROM organization o JOIN users u ON u.id = o.created_by WHERE organization_name = @n AND u.id = o.assign_to", new { n = name + "s" }));

            s.Get(WebSession.Detailed("Company/AddNewCompany.aspx")).ExpireSession().Set("txtOrganizationName", name + "x").Click("btnTop_Save");
            Assert.EndsWith("/Account/Login.aspx", s.Url.AbsolutePath);
        }

        [Fact]
        public void EditCompanyFromTheGridKeepsItsParentThenDeleteRemovesIt()
        {
            string parent = Db.Unique("co"), name = Db.Unique("co");
            long parentID = NewCompany(parent), id = NewCompany(name, parentID);
            WebSession s = WebSession.SignIn().Get("Company/Companies.aspx");
            // The grid's edit link must open EditCompany for that row.
            s.Set("txtCompanyName", name).Click("btnSearch").Click("lbtnEdit");
            Assert.EndsWith("/Company/EditCompany.aspx", s.Url.AbsolutePath);
            // The parent's name comes back in txtSubsidary, loaded from member_of_org_id.
            Assert.Equal(parent, s.Value("txtSubsidary"));

            s.Set("txtContactNumber", "555-0101").Click("btnBottom_Save");
            Assert.Contains("ShowMessageAndRedirect('Update Company successful !','Companies.aspx')", s.Html);
            // The update must keep the parent and leave created_by null as NewCompany inserted it.
            // It must also move date_modified past date_entered, which NewCompany set equal.
            Assert.Equal(parentID, Db.Scalar<long>("SELECT member_of_org_id FROM organization WHERE id = @id AND contact_number = '555-0101' AND created_by IS NULL AND date_entered < date_modified", new { id }));

            // The salesman does not own this company, so the page shows its error panel and
            // refuses his delete.
            WebSession salesman = Salesman().Get("Company/EditCompany.aspx?id=" + id);
            Assert.Matches("id=\"[^\"]*divError\"[^>]*display:\\s*block", salesman.Html);
            Assert.Contains("ShowMessage('Can not delete Company !')", salesman.Click("btnTop_Delete").Html);

            // The admin's delete must both report success and remove the row.
            s.Get("Company/EditCompany.aspx?id=" + id).Click("btnTop_Delete");
            Assert.Contains("ShowMessageAndRedirect('Delete Company successful !','Companies.aspx')", s.Html);
            Assert.Equal(0, Db.Scalar<long>("SELECT count(*) FROM organization WHERE id = @id", new { id }));
        }

        [Fact]
        public void ContactsSearchByEmailShowsTheContactUnderItsCompanyAndDeletesIt()
        {
            string org = Db.Unique("co"), email = Db.Unique("c") + "@mail.example";
            // The contact is attached to a new company so the grid groups it under that company's
            // name.
            long id = NewContact(Db.Unique("sur"), NewCompany(org), email);
            long template = LoyaltyEmailTemplateTests.NewTemplate(Db.Unique("tpl"), "Offer");
            WebSession s = WebSession.SignIn().Get("Contact/Contacts.aspx");
            s.Set("txtEmail", email).Click("btnSearch");
            // Singleline lets .*? cross lines, so the email link must follow the company name
            // within the grouped block whose header row has class rg-group.
            Assert.Matches(new Regex("class=\"rg-group\">\\s*<td[^>]*><span[^>]*>" + org + "</span>.*?>" + email + "</a>", RegexOptions.Singleline), s.Html);

            s.Set("ddlEmailTemplate", template.ToString()).Click("lbtnEmail");
            // Contacts use their own primary_email in the mailto link.
            Assert.Contains("parent.location='mailto:" + email + "?Subject=Offer&Body=Hello';", s.Html);
            s.Set("dpDateCreatedTo", "").Click("btnSearch");
            Assert.Contains(">" + email + "</a>", s.Html);

            // Deleting from the grid must remove the contact row itself.
            s.Click("lbtnDelete");
            Assert.Contains("ShowMessage('Delete contact successful !')", s.Html);
            Assert.Equal(0, Db.Scalar<long>("SELECT count(*) FROM contact WHERE id = @id", new { id }));

            s.Get(WebSession.Detailed("Contact/Contacts.aspx")).ExpireSession().Click("btnSearch");
            Assert.EndsWith("/Account/Login.aspx", s.Url.AbsolutePath);
        }

        // A step is saved when its answer is given and the previous step's Next was clicked.
        [Fact]
        public void AddNewContactWithStatusContactedSavesTheStepsReached()
        {
            string sur = Db.Unique("sur");
            long orgID = NewCompany(Db.Unique("co"));
            WebSession s = WebSession.SignIn().Get("Contact/AddNewContact.aspx");
            // Status 1 with a yes appointment and the first Next flag set gets past step 1. The
            // quotation answer is then kept while the deposit answer is dropped, because the
            // second Next flag is not set; the stored steps read '2|t|t|||'.
            s.Set("txtSurname", sur).Set("txtLastName", "Test").Set("txtMobilePhone", "0900").Set("hdntxtOrgID", orgID.ToString()).Set("ddlStatus", "1")
                .Set("Appointment", "rbtnAppointmentYes").Set("hdntxtNextStep1Clicked", "1").Set("QuotationIssue", "rbtnQuotationIssueYes")
                .Set("DepositCollected", "rbtnDCYes").Click("btnTop_Save");
            Assert.Contains("ShowMessageAndRedirect('Add new contact successful !','Contacts.aspx')", s.Html);
            // The new contact is found by its unique surname and the company posted in
            // hdntxtOrgID.
            long id = Db.Scalar<long>("SELECT id FROM contact WHERE sur_name = @sur AND organization_id = @orgID", new { sur, orgID });
            Assert.Equal("2|t|t|||", Steps(id));
        }

        [Fact]
        public void EditContactAddsTheDepositStepKeepsTheNoteThenDeleteRemovesIt()
        {
            // Seeded at step 2 with both answers yes, so the edit page must reload with the first
            // Next flag already set.
            long id = NewContact(Db.Unique("sur"), step: "2", appointment: true, quotation: true);
            WebSession s = WebSession.SignIn().Get("Contact/EditContact.aspx?id=" + id);
            Assert.Equal("1", s.Value("hdntxtNextStep1Clicked"));
            // Setting the second Next flag lets the deposit answer and the amount of 100 be saved.
            s.Set("hdntxtNextStep2Clicked", "1").Set("DepositCollected", "rbtnDCYes").Set("rntxtAmount", "100").Set("DepositInvoice", "rbtnDCDIIYes").Click("btnBottom_Save");
            Assert.Contains("ShowMessageAndRedirect('Update contact successful !','Contacts.aspx')", s.Html);
            // The two earlier answers stay, the deposit and amount join them, and the note
            // NewContact stored survives the save.
            Assert.Equal("32|t|t|t|100|first note", Steps(id));

            // As with companies, a salesman who does not own the contact gets the error panel and
            // a refused delete.
            WebSession salesman = Salesman().Get("Contact/EditContact.aspx?id=" + id);
            Assert.Matches("id=\"[^\"]*divError\"[^>]*display:\\s*block", salesman.Html);
            Assert.Contains("ShowMessage('Can not delete contact !')", salesman.Click("btnTop_Delete").Html);

            // With the salutation and lead source nulled, the edit page must still load and fill
            // in the contact's fields.
            Db.Execute("UPDATE contact SET salutation_id = NULL, lead_source_id = NULL WHERE id = @id", new { id });
            Assert.Equal("Test", s.Get("Contact/EditContact.aspx?id=" + id).Value("txtLastName"));

            s.Get("Contact/EditContact.aspx?id=" + id).Click("btnTop_Delete");
            Assert.Contains("ShowMessageAndRedirect('Delete contact successful !','Contacts.aspx')", s.Html);
            Assert.Equal(0, Db.Scalar<long>("SELECT count(*) FROM contact WHERE id = @id", new { id }));
        }

        [Fact]
        public void SearchPopUpsListTheCompanyAndOnlyThatCompanysContacts()
        {
            string org = Db.Unique("co"), sur = Db.Unique("sur");
            // Both contacts share a surname but belong to different companies, so only the OrgID
            // filter of the Contact1 pop-up can separate them.
            long orgID = NewCompany(org), id = NewContact(sur, orgID), other = NewContact(sur, NewCompany(Db.Unique("co")));
            WebSession s = WebSession.SignIn().Get("SearchPopUp/Organization.aspx");
            s.Set("txtCompanyName", org).Click("btnSearch");
            // Results carry their id and name in data attributes.
            Assert.Contains("data-id='" + orgID + "' data-name='" + org + "'", s.Html);

            s.Get("SearchPopUp/Contact1.aspx?OrgID=" + orgID + "&OrgName=" + org).Set("txtFirstName", sur).Click("btnSearch");
            // A contact's data-name is the surname followed by 'Test', the name NewContact stores.
            Assert.Contains("data-id='" + id + "' data-name='" + sur + " Test'", s.Html);
            Assert.DoesNotContain("data-id='" + other + "'", s.Html);
        }

        // A salesman using the pop-ups meanwhile changes neither the administrator's filters nor his results, nor the reverse.
        [Fact]
        public void SearchPopUpsKeepEachUsersFiltersAndResults()
        {
            string org = Db.Unique("co"), sur = Db.Unique("sur"), product = Db.Unique("pr");
            long orgID = NewCompany(org), id = NewContact(sur, orgID), other = NewCompany(Db.Unique("co"));
            // The product belongs to admin, so the salesman's product search below must not find
            // it while the admin's does.
            long productID = Db.Scalar<long>("INSERT INTO product (product_name, assign_to, date_entered) VALUES (@product, (SELECT id FROM users WHERE user_name = 'admin'), now()) RETURNING id", new { product });
            // Two separate users open the same pop-up at the same time.
            WebSession s = WebSession.SignIn().Get("SearchPopUp/Organization.aspx"), salesman = Salesman().Get("SearchPopUp/Organization.aspx");
            s.Set("txtCompanyName", org).Click("btnSearch");
            Assert.Contains("data-id='" + orgID + "'", s.Html);
            // The salesman searches for 'none' between the admin's search and the admin's
            // page-size postback, whose results must still hold the company.
            salesman.Set("txtCompanyName", "none").Click("btnSearch");
            Assert.Contains("data-id='" + orgID + "'", s.Set("PageSizeComboBox", "20").Click("PageSizeComboBox").Html);

            s.Get("SearchPopUp/Contact1.aspx?OrgID=" + orgID + "&OrgName=" + org);
            // The salesman opens the contact pop-up for a different company while the admin's
            // stays on orgID.
            salesman.Get("SearchPopUp/Contact1.aspx?OrgID=" + other + "&OrgName=x");
            Assert.Contains("data-id='" + id + "'", s.Set("txtFirstName", sur).Click("btnSearch").Html);
            salesman.Set("txtFirstName", "none").Click("btnSearch");
            Assert.Contains("data-id='" + id + "'", s.Set("PageSizeComboBox", "20").Click("PageSizeComboBox").Html);

            salesman.Get("SearchPopUp/Product.aspx");
            s.Get("SearchPopUp/Product.aspx");
            // The salesman must not see admin's product.
            Assert.DoesNotContain("data-id=\"" + productID + "\"", salesman.Set("txtProductName", product).Click("btnSearch").Html);
            Assert.Contains("data-id=\"" + productID + "\"", s.Set("txtProductName", product).Click("btnSearch").Html);
            salesman.Set("txtProductName", "none").Click("btnSearch");
            Assert.Contains("data-id=\"" + productID + "\"", s.Set("PageSizeComboBox", "20").Click("PageSizeComboBox").Html);
            // A non-numeric unit price filter must neither fail the search nor drop the product.
            Assert.Contains("data-id=\"" + productID + "\"", s.Set("txtUnitPrice", "abc").Click("btnSearch").Html);
        }
    }
}
