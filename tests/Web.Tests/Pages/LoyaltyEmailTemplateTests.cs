/*
 * Drives the loyalty programme and email template pages end to end. Rows are seeded straight into
 * the database, and a WebSession signs in, sets form fields by name and posts back by clicking
 * controls. Each test then checks the returned HTML, the current URL and the stored rows. Most
 * tests end by expiring the session and showing that a further postback lands on the login page
 * rather than running. NewTemplate is also called from the sales pipeline tests.
 */
using System;
using Web.Tests.Http;
using Xunit;

namespace Web.Tests.Pages
{
    public class LoyaltyEmailTemplateTests
    {
        /// <summary>
        /// Inserts a programme with 10 points, an exchange rate of 2, the admin user as owner and
        /// both dates set to now, and returns the new id through RETURNING.
        /// </summary>
        private static long NewLoyalty(string name)
        {
            return Db.Scalar<long>("INSERT INTO loyalty (name, description, points_to_award, exchange_rate, assign_to_id, date_created, date_modified) "
                + "VALUES (@name, 'test', 10, 2, (SELECT id FROM users WHERE user_name = 'admin'), @now, @now) RETURNING id", new { name, now = DateTime.Now });
        }

        internal static long NewTemplate(string name, string subject)
        {
            // Every seeded template gets the message Hello, and both the edit test here and the
            // sales pipeline mailto check expect that body.
            return Db.Scalar<long>("INSERT INTO email_template (template_name, subject, description, message) VALUES (@name, @subject, 'test', 'Hello') RETURNING id", new { name, subject });
        }

        [Fact]
        public void LoyaltySearchByNameListsOnlyThatProgramme()
        {
            // Two separate names let the search be shown to include one programme and exclude the
            // other.
            string name = Db.Unique("loy"), other = Db.Unique("loy");
            NewLoyalty(name);
            NewLoyalty(other);
            WebSession s = WebSession.SignIn().Get("Loyalty/Loyalty.aspx");
            // Emptying the created-to date leaves the search with no end date, so only the name
            // filters the grid.
            s.Set("txtLoyaltyName", name).Set("dpDateCreatedTo", "").Click("btnSearch");
            Assert.Contains(name, s.Html);
            Assert.DoesNotContain(other, s.Html);

            // Once the session is expired, the search postback is expected to end on the login
            // page.
            s.Get(WebSession.Detailed("Loyalty/Loyalty.aspx")).ExpireSession().Click("btnSearch");
            Assert.EndsWith("/Account/Login.aspx", s.Url.AbsolutePath);
        }

        // A new user's role (the seed's, a manager role) shows the owner combo: the chosen owner is kept.
        [Fact]
        public void NewLoyaltyIsSavedWithTheChosenOwner()
        {
            string name = Db.Unique("loy");
            long admin = Db.Scalar<long>("SELECT id FROM users WHERE user_name = 'admin'");
            WebSession s = WebSession.SignIn(SiteTests.NewUser("pw"), "pw").Get("Loyalty/NewLoyalty.aspx");
            s.Set("txtName", name).Set("rntxtPointToAward", "100").Set("rntxtExchangeRate", "0.5").Set("ddlAssignedTo", admin.ToString()).Click("btnTop_Save");
            Assert.Contains("ShowMessageAndRedirect('Add new loyalty successful !','Loyalty.aspx')", s.Html);
            // The query also matches on 100 points and a 0.5 rate, so the owner comes back only if
            // every typed field was saved.
            Assert.Equal(admin, Db.Scalar<long>("SELECT assign_to_id FROM loyalty WHERE name = @name AND points_to_award = 100 AND exchange_rate = 0.5", new { name }));

            s.Get(WebSession.Detailed("Loyalty/NewLoyalty.aspx")).ExpireSession().Set("txtName", name + "x").Click("btnTop_Save");
            Assert.EndsWith("/Account/Login.aspx", s.Url.AbsolutePath);
        }

