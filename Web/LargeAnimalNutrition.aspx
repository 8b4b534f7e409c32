<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/DoctorMasterPage.Master" Inherits="LargeAnimalNutrition" Title="Large Animal Nutrition" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Large Animal Nutrition</h2>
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
    <p>Complaint <asp:TextBox ID="txtComplaint" runat="server" TextMode="MultiLine" /></p>
    <p>No Of Animals <asp:TextBox ID="txtNoOfAnimals" runat="server" /></p>
    <p>Breed <asp:TextBox ID="txtBreed" runat="server" /></p>
    <p>No Of Pregnant / Lactating <asp:TextBox ID="txtNoOfPregLact" runat="server" /></p>
    <p>Stage Of Pregnancy / Lactation <asp:TextBox ID="txtStageOfPregLact" runat="server" /></p>
    <p>Milk Yield <asp:TextBox ID="txtMilkYeild" runat="server" TextMode="MultiLine" /></p>
    <p>Milk Fat / SNF <asp:TextBox ID="txtMilkFatSNF" runat="server" /></p>
    <p>Period After Last Calving <asp:TextBox ID="txtPeriodAfterLastCalving" runat="server" /></p>
    <p>Period Between Delivery And Heat <asp:TextBox ID="txtPeriodBetweenDelHeat" runat="server" /></p>
    <p>Supplements Given Before Calving <asp:TextBox ID="txtSupplimentsGivenBeforeCalving" runat="server" /></p>
    <p>Supplements Given After Calving <asp:TextBox ID="txtSupplimentsGivenAfterCalving" runat="server" /></p>
    <p>Deworming After Calving <asp:TextBox ID="txtDewormingAfterCalving" runat="server" /></p>
    <p>Feeding Times <asp:TextBox ID="txtFeedingTimes" runat="server" /></p>
    <p>Feed For One Animal <asp:TextBox ID="txtFeedForOneAnimal" runat="server" /></p>
    <p>Feed For Pregnant / Lactating <asp:TextBox ID="txtFeedForPregLact" runat="server" /></p>
    <p>Feed For Dried Animal <asp:TextBox ID="txtFeedForDriedAnimal" runat="server" /></p>
    <p>Feed <asp:TextBox ID="txtFeed" runat="server" TextMode="MultiLine" /></p>
    <p>Concentrates <asp:TextBox ID="txtConcentrates" runat="server" TextMode="MultiLine" /></p>
    <asp:CheckBoxList ID="chkConcentrateName" runat="server">
        <asp:ListItem>Cotton Seed Cake</asp:ListItem><asp:ListItem>Groundnut Cake</asp:ListItem><asp:ListItem>Maize</asp:ListItem><asp:ListItem>Wheat Bran</asp:ListItem>
    </asp:CheckBoxList>
    <p>Sugar Cane <asp:TextBox ID="txtSuggarCane" runat="server" /></p>
    <p>Silage <asp:TextBox ID="txtSilage" runat="server" /></p>
    <p>Mineral Mix Given Along Concentrates <asp:DropDownList ID="ddlGivenAlongConcentrates" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlGivenAlongConcentrates_SelectedIndexChanged">
        <asp:ListItem Value="0">No</asp:ListItem><asp:ListItem Value="1">Yes</asp:ListItem>
    </asp:DropDownList></p>
    <div id="MineralMix" runat="server" visible="false">
        <p>Mineral Mix Name <asp:TextBox ID="txtMineralMixName" runat="server" /></p>
        <p>No Of Times Mineral Mix <asp:TextBox ID="txtNoOfTimesMineralMix" runat="server" /></p>
    </div>
    <p>Feed Miscellaneous <asp:TextBox ID="txtFeedMis" runat="server" /></p>
    <p>Schedule Of Feeding During Dry <asp:TextBox ID="txtScheduleOfFeedingDuringDry" runat="server" /></p>
    <p>Schedule Of Start Of Concentrates After Dry <asp:TextBox ID="txtScheduleOfStartOfConcAfterDry" runat="server" /></p>
    <p>Skin Appearance <asp:DropDownList ID="ddlSkingApperance" runat="server">
        <asp:ListItem>Normal</asp:ListItem><asp:ListItem>Rough</asp:ListItem><asp:ListItem>Dull</asp:ListItem>
    </asp:DropDownList></p>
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
        <asp:Button ID="btnShow" runat="server" Text="Previous Visits" OnClick="btnShow_Click" />
        <asp:Button ID="btnPrint" runat="server" Text="Print" OnClick="btnPrint_Click" />
    </p>
    <asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" />
    <ajaxToolkit:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="btnShow" PopupControlID="AppointmentPanel" />
    <asp:Panel ID="AppointmentPanel" runat="server">
        <table>
            <tr><th>Visit Date</th><th>Complaint</th><th>Follow Up</th><th></th></tr>
            <asp:Repeater ID="RepeaterPatientVisit" runat="server">
                <ItemTemplate>
                    <tr><td><%# Eval("VisitDates") %></td><td><%# Eval("Complaint") %></td><td><%# Eval("FollowUps") %></td>
                        <td><asp:Button ID="View" runat="server" Text="View" CommandArgument='<%# Eval("NutritionID") %>' OnClick="View_Click" /></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <asp:Button ID="btnAppointmentPanelClose" runat="server" Text="Close" OnClick="btnAppointmentPanelClose_Click" />
    </asp:Panel>
</asp:Content>
