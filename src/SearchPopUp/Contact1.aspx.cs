/*
 * Runs a popup search for contacts, optionally limited to one organization given in the query
 * string, and lists the results in a RadGrid. First load sets default creation dates, fixes the
 * assignee for ordinary users and takes the organization ID from the URL. It then caches the
 * result in session for NeedDataSource. The search button reruns the query with the typed names
 * and email, keeping the organization and assignee fixed on first load.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Telerik.Web.UI;

namespace Web.SearchPopUp
{
    public class Contact1 : System.Web.UI.Page
    {
        private USER user { get { return (USER)Session["Contact1.user"]; } set { Session["Contact1.user"] = value; } }
        private List<CONTACT_DETAIL> contactDetails { get { return (List<CONTACT_DETAIL>)Session["Contact1.contactDetails"]; } set { Session["Contact1.contactDetails"] = value; } }
        private ROLE r { get { return (ROLE)Session["Contact1.r"]; } set { Session["Contact1.r"] = value; } }
        /// <summary>
        /// The getter turns a missing value into an empty string, so an absent OrgID parameter
        /// reads back as "".
        /// </summary>
        private string requestFind { get { return (string)ViewState["requestFind"] ?? string.Empty; } set { ViewState["requestFind"] = value; } }
        private long? assignedtoID { get { return (long?)ViewState["assignedtoID"]; } set { ViewState["assignedtoID"] = value; } }
        private long? OrgID { get { return (long?)ViewState["OrgID"]; } set { ViewState["OrgID"] = value; } }

        protected RadCodeBlock RadCodeBlock;
        protected HtmlForm form1;
        protected RadScriptManager RadScriptManager1;
        protected RadAjaxLoadingPanel RadAjaxLoadingPanel2;
        protected RadAjaxManager RadAjaxManager1;
        protected Panel mainPanel;
        protected Panel Panel1;
        protected TextBox txtFirstName;
        protected TextBox txtLastName;
        protected TextBox txtPrimaryEmail;
        protected RadDatePicker dpDateCreatedFrom;
        protected RadDatePicker dpDateCreatedTo;
        protected LinkButton btnSearch;
        protected RadGrid RadGrid1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
                return;
            }

            user = (USER)Session["User"];

            if (user != null)
            {
                // The default range starts on day 1 of the month three months back and ends now.
                dpDateCreatedFrom.SelectedDate = new DateTime(DateTime.Now.AddMonths(-3).Year, DateTime.Now.AddMonths(-3).Month, 1);
                dpDateCreatedTo.SelectedDate = DateTime.Now;

                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                assignedtoID = null;
                // Only admins and managers search across all assignees; others stay limited to
                // their own ID for every later search too.
                if (user.IS_ADMIN.Value == false && r.IS_MANAGER == false)
                {
                    assignedtoID = user.ID;
                }

                requestFind = Request.QueryString["OrgID"];

                String OrgName = Request.QueryString["OrgName"];

                // Because of the getter, the Trim test is what detects a missing OrgID, and a
                // non-numeric value makes Convert.ToInt64 throw. The company name is HTML-encoded
                // before it goes into the title.
                if (requestFind != null && requestFind.Trim() != "")
                {
                    OrgID = Convert.ToInt64(requestFind);
                    Title = "Search contact in \"" + HttpUtility.HtmlEncode(OrgName) + "\" company";
                }else
                {
                    OrgID = null;
                }

                // Adding 24 hours moves the upper bound one day past the chosen end date.
                contactDetails = getDatasource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate.Value.AddHours(24), "", "", OrgID, "", "", "",assignedtoID);
                RadGrid1.DataSource = contactDetails;
                RadGrid1.DataBind();
            }
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            RadGrid1.DataSource = contactDetails;
        }

        private List<CONTACT_DETAIL> getDatasource(DateTime? dateFrom,DateTime? dateTo,string firstname,string lastname,long? OrgID,string OrgName,string primaryemail,string officephone,long? assignid)
        {
            List<CONTACT_DETAIL> lstContacts = ContactService.GetContactByCondition(dateFrom, dateTo, firstname, lastname, OrgID, OrgName, primaryemail, officephone,assignid);
            if (lstContacts == null)
            {
                lstContacts= new List<CONTACT_DETAIL>();
            }
            return lstContacts;
        }

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            // A cleared end date gives no upper bound; otherwise it is extended by 24 hours as on
            // first load. Organization name and office phone are always passed empty.
            contactDetails = getDatasource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate == null ? (DateTime?)null : dpDateCreatedTo.SelectedDate.Value.AddHours(24), txtFirstName.Text, txtLastName.Text, OrgID, "", txtPrimaryEmail.Text, "",assignedtoID);

            RadGrid1.DataSource = contactDetails;
            RadGrid1.DataBind();
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // On the client's InitialPageLoad request, the server waits one second and then sets
            // Panel1 to display in the AJAX response.
            if (e.Argument == "InitialPageLoad")
            {
                System.Threading.Thread.Sleep(1000);
                Panel1.Style["display"] = "block";
            }
        }
    }
}
