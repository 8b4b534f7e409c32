<%@ Page Language="C#" AutoEventWireup="true" Inherits="LoginPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Staff Login</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Staff Login</h2>
        <p>User Name <asp:TextBox ID="txtUserName" runat="server" /></p>
        <p>Password <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
        <asp:Button ID="btnSubmit" runat="server" Text="Login" OnClick="btnSubmit_Click" />
        <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
        <p><asp:Label ID="lblError" runat="server" /></p>
    </form>
</body>
</html>
