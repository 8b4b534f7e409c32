<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/DoctorMasterPage.Master" Inherits="DairyForm" Title="Dairy Consultation" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Dairy Consultation</h2>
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
    <p>Farm Name <asp:TextBox ID="txtPatientName" runat="server" AutoPostBack="true" OnTextChanged="txtPatientName_TextChanged" /></p>
    <p>Agreement Date <asp:TextBox ID="txtAgreement" runat="server" /></p>
    <div id="table" runat="server" visible="false">
        <table>
            <tr><th>Sr No</th><th>Species</th><th>Breed</th><th>Count</th></tr>
            <asp:Repeater ID="RepeatrPatientList" runat="server">
                <ItemTemplate>
                    <tr><td><%# Eval("SrNo") %></td><td><%# Eval("Species") %></td><td><%# Eval("Breed") %></td><td><%# Eval("CountOfAnimal") %></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </div>
    <p>Complaint <asp:TextBox ID="txtComplaint" runat="server" TextMode="MultiLine" /></p>
    <p>Milk Yield <asp:TextBox ID="txtMilkYeild" runat="server" TextMode="MultiLine" /></p>
    <p>Feeding <asp:TextBox ID="txtFeedingConcentrates" runat="server" TextMode="MultiLine" /></p>
    <p>Feeding Pattern <asp:TextBox ID="txtFeed" runat="server" TextMode="MultiLine" /></p>
    <p>Vaccination Status <asp:DropDownList ID="ddlVaccinationSchedule" runat="server">
        <asp:ListItem>Regular</asp:ListItem><asp:ListItem>Irregular</asp:ListItem><asp:ListItem>Not Done</asp:ListItem>
    </asp:DropDownList></p>
    <p>Deworming Status <asp:DropDownList ID="ddlDeworming" runat="server">
        <asp:ListItem>Regular</asp:ListItem><asp:ListItem>Irregular</asp:ListItem><asp:ListItem>Not Done</asp:ListItem>
    </asp:DropDownList></p>
    <p>Ventilation <asp:DropDownList ID="ddlVentilation" runat="server">
        <asp:ListItem>Good</asp:ListItem><asp:ListItem>Average</asp:ListItem><asp:ListItem>Poor</asp:ListItem>
    </asp:DropDownList></p>
    <p>Water Source <asp:TextBox ID="txtWaterSource" runat="server" /></p>
    <p>Watering Time <asp:TextBox ID="txtWaterTime" runat="server" /></p>
    <p>Period Between <asp:TextBox ID="txtPeriod" runat="server" /></p>
    <p>Floor Space <asp:TextBox ID="txtFloorSpace" runat="server" /></p>
    <p>Shed Cleaning <asp:TextBox ID="txtShedCleaning" runat="server" /></p>
    <p>Waste Management <asp:TextBox ID="txtWasteMgmt" runat="server" /></p>
    <p>Silage Plant <asp:TextBox ID="txtSilagePlant" runat="server" /></p>
    <p>Milking Management <asp:TextBox ID="txtMilkingManagement" runat="server" /></p>
    <p>Disease Management <asp:TextBox ID="txtDiseaseManagemnt" runat="server" /></p>
    <p>Heat / Estrous Detection <asp:TextBox ID="txtHeatEstrousDetection" runat="server" /></p>
    <p>Infertility Count <asp:TextBox ID="txtInfertilityCount" runat="server" /></p>
    <p>Repeat Breeding % <asp:TextBox ID="txtRepeatBreedingPer" runat="server" /></p>
    <p>First Calving Age <asp:TextBox ID="txtFirstCalvingAge" runat="server" /></p>
    <p>Farm Diary <asp:TextBox ID="txtFarmDiary" runat="server" /></p>
    <p>Milk Requirement <asp:TextBox ID="txtMilkReq" runat="server" /></p>
    <p>Bottle Sulking <asp:DropDownList ID="ddlBottleSulking" runat="server">
        <asp:ListItem>No</asp:ListItem><asp:ListItem>Yes</asp:ListItem>
    </asp:DropDownList></p>
    <p>Milk Replacement <asp:TextBox ID="txtMilkReplacement" runat="server" /></p>
    <p>Calf Starter <asp:TextBox ID="txtCalfStarter" runat="server" /></p>
    <p>Calf Water Start Age <asp:TextBox ID="txtCalfWaterStartAge" runat="server" /></p>
    <p>Ascites Observed <asp:TextBox ID="txtAscitesObserved" runat="server" /></p>
    <p>Concentrates For Calves <asp:TextBox ID="txtConcenrtatesForCalves" runat="server" /></p>
    <p>First Heat Age <asp:TextBox ID="txtFirstHeatAge" runat="server" /></p>
    <p>Mineral Mixture <asp:TextBox ID="txtMineralMixture" runat="server" /></p>
    <p>Assessment <asp:TextBox ID="txtAssesment" runat="server" TextMode="MultiLine" /></p>
    <p>Miscellaneous <asp:TextBox ID="txtMisc" runat="server" TextMode="MultiLine" /></p>
    <p>Treatment <asp:TextBox ID="txtTreatment" runat="server" TextMode="MultiLine" /></p>
    <p>Advice <asp:TextBox ID="txtAdvice" runat="server" TextMode="MultiLine" /></p>
    <p>Follow Up Date <asp:TextBox ID="txtFollowUpDate" runat="server" /></p>
    <p>Total Bill <asp:TextBox ID="txtTotalBill" runat="server" /> Charges <asp:TextBox ID="txtCharges" runat="server" /></p>
    <asp:GridView ID="GridPatientImages" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="ImageName" HeaderText="Image" />
            <asp:BoundField DataField="ImgPath" HeaderText="Path" />
        </Columns>
    </asp:GridView>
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
                        <td><asp:Button ID="View" runat="server" Text="View" CommandArgument='<%# Eval("DairyConsultID") %>' OnClick="View_Click" /></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <asp:Button ID="btnAppointmentPanelClose" runat="server" Text="Close" OnClick="btnAppointmentPanelClose_Click" />
    </asp:Panel>
</asp:Content>
