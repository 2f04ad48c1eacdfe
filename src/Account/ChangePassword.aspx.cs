/*
 * Lets an administrator, or a user whose role is a manager, set a new password for the user named
 * by the UserID query value. The caller is read from Session["User"] and checked on first load and
 * again on save. The target id is kept in ViewState between those two requests. On success a
 * startup script closes the window; otherwise an alert is shown.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CRM.DataAccess.Entities;
using CRM.Business.Services;
using CRM.Encryption;



namespace Web.Account
{
    public partial class ChangePassword : System.Web.UI.Page
    {
        USER user { get { return (USER)Session["ChangePassword.user"]; } set { Session["ChangePassword.user"] = value; } }
        ROLE r { get { return (ROLE)Session["ChangePassword.r"]; } set { Session["ChangePassword.r"] = value; } }
        /// <summary>
        /// The getter turns a missing value into an empty string, so the blank test in the save
        /// handler is what stops a save when no UserID was stored.
        /// </summary>
        string requestEdit { get { return (string)(ViewState["requestEdit"] ?? string.Empty); } set { ViewState["requestEdit"] = value; } }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
                return;
            user = (USER)Session["User"];
            if (user != null)
            {
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                // Callers who are neither admin nor manager return before requestEdit is set, so a
                // later save has no target.
                if (user.IS_ADMIN != true && !r.IS_MANAGER)
                    return;
                requestEdit = Request.QueryString["UserID"];
            }
        }

        protected void btn_Save_ServerClick(object sender, EventArgs e)
        {
            user = (USER)Session["User"];
            if (user == null || (user.IS_ADMIN != true && !RoleService.GetRoleByID(user.ROLE_ID.Value).IS_MANAGER))
                return;
            if (requestEdit != null)
            {
                if (requestEdit.Trim() != "")
                {
                    USER u = new USER();
                    // Only the id and the new hash are set; Convert.ToInt64 throws on a
                    // non-numeric UserID.
                    u.ID = Convert.ToInt64(requestEdit);
                    u.USER_HASH = RSAEncryption.PrivateEncryption(txtPassword.Text);
                    int result = UserService.ChangePassword(u);

                    if (result == 1)
                    {


                        // The handler removes itself after its first run, so closeWin is called
                        // once and not on every later client load.
                        string s = "function f(){closeWin(); Sys.Application.remove_load(f);}" +
                        "Sys.Application.add_load(f);";
                        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "key", s, true);
                    }
                    else
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "", "alert('Can not change password !');", true);

                }
            }
        }





    }
}
