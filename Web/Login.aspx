<%@ Page Language="C#" AutoEventWireup="true" Inherits="Login" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Owner Login</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Owner Login</h2>
        <p>User Name <asp:TextBox ID="txtUserName" runat="server" /></p>
        <p>Password <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
        <asp:Button ID="btnSubmit" runat="server" Text="Login" OnClick="btnSubmit_Click" />
        <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
        <p><asp:Label ID="lblError" runat="server" /></p>
    </form>
</body>
</html>
