<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EditSalesPipeline.aspx.cs" Inherits="Web.SalesPipeline.EditSalesPipeline" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>Edit sales pipeline</title>
    <style type="text/css">.steps { list-style: none; padding: 0 } .steps li { display: inline-block; margin-right: 12px } .steps li.active a { font-weight: bold }</style>
    <script type="text/javascript" src="SalesSteps.js"></script>
</head>
<body style="font-family: Arial, sans-serif; font-size: 13px">
    <form id="form1" runat="server">
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
            <script type="text/javascript">
                function closeWin() { var w = GetRadWindow(); if (w) w.close(); }
            </script>
        </telerik:RadCodeBlock>
        <asp:HiddenField ID="hdntxtNextStep1Clicked" runat="server" />
        <asp:HiddenField ID="hdntxtNextStep2Clicked" runat="server" />
        <asp:HiddenField ID="hdntxtNextStep3Clicked" runat="server" />
        <asp:HiddenField ID="hdntxtNextStep4Clicked" runat="server" />
        <div id="divContent" runat="server">
        <p>Notes<br /><asp:TextBox ID="txtNotes" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></p>
        <ul class="steps">
            <li id="liStep1" runat="server" class="active"><a id="aStep1" runat="server" href="#" data-step="1" onclick="return showStep(1);">1. Appointment</a></li>
            <li id="liStep2" runat="server"><a id="aStep2" runat="server" href="#" data-step="2" style="display: none" onclick="return showStep(2);">2. Quotation</a></li>
            <li id="liStep3" runat="server"><a id="aStep3" runat="server" href="#" data-step="3" style="display: none" onclick="return showStep(3);">3. Deposit</a></li>
            <li id="liStep4" runat="server"><a id="aStep4" runat="server" href="#" data-step="4" style="display: none" onclick="return showStep(4);">4. Order</a></li>
            <li id="liStep5" runat="server"><a id="aStep5" runat="server" href="#" data-step="5" style="display: none" onclick="return showStep(5);">5. Payment</a></li>
        </ul>
        <div id="divStep1" runat="server" data-step="1">
            Appointment made?
            <telerik:RadButton ID="rbtnAppointmentYes" runat="server" ToggleType="Radio" GroupName="Appointment" Text="Yes" AutoPostBack="false" OnClientClicked="refreshSteps" />
            <telerik:RadButton ID="rbtnAppointmentNo" runat="server" ToggleType="Radio" GroupName="Appointment" Text="No" AutoPostBack="false" OnClientClicked="refreshSteps" />
            <div id="divAppointmentNoReason" runat="server" style="display: none">Reason <asp:TextBox ID="txtAppointmentNoReason" runat="server" /></div>
            <button id="btnStep1Next" runat="server" type="button" style="display: none" onclick="return nextStep(1);">Next</button>
        </div>
        <div id="divStep2" runat="server" data-step="2" style="display: none">
            Quotation issued?
            <telerik:RadButton ID="rbtnQuotationIssueYes" runat="server" ToggleType="Radio" GroupName="QuotationIssue" Text="Yes" AutoPostBack="false" OnClientClicked="refreshSteps" />
            <telerik:RadButton ID="rbtnQuotationIssueno" runat="server" ToggleType="Radio" GroupName="QuotationIssue" Text="No" AutoPostBack="false" OnClientClicked="refreshSteps" />
            <div id="divQINoReason" runat="server" style="display: none">Why not
                <telerik:RadComboBox ID="ddlQINoReason" runat="server" onchange="refreshSteps()"><Items>
                    <telerik:RadComboBoxItem Text="Pending" Value="0" /><telerik:RadComboBoxItem Text="Rejected" Value="1" /></Items></telerik:RadComboBox>
                <div id="divQIPendingReason" runat="server">Pending for
                    <telerik:RadComboBox ID="ddlQIPendingReason" runat="server"><Items>
                        <telerik:RadComboBoxItem Text="Call back" Value="0" /><telerik:RadComboBoxItem Text="Appointment" Value="1" /></Items></telerik:RadComboBox></div>
                <div id="divQIRejectedReason" runat="server" style="display: none">Rejected because <asp:TextBox ID="txtQIRejectedReason" runat="server" /></div>
            </div>
            <button id="btnStep2Next" runat="server" type="button" style="display: none" onclick="return nextStep(2);">Next</button>
        </div>
        <div id="divStep3" runat="server" data-step="3" style="display: none">
            Deposit collected?
            <telerik:RadButton ID="rbtnDCYes" runat="server" ToggleType="Radio" GroupName="DepositCollected" Text="Yes" AutoPostBack="false" OnClientClicked="refreshSteps" />
            <telerik:RadButton ID="rbtnDCNo" runat="server" ToggleType="Radio" GroupName="DepositCollected" Text="No" AutoPostBack="false" OnClientClicked="refreshSteps" />
            <div id="divDCNoReason" runat="server" style="display: none">Reason <asp:TextBox ID="txtDCNoReason" runat="server" /></div>
            <div id="divDCAmount" runat="server" style="display: none">Amount <telerik:RadNumericTextBox ID="rntxtAmount" runat="server" onchange="refreshSteps()" /></div>
            <div id="divDCDII" runat="server" style="display: none">Deposit invoice issued?
                <telerik:RadButton ID="rbtnDCDIIYes" runat="server" ToggleType="Radio" GroupName="DepositInvoice" Text="Yes" AutoPostBack="false" OnClientClicked="refreshSteps" />
                <telerik:RadButton ID="rbtnDCDIINo" runat="server" ToggleType="Radio" GroupName="DepositInvoice" Text="No" AutoPostBack="false" OnClientClicked="refreshSteps" />
                <button id="btnStep3Next" runat="server" type="button" style="display: none" onclick="return nextStep(3);">Next</button></div>
            <div id="divDCDIINoReason" runat="server" style="display: none">Reason <asp:TextBox ID="txtDCDIINoReason" runat="server" /></div>
        </div>
        <div id="divStep4" runat="server" data-step="4" style="display: none">
            Order
            <telerik:RadComboBox ID="ddlPOStatus" runat="server" onchange="refreshSteps()"><Items>
                <telerik:RadComboBoxItem Text="Pending" Value="0" /><telerik:RadComboBoxItem Text="Completed" Value="1" /></Items></telerik:RadComboBox>
            <div id="divPOPendingDate" runat="server">Pending until <telerik:RadDatePicker ID="dpPOPendingDate" runat="server" /></div>
            <div id="divPOFullII" runat="server" style="display: none">Full invoice issued?
                <telerik:RadButton ID="rbtnPOFullIIYes" runat="server" ToggleType="Radio" GroupName="FullInvoice" Text="Yes" AutoPostBack="false" OnClientClicked="refreshSteps" />
                <telerik:RadButton ID="rbtnPOFullIINo" runat="server" ToggleType="Radio" GroupName="FullInvoice" Text="No" AutoPostBack="false" OnClientClicked="refreshSteps" />
                <button id="btnStep4Next" runat="server" type="button" style="display: none" onclick="return nextStep(4);">Next</button></div>
        </div>
        <div id="divStep5" runat="server" data-step="5" style="display: none">
            Payment collected?
            <telerik:RadButton ID="rbtnPaidYes" runat="server" ToggleType="Radio" GroupName="Paid" Text="Yes" AutoPostBack="false" OnClientClicked="refreshSteps" />
            <telerik:RadButton ID="rbtnPaidNo" runat="server" ToggleType="Radio" GroupName="Paid" Text="No" AutoPostBack="false" OnClientClicked="refreshSteps" />
            <div id="divPaidNoReason" runat="server" style="display: none">Reason <asp:TextBox ID="txtPaidNoReason" runat="server" /></div>
            <asp:LinkButton ID="btnStep5Done" runat="server" Text="Done" OnClick="btnSave_ServerClick" style="display: none" />
        </div>
        <p><button id="btnSave" runat="server" type="button" onserverclick="btnSave_ServerClick">Save</button>
            <button type="button" onclick="closeWin()">Close</button></p>
        </div>
        <div id="divError" runat="server" style="display: none">This contact does not exist.</div>
    </form>
</body>
</html>
