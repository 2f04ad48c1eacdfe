<%@ Page Title="New invoice" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="AddNewInvoice.aspx.cs" Inherits="Web.Invoice.AddNewInvoice" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function byId(id) { return document.getElementById(id); }
            function Select(row) { byId('<%= hdntxtCurrentRow.ClientID %>').value = row; }
            function openProductSearchWindow(row) { Select(row); radopen('../SearchPopUp/Product.aspx', 'rwProduct'); return false; }
            function openOrganization() { radopen('../SearchPopUp/Organization.aspx', 'rwOrganization'); return false; }
            function openContact() {
                radopen('../SearchPopUp/Contact1.aspx?OrgID=' + byId('<%= hdntxtOrgID.ClientID %>').value + '&OrgName=' + encodeURIComponent(byId('<%= hdntxtOrgName.ClientID %>').value), 'rwContact');
                return false;
            }
            function clearFields(ids) { for (var i = 0; i < ids.length; i++) byId(ids[i]).value = ''; return false; }
            function clearOrganization() { return clearFields(['<%= hdntxtOrgID.ClientID %>', '<%= hdntxtOrgName.ClientID %>', '<%= txtOrganizationName.ClientID %>']); }
            function clearContact() { return clearFields(['<%= hdntxtConID.ClientID %>', '<%= hdntxtConName.ClientID %>', '<%= txtContactName.ClientID %>']); }
            function printInvoice() {
                if (byId('<%= hdntxtPrint.ClientID %>').value == '1')
                    radopen('InvoiceReport.aspx?InvoiceID=' + byId('<%= hdntxtInvoiceID.ClientID %>').value, 'rwInvoiceReport');
                else
                    ShowMessage('Save the invoice before printing it.');
                return false;
            }
            // A line's total (unit price x quantity, plus GST %, less the discount) and the stock left, as the page computes them.
            function calcRow(el) {
                var p = el.id.slice(0, el.id.lastIndexOf('_') + 1), f = function (n) { return byId(p + n); }, v = function (n) { return parseFloat(f(n).value) || 0; };
                var percent = f('rbtnPercent').checked;
                f('divDiscountPercent').style.display = percent ? 'block' : 'none';
                f('divDiscountPrice').style.display = percent ? 'none' : 'block';
                if (f('lblProductName').innerHTML != '' && v('rntxtQuantity') > v('rntxtBalance')) f('rntxtQuantity').value = v('rntxtBalance');
                var t = v('rntxtUnitPrice') * v('rntxtQuantity'); t += t * v('rntxtGST') / 100;
                t -= percent ? t * v('rntxtDiscountPercent') / 100 : v('rntxtDiscountPrice');
                f('rntxtTotalPrice').value = Math.max(t, 0).toFixed(2);
                f('rntxtCurrentBalance').value = Math.max(v('rntxtBalance') - v('rntxtQuantity'), 0).toFixed(2);
                var s = 0, l = document.querySelectorAll('input[id$="_rntxtTotalPrice"]');
                for (var i = 0; i < l.length; i++) s += parseFloat(l[i].value) || 0;
                var footer = document.querySelector('input[id$="_rntxtTotalPriceFooter"]');
                if (footer) footer.value = s.toFixed(2);
            }
        </script>
    </telerik:RadCodeBlock>
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <asp:HiddenField ID="hdntxtOrgID" runat="server" />
    <asp:HiddenField ID="hdntxtOrgName" runat="server" />
    <asp:HiddenField ID="hdntxtConID" runat="server" />
    <asp:HiddenField ID="hdntxtConName" runat="server" />
    <asp:HiddenField ID="hdntxtInvoiceID" runat="server" />
    <asp:HiddenField ID="hdntxtPrint" runat="server" />
    <asp:HiddenField ID="hdntxtProductID" runat="server" />
    <asp:HiddenField ID="hdntxtProductName" runat="server" />
    <asp:HiddenField ID="hdntxtProductDes" runat="server" />
    <asp:HiddenField ID="hdntxtProductGST" runat="server" />
    <asp:HiddenField ID="hdntxtProductImage" runat="server" />
    <asp:HiddenField ID="hdntxtProductUnitPrice" runat="server" />
    <asp:HiddenField ID="hdntxtProductBalance" runat="server" />
    <asp:HiddenField ID="hdntxtCurrentRow" runat="server" />
    <h2>New invoice</h2>
    <p>
        <asp:LinkButton ID="btnTop_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="lbtnPrint" runat="server" Text="Print" OnClientClick="return printInvoice();" />
        <asp:LinkButton ID="btnTop_Cancel" runat="server" Text="Cancel" CausesValidation="false" OnClientClick="location.href='Invoices.aspx'; return false;" />
    </p>
    <table>
        <tr>
            <td>Company</td>
            <td><asp:TextBox ID="txtOrganizationName" runat="server" />
                <asp:LinkButton ID="LinkButton1" runat="server" Text="Search" OnClientClick="return openOrganization();" />
                <asp:LinkButton ID="LinkButton2" runat="server" Text="Clear" OnClientClick="return clearOrganization();" /></td>
            <td>Contact</td>
            <td><asp:TextBox ID="txtContactName" runat="server" />
                <asp:LinkButton ID="LinkButton3" runat="server" Text="Search" OnClientClick="return openContact();" />
                <asp:LinkButton ID="LinkButton4" runat="server" Text="Clear" OnClientClick="return clearContact();" /></td>
        </tr>
        <tr>
            <td>Customer no</td><td><asp:TextBox ID="txtCustomerNo" runat="server" /></td>
            <td>Status</td><td><telerik:RadComboBox ID="ddlStatus" runat="server" DataTextField="NAME" DataValueField="ID" /></td>
        </tr>
        <tr>
            <td>Invoice date</td><td><telerik:RadDatePicker ID="dpInvoiceDate" runat="server" /></td>
            <td>Due date</td><td><telerik:RadDatePicker ID="dpDueDate" runat="server" /></td>
        </tr>
        <tr>
            <td>Purchase order</td><td><asp:TextBox ID="txtPurchaseOrder" runat="server" /></td>
            <td>Sales commission</td><td><telerik:RadNumericTextBox ID="rntxtCommission" runat="server" /></td>
        </tr>
        <tr>
            <td>Assigned to</td><td><div id="divAssignTo" runat="server"><telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div></td>
        </tr>
        <tr><td>Office address</td><td><asp:TextBox ID="txtOfficeAddress" runat="server" /></td><td>Home address</td><td><asp:TextBox ID="txtHomeAddress" runat="server" /></td></tr>
        <tr><td>Office PO box</td><td><asp:TextBox ID="txtOfficePOBox" runat="server" /></td><td>Home PO box</td><td><asp:TextBox ID="txtHomePOBox" runat="server" /></td></tr>
        <tr><td>Office city</td><td><asp:TextBox ID="txtOfficeCity" runat="server" /></td><td>Home city</td><td><asp:TextBox ID="txtHomeCity" runat="server" /></td></tr>
        <tr><td>Office state</td><td><asp:TextBox ID="txtOfficeState" runat="server" /></td><td>Home state</td><td><asp:TextBox ID="txtHomeState" runat="server" /></td></tr>
        <tr><td>Office postal code</td><td><asp:TextBox ID="txtOfficePostalCode" runat="server" /></td><td>Home postal code</td><td><asp:TextBox ID="txtHomePostalCode" runat="server" /></td></tr>
        <tr><td>Office country</td><td><asp:TextBox ID="txtOfficeCountry" runat="server" /></td><td>Home country</td><td><asp:TextBox ID="txtHomeCountry" runat="server" /></td></tr>
    </table>
    <h3>Products</h3>
    <p>
        <button id="btnAddProduct" runat="server" onserverclick="btnAddProduct_ServerClick" causesvalidation="false">Add product</button>
        <button id="btnCloseRadWin" runat="server" onserverclick="btnCloseRadWin_ServerClick" causesvalidation="false" style="display: none">Take the product</button>
    </p>
    <telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="10" ShowFooter="true" OnNeedDataSource="RadGrid1_NeedDataSource"
        OnItemCreated="RadGrid1_ItemCreated" OnItemDataBound="RadGrid1_ItemDataBound" OnItemCommand="RadGrid1_ItemCommand">
        <MasterTableView DataKeyNames="ID,ProductID">
            <Columns>
                <telerik:GridTemplateColumn UniqueName="Product" HeaderText="Product">
                    <ItemTemplate>
                        <asp:Label ID="lblProductName" runat="server" Text='<%# Eval("ProductName") %>' />
                        <asp:LinkButton ID="lbtnProductSearch" runat="server" Text="Search" CausesValidation="false" />
                        <asp:LinkButton ID="lbtnProductClear" runat="server" Text="Clear" CommandName="Clear" CausesValidation="false" />
                    </ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridImageColumn UniqueName="GridImageColumn" DataImageUrlFields="Image" ImageWidth="40px" HeaderText="Picture" />
                <telerik:GridTemplateColumn UniqueName="Description" HeaderText="Description">
                    <ItemTemplate><asp:TextBox ID="txtProductDescription" runat="server" TextMode="MultiLine" Rows="2" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="GST" HeaderText="GST %">
                    <ItemTemplate><asp:Panel ID="panelGST" runat="server"><telerik:RadNumericTextBox ID="rntxtGST" runat="server" Width="60px" AutoPostBack="true" OnTextChanged="rntxtGST_TextChanged" onchange="calcRow(this)" /></asp:Panel></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="UnitPrice" HeaderText="Unit price">
                    <ItemTemplate><asp:Panel ID="panelUnitPrice" runat="server"><telerik:RadNumericTextBox ID="rntxtUnitPrice" runat="server" Width="80px" AutoPostBack="true" OnTextChanged="rntxtUnitPrice_TextChanged" onchange="calcRow(this)" /></asp:Panel></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="Quantity" HeaderText="Quantity">
                    <ItemTemplate><telerik:RadNumericTextBox ID="rntxtQuantity" runat="server" Width="60px" AutoPostBack="true" OnTextChanged="rntxtQuantity_TextChanged" onchange="calcRow(this)" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="Balance" HeaderText="Balance">
                    <ItemTemplate><telerik:RadNumericTextBox ID="rntxtBalance" runat="server" Width="60px" AutoPostBack="true" OnTextChanged="rntxtBalance_TextChanged" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="CurrentBalance" HeaderText="Balance left">
                    <ItemTemplate><telerik:RadNumericTextBox ID="rntxtCurrentBalance" runat="server" Width="60px" AutoPostBack="true" OnTextChanged="rntxtCurrentBalance_TextChanged" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="Discount" HeaderText="Discount">
                    <ItemTemplate>
                        <telerik:RadButton ID="rbtnPercent" runat="server" ToggleType="Radio" GroupName="Discount" Text="%" AutoPostBack="false" OnClientClicked="calcRow" />
                        <telerik:RadButton ID="rbtnPrice" runat="server" ToggleType="Radio" GroupName="Discount" Text="Price" AutoPostBack="false" OnClientClicked="calcRow" />
                        <asp:Panel ID="divDiscountPercent" runat="server"><telerik:RadNumericTextBox ID="rntxtDiscountPercent" runat="server" Width="60px" AutoPostBack="true" OnTextChanged="rntxtDiscountPercent_TextChanged" onchange="calcRow(this)" /></asp:Panel>
                        <asp:Panel ID="divDiscountPrice" runat="server"><telerik:RadNumericTextBox ID="rntxtDiscountPrice" runat="server" Width="60px" AutoPostBack="true" OnTextChanged="rntxtDiscountPrice_TextChanged" onchange="calcRow(this)" /></asp:Panel>
                    </ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="TotalPrice" HeaderText="Total">
                    <ItemTemplate><telerik:RadNumericTextBox ID="rntxtTotalPrice" runat="server" Width="90px" AutoPostBack="true" OnTextChanged="rntxtTotalPrice_TextChanged" /></ItemTemplate>
                    <FooterTemplate><telerik:RadNumericTextBox ID="rntxtTotalPriceFooter" runat="server" Width="90px" ReadOnly="true" /></FooterTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridButtonColumn UniqueName="Delete" CommandName="Delete" Text="Delete" ConfirmText="Delete this line?" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <p>
        <asp:LinkButton ID="btnBottom_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="lbtnBottom_Print" runat="server" Text="Print" OnClientClick="return printInvoice();" />
        <asp:LinkButton ID="btnBottom_Cancel" runat="server" Text="Cancel" CausesValidation="false" OnClientClick="location.href='Invoices.aspx'; return false;" />
    </p>
</asp:Content>
