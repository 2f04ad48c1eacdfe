<%@ Page Title="New product" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="AddNewProduct.aspx.cs" Inherits="Web.Product.AddNewProduct" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function CheckNull() {
                CheckShadow('<%= txtWebsite.ClientID %>', '<%= txtComWebsiteURL.ClientID %>', /^(https?:\/\/)?([\w-]+\.)+[\w-]+(:\d+)?(\/\S*)?$/i);
            }
            function showPanels() {
                var pairs = [['<%= chbGST.ClientID %>', '<%= panelGST.ClientID %>'], ['<%= chbSales.ClientID %>', '<%= panelSales.ClientID %>'],
                    ['<%= chbService.ClientID %>', '<%= panelService.ClientID %>']];
                for (var i = 0; i < pairs.length; i++)
                    document.getElementById(pairs[i][1]).style.display = document.getElementById(pairs[i][0]).checked ? 'block' : 'none';
            }
            function previewImage(input) {
                if (!input.files || !input.files[0]) return;
                var reader = new FileReader();
                reader.onload = function (e) { document.getElementById('<%= imgprw.ClientID %>').src = e.target.result; };
                reader.readAsDataURL(input.files[0]);
            }
            function OnAddSupplierClose(win, arg) {
                if (document.getElementById('<%= hdntxtSupName.ClientID %>').value) radAjaxRequest('LoadSupplier');
            }
            function selectNewSupplier() {
                var name = document.getElementById('<%= hdntxtSupName.ClientID %>'), combo = document.getElementById('<%= ddlSupplier.ClientID %>');
                for (var i = 0; name.value && i < combo.options.length; i++)
                    if (combo.options[i].text.trim() == name.value) {
                        combo.selectedIndex = i;
                        document.getElementById('<%= hdntxtSupID.ClientID %>').value = combo.options[i].value;
                    }
                name.value = '';
            }
        </script>
    </telerik:RadCodeBlock>
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <asp:HiddenField ID="hdntxtImageEntension" runat="server" />
    <asp:HiddenField ID="hdntxtSupName" runat="server" />
    <asp:HiddenField ID="hdntxtSupID" runat="server" />
    <h2>New product</h2>
    <div>
        <asp:LinkButton ID="btnTop_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnTop_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" />
    </div>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <table>
        <tr>
            <td>Product name</td>
            <td><asp:TextBox ID="txtProductName" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtProductName" ErrorMessage="Product name is required." Text="*" /></td>
            <td>Active</td>
            <td><telerik:RadButton ID="chbProductActive" runat="server" ToggleType="CheckBox" AutoPostBack="false" Checked="true" /></td>
        </tr>
        <tr>
            <td>Part number</td>
            <td><asp:TextBox ID="txtSerialNo" runat="server" /></td>
            <td>Sales start date</td>
            <td><telerik:RadDatePicker ID="dpSalesStartDate" runat="server" /></td>
        </tr>
        <tr>
            <td>Supplier</td>
            <td><telerik:RadComboBox ID="ddlSupplier" runat="server" DataTextField="NAME" DataValueField="ID" />
                <asp:LinkButton ID="lbtnAddSupplier" runat="server" Text="New supplier" CausesValidation="false"
                    OnClientClick="radopen('AddNewSupplier.aspx','rwAddSupplier'); return false;" /></td>
            <td>Sales end date</td>
            <td><telerik:RadDatePicker ID="dpSalesEndDate" runat="server" /></td>
        </tr>
        <tr>
            <td>Category</td>
            <td><asp:TextBox ID="txtProductCategory" runat="server" /></td>
            <td>Support start date</td>
            <td><telerik:RadDatePicker ID="dpSupportStartDate" runat="server" /></td>
        </tr>
        <tr>
            <td>Website</td>
            <td><asp:TextBox ID="txtWebsite" runat="server" />
                <asp:TextBox ID="txtComWebsiteURL" runat="server" Text="ok" style="display: none" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtComWebsiteURL" ErrorMessage="The website is not valid." Text="*" /></td>
            <td>Support expiry date</td>
            <td><telerik:RadDatePicker ID="dpSupportExpiryDate" runat="server" /></td>
        </tr>
        <tr>
            <td>Unit price</td>
            <td><telerik:RadNumericTextBox ID="rntxtUnitprice" runat="server" /></td>
            <td>Commission rate</td>
            <td><telerik:RadNumericTextBox ID="rntxtCommissionRate" runat="server" /></td>
        </tr>
        <tr>
            <td>Taxes</td>
            <td colspan="3">
                <telerik:RadButton ID="chbGST" runat="server" ToggleType="CheckBox" AutoPostBack="false" Text="GST" OnClientClicked="showPanels" />
                <asp:Panel ID="panelGST" runat="server" style="display: none">GST % <telerik:RadNumericTextBox ID="rntxtGST" runat="server" /></asp:Panel>
                <telerik:RadButton ID="chbSales" runat="server" ToggleType="CheckBox" AutoPostBack="false" Text="Sales" OnClientClicked="showPanels" />
                <asp:Panel ID="panelSales" runat="server" style="display: none">Sales % <telerik:RadNumericTextBox ID="rntxtSales" runat="server" /></asp:Panel>
                <telerik:RadButton ID="chbService" runat="server" ToggleType="CheckBox" AutoPostBack="false" Text="Service" OnClientClicked="showPanels" />
                <asp:Panel ID="panelService" runat="server" style="display: none">Service % <telerik:RadNumericTextBox ID="rntxtService" runat="server" /></asp:Panel>
            </td>
        </tr>
        <tr>
            <td>Usage unit</td>
            <td><telerik:RadComboBox ID="ddlUsageUnit" runat="server" DataTextField="NAME" DataValueField="ID" /></td>
            <td>Quantity in demand</td>
            <td><telerik:RadNumericTextBox ID="rntxtQtyInDemand" runat="server" /></td>
        </tr>
        <tr>
            <td>Quantity in stock</td>
            <td><telerik:RadNumericTextBox ID="rntxtQuantity" runat="server" /></td>
            <td>Reorder level</td>
            <td><telerik:RadNumericTextBox ID="rntxtReorderLevel" runat="server" /></td>
        </tr>
    </table>
    <div id="divAssignedTo" runat="server">Assigned to <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
    <div>Description<br /><asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></div>
    <div>
        Picture<br />
        <img id="imgprw" runat="server" alt="" width="120" />
        <asp:LinkButton ID="lbtnDeleteImage" runat="server" Text="Remove picture" OnClick="DeleteImage_Click" CausesValidation="false" /><br />
        <telerik:RadAsyncUpload ID="AsyncUpload1" runat="server" AllowedFileExtensions="jpg,jpeg,png,gif" onchange="previewImage(this)" />
    </div>
    <div>
        <asp:LinkButton ID="btnBottom_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnBottom_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" />
    </div>
    <script type="text/javascript">selectNewSupplier();</script>
</asp:Content>
