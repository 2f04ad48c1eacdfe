<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Product.aspx.cs" Inherits="Web.SearchPopUp.Product" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>Products</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel2" runat="server" />
        <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
        <telerik:RadCodeBlock ID="RadCodeBlock" runat="server">
            <script type="text/javascript">
                function closeWin() { var w = GetRadWindow(); if (w) w.close(); }
                function pick(link) {
                    var w = GetRadWindow();
                    if (!w) return false;
                    var doc = w.BrowserWindow.document, fields = { ID: 'id', Name: 'name', Des: 'des', GST: 'gst', UnitPrice: 'price', Balance: 'balance', Image: 'image' };
                    for (var f in fields) {
                        var hidden = doc.querySelector('[id$="hdntxtProduct' + f + '"]');
                        if (hidden) hidden.value = link.getAttribute('data-' + fields[f]);
                    }
                    var button = doc.querySelector('[id$="btnCloseRadWin"]');
                    if (button) button.click();
                    closeWin();
                    return false;
                }
            </script>
        </telerik:RadCodeBlock>
        <asp:Panel ID="mainPanel" runat="server">
            <asp:Panel ID="Panel1" runat="server">
                <p>
                    Product name <asp:TextBox ID="txtProductName" runat="server" />
                    Part number <asp:TextBox ID="txtPartNumber" runat="server" />
                    Unit price <asp:TextBox ID="txtUnitPrice" runat="server" />
                </p>
                <p>
                    Created from <telerik:RadDatePicker ID="dpDateCreatedFrom" runat="server" />
                    to <telerik:RadDatePicker ID="dpDateCreatedTo" runat="server" />
                    <span id="divAssignTo" runat="server">Assigned to <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></span>
                    <asp:LinkButton ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_ServerClick" />
                </p>
                <telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="10" OnNeedDataSource="RadGrid1_NeedDataSource" OnItemCreated="RadGrid1_ItemCreated">
                    <MasterTableView DataKeyNames="ID">
                        <Columns>
                            <telerik:GridTemplateColumn UniqueName="SELECT" HeaderText="">
                                <ItemTemplate>
                                    <a href="#" onclick="return pick(this);" data-id="<%# Eval("ID") %>" data-name="<%# HttpUtility.HtmlAttributeEncode(Convert.ToString(Eval("PRODUCT_NAME"))) %>"
                                        data-des="<%# HttpUtility.HtmlAttributeEncode(Convert.ToString(Eval("DESCRIPTION"))) %>" data-gst="<%# Eval("GST_PERCENT") %>"
                                        data-price="<%# Eval("UNIT_PRICE") %>" data-balance="<%# Eval("BALANCE") ?? 0 %>" data-image="<%# HttpUtility.HtmlAttributeEncode(Convert.ToString(Eval("IMAGE"))) %>">Select</a>
                                </ItemTemplate>
                            </telerik:GridTemplateColumn>
                            <telerik:GridImageColumn UniqueName="GridImageColumn" DataImageUrlFields="IMAGE" ImageUrl="~/ProductImages/no_image_for_this_product.gif" ImageWidth="40px" HeaderText="Picture" />
                            <telerik:GridBoundColumn UniqueName="PRODUCT_NAME" DataField="PRODUCT_NAME" HeaderText="Product name" />
                            <telerik:GridBoundColumn UniqueName="SERIAL_NO" DataField="SERIAL_NO" HeaderText="Part number" />
                            <telerik:GridBoundColumn UniqueName="UNIT_PRICE" DataField="UNIT_PRICE" HeaderText="Unit price" DataFormatString="{0:N2}" />
                            <telerik:GridBoundColumn UniqueName="GST_PERCENT" DataField="GST_PERCENT" HeaderText="GST %" />
                            <telerik:GridBoundColumn UniqueName="BALANCE" DataField="BALANCE" HeaderText="Balance" />
                            <telerik:GridBoundColumn UniqueName="ASSIGN_TO" DataField="ASSIGN_TO_NAME" HeaderText="Assigned to" />
                        </Columns>
                    </MasterTableView>
                </telerik:RadGrid>
            </asp:Panel>
        </asp:Panel>
    </form>
</body>
</html>
