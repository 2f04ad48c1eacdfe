<%@ Page Title="Error" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="ErrorPage.aspx.cs" Inherits="Web.ErrorPage" %>

<asp:Content ID="Content1" ContentPlaceHolderID="Con1" runat="server">
    <h2>Sorry, an error occurred</h2>
    <p>The page you asked for could not be shown. <a href="Home.aspx">Back to Home</a></p>
</asp:Content>
