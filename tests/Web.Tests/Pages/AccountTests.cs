/*
 * Drives the account and role pages through WebSession against the running site, then checks the
 * outcome both in the returned HTML and in the database through Db. Rows get unique names from
 * SiteTests.NewUser, NewRole, Db.Unique or a GUID prefix, so tests do not depend on one another's
 * data. Several tests open a second signed-in session or tab on another row between a page load
 * and a post. This shows a page saves the row it displayed rather than whatever the shared server
 * session opened last. Uploaded pictures are deleted from the site folder after being checked.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using CRM.DataAccess.Entities;
using Web.Tests.Http;
using Xunit;

namespace Web.Tests.Pages
{
    public class AccountTests
    {
        /// <summary>
        /// Prefix of the first grid row's controls; joined with a column control ID, it gives an
        /// exact posted name.
        /// </summary>
        private const string Row = "ctl00$Con1$RadGrid1$ctl01$";
        /// <summary>
        /// Bytes posted as the uploaded picture me.png.
        /// </summary>
        private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");

        private static long UserID(string name)
        {
            return Db.Scalar<long>("SELECT id FROM users WHERE user_name = @name", new { name });
        }

        private static long NewRole(string name, bool active)
        {
            // RETURNING id hands back the new role's key; roles made here are never managers.
            return Db.Scalar<long>("INSERT INTO role (role_name, active, is_manager) VALUES (@name, @active, false) RETURNING id", new { name, active });
        }

        // An administrator of its own, whose id is not the seed's administrator's.
        private static string Admin()
        {
            // The user is made with password pw and then raised to administrator, so its id
            // differs from the seed administrator's.
            string name = SiteTests.NewUser("pw");
            Db.Execute("UPDATE users SET is_admin = true WHERE user_name = @name", new { name });
            return name;
        }

        private static string Message(WebSession s)
        {
            // Takes the first quoted argument of the first ShowMessage or ShowMessageAndRedirect
            // call, or "" when there is none; group 1 is only the optional suffix.
            return Regex.Match(s.Html, @"ShowMessage(AndRedirect)?\('([^']*)'").Groups[2].Value;
        }

        private static void DeletePicture(string image)
        {
            // Only pictures under ProductImages are removed, so shared images such as the default
            // avatar stay; Substring(2) drops the leading ~/ before joining to src.
            if (image != null && image.StartsWith("~/ProductImages/"))
                File.Delete(Path.Combine(SiteTests.Root(), "src", image.Substring(2)));
        }

        [Fact]
        public void UsersSearchesByNameTogglesActiveAndDeletesARowWithoutRole()
        {
            // The user starts inactive and has an address for the mailto check below.
            string name = SiteTests.NewUser("pw", active: false, email: "u@crm.example");
            // With no role, the row is the case the delete must still handle.
            Db.Execute("UPDATE users SET role_id = NULL WHERE user_name = @name", new { name });
            long template = LoyaltyEmailTemplateTests.NewTemplate(Db.Unique("tpl"), "Offer"), quoted = LoyaltyEmailTemplateTests.NewTemplate(Db.Unique("tpl"), "Today's offer");
            WebSession s = WebSession.SignIn().Get("Account/Users.aspx");
            s.Set("txtUserName", name).Click("btnSearch");
            // The grid shows the user id in its own cell, and exactly one row is expected.
            Assert.Contains(">" + UserID(name) + "</td>", s.Html);
            Assert.Contains("1 items in 1 pages", s.Html);

            s.Set("ddlEmailTemplate", template.ToString()).Click("lbtnEmail");
            Assert.Contains("parent.location='mailto:u@crm.example?Subject=Offer&Body=Hello';", s.Html);
            s.Set("ddlEmailTemplate", quoted.ToString()).Click("lbtnEmail");
            Assert.Contains("parent.location='mailto:u@crm.example?Subject=Today\\u0027s offer&Body=Hello';", s.Html);

            // Ticks the box by its full row name and posts back from it, turning the inactive user
            // active.
            s.Set(Row + "chbActive", "on").Click(Row + "chbActive");
            Assert.True(Db.Scalar<bool>("SELECT active FROM users WHERE user_name = @name", new { name }));

            // With one row shown, the first lbtnDelete belongs to this user.
            s.Click("ctl01$lbtnDelete");
            Assert.Equal("Delete user successful !", Message(s));
            Assert.Equal(0, Db.Scalar<int>("SELECT COUNT(*) FROM users WHERE user_name = @name", new { name }));
            // Deleting the user leaves the shared default avatar file in place.
            Assert.True(File.Exists(Path.Combine(SiteTests.Root(), "src", "UserImages", "noavatar.png")));
        }

        [Fact]
        public void UsersCsvHoldsTheShownRowsWithoutTools()
        {
            string prefix = "csv" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Both users get role 1, which the CSV line below expects to read as Administrator.
            foreach (string n in new[] { prefix + "a", prefix + "b" })
                Db.Execute("INSERT INTO users (user_name, name, primary_email, active, is_admin, role_id) VALUES (@n, 'Csv', @mail, true, false, 1)", new { n, mail = n + "@crm.example" });
            WebSession s = WebSession.SignIn().Get("Account/Users.aspx");
            s.Set("txtUserName", prefix).Click("btnSearch");
            // Another session searches for something else in between, so the export must use this
            // session's own search.
            WebSession.SignIn().Get("Account/Users.aspx").Set("txtUserName", "admin").Click("btnSearch");
            s.Click("lbtnExportToCSV");

            // The export replaces the page with CSV text: a header plus one line per user found,
            // split on CRLF.
            string[] lines = s.Html.Trim().Split(new[] { "\r\n" }, StringSplitOptions.None);
            Assert.Equal(3, lines.Length);
            Assert.DoesNotContain("Tools", lines[0]);
            Assert.Contains("\"" + prefix + "a\",\"" + prefix + "a@crm.example\",\"Administrator\"", lines[1]);
            Assert.Contains("\"" + prefix + "b\"", lines[2]);
            Assert.DoesNotContain("Edit", s.Html);

            // the next list still offers the roles in its rows
            Assert.Matches("ddlRoleName[^>]*>\\s*<option value=\"-1\">", s.Get("Account/Users.aspx").Html);
        }

        [Fact]
        public void UsersSendsAnExpiredSessionToTheLoginWithoutAChange()
        {
            string name = SiteTests.NewUser("pw");
            WebSession s = WebSession.SignIn().Get("Account/Users.aspx").Set("txtUserName", name).Click("btnSearch");
            // Expires the server session and clears the still-active user's box in one postback;
            // the page must go to login without saving, so the user stays active.
            s.ExpireSession().Set(Row + "chbActive", null).Click(Row + "chbActive");
            Assert.EndsWith("/Account/Login.aspx", s.Url.AbsolutePath);
            Assert.True(Db.Scalar<bool>("SELECT active FROM users WHERE user_name = @name", new { name }));
        }

        [Fact]
        public void RegisterAddsAUserWithPictureAndRefusesATakenName()
        {
            string name = "reg" + Guid.NewGuid().ToString("N").Substring(0, 8), admin = Admin();
            WebSession s = WebSession.SignIn(admin, "pw").Get("Account/Register.aspx");
            // ddlRole 1 and a cleared chbIsActive should store an inactive user with role 1, as
            // the query below checks.
            s.Set("txtUsername", name).Set("txtPrimaryMail", name + "@crm.example").Set("txtLastName", "Reg")
                .Set("txtPassword", "Reg@1").Set("txtConfirmPassword", "Reg@1").Set("ddlRole", "1").Set("chbIsActive", null)
                .SetFile("AsyncUpload1", "me.png", Png).Click("btnTop_Save");
            Assert.Equal("Add new user successful !", Message(s));
            // Creator and last modifier must both be the signed-in administrator's id.
            string image = Db.Scalar<string>("SELECT image FROM users WHERE user_name = @name AND role_id = 1 AND active = false AND created_by = @id AND modified_user_id = @id", new { name, id = UserID(admin) });
            Assert.True(File.Exists(Path.Combine(SiteTests.Root(), "src", image.Substring(2))));
            DeletePicture(image);

            // The same name through the bottom save button must be refused, leaving one row.
            s.Get("Account/Register.aspx").Set("txtUsername", name).Set("txtLastName", "Again")
                .Set("txtPassword", "x").Set("txtConfirmPassword", "x").Click("btnBottom_Save");
            Assert.Equal("Username already exists !", Message(s));
            Assert.Equal(1, Db.Scalar<int>("SELECT COUNT(*) FROM users WHERE user_name = @name", new { name }));
        }

        [Fact]
        public void EditUserChangesMailAndPictureAndDeletes()
        {
            string name = SiteTests.NewUser("pw");
            string page = "Account/EditUser.aspx?id=" + UserID(name), admin = Admin();
            WebSession s = WebSession.SignIn(admin, "pw").Get(page);
            // Deleting the image and then saving stores the default avatar path.
            s.Click("lbtnDeleteImage").Click("btnTop_Save");
            Assert.Equal("Update user successful !", Message(s));
            Assert.Equal("~/UserImages/noavatar.png", Db.Scalar<string>("SELECT image FROM users WHERE user_name = @name", new { name }));
            // An update must leave the creation fields and password date unset while setting the
            // modified date and the editing administrator.
            Assert.Equal(1, Db.Scalar<int>("SELECT COUNT(*) FROM users WHERE user_name = @name AND created_by IS NULL AND date_entered IS NULL AND pwd_last_changed IS NULL AND date_modified IS NOT NULL AND modified_user_id = @id", new { name, id = UserID(admin) }));

            // Two saves from fresh page loads: the second, which sets only the title, must keep
            // the mail and picture from the first.
            s.Get(page).Set("txtPrimaryMail", name + "@crm.example").SetFile("AsyncUpload1", "me.png", Png).Click("btnTop_Save");
            s.Get(page).Set("txtTitle", "Boss").Click("btnBottom_Save");
            USER user = Db.Query<USER>("SELECT * FROM users WHERE user_name = @name", new { name })[0];
            Assert.Equal(name + "@crm.example", user.PRIMARY_EMAIL);
            Assert.StartsWith("~/ProductImages/", user.IMAGE);
            Assert.Equal("Boss", user.TITLE);
            DeletePicture(user.IMAGE);

            s.Get(page).Click("btnTop_Delete");
            Assert.Equal("Delete user successful !", Message(s));
            Assert.Equal(0, Db.Scalar<int>("SELECT COUNT(*) FROM users WHERE user_name = @name", new { name }));
        }

        [Fact]
        public void EditUserSavesTheUserOfItsOwnPage()
        {
            string x = SiteTests.NewUser("pw"), y = SiteTests.NewUser("pw");
            Db.Execute("UPDATE users SET image = '~/UserImages/y.png' WHERE user_name = @y", new { y });
            WebSession a = WebSession.SignIn().Get("Account/EditUser.aspx?id=" + UserID(x));
            WebSession b = WebSession.SignIn().Get("Account/EditUser.aspx?id=" + UserID(y));
            // Both sessions are signed in as the seed administrator; b saves y's page after a
            // cleared x's image, and y must keep its image and empty title.
            a.Click("lbtnDeleteImage");
            b.Click("btnTop_Save");
            // a's later save must still reach x, the user its own page showed.
            a.Set("txtTitle", "Boss").Click("btnTop_Save");
            Assert.Equal(1, Db.Scalar<int>("SELECT COUNT(*) FROM users WHERE user_name = @y AND COALESCE(title, '') = '' AND image = '~/UserImages/y.png'", new { y }));
            Assert.Equal("Boss", Db.Scalar<string>("SELECT title FROM users WHERE user_name = @x", new { x }));
        }

        private static WebSession NewPassword(WebSession s, string password)
        {
            return s.Set("txtPassword", password).Set("txtConfirmPassword", password).Click("btnSave");
        }

        [Fact]
        public void ChangePasswordChangesOnlyItsPageUserForAnAdministratorOrManager()
        {
            string a = SiteTests.NewUser("old"), b = SiteTests.NewUser("old");
            WebSession s = WebSession.SignIn().Get("Account/ChangePassword.aspx?UserID=" + UserID(a));
            WebSession other = WebSession.SignIn().Get("Account/ChangePassword.aspx?UserID=" + UserID(b));
            // Only the administrator's change may stick. A user of a new role who is not an
            // administrator tries Plain@1 on a, and other posts b's page after its session
            // expired.
            NewPassword(s, "New@123");
            NewPassword(WebSession.SignIn(SiteTests.NewUser("pw", roleID: NewRole(Db.Unique("role"), true)), "pw").Get("Account/ChangePassword.aspx?UserID=" + UserID(a)), "Plain@1");
            NewPassword(other.ExpireSession(), "Late@1");
            Assert.EndsWith("/Home.aspx", WebSession.SignIn(a, "New@123").Url.AbsolutePath);
            Assert.EndsWith("/Home.aspx", WebSession.SignIn(b, "old").Url.AbsolutePath);
        }

        [Fact]
        public void ChangePasswordSetsAPasswordThatSignsIn()
        {
            string name = SiteTests.NewUser("old");
            WebSession s = WebSession.SignIn().Get("Account/ChangePassword.aspx?UserID=" + UserID(name));
            s.Set("txtPassword", "New@123").Set("txtConfirmPassword", "New@123").Click("btnSave");
            // The page answers a successful save with a script calling closeWin().
            Assert.Contains("closeWin();", s.Html);
            Assert.EndsWith("/Home.aspx", WebSession.SignIn(name, "New@123").Url.AbsolutePath);
        }

        [Fact]
        public void RolesSearchesByActiveFlagTogglesManagerAndDeletes()
        {
            string prefix = "role" + Guid.NewGuid().ToString("N").Substring(0, 8);
            long active = NewRole(prefix + "on", true), inactive = NewRole(prefix + "off", false);
            WebSession s = WebSession.SignIn().Get("Account/Roles.aspx");
            // Active is a radio group; the value RadButton2 shows only inactive roles, as the two
            // assertions check.
            s.Set("txtRoleName", prefix).Set("Active", "RadButton2").Click("btnSearch");
            Assert.Contains(">" + inactive + "</td>", s.Html);
            Assert.DoesNotContain(">" + active + "</td>", s.Html);
            // A second session searches the same prefix with no flag in between, so the next
            // postbacks must keep this session's inactive filter.
            WebSession.SignIn().Get("Account/Roles.aspx").Set("txtRoleName", prefix).Click("btnSearch");

            // The first row is the inactive role, the only one shown.
            s.Set(Row + "chbIsManager", "on").Click(Row + "chbIsManager");
            Assert.True(Db.Scalar<bool>("SELECT is_manager FROM role WHERE id = @inactive", new { inactive }));

            s.Click("ctl01$lbtnDelete");
            Assert.Equal("Delete role successful !", Message(s));
            Assert.Equal(0, Db.Scalar<int>("SELECT COUNT(*) FROM role WHERE id = @inactive", new { inactive }));
            // After the delete the grid still filters by inactive, so the active role stays
            // hidden.
            Assert.DoesNotContain(">" + active + "</td>", s.Html);
        }

        [Fact]
        public void RolesSendsAUserWhoIsNotAdministratorToTheLogin()
        {
            string prefix = Db.Unique("role");
            // The user's role is active but not a manager, and the user is no administrator, so
            // the search post must land on login.
            WebSession s = WebSession.SignIn(SiteTests.NewUser("pw", roleID: NewRole(prefix, true)), "pw").Get("Account/Roles.aspx");
            s.Set("txtRoleName", prefix).Click("btnSearch");
            Assert.EndsWith("/Account/Login.aspx", s.Url.AbsolutePath);
        }

        [Fact]
        public void AddNewRoleAddsARoleAndRefusesATakenName()
        {
            string name = "role" + Guid.NewGuid().ToString("N").Substring(0, 8);
            WebSession s = WebSession.SignIn().Get("Account/AddNewRole.aspx");
            // btnToggleIsManger posted as on makes the role a manager; the query expects it active
            // as well.
            s.Set("txtRoleName", name).Set("txtDescription", "Sales lead").Set("btnToggleIsManger", "on").Click("btnTop_Save");
            Assert.Equal("Add new Role successful !", Message(s));
            Assert.Equal(1, Db.Scalar<int>("SELECT COUNT(*) FROM role WHERE role_name = @name AND description = 'Sales lead' AND active AND is_manager", new { name }));

            s.Get("Account/AddNewRole.aspx").Set("txtRoleName", name).Click("btnBottom_Save");
            Assert.Equal("Role Name already exists !", Message(s));
        }

        [Fact]
        public void EditRoleSavesLandsOnRolesAndDeletes()
        {
            string name = "role" + Guid.NewGuid().ToString("N").Substring(0, 8);
            long id = NewRole(name, true);
            WebSession s = WebSession.SignIn().Get("Account/Roles.aspx");
            s.Set("txtRoleName", name).Click("btnSearch").Click("ctl01$lbtnEdit");
            Assert.EndsWith("/Account/EditRole.aspx", s.Url.AbsolutePath);

            // Posting no btnToggleActive value saves the role inactive.
            s.Set("txtDescription", "Edited").Set("btnToggleActive", null).Click("btnTop_Save");
            Assert.Equal("Update Role successful !", Message(s));
            Assert.Equal(1, Db.Scalar<int>("SELECT COUNT(*) FROM role WHERE id = @id AND description = 'Edited' AND NOT active", new { id }));
            // The redirect target is the second argument of ShowMessageAndRedirect; resolved
            // against the current URL, it must show the Roles page.
            string next = Regex.Match(s.Html, @"ShowMessageAndRedirect\('[^']*','([^']*)'").Groups[1].Value;
            Assert.Contains("<h2>Roles</h2>", s.Get(new Uri(s.Url, next).AbsoluteUri).Html);

            long other = NewRole(name + "b", true);
            s.Get("Account/EditRole.aspx?id=" + id);
            // A second session and a tab sharing s's cookies both open the other role after s
            // loaded its page; s's save must still land on id, leaving other without description.
            WebSession.SignIn().Get("Account/EditRole.aspx?id=" + other);
            s.Tab().Get("Account/EditRole.aspx?id=" + other);
            s.Set("txtDescription", "Mine").Click("btnTop_Save");
            Assert.Equal(1, Db.Scalar<int>("SELECT COUNT(*) FROM role WHERE id = @id AND description = 'Mine'", new { id }));
            Assert.Equal(1, Db.Scalar<int>("SELECT COUNT(*) FROM role WHERE id = @other AND role_name = @n AND description IS NULL", new { other, n = name + "b" }));

            s.Get("Account/EditRole.aspx?id=" + id).Click("btnBottom_Delete");
            Assert.Equal("Delete role successful !", Message(s));
            Assert.Equal(0, Db.Scalar<int>("SELECT COUNT(*) FROM role WHERE id = @id", new { id }));
        }
    }
}
