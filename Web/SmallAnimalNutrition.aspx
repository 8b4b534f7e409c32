<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/DoctorMasterPage.Master" Inherits="SmallAnimalNutrition" Title="Small Animal Nutrition" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:UpdatePanel ID="PagePanel" runat="server" RenderMode="Inline">
        <ContentTemplate>
            <h2>Small Animal Nutrition</h2>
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
            <p>Owner Name <asp:TextBox ID="txtOwnerName" runat="server" /></p>
            <p>Patient Name <asp:TextBox ID="txtPatientName" runat="server" /></p>
            <p>Gender <asp:DropDownList ID="ddlGender" runat="server">
                <asp:ListItem>Male</asp:ListItem><asp:ListItem>Female</asp:ListItem>
            </asp:DropDownList></p>
            <p>Species <asp:DropDownList ID="ddlSpeciesType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSpeciesType_SelectedIndexChanged" />
               Breed <asp:DropDownList ID="ddlBreed" runat="server" /></p>
            <p>Age <asp:TextBox ID="txtAge" runat="server" /> Weight <asp:TextBox ID="txtWeight" runat="server" /></p>
            <p>Complaint <asp:TextBox ID="txtComplaint" runat="server" TextMode="MultiLine" /></p>
            <p>Type <asp:TextBox ID="txtType" runat="server" /></p>
            <p>Vaccination Status <asp:TextBox ID="txtVaccinationStatus" runat="server" /></p>
            <p>Pet Fitness <asp:TextBox ID="txtPetFitness" runat="server" /></p>
            <p>Pet Activity <asp:TextBox ID="txtPetActivity" runat="server" /></p>
            <p>Feed Intake <asp:TextBox ID="txtFeedIntake" runat="server" /></p>
            <p>Meal Frequency <asp:TextBox ID="txtMealFreq" runat="server" /></p>
            <p>Water Intake <asp:TextBox ID="txtWaterIntake" runat="server" /></p>
            <p>Water Frequency <asp:TextBox ID="txtWaterFreq" runat="server" /></p>
            <p>Current Diet Plan <asp:TextBox ID="txtCurrentDietPlan" runat="server" TextMode="MultiLine" /></p>
            <p>Specific Food Preference <asp:TextBox ID="txtSpecificFoodPref" runat="server" /></p>
            <p>Any Disease Condition <asp:TextBox ID="txtAnyDiseaseCondition" runat="server" /></p>
            <p>History Of Disease Condition <asp:TextBox ID="txtHistoryOfDiseaseCondition" runat="server" TextMode="MultiLine" /></p>
            <p>Assessment <asp:TextBox ID="txtAssesment" runat="server" TextMode="MultiLine" /></p>
            <p>Tentative Diagnosis <asp:TextBox ID="txtTentDiagnosis" runat="server" TextMode="MultiLine" /></p>
            <p>Miscellaneous <asp:TextBox ID="txtMisc" runat="server" TextMode="MultiLine" /></p>
            <p>Treatment <asp:TextBox ID="txtTreatment" runat="server" TextMode="MultiLine" /></p>
            <p>Advice <asp:TextBox ID="txtAdvice" runat="server" TextMode="MultiLine" /></p>
            <p>Follow Up Date <asp:TextBox ID="txtFollowUpDate" runat="server" /></p>
            <p>Total Bill <asp:TextBox ID="txtTotalBill" runat="server" /> Charges <asp:TextBox ID="txtCharges" runat="server" /></p>
            <p>
                <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
                <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
                <asp:Button ID="btnShow" runat="server" Text="Show" />
                <asp:Button ID="btnPrint" runat="server" Text="Print" OnClick="btnPrint_Click" />
            </p>
            <asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
