<%@ Page Title="Edit role" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="EditRole.aspx.cs" Inherits="Web.Account.EditRole" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server" />
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <asp:HiddenField ID="hdntxtImageEntension" runat="server" />
    <div id="divContent" runat="server">
    <h2>Edit role</h2>
    <p><asp:LinkButton ID="btnTop_Delete" runat="server" Text="Delete" OnClick="btn_Delete_ServerClick" CausesValidation="false" OnClientClick="return confirm('Delete this role?');" />
        <asp:LinkButton ID="btnTop_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnTop_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" ForeColor="Red" />
    <p>Role name * <asp:TextBox ID="txtRoleName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtRoleName" ErrorMessage="Role name is required" Text="*" ForeColor="Red" /></p>
    <p>Description<br /><asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></p>
    <p><telerik:RadButton ID="btnToggleActive" runat="server" ToggleType="CheckBox" Text="Active" AutoPostBack="false" Checked="true" />
        <telerik:RadButton ID="btnToggleIsManger" runat="server" ToggleType="CheckBox" Text="Manager" AutoPostBack="false" /></p>
    <p><asp:LinkButton ID="btnBottom_Delete" runat="server" Text="Delete" OnClick="btn_Delete_ServerClick" CausesValidation="false" OnClientClick="return confirm('Delete this role?');" />
        <asp:LinkButton ID="btnBottom_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
        <asp:LinkButton ID="btnBottom_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" CausesValidation="false" /></p>
    </div>
    <div id="divError" runat="server" style="display: none">This role does not exist.</div>
</asp:Content>
