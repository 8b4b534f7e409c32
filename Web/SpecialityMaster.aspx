<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/MasterPage.Master" Inherits="SpecialityMaster" Title="Speciality Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Speciality Master</h2>
    <asp:Label ID="lblID" runat="server" Visible="false" />
    <asp:Label ID="lblUserID" runat="server" Visible="false" />
    <p>Speciality Name <asp:TextBox ID="txtSpecialityName" runat="server" /></p>
    <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <asp:Button ID="btnDelete" runat="server" Text="Delete" OnClick="btnDelete_Click" />
    <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
    <p><asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" /></p>
    <asp:GridView ID="GridSpecialityMaster" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanged="GridSpecialityMaster_SelectedIndexChanged">
        <Columns>
            <asp:CommandField ShowSelectButton="true" />
            <asp:BoundField DataField="SpecialityID" HeaderText="ID" />
            <asp:BoundField DataField="SpecialityName" HeaderText="Speciality" />
        </Columns>
    </asp:GridView>
</asp:Content>
