namespace Web.EmailTemplate
{
    public partial class EditEmailTemplate
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtPrevPage;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divContent;
        protected global::System.Web.UI.WebControls.LinkButton btnTop_Save;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected global::System.Web.UI.WebControls.LinkButton btnTop_Cancel;
        protected global::System.Web.UI.WebControls.TextBox txtTemplateName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.TextBox txtSubject;
        protected global::System.Web.UI.WebControls.TextBox txtMessage;
        protected global::System.Web.UI.WebControls.LinkButton btnBottom_Save;
        protected global::System.Web.UI.WebControls.LinkButton btnBottom_Cancel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divError;
    }
}
