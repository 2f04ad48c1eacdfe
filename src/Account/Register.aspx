<%@ Page Title="New user" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Register.aspx.cs" Inherits="Web.Account.Register" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function CheckNull() {
                CheckShadow('<%= txtPrimaryMail.ClientID %>', '<%= txtPrimaryEmailValidate.ClientID %>', reEmail);
                CheckShadow('<%= txtOtherEmail.ClientID %>', '<%= txtSecondaryEmailValidate.ClientID %>', reEmail);
            }
            function previewImage(input) {
                if (!input.files || !input.files[0]) return;
                var reader = new FileReader();
                reader.onload = function (e) { document.getElementById('<%= imgprw.ClientID %>').src = e.target.result; };
                reader.readAsDataURL(input.files[0]);
            }
        </script>
    </telerik:RadCodeBlock>
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <asp:HiddenField ID="hdntxtImageEntension" runat="server" />
    <h2>New user</h2>
    <p><asp:LinkButton ID="btnTop_Save" runat="server" Text="Save" OnClick="btn_Save_Click" OnClientClick="CheckNull();" />
        <asp:LinkButton ID="btnTop_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" ForeColor="Red" />
    <table>
        <tr><td>User name *</td><td><asp:TextBox ID="txtUsername" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtUsername" ErrorMessage="User name is required" Text="*" ForeColor="Red" /></td>
            <td>E-mail</td><td><asp:TextBox ID="txtPrimaryMail" runat="server" />
            <asp:TextBox ID="txtPrimaryEmailValidate" runat="server" Text="ok" style="display: none" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="txtPrimaryEmailValidate" ErrorMessage="E-mail is not valid" Text="*" ForeColor="Red" /></td></tr>
        <tr><td>First name</td><td><asp:TextBox ID="txtFirstName" runat="server" /></td>
            <td>Last name *</td><td><asp:TextBox ID="txtLastName" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtLastName" ErrorMessage="Last name is required" Text="*" ForeColor="Red" /></td></tr>
        <tr><td>Password *</td><td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtPassword" ErrorMessage="Password is required" Text="*" ForeColor="Red" /></td>
            <td>Confirm password *</td><td><asp:TextBox ID="txtConfirmPassword" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="txtConfirmPassword" ErrorMessage="Confirm the password" Text="*" ForeColor="Red" />
            <asp:CompareValidator ID="cmpPassword" runat="server" ControlToValidate="txtConfirmPassword" ControlToCompare="txtPassword" ErrorMessage="The passwords do not match" Text="*" ForeColor="Red" /></td></tr>
        <tr><td>Active</td><td><asp:CheckBox ID="chbIsActive" runat="server" Checked="true" /></td>
            <td>Role</td><td><telerik:RadComboBox ID="ddlRole" runat="server" DataTextField="ROLE_NAME" DataValueField="ID" /></td></tr>
        <tr><td colspan="2"><div id="divIsAdmin" runat="server">Administrator <asp:CheckBox ID="chbIsAdmin" runat="server" /></div></td>
            <td colspan="2"><div id="divIsSuperUser" runat="server">Super user <asp:CheckBox ID="chbIsSuperUser" runat="server" /></div></td></tr>
        <tr><td>Title</td><td><asp:TextBox ID="txtTitle" runat="server" /></td>
            <td>Fax</td><td><asp:TextBox ID="txtFax" runat="server" /></td></tr>
        <tr><td>Department</td><td><asp:TextBox ID="txtDepartment" runat="server" /></td>
            <td>Other e-mail</td><td><asp:TextBox ID="txtOtherEmail" runat="server" />
            <asp:TextBox ID="txtSecondaryEmailValidate" runat="server" Text="ok" style="display: none" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="txtSecondaryEmailValidate" ErrorMessage="Other e-mail is not valid" Text="*" ForeColor="Red" /></td></tr>
        <tr><td>Office phone</td><td><asp:TextBox ID="txtOfficePhone" runat="server" /></td>
            <td>CRM extension</td><td><asp:TextBox ID="txtCRMPhoneEx" runat="server" /></td></tr>
        <tr><td>Mobile phone</td><td><asp:TextBox ID="txtMobilePhone" runat="server" /></td>
            <td>Secondary phone</td><td><asp:TextBox ID="txtSecondaryPhone" runat="server" /></td></tr>
        <tr><td>Home phone</td><td><asp:TextBox ID="txtHomePhone" runat="server" /></td>
            <td>Street</td><td><asp:TextBox ID="txtStreetAddress" runat="server" /></td></tr>
        <tr><td>Country</td><td><asp:TextBox ID="txtCountry" runat="server" /></td>
            <td>Postal code</td><td><asp:TextBox ID="txtPostalCode" runat="server" /></td></tr>
        <tr><td>State</td><td><asp:TextBox ID="txtState" runat="server" /></td>
            <td>City</td><td><asp:TextBox ID="txtCity" runat="server" /></td></tr>
        <tr><td>Picture</td><td colspan="3"><img id="imgprw" runat="server" src="~/UserImages/noavatar.png" alt="" width="100" />
            <asp:LinkButton ID="lbtnDeleteImage" runat="server" Text="Remove picture" OnClick="DeleteImage_Click" CausesValidation="false" />
            <telerik:RadAsyncUpload ID="AsyncUpload1" runat="server" AllowedFileExtensions="jpg,jpeg,png,gif" onchange="previewImage(this)" /></td></tr>
    </table>
    <p><asp:LinkButton ID="btnBottom_Save" runat="server" Text="Save" OnClick="btn_Save_Click" OnClientClick="CheckNull();" />
        <asp:LinkButton ID="btnBottom_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" /></p>
</asp:Content>
