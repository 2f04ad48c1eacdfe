<%@ Page Title="E-mail templates" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="EmailTemplates.aspx.cs" Inherits="Web.EmailTemplate.EmailTemplates" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server" />
    <h2>E-mail templates</h2>
    <div>
        Name <asp:TextBox ID="txtTemplateName" runat="server" />
        Subject <asp:TextBox ID="txtSubject" runat="server" />
        Description <asp:TextBox ID="txtDescription" runat="server" />
    </div>
    <p>
        <button id="btnSearch" runat="server" onserverclick="btnSearch_ServerClick">Search</button>
        <button id="btnAddEmailTemplate" runat="server" onserverclick="btnAddEmailTemplate_ServerClick">New template</button>
    </p>
    <telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="10" OnNeedDataSource="RadGrid1_NeedDataSource"
        OnItemCreated="RadGrid1_ItemCreated" OnItemCommand="RadGrid1_ItemCommand">
        <MasterTableView DataKeyNames="ID">
            <Columns>
                <telerik:GridBoundColumn UniqueName="TEMPLATE_NAME" DataField="TEMPLATE_NAME" HeaderText="Name" />
                <telerik:GridBoundColumn UniqueName="SUBJECT" DataField="SUBJECT" HeaderText="Subject" />
                <telerik:GridBoundColumn UniqueName="DESCRIPTION" DataField="DESCRIPTION" HeaderText="Description" />
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" />
                        <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false"
                            OnClientClick="return confirm('Delete this e-mail template?');" />
                    </ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
