/*
 * A doctor fills in and saves a large-animal nutrition consultation for one visit on this page. On
 * first load it checks the session and reads VisitID from the query string. It then loads the
 * visit row and every nutrition record for the same patient into ViewState and a repeater. If a
 * record matches the visit date, getCurrentData copies it into the form and relabels the save
 * button "Update". btnSave_Click sends every field to one stored procedure, updates the visit
 * master and, only for a new insert, adds a follow-up row. The button caption carries the
 * insert-or-update choice from one postback to the next.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data;
using UtilFunction;
using iTextSharp.text;
using iTextSharp.text.pdf;

public partial class LargeAnimalNutrition : System.Web.UI.Page
{
    /// <summary>
    /// One helper instance per page request, used for every query, stored-procedure call, date
    /// conversion and IP lookup below.
    /// </summary>
    UtilFunctions Util = new UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Setup runs only on the first request; on postbacks the controls keep their posted
        // values, which these templates and lookups would otherwise overwrite.
        if (!IsPostBack)
        {
            try
            {
                // Fewer than two session keys or no UserName counts as not logged in;
                // Response.Redirect with a single argument ends the request, so the code below
                // does not run.
                if (Session.Keys.Count <= 1 || Context.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }
                // All three checks must pass: a logged-in user, a VisitID in the query string and
                // the Doctor role; anything else is sent to the dashboard.
                if (Context.Session["UserName"] != null && Context.Request.QueryString["VisitID"] != null && Session["RoleName"].ToString() == "Doctor")
                {
                    lblUserID.Text = Session["UserID"].ToString();
                    // Today's UTC date in yyyy-MM-dd form is a default only; getData replaces it
                    // with the stored visit date when the view returns a row.
                    txtVisitDate.Text = DateTime.UtcNow.ToString("yyyy-MM-dd");
                    lblVisitID.Text = Request.QueryString["VisitID"].ToString();


                    // Prefilled headings the doctor completes; they stay only while no saved
                    // record for this date replaces them in getCurrentData.
                    txtMilkYeild.Text = "Per Day:- " + "\n"
                  + "Average:- " + "\n"
                  + "Total:- " + "\n"
                  + "Fat%:-";

                    txtFeed.Text = "Fodder(Green):- " + "\n"
                    + "Fodder(Dry):- " + "\n";

                 
                    txtConcentrates.Text = "For Lactating Animal:- " + "\n"
                    + "For Pregnant Animal:- " + "\n"
                    + "For Dried Animal:- ";
                  
                    // The event arguments are passed through and getData ignores them.
                    getData(sender, e);
                }
                else
                {
                    Response.Redirect("Dashboard.aspx");
                }
            }
            catch (Exception ex)
            {
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }
    }
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }

    /// <summary>
    /// The first label is emptied and the second shows the text, so only one shows a message:
    /// errors use (lblMsg, lblError) and success uses (lblError, lblMsg).
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }

    public void getData(object sender, EventArgs e)
    {
        try
        {
            long visitID;
            // Parsing first means only a number is joined into the SQL text; a non-numeric VisitID
            // stops here with a message.
            if (!long.TryParse(lblVisitID.Text, out visitID))
            {
                ClearLabel(lblMsg, lblError, "Invalid visit.");
                return;
            }
            DataTable dt = Util.Select("Select * from VW_PatientVisit where VisitID=" + visitID);
            // Kept in ViewState alongside the nutrition table so the page state carries the loaded
            // visit across postbacks.
            ViewState["dtVisit"] = dt;

            // With no matching row nothing below runs, so the history and form stay empty; with
            // several rows, the last one's values remain.
            foreach (DataRow dr in dt.Rows)
            {
                lblDocID.Text = dr["DoctorID"].ToString();
                lblPatientID.Text = dr["PatientID"].ToString();
                txtPatientName.Text = dr["PatientName"].ToString();
                txtOwnerName.Text = dr["OwnerName"].ToString();
                lblOwnerID.Text = dr["OwnerID"].ToString();

                txtComplaint.Text = dr["Complaints"].ToString();
                txtVisitDate.Text = Util.getDateYYMMDD(dr["VisitDate"].ToString());

                lblDepartment.Text = dr["DepartmentName"].ToString();
                lblVisitedDepart.Text = dr["VisitedDepart"].ToString();
                lblVisitStatus.Text = dr["VisitStatus"].ToString();
                lblDepartment.Text = dr["Department"].ToString();
                lblDepartmentID.Text = dr["DepartmentName"].ToString();

                txtTotalBill.Text = dr["TotalBill"].ToString();
                txtCharges.Text = dr["Charges"].ToString();

                // CONVERT style 126 into char(10) keeps only the yyyy-mm-dd part of each date,
                // giving text columns next to the raw date columns.
                DataTable dtNew = Util.Select("Select *,CONVERT(char(10), VisitDate, 126) as VisitDates,CONVERT(char(10), FollowUp, 126) as FollowUps" +
                    " from tbl_AnimalNutrition where PatientID=" + lblPatientID.Text + "");

                // getCurrentData and View_Click read rows from this copy on later postbacks rather
                // than querying again.
                ViewState["dtAnimalNutrition"] = dtNew;
                RepeaterPatientVisit.DataSource = dtNew;
                RepeaterPatientVisit.DataBind();


                string ID;
                // The match uses the visit date text produced by getDateYYMMDD; an empty result is
                // taken to mean no record exists yet for this visit date.
                ID = Util.SelectFromDataTable("NutritionID", dtNew, "PatientID=" + lblPatientID.Text + " and VisitDate='" + txtVisitDate.Text + "'");
                if (ID != "")
                {
                    getCurrentData(ID);
                }
                // Saving is offered only when the visit date equals today's date from the helper,
                // so older visits open read-only here.
                if (txtVisitDate.Text != Util.getCurrentDateYYMMDD())
                {
                    btnSave.Visible = false;
                }
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }

    /// <summary>
    /// Adds a follow-up entry for this visit; the exception is rethrown so btnSave_Click skips its
    /// success message and shows the error.
    /// </summary>
    public void FollowUp()
    {
        try
        {
            SqlParameter[] Params = new SqlParameter[5];
            String QTyped = "Insert";
            Params[0] = new SqlParameter("@QueryType", QTyped);
            Params[1] = new SqlParameter("@VisitID", lblVisitID.Text);
            Params[2] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            Params[3] = new SqlParameter("@UserID", lblUserID.Text);
            Params[4] = new SqlParameter("@IPAddress", Util.getIpAddress());
            Util.ProcedureCallForSelect("Proc_tbl_FollowUpInsert", Params);
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            throw;
        }
    }


    /// <summary>
    /// Selects the item whose display text matches; when no item matches, the current selection is
    /// left untouched.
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
    /// Copies the clinical fields onto the visit master record, reusing the department, status and
    /// doctor values that getData loaded from the visit view.
    /// </summary>
    public void VisitEntry()
    {
        try
        {
            SqlParameter[] Params = new SqlParameter[15];

            Params[0] = new SqlParameter("@VisitID", lblVisitID.Text);
            Params[1] = new SqlParameter("@Complaints", txtComplaint.Text);
            Params[2] = new SqlParameter("@Diagnosis", txtTentDiagnosis.Text);
            Params[3] = new SqlParameter("@Notes", txtMisc.Text);
            Params[4] = new SqlParameter("@Treatment", txtTreatment.Text);
            Params[5] = new SqlParameter("@Phy_Examination", txtAssesment.Text);
            Params[6] = new SqlParameter("@Advice", txtAdvice.Text);
            Params[7] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            Params[8] = new SqlParameter("@VisitStatus", lblVisitStatus.Text);
            Params[9] = new SqlParameter("@UserID", lblUserID.Text);
            Params[10] = new SqlParameter("@IPAddress", Util.getIpAddress());
            Params[11] = new SqlParameter("@DepartmentName", lblDepartmentID.Text);
            Params[12] = new SqlParameter("@Department", lblDepartment.Text);
            Params[13] = new SqlParameter("@VisitedDepart", lblVisitedDepart.Text);
            Params[14] = new SqlParameter("@DoctorID", lblDocID.Text);
            Util.ProcedureCallForSelect("Proc_UpdateVisitMaster", Params);
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            throw;
        }
    }
    /// <summary>
    /// Reads from the ViewState table, not the database; the NutritionID text goes into a
    /// DataTable.Select filter, so it must be a bare number such as 42.
    /// </summary>
    public void getCurrentData(string NutritionID)
    {
        DataTable dt = (DataTable)ViewState["dtAnimalNutrition"];

        foreach (DataRow dr in dt.Select("NutritionID=" + NutritionID + ""))
        {
            lblID.Text = dr["NutritionID"].ToString();
            lblPatientID.Text = dr["PatientID"].ToString();


            txtVisitDate.Text = Util.getDateYYMMDD(dr["VisitDate"].ToString());
            txtComplaint.Text = dr["Complaint"].ToString();
            txtAssesment.Text = dr["Assesment"].ToString();


            txtMilkYeild.Text = dr["MilkYeild"].ToString();

            txtAdvice.Text = dr["Advice"].ToString();
            txtFollowUpDate.Text = Util.getDateYYMMDD(dr["FollowUp"].ToString());
            lblDocID.Text = dr["DoctorID"].ToString();
            txtMisc.Text = dr["Miscellaneous"].ToString();
            // User and visit IDs are taken from the stored record, so a later save of a record
            // opened from the history keeps that record's visit and user.
            lblUserID.Text = dr["UserID"].ToString();
            lblVisitID.Text = dr["VisitID"].ToString();
            txtPeriodBetweenDelHeat.Text = dr["PeriodBetweenDelHeat"].ToString();
            txtTreatment.Text = dr["Treatment"].ToString();
            txtTentDiagnosis.Text = dr["TentDiagnosis"].ToString();
            txtNoOfAnimals.Text = dr["NoOfAnimals"].ToString();
            txtBreed.Text = dr["Breed"].ToString();
            txtNoOfPregLact.Text = dr["NoOfPregLact"].ToString();
            txtStageOfPregLact.Text = dr["StageOfPregLact"].ToString();
            txtMilkFatSNF.Text = dr["MilkFatSNF"].ToString();
            txtPeriodAfterLastCalving.Text = dr["PeriodAfterLastCalving"].ToString();
            txtSupplimentsGivenAfterCalving.Text = dr["SupplimentsGivenAfterCalving"].ToString();
            txtDewormingAfterCalving.Text = dr["DewormingAfterCalving"].ToString();
            txtFeedingTimes.Text = dr["FeedingTimes"].ToString();
            txtFeedForOneAnimal.Text = dr["FeedForOneAnimal"].ToString();
            txtFeedForPregLact.Text = dr["FeedForPregLact"].ToString();
            txtFeedForDriedAnimal.Text = dr["FeedForDriedAnimal"].ToString();
            txtFeed.Text = dr["Feed"].ToString();
            txtConcentrates.Text = dr["Concentrates"].ToString();
            // Ticks each concentrate whose name appears in the stored comma-separated list.
            setSecurity(dr["ConcentrateName"].ToString(), chkConcentrateName);
            txtSuggarCane.Text = dr["SuggarCane"].ToString();
            txtSilage.Text = dr["Silage"].ToString();
            bindddl(ddlGivenAlongConcentrates, dr["GivenAlongConcentrates"].ToString());
            // Setting the selection in code does not raise SelectedIndexChanged, so the handler is
            // called directly to show or hide the mineral-mix section; it ignores both arguments.
            ddlGivenAlongConcentrates_SelectedIndexChanged(null, EventArgs.Empty);
            txtMineralMixName.Text = dr["MineralMixName"].ToString();
            txtNoOfTimesMineralMix.Text = dr["NoOfTimesMineralMix"].ToString();
            txtFeedMis.Text = dr["FeedMis"].ToString();
            txtScheduleOfFeedingDuringDry.Text = dr["ScheduleOfFeedingDuringDry"].ToString();
            txtScheduleOfStartOfConcAfterDry.Text = dr["ScheduleOfStartOfConcAfterDry"].ToString();
            txtSupplimentsGivenBeforeCalving.Text = dr["SupplimentsGivenBeforeCalving"].ToString();
            bindddl(ddlSkingApperance, dr["SkingApperance"].ToString());
            // btnSave_Click reads this caption to choose an update over an insert.
            btnSave.Text = "Update";
        }
    }
    /// <summary>
    /// Reset navigates away instead of clearing fields, so nothing typed is kept.
    /// </summary>
    protected void btnReset_Click(object sender, EventArgs e)
    {
        Response.Redirect("DairyForm.aspx");
    }
    protected void btnShow_Click(object sender, EventArgs e)
    {
        ModalPopupExtender1.Show();
    }
    /// <summary>
    /// The repeater row's CommandArgument carries that record's NutritionID, which fills the form
    /// from the cached table.
    /// </summary>
    protected void View_Click(object sender, EventArgs e)
    {
        string ID = (sender as Button).CommandArgument;
        RepeaterItem button = (sender as Button).NamingContainer as RepeaterItem;
        getCurrentData(ID);
    }
    protected void btnAppointmentPanelClose_Click(object sender, EventArgs e)
    {
        ModalPopupExtender1.Hide();
    }
    /// <summary>
    /// Only value "1" shows the mineral-mix section; any other selection hides it.
    /// </summary>
    protected void ddlGivenAlongConcentrates_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlGivenAlongConcentrates.SelectedValue == "1")
        {
            MineralMix.Visible = true;
        }
        else
        {
            MineralMix.Visible = false;
        }
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // The array size must equal the number of parameters set below; an unfilled slot would
            // leave a null entry in the array.
            SqlParameter[] Params = new SqlParameter[44];
            String QTyped = "Insert";
            // The caption set by getCurrentData or by a previous successful insert is the only
            // signal that a record already exists.
            if (btnSave.Text == "Update")
            {
                QTyped = "Update";
            }
            Params[0] = new SqlParameter("@QueryType", QTyped);
            // On an insert this is usually empty; the procedure's returned ID fills it afterwards.
            Params[1] = new SqlParameter("@NutritionID", lblID.Text);
            Params[2] = new SqlParameter("@PatientID", lblPatientID.Text);
            Params[3] = new SqlParameter("@VisitDate", txtVisitDate.Text);
            Params[4] = new SqlParameter("@Complaint", txtComplaint.Text);
            Params[5] = new SqlParameter("@Assesment", txtAssesment.Text);
            Params[6] = new SqlParameter("@MilkYeild", txtMilkYeild.Text);
            Params[7] = new SqlParameter("@Advice", txtAdvice.Text);
            Params[8] = new SqlParameter("@FollowUp", txtFollowUpDate.Text);
            Params[9] = new SqlParameter("@DoctorID", lblDocID.Text);
            Params[10] = new SqlParameter("@Miscellaneous", txtMisc.Text);
            Params[11] = new SqlParameter("@UserID", lblUserID.Text);
            Params[12] = new SqlParameter("@VisitID", lblVisitID.Text);
            Params[13] = new SqlParameter("@PeriodBetweenDelHeat", txtPeriodBetweenDelHeat.Text);
            Params[14] = new SqlParameter("@Treatment", txtTreatment.Text);
            Params[15] = new SqlParameter("@TentDiagnosis", txtTentDiagnosis.Text);
            Params[16] = new SqlParameter("@NoOfAnimals", txtNoOfAnimals.Text);
            Params[17] = new SqlParameter("@Breed", txtBreed.Text);
            Params[18] = new SqlParameter("@NoOfPregLact", txtNoOfPregLact.Text);
            Params[19] = new SqlParameter("@StageOfPregLact", txtStageOfPregLact.Text);
            Params[20] = new SqlParameter("@MilkFatSNF", txtMilkFatSNF.Text);
            Params[21] = new SqlParameter("@PeriodAfterLastCalving", txtPeriodAfterLastCalving.Text);
            Params[22] = new SqlParameter("@SupplimentsGivenAfterCalving", txtSupplimentsGivenAfterCalving.Text);
            Params[23] = new SqlParameter("@DewormingAfterCalving", txtDewormingAfterCalving.Text);
            Params[24] = new SqlParameter("@FeedingTimes", txtFeedingTimes.Text);
            Params[25] = new SqlParameter("@FeedForOneAnimal", txtFeedForOneAnimal.Text);
            Params[26] = new SqlParameter("@FeedForPregLact", txtFeedForPregLact.Text);
            Params[27] = new SqlParameter("@FeedForDriedAnimal", txtFeedForDriedAnimal.Text);
            Params[28] = new SqlParameter("@Feed", txtFeed.Text);
            Params[29] = new SqlParameter("@Concentrates", txtConcentrates.Text);
            Params[30] = new SqlParameter("@ConcentrateName", getBioSecurity(chkConcentrateName));
            Params[31] = new SqlParameter("@SuggarCane", txtSuggarCane.Text);
            Params[32] = new SqlParameter("@Silage", txtSilage.Text);
            // The item text, not its value, is stored, because getCurrentData restores the choice
            // by text through bindddl.
            Params[33] = new SqlParameter("@GivenAlongConcentrates", ddlGivenAlongConcentrates.SelectedItem.Text);
            Params[34] = new SqlParameter("@MineralMixName", txtMineralMixName.Text);
            Params[35] = new SqlParameter("@NoOfTimesMineralMix", txtNoOfTimesMineralMix.Text);
            Params[36] = new SqlParameter("@FeedMis", txtFeedMis.Text);
            Params[37] = new SqlParameter("@ScheduleOfFeedingDuringDry", txtScheduleOfFeedingDuringDry.Text);
            Params[38] = new SqlParameter("@ScheduleOfStartOfConcAfterDry", txtScheduleOfStartOfConcAfterDry.Text);
            Params[39] = new SqlParameter("@SupplimentsGivenBeforeCalving", txtSupplimentsGivenBeforeCalving.Text);
            Params[40] = new SqlParameter("@SkingApperance", ddlSkingApperance.SelectedItem.Text);
            Params[41] = new SqlParameter("@IPAddress", Util.getIpAddress());
            Params[42] = new SqlParameter("@TotalBill", txtTotalBill.Text);
            Params[43] = new SqlParameter("@Charges", txtCharges.Text);
            // The first cell of the first row is taken as the record ID; an empty result throws
            // and the catch below shows the message.
            DataTable dtInsert = Util.ProcedureCallForSelect("Proc_tbl_AnimalNutrition", Params);
            lblID.Text = dtInsert.Rows[0][0].ToString();

            if (lblID.Text != "")
            {
                // Runs after the nutrition row is written; if VisitEntry or FollowUp throws, that
                // row stays saved but the success message is skipped.
                this.VisitEntry();
                if (QTyped == "Insert")
                {
                    FollowUp();
                    // Switching to Update makes a second click update the record just created,
                    // using the ID now in lblID, instead of inserting a duplicate.
                    btnSave.Text = "Update";
                }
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
    /// Splits on commas without trimming, so each piece must equal an item's text exactly; e.g.
    /// "Bran,Cake" ticks "Bran" and "Cake", while " Cake" matches nothing.
    /// </summary>
    public void setSecurity(String str, CheckBoxList chkList)
    {
        chkList.ClearSelection();
        string[] chbData = str.Split(',');

        for (int i = 0; i < chbData.Length; i++)
        {
            if (chkList.Items.FindByText(chbData[i]) != null)
            {
                chkList.Items.FindByText(chbData[i]).Selected = true;
            }
        }
    }

    /// <summary>
    /// Builds the comma-joined text that setSecurity reads back: selecting A and B yields ",A,B"
    /// before Util.RemoveComma is applied to it.
    /// </summary>
    public String getBioSecurity(CheckBoxList chkList)
    {
        String result = "";
        foreach (System.Web.UI.WebControls.ListItem item in chkList.Items)
        {
            if (item.Selected)
            {
                result = result + "," + item.Text + "";
            }
        }
        result = Util.RemoveComma(result);
        return result;
    }

    /// <summary>
    /// The print page receives only the visit ID and loads its own data from it.
    /// </summary>
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        Response.Redirect("Print.aspx?VisitID=" + lblVisitID.Text);
    }
}
