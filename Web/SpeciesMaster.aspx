<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/MasterPage.Master" Inherits="SpeciesMaster" Title="Species Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Species Master</h2>
    <asp:Label ID="lblID" runat="server" Visible="false" />
    <asp:Label ID="lblSrNo" runat="server" Visible="false" />
    <asp:Label ID="lblUserID" runat="server" Visible="false" />
    <p>Species Name <asp:TextBox ID="txtSpeciesName" runat="server" /></p>
    <p>Species Type
        <asp:DropDownList ID="ddlSpeciesType" runat="server">
            <asp:ListItem>Small</asp:ListItem>
            <asp:ListItem>Large</asp:ListItem>
            <asp:ListItem>Equine</asp:ListItem>
            <asp:ListItem>Poultry/Dairy</asp:ListItem>
        </asp:DropDownList></p>
    <h3>Body Parts</h3>
    <p>Part Name <asp:TextBox ID="txtPartName" runat="server" /></p>
    <p>Details <asp:TextBox ID="txtPartDetails" runat="server" /></p>
    <asp:Button ID="btnAdd" runat="server" Text="Save" OnClick="btnAdd_Click" />
    <asp:GridView ID="GridSpeciesPartDetails" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanged="GridSpeciesPartDetails_SelectedIndexChanged">
        <Columns>
            <asp:CommandField ShowSelectButton="true" />
            <asp:BoundField DataField="SrNo" HeaderText="Sr No" />
            <asp:BoundField DataField="SpeciesPartName" HeaderText="Part" />
            <asp:BoundField DataField="Details" HeaderText="Details" />
        </Columns>
    </asp:GridView>
    <p>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
    </p>
    <p><asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" /></p>
    <asp:GridView ID="GridSpeciesMaster" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanged="GridSpeciesMaster_SelectedIndexChanged">
        <Columns>
            <asp:CommandField ShowSelectButton="true" />
            <asp:BoundField DataField="SpeciesID" HeaderText="ID" />
            <asp:BoundField DataField="Species" HeaderText="Species" />
            <asp:BoundField DataField="SpeciesType" HeaderText="Type" />
        </Columns>
    </asp:GridView>
</asp:Content>
