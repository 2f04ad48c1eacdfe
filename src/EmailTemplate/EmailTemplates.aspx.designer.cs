namespace Web.EmailTemplate
{
    public partial class EmailTemplates
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.TextBox txtTemplateName;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.TextBox txtSubject;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnSearch;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnAddEmailTemplate;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
