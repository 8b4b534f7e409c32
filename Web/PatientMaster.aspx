<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/MasterPage.Master" Inherits="PatientMaster" Title="Patient Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Patient Master</h2>
    <asp:Label ID="lblID" runat="server" Visible="false" />
    <asp:Label ID="lblUserID" runat="server" Visible="false" />
    <asp:Label ID="lblOwnerID" runat="server" Visible="false" />
    <p>Owner Name <asp:TextBox ID="txtOwnerName" runat="server" AutoPostBack="true" OnTextChanged="txtOwnerName_TextChanged" />
        <ajaxToolkit:AutoCompleteExtender ID="txtOwnerName_AutoCompleteExtender" runat="server" TargetControlID="txtOwnerName"
            ServicePath="~/AutoComplete.asmx" ServiceMethod="GetOwnerName" MinimumPrefixLength="1" /></p>
    <p>Patient Name <asp:TextBox ID="txtPatientName" runat="server" AutoPostBack="true" OnTextChanged="txtPatientName_TextChanged" />
        <ajaxToolkit:AutoCompleteExtender ID="txtPatientName_AutoCompleteExtender" runat="server" TargetControlID="txtPatientName"
            ServicePath="~/AutoComplete.asmx" ServiceMethod="GetPatientName" MinimumPrefixLength="1" /></p>
    <p>WhatsApp No <asp:TextBox ID="txtWaNo" runat="server" /></p>
    <p>Alternate No <asp:TextBox ID="txtAltNo" runat="server" /></p>
    <p>Email <asp:TextBox ID="txtEmailID" runat="server" /></p>
    <p>Address <asp:TextBox ID="txtAddress" runat="server" TextMode="MultiLine" /></p>
    <p>Date of Birth <asp:TextBox ID="txtDOB" runat="server" /></p>
    <p>Gender
        <asp:DropDownList ID="ddlGender" runat="server">
            <asp:ListItem>Male</asp:ListItem>
            <asp:ListItem>Female</asp:ListItem>
        </asp:DropDownList></p>
    <p>Age <asp:TextBox ID="txtAge" runat="server" /></p>
    <p>Weight <asp:TextBox ID="txtWeight" runat="server" /></p>
    <p>Species
        <asp:DropDownList ID="ddlSpeciesType" runat="server" AutoPostBack="true" AppendDataBoundItems="true" OnSelectedIndexChanged="ddlSpeciesType_SelectedIndexChanged">
            <asp:ListItem Value="0">Select</asp:ListItem>
        </asp:DropDownList></p>
    <p>Breed <asp:DropDownList ID="ddlBreed" runat="server" /></p>
    <p>Image <asp:FileUpload ID="ImageUpload" runat="server" />
        <asp:Button ID="btnImageUpload" runat="server" Text="Upload" OnClick="btnImageUpload_Click" /></p>
    <asp:GridView ID="GridPatientImages" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridPatientImages_RowDeleting">
        <Columns>
            <asp:BoundField DataField="SrNo" HeaderText="Sr No" />
            <asp:BoundField DataField="ImageName" HeaderText="Image" />
            <asp:CommandField ShowDeleteButton="true" />
        </Columns>
    </asp:GridView>
    <p>Allergies <asp:TextBox ID="txtAllergies" runat="server" /></p>
    <p>Previous History <asp:TextBox ID="txtHistory" runat="server" TextMode="MultiLine" /></p>
    <p>Previous Treatment <asp:TextBox ID="txtPrevTreat" runat="server" TextMode="MultiLine" /></p>
    <p>Remark <asp:TextBox ID="txtRemark" runat="server" /></p>
    <p>Nos <asp:TextBox ID="txtNos" runat="server" /></p>
    <p>Owner Login Name <asp:TextBox ID="txtUserName" runat="server" /></p>
    <p>Owner Password <asp:TextBox ID="txtPassword" runat="server" /></p>
    <p><asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" /></p>
    <p>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
    </p>
    <asp:GridView ID="GridPatientMaster" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanged="GridPatientMaster_SelectedIndexChanged">
        <Columns>
            <asp:CommandField ShowSelectButton="true" />
            <asp:BoundField DataField="PatientID" HeaderText="ID" />
            <asp:BoundField DataField="PatientName" HeaderText="Patient" />
            <asp:BoundField DataField="OwnerName" HeaderText="Owner" />
            <asp:BoundField DataField="WANo" HeaderText="WhatsApp No" />
        </Columns>
    </asp:GridView>
</asp:Content>
