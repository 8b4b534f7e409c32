<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Owner/Owner.Master" Inherits="Owner_PatientVisitEntry" Title="Book a Visit" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:UpdatePanel ID="PagePanel" runat="server">
        <ContentTemplate>
            <h3>Book a Visit</h3>
            <asp:Label ID="lblID" runat="server" Visible="false" />
            <asp:Label ID="lblPatientID" runat="server" Visible="false" />
            <asp:Label ID="lblUserID" runat="server" Visible="false" />
            <p>Date <asp:TextBox ID="txtVisitDate" runat="server" /></p>
            <p>Owner <asp:TextBox ID="txtOwnerName" runat="server" /></p>
            <p>Animal <asp:TextBox ID="txtPatientName" runat="server" AutoPostBack="true" OnTextChanged="txtPatientName_TextChanged" />
                <ajaxToolkit:AutoCompleteExtender ID="txtPatientName_AutoCompleteExtender" runat="server" TargetControlID="txtPatientName"
                    ServicePath="~/AutoComplete.asmx" ServiceMethod="GetPatientName" MinimumPrefixLength="1" /></p>
            <p>Complaints <asp:TextBox ID="txtComplaint" runat="server" TextMode="MultiLine" /></p>
            <p>Department <asp:CheckBoxList ID="ChkDepartment" runat="server" /></p>
            <p>Doctor <asp:CheckBoxList ID="ddlDoctor" runat="server" /></p>
            <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
            <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
            <p><asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" /></p>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
