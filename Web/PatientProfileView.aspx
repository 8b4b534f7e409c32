<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/DoctorMasterPage.Master" Inherits="PatientProfileView" Title="Patient Profile" ViewStateEncryptionMode="Always" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Patient Profile</h2>
    <asp:Label ID="lblID" runat="server" Visible="false" />
    <asp:Label ID="lblOwnerID" runat="server" Visible="false" />
    <asp:Label ID="lblUserID" runat="server" Visible="false" />
    <p><asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" /></p>
    <p>Owner Name <asp:TextBox ID="txtOwnerName" runat="server" AutoPostBack="true" OnTextChanged="txtOwnerName_TextChanged" />
        <ajaxToolkit:AutoCompleteExtender ID="txtOwnerName_AutoCompleteExtender" runat="server" TargetControlID="txtOwnerName"
            ServicePath="~/AutoComplete.asmx" ServiceMethod="GetOwnerName" MinimumPrefixLength="1" /></p>
    <p>Patient Name <asp:TextBox ID="txtPatientName" runat="server" AutoPostBack="true" OnTextChanged="txtPatientName_TextChanged" list="ownerPatients" />
        <datalist id="ownerPatients"><asp:Repeater ID="repeatList" runat="server"><ItemTemplate><option value="<%# Eval("PatientName") %>"></option></ItemTemplate></asp:Repeater></datalist></p>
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
    <p>Patient Type
        <asp:DropDownList ID="ddlPatientType" runat="server">
            <asp:ListItem Value="1">Small</asp:ListItem>
            <asp:ListItem Value="2">Large</asp:ListItem>
            <asp:ListItem Value="3">Equine</asp:ListItem>
            <asp:ListItem Value="4">Firm</asp:ListItem>
        </asp:DropDownList></p>
    <p>Species <asp:DropDownList ID="ddlSpeciesType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSpeciesType_SelectedIndexChanged" /></p>
    <p>Breed <asp:DropDownList ID="ddlBreed" runat="server" /></p>
    <p>Allergies <asp:TextBox ID="txtAllergies" runat="server" /></p>
    <p>Previous History <asp:TextBox ID="txtHistory" runat="server" TextMode="MultiLine" /></p>
    <p>Previous Treatment <asp:TextBox ID="txtPrevTreat" runat="server" TextMode="MultiLine" /></p>
    <p>Remark <asp:TextBox ID="txtRemark" runat="server" /></p>
    <p>Nos <asp:TextBox ID="txtNos" runat="server" /></p>
    <p>Owner Login Name <asp:TextBox ID="txtUserName" runat="server" /></p>
    <p>Owner Password <asp:TextBox ID="txtPassword" runat="server" /></p>
    <table>
        <tr><th>Sr No</th><th>Species</th><th>Breed</th><th>Count</th></tr>
        <asp:Repeater ID="RepeaterPatientVisit" runat="server">
            <ItemTemplate>
                <tr><td><%# Eval("SrNo") %></td><td><%# Eval("Species") %></td><td><%# Eval("Breed") %></td><td><%# Eval("CountOfAnimal") %></td></tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <h3>Visits</h3>
    <table>
        <tr><th>Date</th><th>Department</th><th>Doctor</th><th>Complaints</th><th>Charges</th><th>Status</th><th></th></tr>
        <asp:Repeater ID="PatientAppointment" runat="server">
            <ItemTemplate>
                <tr>
                    <td><asp:Label ID="lblVisitDate" runat="server" Text='<%# Eval("VisitDate", "{0:yyyy-MM-dd}") %>' />
                        <asp:Label ID="lblDepartment" runat="server" Text='<%# Eval("Department") %>' Visible="false" /></td>
                    <td><%# Eval("DepartmentName") %></td>
                    <td><%# Eval("DocName") %></td>
                    <td><asp:Label ID="lblComplaints" runat="server" Text='<%# Eval("Complaints") %>' /></td>
                    <td><asp:Label ID="lblCharges" runat="server" Text='<%# Eval("Charges") %>' /></td>
                    <td><%# Eval("VisitStatus") %></td>
                    <td><asp:Button ID="btnView" runat="server" Text="View" CommandArgument='<%# Eval("VisitID") %>' OnClick="View_Click" />
                        <asp:Button ID="btnInvoice" runat="server" Text="Invoice" CommandArgument='<%# Eval("VisitID") %>' OnClick="btnInvoice_Click" /></td>
                </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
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
        </Columns>
    </asp:GridView>
</asp:Content>
