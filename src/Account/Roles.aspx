<%@ Page Title="Roles" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Roles.aspx.cs" Inherits="Web.Account.Roles" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server" />
    <h2>Roles</h2>
    <div id="accordion" runat="server">
        <p>Role name <asp:TextBox ID="txtRoleName" runat="server" /></p>
        <p>Active
            <telerik:RadButton ID="RadButton1" runat="server" ToggleType="Radio" GroupName="Active" Text="Yes" AutoPostBack="false" />
            <telerik:RadButton ID="RadButton2" runat="server" ToggleType="Radio" GroupName="Active" Text="No" AutoPostBack="false" />
            <telerik:RadButton ID="RadButton3" runat="server" ToggleType="Radio" GroupName="Active" Text="All" AutoPostBack="false" Checked="true" />
            &nbsp; Manager
            <telerik:RadButton ID="RadButton4" runat="server" ToggleType="Radio" GroupName="Manager" Text="Yes" AutoPostBack="false" />
            <telerik:RadButton ID="RadButton5" runat="server" ToggleType="Radio" GroupName="Manager" Text="No" AutoPostBack="false" />
            <telerik:RadButton ID="RadButton6" runat="server" ToggleType="Radio" GroupName="Manager" Text="All" AutoPostBack="false" Checked="true" /></p>
        <p><button id="btnSearch" runat="server" type="button" onserverclick="btnSearch_ServerClick">Search</button>
            <button id="btnAddRole" runat="server" type="button" onserverclick="btnAddRole_ServerClick">Add role</button>
            <button id="lbtnExportToCSV" runat="server" type="button" onserverclick="lbtnExportToCSV_ServerClick">Export to CSV</button></p>
    </div>
    <telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="10" OnNeedDataSource="RadGrid1_NeedDataSource"
        OnItemCommand="RadGrid1_ItemCommand" OnItemCreated="RadGrid1_ItemCreated">
        <ExportSettings FileName="Roles" />
        <MasterTableView DataKeyNames="ID">
            <Columns>
                <telerik:GridBoundColumn UniqueName="ID" DataField="ID" HeaderText="ID" />
                <telerik:GridBoundColumn UniqueName="ROLE_NAME" DataField="ROLE_NAME" HeaderText="Role name" />
                <telerik:GridBoundColumn UniqueName="DESCRIPTION" DataField="DESCRIPTION" HeaderText="Description" />
                <telerik:GridTemplateColumn UniqueName="ACTIVE" HeaderText="Active">
                    <ItemTemplate><asp:CheckBox ID="chbActive" runat="server" AutoPostBack="true" Checked='<%# Eval("ACTIVE") %>' OnCheckedChanged="chbActive_CheckedChanged" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="IS_MANAGER" HeaderText="Manager">
                    <ItemTemplate><asp:CheckBox ID="chbIsManager" runat="server" AutoPostBack="true" Checked='<%# Eval("IS_MANAGER") %>' OnCheckedChanged="chbIsManager_CheckedChanged" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" Text="Edit" />
                        <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Delete" OnClientClick="return confirm('Delete this role?');" />
                    </ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
