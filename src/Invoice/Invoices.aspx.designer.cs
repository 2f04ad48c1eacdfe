namespace Web.Invoice
{
    public partial class Invoices
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;

        protected global::System.Web.UI.WebControls.TextBox txtOrganizationName;

        protected global::System.Web.UI.WebControls.TextBox txtInvoiceNumber;

        protected global::Telerik.Web.UI.RadComboBox ddlStatus;

        protected global::Telerik.Web.UI.RadDatePicker dpDateCreatedFrom;

        protected global::Telerik.Web.UI.RadDatePicker dpDateCreatedTo;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAssignTo;

        protected global::Telerik.Web.UI.RadComboBox ddlAssignedTo;

        protected global::System.Web.UI.HtmlControls.HtmlButton btnSearch;

        protected global::System.Web.UI.HtmlControls.HtmlButton btnAddInvoice;

        protected global::System.Web.UI.HtmlControls.HtmlButton lbtnExportToCSV;

        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
