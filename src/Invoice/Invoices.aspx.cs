/*
 * Lists invoices in a Telerik grid filtered by creation date range, status, invoice number,
 * organization name and assignee, and exports the list to CSV. Every request rebuilds user, role
 * and assignedtoID in Page_Load, and later handlers rely on them. Users who are neither admin nor
 * manager are always limited to their own invoices and lose the assignee filter, the CSV link and
 * the ASSIGN_TO column. The first load fills the filters with defaults and binds the grid.
 * Searches and grid rebinding re-read the filter controls through getFilteredDataSource, which
 * passes them to getDataSource.
 */
using CRM.Business;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace Web.Invoice
{
    public partial class Invoices : System.Web.UI.Page
    {
        USER user;
        Nullable<Int64> assignedtoID = null;
        /// <summary>
        /// Page fields live for one request only, so this list is null on postbacks until a handler
        /// fills it.
        /// </summary>
        List<INVOICE_DETAIL> invoiceDetails;
        CRM.DataAccess.Entities.ROLE r;

        protected void Page_Load(object sender, EventArgs e)
        {
            user = (USER)Session["User"];
            if (user != null)
            {
                // This runs before the postback check, so event handlers also see the role and the
                // restricted assignedtoID.
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                    assignedtoID = user.ID;
            }
            if (IsPostBack)
                return;
            if (user != null)
            {
                //Loading form default
                DateTime dtime = DateTime.Now;
                // The default range starts on day 1 of the month three months back. A load on any
                // day of month 5 starts it on day 1 of month 2, and in months 1 to 3 AddMonths
                // also rolls the year back.
                DateTime threeMonthsAgo = dtime.AddMonths(-3);
                dpDateCreatedFrom.SelectedDate = new DateTime(threeMonthsAgo.Year, threeMonthsAgo.Month, 1);
                dpDateCreatedTo.SelectedDate = DateTime.Now;



                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                    divAssignTo.Visible = false;
                    lbtnExportToCSV.Visible = false;
                }

                // The upper bound moves 24 hours ahead so invoices created later on the chosen end
                // day still fall inside the range.
                invoiceDetails = getDataSource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate.Value.AddHours(24), null, "",
                                                "", assignedtoID);
                RadGrid1.DataSource = invoiceDetails;
                RadGrid1.DataBind();

                ddlStatus.DataSource = InvoiceService.GetAllInvoiceStatus();
                ddlStatus.DataBind();
                // "-1" is the no-filter value that getFilteredDataSource checks for.
                ddlStatus.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));

                LoadAllUser(ddlAssignedTo);
                // The placeholder is inserted only when there are users to choose from.
                if (ddlAssignedTo.Items.Count > 0)
                    ddlAssignedTo.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));

                ViewState["CurrentStatusFilter"] = "-1";
                ViewState["CurrentAssignToFilter"] = "-1";
            }
        }

        /// <summary>
        /// Never returns null: a null result from the service becomes an empty list, so binding the
        /// grid needs no null check.
        /// </summary>
        List<INVOICE_DETAIL> getDataSource(DateTime? dateFrom, DateTime? dateTo, Int64? status_ID, string invoiceNumber,
                                            string orgName, Int64? assignUser_ID)
        {
            List<INVOICE_DETAIL> invoiceList = InvoiceService.GetInvoiceByCondition(dateFrom, dateTo, status_ID,
                                                                                    invoiceNumber, orgName, assignUser_ID);
            if (invoiceList == null)
                invoiceList = new List<INVOICE_DETAIL>();
            return invoiceList;
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // A search or the first load may already have set the list. Otherwise, for paging,
            // sorting or grouping postbacks, it is rebuilt from the current filter controls, or
            // left empty when no user is in session.
            if (invoiceDetails == null)
                invoiceDetails = user != null ? getFilteredDataSource() : new List<INVOICE_DETAIL>();
            RadGrid1.DataSource = invoiceDetails;
        }

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            if (user == null)
                return;
            invoiceDetails = getFilteredDataSource();

            RadGrid1.DataSource = invoiceDetails;
            RadGrid1.DataBind();
        }

        private List<INVOICE_DETAIL> getFilteredDataSource()
        {
            Nullable<Int64> status_ID = null;
            if (ddlStatus.SelectedValue != "-1")
                status_ID = Convert.ToInt64(ddlStatus.SelectedValue);
            // Only admins and managers see the assignee box; their choice replaces assignedtoID,
            // and -1 means all users. For everyone else the ID set from the role in Page_Load
            // stays.
            if (divAssignTo.Visible)
            {
                long selectedValue = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                assignedtoID = selectedValue == -1 ? (long?)null : selectedValue;
            }

            // An empty end date stays null, meaning no upper bound; text filters are trimmed
            // before use.
            return getDataSource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate == null ? (DateTime?)null : dpDateCreatedTo.SelectedDate.Value.AddHours(24),
                                 status_ID, txtInvoiceNumber.Text.Trim(), txtOrganizationName.Text.Trim(), assignedtoID);
        }

        protected void RadGrid1_ItemCommand(object source, GridCommandEventArgs e)
        {
            GridDataItem item = e.Item as GridDataItem;
            switch (e.CommandName)
            {
                case RadGrid.EditCommandName:
                    // The edit page receives the row's InvoiceID data key as its id query value.
                    Response.Redirect("EditInvoice.aspx?id=" + item.GetDataKeyValue("InvoiceID").ToString());
                    break;

                default:
                    break;
            }
        }

        void LoadAllUser(RadComboBox ddlAssignedTo)
        {
            ddlAssignedTo.Items.Clear();
            List<USER> userList = UserService.ListAll();
            if (userList != null)
            {
                foreach (USER item in userList)
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(item.SUR_NAME + " " + item.NAME, item.ID.ToString()));
            }
        }

        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                // Runs for every pager item the grid creates and narrows its page-size combo.
                GridPagerItem pager = (GridPagerItem)e.Item;
                //get reference to the RadComboBox control
                RadComboBox combo = (RadComboBox)pager.FindControl("PageSizeComboBox");
                //change width
                combo.Width = Unit.Pixel(50);
            }
        }

        protected void btnAddInvoice_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("AddNewInvoice.aspx");
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // Restricted users do not get the assignee column, so the freed width goes to the
            // invoice number and contact name columns.
            if (user != null && !user.IS_ADMIN.Value && !r.IS_MANAGER)
            {
                RadGrid1.MasterTableView.GetColumn("ASSIGN_TO").Visible = false;
                RadGrid1.MasterTableView.GetColumn("INVOICE_NUMBER").ItemStyle.Width = Unit.Percentage(15);
                RadGrid1.MasterTableView.GetColumn("INVOICE_NUMBER").HeaderStyle.Width = Unit.Percentage(15);
                RadGrid1.MasterTableView.GetColumn("CONTACT_NAME").ItemStyle.Width = Unit.Percentage(20);
                RadGrid1.MasterTableView.GetColumn("CONTACT_NAME").HeaderStyle.Width = Unit.Percentage(20);
            }


            foreach (GridGroupHeaderItem item in RadGrid1.MasterTableView.GetItems(GridItemType.GroupHeader))
            {
                // Each group header takes the OrgID key of its first child row. A null key labels
                // the group "NULL"; otherwise the "ORGANIZATION_NAME: " prefix is stripped from
                // the header text.
                GridDataItem dataItem = item.GetChildItems()[0] as GridDataItem;
                object value = dataItem.GetDataKeyValue("OrgID");
                //get the value that is grouped by to find the group retated cells for this item
                string text = item.DataCell.Text;
                Label lbl = new Label();
                lbl.ID = "lblGroupHeader";
                lbl.Text = value == null ? "NULL" : text.Replace("ORGANIZATION_NAME: ", "");
                lbl.ForeColor = System.Drawing.Color.Blue;
                //find the generated label in the cell and replace its text with custom value
                item.DataCell.Controls.Clear();
                item.DataCell.Controls.Add(lbl);
            }
        }

        protected void lbtnExportToCSV_ServerClick(object sender, EventArgs e)
        {
            // IgnorePaging exports every row, not only the current page; the TOOLS column is
            // hidden so it does not appear in the file.
            RadGrid1.ExportSettings.IgnorePaging = true;
            RadGrid1.ExportSettings.OpenInNewWindow = true;
            RadGrid1.ExportSettings.UseItemStyles = true;
            DateTime now = DateTime.Now;
            // Year, month and day are joined without padding, so month 1 day 12 and month 11 day 2
            // of the same year give the same name.
            RadGrid1.ExportSettings.FileName = "Invoices_" + now.Year + now.Month + now.Day;
            RadGrid1.MasterTableView.GetColumn("TOOLS").Display = false;
            RadGrid1.MasterTableView.ExportToCSV();
        }
    }
}
