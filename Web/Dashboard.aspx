<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/DoctorMasterPage.Master" Inherits="Dashboard" Title="Dashboard" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Label ID="lblUserID" runat="server" Visible="false" />
    <p><asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" /></p>
    <p>Patient - Owner <asp:TextBox ID="txtPatientName" runat="server" AutoPostBack="true" OnTextChanged="txtPatientName_TextChanged" />
        Doctor <asp:TextBox ID="txtDoctor" runat="server" AutoPostBack="true" OnTextChanged="txtDoctor_TextChanged" /></p>
    <asp:Calendar ID="Calender1" runat="server" OnSelectionChanged="Calender_SelectionChanged" />
    <h3>Visits</h3>
    <asp:Repeater ID="RepeaterPatientVisit" runat="server" OnItemDataBound="RepeaterPatientVisit_ItemDataBound">
        <HeaderTemplate><table><tr><th>Visit</th><th>Date</th><th>Patient</th><th>Owner</th><th>Complaints</th><th>Department</th><th>Status</th><th>Open</th><th></th></tr></HeaderTemplate>
        <ItemTemplate><tr>
            <td><asp:Label ID="lblVisitID" runat="server" Text='<%# Eval("VisitID") %>' /></td>
            <td><%# Eval("VisitDate") %></td>
            <td><%# Eval("PatientName") %></td>
            <td><%# Eval("OwnerName") %></td>
            <td><%# Eval("Complaints") %></td>
            <td><asp:Label ID="lblDepartmentName" runat="server" Text='<%# Eval("DepartmentName") %>' /><asp:Label ID="lblDepartment" runat="server" Visible="false" Text='<%# Eval("Department") %>' /></td>
            <td><%# Eval("VisitStatus") %></td>
            <td><asp:RadioButtonList ID="View" runat="server" AutoPostBack="true" OnSelectedIndexChanged="View_SelectedIndexChanged" /></td>
            <td><asp:Button ID="btnProfile" runat="server" Text="Profile" CommandArgument='<%# Eval("PatientID") %>' OnClick="btnProfile_Click" /></td>
        </tr></ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
    <asp:Repeater ID="AttendedVisit" runat="server" OnItemDataBound="AttendedVisit_ItemDataBound" />
    <h3>Follow-ups</h3>
    <asp:Repeater ID="RepeaterFollowUP" runat="server">
        <HeaderTemplate><table><tr><th>Follow-up</th><th>Visit date</th><th>Follow-up date</th><th>Patient</th><th>Owner</th><th>Doctor</th><th></th></tr></HeaderTemplate>
        <ItemTemplate><tr>
            <td><%# Eval("FollowUpID") %></td>
            <td><%# Eval("VisitDates") %></td>
            <td><%# Eval("FollowUpDates") %></td>
            <td><%# Eval("PatientName") %></td>
            <td><%# Eval("OwnerName") %></td>
            <td><%# Eval("DocName") %></td>
            <td><asp:Button ID="btnBookAppointment" runat="server" Text="Open" CommandArgument='<%# Eval("FollowUpID") %>' OnClick="btnBookAppointment_Click" /></td>
        </tr></ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
    <h3>Patients</h3>
    <asp:Repeater ID="repeatList" runat="server">
        <HeaderTemplate><table><tr><th>Patient</th><th>Owner</th></tr></HeaderTemplate>
        <ItemTemplate><tr><td><%# Eval("PatientName") %></td><td><%# Eval("OwnerName") %></td></tr></ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
    <h3>Doctors</h3>
    <asp:Repeater ID="DoctorRepeater" runat="server">
        <HeaderTemplate><table><tr><th>Doctor</th></tr></HeaderTemplate>
        <ItemTemplate><tr><td><%# Eval("DocName") %></td></tr></ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
</asp:Content>
