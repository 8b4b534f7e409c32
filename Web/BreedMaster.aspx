<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/MasterPage.Master" Inherits="BreedMaster" Title="Breed Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Breed Master</h2>
    <asp:Label ID="lblID" runat="server" Visible="false" />
    <asp:Label ID="lblSrNo" runat="server" Visible="false" />
    <asp:Label ID="lblUserID" runat="server" Visible="false" />
    <p>Species <asp:DropDownList ID="ddlSpeciesType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSpeciesType_SelectedIndexChanged" /></p>
    <p>Breed Name <asp:TextBox ID="txtBreedName" runat="server" />
        <asp:Button ID="btnAdd" runat="server" Text="Save" OnClick="btnAdd_Click" /></p>
    <asp:GridView ID="GridBreeds" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanged="GridBreeds_SelectedIndexChanged" OnRowDeleting="OnRowDeleting">
        <Columns>
            <asp:CommandField ShowSelectButton="true" />
            <asp:BoundField DataField="BreedID" HeaderText="ID" />
            <asp:BoundField DataField="Breed" HeaderText="Breed" />
            <asp:BoundField DataField="SrNo" HeaderText="Sr No" />
            <asp:CommandField ShowDeleteButton="true" />
        </Columns>
    </asp:GridView>
    <p>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
    </p>
    <p><asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" /></p>
    <asp:GridView ID="GridSpecies" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanged="GridBreedMaster_SelectedIndexChanged">
        <Columns>
            <asp:CommandField ShowSelectButton="true" />
            <asp:BoundField DataField="SpeciesID" HeaderText="ID" />
            <asp:BoundField DataField="Species" HeaderText="Species" />
        </Columns>
    </asp:GridView>
</asp:Content>
