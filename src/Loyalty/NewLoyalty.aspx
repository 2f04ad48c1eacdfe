<%@ Page Title="New loyalty" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="NewLoyalty.aspx.cs" Inherits="Web.Loyalty.NewLoyalty" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function Cancel() {
                var prev = document.getElementById('<%= hdntxtPrevPage.ClientID %>').value;
                window.location.href = prev ? prev : 'Loyalty.aspx';
                return false;
            }
        </script>
    </telerik:RadCodeBlock>
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <h2>New loyalty</h2>
    <p>
        <asp:LinkButton ID="btnTop_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnTop_Cancel" runat="server" Text="Cancel" CausesValidation="false" OnClientClick="return Cancel();" />
    </p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <p>Name * <asp:TextBox ID="txtName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtName" ErrorMessage="Name is required." Text="*" /></p>
    <p>Description <asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" /></p>
    <p>Points to award <telerik:RadNumericTextBox ID="rntxtPointToAward" runat="server" /></p>
    <p>Exchange rate <telerik:RadNumericTextBox ID="rntxtExchangeRate" runat="server" /></p>
    <div id="divAssignedTo" runat="server">Assigned to <telerik:RadComboBox ID="ddlAssignedTo" runat="server" /></div>
    <p>
        <asp:LinkButton ID="btnBottom_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnBottom_Cancel" runat="server" Text="Cancel" CausesValidation="false" OnClientClick="return Cancel();" />
    </p>
</asp:Content>
