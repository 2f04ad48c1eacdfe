<%@ Page Title="Companies" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Companies.aspx.cs" Inherits="Web.Company.Companies" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"></telerik:RadCodeBlock>
    <h2>Companies</h2>
    <p>Company <asp:TextBox ID="txtCompanyName" runat="server" />
        Contact number <asp:TextBox ID="txtContactNumber" runat="server" />
        Primary e-mail <asp:TextBox ID="txtPrimaryEmail" runat="server" /></p>
    <p>Created from <telerik:RadDatePicker ID="dpDateCreatedFrom" runat="server" />
        to <telerik:RadDatePicker ID="dpDateCreatedTo" runat="server" /></p>
    <div id="divAssignTo" runat="server">Assigned to <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
    <p><button id="btnSearch" runat="server" type="button" onserverclick="btnSearch_ServerClick">Search</button>
        <button id="btnAddCompany" runat="server" type="button" onserverclick="btnAddCompany_ServerClick">New company</button>
        <button id="lbtnExportToCSV" runat="server" type="button" onserverclick="lbtnExportToCSV_ServerClick">Export to CSV</button>
        E-mail template <telerik:RadComboBox ID="ddlEmailTemplate" runat="server" DataTextField="TEMPLATE_NAME" DataValueField="ID" /></p>
    <telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="10" OnNeedDataSource="RadGrid1_NeedDataSource"
        OnItemCreated="RadGrid1_ItemCreated" OnItemCommand="RadGrid1_ItemCommand" OnPreRender="RadGrid1_PreRender">
        <MasterTableView DataKeyNames="ID">
            <Columns>
                <telerik:GridBoundColumn UniqueName="ORGANIZATION_NAME" DataField="ORGANIZATION_NAME" HeaderText="Company" />
                <telerik:GridBoundColumn UniqueName="COMPANY_WEBSITE" DataField="COMPANY_WEBSITE" HeaderText="Website" />
                <telerik:GridBoundColumn UniqueName="CONTACT_NUMBER" DataField="CONTACT_NUMBER" HeaderText="Contact number" />
                <telerik:GridTemplateColumn UniqueName="PRIMARY_EMAIL" HeaderText="Primary e-mail">
                    <ItemTemplate><asp:LinkButton ID="lbtnEmail" runat="server" Text='<%# Eval("PRIMARY_EMAIL") %>' OnClick="sendEmail_Click" CausesValidation="false" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridBoundColumn UniqueName="ASSIGN_TO" DataField="ASSIGN_TO" HeaderText="Assigned to" />
                <telerik:GridBoundColumn UniqueName="DATE_ENTERED" DataField="DATE_ENTERED" HeaderText="Created" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtnEdit" runat="server" Text="Edit" CommandName="Edit" CausesValidation="false" />
                        <asp:LinkButton ID="lbtnDelete" runat="server" Text="Delete" CommandName="Delete" CausesValidation="false" OnClientClick="return confirm('Delete this company?');" />
                    </ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
