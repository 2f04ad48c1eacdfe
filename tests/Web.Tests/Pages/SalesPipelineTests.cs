/*
 * Covers the sales pipeline search, its email link and the pipeline edit window. It uses
 * NewContact, Salesman and Steps from CompanyContactTests through a static import, plus a template
 * from the loyalty tests. Salesman sessions are interleaved to show that each user's grid and
 * rights stay separate.
 */
using Web.Tests.Http;
using Xunit;
using static Web.Tests.Pages.CompanyContactTests;

namespace Web.Tests.Pages
{
    public class SalesPipelineTests
    {
        [Fact]
        public void PipelineFilteredByAppointmentAndYesListsOnlyThoseContacts()
        {
            // NewUser returns a user name, so its id is looked up to act as the owner of all three
            // contacts.
            long owner = Db.Scalar<long>("SELECT id FROM users WHERE user_name = @name", new { name = SiteTests.NewUser("pw") });
            string yes = Db.Unique("yes"), no = Db.Unique("no"), quoted = Db.Unique("quo");
            NewContact(yes, owner: owner, step: "1", appointment: true, email: yes + "@mail.example");
            NewContact(no, owner: owner, step: "1", appointment: false);
            NewContact(quoted, owner: owner, step: "2", appointment: true, quotation: true);
            long template = LoyaltyEmailTemplateTests.NewTemplate(Db.Unique("tpl"), "Offer");
            WebSession sales = Salesman().Get("SalesPipeline/SalesPipeline.aspx");
            WebSession s = WebSession.SignIn().Get("SalesPipeline/SalesPipeline.aspx");
            Assert.DoesNotContain("No records to display.", s.Html);
            // Status 1, answer Yes and the owner filter together leave only the contact at step 1
            // with an appointment.
            s.Set("ddlStatus", "1").Set("Answer", "rbtnYes").Set("ddlAssignedTo", owner.ToString()).Click("btnSearch");
            Assert.Contains(yes + " Test", s.Html);
            Assert.Contains(">Appointment</span>", s.Html);
            Assert.DoesNotContain(no, s.Html);
            Assert.DoesNotContain(quoted, s.Html);
            // a salesman's grid, rebound meanwhile, keeps his own list
            Assert.DoesNotContain(yes, sales.Set("PageSizeComboBox", "20").Click("PageSizeComboBox").Html);

            s.Set("ddlEmailTemplate", template.ToString()).Click("lbtnEmail");
            Assert.Matches("parent\\.location='mailto:" + yes + "@mail\\.example\\?Subject=Offer(&|\\\\u0026)Body=Hello';", s.Html);

            s.Get(WebSession.Detailed("SalesPipeline/SalesPipeline.aspx")).ExpireSession().Click("btnSearch");
            Assert.EndsWith("/Account/Login.aspx", s.Url.AbsolutePath);
        }

        [Fact]
        public void EditSalesPipelineSavesTheNotesAndStepsThenClosesItsWindow()
        {
            long id = NewContact(Db.Unique("sur"), step: "1", appointment: true);
            WebSession s = WebSession.SignIn().Get("SalesPipeline/EditSalesPipeline.aspx?ContactID=" + id);
            // Setting hdntxtNextStep1Clicked to 1 moves the contact from step 1 to 2, which Steps
            // reports first.
            s.Set("txtNotes", "call back in May").Set("hdntxtNextStep1Clicked", "1").Set("QuotationIssue", "rbtnQuotationIssueno")
                .Set("ddlQINoReason", "1").Set("txtQIRejectedReason", "too dear").Click("btnSave");
            Assert.Contains("closeWin();", s.Html);
            Assert.Equal("2|t|f|||call back in May", Steps(id));
            // Answering No to the quotation issue stores the typed reason in a quotation_issues
            // row marked rejected.
            Assert.Equal("too dear", Db.Scalar<string>("SELECT rejected_reason FROM quotation_issues WHERE contact_id = @id AND is_rejected", new { id }));

            // a contact with only "Appointment: Yes" keeps its steps when just a note is saved
            long onlyAppointment = NewContact(Db.Unique("sur"), step: "1", appointment: true);
            s.Get("SalesPipeline/EditSalesPipeline.aspx?ContactID=" + onlyAppointment).Set("txtNotes", "a note").Click("btnSave");
            Assert.Equal("1|t||||a note", Steps(onlyAppointment));
            // A note-only save adds no quotation_issues row.
            Assert.Equal(0, Db.Scalar<int>("SELECT count(*) FROM quotation_issues WHERE contact_id = @onlyAppointment", new { onlyAppointment }));

            // a salesman neither opens nor saves another user's contact
            WebSession salesman = Salesman().Get("SalesPipeline/EditSalesPipeline.aspx?ContactID=" + id);
            Assert.Matches("id=\"[^\"]*divError\"[^>]*display:\\s*block", salesman.Html);
            Assert.Contains("Can not update salespipeline !", salesman.Set("txtNotes", "mine").Click("btnSave").Html);
            // The salesman's refused save leaves the first contact's steps and notes unchanged.
            Assert.Equal("2|t|f|||call back in May", Steps(id));

            // ContactID -1 matches no contact, so the error block is shown.
            s.Get("SalesPipeline/EditSalesPipeline.aspx?ContactID=-1");
            Assert.Matches("id=\"[^\"]*divError\"[^>]*display:\\s*block", s.Html);
        }
    }
}
