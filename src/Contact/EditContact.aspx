<%@ Page Title="Edit contact" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="EditContact.aspx.cs" Inherits="Web.Contact.EditContact" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <style type="text/css">.steps { list-style: none; padding: 0 } .steps li { display: inline-block; margin-right: 12px } .steps li.active a { font-weight: bold }</style>
    <script type="text/javascript" src="../SalesPipeline/SalesSteps.js"></script>
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function CheckNull() {
                CheckShadow('<%= txtPrimaryEmail.ClientID %>', '<%= txtPrimaryEmailValidate.ClientID %>', reEmail);
            }
            function clearOrganization() {
                document.getElementById('<%= hdntxtOrgID.ClientID %>').value = '';
                document.getElementById('<%= hdntxtOrgName.ClientID %>').value = '';
                document.getElementById('<%= txtOrganizationName.ClientID %>').value = '';
                return false;
            }
        </script>
    </telerik:RadCodeBlock>
    <asp:HiddenField ID="hdntxtNextStep1Clicked" runat="server" />
    <asp:HiddenField ID="hdntxtNextStep2Clicked" runat="server" />
    <asp:HiddenField ID="hdntxtNextStep3Clicked" runat="server" />
    <asp:HiddenField ID="hdntxtNextStep4Clicked" runat="server" />
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <asp:HiddenField ID="hdntxtOrgName" runat="server" />
    <asp:HiddenField ID="hdntxtOrgID" runat="server" />
    <asp:HiddenField ID="hdntxtContactName" runat="server" />
    <asp:HiddenField ID="hdntxtContactID" runat="server" />
    <asp:HiddenField ID="hdntxtError" runat="server" />
    <h2>Edit contact</h2>
    <div id="divContent" runat="server">
        <p><asp:LinkButton ID="btnTop_Delete" runat="server" Text="Delete" OnClick="btn_Delete_ServerClick" CausesValidation="false" OnClientClick="return confirm('Delete this contact?');" />
        <asp:LinkButton ID="btnTop_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnTop_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" ForeColor="Red" />
    <p><telerik:RadComboBox ID="ddlSalutationType" runat="server" DataTextField="NAME" DataValueField="ID" />
        First name <asp:TextBox ID="txtSurname" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtSurname" ErrorMessage="First name is required" Text="*" ForeColor="Red" />
        Last name <asp:TextBox ID="txtLastName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtLastName" ErrorMessage="Last name is required" Text="*" ForeColor="Red" /></p>
    <p>Date of birth <telerik:RadDatePicker ID="dpDateOfBirth" runat="server" />
        Primary e-mail <asp:TextBox ID="txtPrimaryEmail" runat="server" />
        <asp:TextBox ID="txtPrimaryEmailValidate" runat="server" Text="1" style="display: none" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtPrimaryEmailValidate" ErrorMessage="Primary e-mail is not valid" Text="*" ForeColor="Red" /></p>
    <p>Office phone <asp:TextBox ID="txtOfficePhone" runat="server" />
        Company <asp:TextBox ID="txtOrganizationName" runat="server" ReadOnly="true" />
        <a href="#" onclick="radopen('../SearchPopUp/Organization.aspx', 'rwOrganization'); return false;">Select</a>
        <a href="#" onclick="return clearOrganization();">Clear</a></p>
    <p>Mobile phone <asp:TextBox ID="txtMobilePhone" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtMobilePhone" ErrorMessage="Mobile phone is required" Text="*" ForeColor="Red" />
        Lead source <telerik:RadComboBox ID="ddlLeadSource" runat="server" DataTextField="NAME" DataValueField="ID" /></p>
    <p>Home phone <asp:TextBox ID="txtHomePhone" runat="server" />
        Designation <asp:TextBox ID="txtDesignation" runat="server" />
        Secondary phone <asp:TextBox ID="txtSecondaryPhone" runat="server" /></p>
    <p>Department <asp:TextBox ID="txtDepartment" runat="server" />
        Fax <asp:TextBox ID="txtFax" runat="server" />
        Starter loyalty <telerik:RadComboBox ID="ddlStarterLoyalty" runat="server" DataTextField="NAME" DataValueField="ID" />
        Current loyalty <asp:TextBox ID="txtCurrentLoyalty" runat="server" ReadOnly="true" /></p>
    <div id="divAssignTo" runat="server">Assigned to <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
    <p>Status <telerik:RadComboBox ID="ddlStatus" runat="server" DataTextField="NAME" DataValueField="ID" onchange="refreshSteps()" /></p>
    <div id="divContactedProcess" runat="server" style="display: none">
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
            <asp:LinkButton ID="btnStep5Done" runat="server" Text="Done" OnClick="btn_Save_Click" style="display: none" />
        </div>
    </div>
    <p>Support from <telerik:RadDatePicker ID="dpSupportStartDate" runat="server" />
        to <telerik:RadDatePicker ID="dbSupportEndDate" runat="server" /></p>
    <table>
        <tr><th>Office address</th><th>Home address</th></tr>
        <tr><td>Street <asp:TextBox ID="txtOfficeStreet" runat="server" /></td><td>Street <asp:TextBox ID="txtHomeStreet" runat="server" /></td></tr>
        <tr><td>PO box <asp:TextBox ID="txtOfficePOBox" runat="server" /></td><td>PO box <asp:TextBox ID="txtHomePOBox" runat="server" /></td></tr>
        <tr><td>City <asp:TextBox ID="txtOfficeCity" runat="server" /></td><td>City <asp:TextBox ID="txtHomeCity" runat="server" /></td></tr>
        <tr><td>State <asp:TextBox ID="txtOfficeState" runat="server" /></td><td>State <asp:TextBox ID="txtHomeState" runat="server" /></td></tr>
        <tr><td>Zip <asp:TextBox ID="txtOfficeZip" runat="server" /></td><td>Zip <asp:TextBox ID="txtHomeZip" runat="server" /></td></tr>
        <tr><td>Country <asp:TextBox ID="txtOfficeCountry" runat="server" /></td><td>Country <asp:TextBox ID="txtHomeCountry" runat="server" /></td></tr>
    </table>
    <p><asp:LinkButton ID="btnBottom_Delete" runat="server" Text="Delete" OnClick="btn_Delete_ServerClick" CausesValidation="false" OnClientClick="return confirm('Delete this contact?');" />
        <asp:LinkButton ID="btnBottom_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnBottom_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" /></p>
    </div>
    <div id="divError" runat="server" style="display: none">This contact does not exist.</div>
</asp:Content>
