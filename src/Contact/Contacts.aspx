<%@ Page Title="Contacts" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Contacts.aspx.cs" Inherits="Web.Contact.Contacts" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"></telerik:RadCodeBlock>
    <h2>Contacts</h2>
    <div id="accordion" runat="server">
        <p>First name <asp:TextBox ID="txtFirstName" runat="server" />
            Last name <asp:TextBox ID="txtLastName" runat="server" />
            Company <asp:TextBox ID="txtOrganizationName" runat="server" />
            E-mail <asp:TextBox ID="txtEmail" runat="server" /></p>
        <p>Created from <telerik:RadDatePicker ID="dpDateCreatedFrom" runat="server" />
            to <telerik:RadDatePicker ID="dpDateCreatedTo" runat="server" />
            Phone <asp:TextBox ID="txtPhone" runat="server" /></p>
        <div id="divAssignTo" runat="server">Assigned to <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
        <p><button id="btnSearch" runat="server" type="button" onserverclick="btnSearch_ServerClick">Search</button>
            <button id="btnAddContact" runat="server" type="button" onserverclick="btnAddContact_ServerClick">New contact</button>
            <button id="lbtnExportToCSV" runat="server" type="button" onserverclick="lbtnExportToCSV_ServerClick">Export to CSV</button>
            E-mail template <telerik:RadComboBox ID="ddlEmailTemplate" runat="server" DataTextField="TEMPLATE_NAME" DataValueField="ID" /></p>
    </div>
    <telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="10" OnNeedDataSource="RadGrid1_NeedDataSource"
        OnItemCreated="RadGrid1_ItemCreated" OnItemCommand="RadGrid1_ItemCommand" OnPreRender="RadGrid1_PreRender">
        <MasterTableView DataKeyNames="CONTACT_ID,OrgID" GroupByField="ORGANIZATION_NAME">
            <Columns>
                <telerik:GridBoundColumn UniqueName="SUR_NAME" DataField="SUR_NAME" HeaderText="First name" />
                <telerik:GridBoundColumn UniqueName="NAME" DataField="NAME" HeaderText="Last name" />
                <telerik:GridTemplateColumn UniqueName="PRIMARY_EMAIL" HeaderText="E-mail">
                    <ItemTemplate><asp:LinkButton ID="lbtnEmail" runat="server" Text='<%# Eval("PRIMARY_EMAIL") %>' OnClick="sendEmail_Click" CausesValidation="false" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridBoundColumn UniqueName="PHONE_OFFICE" DataField="PHONE_OFFICE" HeaderText="Office phone" />
                <telerik:GridBoundColumn UniqueName="PHONE_MOBILE" DataField="PHONE_MOBILE" HeaderText="Mobile phone" />
                <telerik:GridBoundColumn UniqueName="ASSIGN_TO" DataField="ASSIGN_TO_NAME" HeaderText="Assigned to" />
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtnEdit" runat="server" Text="Edit" CommandName="Edit" CausesValidation="false" />
                        <asp:LinkButton ID="lbtnDelete" runat="server" Text="Delete" CommandName="Delete" CausesValidation="false" OnClientClick="return confirm('Delete this contact?');" />
                    </ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
