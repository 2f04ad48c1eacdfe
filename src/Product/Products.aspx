<%@ Page Title="Products" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Products.aspx.cs" Inherits="Web.Product.Products" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server" />
    <h2>Products</h2>
    <p>
        Product name <asp:TextBox ID="txtProductName" runat="server" />
        Part number <asp:TextBox ID="txtPartNumber" runat="server" />
        Unit price <asp:TextBox ID="txtUnitPrice" runat="server" />
    </p>
    <p>
        Created from <telerik:RadDatePicker ID="dpDateCreatedFrom" runat="server" />
        to <telerik:RadDatePicker ID="dpDateCreatedTo" runat="server" />
        <span id="divAssignTo" runat="server">Assigned to <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></span>
        <button id="btnSearch" runat="server" type="button" onserverclick="btnSearch_ServerClick">Search</button>
    </p>
    <p>
        <button id="btnAddProduct" runat="server" type="button" onserverclick="btnAddProduct_ServerClick">Add product</button>
        <button id="lbtnExportToCSV" runat="server" type="button" onserverclick="lbtnExportToCSV_ServerClick">Export to CSV</button>
    </p>
    <telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="10" OnNeedDataSource="RadGrid1_NeedDataSource"
        OnItemCreated="RadGrid1_ItemCreated" OnItemCommand="RadGrid1_ItemCommand" OnPreRender="RadGrid1_PreRender">
        <MasterTableView DataKeyNames="ID">
            <Columns>
                <telerik:GridBoundColumn UniqueName="ID" DataField="ID" HeaderText="ID" />
                <telerik:GridImageColumn UniqueName="GridImageColumn" DataImageUrlFields="IMAGE" ImageUrl="~/ProductImages/no_image_for_this_product.gif" ImageWidth="40px" HeaderText="Picture" />
                <telerik:GridBoundColumn UniqueName="PRODUCT_NAME" DataField="PRODUCT_NAME" HeaderText="Product name" />
                <telerik:GridBoundColumn UniqueName="SERIAL_NO" DataField="SERIAL_NO" HeaderText="Part number" />
                <telerik:GridBoundColumn UniqueName="UNIT_PRICE" DataField="UNIT_PRICE" HeaderText="Unit price" DataFormatString="{0:N2}" />
                <telerik:GridBoundColumn UniqueName="BALANCE" DataField="BALANCE" HeaderText="Balance" />
                <telerik:GridBoundColumn UniqueName="ASSIGN_TO" DataField="ASSIGN_TO_NAME" HeaderText="Assigned to" />
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" />
                        <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" OnClientClick="if(!confirm('Delete this product?'))return false;" />
                    </ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
