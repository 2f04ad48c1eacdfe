<%@ Page Title="Edit e-mail template" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="EditEmailTemplate.aspx.cs" Inherits="Web.EmailTemplate.EditEmailTemplate" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function Cancel() {
                var prev = document.getElementById('<%= hdntxtPrevPage.ClientID %>').value;
                window.location.href = prev ? prev : 'EmailTemplates.aspx';
                return false;
            }
        </script>
    </telerik:RadCodeBlock>
    <asp:HiddenField ID="hdntxtPrevPage" runat="server" />
    <h2>Edit e-mail template</h2>
    <div id="divContent" runat="server">
        <p>
            <asp:LinkButton ID="btnTop_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
            <asp:LinkButton ID="btnTop_Cancel" runat="server" Text="Cancel" CausesValidation="false" OnClientClick="return Cancel();" />
        </p>
        <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
        <p>Name * <asp:TextBox ID="txtTemplateName" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtTemplateName" ErrorMessage="Name is required." Text="*" /></p>
        <p>Description <asp:TextBox ID="txtDescription" runat="server" /></p>
        <p>Subject <asp:TextBox ID="txtSubject" runat="server" /></p>
        <p>Message<br /><asp:TextBox ID="txtMessage" runat="server" TextMode="MultiLine" Rows="10" Columns="80" /></p>
        <p>
            <asp:LinkButton ID="btnBottom_Save" runat="server" Text="Save" OnClick="btn_Save_Click" />
            <asp:LinkButton ID="btnBottom_Cancel" runat="server" Text="Cancel" CausesValidation="false" OnClientClick="return Cancel();" />
        </p>
    </div>
    <div id="divError" runat="server" style="display: none">
        <p>This e-mail template does not exist. <a href="EmailTemplates.aspx">Back to the e-mail templates</a></p>
    </div>
</asp:Content>
