<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Organization.aspx.cs" Inherits="Web.SearchPopUp.Organization" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>Companies</title>
</head>
<body style="font-family: Arial, sans-serif; font-size: 13px">
    <form id="form1" runat="server">
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel2" runat="server" />
        <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
        <telerik:RadCodeBlock ID="RadCodeBlock" runat="server">
            <script type="text/javascript">
                function closeWin() { var w = GetRadWindow(); if (w) w.close(); }
                // Fills the opener's hidden company fields and its visible company box, then closes.
                function Select(link) {
                    var w = GetRadWindow();
                    if (!w) return false;
                    var d = w.BrowserWindow.document, values = { hdntxtOrgID: link.getAttribute('data-id'), hdntxtOrgName: link.getAttribute('data-name') };
                    // On the company forms the company's own name box is txtOrganizationName: the pick goes to "member of".
                    if (d.querySelector('[id$="txtMemberOf"], [id$="txtSubsidary"]'))
                        values.txtMemberOf = values.txtSubsidary = values.hdntxtOrgName;
                    else
                        values.txtOrganizationName = values.hdntxtOrgName;
                    for (var id in values) {
                        var l = d.querySelectorAll('[id="' + id + '"], [id$="_' + id + '"]');
                        for (var i = 0; i < l.length; i++) l[i].value = values[id];
                    }
                    closeWin();
                    return false;
                }
            </script>
        </telerik:RadCodeBlock>
        <asp:Panel ID="mainPanel" runat="server">
            <asp:Panel ID="Panel1" runat="server">
                <p>Company <asp:TextBox ID="txtCompanyName" runat="server" />
                    Contact number <asp:TextBox ID="txtContactNumber" runat="server" />
                    Primary e-mail <asp:TextBox ID="txtPrimaryEmail" runat="server" /></p>
                <p>Created from <telerik:RadDatePicker ID="dpDateCreatedFrom" runat="server" />
                    to <telerik:RadDatePicker ID="dpDateCreatedTo" runat="server" />
                    <asp:LinkButton ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_ServerClick" /></p>
                <telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="10" OnNeedDataSource="RadGrid1_NeedDataSource">
                    <MasterTableView DataKeyNames="ID">
                        <Columns>
                            <telerik:GridTemplateColumn UniqueName="SELECT" HeaderText="">
                                <ItemTemplate><a href="#" data-id='<%# Eval("ID") %>' data-name='<%# Server.HtmlEncode(Convert.ToString(Eval("ORGANIZATION_NAME"))) %>' onclick="return Select(this);">Select</a></ItemTemplate>
                            </telerik:GridTemplateColumn>
                            <telerik:GridBoundColumn UniqueName="ORGANIZATION_NAME" DataField="ORGANIZATION_NAME" HeaderText="Company" />
                            <telerik:GridBoundColumn UniqueName="CONTACT_NUMBER" DataField="CONTACT_NUMBER" HeaderText="Contact number" />
                            <telerik:GridBoundColumn UniqueName="PRIMARY_EMAIL" DataField="PRIMARY_EMAIL" HeaderText="Primary e-mail" />
                            <telerik:GridBoundColumn UniqueName="COMPANY_WEBSITE" DataField="COMPANY_WEBSITE" HeaderText="Website" />
                        </Columns>
                    </MasterTableView>
                </telerik:RadGrid>
            </asp:Panel>
        </asp:Panel>
    </form>
</body>
</html>
