/*
 * Lists CRM contacts in a Telerik grid, filtered by creation date, name, organization, email,
 * phone and assignee, and lets the user edit, delete, email or export them. The first load sets
 * default filters, fills the dropdowns, loads the role and fetches the contact list. Later
 * postbacks reuse the list and filters kept in session, so paging and rebinding need no new query.
 * Users who are neither admin nor manager are pinned to their own contacts, and the page hides the
 * assignee filter, the assignee column and the CSV export from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using CRM.DataAccess;
using CRM.DataAccess.Entities;
using CRM.Business.Services;
using CRM.Encryption;
using Telerik.Web.UI;
using System.Threading;
using iTextSharp.text.pdf;
using System.Net.Mail;

namespace Web.Contact
{
    public partial class Contacts : System.Web.UI.Page
    {
        /// <summary>
        /// Static, but backed by the current request's Session, so each session keeps its own
        /// value; the "Contacts." key prefix separates it from the "User" entry set elsewhere.
        /// </summary>
        private static USER user
        {
            get { return (USER)HttpContext.Current.Session["Contacts.User"]; }
            set { HttpContext.Current.Session["Contacts.User"] = value; }
        }
        /// <summary>
        /// The last query result; NeedDataSource and Delete both work on this list instead of
        /// querying again.
        /// </summary>
        private static List<CONTACT_DETAIL> contactDetails
        {
            get { return (List<CONTACT_DETAIL>)HttpContext.Current.Session["Contacts.ContactDetails"]; }
            set { HttpContext.Current.Session["Contacts.ContactDetails"] = value; }
        }
        /// <summary>
        /// Assignee filter used by every search; null means no assignee filter.
        /// </summary>
        private static Nullable<long> assignedtoID
        {
            get { return (Nullable<long>)HttpContext.Current.Session["Contacts.AssignedToID"]; }
            set { HttpContext.Current.Session["Contacts.AssignedToID"] = value; }
        }
        private static ROLE r
        {
            get { return (ROLE)HttpContext.Current.Session["Contacts.Role"]; }
            set { HttpContext.Current.Session["Contacts.Role"] = value; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip all setup and rely on the session state set on the first load.
            if (IsPostBack)
            {
                if (user == null)
                    Response.Redirect("~/Account/Login.aspx");
                return;
            }
            // Copies the signed-in user into this page's own session entry, which later postbacks
            // check.
            user = (USER)Session["User"];
            if (user != null)
            {
                var now = DateTime.Now;
                var monthsAgo = now.AddMonths(-3);
                // Defaults to the first day of the month three months back, e.g. any day in month
                // 5 gives day 1 of month 2.
                dpDateCreatedFrom.SelectedDate = new DateTime(monthsAgo.Year, monthsAgo.Month, 1);
                dpDateCreatedTo.SelectedDate = DateTime.Now;
                LoadAllUser();
                LoadEmailTemplate();

                // ROLE_ID and IS_ADMIN must have values, since .Value on a null nullable throws
                // InvalidOperationException.
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                    assignedtoID = user.ID;
                    divAssignTo.Visible = false;
                    lbtnExportToCSV.Visible = false;
                }
                // The end bound is moved 24 hours past the picked value, so a picked date at
                // midnight covers that whole day.
                contactDetails = getDatasource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate.Value.AddHours(24), "", "", null, "", "", "", assignedtoID);
                RadGrid1.DataSource = contactDetails;
                RadGrid1.DataBind();

            }
        }

        private void LoadEmailTemplate()
        {
            ddlEmailTemplate.DataSource = EmailTemplateService.GetEmailTemplateByCondition("", "", "");
            ddlEmailTemplate.DataBind();
            // Item "-1" at index 0 stands for no template.
            ddlEmailTemplate.Items.Insert(0, new RadComboBoxItem("None", "-1"));

        }
        private void LoadAllUser()
        {
            ddlAssignedTo.Items.Clear();
            var users = UserService.ListAll();
            if (users != null)
            {
                foreach (var u in users)
                {
                    // Shown as surname then name, with the user ID as the value that the search
                    // reads back.
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(u.SUR_NAME + " " + u.NAME, u.ID.ToString()));
                }
            }
            // Inserted after the loop so the "-1" placeholder is the first item and the default
            // selection.
            ddlAssignedTo.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }
        private List<CONTACT_DETAIL> getDatasource(DateTime? dateFrom, DateTime? dateTo, string firstname, string lastname, long? OrgID, string OrgName, string primaryemail, string officephone, long? assignid)
        {

            List<CONTACT_DETAIL> lstContact = ContactService.GetContactByCondition(dateFrom, dateTo, firstname, lastname, OrgID, OrgName, primaryemail, officephone, assignid);
            // Turns a null result into an empty list, so the grid and the Delete lookup never get
            // null.
            if (lstContact == null)
            {
                lstContact = new List<CONTACT_DETAIL>();
            }
            return lstContact;
        }

        protected void RadGrid1_ItemCommand(object source, GridCommandEventArgs e)
        {
            var item = e.Item as GridDataItem;
            switch (e.CommandName)
            {
                case "Edit":
                    // Uses the row's CONTACT_ID data key, so the grid must list CONTACT_ID among
                    // its data keys.
                    Response.Redirect("EditContact.aspx?id=" + item.GetDataKeyValue("CONTACT_ID").ToString());
                    break;
                case "Delete":
                    long contactID = Convert.ToInt64(item.GetDataKeyValue("CONTACT_ID").ToString());
                    int flag = ContactService.DeleteContact(contactID);
                    // A result of 1 counts as success; the row also leaves the session list, so
                    // the next NeedDataSource rebind drops it with no new query.
                    if (flag == 1)
                    { contactDetails.Remove(contactDetails.Where(x => x.CONTACT_ID == contactID).FirstOrDefault()); RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Delete contact successful !');"); }
                    else
                    { RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete contact !');"); }
                    break;

            }
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Runs on paging, sorting and other rebinds, serving the cached list from session.
            RadGrid1.DataSource = contactDetails;
        }

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            // When the assignee filter is hidden, the user's own ID set on first load stays as the
            // filter.
            if (divAssignTo.Visible)
            {
                var assignID = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                // The "-1" placeholder means no assignee filter; any other value must be a number,
                // or Convert.ToInt64 throws.
                assignedtoID = (assignID == -1) ? null : (long?)assignID;
            }
            // An empty end date passes null instead of moving the bound by 24 hours.
            contactDetails = getDatasource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate == null ? (DateTime?)null : dpDateCreatedTo.SelectedDate.Value.AddHours(24), txtFirstName.Text.Trim(), txtLastName.Text.Trim(), null, txtOrganizationName.Text.Trim(), txtEmail.Text.Trim(), txtPhone.Text.Trim(), assignedtoID);
            RadGrid1.DataSource = contactDetails;
            RadGrid1.DataBind();
            Thread.Sleep(1000);

        }
        protected void btnAddContact_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("AddNewContact.aspx");
        }

        protected void sendEmail_Click(object sender, EventArgs e)
        {
            LinkButton lbsender = sender as LinkButton;
            EMAIL_TEMPLATE emailTemplate = new EMAIL_TEMPLATE();
            emailTemplate.SUBJECT = " ";
            emailTemplate.MESSAGE = " ";
            // ddlEmailTemplate's value must parse as a number; "None" sends -1 to the service.
            EMAIL_TEMPLATE template = EmailTemplateService.GetEmailTemplateByID(Convert.ToInt64(ddlEmailTemplate.SelectedValue));
            // If the service returns null, the single-space subject and body stay as the defaults.
            if (template != null)
            {
                emailTemplate = template;
            }

            // The clicked link's text is used as the recipient address.
            string mail = lbsender.Text;
            // Values are URI-escaped for the mailto link, then escaped again to sit inside a
            // JavaScript string literal; setting parent.location makes the mail client open from
            // the parent frame.
            String script = "parent.location='mailto:" + HttpUtility.JavaScriptStringEncode(mail)
                + "?Subject=" + HttpUtility.JavaScriptStringEncode(Uri.EscapeDataString(emailTemplate.SUBJECT ?? ""))
                + "&Body=" + HttpUtility.JavaScriptStringEncode(Uri.EscapeDataString(emailTemplate.MESSAGE ?? "")) + "';";
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "", script, true);
        }
        private void LoadAllUser(RadComboBox ddlAssignedTo)
        {
            ddlAssignedTo.Items.Clear();
            var users = UserService.ListAll();
            if (users != null)
            {
                foreach (var u in users)
                {
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(u.SUR_NAME + " " + u.NAME, u.ID.ToString()));
                }
            }
        }

        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pagerItem = (GridPagerItem)e.Item;
                RadComboBox PageSizeCombo = (RadComboBox)pagerItem.FindControl("PageSizeComboBox");
                // Narrows the pager's page-size combo to 50 pixels.
                PageSizeCombo.Width = Unit.Pixel(50);

            }
        }
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // Restricted users lose the assignee column, and the name columns grow to 20 percent
            // each.
            if (user != null && !user.IS_ADMIN.Value && !r.IS_MANAGER)
            {
                RadGrid1.MasterTableView.GetColumn("ASSIGN_TO").Visible = false;
                RadGrid1.MasterTableView.GetColumn("SUR_NAME").ItemStyle.Width = Unit.Percentage(20);
                RadGrid1.MasterTableView.GetColumn("SUR_NAME").HeaderStyle.Width = Unit.Percentage(20);
                RadGrid1.MasterTableView.GetColumn("NAME").ItemStyle.Width = Unit.Percentage(20);
                RadGrid1.MasterTableView.GetColumn("NAME").HeaderStyle.Width = Unit.Percentage(20);
            }
            
             var tableView = RadGrid1.MasterTableView;
             foreach (GridGroupHeaderItem headerItem in tableView.GetItems(GridItemType.GroupHeader))
             {
                 // The group's first data row supplies the OrgID key, so each group header needs
                 // at least one child row.
                 var item = headerItem.GetChildItems()[0] as GridDataItem;
                 var orgID = item.GetDataKeyValue("OrgID");
                 string headerText = headerItem.DataCell.Text;
                 Label label = new Label();
                 label.ID = "lblGroupHeader";
                 // Contacts with no organization are shown as "NULL"; otherwise the
                 // "ORGANIZATION_NAME: " prefix is removed, so "ORGANIZATION_NAME: X" becomes "X".
                 label.Text = orgID == null ? "NULL" : headerText.Replace("ORGANIZATION_NAME: ","");
                 label.ForeColor = System.Drawing.Color.Blue;
                 // The cell's controls are cleared first, so the blue label is the only thing the
                 // header shows.
                 headerItem.DataCell.Controls.Clear();
                 headerItem.DataCell.Controls.Add(label);

             }
        }

        protected void lbtnExportToCSV_ServerClick(object sender, EventArgs e)
        {

            // Exports every row, not just the current page.
            RadGrid1.ExportSettings.IgnorePaging = true;
            RadGrid1.ExportSettings.OpenInNewWindow = true;
            RadGrid1.ExportSettings.UseItemStyles = true;
            var now = DateTime.Now;
            // Month and day are not zero-padded, so for example 11 January and 1 November give the
            // same name part "20xx111".
            RadGrid1.ExportSettings.FileName = "Contacts_" + now.Year + now.Month + now.Day ;
            // The TOOLS column is hidden, so it is left out of the CSV.
            RadGrid1.MasterTableView.GetColumn("TOOLS").Display = false;
            RadGrid1.MasterTableView.ExportToCSV();
        }


        protected void btnExportToPDF_ServerClick(object sender, EventArgs e)
        {
           
        }



    }
}
