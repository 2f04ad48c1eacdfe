/*
 * Shows the sales pipeline of contacts in a RadGrid grouped by final step, with filters for
 * assignee, status and a yes/no/all answer, and opens a mailto link for a contact's email using an
 * optional template. On first load, the session user's role decides whether the list is limited to
 * that user's own contacts. The result list is kept in session so NeedDataSource can rebind it for
 * grid requests without a new query. A search replaces that list, and PreRender then hides the
 * assignee column for ordinary users and rewrites each group header with a stage name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Telerik.Web.UI;

namespace Web.SalesPipeline
{
    public class SalesPipeline : System.Web.UI.Page
    {
        /// <summary>
        /// Page state lives under page-prefixed session keys so it survives this page's postbacks;
        /// the assignee filter lives in view state instead and travels with the form.
        /// </summary>
        private ROLE r { get { return (ROLE)Session["SalesPipeline.r"]; } set { Session["SalesPipeline.r"] = value; } }
        private USER user { get { return (USER)Session["SalesPipeline.user"]; } set { Session["SalesPipeline.user"] = value; } }
        private List<CONTACT_DETAIL> contactDetails { get { return (List<CONTACT_DETAIL>)Session["SalesPipeline.contactDetails"]; } set { Session["SalesPipeline.contactDetails"] = value; } }
        private long? assignedtoID { get { return (long?)ViewState["assignedtoID"]; } set { ViewState["assignedtoID"] = value; } }

        protected HtmlGenericControl divAssignTo;
        protected RadComboBox ddlAssignedTo;
        protected RadComboBox ddlStatus;
        protected HtmlGenericControl divrbtnSelect;
        protected RadButton rbtnYes;
        protected RadButton rbtnNo;
        protected RadButton rbtnAll;
        protected HtmlButton btnSearch;
        protected RadComboBox ddlEmailTemplate;
        protected RadGrid RadGrid1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks keep the state built on first load; only the login is rechecked, and
            // Response.Redirect ends the request when the session user is gone.
            if (IsPostBack)
            {
                if (Session["User"] == null)
                {
                    Response.Redirect("~/Account/Login.aspx");
                }
                return;
            }

            user = (USER)Session["User"];

            if (user != null)
            {
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                assignedtoID = null;

                // Users who are neither admins nor managers are pinned to their own ID and lose
                // the assignee picker, which btnSearch_ServerClick reads as the signal to use the
                // session user's ID.
                if (user.IS_ADMIN.Value == false && r.IS_MANAGER == false)
                {
                    assignedtoID = user.ID;
                    divAssignTo.Visible = false;
                }

                LoadAllUser(ddlAssignedTo);

                LoadEmailTemplate();

                contactDetails = getDatasource(assignedtoID,null,null);
                RadGrid1.DataSource = contactDetails;
                RadGrid1.DataBind();
            }
        }

        private void LoadEmailTemplate()
        {
            ddlEmailTemplate.DataSource = EmailTemplateService.GetEmailTemplateByCondition("", "", "");
            ddlEmailTemplate.DataBind();
            // The None item with value -1 is inserted after binding so it sits first;
            // sendEmail_Click converts the selected value to a number, so item values must be
            // numeric.
            ddlEmailTemplate.Items.Insert(0,new RadComboBoxItem("None","-1"));
        }

        protected void sendEmail_Click(object sender, EventArgs e)
        {
            // The clicked link's text is taken as the recipient address.
            LinkButton lbtn = sender as LinkButton;

            // Subject and message start as a single space and are replaced only when a template
            // with the selected ID is returned; None carries -1.
            EMAIL_TEMPLATE et = new EMAIL_TEMPLATE();
            et.SUBJECT = " ";
            et.MESSAGE = " ";

            EMAIL_TEMPLATE etTemp = EmailTemplateService.GetEmailTemplateByID(Convert.ToInt64(ddlEmailTemplate.SelectedValue));

            if (etTemp != null)
            {
                et=etTemp;
            }

            string leadEmail = lbtn.Text;

            // Spaces become %20 and CRLF breaks become %0A in the message before the whole mailto
            // URL is encoded as a JavaScript string; the script sets the parent window's location,
            // so the mail client opens from the host page.
            string strScript = "parent.location='" + HttpUtility.JavaScriptStringEncode("mailto:" + leadEmail + "?Subject=" + et.SUBJECT + "&Body=" + et.MESSAGE.Replace(" ", "%20").Replace("\r\n", "%0A")) + "';";

            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "", strScript, true);

        }
        
        /// <summary>
        /// Rebuilds the assignee list with one item per user, showing surname then name and valued
        /// by user ID, and an All item (-1) on top; a null service result leaves the list empty and
        /// without All.
        /// </summary>
        private void LoadAllUser(RadComboBox ddlAssignedTo)
        {
            ddlAssignedTo.Items.Clear();

            List<USER> lstUser = UserService.ListAll();
            if (lstUser != null)
            {
                foreach (USER user in lstUser)
                {
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(user.SUR_NAME + " " + user.NAME, user.ID.ToString()));
                }
                ddlAssignedTo.Items.Insert(0, new RadComboBoxItem("All", "-1"));
            }
        }

        /// <summary>
        /// A null service result becomes an empty list, so neither the grid nor the session cache
        /// holds null.
        /// </summary>
        private List<CONTACT_DETAIL> getDatasource(long? assignid,string finalStep,bool? value)
        {
            List<CONTACT_DETAIL> lstContacts = ContactService.GetSalesPipeline(assignid,finalStep,value);
            if (lstContacts == null)
            {
                lstContacts= new List<CONTACT_DETAIL>();
            }
            return lstContacts;
        }

        /// <summary>
        /// Rebinds the cached list instead of querying again, so paging shows the rows of the last
        /// search.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            RadGrid1.DataSource = contactDetails;
        }

        private bool? getNewBoolValue(bool value)
        {
            if (!value)
            {
                return null;
            }
            else return value;
            
        }
        
        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            string finalStep = null;
            bool? stepAnswer=null;

            // Status value "0" means no status filter, so finalStep stays null.
            if (ddlStatus.SelectedValue != "0")
            {
                finalStep = ddlStatus.SelectedValue;
            }

            // With All unchecked, the answer is true for Yes and false otherwise; with All
            // checked, it stays null.
            if (rbtnAll.Checked == false)
            {
                stepAnswer = rbtnYes.Checked;
            }

            // A visible picker supplies the assignee, and -1 (All) becomes null. Example: picking
            // the user with ID 7 stores 7, while picking All stores null, the same value admins
            // and managers get on first load.
            long assignID = divAssignTo.Visible ? Convert.ToInt64(ddlAssignedTo.SelectedValue) : ((USER)Session["User"]).ID;
            assignedtoID = assignID == -1 ? null : (long?)assignID;

            contactDetails = getDatasource(assignedtoID, finalStep, stepAnswer);

            RadGrid1.DataSource = contactDetails;
            RadGrid1.DataBind();
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // Ordinary users see only their own contacts, so the assignee column is hidden and the
            // email column is set to 20% and the status note column to 30%.
            if (user != null && user.IS_ADMIN.Value == false && r.IS_MANAGER == false)
            {
                RadGrid1.MasterTableView.GetColumn("ASSIGN_TO").Visible = false;

                RadGrid1.MasterTableView.GetColumn("PRIMARY_EMAIL").ItemStyle.Width = Unit.Percentage(20);
                RadGrid1.MasterTableView.GetColumn("PRIMARY_EMAIL").HeaderStyle.Width = Unit.Percentage(20);
                RadGrid1.MasterTableView.GetColumn("STATUS_NOTE").ItemStyle.Width = Unit.Percentage(30);
                RadGrid1.MasterTableView.GetColumn("STATUS_NOTE").HeaderStyle.Width = Unit.Percentage(30);
          
            }

            GridTableView view = RadGrid1.MasterTableView;

            // Each group header reads the final step from its first child row, which needs
            // STATUS_FINAL_STEP among the grid's data key names and at least one data row per
            // group.
            foreach (GridGroupHeaderItem header in view.GetItems(GridItemType.GroupHeader))
            {
                GridDataItem item = header.GetChildItems()[0] as GridDataItem;

                // obtain the raw data from the item object 
                string finalStep = item.GetDataKeyValue("STATUS_FINAL_STEP").ToString().Trim();

                string summaryText = string.Empty;

                // Show the stage name according to the raw data 
                switch (finalStep)
                {
                    case "1":
                        summaryText = "Appointment";
                        break;
                    case "2":
                        summaryText = "Quotation Issue";
                        break;
                    case "31":
                        summaryText = "Deposit Collected";
                        break;
                    case "32":
                        summaryText = "Deposit Invoice Issue";
                        break;
                    case "4":
                        summaryText = "Full Invoice Issue";
                        break;
                    case "5":
                        summaryText = "Payment Collection";
                        break;
                    default:
                        summaryText = "NULL";
                        break;
                }

                Label lbl = new Label();
                lbl.ID = "lblGroupHeader";
                lbl.Text = summaryText;

                lbl.ForeColor = System.Drawing.Color.Blue;

                // Clear the initial content and add the label to the group cell 
                header.DataCell.Controls.Clear();
                header.DataCell.Controls.Add(lbl);
                header.ForeColor = System.Drawing.Color.White;
                
            }
        }

        protected void RadGrid1_ItemCreated(object sender, Telerik.Web.UI.GridItemEventArgs e)
        {
            // Narrows the grid pager's built-in page-size combo to 50 pixels.
            if (e.Item is GridPagerItem)
            {
                GridPagerItem item = (GridPagerItem)e.Item;
                RadComboBox combo = (RadComboBox)item.FindControl("PageSizeComboBox");
                combo.Width = Unit.Pixel(50);
            }
        }
    }
}
