<%@ Page Language="C#" AutoEventWireup="true" Inherits="UpdateDoctor" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Update Doctor</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lblID" runat="server" Visible="false" />
        <p>User Name <asp:TextBox ID="txtUserName" runat="server" /></p>
        <p>Password <asp:TextBox ID="txtPassword" runat="server" /></p>
        <p><asp:Label ID="lblLogins" runat="server" /></p>
    </form>
</body>
</html>
