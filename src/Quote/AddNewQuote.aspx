<%@ Page Title="New quote" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="AddNewQuote.aspx.cs" Inherits="Web.Quote.AddNewQuote" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function byId(id) { return document.getElementById(id); }
            function goBack() {
                location.href = byId('<%= hdntxtPrevPage.ClientID %>').value || 'Quotes.aspx';
                return false;
            }
            function openOrganization() {
                radopen('../SearchPopUp/Organization.aspx', 'rwOrganization');
                return false;
            }
            function clearOrganization() {
                byId('<%= txtOrganizationName.ClientID %>').value = byId('<%= hdntxtOrgName.ClientID %>').value = byId('<%= hdntxtOrgID.ClientID %>').value = '';
                return false;
            }
            function openContact() {
                radopen('../SearchPopUp/Contact1.aspx?OrgID=' + encodeURIComponent(byId('<%= hdntxtOrgID.ClientID %>').value) +
                    '&OrgName=' + encodeURIComponent(byId('<%= hdntxtOrgName.ClientID %>').value), 'rwContact');
                return false;
            }
            function clearContact() {
                byId('<%= txtContactName.ClientID %>').value = byId('<%= hdntxtConName.ClientID %>').value = byId('<%= hdntxtConID.ClientID %>').value = '';
                return false;
            }
            // the product lines: a line's total is unit price x quantity, plus GST %, less the discount, not below 0
            function gridRows() { return byId('<%= RadGrid1.ClientID %>').querySelectorAll('tr.rg-row'); }
            function Select(index) {
                var rows = gridRows();
                for (var i = 0; i < rows.length; i++) rows[i].style.backgroundColor = i == index ? '#ffffe0' : '';
            }
            function field(row, id) { return row.querySelector('[id$="_' + id + '"]'); }
            function num(input) { var v = parseFloat(input.value.replace(/[^0-9.\-]/g, '')); return isNaN(v) ? 0 : v; }
            function rowOf(el) { while (el.tagName != 'TR') el = el.parentNode; return el; }
            function calcRow(el) {
                var row = rowOf(el), total = num(field(row, 'rntxtUnitPrice')) * num(field(row, 'rntxtQuantity'));
                total += total * num(field(row, 'rntxtGST')) / 100;
                total -= field(row, 'rbtnPercent').checked ? total * num(field(row, 'rntxtDiscountPercent')) / 100 : num(field(row, 'rntxtDiscountPrice'));
                field(row, 'rntxtTotalPrice').value = Math.max(total, 0).toFixed(2);
                sumTotals();
            }
            function showDiscount(row) {
                var percent = field(row, 'rbtnPercent').checked;
                field(row, 'divDiscountPercent').style.display = percent ? 'block' : 'none';
                field(row, 'divDiscountPrice').style.display = percent ? 'none' : 'block';
                return percent;
            }
            function discountType(button) {
                var row = rowOf(button);
                field(row, showDiscount(row) ? 'rntxtDiscountPrice' : 'rntxtDiscountPercent').value = '0.00';
                calcRow(button);
            }
            function sumTotals() {
                var rows = gridRows(), sum = 0, footer = byId('<%= RadGrid1.ClientID %>').querySelector('[id$="_rntxtTotalPriceFooter"]');
                for (var i = 0; i < rows.length; i++) {
                    sum += num(field(rows[i], 'rntxtTotalPrice'));
                    showDiscount(rows[i]);
                }
                if (footer) footer.value = sum.toFixed(2);
            }
        </script>
    </telerik:RadCodeBlock>
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <asp:HiddenField ID="hdntxtConName" runat="server" />
    <asp:HiddenField ID="hdntxtConID" runat="server" />
    <asp:HiddenField ID="hdntxtOrgName" runat="server" />
    <asp:HiddenField ID="hdntxtOrgID" runat="server" />
    <h2>New quote</h2>
    <div>
        <asp:LinkButton ID="btnTop_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnTop_Cancel" runat="server" Text="Cancel" CausesValidation="false" OnClientClick="return goBack();" />
    </div>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <table>
        <tr>
            <td>Subject</td>
            <td><asp:TextBox ID="txtSubject" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtSubject" ErrorMessage="Subject is required." Text="*" /></td>
            <td>Stage</td>
            <td><telerik:RadComboBox ID="ddlQuoteStage" runat="server" DataTextField="NAME" DataValueField="ID" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="ddlQuoteStage" ErrorMessage="Stage is required." Text="*" /></td>
        </tr>
        <tr>
            <td>Company</td>
            <td><asp:TextBox ID="txtOrganizationName" runat="server" />
                <asp:LinkButton ID="LinkButton1" runat="server" Text="Pick" CausesValidation="false" OnClientClick="return openOrganization();" />
                <asp:LinkButton ID="LinkButton2" runat="server" Text="Clear" CausesValidation="false" OnClientClick="return clearOrganization();" /></td>
            <td>Contact</td>
            <td><asp:TextBox ID="txtContactName" runat="server" />
                <asp:LinkButton ID="LinkButton3" runat="server" Text="Pick" CausesValidation="false" OnClientClick="return openContact();" />
                <asp:LinkButton ID="LinkButton4" runat="server" Text="Clear" CausesValidation="false" OnClientClick="return clearContact();" /></td>
        </tr>
        <tr>
            <td>Valid until</td>
            <td><telerik:RadDatePicker ID="dpValidUntil" runat="server" /></td>
            <td colspan="2"><div id="divAssignedTo" runat="server">Assigned to <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div></td>
        </tr>
        <tr>
            <td>Office address</td>
            <td><asp:TextBox ID="txtOfficeAddress" runat="server" /></td>
            <td>Home address</td>
            <td><asp:TextBox ID="txtHomeAddress" runat="server" /></td>
        </tr>
        <tr>
            <td>Office PO box</td>
            <td><asp:TextBox ID="txtOfficePOBox" runat="server" /></td>
            <td>Home PO box</td>
            <td><asp:TextBox ID="txtHomePOBox" runat="server" /></td>
        </tr>
        <tr>
            <td>Office city</td>
            <td><asp:TextBox ID="txtOfficeCity" runat="server" /></td>
            <td>Home city</td>
            <td><asp:TextBox ID="txtHomeCity" runat="server" /></td>
        </tr>
        <tr>
            <td>Office state</td>
            <td><asp:TextBox ID="txtOfficeState" runat="server" /></td>
            <td>Home state</td>
            <td><asp:TextBox ID="txtHomeState" runat="server" /></td>
        </tr>
        <tr>
            <td>Office postal code</td>
            <td><asp:TextBox ID="txtOfficePostalCode" runat="server" /></td>
            <td>Home postal code</td>
            <td><asp:TextBox ID="txtHomePostalCode" runat="server" /></td>
        </tr>
        <tr>
            <td>Office country</td>
            <td><asp:TextBox ID="txtOfficeCountry" runat="server" /></td>
            <td>Home country</td>
            <td><asp:TextBox ID="txtHomeCountry" runat="server" /></td>
        </tr>
    </table>
    <h3>Products</h3>
    <button id="btnAddProduct" runat="server" type="button" onserverclick="btnAddProduct_ServerClick" causesvalidation="false">Add product</button>
    <telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="10" ShowFooter="true"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemCommand="RadGrid1_ItemCommand" OnItemDataBound="RadGrid1_ItemDataBound">
        <MasterTableView DataKeyNames="ID,ProductID">
            <Columns>
                <telerik:GridTemplateColumn UniqueName="Product" HeaderText="Product">
                    <ItemTemplate><telerik:RadComboBox ID="ddlProduct" runat="server" DataTextField="PRODUCT_NAME" DataValueField="ID" AutoPostBack="true" OnSelectedIndexChanged="ddlProduct_SelectedIndexChanged" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridImageColumn UniqueName="GridImageColumn" DataImageUrlFields="Image" ImageUrl="~/ProductImages/no_image_for_this_product.gif" ImageWidth="40px" HeaderText="Picture" />
                <telerik:GridTemplateColumn UniqueName="Description" HeaderText="Description">
                    <ItemTemplate><asp:TextBox ID="txtProductDescription" runat="server" TextMode="MultiLine" Rows="2" ReadOnly="true" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="GST" HeaderText="GST %">
                    <ItemTemplate><telerik:RadNumericTextBox ID="rntxtGST" runat="server" ReadOnly="true" Width="50px" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="UnitPrice" HeaderText="Unit price">
                    <ItemTemplate><telerik:RadNumericTextBox ID="rntxtUnitPrice" runat="server" ReadOnly="true" Width="80px" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="Quantity" HeaderText="Quantity">
                    <ItemTemplate><telerik:RadNumericTextBox ID="rntxtQuantity" runat="server" Width="60px" AutoPostBack="true" OnTextChanged="rntxtQuantity_TextChanged" onchange="calcRow(this)" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="Discount" HeaderText="Discount">
                    <ItemTemplate>
                        <telerik:RadButton ID="rbtnPercent" runat="server" ToggleType="Radio" GroupName="Discount" Text="%" AutoPostBack="false" OnClientClicked="discountType" />
                        <telerik:RadButton ID="rbtnPrice" runat="server" ToggleType="Radio" GroupName="Discount" Text="Price" AutoPostBack="false" OnClientClicked="discountType" />
                        <asp:Panel ID="divDiscountPercent" runat="server">
                            <telerik:RadNumericTextBox ID="rntxtDiscountPercent" runat="server" Width="60px" AutoPostBack="true" OnTextChanged="rntxtDiscountPercent_TextChanged" onchange="calcRow(this)" />
                        </asp:Panel>
                        <asp:Panel ID="divDiscountPrice" runat="server" style="display: none">
                            <telerik:RadNumericTextBox ID="rntxtDiscountPrice" runat="server" Width="80px" AutoPostBack="true" OnTextChanged="rntxtDiscountPrice_TextChanged" onchange="calcRow(this)" />
                        </asp:Panel>
                    </ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="TotalPrice" HeaderText="Total">
                    <ItemTemplate><telerik:RadNumericTextBox ID="rntxtTotalPrice" runat="server" Width="90px" AutoPostBack="true" OnTextChanged="rntxtTotalPrice_TextChanged" onchange="calcRow(this)" /></ItemTemplate>
                    <FooterTemplate><telerik:RadNumericTextBox ID="rntxtTotalPriceFooter" runat="server" ReadOnly="true" Width="90px" /></FooterTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridButtonColumn UniqueName="Delete" CommandName="Delete" Text="Delete" ConfirmText="Delete this line?" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <div>
        <asp:LinkButton ID="btnBottom_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnBottom_Cancel" runat="server" Text="Cancel" CausesValidation="false" OnClientClick="return goBack();" />
    </div>
    <script type="text/javascript">sumTotals();</script>
</asp:Content>
