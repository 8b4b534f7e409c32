<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/DoctorMasterPage.Master" Inherits="SmallRuminant" Title="Small Ruminant" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Small Ruminant</h2>
    <asp:Label ID="lblID" runat="server" Visible="false" />
    <asp:Label ID="lblUserID" runat="server" Visible="false" />
    <asp:Label ID="lblVisitID" runat="server" Visible="false" />
    <asp:Label ID="lblDocID" runat="server" Visible="false" />
    <asp:Label ID="lblPatientID" runat="server" Visible="false" />
    <asp:Label ID="lblOwnerID" runat="server" Visible="false" />
    <asp:Label ID="lblDepartment" runat="server" Visible="false" />
    <asp:Label ID="lblDepartmentID" runat="server" Visible="false" />
    <asp:Label ID="lblVisitedDepart" runat="server" Visible="false" />
    <asp:Label ID="lblVisitStatus" runat="server" Visible="false" />
    <p>Visit Date <asp:TextBox ID="txtVisitDate" runat="server" /></p>
    <p>Owner Name <asp:TextBox ID="txtOwnerName" runat="server" AutoPostBack="true" OnTextChanged="txtOwnerName_TextChanged" /></p>
    <p>Patient Name <asp:TextBox ID="txtPatientName" runat="server" AutoPostBack="true" OnTextChanged="txtPatientName_TextChanged" /></p>
    <p>Gender <asp:DropDownList ID="ddlGender" runat="server">
        <asp:ListItem>Male</asp:ListItem><asp:ListItem>Female</asp:ListItem>
    </asp:DropDownList></p>
    <p>Species <asp:DropDownList ID="ddlSpeciesType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSpeciesType_SelectedIndexChanged" />
       Breed <asp:DropDownList ID="ddlBreed" runat="server" /></p>
    <p>Age <asp:TextBox ID="txtAge" runat="server" /> Weight <asp:TextBox ID="txtWeight" runat="server" /> Allergies <asp:TextBox ID="txtAllergies" runat="server" /></p>
    <p>Animal Type <asp:DropDownList ID="ddlAnimalType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlAnimalType_SelectedIndexChanged">
        <asp:ListItem>Large</asp:ListItem><asp:ListItem>Small</asp:ListItem><asp:ListItem>Equine</asp:ListItem>
    </asp:DropDownList></p>
    <p>Complaint <asp:TextBox ID="txtComplaint" runat="server" TextMode="MultiLine" /></p>
    <p>Days Passed Since First Sign <asp:TextBox ID="txtDaysPassedSinceFirstSign" runat="server" /></p>
    <p>Primary Symptoms <asp:TextBox ID="txtPrimarySymptoms" runat="server" TextMode="MultiLine" /></p>
    <p>Primary Treatment <asp:TextBox ID="txtPrimaryTreatment" runat="server" TextMode="MultiLine" /></p>
    <p>Previous Treatment <asp:TextBox ID="txtPreviousTreatment" runat="server" TextMode="MultiLine" /></p>
    <p>Duration <asp:TextBox ID="txtDuration" runat="server" /></p>
    <p>Utility Of Animal <asp:TextBox ID="txtUtilityOfAnimal" runat="server" /></p>
    <p>Scale Of Practice <asp:TextBox ID="txtScaleOfPractice" runat="server" /></p>
    <p>Managed By <asp:TextBox ID="txtManagedBy" runat="server" /></p>
    <p>Access To Vet Service <asp:TextBox ID="txtAccessToVetService" runat="server" /></p>
    <p>No Of Small Ruminants <asp:TextBox ID="txtNoOfSmallRuminants" runat="server" /></p>
    <p>Affected Animals <asp:TextBox ID="txtAffectedAnimals" runat="server" /></p>
    <p>Infrastructure <asp:TextBox ID="txtInfrastructure" runat="server" /></p>
    <p>Zone <asp:TextBox ID="txtZone" runat="server" /></p>
    <p>Stage Of Lactation / Pregnancy <asp:TextBox ID="txtStageOfLactPreg" runat="server" /></p>
    <p>Food Intake <asp:TextBox ID="txtFoodOtherSign" runat="server" /></p>
    <p>Feeding Pattern <asp:TextBox ID="txtFeedingPattern" runat="server" TextMode="MultiLine" /></p>
    <p>Supplements Given <asp:TextBox ID="txtSupplementsGiven" runat="server" /></p>
    <p>Symptoms Associated With Feeding Pattern <asp:TextBox ID="txtSymptomsAssociatedWithFeedingPattern" runat="server" /></p>
    <p>Feeding Symptoms <asp:TextBox ID="txtFeedingSymptoms" runat="server" /></p>
    <p>Water Intake <asp:DropDownList ID="ddlWaterIntake" runat="server">
        <asp:ListItem>Normal</asp:ListItem><asp:ListItem>Reduced</asp:ListItem><asp:ListItem>Absent</asp:ListItem>
    </asp:DropDownList></p>
    <p>Rumination <asp:DropDownList ID="ddlRumination" runat="server">
        <asp:ListItem>Normal</asp:ListItem><asp:ListItem>Reduced</asp:ListItem><asp:ListItem>Absent</asp:ListItem>
    </asp:DropDownList></p>
    <p>Defecation <asp:DropDownList ID="ddlDefecation" runat="server">
        <asp:ListItem>Normal</asp:ListItem><asp:ListItem>Abnormal</asp:ListItem>
    </asp:DropDownList></p>
    <p>Defecation Details <asp:TextBox ID="txtDefecation" runat="server" TextMode="MultiLine" /></p>
    <p>Odour <asp:TextBox ID="txtOdour" runat="server" /></p>
    <p>Urination <asp:DropDownList ID="ddlUrination" runat="server">
        <asp:ListItem>Normal</asp:ListItem><asp:ListItem>Abnormal</asp:ListItem>
    </asp:DropDownList></p>
    <p>Urination Details <asp:TextBox ID="txtUrinationDetails" runat="server" TextMode="MultiLine" /></p>
    <p>Vaccination <asp:DropDownList ID="ddlVaccination" runat="server">
        <asp:ListItem>Done</asp:ListItem><asp:ListItem>Not Done</asp:ListItem>
    </asp:DropDownList></p>
    <p>Deworming <asp:DropDownList ID="ddlDeworming" runat="server">
        <asp:ListItem>Done</asp:ListItem><asp:ListItem>Not Done</asp:ListItem>
    </asp:DropDownList></p>
    <p>Vaccine Taken <asp:TextBox ID="txtVaccineTaken" runat="server" /></p>
    <p>Skin Problems <asp:TextBox ID="txtSkinProblems" runat="server" /></p>
    <p>Skin Condition <asp:TextBox ID="txtSkingCondition" runat="server" /></p>
    <p>Hair Fall Patterns <asp:TextBox ID="txtHairFallPatterns" runat="server" /></p>
    <p>Combing Pattern <asp:TextBox ID="txtCombingPattern" runat="server" /></p>
    <p>Shearing <asp:TextBox ID="txtShearing" runat="server" /></p>
    <p>Present Climatic Condition <asp:TextBox ID="txtPresentClimiaticCondition" runat="server" /></p>
    <p>Gynaecological Problems <asp:TextBox ID="txtGynaecologicalProblems" runat="server" /></p>
    <p>Dystocia <asp:TextBox ID="txtDystocia" runat="server" /></p>
    <p>Repeat Breeding Syndrome <asp:TextBox ID="txtRepeatBreedingSyndrome" runat="server" /></p>
    <p>Low Sperm Count <asp:TextBox ID="txtLowSpermCount" runat="server" /></p>
    <p>Problems Related To Uterus <asp:TextBox ID="txtProblemsRelatedToUterus" runat="server" /></p>
    <p>Wound <asp:TextBox ID="txtWound" runat="server" /></p>
    <p>Wound Position <asp:TextBox ID="txtWoundPosition" runat="server" /></p>
    <p>Type Of Wound <asp:TextBox ID="txtTypeOfWound" runat="server" /></p>
    <p>Description <asp:TextBox ID="txtDiscription" runat="server" TextMode="MultiLine" /></p>
    <p>Primary First Aid Done <asp:TextBox ID="txtPrimaryFirstAidDone" runat="server" /></p>
    <p>Can Animal Lick That Area <asp:TextBox ID="txtCanAnimalLickThatArea" runat="server" /></p>
    <p>Treatment By Medicine <asp:TextBox ID="txtTreatmentByMedicine" runat="server" /></p>
    <p>Change In Behaviour After Wound <asp:TextBox ID="txtChangeInBehaviourAfterWound" runat="server" /></p>
    <p>Accessible To Flies <asp:TextBox ID="txtAccessibleToFlies" runat="server" /></p>
    <p>Other Symptoms <asp:TextBox ID="txtOtherSymp" runat="server" TextMode="MultiLine" /></p>
    <p>Physical Examination <asp:Button ID="btnShow" runat="server" Text="Examine" OnClick="btnShow_Click" /></p>
    <div id="PhyExamination" runat="server" visible="false">
        <asp:Repeater ID="RepeaterPhyExam" runat="server" OnItemDataBound="RepeaterPhyExam_ItemDataBound">
            <ItemTemplate>
                <p><asp:Label ID="lblPhyExamination" runat="server" Text='<%# Eval("PhyExamination") %>' /> <asp:Label ID="lblDetails" runat="server" Text='<%# Eval("Details") %>' Visible="false" />
                    <asp:DropDownList ID="ddlDetails" runat="server" /></p>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Button ID="btnClose" runat="server" Text="Done" OnClick="btnClose_Click" />
    </div>
    <p>Physical Examination <asp:TextBox ID="txtPhyExamination" runat="server" TextMode="MultiLine" /></p>
    <p>Body Part Details <asp:TextBox ID="txtBodyPartDetails" runat="server" TextMode="MultiLine" /></p>
    <p>Lab Examination <asp:CheckBoxList ID="chkLabExam" runat="server" /></p>
    <p>Assessment <asp:TextBox ID="txtAssesment" runat="server" TextMode="MultiLine" /></p>
    <p>Tentative Diagnosis <asp:TextBox ID="txtTentativeDiag" runat="server" TextMode="MultiLine" /></p>
    <p>Miscellaneous <asp:TextBox ID="txtMisc" runat="server" TextMode="MultiLine" /></p>
    <p>Treatment <asp:TextBox ID="txtTreatment" runat="server" TextMode="MultiLine" /></p>
    <p>Advice <asp:TextBox ID="txtAdvice" runat="server" TextMode="MultiLine" /></p>
    <p>Follow Up Date <asp:TextBox ID="txtFollowUpDate" runat="server" /></p>
    <p>Total Bill <asp:TextBox ID="txtTotalBill" runat="server" /> Charges <asp:TextBox ID="txtCharges" runat="server" /></p>
    <asp:GridView ID="GridPatientImages" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="SrNo" HeaderText="Sr No" />
            <asp:BoundField DataField="ImageName" HeaderText="Image" />
            <asp:TemplateField HeaderText="Open"><ItemTemplate><asp:LinkButton ID="lnkPath" runat="server" Text="Open" CommandArgument='<%# Eval("ImgPath") %>' OnClick="lnkPath_Click" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <p>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
        <asp:Button ID="btnPrint" runat="server" Text="Print" OnClick="btnPrint_Click" />
    </p>
    <asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" />
</asp:Content>
