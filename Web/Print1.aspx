<%@ Page Language="C#" AutoEventWireup="true" Inherits="Print1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Prescription</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Image ID="Logo" runat="server" />
        <p><asp:Label ID="lblDoctorName" runat="server" /><br /><asp:Label ID="lblSepciality" runat="server" /><br />
            Contact: <asp:Label ID="lblContactNo" runat="server" /><br />MSVC Reg. No.: <asp:Label ID="lblMSVCRegistrationNumber" runat="server" /></p>
        <asp:Repeater ID="PatientDetails" runat="server">
            <ItemTemplate>
                <p>Patient: <%# HttpUtility.HtmlEncode(Eval("PatientName")) %> &nbsp; Owner: <%# HttpUtility.HtmlEncode(Eval("OwnerName")) %> &nbsp; Visit Date: <%# Eval("VisitDate", "{0:yyyy-MM-dd}") %> &nbsp; Complaints: <%# HttpUtility.HtmlEncode(Eval("Complaints")) %></p>
            </ItemTemplate>
        </asp:Repeater>
        <table>
            <asp:Repeater ID="OddColumn" runat="server">
                <ItemTemplate><tr><th><%# Eval("ColumnName") %></th><td><%# Eval("ColumnData") %></td></tr></ItemTemplate>
            </asp:Repeater>
        </table>
        <asp:Image ID="Signature" runat="server" />
    </form>
</body>
</html>
