/*
 * Lists quotes in a Telerik grid, filtered by creation date range, subject, stage, contact,
 * organization and assignee. Page_Load reads the session user. For users who are neither admin nor
 * manager, it pins the assignee filter to their own ID and hides the assignee filter and CSV
 * export. On first load the grid shows roughly the last three months of quotes; later searches,
 * grid rebinds and deletes go through searchQuotes and getDataSource to QuoteService. The
 * quoteDetails field caches the list only within one request, because each request creates a new
 * page instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using System.Web;
using CRM.DataAccess.Entities;
using CRM.Business.Services;
using System.Web.UI;
using Telerik.Web.UI;

namespace Web.Quote
{
    public partial class Quotes : System.Web.UI.Page
    {
        private USER user;

        /// <summary>
        /// Null means no assignee filter. It is reset on every load and set to the user's own ID
        /// for non-admin, non-manager users.
        /// </summary>
        private long? assignedtoID = null;
        /// <summary>
        /// Null at the start of every postback, so RadGrid1_NeedDataSource re-queries unless a
        /// handler earlier in the same request has filled it.
        /// </summary>
        private List<QUOTE_DETAIL> quoteDetails;
        private ROLE r;

        protected void Page_Load(object sender, EventArgs e)
        {
            // lay user tu session
            user = (USER)Session["User"];
            assignedtoID = null;

            if (user != null)
            {
                r = RoleService.GetRoleByID((long)user.ROLE_ID);

                if (user.IS_ADMIN.Value == false && r.IS_MANAGER == false)
                {
                    assignedtoID = user.ID;
                }
            }
            else if (IsPostBack)
            {
                // Anonymous postbacks go to login; an anonymous first load falls through and binds
                // nothing below.
                Response.Redirect("~/Account/Login.aspx");
            }

            if (!IsPostBack)
            {
                if (user != null)
                {
                    // gan gia tri default cho date created from date created to
                    DateTime now = DateTime.Now;
                    DateTime threeMonthsAgo = now.AddMonths(-3);

                    // Starts at the first day of the month three months back, so a load on the
                    // 15th of May starts the range on 1 February.
                    dpDateCreatedFrom.SelectedDate = new DateTime(threeMonthsAgo.Year, threeMonthsAgo.Month, 1);
                    dpDateCreatedTo.SelectedDate = DateTime.Now;

                    if (user.IS_ADMIN.Value == false && r.IS_MANAGER == false)
                    {
                        divAssignedTo.Visible = false;

                        lbtnExportToCSV.Visible = false;
                        
                    }
                    // Lay danh sách quote
                    quoteDetails = getDataSource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate.Value.AddHours(24), string.Empty, null, string.Empty, string.Empty, assignedtoID);

                    RadGrid1.DataSource = quoteDetails;
                    RadGrid1.DataBind();

                    // load quote stage
                    ddlQuoteStage.DataSource = QuoteService.GetAllQuoteStage();
                    ddlQuoteStage.DataBind();
                    // The "-1" value is the sentinel that searchQuotes reads as no stage filter.
                    ddlQuoteStage.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));

                    // Load all user
                    LoadAllUser(ddlAssignedTo);
                    // The "-1" value is the sentinel that searchQuotes turns into a null assignee,
                    // meaning all assignees.
                    ddlAssignedTo.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
                }
            }
        }

        private void LoadAllUser(RadComboBox ddlAssignedTo)
        {
            // Clear combo
            ddlAssignedTo.Items.Clear();

            List<USER> users = UserService.ListAll();
            if (users != null)
            {
                foreach (USER item in users)
                {
                    // Text is SUR_NAME then NAME; the value is the user ID as a string, parsed
                    // back with Convert.ToInt64 in searchQuotes.
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(item.SUR_NAME + " " + item.NAME, item.ID.ToString()));
                }
            }
        }

        private List<QUOTE_DETAIL> getDataSource(DateTime? dateFrom, DateTime? dateTo, String subject, long? quoteStage_ID, String conName, String orgName, long? assignUser_ID)
        {
            List<QUOTE_DETAIL> qds = QuoteService.GetQuoteByCondition(dateFrom, dateTo, subject, quoteStage_ID, conName, orgName, assignUser_ID);
            // A null service result becomes an empty list, so the grid always binds a list.
            if (qds == null)
            {
                qds = new List<QUOTE_DETAIL>();
            }
            return qds;
        }

        private List<QUOTE_DETAIL> searchQuotes()
        {
            long? quoteStageID = null;
            if (ddlQuoteStage.SelectedValue != "-1")
            {
                quoteStageID = Convert.ToInt64(ddlQuoteStage.SelectedValue);
            }

            // Only admins and managers see this filter, so only for them does the combo replace
            // assignedtoID; for other users the own-ID restriction from Page_Load stays.
            if (divAssignedTo.Visible)
            {
                var selectedValue = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                assignedtoID = (selectedValue == -1) ? (long?)null : selectedValue;
            }

            // An empty end date passes null instead of adding 24 hours; the text filters are
            // trimmed before querying.
            return getDataSource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate == null ? (DateTime?)null : dpDateCreatedTo.SelectedDate.Value.AddHours(24), txtSubject.Text.Trim(), quoteStageID, txtContactName.Text.Trim(), txtOrganizationName.Text.Trim(), assignedtoID);
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Reuses the list already fetched in this request, otherwise queries again with the
            // current filter controls so paging and sorting keep the filters.
            if (quoteDetails == null && user != null)
            {
                quoteDetails = searchQuotes();
            }
            RadGrid1.DataSource = quoteDetails;
        }

        protected void RadGrid1_ItemCommand(object source, GridCommandEventArgs e)
        {
            GridDataItem gdi = e.Item as GridDataItem;
            if (e.CommandName == "Edit")
            {
                Response.Redirect("EditQuote.aspx?id=" + gdi.GetDataKeyValue("QuoteID").ToString());
            }
            else if (e.CommandName == "Delete")
            {
                long quoteID = Convert.ToInt64(gdi.GetDataKeyValue("QuoteID").ToString());

                // Xoa phan tu do khoi list
                if (quoteDetails != null)
                {
                    // Drops the quote from the in-memory list, if one exists in this request,
                    // before deleting it in the database.
                    quoteDetails.Remove(quoteDetails.Where(x => x.QuoteID == quoteID).FirstOrDefault());
                }

                int ret = QuoteService.DeleteQuote(quoteID);

                // Only a return value of exactly 1 counts as success; any other value shows the
                // failure alert.
                if (ret == 1)
                {
                    ScriptManager.RegisterStartupScript(Page, GetType(), "", "alert('Delete quote successful !');", true);
                }
                else
                {
                    ScriptManager.RegisterStartupScript(Page, GetType(), "", "alert('Can not delete quote !');", true);
                }
            }

        }

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            // Lay danh sách quote
            quoteDetails = searchQuotes();

            RadGrid1.DataSource = quoteDetails;
            RadGrid1.DataBind();
        }

        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                GridPagerItem item = (GridPagerItem)e.Item;
                // Narrows the page-size combo in the pager to 50 pixels.
                RadComboBox combo = (RadComboBox)item.FindControl("PageSizeComboBox");
                combo.Width = System.Web.UI.WebControls.Unit.Pixel(50);
            }
        }

        protected void btnAddQuote_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("AddNewQuote.aspx");
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // Repeats the non-admin, non-manager test from Page_Load, hiding ASSIGN_TO and giving
            // the organization and contact columns 18% and 17% width.
            if (user != null && user.IS_ADMIN.Value == false && r.IS_MANAGER == false)
            {
                RadGrid1.MasterTableView.GetColumn("ASSIGN_TO").Visible = false;

                RadGrid1.MasterTableView.GetColumn("ORGANIZATION_NAME").ItemStyle.Width = System.Web.UI.WebControls.Unit.Percentage(18);
                RadGrid1.MasterTableView.GetColumn("ORGANIZATION_NAME").HeaderStyle.Width = System.Web.UI.WebControls.Unit.Percentage(18);

                RadGrid1.MasterTableView.GetColumn("CONTACT_NAME").ItemStyle.Width = System.Web.UI.WebControls.Unit.Percentage(17);
                RadGrid1.MasterTableView.GetColumn("CONTACT_NAME").HeaderStyle.Width = System.Web.UI.WebControls.Unit.Percentage(17);
            }
        }
        protected void lbtnExportToCSV_ServerClick(object sender, EventArgs e)
        {
            // Exports every matching row, not just the current page.
            RadGrid1.ExportSettings.IgnorePaging = true;
            RadGrid1.ExportSettings.OpenInNewWindow = true;
            RadGrid1.ExportSettings.UseItemStyles = true;

            DateTime now = DateTime.Now;

            // Month and day are appended without zero padding, so month 3 and day 7 appear as "37"
            // after the year.
            RadGrid1.ExportSettings.FileName = "Quotes_" + now.Year + now.Month + now.Day;
            // Hides the TOOLS column so it is left out of the CSV.
            RadGrid1.MasterTableView.GetColumn("TOOLS").Display = false;

            RadGrid1.MasterTableView.ExportToCSV();
        }

        
    }
}
