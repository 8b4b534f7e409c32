<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/DoctorMasterPage.Master" Inherits="ExoticReptile" Title="Exotic Reptile" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Exotic Reptile</h2>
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
       Species <asp:DropDownList ID="ddlSpeciesType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSpeciesType_SelectedIndexChanged" />
       Breed <asp:DropDownList ID="ddlBreed" runat="server" /></p>
    <p>Age <asp:TextBox ID="txtAge" runat="server" />
       Weight <asp:TextBox ID="txtWeight" runat="server" />
       Allergies <asp:TextBox ID="txtAllergies" runat="server" /></p>
    <p>Complaint <asp:TextBox ID="txtComplaint" runat="server" TextMode="MultiLine" /></p>
    <p>Primary Observation <asp:TextBox ID="txtPrimSigns" runat="server" TextMode="MultiLine" /></p>
    <p>Changes In Apetite <asp:DropDownList ID="ddlChangesInApetite" runat="server"><asp:ListItem>No</asp:ListItem><asp:ListItem>Increased</asp:ListItem><asp:ListItem>Decreased</asp:ListItem></asp:DropDownList>
       Discharge <asp:DropDownList ID="ddlDischarge" runat="server"><asp:ListItem>None</asp:ListItem><asp:ListItem>Nasal</asp:ListItem><asp:ListItem>Oral</asp:ListItem><asp:ListItem>Cloacal</asp:ListItem></asp:DropDownList>
       Eyes <asp:DropDownList ID="ddlEyes" runat="server"><asp:ListItem>Normal</asp:ListItem><asp:ListItem>Swollen</asp:ListItem><asp:ListItem>Closed</asp:ListItem></asp:DropDownList></p>
    <p>Breathing <asp:DropDownList ID="ddlBreathing" runat="server"><asp:ListItem>Normal</asp:ListItem><asp:ListItem>Open Mouth</asp:ListItem><asp:ListItem>Wheezing</asp:ListItem></asp:DropDownList>
       Faeces <asp:DropDownList ID="ddlFaces" runat="server"><asp:ListItem>Normal</asp:ListItem><asp:ListItem>Loose</asp:ListItem><asp:ListItem>Absent</asp:ListItem></asp:DropDownList>
       Shell <asp:DropDownList ID="ddlShell" runat="server"><asp:ListItem>Normal</asp:ListItem><asp:ListItem>Soft</asp:ListItem><asp:ListItem>Cracked</asp:ListItem><asp:ListItem>Not Applicable</asp:ListItem></asp:DropDownList></p>
    <p>Trauma <asp:TextBox ID="txtTrauma" runat="server" />
       Past Treatment <asp:TextBox ID="txtPastTreatment" runat="server" TextMode="MultiLine" /></p>
    <p>Housing <asp:DropDownList ID="ddlHousing" runat="server"><asp:ListItem>Glass Tank</asp:ListItem><asp:ListItem>Wooden Enclosure</asp:ListItem><asp:ListItem>Outdoor</asp:ListItem></asp:DropDownList>
       Tank Setup <asp:TextBox ID="txtTankSetup" runat="server" /></p>
    <p>Bottom Substrate <asp:DropDownList ID="ddlBottomSubstrate" runat="server"><asp:ListItem>Sand</asp:ListItem><asp:ListItem>Soil</asp:ListItem><asp:ListItem>Newspaper</asp:ListItem><asp:ListItem>Bark</asp:ListItem></asp:DropDownList>
       Hiding Boxes <asp:DropDownList ID="ddlBoxes" runat="server"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:DropDownList>
       Heat Source <asp:DropDownList ID="ddlHeatSource" runat="server"><asp:ListItem>Heat Lamp</asp:ListItem><asp:ListItem>Heat Mat</asp:ListItem><asp:ListItem>None</asp:ListItem></asp:DropDownList></p>
    <p>Shallow Water Container <asp:DropDownList ID="ddlWaterContainer" runat="server"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:DropDownList>
       Frequency Of Cleaning Tank <asp:TextBox ID="txtTankCleaning" runat="server" />
       Exposure Time <asp:TextBox ID="txtExposureTime" runat="server" /></p>
    <p>Food Intake <asp:DropDownList ID="ddlFoodIntake" runat="server"><asp:ListItem>Normal</asp:ListItem><asp:ListItem>Reduced</asp:ListItem><asp:ListItem>Absent</asp:ListItem></asp:DropDownList>
       Feeding Frequency <asp:TextBox ID="txtFeedFreq" runat="server" />
       Food Offered <asp:DropDownList ID="ddlFoodType" runat="server"><asp:ListItem>Insects</asp:ListItem><asp:ListItem>Vegetables</asp:ListItem><asp:ListItem>Rodents</asp:ListItem><asp:ListItem>Pellets</asp:ListItem></asp:DropDownList>
       Changes In Food <asp:DropDownList ID="ddlChangeInFood" runat="server"><asp:ListItem>No</asp:ListItem><asp:ListItem>Yes</asp:ListItem></asp:DropDownList></p>
    <p>Assesment <asp:TextBox ID="txtAssesment" runat="server" TextMode="MultiLine" /></p>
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
    <asp:HiddenField ID="HiddenField1" runat="server" />
    <ajaxToolkit:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="HiddenField1" PopupControlID="AppointmentPanel" />
    <div id="AppointmentPanel" runat="server">
        <h3>Previous Consultations</h3>
        <asp:Repeater ID="RepeaterPatientVisit" runat="server">
            <ItemTemplate>
                <p><%# Eval("VisitDates") %> <%# Eval("Complaint") %> <%# Eval("TentDiag") %> <%# Eval("Treatment") %> Follow Up <%# Eval("FollowUps") %>
                   <asp:Button ID="btnView" runat="server" Text="View" CommandArgument='<%# Eval("ReptileEntryID") %>' OnClick="View_Click" /></p>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Button ID="btnAppointmentPanelClose" runat="server" Text="Close" OnClick="btnAppointmentPanelClose_Click" />
    </div>
</asp:Content>
