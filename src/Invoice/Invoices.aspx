<%@ Page Title="Invoices" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Invoices.aspx.cs" Inherits="Web.Invoice.Invoices" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server" />
    <h2>Invoices</h2>
    <div>
        Date created from <telerik:RadDatePicker ID="dpDateCreatedFrom" runat="server" />
        to <telerik:RadDatePicker ID="dpDateCreatedTo" runat="server" />
        Status <telerik:RadComboBox ID="ddlStatus" runat="server" DataTextField="NAME" DataValueField="ID" />
    </div>
    <div>
        Invoice number <asp:TextBox ID="txtInvoiceNumber" runat="server" />
        Company <asp:TextBox ID="txtOrganizationName" runat="server" />
    </div>
    <div id="divAssignTo" runat="server">Assigned to <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
    <p>
        <button id="btnSearch" runat="server" onserverclick="btnSearch_ServerClick">Search</button>
        <button id="btnAddInvoice" runat="server" onserverclick="btnAddInvoice_ServerClick">New invoice</button>
        <button id="lbtnExportToCSV" runat="server" onserverclick="lbtnExportToCSV_ServerClick">Export to CSV</button>
    </p>
    <telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="10" OnNeedDataSource="RadGrid1_NeedDataSource"
        OnItemCreated="RadGrid1_ItemCreated" OnItemCommand="RadGrid1_ItemCommand" OnPreRender="RadGrid1_PreRender">
        <MasterTableView DataKeyNames="InvoiceID,OrgID" GroupByField="ORGANIZATION_NAME">
            <Columns>
                <telerik:GridBoundColumn UniqueName="INVOICE_NUMBER" DataField="INVOICE_NUMBER" HeaderText="Invoice number" />
                <telerik:GridBoundColumn UniqueName="CONTACT_NAME" DataField="CONTACT_NAME" HeaderText="Contact" />
                <telerik:GridBoundColumn UniqueName="STATUS_NAME" DataField="STATUS_NAME" HeaderText="Status" />
                <telerik:GridBoundColumn UniqueName="INVOICE_DATE" DataField="INVOICE_DATE" HeaderText="Invoice date" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn UniqueName="DUE_DATE" DataField="DUE_DATE" HeaderText="Due date" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn UniqueName="TOTAL_PRICE" DataField="TOTAL_PRICE" HeaderText="Total" DataFormatString="{0:N2}" />
                <telerik:GridBoundColumn UniqueName="ASSIGN_TO" DataField="ASSIGN_TO_NAME" HeaderText="Assigned to" />
                <telerik:GridButtonColumn UniqueName="TOOLS" CommandName="Edit" Text="Edit" HeaderText="Tools" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
