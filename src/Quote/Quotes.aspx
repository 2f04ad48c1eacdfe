<%@ Page Title="Quotes" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Quotes.aspx.cs" Inherits="Web.Quote.Quotes" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <h2>Quotes</h2>
    <p>
        Subject <asp:TextBox ID="txtSubject" runat="server" />
        Stage <telerik:RadComboBox ID="ddlQuoteStage" runat="server" DataTextField="NAME" DataValueField="ID" />
        Contact <asp:TextBox ID="txtContactName" runat="server" />
        Company <asp:TextBox ID="txtOrganizationName" runat="server" />
    </p>
    <p>
        Created from <telerik:RadDatePicker ID="dpDateCreatedFrom" runat="server" />
        to <telerik:RadDatePicker ID="dpDateCreatedTo" runat="server" />
        <span id="divAssignedTo" runat="server">Assigned to <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></span>
        <button id="btnSearch" runat="server" type="button" onserverclick="btnSearch_ServerClick">Search</button>
    </p>
    <p>
        <button id="btnAddQuote" runat="server" type="button" onserverclick="btnAddQuote_ServerClick">Add quote</button>
        <button id="lbtnExportToCSV" runat="server" type="button" onserverclick="lbtnExportToCSV_ServerClick">Export to CSV</button>
    </p>
    <telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="10" OnNeedDataSource="RadGrid1_NeedDataSource"
        OnItemCreated="RadGrid1_ItemCreated" OnItemCommand="RadGrid1_ItemCommand" OnPreRender="RadGrid1_PreRender">
        <MasterTableView DataKeyNames="QuoteID">
            <Columns>
                <telerik:GridBoundColumn UniqueName="SUBJECT" DataField="SUBJECT" HeaderText="Subject" />
                <telerik:GridBoundColumn UniqueName="QUOTE_STAGE_NAME" DataField="QUOTE_STAGE_NAME" HeaderText="Stage" />
                <telerik:GridBoundColumn UniqueName="ORGANIZATION_NAME" DataField="ORGANIZATION_NAME" HeaderText="Company" />
                <telerik:GridBoundColumn UniqueName="CONTACT_NAME" DataField="CONTACT_NAME" HeaderText="Contact" />
                <telerik:GridBoundColumn UniqueName="TOTAL_PRICE" DataField="TOTAL_PRICE" HeaderText="Total" DataFormatString="{0:N2}" />
                <telerik:GridBoundColumn UniqueName="VALID_UNTIL" DataField="VALID_UNTIL" HeaderText="Valid until" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn UniqueName="ASSIGN_TO" DataField="ASSIGN_TO_NAME" HeaderText="Assigned to" />
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" />
                        <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" OnClientClick="if(!confirm('Delete this quote?'))return false;" />
                    </ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
