<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/DoctorMasterPage.Master" Inherits="DwormingEntry" Title="Deworming Entry" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Deworming Entry</h2>
</asp:Content>
