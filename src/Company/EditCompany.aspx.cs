/*
 * Edits one stored organization through an ASP.NET form. On the first request the page reads the
 * record id from the query string, fills the industry, rating, type and assigned-user combo boxes,
 * and then copies the stored detail into the controls. Users who are neither admins nor managers
 * may only open records assigned to them. Page state is kept in ViewState (OrgID, assignedToID,
 * prevPage) and Session (user, role). Save rebuilds an entity from the posted form and passes it
 * to OrganizationService, delete removes the record by OrgID, and both report back through client
 * script queued on RadAjaxManager.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Telerik.Web.UI;


namespace Web.Edit
{
    public partial class EditCompany : System.Web.UI.Page
    {
        /// <summary>
        /// Starts empty on every request; UpdateOrganization fills it entirely from the form before
        /// it is saved.
        /// </summary>
        CRM.DataAccess.Entities.ORGANIZATION org = new CRM.DataAccess.Entities.ORGANIZATION();

        /// <summary>
        /// Session-backed, so the value outlives postbacks but is shared by every open EditCompany
        /// page in the same session.
        /// </summary>
        CRM.DataAccess.Entities.USER user { get { return (CRM.DataAccess.Entities.USER)Session["EditCompany.user"]; } set { Session["EditCompany.user"] = value; } }
        /// <summary>
        /// Reads 0 when nothing was stored. It is also reset to 0 when the record is missing or not
        /// visible, so a later save or delete on that page targets id 0.
        /// </summary>
        long OrgID { get { return (long)(ViewState["OrgID"] ?? 0L); } set { ViewState["OrgID"] = value; } }
        /// <summary>
        /// Null means no ownership filter applies (admin or manager). Otherwise it holds the
        /// current user's id and is compared against the record's ASSIGN_TO_ID.
        /// </summary>
        long? assignedToID { get { return (long?)ViewState["assignedToID"]; } set { ViewState["assignedToID"] = value; } }
        CRM.DataAccess.Entities.ROLE r { get { return (CRM.DataAccess.Entities.ROLE)Session["EditCompany.r"]; } set { Session["EditCompany.r"] = value; } }
        /// <summary>
        /// Falls back to an empty string when the first request had no referrer.
        /// </summary>
        string prevPage { get { return (string)ViewState["PrevPage"] ?? string.Empty; } set { ViewState["PrevPage"] = value; } }
       

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks stop here so the stored values do not overwrite what the user typed; the
            // controls keep their lists and selections through view state.
            if (IsPostBack)
            {
                return;
            }
            txtCompanyWebsite.Attributes.Add("onchange", "return txtWebsite_Textchanged(this);");
            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }


            // When no user is in session, nothing below runs, so the form stays empty and OrgID
            // stays 0.
            user = (CRM.DataAccess.Entities.USER)Session["User"];
            if (user != null)
            {
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                // The filter applies only when the user is neither an admin nor a manager. Hiding
                // the assign-to section stops these users from changing the owner.
                if (user.IS_ADMIN.Value == false && r.IS_MANAGER == false)
                {
                    assignedToID = user.ID;
                    divAssignTo.Visible = false;
                }


                string sOrgID = Request.QueryString["id"];
                // Without an id, no lists are loaded and no record is shown.
                if (sOrgID != null)
                {
                    OrgID = Convert.ToInt64(sOrgID);
                    // These lists must be bound before LoadDataOrganizationEdit, because that
                    // method selects items by their value.
                    LoadAllUser();
                    LoadOrgIndustry();
                    LoadOrgRating();
                    LoadOrgType();
                    LoadDataOrganizationEdit();
                }
            }
        }


        private void LoadDataOrganizationEdit()
        {
            CRM.DataAccess.Entities.ORGANIZATION_DETAIL org = OrganizationService.GetOrganizationDetailByID(OrgID);
            // The record is shown only when no filter applies or the owners match. For example,
            // with assignedToID 5 and ASSIGN_TO_ID 7, the error panel is shown instead.
            if (org != null && (assignedToID == null || org.ASSIGN_TO_ID == assignedToID))
            {
                txtOrganizationName.Text = org.ORGANIZATION_NAME;
                txtCompanyWebsite.Text = org.COMPANY_WEBSITE;
                txtContactNumber.Text = org.CONTACT_NUMBER;
                txtTickerSymbol.Text = org.TICKER_SYMBOL;
                txtFax.Text = org.FAX;
                // An empty parent id gives an empty string here, and UpdateOrganization turns that
                // empty value back into null.
                hdntxtOrgID.Value = org.MEMBER_OF_ORG_ID.ToString();
                // The parent's name is shown for display only; the id kept in hdntxtOrgID is what
                // gets saved.
                txtSubsidary.Text = org.MEMBER_OF_ORG_ID == null ? "" : OrganizationService.GetOrganizationByID(org.MEMBER_OF_ORG_ID.Value).ORGANIZATION_NAME;
                txtSecondaryPhone.Text = org.PHONE_SECONDARY;
                txtEmployees.Text = org.EMPLOYEE;
                txtPrimaryEmail.Text = org.PRIMARY_EMAIL;
                txtSecondaryEmail.Text = org.SECONDARY_EMAIL;
                txtOwnership.Text = org.OWNERSHIP;

                // The stored id is matched as a string against the values bound by the Load
                // methods.
                if (org.INDUSTRY_ID != null)
                {
                    DdlIndustry.FindItemByValue(org.INDUSTRY_ID.ToString()).Selected = true;
                }

                if (org.RATING_ID != null)
                {
                    ddlRating.FindItemByValue(org.RATING_ID.ToString()).Selected = true;
                }

                if (org.TYPE_ID != null)
                {
                    ddlType.FindItemByValue(org.TYPE_ID.ToString()).Selected = true;
                }

                if (org.ASSIGN_TO_ID != null)
                {
                    ddlAssignedTo.FindItemByValue(org.ASSIGN_TO_ID.ToString()).Selected = true;
                }

                txtCompanyRegistrationNumber.Text = org.COMPANY_REGISTRATION_NUMBER;

                txtOfficeAddress.Text = org.OFFICE_ADDRESS;
                txtHomeAddress.Text = org.HOME_ADDRESS;
                txtOfficePOBox.Text = org.OFFICE_PO_BOX;
                txtHomePOBox.Text = org.HOME_PO_BOX;
                txtOfficeCity.Text = org.OFFICE_CITY;
                txtHomeCity.Text = org.HOME_CITY;
                txtOfficeState.Text = org.OFFICE_STATE;
                txtHomeState.Text = org.HOME_STATE;
                txtOfficePostalCode.Text = org.OFFICE_POSTAL_CODE;
                txtHomePostalCode.Text = org.HOME_POSTAL_CODE;
                txtOfficeCountry.Text = org.OFFICE_COUNTRY;
                txtHomeCountry.Text = org.HOME_COUNTRY;
            }
            else
            {
                // Zeroing OrgID also marks the page as having no record to act on.
                OrgID = 0;
                divContent.Style["display"] = "none";
                divError.Style["display"] = "block";
            }
        }

        private void LoadOrgType()
        {
            ddlType.DataSource = OrganizationService.GetOrganizationType();
            ddlType.DataBind();
            // "-1" is the placeholder meaning "none"; UpdateOrganization maps it back to a null
            // id. The same convention applies to the rating and industry lists.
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
            // Clearing first keeps repeated loads from adding duplicates. No "-1" placeholder is
            // added here, so a save always sends some user id.
            ddlAssignedTo.Items.Clear();

            List<CRM.DataAccess.Entities.USER> lstUsers = UserService.ListAll();
            if (lstUsers == null)
            {
                return;
            }

            foreach (CRM.DataAccess.Entities.USER u in lstUsers)
            {
                // The item text is "SUR_NAME NAME" and the value is the user id as a string, which
                // is what FindItemByValue and Convert.ToInt64 rely on.
                ddlAssignedTo.Items.Add(new RadComboBoxItem(u.SUR_NAME + " " + u.NAME, u.ID.ToString()));
            }

        }

        /// <summary>
        /// Returns the service's result code unchanged; btn_Save_Click treats 1 as success.
        /// </summary>
        private int UpdateOrganization()
        {
            org.ID = OrgID;
            DateTime currentDate = DateTime.Now;
            // Keeps the original creator and creation date. If no stored row is found, org itself
            // is used, so those two fields stay at their unset values.
            CRM.DataAccess.Entities.ORGANIZATION stored = OrganizationService.GetOrganizationByID(org.ID) ?? org;
            org.CREATED_BY = stored.CREATED_BY;
            org.DATE_ENTERED = stored.DATE_ENTERED;
            org.DATE_MODIFIED = currentDate;
            org.ORGANIZATION_NAME = txtOrganizationName.Text;
            org.COMPANY_WEBSITE = txtCompanyWebsite.Text;
            org.CONTACT_NUMBER = txtContactNumber.Text;
            org.TICKER_SYMBOL = txtTickerSymbol.Text;
            org.FAX = txtFax.Text;
            // An empty hidden value means the organization has no parent.
            if (hdntxtOrgID.Value != "")
            {
                org.MEMBER_OF_ORG_ID = Convert.ToInt64(hdntxtOrgID.Value);
            }
            else
            {
                org.MEMBER_OF_ORG_ID = null;
            }
            org.PHONE_SECONDARY = txtSecondaryPhone.Text;
            org.EMPLOYEE = txtEmployees.Text;

            org.PRIMARY_EMAIL = txtPrimaryEmail.Text;
            org.SECONDARY_EMAIL = txtSecondaryEmail.Text;
            org.OWNERSHIP = txtOwnership.Text;
            if (DdlIndustry.SelectedValue != "-1")
            {
                org.INDUSTRY_ID = Convert.ToInt64(DdlIndustry.SelectedValue);
            }
            else
            {
                org.INDUSTRY_ID = null;
            }

            if (ddlRating.SelectedValue != "-1")
            {
                org.RATING_ID = Convert.ToInt64(ddlRating.SelectedValue);
            }
            else
            {
                org.RATING_ID = null;
            }

            if (ddlType.SelectedValue != "-1")
            {
                org.TYPE_ID = Convert.ToInt64(ddlType.SelectedValue);
            }
            else
            {
                org.TYPE_ID = null;
            }
            // Always taken from the combo box, even when divAssignTo is hidden for restricted
            // users.
            org.ASSIGN_TO = Convert.ToInt64(ddlAssignedTo.SelectedValue);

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
            return OrganizationService.UpdateOrganization(org);
        }



        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Returns to the referrer captured on the first request.
            Response.Redirect(prevPage);
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {

            int result = UpdateOrganization();
            if (result == 1)
            {
                // The script is queued to run in the browser when the AJAX response arrives; it
                // shows the message and then opens Companies.aspx.
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Update Company successful !','Companies.aspx');");
            }
            else { RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update Company !');"); }

        }

        protected void btn_Delete_ServerClick(object sender, EventArgs e)
        {
            long orgID = OrgID;
            org = OrganizationService.GetOrganizationByID(orgID);
            // Deletes by the OrgID held in ViewState; a result of 1 means success, and any other
            // value shows the failure message.
            int result = OrganizationService.DeleteOrganization(orgID);
            if (result == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Delete Company successful !','Companies.aspx');");
            }
            else { RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete Company !');"); }
        }


    }
}
