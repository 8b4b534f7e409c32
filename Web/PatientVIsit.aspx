<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/MasterPage.Master" Inherits="PatientVIsit" Title="Patient Visit" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Patient Visit</h2>
    <asp:Label ID="lblID" runat="server" Visible="false" />
    <asp:Label ID="lblPatientID" runat="server" Visible="false" />
    <asp:Label ID="lblOwnerID" runat="server" Visible="false" />
    <asp:Label ID="lblUserID" runat="server" Visible="false" />
    <asp:Label ID="lblPatientEntryID" runat="server" Visible="false" />
    <asp:Label ID="lblSrNo" runat="server" Visible="false" />
    <h3>Owner</h3>
    <p>Owner Name <asp:TextBox ID="txtOwnerName" runat="server" AutoPostBack="true" OnTextChanged="txtOwnerName_TextChanged" />
        <ajaxToolkit:AutoCompleteExtender ID="txtOwnerName_AutoCompleteExtender" runat="server" TargetControlID="txtOwnerName"
            ServicePath="~/AutoComplete.asmx" ServiceMethod="GetOwnerName" MinimumPrefixLength="1" /></p>
    <p>WhatsApp No <asp:TextBox ID="txtWaNo" runat="server" /></p>
    <p>Alternate No <asp:TextBox ID="txtAltNo" runat="server" /></p>
    <p>Email <asp:TextBox ID="txtEmailID" runat="server" /></p>
    <p>Address <asp:TextBox ID="txtAddress" runat="server" TextMode="MultiLine" /></p>
    <h3>Patient</h3>
    <p>Patient Type
        <asp:DropDownList ID="ddlPatientType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPatientType_SelectedIndexChanged">
            <asp:ListItem Value="1">Small</asp:ListItem>
            <asp:ListItem Value="2">Large</asp:ListItem>
            <asp:ListItem Value="3">Equine</asp:ListItem>
            <asp:ListItem Value="4">Poultry/Dairy</asp:ListItem>
        </asp:DropDownList></p>
    <p><asp:Label ID="lblType" runat="server" Text="Patient Name" />
        <asp:TextBox ID="txtPatientName" runat="server" AutoPostBack="true" OnTextChanged="txtPatientName_TextChanged" list="ownerPatients" />
        <datalist id="ownerPatients"><asp:Repeater ID="repeatList" runat="server"><ItemTemplate><option value="<%# Eval("PatientName") %>"></option></ItemTemplate></asp:Repeater></datalist></p>
    <p>Date of Birth <asp:TextBox ID="txtDOB" runat="server" /></p>
    <p>Gender
        <asp:DropDownList ID="ddlGender" runat="server">
            <asp:ListItem>Male</asp:ListItem>
            <asp:ListItem>Female</asp:ListItem>
        </asp:DropDownList></p>
    <p>Age <asp:TextBox ID="txtAge" runat="server" /></p>
    <p>Weight <asp:TextBox ID="txtWeight" runat="server" /></p>
    <p>Species <asp:DropDownList ID="ddlSpeciesType" runat="server" AutoPostBack="true" AppendDataBoundItems="true" OnSelectedIndexChanged="ddlSpeciesType_SelectedIndexChanged" /></p>
    <p>Breed <asp:DropDownList ID="ddlBreed" runat="server" AppendDataBoundItems="true" /></p>
    <p><asp:TextBox ID="txtNos" runat="server" /> <asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" /></p>
    <asp:Panel ID="FirmEntry" runat="server">
        <table>
            <tr><th>Sr No</th><th>Species</th><th>Breed</th><th>Count</th><th></th></tr>
            <asp:Repeater ID="RepeaterPatientVisit" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><asp:Label ID="lblSrNo" runat="server" Text='<%# Eval("SrNo") %>' />
                            <asp:Label ID="lblPatientEntryID" runat="server" Text='<%# Eval("PatientEntryID") %>' Visible="false" />
                            <asp:Label ID="lblStat" runat="server" Text='<%# Eval("Stat") %>' Visible="false" /></td>
                        <td><%# Eval("Species") %></td>
                        <td><%# Eval("Breed") %></td>
                        <td><%# Eval("CountOfAnimal") %></td>
                        <td><asp:Button ID="btnView" runat="server" Text="Edit" OnClick="View_Click" />
                            <asp:Button ID="btnDelete" runat="server" Text="Delete" OnClick="btnDelete_Click" /></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </asp:Panel>
    <p><asp:Button ID="btnAddPatient" runat="server" Text="Add Patient" OnClick="btnAddPatient_Click" /></p>
    <h3>Visit</h3>
    <p>Departments <asp:CheckBoxList ID="ChkDepartment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ChkDepartment_SelectedIndexChanged" /></p>
    <p>Doctor <asp:DropDownList ID="ddlDoctor" runat="server" /></p>
    <p>Visit Date <asp:TextBox ID="txtVisitDate" runat="server" /> Time <asp:TextBox ID="txtTime" runat="server" /></p>
    <p>Complaint <asp:TextBox ID="txtComplaint" runat="server" TextMode="MultiLine" /></p>
    <p>Remarks <asp:TextBox ID="txtRemarks" runat="server" /></p>
    <p>Admin Note <asp:TextBox ID="txtAdminNote" runat="server" /></p>
    <p>Charges <asp:TextBox ID="txtCharges" runat="server" /> Total Bill <asp:TextBox ID="txtTotalBill" runat="server" /></p>
    <p>Image <asp:FileUpload ID="ImageUpload" runat="server" />
        <asp:Button ID="btnImageUpload" runat="server" Text="Upload" OnClick="btnImageUpload_Click" /></p>
    <asp:GridView ID="GridPatientImages" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridPatientImages_RowDeleting">
        <Columns>
            <asp:BoundField DataField="SrNo" HeaderText="Sr No" />
            <asp:BoundField DataField="ImageName" HeaderText="Image" />
            <asp:CommandField ShowDeleteButton="true" />
        </Columns>
    </asp:GridView>
    <p><asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" /></p>
    <p>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
    </p>
</asp:Content>
