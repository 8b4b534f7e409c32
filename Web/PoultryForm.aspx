<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/DoctorMasterPage.Master" Inherits="PoultryForm" Title="Poultry Consultation" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Poultry Consultation</h2>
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
    <p>Past Treatment <asp:TextBox ID="txtPastTreatment" runat="server" TextMode="MultiLine" /></p>
    <p>Type Of Birds <asp:DropDownList ID="ddlBirdsType" runat="server">
        <asp:ListItem>Broiler</asp:ListItem><asp:ListItem>Layer</asp:ListItem><asp:ListItem>Breeder</asp:ListItem>
    </asp:DropDownList></p>
    <p>Shed Type <asp:DropDownList ID="ddlSheds" runat="server">
        <asp:ListItem>Deep Litter</asp:ListItem><asp:ListItem>Cage</asp:ListItem>
    </asp:DropDownList></p>
    <p>Shed Details <asp:TextBox ID="txtShedDetails" runat="server" TextMode="MultiLine" /></p>
    <p>Area Of Shed <asp:TextBox ID="txtShedArea" runat="server" /></p>
    <p>Temperature In Cage <asp:TextBox ID="txtIncTemp" runat="server" /></p>
    <p>Litter Management <asp:TextBox ID="txtLitterMgmt" runat="server" /></p>
    <p>Litter Material <asp:TextBox ID="txtLitterMaterial" runat="server" /></p>
    <p>Litter Raking <asp:TextBox ID="txtRaking" runat="server" /></p>
    <p>Debeaking <asp:TextBox ID="txtDebeakingTime" runat="server" /></p>
    <p>Water Source <asp:TextBox ID="txtWaterSource" runat="server" /></p>
    <p>Feed Intake <asp:TextBox ID="txtFeed" runat="server" /></p>
    <p>Feeding Time <asp:TextBox ID="txtFeedingTime" runat="server" /></p>
    <p>Watering Time <asp:TextBox ID="txtWaterTime" runat="server" /></p>
    <p>Shed Cleaning <asp:TextBox ID="txtShedCleaning" runat="server" /></p>
    <p>Feed Additives / Supplements <asp:TextBox ID="txtFeedAddives" runat="server" /></p>
    <p>Biosecurity <asp:CheckBoxList ID="ddlSecurity" runat="server">
        <asp:ListItem>Foot Dip</asp:ListItem><asp:ListItem>Fencing</asp:ListItem><asp:ListItem>Visitor Restriction</asp:ListItem><asp:ListItem>Disinfection</asp:ListItem>
    </asp:CheckBoxList></p>
    <p>Other Security <asp:TextBox ID="txtSecurityOther" runat="server" /></p>
    <p>Shed Cloths <asp:TextBox ID="txtShedCloths" runat="server" /></p>
    <p>Vaccination Schedule <asp:TextBox ID="txtVaccinationSchedule" runat="server" /></p>
    <p>Deworming Schedule <asp:TextBox ID="txtDeworming" runat="server" /></p>
    <p>Rodent Control <asp:TextBox ID="txtRodControl" runat="server" /></p>
    <p>Ventilation <asp:DropDownList ID="ddlVentilation" runat="server">
        <asp:ListItem>Good</asp:ListItem><asp:ListItem>Average</asp:ListItem><asp:ListItem>Poor</asp:ListItem>
    </asp:DropDownList></p>
    <p>Period Between <asp:TextBox ID="txtPeriod" runat="server" /></p>
    <p>Brooder Type <asp:TextBox ID="txtBrooderType" runat="server" /></p>
    <p>Brooding Time <asp:TextBox ID="txtBroodingTime" runat="server" /></p>
    <p>Cage Area <asp:TextBox ID="txtCageArea" runat="server" /></p>
    <p>Birds Per Cage <asp:TextBox ID="txtNoBirds" runat="server" /></p>
    <p>Average Egg Production <asp:TextBox ID="txtEggProd" runat="server" /></p>
    <p>Light Exposure <asp:TextBox ID="txtLight" runat="server" /></p>
    <p>Hatchery <asp:DropDownList ID="ddlHatchery" runat="server">
        <asp:ListItem>No</asp:ListItem><asp:ListItem>Yes</asp:ListItem>
    </asp:DropDownList></p>
    <p>Egg Cleaning <asp:TextBox ID="txtEggCleaning" runat="server" /></p>
    <p>Fumigation <asp:TextBox ID="txtEumigation" runat="server" /></p>
    <p>Egg Turning <asp:TextBox ID="txtEggTurning" runat="server" /></p>
    <p>Layer Miscellaneous <asp:TextBox ID="txtLayerMisc" runat="server" /></p>
    <p>Layer Vaccination <asp:TextBox ID="txtLayerVaccination" runat="server" /></p>
    <p>Assessment <asp:TextBox ID="txtAssesment" runat="server" TextMode="MultiLine" /></p>
    <p>Miscellaneous <asp:TextBox ID="txtMisc" runat="server" TextMode="MultiLine" /></p>
    <p>Advice <asp:TextBox ID="txtAdvice" runat="server" TextMode="MultiLine" /></p>
    <p>Follow Up Date <asp:TextBox ID="txtFollowUpDate" runat="server" /></p>
    <p>Total Bill <asp:TextBox ID="txtTotalBill" runat="server" /> Charges <asp:TextBox ID="txtCharges" runat="server" /></p>
    <p>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
        <asp:Button ID="btnAppointment" runat="server" Text="Previous Visits" OnClick="btnAppointment_Click" />
        <asp:Button ID="btnPrint" runat="server" Text="Print" OnClick="btnPrint_Click" />
    </p>
    <asp:Label ID="lblMsg" runat="server" /> <asp:Label ID="lblError" runat="server" />
    <ajaxToolkit:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="btnAppointment" PopupControlID="AppointmentPanel" />
    <asp:Panel ID="AppointmentPanel" runat="server">
        <table>
            <tr><th>Visit Date</th><th>Complaint</th><th>Follow Up</th><th></th></tr>
            <asp:Repeater ID="RepeaterPatientVisit" runat="server">
                <ItemTemplate>
                    <tr><td><%# Eval("VisitDates") %></td><td><%# Eval("Complaint") %></td><td><%# Eval("FollowUps") %></td>
                        <td><asp:Button ID="View" runat="server" Text="View" CommandArgument='<%# Eval("PoultryConsultID") %>' OnClick="View_Click" /></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <asp:Button ID="btnAppointmentPanelClose" runat="server" Text="Close" OnClick="btnAppointmentPanelClose_Click" />
    </asp:Panel>
</asp:Content>
