<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/DoctorMasterPage.Master" Inherits="VeterinaryHomeopathy" Title="Veterinary Homeopathy" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Veterinary Homeopathy</h2>
    <asp:Label ID="lblID" runat="server" Visible="false" />
    <asp:Label ID="lblPatientID" runat="server" Visible="false" />
    <asp:Label ID="lblOwnerID" runat="server" Visible="false" />
    <asp:Label ID="lblVisitID" runat="server" Visible="false" />
    <asp:Label ID="lblUserID" runat="server" Visible="false" />
    <asp:Label ID="lblDocID" runat="server" Visible="false" />
    <asp:Label ID="lblDepartment" runat="server" Visible="false" />
    <asp:Label ID="lblDepartmentID" runat="server" Visible="false" />
    <asp:Label ID="lblVisitStatus" runat="server" Visible="false" />
    <asp:Label ID="lblVisitedDepart" runat="server" Visible="false" />
    <p>Visit Date <asp:TextBox ID="txtVisitDate" runat="server" /></p>
    <p>Owner Name <asp:TextBox ID="txtOwnerName" runat="server" />
       Patient Name <asp:TextBox ID="txtPatientName" runat="server" /></p>
    <p>Gender <asp:DropDownList ID="ddlGender" runat="server"><asp:ListItem>Male</asp:ListItem><asp:ListItem>Female</asp:ListItem></asp:DropDownList>
       Animal Type <asp:DropDownList ID="ddlAnimalType" runat="server"><asp:ListItem>Small</asp:ListItem><asp:ListItem>Large</asp:ListItem><asp:ListItem>Equine</asp:ListItem><asp:ListItem>Poultry/Dairy</asp:ListItem><asp:ListItem>Firm</asp:ListItem></asp:DropDownList>
       Species <asp:DropDownList ID="ddlSpeciesType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSpeciesType_SelectedIndexChanged" />
       Breed <asp:DropDownList ID="ddlBreed" runat="server" /></p>
    <p>Age <asp:TextBox ID="txtAge" runat="server" />
       Weight <asp:TextBox ID="txtWeight" runat="server" />
       Allergies <asp:TextBox ID="txtAllergies" runat="server" /></p>
    <p>Complaint <asp:TextBox ID="txtComplaint" runat="server" TextMode="MultiLine" /></p>
    <p>General Modalities <asp:DropDownList ID="ddlGeneralModalities" runat="server"><asp:ListItem>Better By Warmth</asp:ListItem><asp:ListItem>Better By Cold</asp:ListItem><asp:ListItem>Worse By Motion</asp:ListItem><asp:ListItem>Better By Rest</asp:ListItem></asp:DropDownList></p>
    <p>Associated Complaint <asp:TextBox ID="txtAssociatedComplaint" runat="server" TextMode="MultiLine" /></p>
    <p>Present Medication <asp:TextBox ID="txtPresentMedication" runat="server" TextMode="MultiLine" /></p>
    <p>Mental Symptoms <asp:TextBox ID="txtMentalSymptomsOther" runat="server" /></p>
    <p>Skin Problems <asp:TextBox ID="txtSkinProblems" runat="server" />
       Wounds <asp:TextBox ID="txtWounds" runat="server" /></p>
    <p>Gynaec Issue <asp:TextBox ID="txtGynacIssueOther" runat="server" />
       Respiratory Problem <asp:TextBox ID="txtRespiratoryProblemOther" runat="server" /></p>
    <p>Auto Immune Disorder <asp:TextBox ID="txtAutoImmuneDisorder" runat="server" />
       Thyroid <asp:TextBox ID="txtThyroidOther" runat="server" /></p>
    <p>Miscellaneous <asp:TextBox ID="txtMisc" runat="server" TextMode="MultiLine" /></p>
    <p>Tentative Diagnosis <asp:TextBox ID="txtTentDiag" runat="server" TextMode="MultiLine" /></p>
    <p>Treatment <asp:TextBox ID="txtTreatment" runat="server" TextMode="MultiLine" /></p>
    <p>Advice <asp:TextBox ID="txtAdvice" runat="server" TextMode="MultiLine" /></p>
    <p>Follow Up Date <asp:TextBox ID="txtFollowUpDate" runat="server" /></p>
    <p>Total Bill <asp:TextBox ID="txtTotalBill" runat="server" />
       Charges <asp:TextBox ID="txtCharges" runat="server" /></p>
    <p>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
        <asp:Button ID="btnShow" runat="server" Text="Previous Consultations" OnClick="btnShow_Click" />
        <asp:Button ID="btnPrint" runat="server" Text="Print" OnClick="btnPrint_Click" />
    </p>
    <p><asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" /></p>
    <asp:HiddenField ID="HiddenField4Grid" runat="server" />
    <ajaxToolkit:ModalPopupExtender ID="modal_gridPopup" runat="server" TargetControlID="HiddenField4Grid" PopupControlID="pnlGrid" />
    <div id="pnlGrid" runat="server">
        <h3>Previous Consultations</h3>
        <asp:Repeater ID="RepeaterPatientVisit" runat="server">
            <ItemTemplate>
                <p><%# Eval("VisitDate", "{0:yyyy-MM-dd}") %> <%# Eval("Complaint") %> <%# Eval("TentDiag") %> <%# Eval("Treatment") %> Follow Up <%# Eval("FollowUps") %>
                   <asp:Button ID="btnView" runat="server" Text="View" CommandArgument='<%# Eval("HomeopathicID") %>' OnClick="View_Click" /></p>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Button ID="btnClose" runat="server" Text="Close" OnClick="btnClose_Click" />
    </div>
</asp:Content>
