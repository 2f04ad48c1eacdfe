/*
 * End-to-end checks of the CRM web pages, driven through WebSession against a running site. Each
 * test signs in through the login form or makes its own users with Db, then asserts on the page
 * that comes back: its final URL path and its HTML text. The forgot-password test also reads the
 * outgoing mail log under the folder that Root finds. The assembly attribute runs every test in
 * the assembly one at a time, so rows that one test writes and the shared log file are never
 * changed by another test in the middle of a check.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using CRM.Encryption;
using Web.Tests.Http;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Web.Tests.Pages
{
    public class SiteTests
    {
        // A user of its own, with the given password, active flag and role.
        internal static string NewUser(string password, bool active = true, long roleID = 1, string email = null)
        {
            // The name is "u" plus the first 10 hex digits of a fresh GUID, so it is 11 characters
            // long and differs on every call; tests can then make as many users as they need
            // without colliding.
            string name = "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // The password is stored as RSAEncryption.PrivateEncryption returns it, and the tests
            // expect that sign-in with the plain password then works. is_admin is always false
            // here, so admin-only menu items never appear for these users.
            Db.Execute("INSERT INTO users (user_name, user_hash, name, sur_name, primary_email, active, is_admin, role_id) VALUES (@name, @hash, 'Test', 'User', @email, @active, false, @roleID)",
                new { name, hash = RSAEncryption.PrivateEncryption(password), email, active, roleID });
            return name;
        }

        /// <summary>
        /// Loads the login page first so the form fields exist, then fills them and posts with
        /// btnLogin; the returned session holds the page the site answered with.
        /// </summary>
        private static WebSession Login(string user, string password)
        {
            WebSession s = new WebSession().Get("Account/Login.aspx");
            return s.Set("txtUsername", user).Set("txtPassword", password).Click("btnLogin");
        }

        [Fact]
        public void SignInLandsOnHomeAndRefusesWrongPasswordInactiveUserAndInactiveRole()
        {
            // SignIn with no arguments uses the session's own default account; success is judged
            // by the redirect to /Home.aspx.
            WebSession s = WebSession.SignIn();
            Assert.EndsWith("/Home.aspx", s.Url.AbsolutePath);

            Assert.Contains("Username or Password is incorrect", Login("admin", "wrong").Html);
            Assert.Contains("Your account is not Active", Login(NewUser("pw1", active: false), "pw1").Html);
            // A role created inactive with a GUID-based name, so the insert never clashes with an
            // earlier run; RETURNING id gives its key for the new user.
            long role = Db.Scalar<long>("INSERT INTO role (role_name, active, is_manager) VALUES (@n, false, false) RETURNING id", new { n = "inactive" + Guid.NewGuid().ToString("N") });
            Assert.Contains("Your Role is not Active", Login(NewUser("pw2", roleID: role), "pw2").Html);
        }

        [Fact]
        public void ForgotPasswordMailsANewPasswordThatSignsIn()
        {
            string email = "forgot" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@crm.example";
            string user = NewUser("old", email: email);
            WebSession s = new WebSession().Get("Account/Login.aspx");
            // The user exists but the email is wrong, which is expected to give the "User is not
            // exist" message and no mail.
            Assert.Contains("User is not exist", s.Set("txtForgotUserName", user).Set("txtEmail", "other@crm.example").Click("btn_submit").Html);

            s.Set("txtForgotUserName", user).Set("txtEmail", email).Click("btn_submit");
            Assert.Contains("Successful", s.Html);
            // The mail text is read from run/smtp.log under the solution folder.
            string log = File.ReadAllText(Path.Combine(Root(), "run", "smtp.log"));
            // Reading starts at the last "Dear <user>" greeting, so earlier mails in the log are
            // skipped; the regex captures the word characters after "Your new password :". If the
            // greeting is missing, LastIndexOf gives -1 and Substring throws, failing the test.
            Match m = Regex.Match(log.Substring(log.LastIndexOf("Dear " + user)), "Your new password :(\\w+)");
            Assert.True(m.Success);
            // Signing in with the mailed password proves it replaced the old one.
            Assert.EndsWith("/Home.aspx", Login(user, m.Groups[1].Value).Url.AbsolutePath);
        }

        [Fact]
        public void MasterShowsTheMenuAndSignsOut()
        {
            WebSession s = WebSession.SignIn();
            foreach (string link in new[] { "Contact/Contacts.aspx", "Company/Companies.aspx", "Product/Products.aspx", "Quote/Quotes.aspx", "Invoice/Invoices.aspx", "Loyalty/Loyalty.aspx", "SalesPipeline/SalesPipeline.aspx", "EmailTemplate/EmailTemplates.aspx" })
                Assert.Contains(link, s.Html);
            Assert.Contains("Manage Users", s.Html);
            Assert.Contains("Manage Roles", s.Html);

            s.Click("lbtnSignOut");
            Assert.EndsWith("/Account/Login.aspx", s.Url.AbsolutePath);
            // A second request for Home.aspx after sign-out is sent back to the login page, so the
            // sign-out really ended the session.
            Assert.EndsWith("/Account/Login.aspx", s.Get("Home.aspx").Url.AbsolutePath);
        }

        [Fact]
        public void MasterShowsTheUserNameAsTextForAUserWithoutAdministratorFlag()
        {
            string name = NewUser("pw");
            // The rename adds "&" so the page must HTML-encode the name, and is_admin is set to
            // NULL rather than false so a missing flag is covered too.
            Db.Execute("UPDATE users SET user_name = @n, is_admin = NULL WHERE user_name = @name", new { n = name + "&co", name });
            WebSession s = WebSession.SignIn(name + "&co", "pw");
            Assert.EndsWith("/Home.aspx", s.Url.AbsolutePath);
            // Expected as "&amp;co" followed by "&nbsp", which shows the name was encoded before
            // it was written into the page.
            Assert.Contains(name + "&amp;co&nbsp", s.Html);
            Assert.DoesNotContain("Manage Users", s.Html);
            // A non-admin opening the roles page gets the login prompt text.
            Assert.Contains("Please login before continue", s.Get("Account/Roles.aspx").Html);
        }

        [Fact]
        public void AnonymousRequestIsSentToTheLogin()
        {
            WebSession s = new WebSession().Get("Contact/Contacts.aspx");
            Assert.EndsWith("/Account/Login.aspx", s.Url.AbsolutePath);
        }

        [Fact]
        public void PagesOpenAndAnUnknownPageShowsTheErrorPage()
        {
            WebSession s = WebSession.SignIn();
            Assert.Contains("Accounting", s.Get("Accounting/Accounting.aspx").Html);
            Assert.Contains("<h2>Report</h2>", s.Get("Report/Report.aspx").Html);
            // The unknown page is expected to end on /ErrorPage.aspx after any redirect.
            s.Get("NoSuchPage.aspx");
            Assert.EndsWith("/ErrorPage.aspx", s.Url.AbsolutePath);
            Assert.Contains("an error occurred", s.Html);
        }

        /// <summary>
        /// Walks up from the test's base directory until it finds the folder holding CRM.sln. If
        /// the base path ends with a separator, the first GetDirectoryName call only strips that
        /// separator. If no folder holds the file, GetDirectoryName gives null at the root and
        /// Path.Combine then throws ArgumentNullException.
        /// </summary>
        internal static string Root()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "CRM.sln")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }
}
