<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/DoctorMasterPage.Master" Inherits="VisitEntry" Title="Follow-up" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Label ID="lblUserID" runat="server" Visible="false" />
    <asp:Label ID="lblFollowUpID" runat="server" Visible="false" />
    <asp:Label ID="lblVisitID" runat="server" Visible="false" />
    <asp:Label ID="lblPatientID" runat="server" Visible="false" />
    <asp:Label ID="lblOwnerID" runat="server" Visible="false" />
    <p><asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" /></p>
    <p>Patient <asp:TextBox ID="txtPatientName" runat="server" /> Owner <asp:TextBox ID="txtOwnerName" runat="server" /></p>
    <p>Visit date <asp:TextBox ID="txtVisitDate" runat="server" /> Follow-up date <asp:TextBox ID="txtFollowUpDate" runat="server" /></p>
    <p>History <asp:TextBox ID="txtHistory" runat="server" TextMode="MultiLine" /></p>
    <p>Examination <asp:TextBox ID="txtPhyExam" runat="server" TextMode="MultiLine" /></p>
    <p>Discussion <asp:TextBox ID="txtNotes" runat="server" TextMode="MultiLine" /></p>
    <p>Treatment <asp:TextBox ID="txtTreatment" runat="server" TextMode="MultiLine" /></p>
    <p>Advice <asp:TextBox ID="txtAdvice" runat="server" TextMode="MultiLine" /></p>
    <p>Next follow-up <asp:TextBox ID="txtNextFollowUp" runat="server" /></p>
    <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
    <asp:Button ID="btnPrint" runat="server" Text="Print" OnClick="btnPrint_Click" />
</asp:Content>
