<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/DoctorMasterPage.Master" Inherits="MedicineForm" Title="Medicine" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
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
    <p><asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" /></p>
    <p>Visit date <asp:TextBox ID="txtVisitDate" runat="server" />
        Owner <asp:TextBox ID="txtOwnerName" runat="server" AutoPostBack="true" OnTextChanged="txtOwnerName_TextChanged" />
            <ajaxToolkit:AutoCompleteExtender ID="txtOwnerName_AutoCompleteExtender" runat="server" TargetControlID="txtOwnerName"
                ServicePath="~/AutoComplete.asmx" ServiceMethod="GetOwnerName" MinimumPrefixLength="1" />
        Patient <asp:TextBox ID="txtPatientName" runat="server" AutoPostBack="true" OnTextChanged="txtPatientName_TextChanged" />
            <ajaxToolkit:AutoCompleteExtender ID="txtPatientName_AutoCompleteExtender" runat="server" TargetControlID="txtPatientName"
                ServicePath="~/AutoComplete.asmx" ServiceMethod="GetPatientName" MinimumPrefixLength="1" /></p>
    <p>Gender <asp:DropDownList ID="ddlGender" runat="server"><asp:ListItem>Male</asp:ListItem><asp:ListItem>Female</asp:ListItem></asp:DropDownList>
        Animal type <asp:DropDownList ID="ddlAnimalType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlAnimalType_SelectedIndexChanged"><asp:ListItem>Large</asp:ListItem><asp:ListItem>Small</asp:ListItem><asp:ListItem>Equine</asp:ListItem></asp:DropDownList>
        Species <asp:DropDownList ID="ddlSpeciesType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSpeciesType_SelectedIndexChanged" />
        Breed <asp:DropDownList ID="ddlBreed" runat="server" /></p>
    <p>Age <asp:TextBox ID="txtAge" runat="server" /> Weight <asp:TextBox ID="txtWeight" runat="server" /> Allergies <asp:TextBox ID="txtAllergies" runat="server" /></p>
    <p>Total bill <asp:TextBox ID="txtTotalBill" runat="server" /> Charges <asp:TextBox ID="txtCharges" runat="server" /></p>
    <p>Complaint <asp:TextBox ID="txtComplaint" runat="server" TextMode="MultiLine" /></p>
    <p>Past treatment <asp:TextBox ID="txtPastTreatment" runat="server" TextMode="MultiLine" /></p>
    <div id="Large" runat="server">
        <p>Stage of lactation / pregnancy <asp:TextBox ID="txtStage" runat="server" /> Milk yield <asp:TextBox ID="txtMilkYeild" runat="server" /> No. of pregnancies <asp:TextBox ID="txtNoPreg" runat="server" /></p>
        <p>Last time similar symptoms <asp:TextBox ID="txtLastTimeSimilarSymptoms" runat="server" /> Change in diet <asp:TextBox ID="txtChangeInDiet" runat="server" /></p>
    </div>
    <div id="Equine" runat="server" visible="false"></div>
    <p>Food intake <asp:TextBox ID="txtFoodOtherSign" runat="server" />
        Water intake <asp:DropDownList ID="ddlWaterIntake" runat="server"><asp:ListItem>Normal</asp:ListItem><asp:ListItem>Increased</asp:ListItem><asp:ListItem>Decreased</asp:ListItem><asp:ListItem>Nil</asp:ListItem></asp:DropDownList>
        Rumination <asp:DropDownList ID="ddlRumination" runat="server"><asp:ListItem>Normal</asp:ListItem><asp:ListItem>Reduced</asp:ListItem><asp:ListItem>Absent</asp:ListItem></asp:DropDownList></p>
    <p>Feeding pattern <asp:TextBox ID="txtFeedingPattern" runat="server" TextMode="MultiLine" /></p>
    <p>Defecation <asp:DropDownList ID="ddlDefecation" runat="server"><asp:ListItem>Normal</asp:ListItem><asp:ListItem>Diarrhoea</asp:ListItem><asp:ListItem>Constipation</asp:ListItem><asp:ListItem>Absent</asp:ListItem></asp:DropDownList>
        <asp:TextBox ID="txtDefecation" runat="server" TextMode="MultiLine" /></p>
    <p>Urination <asp:DropDownList ID="ddlUrination" runat="server"><asp:ListItem>Normal</asp:ListItem><asp:ListItem>Increased</asp:ListItem><asp:ListItem>Decreased</asp:ListItem><asp:ListItem>Absent</asp:ListItem></asp:DropDownList>
        <asp:TextBox ID="txtUrinationDetails" runat="server" TextMode="MultiLine" /></p>
    <p>Vaccination <asp:DropDownList ID="ddlVaccination" runat="server"><asp:ListItem>Done</asp:ListItem><asp:ListItem>Not Done</asp:ListItem><asp:ListItem>Unknown</asp:ListItem></asp:DropDownList>
        Deworming <asp:DropDownList ID="ddlDeworming" runat="server"><asp:ListItem>Done</asp:ListItem><asp:ListItem>Not Done</asp:ListItem><asp:ListItem>Unknown</asp:ListItem></asp:DropDownList></p>
    <p>Physical examination <asp:Button ID="btnShow" runat="server" Text="Examine" OnClick="btnShow_Click" />
        <asp:TextBox ID="txtPhyExamination" runat="server" TextMode="MultiLine" /></p>
    <div id="PhyExamination" runat="server" visible="false">
        <asp:Repeater ID="RepeaterPhyExam" runat="server" OnItemDataBound="RepeaterPhyExam_ItemDataBound">
            <ItemTemplate><p><asp:Label ID="lblPhyExamination" runat="server" Text='<%# Eval("PhyExamination") %>' />
                <asp:Label ID="lblDetails" runat="server" Visible="false" Text='<%# Eval("Details") %>' />
                <asp:DropDownList ID="ddlDetails" runat="server" /></p></ItemTemplate>
        </asp:Repeater>
        <asp:Button ID="btnClose" runat="server" Text="Done" OnClick="btnClose_Click" />
    </div>
    <p>Body parts <asp:TextBox ID="txtBodyPartDetails" runat="server" TextMode="MultiLine" /></p>
    <p>Lab exams <asp:CheckBoxList ID="chkLabExam" runat="server" /></p>
    <p>Other symptoms <asp:TextBox ID="txtOtherSymp" runat="server" TextMode="MultiLine" /></p>
    <p>Assessment <asp:TextBox ID="txtAssesment" runat="server" TextMode="MultiLine" /></p>
    <p>Tentative diagnosis <asp:TextBox ID="txtTentativeDiag" runat="server" TextMode="MultiLine" /></p>
    <p>Treatment <asp:TextBox ID="txtTreatment" runat="server" TextMode="MultiLine" /></p>
    <p>Advice <asp:TextBox ID="txtAdvice" runat="server" TextMode="MultiLine" /></p>
    <p>Miscellaneous <asp:TextBox ID="txtMisc" runat="server" TextMode="MultiLine" /></p>
    <p>Follow-up date <asp:TextBox ID="txtFollowUpDate" runat="server" /></p>
    <asp:GridView ID="GridPatientImages" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="SrNo" HeaderText="Sr. No." />
            <asp:TemplateField HeaderText="Image"><ItemTemplate><asp:LinkButton ID="lnkPath" runat="server" Text='<%# Eval("ImageName") %>' CommandArgument='<%# Eval("ImgPath") %>' OnClick="lnkPath_Click" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
    <asp:Button ID="btnPrint" runat="server" Text="Print" OnClick="btnPrint_Click" />
    <asp:Button ID="btnAppointment" runat="server" Text="Previous consultations" OnClick="btnAppointment_Click" />
    <ajaxToolkit:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="btnAppointment" PopupControlID="AppointmentPanel" />
    <div id="AppointmentPanel" runat="server">
        <asp:Repeater ID="RepeaterPatientVisit" runat="server">
            <HeaderTemplate><table><tr><th>Visit date</th><th>Complaint</th><th>Diagnosis</th><th>Treatment</th><th>Follow-up</th><th></th></tr></HeaderTemplate>
            <ItemTemplate><tr><td><%# Eval("VisitDates") %></td><td><%# Eval("Complaint") %></td><td><%# Eval("TentativeDiag") %></td><td><%# Eval("Treatment") %></td><td><%# Eval("FollowUps") %></td>
                <td><asp:Button ID="View" runat="server" Text="View" CommandArgument='<%# Eval("MedicineEntryID") %>' OnClick="View_Click" /></td></tr></ItemTemplate>
            <FooterTemplate></table></FooterTemplate>
        </asp:Repeater>
        <asp:Button ID="btnAppointmentPanelClose" runat="server" Text="Close" OnClick="btnAppointmentPanelClose_Click" />
    </div>
</asp:Content>
