<%@ Page Title="Loyalty" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Loyalty.aspx.cs" Inherits="Web.Loyalty.Loyalty" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server" />
    <h2>Loyalty</h2>
    <div>
        Date created from <telerik:RadDatePicker ID="dpDateCreatedFrom" runat="server" />
        to <telerik:RadDatePicker ID="dpDateCreatedTo" runat="server" />
        Name <asp:TextBox ID="txtLoyaltyName" runat="server" />
        Points to award <telerik:RadNumericTextBox ID="rntxtPointToAward" runat="server" />
        Exchange rate <telerik:RadNumericTextBox ID="rntxtExchangeRate" runat="server" />
    </div>
    <div id="divAssignedTo" runat="server">Assigned to <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
    <p>
        <button id="btnSearch" runat="server" onserverclick="btnSearch_ServerClick">Search</button>
        <button id="btnAddLoyalty" runat="server" onserverclick="btnAddLoyalty_ServerClick">New loyalty</button>
    </p>
    <telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="10" OnNeedDataSource="RadGrid1_NeedDataSource"
        OnItemCreated="RadGrid1_ItemCreated" OnItemCommand="RadGrid1_ItemCommand" OnPreRender="RadGrid1_PreRender">
        <MasterTableView DataKeyNames="ID">
            <Columns>
                <telerik:GridBoundColumn UniqueName="NAME" DataField="NAME" HeaderText="Name" />
                <telerik:GridBoundColumn UniqueName="DESCRIPTION" DataField="DESCRIPTION" HeaderText="Description" />
                <telerik:GridBoundColumn UniqueName="POINTS_TO_AWARD" DataField="POINTS_TO_AWARD" HeaderText="Points to award" />
                <telerik:GridBoundColumn UniqueName="EXCHANGE_RATE" DataField="EXCHANGE_RATE" HeaderText="Exchange rate" />
                <telerik:GridBoundColumn UniqueName="ASSIGN_TO_NAME" DataField="ASSIGN_TO_NAME" HeaderText="Assigned to" />
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" />
                        <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false"
                            OnClientClick="return confirm('Delete this loyalty programme?');" />
                    </ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
