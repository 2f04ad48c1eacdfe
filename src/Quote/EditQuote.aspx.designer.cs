namespace Web.Quote
{
    public partial class EditQuote
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtPrevPage;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtConName;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtConID;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtOrgName;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtOrgID;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divContent;
        protected global::System.Web.UI.WebControls.LinkButton btnTop_Delete;
        protected global::System.Web.UI.WebControls.LinkButton btnTop_Save;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected global::System.Web.UI.WebControls.LinkButton btnTop_Cancel;
        protected global::System.Web.UI.WebControls.TextBox txtSubject;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::Telerik.Web.UI.RadComboBox ddlQuoteStage;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.TextBox txtOrganizationName;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton2;
        protected global::System.Web.UI.WebControls.TextBox txtContactName;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton3;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton4;
        protected global::Telerik.Web.UI.RadDatePicker dpValidUntil;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAssignedTo;
        protected global::Telerik.Web.UI.RadComboBox ddlAssignedTo;
        protected global::System.Web.UI.WebControls.TextBox txtOfficeAddress;
        protected global::System.Web.UI.WebControls.TextBox txtHomeAddress;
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
        protected global::System.Web.UI.HtmlControls.HtmlButton btnAddProduct;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
        protected global::System.Web.UI.WebControls.LinkButton btnBottom_Delete;
        protected global::System.Web.UI.WebControls.LinkButton btnBottom_Save;
        protected global::System.Web.UI.WebControls.LinkButton btnBottom_Cancel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divError;
    }
}
