namespace Web.Product
{
    public partial class AddNewSupplier
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.TextBox txtWebsite;
        protected global::System.Web.UI.WebControls.TextBox txtPrimaryEmail;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnSave;
    }
}
