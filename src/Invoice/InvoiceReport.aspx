<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InvoiceReport.aspx.cs" Inherits="Web.Invoice.InvoiceReport" %>
<%@ Register Assembly="Microsoft.ReportViewer.WebForms" Namespace="Microsoft.Reporting.WebForms" TagPrefix="rsweb" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Invoice</title>
    <script type="text/javascript">
        function closeWin() { var f = window.frameElement; if (f && f.radWindow) f.radWindow.close(); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <p>
            <asp:Button ID="print" runat="server" Text="Print" OnClick="print_Click" />
            <asp:Button ID="btnCancel" runat="server" Text="Close" OnClientClick="closeWin(); return false;" />
        </p>
        <rsweb:ReportViewer ID="ReportViewer1" runat="server" />
        <asp:ObjectDataSource ID="ObjectDataSource1" runat="server" />
        <iframe id="frmPrint" runat="server" style="width: 100%; height: 300px; border: 0"></iframe>
    </form>
</body>
</html>
