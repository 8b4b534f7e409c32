/*
 * Records a doctor's dairy-farm consultation for one visit, taken from the VisitID query string.
 * On the first request Page_Load checks the session and the role, fills template text into two
 * boxes, and calls getData. getData loads the visit, the patient's earlier consultations and the
 * farm entries. If a consultation already exists for the visit date, getCurrentData fills the form
 * from it. Hidden labels carry the IDs across postbacks, and ViewState keeps the loaded tables so
 * getCurrentData and View_Click can read them again without a query. btnSave_Click sends every
 * field to one procedure, then calls VisitEntry and, on a first insert, FollowUp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Collections;
public partial class DairyForm : System.Web.UI.Page
{
    /// <summary>
    /// One helper instance per page object; every database call in this page goes through it.
    /// </summary>
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request; postbacks rely on the label texts and ViewState tables
        // restored by the page.
        if (!IsPostBack)
        {
            try
            {

                // Response.Redirect with one argument ends the request, so the lines below run
                // only when the session has more than one key and a UserName.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                { Response.Redirect("LoginPage.aspx"); }
                // Only a Doctor with a VisitID in the query string may stay; everyone else is sent
                // to Dashboard.aspx.
                if (HttpContext.Current.Session["UserName"] != null && HttpContext.Current.Request.QueryString["VisitID"] != null && Session["RoleName"].ToString() == "Doctor")
                {
                    lblUserID.Text = Session["UserID"].ToString();
                    // Today's UTC date in yyyy-MM-dd is only a default; getData replaces it with
                    // the visit's own date.
                    txtVisitDate.Text = DateTime.UtcNow.ToString("yyyy-MM-dd");
                    lblVisitID.Text = Request.QueryString["VisitID"].ToString();
                    // The "\n" separated headings are templates for the doctor to complete;
                    // getCurrentData overwrites them with stored text when a consultation exists.
                    txtMilkYeild.Text = "Per Day:- \nAverage:- \nTotal:- \nFat%:-";
                    txtFeedingConcentrates.Text = "Concentrates:- \nFodder(Green):- \nFodder(Dry):- \nSuppliments:- \nMineral Mix:- \nMedicines:- \nCalcium:- \nProbiotics:- ";
                    getData(sender, e);
                }
                else
                { Response.Redirect("Dashboard.aspx"); }
            }
            catch (Exception ex)
            {
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }
    }
    /// <summary>
    /// Parses lblVisitID as long, so a non-numeric VisitID throws and its message reaches lblError
    /// through the catch. The loop body runs once per matching visit row; with no row nothing is
    /// filled and neither repeater is bound.
    /// </summary>
    public void getData(Object sender, EventArgs e)
    {
        try
        {
            DataTable dt = Util.Select("Select * from VW_PatientVisit where VisitID=" + long.Parse(lblVisitID.Text) + "");
            ViewState["dtVisit"] = dt;
            foreach (DataRow row in dt.Rows)
            {
                lblDocID.Text = row["DoctorID"].ToString();
                lblPatientID.Text = row["PatientID"].ToString();
                txtAgreement.Text = Util.getDateYYMMDD(row["DOB"].ToString());
                txtPatientName.Text = row["PatientName"].ToString();
                txtOwnerName.Text = row["OwnerName"].ToString();
                lblOwnerID.Text = row["OwnerID"].ToString();
                txtComplaint.Text = row["Complaints"].ToString();
                txtVisitDate.Text = Util.getDateYYMMDD(row["VisitDate"].ToString());
                lblDepartment.Text = row["DepartmentName"].ToString();
                // lblDepartment is assigned twice, so the Department column is what stays;
                // VisitEntry later sends these labels back unchanged.
                lblVisitedDepart.Text = row["VisitedDepart"].ToString(); lblVisitStatus.Text = row["VisitStatus"].ToString(); lblDepartment.Text = row["Department"].ToString();
                lblDepartmentID.Text = row["DepartmentName"].ToString();
                txtTotalBill.Text = row["TotalBill"].ToString();
                txtCharges.Text = row["Charges"].ToString();
                //Bind DairyConsult
                DataTable dt1 = Util.Select("Select *,CONVERT(char(10), VisitDate, 126) as VisitDates,CONVERT(char(10), FollowUp, 126) as FollowUps from tbl_DairyConsult where PatientID=" + long.Parse(lblPatientID.Text));
                // Kept in ViewState so getCurrentData and View_Click can find a consultation by
                // DairyConsultID on later postbacks. CONVERT style 126 cut to char(10) gives
                // yyyy-MM-dd text in VisitDates and FollowUps.
                ViewState["dtDairyConsult"] = dt1;
                RepeaterPatientVisit.DataSource = dt1;
                RepeaterPatientVisit.DataBind();

                string s = "DairyConsultID";
                // SrNo is a constant 0 column added in SQL; the table returned by Util.afterDelete
                // is the one stored and bound.
                DataTable dt2 = Util.Select("Select  0 AS SrNo,*  from VW_FirmPatient where PatientID=" + long.Parse(lblPatientID.Text) + " and OwnerID=" + long.Parse(lblOwnerID.Text));
                dt2 = Util.afterDelete(dt2);
                ViewState["dtFirmEntry"] = dt2;
                RepeatrPatientList.DataSource = dt2;
                RepeatrPatientList.DataBind();
                table.Visible = true;

                // Looks for this patient's consultation whose VisitDate equals the date now in
                // txtVisitDate. An empty result means none exists yet, so the form keeps its
                // defaults and Save stays an insert.
                string DairyConsultID = Util.SelectFromDataTable(s, dt1, "PatientID=" + lblPatientID.Text + " and VisitDate='" + txtVisitDate.Text + "'");
                if (DairyConsultID != "")
                { getCurrentData(DairyConsultID); }
                // Compares the visit date with today's date in the same format; for a visit dated
                // yesterday, Save is hidden, so only a same-day visit can be saved.
                if (txtVisitDate.Text != Util.getCurrentDateYYMMDD())
                    btnSave.Visible = false;
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }

    }
    /// <summary>
    /// Inserts a follow-up record for the visit with the date from txtFollowUpDate; the returned
    /// table is not read. The message is shown and the exception rethrown, so btnSave_Click's catch
    /// also runs and its success message is skipped.
    /// </summary>
    public void FollowUp()
    {
        try
        {

            SqlParameter[] param = new SqlParameter[5];
            String Type = "Insert";
            param[0] = new SqlParameter("@QueryType", Type);
            param[1] = new SqlParameter("@VisitID", lblVisitID.Text);
            param[2] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            param[3] = new SqlParameter("@UserID", lblUserID.Text);
            param[4] = new SqlParameter("@IPAddress", Util.getIpAddress());
            DataTable DS = Util.ProcedureCallForSelect("Proc_tbl_FollowUpInsert", param);
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            throw;
        }
    }
    /// <summary>
    /// Selects the item whose text matches; when no item matches, the current selection is left as
    /// it was.
    /// </summary>
    public void bindddl(DropDownList ddl, String text)
    {
        if (ddl.Items.FindByText(text) != null)
        {
            ddl.ClearSelection();
            ddl.Items.FindByText(text).Selected = true;
        }
    }
    /// <summary>
    /// Reads the table getData put in ViewState, so getData must have run earlier in this page's
    /// life. The ID goes unquoted into the filter, so it must be numeric text. It also replaces
    /// lblVisitID with the row's VisitID, so a later save or print uses the visit of the
    /// consultation shown.
    /// </summary>
    public void getCurrentData(String DairyConsultID)
    {
        DataTable dt1 = (DataTable)ViewState["dtDairyConsult"];
        IEnumerable<DataRow> rows = dt1.Select("DairyConsultID=" + DairyConsultID + "");
        foreach (DataRow row in rows)
        {
            lblID.Text = row["DairyConsultID"].ToString();
            lblPatientID.Text = row["PatientID"].ToString();
            txtVisitDate.Text = Util.getDateYYMMDD(row["VisitDate"].ToString());
            txtComplaint.Text = row["Complaint"].ToString();
            txtAssesment.Text = row["Assesment"].ToString();
            txtAdvice.Text = row["Advice"].ToString();
            txtFollowUpDate.Text = Util.getDateYYMMDD(row["FollowUp"].ToString());
            lblDocID.Text = row["DoctorID"].ToString();
            txtMisc.Text = row["Miscellaneous"].ToString();
            lblVisitID.Text = row["VisitID"].ToString();
             bindddl(ddlVaccinationSchedule, row["VaccinationStatus"].ToString());
            bindddl(ddlDeworming, row["DwormingStatus"].ToString());
            txtFeedingConcentrates.Text = row["FeedingConcentrates"].ToString();
            txtMilkYeild.Text = row["MilkYeild"].ToString();
            txtWasteMgmt.Text = row["WasteManagemnt"].ToString();
            txtWaterTime.Text = row["WateringTime"].ToString();

            txtFloorSpace.Text = row["FloorSpace"].ToString();
            txtFeed.Text = row["FeedingPattern"].ToString();
            txtShedCleaning.Text = row["ShedCleaning"].ToString();
            txtSilagePlant.Text = row["SilagePlant"].ToString();

             txtMilkingManagement.Text = row["MilkingManagement"].ToString();
            txtDiseaseManagemnt.Text = row["DiseaseManagemnt"].ToString();
             txtHeatEstrousDetection.Text = row["Heat_EstrousDetection"].ToString();
            txtInfertilityCount.Text = row["InfertilityCount"].ToString();
            
            txtRepeatBreedingPer.Text = row["RepeatBreedingPer"].ToString();
            txtFirstCalvingAge.Text = row["FirstCalvingAge"].ToString();
            txtFarmDiary.Text = row["FarmDiary"].ToString();
            txtMilkReq.Text = row["MilkReq"].ToString();
           
            txtTotalBill.Text = row["TotalBill"].ToString();
            txtCharges.Text = row["Charges"].ToString();

            // An empty value keeps the current selection; a non-empty value is expected to match
            // an item text, because the FindByText result is used without a null check.
            if (row["UserBottleSulking"].ToString() != "")
            {
                ddlBottleSulking.ClearSelection();

                ddlBottleSulking.Items.FindByText(row["UserBottleSulking"].ToString()).Selected = true;
            }
            txtMilkReplacement.Text = row["MilkReplacement"].ToString();
            txtCalfStarter.Text = row["CalfStarter"].ToString();
            txtCalfWaterStartAge.Text = row["CalfWaterStartAge"].ToString();
            txtAscitesObserved.Text = row["AscitesObserved"].ToString();
            txtConcenrtatesForCalves.Text = row["ConcenrtatesForCalves"].ToString();
            txtFirstHeatAge.Text = row["FirstHeatAge"].ToString();
            txtMineralMixture.Text = row["MineralMixture"].ToString();
            txtWaterSource.Text = row["WaterSource"].ToString();
            txtWaterTime.Text = row["WateringTime"].ToString();
            txtShedCleaning.Text = row["ShedCleaning"].ToString();
            txtTreatment.Text = row["Treatment"].ToString();

            // Images are looked up by the VisitID just taken from the consultation row, not the
            // one in the query string.
            DataTable dt = Util.Select("Select * from tbl_PatientImages where VisitID=" + long.Parse(lblVisitID.Text));
            GridPatientImages.DataSource = dt;
            GridPatientImages.DataBind();

            if (row["Ventilation"].ToString() != "")
            {
                ddlVentilation.ClearSelection();

                ddlVentilation.Items.FindByText(row["Ventilation"].ToString()).Selected = true;
            }

            txtPeriod.Text = row["PeriodBetween"].ToString();

            // btnSave_Click reads this text to choose between Update and Insert.
            btnSave.Text = "Update";
        }
    }
    /// <summary>
    /// Splits the box text at '#': the first piece goes to the label and the second replaces the
    /// box text; any further pieces are ignored. For example, "42#Name" gives label "42" and text
    /// "Name". Text with no '#' gives one piece, so the label takes the whole text and the box is
    /// left unchanged.
    /// </summary>
    public void splitString(String str, TextBox txt, Label id)
    {
        id.Text = "";
        string[] TotalAmount;
        String Str = txt.Text;
        TotalAmount = Str.Split('#');
        if (TotalAmount.Length > 0)
        {
            int i = 0;
            foreach (string str1 in TotalAmount)
            {
                if (i == 0)
                { id.Text = str1.ToString(); } if (i == 1)
                { txt.Text = str1.ToString(); }
                i++;
            }
        }
    }

    protected void txtOwnerName_TextChanged(object sender, EventArgs e)
    {
        splitString(txtOwnerName.Text, txtOwnerName, lblOwnerID);
        // The owner ID parsed from the text is also kept in the session under OwnerID.
        Session["OwnerID"] = lblOwnerID.Text;
    }
    protected void txtPatientName_TextChanged(object sender, EventArgs e)
    {
        splitString(txtPatientName.Text, txtPatientName, lblPatientID);
    }
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }
    /// <summary>
    /// Empties the first label and writes the message to the second; callers swap the order to put
    /// success in lblMsg and errors in lblError.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, String msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }

    /// <summary>
    /// The button text chooses the query type. On an insert, lblID may still be empty; the
    /// procedure's first result cell becomes the new lblID, and a non-empty value counts as
    /// success. A result with no rows throws and ends in the catch. On success VisitEntry updates
    /// the visit master, and a first insert also adds the follow-up. The button then turns to
    /// Update, so the next click updates the same row.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {

        try
        {
            SqlParameter[] param = new SqlParameter[45];
            String Type = "Insert";
            if (btnSave.Text == "Update")
            {
                Type = "Update";
            }
            param[0] = new SqlParameter("@QueryType", Type);
            param[1] = new SqlParameter("@DairyConsultID", lblID.Text);
            param[2] = new SqlParameter("@PatientID", lblPatientID.Text);
            param[3] = new SqlParameter("@VisitDate", txtVisitDate.Text);
            param[4] = new SqlParameter("@Complaint", txtComplaint.Text);
            param[5] = new SqlParameter("@Assesment", txtAssesment.Text);
            param[6] = new SqlParameter("@FeedingConcentrates", txtFeedingConcentrates.Text);
            param[7] = new SqlParameter("@MilkYeild", txtMilkYeild.Text);
            param[8] = new SqlParameter("@Advice", txtAdvice.Text);
            param[9] = new SqlParameter("@FollowUp", txtFollowUpDate.Text);
            // Both DoctorID and UserID take the logged-in user's ID from lblUserID, not lblDocID
            // from the visit.
            param[10] = new SqlParameter("@DoctorID", lblUserID.Text);
            param[11] = new SqlParameter("@WasteManagemnt", txtWasteMgmt.Text);
            param[12] = new SqlParameter("@Miscellaneous", txtMisc.Text);
            param[13] = new SqlParameter("@UserID", lblUserID.Text);
            param[14] = new SqlParameter("@VisitID", lblVisitID.Text);

            // The dropdowns send their selected item's text, not its value.
            param[15] = new SqlParameter("@VaccinationStatus", ddlVaccinationSchedule.SelectedItem.Text);
            param[16] = new SqlParameter("@DwormingStatus", ddlDeworming.SelectedItem.Text);
            param[17] = new SqlParameter("@Ventilation", ddlVentilation.SelectedItem.Text);
            param[18] = new SqlParameter("@WaterSource", txtWaterSource.Text);
            param[19] = new SqlParameter("@WateringTime", txtWaterTime.Text);
            param[20] = new SqlParameter("@PeriodBetween", txtPeriod.Text);
            param[21] = new SqlParameter("@FloorSpace", txtFloorSpace.Text);
            param[22] = new SqlParameter("@FeedingPattern", txtFeed.Text);
            param[23] = new SqlParameter("@ShedCleaning", txtShedCleaning.Text);
            param[24] = new SqlParameter("@SilagePlant", txtSilagePlant.Text);
            param[25] = new SqlParameter("@MilkingManagement", txtMilkingManagement.Text);
            param[26] = new SqlParameter("@DiseaseManagemnt", txtDiseaseManagemnt.Text);
            param[27] = new SqlParameter("@Heat_EstrousDetection", txtHeatEstrousDetection.Text);
            param[28] = new SqlParameter("@InfertilityCount", txtInfertilityCount.Text);
            param[29] = new SqlParameter("@RepeatBreedingPer", txtRepeatBreedingPer.Text);
            param[30] = new SqlParameter("@FirstCalvingAge", txtFirstCalvingAge.Text);
            param[31] = new SqlParameter("@FarmDiary", txtFarmDiary.Text);
            param[32] = new SqlParameter("@MilkReq", txtMilkReq.Text);
            param[33] = new SqlParameter("@UserBottleSulking", ddlBottleSulking.SelectedItem.Text);
            param[34] = new SqlParameter("@MilkReplacement", txtMilkReplacement.Text);
            param[35] = new SqlParameter("@CalfStarter", txtCalfStarter.Text);
            param[36] = new SqlParameter("@CalfWaterStartAge", txtCalfWaterStartAge.Text);
            param[37] = new SqlParameter("@AscitesObserved", txtAscitesObserved.Text);
            param[38] = new SqlParameter("@ConcenrtatesForCalves", txtConcenrtatesForCalves.Text);
            param[39] = new SqlParameter("@FirstHeatAge", txtFirstHeatAge.Text);
            param[40] = new SqlParameter("@MineralMixture", txtMineralMixture.Text);
            param[41] = new SqlParameter("@IPAddress", Util.getIpAddress());
            param[42] = new SqlParameter("@Treatment", txtTreatment.Text); 
            param[43] = new SqlParameter("@TotalBill", txtTotalBill.Text);
            param[44] = new SqlParameter("@Charges", txtCharges.Text);

            DataTable DT = Util.ProcedureCallForSelect("Proc_tbl_DairyConsult", param);
            lblID.Text = DT.Rows[0][0].ToString();
            if (lblID.Text != "")
            {
                VisitEntry();
                if (Type == "Insert")
                { FollowUp(); btnSave.Text = "Update"; }
                // Both VisitEntry and FollowUp rethrow, so this message appears only when every
                // call before it succeeded.
                ClearLabel(lblError, lblMsg, " added successfully");
            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  adding .");
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }
    /// <summary>
    /// Copies the consultation onto the visit master. txtMisc fills both Diagnosis and Notes, and
    /// the assessment goes in as Phy_Examination. The department and status labels loaded by
    /// getData are sent back unchanged.
    /// </summary>
    public void VisitEntry()
    {
        try
        {
            SqlParameter[] param = new SqlParameter[15];
            param[0] = new SqlParameter("@VisitID", lblVisitID.Text);
            param[1] = new SqlParameter("@Complaints", txtComplaint.Text);
            param[2] = new SqlParameter("@Diagnosis", txtMisc.Text);
            param[3] = new SqlParameter("@Notes", txtMisc.Text);
            param[4] = new SqlParameter("@Treatment", txtTreatment.Text);
            param[5] = new SqlParameter("@Phy_Examination", txtAssesment.Text);
            param[6] = new SqlParameter("@Advice", txtAdvice.Text);
            param[7] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            param[8] = new SqlParameter("@VisitStatus", lblVisitStatus.Text);
            param[9] = new SqlParameter("@UserID", lblUserID.Text);
            param[10] = new SqlParameter("@IPAddress", Util.getIpAddress());
            param[11] = new SqlParameter("@DepartmentName", lblDepartmentID.Text);
            param[12] = new SqlParameter("@Department", lblDepartment.Text);
            param[13] = new SqlParameter("@VisitedDepart", lblVisitedDepart.Text);
            param[14] = new SqlParameter("@DoctorID", lblDocID.Text);
            DataTable DS = Util.ProcedureCallForSelect("Proc_UpdateVisitMaster", param);
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            // Rethrown so btnSave_Click stops before FollowUp and the success message.
            throw;
        }
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Reloads without a VisitID, so Page_Load then sends the user to Dashboard.aspx.
        Response.Redirect("DairyForm.aspx");
    }

    protected void btnShow_Click(object sender, EventArgs e)
    {
        ModalPopupExtender1.Show();
    }
    protected void View_Click(object sender, EventArgs e)
    {
        // The button's CommandArgument carries the DairyConsultID of the repeater row, which
        // getCurrentData finds in the ViewState table.
        String ID = ((Button)sender).CommandArgument;
        var item = ((Button)sender).NamingContainer;
        getCurrentData(ID);
    }
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // Passes lblVisitID, which points to the visit of whichever consultation getCurrentData
        // last loaded.
        Response.Redirect("Print.aspx?VisitID=" + lblVisitID.Text);
    }
    protected void btnAppointmentPanelClose_Click(object sender, EventArgs e)
    {
        ModalPopupExtender1.Hide();
    }
}
