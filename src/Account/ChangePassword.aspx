<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ChangePassword.aspx.cs" Inherits="Web.Account.ChangePassword" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>Change password</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
            <script type="text/javascript">
                function closeWin() {
                    var w = GetRadWindow();
                    if (w) w.close();
                }
                function CheckNull() {
                    var same = document.getElementById('<%= txtPassword.ClientID %>').value == document.getElementById('<%= txtConfirmPassword.ClientID %>').value;
                    document.getElementById('<%= txtConfirmPasswordValidate.ClientID %>').value = same ? 'ok' : '';
                }
            </script>
        </telerik:RadCodeBlock>
        <p>New password<br /><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtPassword" ErrorMessage="Password is required" Text="*" ForeColor="Red" /></p>
        <p>Confirm password<br /><asp:TextBox ID="txtConfirmPassword" runat="server" TextMode="Password" />
            <asp:TextBox ID="txtConfirmPasswordValidate" runat="server" Text="ok" style="display: none" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="txtConfirmPasswordValidate" ErrorMessage="The passwords do not match" Text="*" ForeColor="Red" /></p>
        <p><asp:LinkButton ID="btnSave" runat="server" Text="Save" OnClick="btn_Save_ServerClick" OnClientClick="CheckNull();" />
            <asp:LinkButton ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClientClick="closeWin(); return false;" /></p>
        <asp:ValidationSummary ID="ValidationSummary1" runat="server" ForeColor="Red" />
    </form>
</body>
</html>
