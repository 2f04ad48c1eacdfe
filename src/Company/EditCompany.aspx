<%@ Page Title="Edit company" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="EditCompany.aspx.cs" Inherits="Web.Edit.EditCompany" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            var reUrl = /^(https?:\/\/)?([\w-]+\.)+[\w-]{2,}(\/\S*)?$/i;
            function CheckNull() {
                CheckShadow('<%= txtPrimaryEmail.ClientID %>', '<%= txtPrimaryEmailValidate.ClientID %>', reEmail);
                CheckShadow('<%= txtSecondaryEmail.ClientID %>', '<%= txtSecondaryEmailValidate.ClientID %>', reEmail);
            }
            function txtWebsite_Textchanged(box) {
                CheckShadow(box.id, '<%= txtComWebsiteURL.ClientID %>', reUrl);
                return true;
            }
            function clearMemberOf() {
                document.getElementById('<%= hdntxtOrgID.ClientID %>').value = '';
                document.getElementById('<%= hdntxtOrgName.ClientID %>').value = '';
                document.getElementById('<%= txtSubsidary.ClientID %>').value = '';
            }
            function copyAddress(from, to) {
                var p = '<%= txtOfficeAddress.ClientID %>'.replace('txtOfficeAddress', ''), f = ['Address', 'POBox', 'City', 'State', 'PostalCode', 'Country'];
                for (var i = 0; i < f.length; i++)
                    document.getElementById(p + 'txt' + to + f[i]).value = document.getElementById(p + 'txt' + from + f[i]).value;
            }
        </script>
    </telerik:RadCodeBlock>
    <asp:HiddenField ID="hdntxtOrgName" runat="server" />
    <asp:HiddenField ID="hdntxtOrgID" runat="server" />
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <h2>Edit company</h2>
    <div id="divContent" runat="server">
        <p><asp:LinkButton ID="btnTop_Delete" runat="server" Text="Delete" OnClick="btn_Delete_ServerClick" CausesValidation="false" OnClientClick="return confirm('Delete this company?');" />
            <asp:LinkButton ID="btnTop_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
            <asp:LinkButton ID="btnTop_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" /></p>
        <asp:ValidationSummary ID="ValidationSummary1" runat="server" ForeColor="Red" />
        <p>Company name <asp:TextBox ID="txtOrganizationName" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtOrganizationName" ErrorMessage="Company name is required" Text="*" ForeColor="Red" /></p>
        <p>Website <asp:TextBox ID="txtCompanyWebsite" runat="server" />
            <asp:TextBox ID="txtComWebsiteURL" runat="server" Text="1" style="display: none" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtComWebsiteURL" ErrorMessage="Website is not valid" Text="*" ForeColor="Red" /></p>
        <p>Contact number <asp:TextBox ID="txtContactNumber" runat="server" />
            Ticker symbol <asp:TextBox ID="txtTickerSymbol" runat="server" />
            Fax <asp:TextBox ID="txtFax" runat="server" /></p>
        <p>Member of <asp:TextBox ID="txtSubsidary" runat="server" ReadOnly="true" />
            <asp:LinkButton ID="LinkButton1" runat="server" Text="Select" OnClientClick="radopen('../SearchPopUp/Organization.aspx', 'rwOrganization'); return false;" />
            <asp:LinkButton ID="LinkButton2" runat="server" Text="Clear" OnClientClick="clearMemberOf(); return false;" /></p>
        <p>Secondary phone <asp:TextBox ID="txtSecondaryPhone" runat="server" />
            Employees <asp:TextBox ID="txtEmployees" runat="server" /></p>
        <p>Primary e-mail <asp:TextBox ID="txtPrimaryEmail" runat="server" onblur="CheckNull();" />
            <asp:TextBox ID="txtPrimaryEmailValidate" runat="server" Text="1" style="display: none" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtPrimaryEmailValidate" ErrorMessage="Primary e-mail is not valid" Text="*" ForeColor="Red" />
            Secondary e-mail <asp:TextBox ID="txtSecondaryEmail" runat="server" onblur="CheckNull();" />
            <asp:TextBox ID="txtSecondaryEmailValidate" runat="server" Text="1" style="display: none" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtSecondaryEmailValidate" ErrorMessage="Secondary e-mail is not valid" Text="*" ForeColor="Red" /></p>
        <p>Ownership <asp:TextBox ID="txtOwnership" runat="server" />
            Industry <telerik:RadComboBox ID="DdlIndustry" runat="server" DataTextField="NAME" DataValueField="ID" />
            Rating <telerik:RadComboBox ID="ddlRating" runat="server" DataTextField="NAME" DataValueField="ID" />
            Type <telerik:RadComboBox ID="ddlType" runat="server" DataTextField="NAME" DataValueField="ID" /></p>
        <p>Registration number <asp:TextBox ID="txtCompanyRegistrationNumber" runat="server" /></p>
        <div id="divAssignTo" runat="server">Assigned to <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
        <table>
            <tr><th>Office address <span id="txtCopyHomeAddress" runat="server" onclick="copyAddress('Home', 'Office')" style="cursor: pointer; font-weight: normal">(copy home)</span></th>
                <th>Home address <span id="txtCopyOfficeAddress" runat="server" onclick="copyAddress('Office', 'Home')" style="cursor: pointer; font-weight: normal">(copy office)</span></th></tr>
            <tr><td>Address <asp:TextBox ID="txtOfficeAddress" runat="server" /></td><td>Address <asp:TextBox ID="txtHomeAddress" runat="server" /></td></tr>
            <tr><td>PO box <asp:TextBox ID="txtOfficePOBox" runat="server" /></td><td>PO box <asp:TextBox ID="txtHomePOBox" runat="server" /></td></tr>
            <tr><td>City <asp:TextBox ID="txtOfficeCity" runat="server" /></td><td>City <asp:TextBox ID="txtHomeCity" runat="server" /></td></tr>
            <tr><td>State <asp:TextBox ID="txtOfficeState" runat="server" /></td><td>State <asp:TextBox ID="txtHomeState" runat="server" /></td></tr>
            <tr><td>Postal code <asp:TextBox ID="txtOfficePostalCode" runat="server" /></td><td>Postal code <asp:TextBox ID="txtHomePostalCode" runat="server" /></td></tr>
            <tr><td>Country <asp:TextBox ID="txtOfficeCountry" runat="server" /></td><td>Country <asp:TextBox ID="txtHomeCountry" runat="server" /></td></tr>
        </table>
        <p><asp:LinkButton ID="btnBottom_Delete" runat="server" Text="Delete" OnClick="btn_Delete_ServerClick" CausesValidation="false" OnClientClick="return confirm('Delete this company?');" />
            <asp:LinkButton ID="btnBottom_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
            <asp:LinkButton ID="btnBottom_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" /></p>
    </div>
    <div id="divError" runat="server" style="display: none">This company does not exist.</div>
</asp:Content>
