<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/DoctorMasterPage.Master" Inherits="ExoticBirds" Title="Exotic Birds" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Exotic Birds</h2>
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
        <ajaxToolkit:AutoCompleteExtender ID="txtOwnerName_AutoCompleteExtender" runat="server" TargetControlID="txtOwnerName"
            ServicePath="~/AutoComplete.asmx" ServiceMethod="GetOwnerName" MinimumPrefixLength="1" />
       Patient Name <asp:TextBox ID="txtPatientName" runat="server" />
        <ajaxToolkit:AutoCompleteExtender ID="txtPatientName_AutoCompleteExtender" runat="server" TargetControlID="txtPatientName"
            ServicePath="~/AutoComplete.asmx" ServiceMethod="GetPatientName" MinimumPrefixLength="1" /></p>
    <p>Gender <asp:DropDownList ID="ddlGender" runat="server"><asp:ListItem>Male</asp:ListItem><asp:ListItem>Female</asp:ListItem></asp:DropDownList>
       Species Type <asp:TextBox ID="txtSpeciesType" runat="server" />
       Age <asp:TextBox ID="txtAge" runat="server" />
       Weight <asp:TextBox ID="txtWeight" runat="server" />
       Allergies <asp:TextBox ID="txtAllergies" runat="server" /></p>
    <p>Complaint <asp:TextBox ID="txtComplaint" runat="server" TextMode="MultiLine" /></p>
    <p>Past Treatment <asp:TextBox ID="txtPastTreatment" runat="server" TextMode="MultiLine" /></p>
    <p>Primary Signs Observed <asp:TextBox ID="txtPrimSigns" runat="server" TextMode="MultiLine" /></p>
    <p>Species <asp:DropDownList ID="ddlSpecies" runat="server"><asp:ListItem>Parrot</asp:ListItem><asp:ListItem>Cockatiel</asp:ListItem><asp:ListItem>Budgerigar</asp:ListItem><asp:ListItem>Lovebird</asp:ListItem><asp:ListItem>Other</asp:ListItem></asp:DropDownList>
       Reproductive History <asp:TextBox ID="txtReproductiveHist" runat="server" /></p>
    <p>Source <asp:DropDownList ID="ddlSource" runat="server"><asp:ListItem>Breeder</asp:ListItem><asp:ListItem>Pet Shop</asp:ListItem><asp:ListItem>Rescue</asp:ListItem><asp:ListItem>Other</asp:ListItem></asp:DropDownList>
       Length Of Ownership <asp:TextBox ID="txtLengthOfOwner" runat="server" />
       When Purchased <asp:TextBox ID="txtWhenPurchased" runat="server" /></p>
    <p>Previous History <asp:TextBox ID="txtPrevHistory" runat="server" TextMode="MultiLine" /></p>
    <p>Environment <asp:DropDownList ID="ddlEnvironment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEnvironment_SelectedIndexChanged"><asp:ListItem Value="1">Cage</asp:ListItem><asp:ListItem Value="2">Aviary</asp:ListItem><asp:ListItem Value="3">Free Flight</asp:ListItem></asp:DropDownList></p>
    <p>Environment Details <asp:TextBox ID="txtEnvironmentDetails" runat="server" TextMode="MultiLine" /></p>
    <p>Exposed To Light <asp:TextBox ID="txtExposedToLight" runat="server" />
       Cleaning Frequency <asp:TextBox ID="txtCleaningFreq" runat="server" />
       Interaction <asp:TextBox ID="txtInteraction" runat="server" /></p>
    <p>Toxins Exposure <asp:TextBox ID="txtToxinsExposure" runat="server" />
       Contact With Other Birds <asp:TextBox ID="txtContactWithOtherBird" runat="server" /></p>
    <p>Feeding <asp:TextBox ID="txtFeeding" runat="server" />
       Water Source <asp:TextBox ID="txtWaterSource" runat="server" />
       Food Preparation And Store Method <asp:TextBox ID="txtPrepnStoreMethod" runat="server" /></p>
    <p>Behaviour Changes <asp:TextBox ID="txtBehaviourChanges" runat="server" /></p>
    <p>Discharge <asp:DropDownList ID="ddlDischarge" runat="server"><asp:ListItem>No</asp:ListItem><asp:ListItem>Yes</asp:ListItem></asp:DropDownList>
       Dyspnea <asp:DropDownList ID="ddlDyspned" runat="server"><asp:ListItem>No</asp:ListItem><asp:ListItem>Yes</asp:ListItem></asp:DropDownList></p>
    <p>Dropping <asp:TextBox ID="txtDroppinh" runat="server" />
       Trauma <asp:TextBox ID="txtTrauma" runat="server" /></p>
    <p>Assesment <asp:TextBox ID="txtAssesment" runat="server" TextMode="MultiLine" /></p>
    <p>Tentative Diagnosis <asp:TextBox ID="txtTentDiag" runat="server" TextMode="MultiLine" /></p>
    <p>Treatment <asp:TextBox ID="txtTreatment" runat="server" TextMode="MultiLine" /></p>
    <p>Advice <asp:TextBox ID="txtAdvice" runat="server" TextMode="MultiLine" /></p>
    <p>Follow Up Date <asp:TextBox ID="txtFollowUpDate" runat="server" /></p>
    <p>Total Bill <asp:TextBox ID="txtTotalBill" runat="server" />
       Charges <asp:TextBox ID="txtCharges" runat="server" /></p>
    <asp:GridView ID="GridPatientImages" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="ImageName" HeaderText="Image" />
            <asp:ImageField DataImageUrlField="ImgPath" />
        </Columns>
    </asp:GridView>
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
                   <asp:Button ID="btnView" runat="server" Text="View" CommandArgument='<%# Eval("BirdEntryID") %>' OnClick="View_Click" /></p>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Button ID="btnAppointmentPanelClose" runat="server" Text="Close" OnClick="btnAppointmentPanelClose_Click" />
    </div>
</asp:Content>
