/*
 * Lists roles in a grid for administrators and lets them search, delete, toggle the active and
 * manager flags inline, open the edit or add pages, and export to CSV. The current result list is
 * cached in session under "Roles.lRole". The first load and each search replace it, a successful
 * delete removes the matching item, and NeedDataSource rebinds the grid from it, so paging does
 * not query again. Non-admins get a client-side redirect on the first load and a server redirect
 * on any postback.
 */
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Telerik.Web.UI;

namespace Web.Account
{
    public partial class Roles : System.Web.UI.Page
    {
        /// <summary>
        /// Shared across postbacks through session; because getDataSource never returns null, it is
        /// non-null after the first load or any search.
        /// </summary>
        private List<ROLE> lRole { get { return (List<ROLE>)Session["Roles.lRole"]; } set { Session["Roles.lRole"] = value; } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Checked on every postback, because the first-load path only queues a client script
            // and does not itself stop later postbacks.
            if (IsPostBack && (Session["User"] == null || ((USER)Session["User"]).IS_ADMIN != true)) Response.Redirect("~/Account/Login.aspx");
            if (IsPostBack) return;

            var user = (USER)Session["User"];
            if (user != null)
            {
                if (user.IS_ADMIN == true)
                {
                    // Passes an empty name and null flags, the same null that
                    // btnSearch_ServerClick sends when RadButton3 or RadButton6 is checked.
                    lRole = getDataSource("", null, null);
                    RadGrid1.DataSource = lRole;
                    RadGrid1.DataBind();
                }
                else
                {
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Please login before continue !','Login.aspx');");
                }
            }
            else
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Please login before continue !','Login.aspx');");
            }
        }
        //Roles by condition, for the grid.
        private List<ROLE> getDataSource(string RoleName, bool? isActive, bool? isManager)
        {
            List<ROLE> lst = RoleService.GetRoleByCondition(RoleName, isActive, isManager);

            // A null from the service becomes an empty list, so grid binding and lRole.Remove
            // never receive null.
            if (lst == null)
            {
                lst = new List<ROLE>();
            }
            return lst;
        }

        //Edit - Delete button
        protected void RadGrid1_ItemCommand(object source, GridCommandEventArgs e)
        {
            GridDataItem item = e.Item as GridDataItem;
            switch (e.CommandName)
            {
                case "Edit":
                    {
                        // The redirect ends the response, so the break is never reached.
                        Response.Redirect("EditRole.aspx?id=" + item["ID"].Text);
                        break;
                    }
                case "Delete":
                    {
                        long roleID = Convert.ToInt64(item["ID"].Text);
                        int flag = RoleService.DeleteRole(roleID);

                        if (flag == 1)
                        {
                            // Keeps the cached list in step with the database so later
                            // NeedDataSource binds omit the deleted row; if the ID is not cached,
                            // Remove gets null and changes nothing.
                            lRole.Remove(lRole.Where(x => x.ID == roleID).FirstOrDefault());
                            RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Delete role successful !');");
                        }
                        else
                        {
                            RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete this role !');");
                        }
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }


        //Grid need data source
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            RadGrid1.DataSource = lRole;
        }

        //Search
        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            // Both filters default to false. Later checks override earlier ones: if RadButton1 and
            // RadButton3 were both checked, isActive ends as null.
            bool? isActive = false;
            bool? isMaganer = false;

            if (RadButton1.Checked)
            {
                isActive = true;
            }
            if (RadButton2.Checked)
            {
                isActive = false;
            }
            if (RadButton3.Checked)
            {
                isActive = null;
            }
            if (RadButton4.Checked)
            {
                isMaganer = true;
            }
            if (RadButton5.Checked)
            {
                isMaganer = false;
            }
            if (RadButton6.Checked)
            {
                isMaganer = null;
            }

            // The role name is trimmed, so input that is only spaces is sent as an empty string.
            lRole = getDataSource(txtRoleName.Text.Trim(), isActive, isMaganer);
            RadGrid1.DataSource = lRole;
            RadGrid1.DataBind();
        }

        //Go to add new 
        protected void btnAddRole_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("AddNewRole.aspx");
        }

        //Set page size combo box width to 50 pixels
        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pager = (GridPagerItem)e.Item;
                RadComboBox PageSizeComboBox = (RadComboBox)pager.FindControl("PageSizeComboBox");
                // Runs for every pager row the grid creates, because pager controls are rebuilt on
                // each request.
                PageSizeComboBox.Width = System.Web.UI.WebControls.Unit.Pixel(50);
            }
        }

        //Update active status
        protected void chbActive_CheckedChanged(object sender, EventArgs e)
        {
            System.Web.UI.WebControls.CheckBox cb = (System.Web.UI.WebControls.CheckBox)sender;
            bool active = cb.Checked;
            GridDataItem gi = (GridDataItem)cb.NamingContainer;
            // Requires "ID" among the grid's data keys, holding a long; any other stored type
            // makes the cast throw.
            long RoleID = (long)gi.GetDataKeyValue("ID");

            // Reloads the role from the service so that only the toggled flag differs from what is
            // stored.
            ROLE role = RoleService.GetRoleByID(RoleID);
            role.ACTIVE = active;
            int flag = RoleService.UpdateRole(role);
            if (flag != 1)
            { RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update status for this Role !');"); }
        }

        //Update isManager
        protected void chbIsManager_CheckedChanged(object sender, EventArgs e)
        {
            System.Web.UI.WebControls.CheckBox cb = (System.Web.UI.WebControls.CheckBox)sender;
            bool check = cb.Checked;
            GridDataItem gi = (GridDataItem)cb.NamingContainer;
            long RoleID = (long)gi.GetDataKeyValue("ID");


            ROLE role = RoleService.GetRoleByID(RoleID);
            role.IS_MANAGER = check;
            // Same reload-then-update pattern as chbActive_CheckedChanged; any result other than 1
            // shows a message.
            int flag = RoleService.UpdateRole(role);

            if (flag != 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update is manager status for this role !');");
            }

        }

        //Export to csv
        protected void lbtnExportToCSV_ServerClick(object sender, EventArgs e)
        {
            // Exports every page rather than only the visible one, opens the file in a new window
            // and keeps the item styles.
            RadGrid1.ExportSettings.IgnorePaging = true;
            RadGrid1.ExportSettings.OpenInNewWindow = true;
            RadGrid1.ExportSettings.UseItemStyles = true;

            DateTime dt = DateTime.Now;
            // Year, month and day are not zero-padded, so with a four-digit year the date part
            // ranges from 6 to 8 digits.
            RadGrid1.ExportSettings.FileName = string.Format("Roles_{0}{1}{2}", dt.Year, dt.Month, dt.Day);

            // Hides the TOOLS column so it is left out of the CSV, then rebinds the grid after the
            // export.
            RadGrid1.MasterTableView.GetColumn("TOOLS").Display = false;
            RadGrid1.MasterTableView.ExportToCSV();
            RadGrid1.Rebind();
        }
    }
}
