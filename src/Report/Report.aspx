<%@ Page Title="Report" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Report.aspx.cs" Inherits="Web.Report.Report" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <h2>Report</h2>
</asp:Content>
