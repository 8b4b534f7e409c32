<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/DoctorMasterPage.Master" Inherits="PageTemplate" Title="Page Template" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:UpdatePanel ID="PagePanel" runat="server">
        <ContentTemplate>
            <asp:Label ID="lblID" runat="server" Visible="false" />
            <asp:Label ID="lblPatientID" runat="server" Visible="false" />
            <asp:Label ID="lblUserID" runat="server" Visible="false" />
            <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
            <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
            <asp:Button ID="btnShow" runat="server" Text="Show" OnClick="btnShow_Click" />
            <asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
