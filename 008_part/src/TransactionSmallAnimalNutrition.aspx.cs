/*
 * Lets a doctor record a small-animal nutrition consultation for the visit named by the VisitID
 * query string. On first load it checks the session, fills patient and visit fields from
 * VW_PatientVisit, then looks for a tbl_SmallAnimalNutrition row for the same patient and visit
 * date; if one exists, its values fill the form and the save button becomes Update. The button's
 * text is the shared state that makes btnSave_Click send Insert or Update to the stored procedure,
 * and a successful save also records the follow-up date. Query results are kept in ViewState so a
 * later step can filter them without another database call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Serialization;
using System.Drawing.Imaging;

public class SmallAnimalNutrition : System.Web.UI.Page
{
    /// <summary>
    /// Holds the visit date; getData compares it with Util.getCurrentDateYYMMDD() to decide whether
    /// saving stays possible.
    /// </summary>
    protected TextBox txtVisitDate;
    protected TextBox txtOwnerName;
    protected Label lblOwnerID;
    protected TextBox txtPatientName;
    protected TextBox txtComplaint;
    protected DropDownList ddlGender;
    protected DropDownList ddlSpeciesType;
    protected DropDownList ddlBreed;
    protected TextBox txtAge;
    protected TextBox txtWeight;
    protected TextBox txtType;
    protected TextBox txtVaccinationStatus;
    protected TextBox txtPetFitness;
    protected TextBox txtPetActivity;
    protected TextBox txtFeedIntake;
    protected TextBox txtMealFreq;
    protected TextBox txtWaterIntake;
    protected TextBox txtWaterFreq;
    protected TextBox txtCurrentDietPlan;
    protected TextBox txtSpecificFoodPref;
    protected TextBox txtAnyDiseaseCondition;
    protected TextBox txtHistoryOfDiseaseCondition;
    protected TextBox txtAssesment;
    protected TextBox txtMisc;
    protected TextBox txtAdvice;
    protected TextBox txtFollowUpDate;
    protected TextBox txtTentDiagnosis;
    protected TextBox txtTreatment;
    protected TextBox txtCharges;
    protected TextBox txtTotalBill;
    protected Label lblError;
    protected Label lblID;
    protected Label lblPatientID;
    /// <summary>
    /// Visit key from the query string; getData parses it with long.Parse, so non-numeric text
    /// throws and is reported in lblError.
    /// </summary>
    protected Label lblVisitID;
    protected Label lblUserID;
    protected Label lblDepartment;
    protected Label lblDepartmentID;
    protected Label lblVisitStatus;
    protected Label lblDocID;
    protected Label lblVisitedDepart;
    protected Label lblMsg;
    protected Button btnSave;
    protected Button btnReset;
    protected Button btnPrint;
    protected Button btnShow;
    protected UpdatePanel PagePanel;

    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();

    protected void Page_Load(object sender, EventArgs e)
    {

        // Runs only on the first request; on postbacks the controls keep the values set here, and
        // btnSave_Click reads them.
        if (!IsPostBack)
        {
            try
            {

                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                    Response.Redirect("LoginPage.aspx");

                // Only a Doctor session with a VisitID reaches the form; everyone else goes to
                // Dashboard.aspx. Session["RoleName"] is read without a null check, so a missing
                // role throws into the catch below.
                if ((HttpContext.Current.Session["UserName"] != null) && Request.QueryString["VisitID"] != null && Session["RoleName"].ToString() == "Doctor")
                {
                    lblUserID.Text = Session["UserID"].ToString();

                    // Today's UTC date is only a default; getData overwrites it with the visit's
                    // own date.
                    txtVisitDate.Text = DateTime.UtcNow.ToString("yyyy-MM-dd");
                    lblVisitID.Text = Request.QueryString["VisitID"].ToString();
                    getData(sender, e);

                }
                else
                {
                    Response.Redirect("Dashboard.aspx");
                }

            }
            catch (Exception ex)
            {

                // Response.Redirect inside the try raises ThreadAbortException; this handler
                // catches it and writes its message, but the runtime re-raises the abort, so the
                // redirect still completes.
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }

    }

    /// <summary>
    /// Loads the visit, then the patient's nutrition records, and decides between a blank form and
    /// editing an existing record.
    /// </summary>
    public void getData(object sender, System.EventArgs e)
    {
        try
        {

            // The visit ID is parsed into a long before it is joined into the SQL text, so only a
            // number reaches the query.
            DataTable dtVisit = Util.Select("Select * from VW_PatientVisit where VisitID=" + long.Parse(lblVisitID.Text));
            ViewState["dtVisit"] = dtVisit;
            // Each matching row is copied into the controls; if there were several, the last one's
            // values would remain.
            foreach (DataRow dr in dtVisit.Rows)
            {

                lblDocID.Text = dr["DoctorID"].ToString();
                lblPatientID.Text = dr["PatientID"].ToString();
                txtPatientName.Text = dr["PatientName"].ToString();
                txtOwnerName.Text = dr["OwnerName"].ToString();
                lblOwnerID.Text = dr["OwnerID"].ToString();
                txtTotalBill.Text = dr["TotalBill"].ToString();
                txtCharges.Text = dr["Charges"].ToString();
                txtComplaint.Text = dr["Complaints"].ToString();
                txtVisitDate.Text = Util.getDateYYMMDD(dr["VisitDate"].ToString());
                lblDepartment.Text = dr["DepartmentName"].ToString();
                lblVisitedDepart.Text = dr["VisitedDepart"].ToString();
                // An empty Sex leaves the list unchanged; otherwise the item with the same text is
                // selected, and FindByText returns null when none matches, so an unknown value
                // throws and is reported below.
                if (dr["Sex"].ToString() != "")
                {
                    ddlGender.ClearSelection();
                    ddlGender.Items.FindByText(dr["Sex"].ToString()).Selected = true;
                }

                txtAge.Text = dr["Age"].ToString();
                txtWeight.Text = dr["Weight"].ToString();

                lblVisitStatus.Text = dr["VisitStatus"].ToString();
                // This replaces the DepartmentName value set above with the Department column,
                // while lblDepartmentID receives DepartmentName.
                lblDepartment.Text = dr["Department"].ToString();
                lblDepartmentID.Text = dr["DepartmentName"].ToString();

                // Fetches all of the patient's nutrition records; CONVERT style 126 cut to
                // char(10) also returns VisitDate and FollowUp as yyyy-mm-dd text in VisitDates
                // and FollowUps.
                DataTable dt = Util.Select("Select *,CONVERT(char(10), VisitDate, 126) as VisitDates,CONVERT(char(10), FollowUp, 126) as FollowUps from tbl_SmallAnimalNutrition where PatientID=" + lblPatientID.Text);
                ViewState["dtSmallAnimalNutrition"] = dt;
                // Looks in the table just fetched for this patient's record on the visit date
                // shown, for example the filter PatientID=12 and VisitDate='<txtVisitDate text>';
                // an empty result is treated as no record.
                string getID = Util.SelectFromDataTable("SmallNutritionID", dt, "PatientID=" + lblPatientID.Text + " and VisitDate='" + txtVisitDate.Text + "'");

                if (getID != "")
                {
                    getCurrentData(getID, sender, e);
                }
                // Saving is hidden unless the visit date equals the current date, so records of
                // past visits can be viewed but not saved.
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
    /// Copies one record, found by its ID in the table getData stored in ViewState, into the form.
    /// It depends on getData having stored dtSmallAnimalNutrition first.
    /// </summary>
    public void getCurrentData(string SmallNutritionID, object sender, System.EventArgs e)
    {

        DataTable dt = (DataTable)ViewState["dtSmallAnimalNutrition"];
        // DataTable.Select with SmallNutritionID=<id> returns only rows with that ID; with none,
        // the form stays as getData left it.
        foreach (DataRow dr in dt.Select("SmallNutritionID=" + SmallNutritionID))
        {
            lblID.Text = dr["SmallNutritionID"].ToString();
            lblPatientID.Text = dr["PatientID"].ToString();
            // The raw VisitDate column is used here, not the VisitDates text that the query adds.
            txtVisitDate.Text = Util.getDateYYMMDD(dr["VisitDate"].ToString());
            txtComplaint.Text = dr["Complaint"].ToString();
            txtAssesment.Text = dr["Assesment"].ToString();
            txtAdvice.Text = dr["Advice"].ToString();
            txtFollowUpDate.Text = Util.getDateYYMMDD(dr["FollowUp"].ToString());
            lblDocID.Text = dr["DoctorID"].ToString();
            txtMisc.Text = dr["Miscellaneous"].ToString();
            lblUserID.Text = dr["UserID"].ToString();
            lblVisitID.Text = dr["VisitID"].ToString();
            txtTreatment.Text = dr["Treatment"].ToString();
            txtTentDiagnosis.Text = dr["TentDiagnosis"].ToString();
            txtTotalBill.Text = dr["TotalBill"].ToString();
            txtCharges.Text = dr["Charges"].ToString();

            txtPetFitness.Text= dr["PetFitness"].ToString();
            txtPetActivity.Text= dr["PetActivity"].ToString();

            txtFeedIntake.Text = dr["FeedIntake"].ToString();
            txtMealFreq.Text= dr["MealFreq"].ToString();

            txtWaterIntake.Text= dr["WaterIntake"].ToString();
            txtWaterFreq.Text= dr["WaterFreq"].ToString();

            txtCurrentDietPlan.Text= dr["CurrentDietPlan"].ToString();
            txtSpecificFoodPref.Text= dr["SpecificFoodPref"].ToString();

            txtAnyDiseaseCondition.Text= dr["AnyDiseaseCondition"].ToString();
            txtHistoryOfDiseaseCondition.Text= dr["HistoryOfDiseaseCondition"].ToString();

            txtType.Text= dr["Type"].ToString();
            txtVaccinationStatus.Text= dr["VaccinationStatus"].ToString();

            // The button text is the only marker btnSave_Click uses to choose Update over Insert.
            btnSave.Text = "Update";
        }
    }

    /// <summary>
    /// Inserts a follow-up entry for the visit through Proc_tbl_FollowUpInsert, using the form's
    /// follow-up date and user. On error it writes the message and rethrows, so in btnSave_Click
    /// the outer handler shows the same text and the button is not switched to Update.
    /// </summary>
    public void FollowUp()
    {
        try
        {
            SqlParameter[] sqlParam = new SqlParameter[5];

            string querytype = "Insert";

            sqlParam[0] = new SqlParameter("@QueryType", querytype);
            sqlParam[1] = new SqlParameter("@VisitID", lblVisitID.Text);
            sqlParam[2] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            sqlParam[3] = new SqlParameter("@UserID", lblUserID.Text);
            sqlParam[4] = new SqlParameter("@IPAddress", Util.getIpAddress());
            DataTable dtProduct = Util.ProcedureCallForSelect("Proc_tbl_FollowUpInsert", sqlParam);

        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            throw;
        }
    }

    public void BindGrid()
    {

    }

    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }

    /// <summary>
    /// Success paths pass (lblError, lblMsg) and error paths pass (lblMsg, lblError), so one label
    /// is emptied while the other shows the message.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }

    /// <summary>
    /// Sends all form values to Proc_tbl_SmallAnimalNutrition in one Insert or Update call and
    /// reads the record ID from the first cell of the result.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {

            // The array size must equal the number of slots filled below, indices 0 through 28.
            SqlParameter[] sqlParam = new SqlParameter[29];
            string querytype = "Insert";

            // Update is chosen only after getCurrentData or an earlier successful save set the
            // button text; otherwise Insert is sent with lblID's current text as
            // @SmallNutritionID.
            if (btnSave.Text == "Update")
            {
                querytype = "Update";

            }
            // Each value is passed as the control's text, so SqlParameter infers a string type for
            // it.
            sqlParam[0] = new SqlParameter("@QueryType", querytype);
            sqlParam[1] = new SqlParameter("@SmallNutritionID", lblID.Text);
            sqlParam[2] = new SqlParameter("@PatientID", lblPatientID.Text);
            sqlParam[3] = new SqlParameter("@VisitDate", txtVisitDate.Text);
            sqlParam[4] = new SqlParameter("@Complaint", txtComplaint.Text);
            sqlParam[5] = new SqlParameter("@Assesment", txtAssesment.Text);
            sqlParam[6] = new SqlParameter("@Advice", txtAdvice.Text);
            sqlParam[7] = new SqlParameter("@FollowUp", txtFollowUpDate.Text);
            sqlParam[8] = new SqlParameter("@DoctorID", lblDocID.Text);
            sqlParam[9] = new SqlParameter("@Miscellaneous", txtMisc.Text);
            sqlParam[10] = new SqlParameter("@UserID", lblUserID.Text);
            sqlParam[11] = new SqlParameter("@VisitID", lblVisitID.Text);
            sqlParam[12] = new SqlParameter("@Treatment", txtTreatment.Text);
            sqlParam[13] = new SqlParameter("@TentDiagnosis", txtTentDiagnosis.Text);
            sqlParam[14] = new SqlParameter("@TotalBill", txtTotalBill.Text);
            sqlParam[15] = new SqlParameter("@Charges", txtCharges.Text);

            sqlParam[16] = new SqlParameter("@PetFitness", txtPetFitness.Text);
            sqlParam[17] = new SqlParameter("@PetActivity", txtPetActivity.Text);

            sqlParam[18] = new SqlParameter("@FeedIntake", txtFeedIntake.Text);
            sqlParam[19] = new SqlParameter("@MealFreq", txtMealFreq.Text);

            sqlParam[20] = new SqlParameter("@WaterIntake", txtWaterIntake.Text);
            sqlParam[21] = new SqlParameter("@WaterFreq", txtWaterFreq.Text);

            sqlParam[22] = new SqlParameter("@CurrentDietPlan", txtCurrentDietPlan.Text);
            sqlParam[23] = new SqlParameter("@SpecificFoodPref", txtSpecificFoodPref.Text);

            sqlParam[24] = new SqlParameter("@AnyDiseaseCondition", txtAnyDiseaseCondition.Text);
            sqlParam[25] = new SqlParameter("@HistoryOfDiseaseCondition", txtHistoryOfDiseaseCondition.Text);

            sqlParam[26] = new SqlParameter("@Type", txtType.Text);
            sqlParam[27] = new SqlParameter("@VaccinationStatus", txtVaccinationStatus.Text);
        

            sqlParam[28] = new SqlParameter("@IPAddress", Util.getIpAddress());

            DataTable dtProduct = Util.ProcedureCallForSelect("Proc_tbl_SmallAnimalNutrition", sqlParam);

            // Rows[0] throws when the procedure returns no rows, which the catch reports; an empty
            // first cell counts as failure.
            lblID.Text = dtProduct.Rows[0][0].ToString();
            // On success the follow-up is recorded and the button becomes Update, so a second
            // click updates this record instead of inserting another.
            if (lblID.Text != "")
            {
                FollowUp();
                btnSave.Text = "Update";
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

    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // The visit ID is the only value passed to the print page.
        Response.Redirect("Print.aspx?VisitID=" + lblVisitID.Text);
    }

    protected void btnReset_Click(object sender, EventArgs e)
    {
        // The target URL carries no VisitID, so if it reaches this page's Page_Load the user is
        // sent on to Dashboard.aspx.
        Response.Redirect("SmallAnimalNutrition.aspx");
    }

    protected void ddlSpeciesType_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

}
