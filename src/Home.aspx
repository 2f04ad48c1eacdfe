<%@ Page Title="Home" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Home.aspx.cs" Inherits="Web.Home" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <h2>Home</h2>
    <p>Welcome to the CRM. Pick a module in the menu.</p>
</asp:Content>
