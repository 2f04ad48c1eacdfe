<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="Web.Account.Login" %>

<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>CRM - Sign in</title>
</head>
<body>
    <form id="Form1" runat="server">
        <telerik:RadScriptManager ID="RadScriptManager2" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
        <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" />
        <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
            <script type="text/javascript">
                function showForgot(show) {
                    document.getElementById('<%= divLogin.ClientID %>').style.display = show ? 'none' : 'block';
                    document.getElementById('<%= divForgot.ClientID %>').style.display = show ? 'block' : 'none';
                }
            </script>
        </telerik:RadCodeBlock>
        <asp:Panel ID="panel1" runat="server">
            <h1>CRM</h1>
            <div id="divLogin" runat="server">
                <h2>Sign in</h2>
                <p>User name <asp:TextBox ID="txtUsername" runat="server" /></p>
                <p>Password <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
                <p><asp:Button ID="btnLogin" runat="server" Text="Sign in" OnClick="btnLogin_Click" />
                    <a href="javascript:showForgot(true)">Forgot password?</a></p>
            </div>
            <div id="divForgot" runat="server" style="display: none">
                <h2>Forgot password</h2>
                <p>User name <asp:TextBox ID="txtForgotUserName" runat="server" /></p>
                <p>E-mail <asp:TextBox ID="txtEmail" runat="server" /></p>
                <p><asp:Button ID="btn_submit" runat="server" Text="Send a new password" OnClick="btnSubmit_Click" />
                    <input id="btnBack" runat="server" type="button" value="Back" onclick="showForgot(false)" /></p>
            </div>
        </asp:Panel>
    </form>
</body>
</html>
