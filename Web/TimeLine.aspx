<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/DoctorMasterPage.Master" Inherits="TimeLine" Title="Time Line" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Label ID="lblUserID" runat="server" Visible="false" />
    <p><asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" /></p>
    <p>Date <asp:TextBox ID="txtDate" runat="server" /> <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" /></p>
    <asp:Repeater ID="RepeaterPatientVisit" runat="server" OnItemDataBound="RepeaterPatientVisit_ItemDataBound">
        <ItemTemplate><div>
            Visit <asp:Label ID="lblVisitID" runat="server" Text='<%# Eval("VisitID") %>' />: <%# Eval("VisitDate") %>, <%# Eval("PatientName") %> (<%# Eval("OwnerName") %>),
            <%# Eval("Complaints") %>, <%# Eval("DepartmentName") %>, <%# Eval("VisitStatus") %>
            <asp:Label ID="lblDepartmentName" runat="server" Visible="false" Text='<%# Eval("Department") %>' />
            <asp:Panel ID="btnGroup" runat="server"><asp:RadioButtonList ID="View" runat="server" AutoPostBack="true" OnSelectedIndexChanged="View_SelectedIndexChanged" /></asp:Panel>
        </div></ItemTemplate>
    </asp:Repeater>
</asp:Content>
