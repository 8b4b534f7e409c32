<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Owner/Owner.Master" Inherits="Owner_HomePage" Title="My Animals" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>My Animals</h3>
    <asp:Label ID="lblUserID" runat="server" Visible="false" />
    <p><asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" /></p>
    <asp:GridView ID="GridPatientMaster" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanged="GridPatientMaster_SelectedIndexChanged">
        <Columns>
            <asp:CommandField ShowSelectButton="true" />
            <asp:BoundField DataField="PatientID" HeaderText="ID" />
            <asp:BoundField DataField="PatientName" HeaderText="Name" />
            <asp:BoundField DataField="Species" HeaderText="Species" />
            <asp:BoundField DataField="Breed" HeaderText="Breed" />
            <asp:BoundField DataField="Sex" HeaderText="Sex" />
            <asp:BoundField DataField="Age" HeaderText="Age" />
            <asp:BoundField DataField="Weight" HeaderText="Weight" />
        </Columns>
    </asp:GridView>
</asp:Content>
