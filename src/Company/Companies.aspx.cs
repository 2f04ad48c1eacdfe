/*
 * Lists companies in a grid filtered by creation date range, name, contact number, primary email
 * and assignee, and handles edit, delete, mailto and CSV export from it. Page_Load loads the user
 * and role on every request; users who are neither admin nor manager are limited to companies
 * assigned to them and lose the assignee filter, column and export. On the first visit the grid is
 * bound to the last three months; later searches and grid rebinds go through
 * getFilteredDataSource, which reads the current filter controls. The orgs field caches the list
 * for a single request so NeedDataSource does not query twice.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Linq;

using CRM.DataAccess.Entities;
using CRM.Business.Services;
using Telerik.Web.UI;
using System.Web.Script.Serialization;

namespace Web.Company
{
    public partial class Companies : System.Web.UI.Page
    {
        /// <summary>
        /// Null means no assignee filter; restricted users always get their own ID here in
        /// Page_Load.
        /// </summary>
        private long? assignedtoID = null;
        private USER user;
        /// <summary>
        /// Per-request cache; null at the start of every postback until a search or NeedDataSource
        /// fills it.
        /// </summary>
        private List<ORGANIZATION> orgs;
        private ROLE r;

        protected void Page_Load(object sender, EventArgs e)
        {
            user = (USER)Session["User"];

            if (user != null)
            {
                r = RoleService.GetRoleByID((Int64)user.ROLE_ID);

                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                    assignedtoID = user.ID;
            }
            else if (IsPostBack)
                Response.Redirect("~/Account/Login.aspx");

            if (IsPostBack)
                return;

            if (user != null)
            {
                    DateTime currentDate = DateTime.Now;
                    DateTime currentDateMinus3Month = currentDate.AddMonths(-3);

                    // The default range starts on the first day of the month three months back,
                    // e.g. a current month of May gives a start of 1 February.
                    dpDateCreatedFrom.SelectedDate = new DateTime(currentDateMinus3Month.Year, currentDateMinus3Month.Month, 1);
                    dpDateCreatedTo.SelectedDate = DateTime.Now;

                    LoadAllUser();
                    LoadEmailTemplate();

                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                        divAssignTo.Visible = false;
                    lbtnExportToCSV.Visible = false;
                    assignedtoID = user.ID;
                }

                // The end date is pushed forward 24 hours so records created during the picked end
                // day fall before the bound, e.g. an end of 10 March 00:00 becomes 11 March 00:00.
                orgs = getDataSource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate.Value.AddHours(24), "", "", "", assignedtoID);

                    RadGrid1.DataSource = orgs;
                    RadGrid1.DataBind();
            }
        }

        private void LoadEmailTemplate()
        {
            ddlEmailTemplate.DataSource = EmailTemplateService.GetEmailTemplateByCondition("", "", "");
            ddlEmailTemplate.DataBind();
            // The "None" entry with value "-1" is what sendEmail_Click uses when no template is
            // wanted.
            ddlEmailTemplate.Items.Insert(0, new RadComboBoxItem("None", "-1"));
        }

        private void LoadAllUser()
        {
            ddlAssignedTo.Items.Clear();

            List<USER> users = UserService.ListAll();
            if (users != null)
            {
                foreach (USER user in users)
                {
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(user.SUR_NAME + " " + user.NAME, user.ID.ToString()));
                }
            }

            // The "-1" placeholder is added after the users, so it is always first;
            // getFilteredDataSource reads it as "any assignee".
            ddlAssignedTo.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        private List<ORGANIZATION> getDataSource(DateTime? dateFrom, DateTime? dateTo, string orgname, string conNumber, string primaryemail, long? assignedtoID)
        {            
            List<ORGANIZATION> orgs = OrganizationService.GetCompanyByCondition(dateFrom, dateTo, assignedtoID, orgname, conNumber, primaryemail);
            // A null service result becomes an empty list, so the grid always gets a bindable
            // source.
            if (orgs == null)
            {
                orgs = new List<ORGANIZATION>();
            }
            return orgs;
        }

        private List<ORGANIZATION> getFilteredDataSource()
        {
            // When the assignee filter is hidden, the value Page_Load set (the user's own ID) is
            // kept, so restricted users cannot widen the search.
            if (divAssignTo.Visible)
                assignedtoID = (ddlAssignedTo.SelectedValue == "-1") ? null : (long?)Convert.ToInt64(ddlAssignedTo.SelectedValue);

            return getDataSource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate == null ? (DateTime?)null : dpDateCreatedTo.SelectedDate.Value.AddHours(24), txtCompanyName.Text.Trim(), txtContactNumber.Text.Trim(), txtPrimaryEmail.Text.Trim(), assignedtoID);
        }


        protected void sendEmail_Click(object sender, EventArgs e)
        {
            LinkButton CurrentLink = sender as LinkButton;
            EMAIL_TEMPLATE et = new EMAIL_TEMPLATE();

            // Single spaces are the fallback subject and body when the template lookup returns
            // nothing, e.g. for "None".
            et.SUBJECT = " ";
            et.MESSAGE = " ";

            var template = EmailTemplateService.GetEmailTemplateByID(Convert.ToInt64(ddlEmailTemplate.SelectedValue));
            if (template != null)
            {
                et = template;
            }

            string email = CurrentLink.Text;
            // The clicked link's text is used as the address. In the body, spaces become %20 and
            // CRLF becomes %0A before JavaScript string encoding, so line breaks carry into the
            // mailto body.
            string strscript = "parent.location='mailto:" + HttpUtility.JavaScriptStringEncode(email) + "?Subject=" + HttpUtility.JavaScriptStringEncode(et.SUBJECT) +
                "&Body=" + HttpUtility.JavaScriptStringEncode(et.MESSAGE.Replace(" ", "%20").Replace("\r\n", "%0A")) + "';";

            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "", strscript, true);
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {           
            // Reuses a list already fetched in this request, for example by btnSearch_ServerClick.
            if (orgs == null)
                orgs = getFilteredDataSource();
            RadGrid1.DataSource = orgs;          
        }

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            orgs = getFilteredDataSource();
            RadGrid1.DataSource = orgs;            
            RadGrid1.DataBind();
        }

        private void LoadAllUser(RadComboBox ddlAssignedTo)
        {
            ddlAssignedTo.Items.Clear();

            List<USER> users = UserService.ListAll();
            if (users != null)
            {
                foreach (USER user in users)
                {
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(user.SUR_NAME + " " + user.NAME, user.ID.ToString()));
                }
            }
        }

        protected void btnAddCompany_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("AddNewCompany.aspx");
        }

        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            // Narrows the page-size dropdown in the pager to 50 pixels.
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pager = (GridPagerItem)e.Item;
                RadComboBox PageSizeComboBoxPager = (RadComboBox)pager.FindControl("PageSizeComboBox");
                PageSizeComboBoxPager.Width = 50;
            }
        }

        protected void RadGrid1_ItemCommand(object source, GridCommandEventArgs e)
        {
            GridDataItem dataItem = e.Item as GridDataItem;

            switch (e.CommandName)
            {
                case "Edit":
                    Response.Redirect("EditCompany.aspx?id=" + dataItem.GetDataKeyValue("ID").ToString()); 
                    break;

                case "Delete":
                    long orgID = Convert.ToInt64(dataItem.GetDataKeyValue("ID").ToString());
                    // The row is also dropped from this request's cached list, if one is loaded,
                    // before the database delete; a result of 1 counts as success.
                    if (orgs != null)
                        orgs.Remove(orgs.Where(x => x.ID == orgID).FirstOrDefault());
                    int result = OrganizationService.DeleteOrganization(orgID);
                    if (result == 1)
                    {
                        RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Delete company successful !');");
                    }
                    else
                    {
                        RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete company !');");
                    }
                    break;
            }
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // The column is shown again on every render because the branch below may hide it.
            RadGrid1.MasterTableView.GetColumn("ASSIGN_TO").Visible = true;
            if (user != null && !user.IS_ADMIN.Value && !r.IS_MANAGER)
            {
                // For restricted users the assignee column is hidden and the name and website
                // columns are widened to 17% and 18% to use the space.
                RadGrid1.MasterTableView.GetColumn("ASSIGN_TO").Visible = false;

                RadGrid1.MasterTableView.GetColumn("ORGANIZATION_NAME").ItemStyle.Width = Unit.Percentage(17);
                RadGrid1.MasterTableView.GetColumn("ORGANIZATION_NAME").HeaderStyle.Width = Unit.Percentage(17);

                RadGrid1.MasterTableView.GetColumn("COMPANY_WEBSITE").ItemStyle.Width = Unit.Percentage(18);
                RadGrid1.MasterTableView.GetColumn("COMPANY_WEBSITE").HeaderStyle.Width = Unit.Percentage(18);
                return;
            }

            GridColumn assignTo = RadGrid1.MasterTableView.GetColumn("ASSIGN_TO");
            if (assignTo != null)
            {
                foreach (GridDataItem row in RadGrid1.Items)
                {
                    // The cell holds a user ID, and the dropdown values are user IDs, so a match
                    // swaps in the display name, e.g. "42" becomes "SUR_NAME NAME" of user 42;
                    // cells with no match keep their raw text.
                    RadComboBoxItem assignedTo = ddlAssignedTo.FindItemByValue(row[assignTo].Text);

                    if (assignedTo != null)
                        row[assignTo].Text = assignedTo.Text;
                }
            }
        }

        protected void lbtnExportToCSV_ServerClick(object sender, EventArgs e)
        {
            // Paging is ignored so the export holds every row of the current data source, not only
            // the visible page.
            RadGrid1.ExportSettings.IgnorePaging = true;
            RadGrid1.ExportSettings.OpenInNewWindow = true;
            RadGrid1.ExportSettings.UseItemStyles = true;
            DateTime d = DateTime.Now;
            // Year, month and day are appended without zero padding, e.g. month 3 and day 5 add
            // "35" after the year.
            RadGrid1.ExportSettings.FileName = "Companies" + (d.Year.ToString() + d.Month.ToString() + d.Day.ToString());
            // The TOOLS column is hidden so that the action buttons are left out of the CSV.
            RadGrid1.MasterTableView.GetColumn("TOOLS").Display = false;

            RadGrid1.MasterTableView.ExportToCSV();
        }
    }
}
