/*
 * Acts as the master page: it fills the header menu from the session user and sends visitors
 * lacking a forms-authentication identity or a session user to the login page. It also handles
 * menu navigation and sign-out. The login check and menu setup run only on a page's first request,
 * not on its postbacks. The header is data-bound on every load.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using CRM.DataAccess.Entities;
using System.Threading;
using Telerik.Web.UI;
using System.Web.UI.HtmlControls;
using CRM.Business.Services;

namespace Web
{
    public class Site : System.Web.UI.MasterPage
    {
        protected HtmlHead Head1;
        protected ContentPlaceHolder headContent;
        protected RadCodeBlock RadCodeBlock1;
        protected HtmlForm mainForm;
        protected RadScriptManager RadScriptManager1;
        protected RadWindowManager RadWindowManager1;
        protected RadWindow rwProduct;
        protected RadWindow rwInvoiceReport;
        protected RadWindow rwEditSalesPipeline;
        protected RadWindow rwAddSupplier;
        protected RadWindow rwOrganization;
        protected RadWindow rwContact;
        protected RadWindow rwResetPassword;
        protected RadWindow AlertWindow;
        protected Label lblAlert;
        protected HtmlGenericControl divYesNo;
        protected RadButton btnYes;
        protected RadButton btnNo;
        protected HtmlGenericControl divOK;
        protected RadButton btnOK;
        protected RadAjaxLoadingPanel RadAjaxLoadingPanel2;
        protected RadAjaxManager RadAjaxManager1;
        protected HtmlGenericControl menu;
        protected HtmlAnchor aUsername;
        protected HtmlGenericControl imgAvatar;
        protected Label lblUsername;
        protected LinkButton lbtnMyProfile;
        protected HtmlGenericControl liManagerUser;
        protected LinkButton lbtnManagerUsers;
        protected HtmlGenericControl hrBelowManagerUsers;
        protected HtmlGenericControl liManagerRole;
        protected LinkButton lbtnManagerRoles;
        protected HtmlGenericControl hrBelowManagerRoles;
        protected LinkButton lbtnSignOut;
        protected HtmlGenericControl body;
        protected Panel mainPanel;
        protected Panel Panel1;
        protected ContentPlaceHolder Con1;
        protected HyperLink Hyperlink2;

        protected override void OnLoad(EventArgs e)
        {
            // Data-binds the page header after the base load, so binding expressions in the head
            // are evaluated on every request, postbacks included.
            base.OnLoad(e);

            this.Page.Header.DataBind();
        }
        
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
                return;
            }

            USER user = (USER)Session["User"];
            
            // Both the authenticated identity and the session user must exist; if either is
            // missing, the visitor is redirected to login, which ends the request.
            if (this.Page.User.Identity.IsAuthenticated && user != null)
            {
                if (user != null)
                {
                    // The user name is HTML-encoded before display, and the avatar source is the
                    // user's IMAGE value as stored.
                    lblUsername.Text = System.Web.HttpUtility.HtmlEncode(user.USER_NAME) + "&nbsp";
                    imgAvatar.Attributes["src"] = user.IMAGE;

                    // IS_ADMIN is nullable, so null counts as not admin; each admin menu item's
                    // separator follows that item's visibility.
                    liManagerUser.Visible = user.IS_ADMIN == true;
                    hrBelowManagerUsers.Visible = liManagerUser.Visible;

                    liManagerRole.Visible = user.IS_ADMIN == true;
                    hrBelowManagerRoles.Visible = liManagerRole.Visible;
                }
            }
            else
            {
                Response.Redirect("~/Account/Login.aspx");
            }
        }
        
        protected void lbtnMyProfile_Click(object sender, EventArgs e)
        {
        }

        protected void lbtnManagerUsers_Click(object sender, EventArgs e)
        {
            // Navigation happens only for an authenticated identity; otherwise the click does
            // nothing.
            if (this.Page.User.Identity.IsAuthenticated)
            {
                this.Response.Redirect("~/Account/Users.aspx");
            }
        

        }

        protected void lbtnManagerRoles_Click(object sender, EventArgs e)
        {
            if (this.Page.User.Identity.IsAuthenticated)
            {
                this.Response.Redirect("~/Account/Roles.aspx");
            }
        
        }

        protected void lbtnSignOut_Click(object sender, EventArgs e)
        {
            if (this.Page.User.Identity.IsAuthenticated)
            {
                // Clears the session user, then removes the forms-authentication ticket; the
                // redirect to login runs whether or not anyone was signed in.
                Session["User"] = null;

                System.Web.Security.FormsAuthentication.SignOut();
            }
            this.Response.Redirect("~/Account/Login.aspx");
        }

        protected void RadScriptManager1_AsyncPostBackError(object sender, AsyncPostBackErrorEventArgs e)
        {
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // On the InitialPageLoad request, waits one second and then shows Panel1.
            if (e.Argument == "InitialPageLoad")
            {
                System.Threading.Thread.Sleep(1000);
                Panel1.Style["display"] = "block";
            }
        }
    }
}
