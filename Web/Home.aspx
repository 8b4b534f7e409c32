<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/MasterPage.Master" Inherits="Home" Title="Home" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Home</h2>
    <asp:Label ID="lblUserID" runat="server" Visible="false" />
    <p><asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" /></p>
    <asp:Calendar ID="Calender1" runat="server" OnSelectionChanged="Calender_SelectionChanged" />
    <p>Patient - Owner <asp:TextBox ID="txtPatientName" runat="server" AutoPostBack="true" OnTextChanged="txtPatientName_TextChanged" list="patientOwners" />
        <datalist id="patientOwners"><asp:Repeater ID="repeatList" runat="server"><ItemTemplate><option value="<%# Eval("PatientName") %> - <%# Eval("OwnerName") %>"></option></ItemTemplate></asp:Repeater></datalist></p>
    <p>Doctor <asp:TextBox ID="txtDoctor" runat="server" AutoPostBack="true" OnTextChanged="txtDoctor_TextChanged" list="doctorNames" />
        <datalist id="doctorNames"><asp:Repeater ID="DoctorRepeater" runat="server"><ItemTemplate><option value="<%# Eval("DocName") %>"></option></ItemTemplate></asp:Repeater></datalist></p>
    <h3><asp:Label ID="lblAppointmentMsg" runat="server" /></h3>
    <table>
        <tr><th>Date</th><th>Time</th><th>Patient</th><th>Owner</th><th>Complaints</th><th>Department</th><th>Doctor</th><th>Status</th><th></th></tr>
        <asp:Repeater ID="RepeaterPatientVisit" runat="server">
            <ItemTemplate>
                <tr>
                    <td><%# Eval("VisitDate") %>
                        <asp:Label ID="lblVisitID" runat="server" Text='<%# Eval("VisitID") %>' Visible="false" />
                        <asp:Label ID="lblPatientID" runat="server" Text='<%# Eval("PatientID") %>' Visible="false" />
                        <asp:Label ID="lblDepartment" runat="server" Text='<%# Eval("Department") %>' Visible="false" />
                        <asp:Label ID="lblTableName" runat="server" Text='<%# Eval("TableName") %>' Visible="false" /></td>
                    <td><%# Eval("VisitTime") %></td>
                    <td><%# Eval("PatientName") %></td>
                    <td><%# Eval("OwnerName") %></td>
                    <td><%# Eval("Complaints") %></td>
                    <td><%# Eval("DepartmentName") %></td>
                    <td><%# Eval("DocName") %></td>
                    <td><%# Eval("VisitStatus") %></td>
                    <td>
                        <asp:DropDownList ID="ddlButtons" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlButtons_SelectedIndexChanged">
                            <asp:ListItem Value="0">Select</asp:ListItem>
                            <asp:ListItem Value="1">Profile</asp:ListItem>
                            <asp:ListItem Value="2">Visit</asp:ListItem>
                            <asp:ListItem Value="3">Print</asp:ListItem>
                            <asp:ListItem Value="4">Cancel</asp:ListItem>
                        </asp:DropDownList>
                        <asp:Button ID="btnProfile" runat="server" Text="Profile" CommandArgument='<%# Eval("PatientID") %>' OnClick="View_Click" />
                        <asp:Button ID="btnVisit" runat="server" Text="Visit" CommandArgument='<%# Eval("VisitID") %>' OnClick="Visit_Click" />
                        <asp:Button ID="btnPrint" runat="server" Text="Print" CommandArgument='<%# Eval("VisitID") %>' OnClick="View_SelectedIndexChanged" />
                    </td>
                </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <h3><asp:Label ID="lblFollowUpMsg" runat="server" /></h3>
    <table>
        <tr><th>Visit Date</th><th>Follow Up Date</th><th>Patient</th><th>Owner</th><th>Doctor</th><th></th></tr>
        <asp:Repeater ID="RepeaterFollowUP" runat="server">
            <ItemTemplate>
                <tr>
                    <td><%# Eval("VisitDates") %></td>
                    <td><%# Eval("FollowUpDates") %></td>
                    <td><%# Eval("PatientName") %></td>
                    <td><%# Eval("OwnerName") %></td>
                    <td><%# Eval("DocName") %></td>
                    <td><asp:Button ID="btnBookAppointment" runat="server" Text="Approve" CommandArgument='<%# Eval("FollowUpID") %>' OnClick="btnBookAppointment_Click" /></td>
                </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
</asp:Content>
