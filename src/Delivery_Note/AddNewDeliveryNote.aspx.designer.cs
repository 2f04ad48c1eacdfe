namespace Web.Delivery_Note
{
    public partial class AddNewDeliveryNote
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtPrevPage;
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
        protected global::Telerik.Web.UI.RadWindow Window1;
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnTop_Save;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected global::System.Web.UI.WebControls.TextBox txtOrganization;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox txtContactName;
        protected global::Telerik.Web.UI.RadDatePicker dpDeliveryDate;
        protected global::Telerik.Web.UI.RadComboBox ddlType;
        protected global::System.Web.UI.WebControls.TextBox txtSalesOrder;
        protected global::Telerik.Web.UI.RadComboBox ddlCarrier;
        protected global::System.Web.UI.WebControls.TextBox txtInvoice;
        protected global::System.Web.UI.WebControls.TextBox txtTrakingNo;
        protected global::Telerik.Web.UI.RadComboBox ddlAssignedto;
        protected global::System.Web.UI.WebControls.TextBox txtStreet;
        protected global::System.Web.UI.WebControls.TextBox txtPOBox;
        protected global::System.Web.UI.WebControls.TextBox txtZip;
        protected global::System.Web.UI.WebControls.TextBox txtCity;
        protected global::System.Web.UI.WebControls.TextBox txtCountry;
        protected global::System.Web.UI.WebControls.TextBox txtState;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnBottom_Save;
    }
}
