<%@ Page Title="Users" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Users.aspx.cs" Inherits="Web.Account.Users" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function openChangePassword(id) {
                radopen('ChangePassword.aspx?UserID=' + id, 'rwResetPassword');
                return false;
            }
        </script>
    </telerik:RadCodeBlock>
    <h2>Users</h2>
    <div id="accordion" runat="server">
        <p>User name <asp:TextBox ID="txtUserName" runat="server" />
            E-mail <asp:TextBox ID="txtEmail" runat="server" />
            Office phone <asp:TextBox ID="txtPhone" runat="server" /></p>
        <p>Administrator
            <telerik:RadButton ID="RadButton1" runat="server" ToggleType="Radio" GroupName="IsAdmin" Text="Yes" AutoPostBack="false" />
            <telerik:RadButton ID="RadButton2" runat="server" ToggleType="Radio" GroupName="IsAdmin" Text="No" AutoPostBack="false" />
            <telerik:RadButton ID="RadButton3" runat="server" ToggleType="Radio" GroupName="IsAdmin" Text="All" AutoPostBack="false" Checked="true" />
            Role <telerik:RadComboBox ID="ddlRole" runat="server" DataTextField="ROLE_NAME" DataValueField="ID" /></p>
        <p><button id="btnSearch" runat="server" type="button" onserverclick="btnSearch_ServerClick">Search</button>
            <button id="btnAddUser" runat="server" type="button" onserverclick="btnAddUser_ServerClick">Add user</button>
            <button id="lbtnExportToCSV" runat="server" type="button" onserverclick="lbtnExportToCSV_ServerClick">Export to CSV</button>
            E-mail template <telerik:RadComboBox ID="ddlEmailTemplate" runat="server" DataTextField="TEMPLATE_NAME" DataValueField="ID" /></p>
    </div>
    <telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="10" OnNeedDataSource="RadGrid1_NeedDataSource"
        OnItemCommand="RadGrid1_ItemCommand" OnItemCreated="RadGrid1_ItemCreated" OnItemDataBound="RadGrid1_ItemDataBound" OnPreRender="RadGrid1_PreRender">
        <ExportSettings FileName="Users" />
        <MasterTableView DataKeyNames="UserID,ROLE_ID">
            <Columns>
                <telerik:GridBoundColumn UniqueName="UserID" DataField="UserID" HeaderText="ID" />
                <telerik:GridImageColumn UniqueName="GridImageColumn" DataImageUrlFields="IMAGE" ImageUrl="~/UserImages/noavatar.png" ImageWidth="40px" HeaderText="Picture" />
                <telerik:GridBoundColumn UniqueName="USER_NAME" DataField="USER_NAME" HeaderText="User name" />
                <telerik:GridTemplateColumn UniqueName="PRIMARY_EMAIL" HeaderText="E-mail">
                    <ItemTemplate><asp:LinkButton ID="lbtnEmail" runat="server" Text='<%# Eval("PRIMARY_EMAIL") %>' OnClick="sendEmail_Click" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="ROLE_NAME" HeaderText="Role">
                    <ItemTemplate><telerik:RadComboBox ID="ddlRoleName" runat="server" AutoPostBack="true" DataTextField="ROLE_NAME" DataValueField="ID" OnSelectedIndexChanged="ddlRoleName_SelectedIndexChanged" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="ACTIVE" HeaderText="Active">
                    <ItemTemplate><asp:CheckBox ID="chbActive" runat="server" AutoPostBack="true" Checked='<%# true.Equals(Eval("ACTIVE")) %>' OnCheckedChanged="chbActive_CheckedChanged" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="IS_ADMIN" HeaderText="Administrator">
                    <ItemTemplate><asp:CheckBox ID="chbIsAdmin" runat="server" AutoPostBack="true" Checked='<%# true.Equals(Eval("IS_ADMIN")) %>' OnCheckedChanged="chbIsAdmin_CheckedChanged" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" Text="Edit" />
                        <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Delete" OnClientClick="return confirm('Delete this user?');" />
                        <a href="#" onclick="return openChangePassword('<%# Eval("UserID") %>');">Reset password</a>
                    </ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
