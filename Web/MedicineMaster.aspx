<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/MasterPage.Master" Inherits="MedicineMaster" Title="Medicine Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Medicine Master</h2>
    <asp:Label ID="lblID" runat="server" Visible="false" />
    <asp:Label ID="lblUserID" runat="server" Visible="false" />
    <p>Medicine Name <asp:TextBox ID="txtMedicineName" runat="server" /></p>
    <p>Dose <asp:TextBox ID="txtDose" runat="server" /></p>
    <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <asp:Button ID="btnDelete" runat="server" Text="Delete" OnClick="btnDelete_Click" />
    <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
    <p><asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" /></p>
    <asp:GridView ID="GridMedicineMaster" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanged="GridMedicineMaster_SelectedIndexChanged">
        <Columns>
            <asp:CommandField ShowSelectButton="true" />
            <asp:BoundField DataField="MedicineID" HeaderText="ID" />
            <asp:BoundField DataField="MedicineName" HeaderText="Medicine" />
            <asp:BoundField DataField="MedicineDose" HeaderText="Dose" />
        </Columns>
    </asp:GridView>
</asp:Content>
