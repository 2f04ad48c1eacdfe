<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AddNewSupplier.aspx.cs" Inherits="Web.Product.AddNewSupplier" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>New supplier</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <telerik:RadCodeBlock ID="RadCodeBlock" runat="server">
            <script type="text/javascript">
                function closeWin() { var w = GetRadWindow(); if (w) w.close(); }
                function handBack() {
                    var w = GetRadWindow(), name = w && w.BrowserWindow.document.querySelector('[id$="hdntxtSupName"]');
                    if (name) name.value = document.getElementById('<%= txtName.ClientID %>').value.trim();
                }
            </script>
        </telerik:RadCodeBlock>
        <h3>New supplier</h3>
        <p>Name <asp:TextBox ID="txtName" runat="server" /></p>
        <p>Website <asp:TextBox ID="txtWebsite" runat="server" /></p>
        <p>E-mail <asp:TextBox ID="txtPrimaryEmail" runat="server" /></p>
        <p>
            <button id="btnSave" runat="server" type="button" onclick="handBack();" onserverclick="btnSave_ServerClick">Save</button>
            <input type="button" value="Close" onclick="closeWin()" />
        </p>
    </form>
</body>
</html>