        [Fact]
        public void EditLoyaltyFromTheGridSavesThenDeleteRemovesIt()
        {
            string name = Db.Unique("loy");
            long id = NewLoyalty(name);
            // a salesman may not open or save the administrator's programme
            WebSession sales = CompanyContactTests.Salesman().Get("Loyalty/EditLoyalty.aspx?id=" + id);
            // The salesman's edit page does not come back filled with this programme's name.
            Assert.NotEqual(name, sales.Value("txtName"));
            sales.Set("txtName", name + "x").Click("btnBottom_Save");
            Assert.Contains("ShowMessage('Can not update loyalty !')", sales.Html);
            WebSession s = WebSession.SignIn().Get("Loyalty/Loyalty.aspx");
            // Searching by the unique name narrows the grid to one row, so the first lbtnEdit
            // opens this programme.
            s.Set("txtLoyaltyName", name).Click("btnSearch").Click("lbtnEdit");
            Assert.EndsWith("/Loyalty/EditLoyalty.aspx", s.Url.AbsolutePath);
            Assert.Equal(name, s.Value("txtName"));
            s.Set("txtName", name + "b").Set("rntxtPointToAward", "7").Click("btnBottom_Save");
            Assert.Contains("ShowMessageAndRedirect('Update loyalty successful !','Loyalty.aspx')", s.Html);
            // Matching on the id and the new name together shows that both edits landed on the
            // same row.
            Assert.Equal(7, Db.Scalar<double>("SELECT points_to_award FROM loyalty WHERE id = @id AND name = @name", new { id, name = name + "b" }));

            s.Get("Loyalty/Loyalty.aspx").Set("txtLoyaltyName", name).Click("btnSearch").Click("lbtnDelete");
            Assert.Contains("Delete loyalty successful", s.Html);
            Assert.Equal(0L, Db.Scalar<long>("SELECT count(*) FROM loyalty WHERE id = @id", new { id }));

            // The deleted row is recreated under the same name so the edit page has a real id for
            // the expired-session check.
            s.Get(WebSession.Detailed("Loyalty/EditLoyalty.aspx?id=" + NewLoyalty(name))).ExpireSession().Click("btnBottom_Save");
            Assert.EndsWith("/Account/Login.aspx", s.Url.AbsolutePath);
        }

        [Fact]
        public void TemplateSearchBySubjectThenDelete()
        {
            string subject = Db.Unique("subj"), other = Db.Unique("subj");
            long id = NewTemplate(Db.Unique("tpl"), subject);
            NewTemplate(Db.Unique("tpl"), other);
            WebSession s = WebSession.SignIn().Get("EmailTemplate/EmailTemplates.aspx");
            s.Set("txtSubject", subject).Click("btnSearch");
            Assert.Contains(subject, s.Html);
            Assert.DoesNotContain(other, s.Html);
            // another user's visit leaves this search's grid as it is
            WebSession.SignIn().Get("EmailTemplate/EmailTemplates.aspx");
            // Changing the page size rebinds s's grid after the other sign-in. The other subject
            // staying absent shows the search filter still belongs to s.
            Assert.DoesNotContain(other, s.Set("PageSizeComboBox", "50").Click("PageSizeComboBox").Html);

            s.Click("lbtnDelete");
            Assert.Contains("ShowMessage('Delete email template successful !')", s.Html);
            // The subject is still in the search box value, so only the HTML from the grid table
            // onward is checked. If that class were missing, IndexOf would give -1 and Substring
            // would throw.
            Assert.DoesNotContain(subject, s.Html.Substring(s.Html.IndexOf("class=\"rg-table\"")));
            Assert.Equal(0L, Db.Scalar<long>("SELECT count(*) FROM email_template WHERE id = @id", new { id }));
        }

        [Fact]
        public void AddTemplateSavesItsFields()
        {
            string name = Db.Unique("tpl");
            WebSession s = WebSession.SignIn().Get("EmailTemplate/AddNewEmailTemplate.aspx");
            s.Set("txtTemplateName", name).Set("txtSubject", "Offer").Set("txtDescription", "d").Set("txtMessage", "Dear customer,\nan offer.").Click("btnTop_Save");
            Assert.Contains("ShowMessageAndRedirect('Create new email template successful !','EmailTemplates.aspx')", s.Html);
            // Line breaks in the posted message may be stored as CRLF, so they are normalised to
            // LF before comparing.
            Assert.Equal("Dear customer,\nan offer.", Db.Scalar<string>("SELECT message FROM email_template WHERE template_name = @name AND subject = 'Offer'", new { name }).Replace("\r\n", "\n"));
        }

        [Fact]
        public void EditTemplateSavesAndAnUnknownIdShowsTheErrorBlock()
        {
            string name = Db.Unique("tpl");
            long id = NewTemplate(name, "old");
            WebSession s = WebSession.SignIn().Get("EmailTemplate/EditEmailTemplate.aspx?id=" + id);
            Assert.Equal(name, s.Value("txtTemplateName"));
            s.Set("txtSubject", "new").Click("btnBottom_Save");
            Assert.Contains("ShowMessageAndRedirect('Update email template successful !','EmailTemplates.aspx')", s.Html);
            // The untouched multi-line message posts back unchanged.
            Assert.Equal("new|Hello", Db.Scalar<string>("SELECT subject || '|' || message FROM email_template WHERE id = @id", new { id }));

            // An id of -1 matches no template, so the page is expected to show its error block
            // instead of the form.
            s.Get("EmailTemplate/EditEmailTemplate.aspx?id=-1");
            Assert.Matches("id=\"[^\"]*divError\"[^>]*display:\\s*block", s.Html);
        }
    }
}
