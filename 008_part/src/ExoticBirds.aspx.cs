/*
 * Lets a doctor record or revise an exotic-bird examination for the one visit named by the VisitID
 * query string. On first load it checks the session and fills the visit, patient and owner fields
 * from the visit view. It then lists the patient's earlier bird records in a repeater and, if a
 * record already exists for the shown visit date, loads it and switches the save button to
 * "Update". Saving sends every field to one stored procedure, then writes the visit summary and,
 * on a first insert only, a follow-up row. The button text, hidden labels and two ViewState tables
 * carry the record's identity and data between postbacks.
 */
using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class ExoticBirds : System.Web.UI.Page
{
    /// <summary>
    /// Helper instance through which every query and stored-procedure call on this page is made.
    /// </summary>
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first request fills the form; on postbacks the controls keep the user's edits
        // from view state instead of being reloaded.
        if (!IsPostBack)
        {
            try
            {
                // A session holding one key or fewer, or lacking UserName, is treated as not
                // logged in.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }
                // Only a Doctor who arrives with a VisitID reaches the form; everyone else is sent
                // to the dashboard.
                if (HttpContext.Current.Session["UserName"] != null && HttpContext.Current.Request.QueryString["VisitID"] != null && Session["RoleName"].ToString() == "Doctor")
                {
                    lblUserID.Text = Session["UserID"].ToString();
                    // Today's UTC date is only a default: getData replaces it with the stored
                    // visit date, and that date is then used to look for an existing bird record.
                    txtVisitDate.Text = DateTime.UtcNow.ToString("yyyy-MM-dd");
                    // The query-string value is HTML-encoded before it is shown, and SqlNumber
                    // reduces it to digits before any query uses it.
                    lblVisitID.Text = Server.HtmlEncode(Request.QueryString["VisitID"].ToString());
                    // Runs before getData so the environment details box starts with the template
                    // for the dropdown's initial choice; a loaded record overwrites it later.
                    ddlEnvironment_SelectedIndexChanged(sender, e);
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
    /// <summary>
    /// Returns the value as invariant-culture digits, or the SQL word NULL when it does not parse
    /// as a long. For example, "42" gives "42" and "4x" gives "NULL", so the query compares VisitID
    /// with NULL and, under default ANSI null settings, finds no row.
    /// </summary>
    private static string SqlNumber(string value)
    {
        long number;
        return long.TryParse(value, out number) ? number.ToString(CultureInfo.InvariantCulture) : "NULL";
    }
    /// <summary>
    /// Sends the age, weight and allergy boxes, with the patient and owner ids held in labels, to
    /// ProcUpdatePatient and ignores any result.
    /// </summary>
    public void UpdatePatient()
    {
        SqlParameter[] MyPara = new SqlParameter[5];

        MyPara[0] = new SqlParameter("@PatientID", lblID.Text);
        MyPara[1] = new SqlParameter("@Age", txtAge.Text);
        MyPara[2] = new SqlParameter("@Weight", txtWeight.Text);
        MyPara[3] = new SqlParameter("@Allergies", txtAllergies.Text);
        MyPara[4] = new SqlParameter("@OwnerID", lblOwnerID.Text);
        
        Util.ProcedureCallForSelect("ProcUpdatePatient", MyPara);
    }
    /// <summary>
    /// Loads the visit row first and then that patient's bird records. Each row returned overwrites
    /// the fields, so if there are several rows, the last row's values remain.
    /// </summary>
    public void getData(object sender, EventArgs e)
    {
        try
        {
            DataTable dtVisit = Util.Select("Select * from VW_PatientVisit where VisitID=" + SqlNumber(lblVisitID.Text) + "");
            ViewState["dtVisit"] = dtVisit;
            foreach (DataRow dRow in dtVisit.Rows)
            {
                lblDocID.Text = dRow["DoctorID"].ToString();
                lblPatientID.Text = dRow["PatientID"].ToString();
                txtPatientName.Text = dRow["PatientName"].ToString();
                txtOwnerName.Text = dRow["OwnerName"].ToString();
                lblOwnerID.Text = dRow["OwnerID"].ToString();
                txtTotalBill.Text = dRow["TotalBill"].ToString();
                txtCharges.Text = dRow["Charges"].ToString();
                txtComplaint.Text = dRow["Complaints"].ToString();
                txtVisitDate.Text = Util.getDateYYMMDD(dRow["VisitDate"].ToString());
                lblDepartment.Text = dRow["DepartmentName"].ToString();
                lblVisitedDepart.Text = dRow["VisitedDepart"].ToString();
                txtPastTreatment.Text = dRow["prevtreat"].ToString();
                // Unlike bindddl, this does not check for a match: a Sex text that has no list
                // item throws, and the catch below shows the message in lblError.
                if (dRow["Sex"].ToString() != "")
                {
                    ddlGender.ClearSelection();
                    ddlGender.Items.FindByText(dRow["Sex"].ToString()).Selected = true;
                }
                txtSpeciesType.Text = "Exotic Bird";
                txtAge.Text = dRow["Age"].ToString();
                txtWeight.Text = dRow["Weight"].ToString();
                txtAllergies.Text = dRow["Allergies"].ToString();
                lblVisitStatus.Text = dRow["VisitStatus"].ToString();
                // Replaces the DepartmentName set above. VisitEntry sends lblDepartment as
                // @Department and lblDepartmentID as @DepartmentName, so both columns are written
                // back unchanged.
                lblDepartment.Text = dRow["Department"].ToString();
                lblDepartmentID.Text = dRow["DepartmentName"].ToString();
                // Style 126 cut to char(10) gives the dates as yyyy-mm-dd text. The table goes
                // into ViewState so that getCurrentData can read it on later postbacks, for
                // example from View_Click.
                DataTable dt = Util.Select("Select *,CONVERT(char(10), VisitDate, 126) as VisitDates,CONVERT(char(10), FollowUp, 126) as FollowUps from tbl_ExoticBirds where PatientID=" + lblPatientID.Text + "");
                ViewState["dtExoticBirds"] = dt;
                RepeaterPatientVisit.DataSource = dt;
                RepeaterPatientVisit.DataBind();
                // Finds the record whose visit date equals the date now shown. An empty result
                // means none exists yet, so the form stays in insert mode.
                string VisitID = Util.SelectFromDataTable("BirdEntryID", dt, "PatientID=" + lblPatientID.Text + " and VisitDate='" + txtVisitDate.Text + "'");
                if (VisitID != "")
                {
                    getCurrentData(VisitID, sender, e);
                }

                // Records from any other day are shown read-only, because the save button is
                // hidden.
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
    /// Inserts one follow-up row for the visit, with its date, the user and the client IP. After
    /// showing the message it rethrows, so the caller's catch also runs.
    /// </summary>
    public void FollowUp()
    {
        try
        {
            SqlParameter[] MyPara = new SqlParameter[5];
            String Insert = "Insert";
            MyPara[0] = new SqlParameter("@QueryType", Insert);
            MyPara[1] = new SqlParameter("@VisitID", lblVisitID.Text);
            MyPara[2] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            MyPara[3] = new SqlParameter("@UserID", lblUserID.Text);
            MyPara[4] = new SqlParameter("@IPAddress", Util.getIpAddress());

            Util.ProcedureCallForSelect("Proc_tbl_FollowUpInsert", MyPara);

        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            throw;
        }
    }
    /// <summary>
    /// Selects the item whose text matches. If there is no match, the current selection is left as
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
    /// Falls back to the item with the text "Other" and puts the unmatched text into the box. The
    /// list must contain an "Other" item, or the selection throws.
    /// </summary>
    public void bindDropdownList(DropDownList ddl, String text, TextBox txt)
    {
        if (ddl.Items.FindByText(text) != null)
        {
            ddl.ClearSelection();
            ddl.Items.FindByText(text).Selected = true;
            txt.Visible = false;
        }
        else
        {
            ddl.ClearSelection();
            ddl.Items.FindByText("Other").Selected = true;
            txt.Text = text;
            txt.Visible = true;
        }
    }
    /// <summary>
    /// Reads the table that getData put in ViewState, so getData must have run on this page
    /// earlier. For example, id "17" gives the filter "BirdEntryID=17"; a non-numeric id makes
    /// DataTable.Select throw.
    /// </summary>
    public void getCurrentData(String BirdEntryID, object sender, EventArgs e)
    {
        DataTable dt = (DataTable)ViewState["dtExoticBirds"];
        foreach (DataRow dRow in dt.Select("BirdEntryID=" + BirdEntryID + ""))
        {
            // lblID holds the record id that btnSave_Click sends as @BirdEntryID when it updates.
            lblID.Text = BirdEntryID.ToString();
            lblPatientID.Text = dRow["PatientID"].ToString();
            txtVisitDate.Text = Util.getDateYYMMDD(dRow["VisitDate"].ToString());
            txtComplaint.Text = dRow["Complaint"].ToString();
            txtAssesment.Text = dRow["Assesment"].ToString();
            txtAdvice.Text = dRow["Advice"].ToString();
            txtFollowUpDate.Text = Util.getDateYYMMDD(dRow["FollowUp"].ToString());
            lblDocID.Text = dRow["DoctorID"].ToString();
            lblUserID.Text = dRow["UserID"].ToString();
            lblVisitID.Text = dRow["VisitID"].ToString();
            bindddl(ddlSpecies, dRow["Species"].ToString());
            txtReproductiveHist.Text = dRow["ReproductiveHist"].ToString();
            bindddl(ddlSource, dRow["Source"].ToString());
            txtLengthOfOwner.Text = dRow["LengthOfOwner"].ToString();
            txtPrevHistory.Text = dRow["PrevHistory"].ToString();
            txtWhenPurchased.Text = dRow["WhenPurchased"].ToString();
            bindddl(ddlEnvironment, dRow["Environment"].ToString());
            ddlEnvironment_SelectedIndexChanged(sender, e);
            // The stored details replace the template text that the call above just wrote.
            txtEnvironmentDetails.Text = dRow["EnvironmentDetails"].ToString();
            txtExposedToLight.Text = dRow["ExposedToLight"].ToString();
            txtCleaningFreq.Text = dRow["CleaningFreq"].ToString();
            txtInteraction.Text = dRow["Interaction"].ToString();
            txtToxinsExposure.Text = dRow["ToxinsExposure"].ToString();
            txtContactWithOtherBird.Text = dRow["ContactWithOtherBird"].ToString();
            txtFeeding.Text = dRow["Feeding"].ToString();
            txtWaterSource.Text = dRow["WaterSource"].ToString();
            txtPrepnStoreMethod.Text = dRow["PrepnStoreMethod"].ToString();
            txtBehaviourChanges.Text = dRow["BehaviourChanges"].ToString();
            bindddl(ddlDischarge, dRow["Discharge"].ToString());
            bindddl(ddlDyspned, dRow["Dyspned"].ToString());
            txtDroppinh.Text = dRow["Dropping"].ToString();
            txtTrauma.Text = dRow["Trauma"].ToString();
            // Replaces the PrevHistory value set above; saving sends this same box as both
            // @PrevHistory and @PrevHist.
            txtPrevHistory.Text = dRow["PrevHist"].ToString();
            txtTentDiag.Text = dRow["TentDiag"].ToString();
            txtTreatment.Text = dRow["Treatment"].ToString();
            txtPrimSigns.Text = dRow["PrimSignObserved"].ToString();
            DataTable DT= Util.Select("Select * from tbl_PatientImages where VisitID="+lblVisitID.Text+"");
            GridPatientImages.DataSource = DT;
            GridPatientImages.DataBind();
            // From now on, saving updates this record instead of inserting a new one.
            btnSave.Text = "Update";
        }
        
        
    }


    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }

    /// <summary>
    /// Empties the first label and writes the message into the second. Callers pass (lblMsg,
    /// lblError) for errors and (lblError, lblMsg) for success, so only one of them shows.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] MyPara = new SqlParameter[39];
            string Insert = "Insert";
            // The mode comes from the button text, which getCurrentData and a first successful
            // insert set to "Update".
            if (btnSave.Text == "Update")
            {
                Insert = "Update";
            }

            MyPara[0] = new SqlParameter("@QueryType", Insert);
            MyPara[1] = new SqlParameter("@BirdEntryID", lblID.Text);
            MyPara[2] = new SqlParameter("@PatientID", lblPatientID.Text);
            MyPara[3] = new SqlParameter("@VisitDate", txtVisitDate.Text);
            MyPara[4] = new SqlParameter("@Complaint", txtComplaint.Text);
            MyPara[5] = new SqlParameter("@Assesment", txtAssesment.Text);
            MyPara[6] = new SqlParameter("@Advice", txtAdvice.Text);
            MyPara[7] = new SqlParameter("@FollowUp", txtFollowUpDate.Text);
            MyPara[8] = new SqlParameter("@DoctorID", lblDocID.Text);
            MyPara[9] = new SqlParameter("@UserID", lblUserID.Text);
            MyPara[10] = new SqlParameter("@VisitID", lblVisitID.Text);
            MyPara[11] = new SqlParameter("@Species", ddlSpecies.SelectedItem.Text);
            MyPara[12] = new SqlParameter("@ReproductiveHist", txtReproductiveHist.Text);
            MyPara[13] = new SqlParameter("@Source", ddlSource.SelectedItem.Text);
            MyPara[14] = new SqlParameter("@LengthOfOwner", txtLengthOfOwner.Text);
            MyPara[15] = new SqlParameter("@PrevHistory", txtPrevHistory.Text);
            MyPara[16] = new SqlParameter("@WhenPurchased", txtWhenPurchased.Text);
            MyPara[17] = new SqlParameter("@Environment", ddlEnvironment.SelectedItem.Text);
            MyPara[18] = new SqlParameter("@EnvironmentDetails", txtEnvironmentDetails.Text);
            MyPara[19] = new SqlParameter("@ExposedToLight", txtExposedToLight.Text);
            MyPara[20] = new SqlParameter("@CleaningFreq", txtCleaningFreq.Text);
            MyPara[21] = new SqlParameter("@Interaction", txtInteraction.Text);
            MyPara[22] = new SqlParameter("@ToxinsExposure", txtToxinsExposure.Text);
            MyPara[23] = new SqlParameter("@ContactWithOtherBird", txtContactWithOtherBird.Text);
            MyPara[24] = new SqlParameter("@Feeding", txtFeeding.Text);
            MyPara[25] = new SqlParameter("@WaterSource", txtWaterSource.Text);
            MyPara[26] = new SqlParameter("@PrepnStoreMethod", txtPrepnStoreMethod.Text);
            MyPara[27] = new SqlParameter("@BehaviourChanges", txtBehaviourChanges.Text);
            MyPara[28] = new SqlParameter("@Discharge", ddlDischarge.SelectedItem.Text);
            MyPara[29] = new SqlParameter("@Dyspned", ddlDyspned.SelectedItem.Text);
            MyPara[30] = new SqlParameter("@Dropping", txtDroppinh.Text);
            MyPara[31] = new SqlParameter("@Trauma", txtTrauma.Text);
            MyPara[32] = new SqlParameter("@PrevHist", txtPrevHistory.Text);
            MyPara[33] = new SqlParameter("@TentDiag", txtTentDiag.Text);
            MyPara[34] = new SqlParameter("@Treatment", txtTreatment.Text);
            MyPara[35] = new SqlParameter("@IPAddress", Util.getIpAddress());
            MyPara[36] = new SqlParameter("@PrimSignObserved", txtPrimSigns.Text);
            MyPara[37] = new SqlParameter("@TotalBill", txtTotalBill.Text);
            MyPara[38] = new SqlParameter("@Charges", txtCharges.Text);
            DataTable DT = Util.ProcedureCallForSelect("Proc_tbl_ExoticBirds", MyPara);
            // The first cell of the procedure's first row is taken as the record id. A result with
            // no rows throws here and is reported by the catch.
            lblID.Text = DT.Rows[0][0].ToString();
            if (lblID.Text != "")
            {

                // VisitEntry and FollowUp both rethrow, so a failure in either is reported below
                // even though the bird record is already saved.
                VisitEntry();
                if (Insert == "Insert")
                {
                    // The follow-up row is added only on the first insert, so later updates do not
                    // create another one.
                    FollowUp();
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
    public void VisitEntry()
    {
        try
        {
            SqlParameter[] MyPara = new SqlParameter[15];

            MyPara[0] = new SqlParameter("@VisitID", lblVisitID.Text);
            MyPara[1] = new SqlParameter("@Complaints", txtComplaint.Text);
            MyPara[2] = new SqlParameter("@Diagnosis", txtTentDiag.Text);
            MyPara[3] = new SqlParameter("@Notes", txtAssesment.Text);
            MyPara[4] = new SqlParameter("@Treatment", txtTreatment.Text);
            MyPara[5] = new SqlParameter("@Phy_Examination", txtAssesment.Text);
            MyPara[6] = new SqlParameter("@Advice", txtAdvice.Text);
            MyPara[7] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            MyPara[8] = new SqlParameter("@VisitStatus", lblVisitStatus.Text);
            MyPara[9] = new SqlParameter("@UserID", lblUserID.Text);
            MyPara[10] = new SqlParameter("@IPAddress", Util.getIpAddress());
            MyPara[11] = new SqlParameter("@DepartmentName", lblDepartmentID.Text);
            MyPara[12] = new SqlParameter("@Department", lblDepartment.Text);
            MyPara[13] = new SqlParameter("@VisitedDepart", lblVisitedDepart.Text);
            MyPara[14] = new SqlParameter("@DoctorID", lblDocID.Text);
            Util.ProcedureCallForSelect("Proc_UpdateVisitMaster", MyPara);

        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            throw;
        }
    }


    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Reloading without a VisitID makes Page_Load send a logged-in doctor to the dashboard.
        Response.Redirect("ExoticBirds.aspx");
    }
    protected void btnShow_Click(object sender, EventArgs e)
    {
        ModalPopupExtender1.Show();
    }
    /// <summary>
    /// Fills the details box with a template for value "1" or "2", empties it for "3", and leaves
    /// it unchanged for any other value.
    /// </summary>
    protected void ddlEnvironment_SelectedIndexChanged(object sender, EventArgs e)
    {

        if (ddlEnvironment.SelectedValue == "1")
        {
            txtEnvironmentDetails.Text = "Setup:- \n Position:- \n Size:- \n Type Of Metal Used in Construction:- \n :-";

        }
        if (ddlEnvironment.SelectedValue == "2")
        {
            txtEnvironmentDetails.Text = "Size:- \n Composition:- \n";
        }
        if (ddlEnvironment.SelectedValue == "3")
        {
            txtEnvironmentDetails.Text = "";
        }
    }
    protected void View_Click(object sender, EventArgs e)
    {
        // The button's CommandArgument carries the BirdEntryID of its repeater row, which selects
        // the record to load.
        String CommandArgument = ((System.Web.UI.WebControls.Button)sender).CommandArgument;
        RepeaterItem uxRepeaterRow = ((System.Web.UI.WebControls.Button)sender).NamingContainer as RepeaterItem;
        getCurrentData(CommandArgument, sender, e);
    }
    protected void btnAppointmentPanelClose_Click(object sender, EventArgs e)
    {
        ModalPopupExtender1.Hide();
    }
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // Opens the print page for the same visit id.
        Response.Redirect("Print.aspx?VisitID=" + lblVisitID.Text + "");
    }
}
