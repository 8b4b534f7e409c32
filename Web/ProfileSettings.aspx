<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/DoctorMasterPage.Master" Inherits="ProfileSettings" Title="Profile Settings" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Profile Settings</h3>
    <asp:Label ID="lblID" runat="server" Visible="false" />
    <asp:Label ID="lblUserID" runat="server" Visible="false" />
    <asp:Label ID="lblImagePath" runat="server" Visible="false" />
    <asp:Label ID="lblDigiSignPath" runat="server" Visible="false" />
    <p>Doctor Name <asp:TextBox ID="txtDoctorName" runat="server" /></p>
    <p>Address <asp:TextBox ID="txtDocAddress" runat="server" TextMode="MultiLine" /></p>
    <p>Mobile No <asp:TextBox ID="txtMobNum" runat="server" /></p>
    <p>Speciality <asp:CheckBoxList ID="ddlspeciality" runat="server" /></p>
    <p>MSVC Registration Number <asp:TextBox ID="txtMSVCRegistrationNumber" runat="server" /></p>
    <p>Photo <asp:FileUpload ID="ImageUpload" runat="server" />
        <asp:Button ID="btnImageUpload" runat="server" Text="Upload" OnClick="btnImageUpload_Click" />
        <asp:Image ID="DocImage" runat="server" /></p>
    <p>Digital Signature <asp:FileUpload ID="UploadDigiSignPath" runat="server" />
        <asp:Button ID="btnSigUpload" runat="server" Text="Upload" OnClick="btnSigUpload_Click" />
        <asp:Image ID="DigiSign" runat="server" /></p>
    <p>User Name <asp:TextBox ID="txtUserName" runat="server" /></p>
    <p>Password <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
    <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
    <p><asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" /></p>
</asp:Content>
