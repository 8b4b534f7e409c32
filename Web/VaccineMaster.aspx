<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/MasterPage.Master" Inherits="VaccineMaster" Title="Vaccine Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Vaccine Master</h2>
    <asp:Label ID="lblID" runat="server" Visible="false" />
    <asp:Label ID="lblUserID" runat="server" Visible="false" />
    <p>Species <asp:DropDownList ID="ddlSpeciesType" runat="server" /></p>
    <p>Vaccine Name <asp:TextBox ID="txtVaccineName" runat="server" /></p>
    <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
    <p><asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" /></p>
    <asp:GridView ID="GridVaccineMaster" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanged="GridVaccineMaster_SelectedIndexChanged">
        <Columns>
            <asp:CommandField ShowSelectButton="true" />
            <asp:BoundField DataField="VaccineID" HeaderText="ID" />
            <asp:BoundField DataField="VaccineName" HeaderText="Vaccine" />
            <asp:BoundField DataField="Species" HeaderText="Species" />
        </Columns>
    </asp:GridView>
</asp:Content>
