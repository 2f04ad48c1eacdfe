/*
 * Builds and saves a new company record from a data-entry form. Page_Load reloads the signed-in
 * user and role on every request, and on the first visit it remembers the referring page and fills
 * the industry, rating, type and assigned-to lists. The save and cancel handlers run after
 * Page_Load and depend on the user and role it loaded. Saving copies every form field into an
 * ORGANIZATION entity, turning the "-1" placeholder choices into nulls, and shows a client message
 * based on the service's integer result.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using System.Collections.Generic;
using System.Web.Services;

using CRM.Business.Services;
using CRM.DataAccess.Entities;

namespace Web.Company
{
    public partial class AddNewCompany : System.Web.UI.Page
    {
        private long? assignedToID = null;
        /// <summary>
        /// Loaded from session on every request, because page fields do not survive between
        /// postbacks.
        /// </summary>
        private USER user;
        private ROLE r;

        /// <summary>
        /// Kept in ViewState, so the referring address captured on the first visit is still there
        /// when Cancel posts back; it reads as an empty string when nothing was stored.
        /// </summary>
        private string prevPage
        {
            get { return ViewState["PrevPage"] as string ?? String.Empty; }
            set { ViewState["PrevPage"] = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            user = (USER)Session["User"];

            // The role is resolved before the postback check so that the save handler, which runs
            // after Page_Load, can test IS_MANAGER.
            if (user != null)
                r = RoleService.GetRoleByID((Int64)user.ROLE_ID);
            else if (IsPostBack)
                Response.Redirect("~/Account/Login.aspx");

            // The referrer capture and list loading below run only on the first visit; on
            // postbacks the lists keep their items and selections from ViewState.
            if (IsPostBack)
                return;

            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString(); 
                hdntxtPrevPage.Value = prevPage;
            }

            if (user != null)
            {
                // Users who are neither admins nor managers cannot choose an assignee, so the
                // assigned-to block is hidden and the save handler assigns the company to them
                // instead.
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                    assignedToID = user.ID;
                    divAssignedTo.Visible = false;
                }


                txtCompanyWebsite.Attributes.Add("onblur", "CheckNull();");
                txtPrimaryEmail.Attributes.Add("onblur", "CheckNull();");
                txtSecondaryEmail.Attributes.Add("onblur", "CheckNull();");

                LoadOrgIndustry();
                LoadOrgRating();
                LoadOrgType();
                LoadAllUser();
            }
        }

        private void LoadOrgType()
        {
            ddlType.DataSource = OrganizationService.GetOrganizationType();
            ddlType.DataBind();
            // Index 0 holds a "-1" placeholder, which addNewOrganization turns into a null id.
            ddlType.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        private void LoadOrgRating()
        {
            ddlRating.DataSource = OrganizationService.GetOrganizationRating();
            ddlRating.DataBind();
            ddlRating.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        private void LoadOrgIndustry()
        {
            DdlIndustry.DataSource = OrganizationService.GetOrganizationIndustry();
            DdlIndustry.DataBind();
            DdlIndustry.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        private void LoadAllUser()
        {
            // Lists every user as "SUR_NAME NAME", with the user ID as the value; unlike the other
            // lists it has no placeholder entry.
            ddlAssignedTo.Items.Clear();

            List<USER> users = UserService.ListAll();
            if (users == null)
                return;

            foreach (USER user in users)
            {
                ddlAssignedTo.Items.Add(new RadComboBoxItem(user.SUR_NAME+ " " +user.NAME, user.ID.ToString())); 
            }
        }

        /// <summary>
        /// Returns the service's result unchanged; btn_Save_Click treats 1 as success. Creation and
        /// modification dates get the same timestamp.
        /// </summary>
        private int addNewOrganization()
        {
            ORGANIZATION org = new ORGANIZATION();
            DateTime currentDate = DateTime.Now;
            org.CREATED_BY =user.ID;
            org.DATE_ENTERED = currentDate;
            org.DATE_MODIFIED = currentDate;
            org.ORGANIZATION_NAME = txtOrganizationName.Text;
            org.COMPANY_WEBSITE = txtCompanyWebsite.Text;
            org.CONTACT_NUMBER = txtContactNumber.Text;
            org.TICKER_SYMBOL = txtTickerSymbol.Text;
            org.FAX = txtFax.Text;

            // An empty hidden field means no parent organization; a value is converted with
            // Convert.ToInt64, which throws on non-numeric text.
            if (hdntxtOrgID.Value!="")
                org.MEMBER_OF_ORG_ID = Convert.ToInt64(hdntxtOrgID.Value);
            else
                org.MEMBER_OF_ORG_ID = null;
            org.PHONE_SECONDARY = txtSecondaryPhone.Text;
            org.EMPLOYEE = txtEmployees.Text;
            org.PRIMARY_EMAIL = txtPrimaryEmail.Text;
            org.SECONDARY_EMAIL = txtSecondaryEmail.Text;
            org.OWNERSHIP = txtOwnership.Text;

            if (DdlIndustry.SelectedValue != "-1")
                org.INDUSTRY_ID = Convert.ToInt64(DdlIndustry.SelectedValue);
            else
                org.INDUSTRY_ID = null;

            if (ddlRating.SelectedValue != "-1")
                org.RATING_ID = Convert.ToInt64(ddlRating.SelectedValue);
            else
                org.RATING_ID = null;

            if (ddlType.SelectedValue != "-1")
                org.TYPE_ID = Convert.ToInt64(ddlType.SelectedValue);
            else
                org.TYPE_ID = null;

            // Restricted users are always assigned to themselves, whatever the hidden dropdown
            // holds; for others the selected user ID is used, and null only when nothing is
            // selected.
            if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
            {
                org.ASSIGN_TO = user.ID;
            }
            else if (ddlAssignedTo.SelectedItem != null)
            {
                org.ASSIGN_TO = Convert.ToInt64(ddlAssignedTo.SelectedValue);
            }
            else org.ASSIGN_TO = null;

            org.COMPANY_REGISTRATION_NUMBER = txtCompanyRegistrationNumber.Text;

            org.OFFICE_ADDRESS = txtOfficeAddress.Text;
            org.HOME_ADDRESS = txtHomeAddress.Text;
            org.OFFICE_PO_BOX = txtOfficePOBox.Text;
            org.HOME_PO_BOX = txtHomePOBox.Text;
            org.OFFICE_CITY = txtOfficeCity.Text;
            org.HOME_CITY = txtHomeCity.Text;
            org.OFFICE_STATE = txtOfficeState.Text;
            org.HOME_STATE = txtHomeState.Text;
            org.OFFICE_POSTAL_CODE = txtOfficePostalCode.Text;
            org.HOME_POSTAL_CODE = txtHomePostalCode.Text;
            org.OFFICE_COUNTRY = txtOfficeCountry.Text;
            org.HOME_COUNTRY = txtHomeCountry.Text;

            return OrganizationService.AddNewOrganization(org);
        }
        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Goes back to the address saved on the first visit.
            Response.Redirect(prevPage);
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int result = addNewOrganization();

            // Only a result of exactly 1 counts as success; the success script redirects to
            // Companies.aspx on the client, and any other result shows the failure message.
            if (result == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Add new company successful !','Companies.aspx');");
            }
            else
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new company !');");
            }
        }
    }
}
