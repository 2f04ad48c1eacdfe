<%@ Page Title="Sales pipeline" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="SalesPipeline.aspx.cs" Inherits="Web.SalesPipeline.SalesPipeline" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function openEditSalesPipeline(id) {
                radopen('EditSalesPipeline.aspx?ContactID=' + id, 'rwEditSalesPipeline');
                return false;
            }
            function OnEditSalesPipelineClose(win, arg) {
                document.getElementById('<%= btnSearch.ClientID %>').click();
            }
        </script>
    </telerik:RadCodeBlock>
    <h2>Sales pipeline</h2>
    <p>Step <telerik:RadComboBox ID="ddlStatus" runat="server"><Items>
            <telerik:RadComboBoxItem Text="All" Value="0" />
            <telerik:RadComboBoxItem Text="Appointment" Value="1" />
            <telerik:RadComboBoxItem Text="Quotation Issue" Value="2" />
            <telerik:RadComboBoxItem Text="Deposit Collected" Value="31" />
            <telerik:RadComboBoxItem Text="Deposit Invoice Issue" Value="32" />
            <telerik:RadComboBoxItem Text="Full Invoice Issue" Value="4" />
            <telerik:RadComboBoxItem Text="Payment Collection" Value="5" /></Items></telerik:RadComboBox></p>
    <div id="divrbtnSelect" runat="server">Answer at that step
        <telerik:RadButton ID="rbtnYes" runat="server" ToggleType="Radio" GroupName="Answer" Text="Yes" AutoPostBack="false" />
        <telerik:RadButton ID="rbtnNo" runat="server" ToggleType="Radio" GroupName="Answer" Text="No" AutoPostBack="false" />
        <telerik:RadButton ID="rbtnAll" runat="server" ToggleType="Radio" GroupName="Answer" Text="All" AutoPostBack="false" Checked="true" /></div>
    <div id="divAssignTo" runat="server">Assigned to <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
    <p><button id="btnSearch" runat="server" type="button" onserverclick="btnSearch_ServerClick">Search</button>
        E-mail template <telerik:RadComboBox ID="ddlEmailTemplate" runat="server" DataTextField="TEMPLATE_NAME" DataValueField="ID" /></p>
    <telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="10" OnNeedDataSource="RadGrid1_NeedDataSource"
        OnItemCreated="RadGrid1_ItemCreated" OnPreRender="RadGrid1_PreRender">
        <MasterTableView DataKeyNames="CONTACT_ID,STATUS_FINAL_STEP" GroupByField="STATUS_FINAL_STEP">
            <Columns>
                <telerik:GridBoundColumn UniqueName="CONTACT_NAME" DataField="CONTACT_NAME" HeaderText="Contact" />
                <telerik:GridBoundColumn UniqueName="ORGANIZATION_NAME" DataField="ORGANIZATION_NAME" HeaderText="Company" />
                <telerik:GridTemplateColumn UniqueName="PRIMARY_EMAIL" HeaderText="E-mail">
                    <ItemTemplate><asp:LinkButton ID="lbtnEmail" runat="server" Text='<%# Eval("PRIMARY_EMAIL") %>' OnClick="sendEmail_Click" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridBoundColumn UniqueName="STATUS_NOTE" DataField="STATUS_NOTE" HeaderText="Notes" />
                <telerik:GridBoundColumn UniqueName="ASSIGN_TO" DataField="ASSIGN_TO_NAME" HeaderText="Assigned to" />
                <telerik:GridTemplateColumn UniqueName="TOOLS" HeaderText="Tools">
                    <ItemTemplate><a href="#" onclick="return openEditSalesPipeline(<%# Eval("CONTACT_ID") %>);">Edit</a></ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
