namespace Web.Product
{
    public partial class EditProduct
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtPrevPage;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtImageEntension;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtSupName;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtSupID;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divContent;
        protected global::System.Web.UI.WebControls.LinkButton btnTop_Delete;
        protected global::System.Web.UI.WebControls.LinkButton btnTop_Save;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected global::System.Web.UI.WebControls.LinkButton btnTop_Cancel;
        protected global::System.Web.UI.WebControls.TextBox txtProductName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::Telerik.Web.UI.RadButton chbProductActive;
        protected global::System.Web.UI.WebControls.TextBox txtSerialNo;
        protected global::Telerik.Web.UI.RadDatePicker dpSalesStartDate;
        protected global::Telerik.Web.UI.RadComboBox ddlSupplier;
        protected global::System.Web.UI.WebControls.LinkButton lbtnAddSupplier;
        protected global::System.Web.UI.WebControls.TextBox txtProductCategory;
        protected global::Telerik.Web.UI.RadDatePicker dpSupportStartDate;
        protected global::Telerik.Web.UI.RadDatePicker dpSalesEndDate;
        protected global::Telerik.Web.UI.RadDatePicker dpSupportExpiryDate;
        protected global::System.Web.UI.WebControls.TextBox txtWebsite;
        protected global::Telerik.Web.UI.RadNumericTextBox rntxtUnitprice;
        protected global::Telerik.Web.UI.RadNumericTextBox rntxtCommissionRate;
        protected global::Telerik.Web.UI.RadButton chbGST;
        protected global::System.Web.UI.WebControls.Panel panelGST;
        protected global::Telerik.Web.UI.RadNumericTextBox rntxtGST;
        protected global::Telerik.Web.UI.RadButton chbSales;
        protected global::System.Web.UI.WebControls.Panel panelSales;
        protected global::Telerik.Web.UI.RadNumericTextBox rntxtSales;
        protected global::Telerik.Web.UI.RadButton chbService;
        protected global::System.Web.UI.WebControls.Panel panelService;
        protected global::Telerik.Web.UI.RadNumericTextBox rntxtService;
        protected global::Telerik.Web.UI.RadComboBox ddlUsageUnit;
        protected global::Telerik.Web.UI.RadNumericTextBox rntxtQtyInDemand;
        protected global::Telerik.Web.UI.RadNumericTextBox rntxtQuantity;
        protected global::Telerik.Web.UI.RadNumericTextBox rntxtReorderLevel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAssignedTo;
        protected global::Telerik.Web.UI.RadComboBox ddlAssignedTo;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgprw;
        protected global::System.Web.UI.WebControls.LinkButton lbtnDeleteImage;
        protected global::Telerik.Web.UI.RadAsyncUpload AsyncUpload1;
        protected global::System.Web.UI.WebControls.LinkButton btnBottom_Delete;
        protected global::System.Web.UI.WebControls.LinkButton btnBottom_Save;
        protected global::System.Web.UI.WebControls.LinkButton btnBottom_Cancel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divError;
    }
}
