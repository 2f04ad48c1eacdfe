<%@ Page Title="New delivery note" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="AddNewDeliveryNote.aspx.cs" Inherits="Web.Delivery_Note.AddNewDeliveryNote" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <telerik:RadWindow ID="Window1" runat="server" />
    </telerik:RadWindowManager>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" />
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <h2>New delivery note</h2>
    <p>
        <button id="btnTop_Save" runat="server" onserverclick="btn_Save_Click">Save</button>
        <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    </p>
    <table>
        <tr>
            <td>Company</td>
            <td><asp:TextBox ID="txtOrganization" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtOrganization" ErrorMessage="Company is required" Text="*" /></td>
            <td>Contact</td><td><asp:TextBox ID="txtContactName" runat="server" /></td>
        </tr>
        <tr>
            <td>Delivery date</td><td><telerik:RadDatePicker ID="dpDeliveryDate" runat="server" /></td>
            <td>Type</td><td><telerik:RadComboBox ID="ddlType" runat="server" /></td>
        </tr>
        <tr>
            <td>Sales order</td><td><asp:TextBox ID="txtSalesOrder" runat="server" /></td>
            <td>Carrier</td><td><telerik:RadComboBox ID="ddlCarrier" runat="server" /></td>
        </tr>
        <tr>
            <td>Invoice</td><td><asp:TextBox ID="txtInvoice" runat="server" /></td>
            <td>Tracking no</td><td><asp:TextBox ID="txtTrakingNo" runat="server" /></td>
        </tr>
        <tr><td>Assigned to</td><td><telerik:RadComboBox ID="ddlAssignedto" runat="server" /></td></tr>
        <tr>
            <td>Street</td><td><asp:TextBox ID="txtStreet" runat="server" /></td>
            <td>PO box</td><td><asp:TextBox ID="txtPOBox" runat="server" /></td>
        </tr>
        <tr>
            <td>Zip</td><td><asp:TextBox ID="txtZip" runat="server" /></td>
            <td>City</td><td><asp:TextBox ID="txtCity" runat="server" /></td>
        </tr>
        <tr>
            <td>Country</td><td><asp:TextBox ID="txtCountry" runat="server" /></td>
            <td>State</td><td><asp:TextBox ID="txtState" runat="server" /></td>
        </tr>
    </table>
    <h3>Products</h3>
    <telerik:RadGrid ID="RadGrid1" runat="server" OnNeedDataSource="RadGrid1_NeedDataSource" OnItemCommand="RadGrid1_ItemCommand" OnItemDataBound="RadGrid1_ItemDataBound">
        <MasterTableView CommandItemDisplay="Top">
            <CommandItemTemplate><asp:LinkButton ID="lbtnAddLine" runat="server" CommandName="Insert" Text="Add line" CausesValidation="false" /></CommandItemTemplate>
            <Columns>
                <telerik:GridTemplateColumn UniqueName="Product" HeaderText="Product">
                    <ItemTemplate><asp:TextBox ID="txtProduct" runat="server" Text='<%# Eval("ProductName") %>' /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="Description" HeaderText="Description">
                    <ItemTemplate><asp:TextBox ID="txtProductDescription" runat="server" Text='<%# Eval("ProductDescription") %>' /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="Quantity" HeaderText="Quantity">
                    <ItemTemplate><asp:TextBox ID="txtQuantity" runat="server" Text='<%# Eval("Quantity") %>' /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="Delete">
                    <ItemTemplate><asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" OnClientClick="return confirm('Delete this line?');" /></ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <p><button id="btnBottom_Save" runat="server" onserverclick="btn_Save_Click">Save</button></p>
</asp:Content>
