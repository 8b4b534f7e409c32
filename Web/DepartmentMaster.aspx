<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/MasterPage.Master" Inherits="DepartmentMaster" Title="Department Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Department Master</h2>
    <asp:Label ID="lblID" runat="server" Visible="false" />
    <asp:Label ID="lblUserID" runat="server" Visible="false" />
    <p>Department Name <asp:TextBox ID="txtDepartmentName" runat="server" /></p>
    <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <asp:Button ID="btnDelete" runat="server" Text="Delete" OnClick="btnDelete_Click" />
    <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
    <p><asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" /></p>
    <asp:GridView ID="GridDepartmentMaster" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanged="GridDepartmentMaster_SelectedIndexChanged">
        <Columns>
            <asp:CommandField ShowSelectButton="true" />
            <asp:BoundField DataField="DepartmentID" HeaderText="ID" />
            <asp:BoundField DataField="DepartmentName" HeaderText="Department" />
        </Columns>
    </asp:GridView>
</asp:Content>
