/*
 * Runs a popup search for organizations by company name, contact number and primary email within a
 * creation-date range, shown in a RadGrid. First load sets default dates, limits ordinary users to
 * their own assignments and caches the result list in session. NeedDataSource rebinds that cached
 * list on grid requests. Searches trim the text fields and reuse the assignee fixed on first load.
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
    public class Organization : System.Web.UI.Page
    {
        private USER user { get { return (USER)Session["Organization.user"]; } set { Session["Organization.user"] = value; } }
        private List<ORGANIZATION> orgs { get { return (List<ORGANIZATION>)Session["Organization.orgs"]; } set { Session["Organization.orgs"] = value; } }
        private ROLE r { get { return (ROLE)Session["Organization.r"]; } set { Session["Organization.r"] = value; } }
        private long? assignedToID { get { return (long?)ViewState["assignedToID"]; } set { ViewState["assignedToID"] = value; } }

        protected RadCodeBlock RadCodeBlock;
        protected HtmlForm form1;
        protected RadScriptManager RadScriptManager1;
        protected RadAjaxLoadingPanel RadAjaxLoadingPanel2;
        protected RadAjaxManager RadAjaxManager1;
        protected Panel mainPanel;
        protected Panel Panel1;
        protected TextBox txtCompanyName;
        protected TextBox txtContactNumber;
        protected TextBox txtPrimaryEmail;
        protected RadDatePicker dpDateCreatedFrom;
        protected RadDatePicker dpDateCreatedTo;
        protected LinkButton btnSearch;
        protected RadGrid RadGrid1;

        /// <summary>
        /// Wraps the service call so a null result becomes an empty list for the grid and the
        /// cache.
        /// </summary>
        private List<ORGANIZATION> getDataSource(DateTime? dateFrom,DateTime? dateTo,long? assignedToID,string orgname,string conNumber,string primaryemail)
        {
            List<ORGANIZATION> orgs = OrganizationService.GetCompanyByCondition(dateFrom, dateTo, assignedToID, orgname, conNumber, primaryemail);
            if (orgs == null)
            {
                orgs= new List<ORGANIZATION>();
            }
            return orgs;
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
                return;
            }

            user = (USER)Session["User"];

            if (user != null)
            {
                dpDateCreatedFrom.SelectedDate = new DateTime(DateTime.Now.AddMonths(-3).Year, DateTime.Now.AddMonths(-3).Month, 1);
                dpDateCreatedTo.SelectedDate = DateTime.Now;

                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                assignedToID = null;
                // Only admins and managers search every assignee; the value is held in view state
                // and nothing on this page changes it later.
                if (user.IS_ADMIN.Value == false && r.IS_MANAGER == false)
                {
                    assignedToID = user.ID;
                }

                // Dates run from the first of the month three months back to a day past now, and
                // the text filters start empty.
                orgs = getDataSource(dpDateCreatedFrom.SelectedDate,dpDateCreatedTo.SelectedDate.Value.AddHours(24), assignedToID, "", "", "");
                RadGrid1.DataSource = orgs;
                RadGrid1.DataBind();
            }
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            RadGrid1.DataSource = orgs;
        }

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            // A cleared end date gives no upper bound; otherwise it is extended by 24 hours so the
            // chosen end day falls inside the range.
            orgs = getDataSource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate == null ? (DateTime?)null : dpDateCreatedTo.SelectedDate.Value.AddHours(24), assignedToID, txtCompanyName.Text.Trim(), txtContactNumber.Text.Trim(), txtPrimaryEmail.Text.Trim());
            RadGrid1.DataSource = orgs;
            RadGrid1.DataBind();
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // On the InitialPageLoad request, the server waits one second and then shows Panel1.
            if (e.Argument == "InitialPageLoad")
            {
                System.Threading.Thread.Sleep(1000);
                Panel1.Style["display"] = "block";
            }
        }
    }
}
