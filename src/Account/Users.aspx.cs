/*
 * Lists user accounts in a Telerik RadGrid and lets the signed-in user search them, edit, delete,
 * change role, active and admin flags, open a mail client with a chosen template, and export to
 * CSV. The first non-postback load queries every user through UserService, fills the role and
 * template combos, filters the rows by the viewer's rights in LoadListUser, caches the result in
 * session and binds the grid. Search rebuilds that cache, NeedDataSource rebinds from it on later
 * grid requests, and a successful delete removes its row. Role, active and admin changes are
 * written per row straight through UserService and leave the cache untouched.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Telerik.Web.UI;

namespace Web.Account
{
    public partial class Users : System.Web.UI.Page
    {
        /// <summary>
        /// The filtered list lives in session under "Users.UserDetails" so grid rebinds on
        /// postbacks need no new query; when the entry is missing the getter returns a fresh empty
        /// list without storing it.
        /// </summary>
        List<USER_DETAIL> UserDetails { get { return (List<USER_DETAIL>)Session["Users.UserDetails"] ?? new List<USER_DETAIL>(); } set { Session["Users.UserDetails"] = value; } }

        private USER CurrentUser
        {
            // Null when the session holds no "User" entry.
            get { return (USER)(Session["User"]); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // On a postback with no session user the browser is sent to the login page; a first
            // load without one shows a script message instead.
            if (IsPostBack && CurrentUser == null) Response.Redirect("~/Account/Login.aspx");
            // Grid, combos and cache are built only on the first request; postbacks rely on view
            // state and the session cache.
            if (IsPostBack) return;

            USER current = CurrentUser;

            if (current != null)
            {
                #region Render Grid

                // Empty strings and nulls ask the service for users without any filter.
                List<USER_DETAIL> uds = getDataSource("", null, "", "", null);
                LoadRole();
                LoadEmailTemplate();
                // The cache is set before binding because NeedDataSource reads it on every later
                // rebind.
                UserDetails = LoadListUser(uds);

                RadGrid1.DataSource = UserDetails;
                RadGrid1.DataBind();

                #endregion

            }
            else
            {
                RadAjaxManager.GetCurrent(Page).ResponseScripts.Add("ShowMessageAndRedirect('Please login before continue !','Login.aspx');");
            }
        }

        /// <summary>
        /// Drops the signed-in user and, for a non-super user, also every super user and admin.
        /// Example: a super user with ID 5 given users 5, 7 (admin) and 9 gets 7 and 9, while a
        /// non-super user gets only 9. Reading IS_SUPER_USER.Value throws when that flag is null.
        /// </summary>
        public List<USER_DETAIL> LoadListUser(List<USER_DETAIL> uds)
        {
            List<USER_DETAIL> result = new List<USER_DETAIL>();
            USER current = CurrentUser;
            if (current.IS_SUPER_USER.Value)
            {
                for (int i = 0; i < uds.Count; i++)
                {
                    if (current.ID != uds[i].UserID)
                    {
                        result.Add(uds[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < uds.Count; i++)
                {
                    if (current.ID != uds[i].UserID && (uds[i].IS_SUPER_USER == false) && (uds[i].IS_ADMIN == false))
                    {
                        result.Add(uds[i]);
                    }
                }

            }
            return result;
        }

        private void LoadEmailTemplate()
        {
            ddlEmailTemplate.DataSource = EmailTemplateService.GetEmailTemplateByCondition("", "", "");
            ddlEmailTemplate.DataBind();
            // "None" with value -1 sits at index 0; sendEmail_Click looks the template up by the
            // selected value.
            ddlEmailTemplate.Items.Insert(0, (new RadComboBoxItem("None", "-1")));
        }

        private void LoadRole()
        {
            ddlRole.DataSource = RoleService.GetRoles();
            ddlRole.DataBind();
            // The "-1" placeholder value is what btnSearch_ServerClick treats as no role filter.
            ddlRole.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        /// <summary>
        /// Get users by condition
        /// </summary>
        /// <param name="UserName">User name</param>
        /// <param name="isAdmin">Is administrator?</param>
        /// <param name="primaryemail">Primary email</param>
        /// <param name="officephone">Office phone</param>
        /// <param name="RoleID">Role identify</param>
        /// <returns>List of USER_DETAILS</returns>
        private List<USER_DETAIL> getDataSource(string UserName, bool? isAdmin, string primaryemail, string officephone, long? RoleID)
        {
            List<USER_DETAIL> result = UserService.GetUserByCondition(UserName, isAdmin, primaryemail, officephone, RoleID);
            // A null from the service becomes an empty list so callers can loop and count without
            // checks.
            if (result == null)
            {
                result = new List<USER_DETAIL>();
            }
            return result;
        }

        /// <summary>
        /// Before render grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // The IS_ADMIN column is hidden just before rendering for anyone who is not a super
            // user.
            if (!CurrentUser.IS_SUPER_USER.Value)
                RadGrid1.MasterTableView.GetColumn("IS_ADMIN").Visible = false;
        }

        /// <summary>
        /// Update command select
        /// </summary>
        /// <param name="source">Source</param>
        /// <param name="e">Object data event</param>
        protected void RadGrid1_ItemCommand(object source, GridCommandEventArgs e)
        {
            GridDataItem item = e.Item as GridDataItem;
            switch (e.CommandName)
            {
                case "Edit":
                    // Uses the UserID cell text as the id query value for the edit page.
                    Response.Redirect("EditUser.aspx?id=" + item["UserID"].Text);
                    break;
                case "Delete":
                    long userID = Convert.ToInt64(item["UserID"].Text);
                    // The avatar URL is read before the delete so the image file can be removed
                    // after it succeeds.
                    Image img = (Image)item["GridImageColumn"].Controls[0];
                    string imgurl = img.ImageUrl;
                    int result = UserService.DeleteUser(userID);  
                    // Only a return of 1 counts as success; anything else keeps the cache entry
                    // and the image file.
                    if (result == 1)
                    {
                        // Removing the row from the cache keeps the next NeedDataSource rebind
                        // from showing the deleted user.
                        UserDetails.Remove(UserDetails.Where(x => x.UserID == userID).FirstOrDefault());
                        // The shared placeholder avatar is skipped so one deletion does not remove
                        // the default image for everyone.
                        if (imgurl != "~/UserImages/noavatar.png") System.IO.File.Delete(Server.MapPath(imgurl));                    
                        RadAjaxManager.GetCurrent(Page).ResponseScripts.Add("ShowMessage('Delete user successful !');");
                    }
                    else
                    {
                        RadAjaxManager.GetCurrent(Page).ResponseScripts.Add("ShowMessage('Can not delete this user !');");
                    }
                    break;
            }
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Runs the rights filter again over the cached list for rebinds such as paging,
            // sorting or the Rebind after export.
            RadGrid1.DataSource = LoadListUser(UserDetails);
        }

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            // The checks run in order, so the last checked button wins: RadButton1 admins,
            // RadButton2 non-admins, RadButton3 everyone; with none checked the search keeps
            // false.
            bool? iAdmin = false;
            if (RadButton1.Checked) iAdmin = true;
            if (RadButton2.Checked) iAdmin = false;
            if (RadButton3.Checked) iAdmin = null;

            long? RoleID = null;
            if (ddlRole.SelectedValue != "-1")
            {
                RoleID = Convert.ToInt64(ddlRole.SelectedValue);
            }
            List<USER_DETAIL> uds = getDataSource(txtUserName.Text.Trim(), iAdmin, txtEmail.Text.Trim(), txtPhone.Text.Trim(), RoleID);

            // The new filtered result replaces the cache so later NeedDataSource rebinds keep
            // showing this search.
            UserDetails = LoadListUser(uds);
            RadGrid1.DataSource = UserDetails;
            RadGrid1.DataBind();
        }
        
        protected void btnAddUser_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("Register.aspx");
        }

        /// <summary>
        /// Click send mail
        /// </summary>
        /// <param name="sender">Link button</param>
        /// <param name="e">Event args</param>
        protected void sendEmail_Click(object sender, EventArgs e)
        {
            LinkButton lk = (sender as LinkButton);
            EMAIL_TEMPLATE EmpTemp = new EMAIL_TEMPLATE();
            EmpTemp.SUBJECT = " ";
            EmpTemp.MESSAGE = " ";
            // When the lookup returns null, as for the "None" item, the single-space subject and
            // body set above are used.
            EMAIL_TEMPLATE resultTemp = EmailTemplateService.GetEmailTemplateByID(Convert.ToInt64(ddlEmailTemplate.SelectedValue));
            if (resultTemp != null)
            {
                EmpTemp = resultTemp;
            }
            // Builds a script that points the parent window at a mailto: URL addressed to the
            // clicked link's text; spaces become %20 and CRLF becomes %0A before JavaScript
            // encoding, so "Hi\r\nBob" is sent as "Hi%0ABob".
            string strCallScript = "parent.location='mailto:" + HttpUtility.JavaScriptStringEncode(lk.Text) + "?Subject=" + HttpUtility.JavaScriptStringEncode(EmpTemp.SUBJECT) + "&Body=" + HttpUtility.JavaScriptStringEncode(EmpTemp.MESSAGE.Replace(" ", "%20").Replace("\r\n", "%0A")) + "';";
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "", strCallScript, true);
        }

        /// <summary>
        /// Item created for grid pager
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Object data event</param>
        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pagerItem = (GridPagerItem)e.Item;
                RadComboBox cboBox = (RadComboBox)pagerItem.FindControl("PageSizeComboBox");
                // Narrows the pager's page-size combobox to 50 pixels.
                cboBox.Width = Unit.Pixel(50);
            }
        }
        
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem item = e.Item as GridDataItem;
                RadComboBox combo = (RadComboBox)item.FindControl("ddlRoleName");
                // Each data row fills its own role combo with a separate GetRoles call, so a page
                // of N rows makes N calls.
                combo.DataSource = RoleService.GetRoles();
                combo.DataBind();
                combo.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
                // Pre-selects the row's role through its ROLE_ID data key; with no match the
                // "Select an option" item stays selected.
                RadComboBoxItem selectedItem = combo.FindItemByValue(Convert.ToString(item.GetDataKeyValue("ROLE_ID")));
                if (selectedItem != null)
                {
                    combo.ClearSelection();
                    selectedItem.Selected = true;
                }
            }
        }

        protected void ddlRoleName_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            RadComboBox ddlRoleName = sender as RadComboBox;
            // The row is taken as the combo's parent's parent, which depends on how the template
            // nests the combo.
            GridDataItem item = ddlRoleName.Parent.Parent as GridDataItem;
            long userID = (long)item.GetDataKeyValue("UserID");
            USER result = UserService.GetUserByID(userID);
            // Loads the whole user record, changes only ROLE_ID to the chosen value and saves it;
            // the session cache keeps the old role.
            result.ROLE_ID = Convert.ToInt64(e.Value);
            int p = UserService.UpdateUser(result);
            if (p != 1)
            {
                RadAjaxManager.GetCurrent(Page).ResponseScripts.Add("ShowMessage('Can not update role for this user !');");
            }
        }

        protected void chbActive_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chb = (CheckBox)sender;
            bool valueActive = chb.Checked;
            // The checkbox's naming container is the grid row, whose UserID data key identifies
            // the account.
            GridDataItem item = (GridDataItem)chb.NamingContainer;
            long userID = (long)item.GetDataKeyValue("UserID");
            USER result = UserService.GetUserByID(userID);
            result.ACTIVE = valueActive;
            // A result other than 1 shows a message but leaves the checkbox in its new state.
            int r = UserService.UpdateUser(result);
            if (r != 1)
            {
                RadAjaxManager.GetCurrent(Page).ResponseScripts.Add("ShowMessage('Can not update status for this user !');");
            }
        }

        protected void chbIsAdmin_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chb = (CheckBox)sender;
            bool isAdmin = chb.Checked;
            GridDataItem item = (GridDataItem)chb.NamingContainer;
            long userID = (long)item.GetDataKeyValue("UserID");
            USER result = UserService.GetUserByID(userID);
            result.IS_ADMIN = isAdmin;
            int r = UserService.UpdateUser(result);
            if (r != 1)
            {
                // On failure the checkbox is flipped back so the page matches the stored admin
                // flag.
                chb.Checked = !(chb.Checked);
                RadAjaxManager.GetCurrent(Page).ResponseScripts.Add("ShowMessage('Can not update access right for this user !');");
            }
        }

        protected void lbtnExportToCSV_ServerClick(object sender, EventArgs e)
        {
            // Exports every page, not only the visible one, with item styles applied, opening the
            // file in a new window.
            RadGrid1.ExportSettings.IgnorePaging = true;
            RadGrid1.ExportSettings.OpenInNewWindow = true;
            RadGrid1.ExportSettings.UseItemStyles = true;
            DateTime now = DateTime.Now;
            // Year, month and day are joined without padding or separators.
            RadGrid1.ExportSettings.FileName = "Users_" + now.Year + now.Month + now.Day;            
            // The TOOLS column is kept out of the CSV.
            RadGrid1.MasterTableView.GetColumn("TOOLS").Display = false;
            RadGrid1.MasterTableView.ExportToCSV();
            // Rebinding afterwards brings the grid back through NeedDataSource from the session
            // cache.
            RadGrid1.Rebind();
        }
    }
}
