namespace Web.SalesPipeline
{

    public partial class EditSalesPipeline
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtNextStep1Clicked;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtNextStep2Clicked;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtNextStep3Clicked;
        protected global::System.Web.UI.WebControls.HiddenField hdntxtNextStep4Clicked;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divContent;
        protected global::System.Web.UI.WebControls.TextBox txtNotes;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl liStep1;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor aStep1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl liStep2;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor aStep2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl liStep3;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor aStep3;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl liStep4;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor aStep4;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl liStep5;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor aStep5;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divStep1;
        protected global::Telerik.Web.UI.RadButton rbtnAppointmentYes;
        protected global::Telerik.Web.UI.RadButton rbtnAppointmentNo;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnStep1Next;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAppointmentNoReason;
        protected global::System.Web.UI.WebControls.TextBox txtAppointmentNoReason;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divStep2;
        protected global::Telerik.Web.UI.RadButton rbtnQuotationIssueYes;
        protected global::Telerik.Web.UI.RadButton rbtnQuotationIssueno;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnStep2Next;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divQINoReason;
        protected global::Telerik.Web.UI.RadComboBox ddlQINoReason;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divQIPendingReason;
        protected global::Telerik.Web.UI.RadComboBox ddlQIPendingReason;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divQIRejectedReason;
        protected global::System.Web.UI.WebControls.TextBox txtQIRejectedReason;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divStep3;
        protected global::Telerik.Web.UI.RadButton rbtnDCYes;
        protected global::Telerik.Web.UI.RadButton rbtnDCNo;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divDCNoReason;
        protected global::System.Web.UI.WebControls.TextBox txtDCNoReason;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divDCAmount;
        protected global::Telerik.Web.UI.RadNumericTextBox rntxtAmount;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divDCDII;
        protected global::Telerik.Web.UI.RadButton rbtnDCDIIYes;
        protected global::Telerik.Web.UI.RadButton rbtnDCDIINo;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnStep3Next;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divDCDIINoReason;
        protected global::System.Web.UI.WebControls.TextBox txtDCDIINoReason;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divStep4;
        protected global::Telerik.Web.UI.RadComboBox ddlPOStatus;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPOPendingDate;
        protected global::Telerik.Web.UI.RadDatePicker dpPOPendingDate;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPOFullII;
        protected global::Telerik.Web.UI.RadButton rbtnPOFullIIYes;
        protected global::Telerik.Web.UI.RadButton rbtnPOFullIINo;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnStep4Next;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divStep5;
        protected global::Telerik.Web.UI.RadButton rbtnPaidYes;
        protected global::Telerik.Web.UI.RadButton rbtnPaidNo;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPaidNoReason;
        protected global::System.Web.UI.WebControls.TextBox txtPaidNoReason;
        protected global::System.Web.UI.WebControls.LinkButton btnStep5Done;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnSave;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divError;
    }
}
