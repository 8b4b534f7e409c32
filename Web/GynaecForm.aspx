<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/DoctorMasterPage.Master" Inherits="GynaecForm" Title="Gynaecology" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Gynaecology</h2>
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
    <p>Owner Name <asp:TextBox ID="txtOwnerName" runat="server" AutoPostBack="true" OnTextChanged="txtOwnerName_TextChanged" />
        <ajaxToolkit:AutoCompleteExtender ID="txtOwnerName_AutoCompleteExtender" runat="server" TargetControlID="txtOwnerName"
            ServicePath="~/AutoComplete.asmx" ServiceMethod="GetOwnerName" MinimumPrefixLength="1" />
       Patient Name <asp:TextBox ID="txtPatientName" runat="server" AutoPostBack="true" OnTextChanged="txtPatientName_TextChanged" />
        <ajaxToolkit:AutoCompleteExtender ID="txtPatientName_AutoCompleteExtender" runat="server" TargetControlID="txtPatientName"
            ServicePath="~/AutoComplete.asmx" ServiceMethod="GetPatientName" MinimumPrefixLength="1" /></p>
    <p>Gender <asp:DropDownList ID="ddlGender" runat="server"><asp:ListItem>Male</asp:ListItem><asp:ListItem>Female</asp:ListItem></asp:DropDownList>
       Animal Type <asp:DropDownList ID="ddlAnimalType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlAnimalType_SelectedIndexChanged"><asp:ListItem>Small</asp:ListItem><asp:ListItem>Large</asp:ListItem><asp:ListItem>Equine</asp:ListItem><asp:ListItem>Poultry/Dairy</asp:ListItem><asp:ListItem>Firm</asp:ListItem></asp:DropDownList>
       Species <asp:DropDownList ID="ddlSpeciesType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSpeciesType_SelectedIndexChanged" />
       Breed <asp:DropDownList ID="ddlBreed" runat="server" /></p>
    <p>Age <asp:TextBox ID="txtAge" runat="server" />
       Weight <asp:TextBox ID="txtWeight" runat="server" />
       Allergies <asp:TextBox ID="txtAllergies" runat="server" /></p>
    <p>Primary Complaint <asp:TextBox ID="txtComplaint" runat="server" TextMode="MultiLine" /></p>
    <div id="Small" runat="server">
        <p>Last Heat <asp:TextBox ID="txtLastHeat" runat="server" />
           Heat Cycle Interval <asp:TextBox ID="txtHeatCycleInterval" runat="server" /></p>
        <p>Mating History <asp:TextBox ID="txtMatingHist" runat="server" TextMode="MultiLine" /></p>
        <p>Apetite <asp:DropDownList ID="ddlApetite" runat="server"><asp:ListItem>Normal</asp:ListItem><asp:ListItem>Reduced</asp:ListItem><asp:ListItem>Increased</asp:ListItem><asp:ListItem>Absent</asp:ListItem></asp:DropDownList>
           Other Pregnancy Symptoms <asp:TextBox ID="txtOtherMating" runat="server" /></p>
        <p>Previous Pregnancy Count <asp:DropDownList ID="ddlPregPrevCount" runat="server"><asp:ListItem>0</asp:ListItem><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>More Than 3</asp:ListItem></asp:DropDownList>
           Previous Pregnancy History <asp:DropDownList ID="ddlPrevPreg" runat="server"><asp:ListItem>None</asp:ListItem><asp:ListItem>Normal</asp:ListItem><asp:ListItem>Abnormal</asp:ListItem></asp:DropDownList>
           Duration Since Last Parturition <asp:TextBox ID="txtPartDuration" runat="server" /></p>
        <p>Other Symptoms <asp:CheckBoxList ID="ddlOtherSympotms" runat="server"><asp:ListItem>Vaginal Discharge</asp:ListItem><asp:ListItem>Swelling Of Vulva</asp:ListItem><asp:ListItem>Restlessness</asp:ListItem><asp:ListItem>Mammary Swelling</asp:ListItem></asp:CheckBoxList></p>
    </div>
    <div id="Large" runat="server">
        <p>Current Status <asp:DropDownList ID="ddlCurStatus" runat="server"><asp:ListItem>Non Pregnant</asp:ListItem><asp:ListItem>Pregnant</asp:ListItem><asp:ListItem>Lactating</asp:ListItem><asp:ListItem>Dry</asp:ListItem></asp:DropDownList>
           Heat Cycle <asp:DropDownList ID="ddlHeatCycleStatus" runat="server"><asp:ListItem>Regular</asp:ListItem><asp:ListItem>Irregular</asp:ListItem><asp:ListItem>Anestrus</asp:ListItem></asp:DropDownList></p>
        <p>Heat Details / Other <asp:TextBox ID="txtOtherDetails" runat="server" TextMode="MultiLine" /></p>
        <p>Milk Yield <asp:TextBox ID="txtMilkYeild" runat="server" />
           Stage Of Pregnancy <asp:TextBox ID="txtStage" runat="server" />
           No Of Pregnancy <asp:TextBox ID="txtNoPreg" runat="server" /></p>
        <p>Last Calving <asp:DropDownList ID="ddlLastCalving" runat="server"><asp:ListItem>Normal</asp:ListItem><asp:ListItem>Dystocia</asp:ListItem><asp:ListItem>Abortion</asp:ListItem></asp:DropDownList>
           AI History <asp:TextBox ID="txtHistAI" runat="server" />
           Calving Details <asp:TextBox ID="txtCalvingDetails" runat="server" /></p>
    </div>
    <p>Miscellaneous <asp:TextBox ID="txtMisc" runat="server" TextMode="MultiLine" /></p>
    <p>Assesment <asp:TextBox ID="txtAssesment" runat="server" TextMode="MultiLine" /></p>
    <p>Tentative Diagnosis <asp:TextBox ID="txtTentativeDiag" runat="server" TextMode="MultiLine" /></p>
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
                <p><%# Eval("VisitDate", "{0:yyyy-MM-dd}") %> <%# Eval("PrimComplaint") %> <%# Eval("TentativeDiag") %> <%# Eval("Treatment") %> Follow Up <%# Eval("FollowUps") %>
                   <asp:Button ID="btnView" runat="server" Text="View" CommandArgument='<%# Eval("GynacID") %>' OnClick="View_Click" /></p>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Button ID="btnClose" runat="server" Text="Close" OnClick="btnClose_Click" />
    </div>
</asp:Content>
