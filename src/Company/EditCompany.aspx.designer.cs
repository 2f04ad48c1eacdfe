namespace Web.Edit
{
    public partial class EditCompany
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtOrgName;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtOrgID;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtPrevPage;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divContent;
        protected global::System.Web.UI.WebControls.LinkButton btnTop_Delete;
        protected global::System.Web.UI.WebControls.LinkButton btnTop_Save;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected global::System.Web.UI.WebControls.LinkButton btnTop_Cancel;
        protected global::System.Web.UI.WebControls.TextBox txtOrganizationName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox txtCompanyWebsite;
        protected global::System.Web.UI.WebControls.TextBox txtComWebsiteURL;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.TextBox txtContactNumber;
        protected global::System.Web.UI.WebControls.TextBox txtTickerSymbol;
        protected global::System.Web.UI.WebControls.TextBox txtFax;
        protected global::System.Web.UI.WebControls.TextBox txtSubsidary;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton2;
        protected global::System.Web.UI.WebControls.TextBox txtSecondaryPhone;
        protected global::System.Web.UI.WebControls.TextBox txtEmployees;
        protected global::System.Web.UI.WebControls.TextBox txtPrimaryEmail;
        protected global::System.Web.UI.WebControls.TextBox txtPrimaryEmailValidate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.TextBox txtSecondaryEmail;
        protected global::System.Web.UI.WebControls.TextBox txtSecondaryEmailValidate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.WebControls.TextBox txtOwnership;
        protected global::Telerik.Web.UI.RadComboBox DdlIndustry;
        protected global::Telerik.Web.UI.RadComboBox ddlRating;
        protected global::Telerik.Web.UI.RadComboBox ddlType;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAssignTo;
        protected global::System.Web.UI.WebControls.TextBox txtCompanyRegistrationNumber;
        protected global::Telerik.Web.UI.RadComboBox ddlAssignedTo;
        protected global::System.Web.UI.WebControls.TextBox txtOfficeAddress;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl txtCopyHomeAddress;
        protected global::System.Web.UI.WebControls.TextBox txtHomeAddress;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl txtCopyOfficeAddress;
        protected global::System.Web.UI.WebControls.TextBox txtOfficePOBox;
        protected global::System.Web.UI.WebControls.TextBox txtHomePOBox;
        protected global::System.Web.UI.WebControls.TextBox txtOfficeCity;
        protected global::System.Web.UI.WebControls.TextBox txtHomeCity;
        protected global::System.Web.UI.WebControls.TextBox txtOfficeState;
        protected global::System.Web.UI.WebControls.TextBox txtHomeState;
        protected global::System.Web.UI.WebControls.TextBox txtOfficePostalCode;
        protected global::System.Web.UI.WebControls.TextBox txtHomePostalCode;
        protected global::System.Web.UI.WebControls.TextBox txtOfficeCountry;
        protected global::System.Web.UI.WebControls.TextBox txtHomeCountry;
        protected global::System.Web.UI.WebControls.LinkButton btnBottom_Delete;
        protected global::System.Web.UI.WebControls.LinkButton btnBottom_Save;
        protected global::System.Web.UI.WebControls.LinkButton btnBottom_Cancel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divError;
    }
}
