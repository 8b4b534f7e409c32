/*
 * A Web Forms page where a signed-in user whose session role is "Doctor" records a medicine entry
 * for the patient visit named by the VisitID query string. On first load it checks the session,
 * binds the species list, loads the visit's patient details, images and past medicine entries, and
 * fills the form from any entry already saved for the visit date. Saving sends every field to
 * Proc_tbl_MedicineEntry, then updates the visit record and, on the first insert only, stores a
 * follow-up date. Working state lives in ViewState tables and in labels, so the postback handlers
 * depend on Page_Load having run getData first.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.IO;

public partial class MedicineForm :System.Web.UI.Page,  System.Web.SessionState.IRequiresSessionState
{

    /// <summary>
    /// Shared helper used for every database call, date formatting, IP lookup and comma trimming on
    /// this page.
    /// </summary>
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // A session holding at most one key, or no UserName, is treated as not signed in.
                if (Session.Keys.Count <= 1 || System.Web.HttpContext.Current.Session["UserName"] == null)
                {
                   Response.Redirect("LoginPage.aspx");

                }
                // Only the Doctor role with a VisitID continues; every other signed-in case goes
                // to the dashboard.
                if ((System.Web.HttpContext.Current.Session["UserName"] != null)
                    && (System.Web.HttpContext.Current.Request.QueryString["VisitID"] != null) && Session["RoleName"].ToString() == "Doctor")
                {
                    // The urination and defecation templates are written first, so getCurrentData
                    // can later overwrite them with saved text.
                    addDetails();
                    lblUserID.Text = Session["UserID"].ToString();
                    // BindGrid must run before getData, which selects a species by value and calls
                    // the species handler that reads ViewState["dtBreedMasterMain"].
                    BindGrid();
                    // Today's UTC date is only a default; getData replaces it with the stored
                    // visit date when the visit row exists.
                    txtVisitDate.Text = DateTime.UtcNow.ToString("yyyy-MM-dd");
                    lblVisitID.Text = Request.QueryString["VisitID"].ToString();
                    // getData reads the visit id back from lblVisitID, so that label must be set
                    // first.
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
    /// The table never gets rows; only its six column names are used, as headings for the templates
    /// built in addDetails.
    /// </summary>
    public void addColumn()
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("Color");
        dt.Columns.Add("Odour");
        dt.Columns.Add("Consistency");
        dt.Columns.Add("Frequency");
        dt.Columns.Add("Straining");
        dt.Columns.Add("Any Other");
        ViewState["dtColumns"] = dt;
    }

    public void getData(object sender, EventArgs e)
    {
        try
        {
            long visitId;
            // If the label does not parse, visitId stays 0 and the query runs with 0.
            long.TryParse(lblVisitID.Text, out visitId);
            DataTable dtPatient = Util.Select("Select * from VW_PatientVisit where VisitID=" + visitId);
            ViewState["dtVisit"] = dtPatient;
            // Each matching visit row overwrites the same controls, so with several rows the last
            // one wins.
            foreach (DataRow row in dtPatient.Rows)
            {
                lblDocID.Text = row["DoctorID"].ToString();
                lblPatientID.Text = row["PatientID"].ToString();
                txtPatientName.Text = row["PatientName"].ToString();
                txtOwnerName.Text = row["OwnerName"].ToString();
                lblOwnerID.Text = row["OwnerID"].ToString();
                txtComplaint.Text = row["Complaints"].ToString();
                txtVisitDate.Text = Util.getDateYYMMDD(row["VisitDate"].ToString());
                lblDepartment.Text = row["DepartmentName"].ToString();
                lblVisitedDepart.Text = row["VisitedDepart"].ToString();
                txtTotalBill.Text = row["TotalBill"].ToString();
                txtCharges.Text = row["Charges"].ToString();
                // The stored Sex text must match an item in ddlGender; otherwise FindByText
                // returns null and the exception text ends up in lblError.
                if (row["Sex"].ToString() != "")
                {
                    ddlGender.ClearSelection();
                    ddlGender.Items.FindByText(row["Sex"].ToString()).Selected = true;
                }
                // The order matters: the species handler rebinds ddlBreed and the body-part
                // template, then the animal type is selected and its handler sets the feeding
                // template and rebinds the lab-exam list.
                if (row["SpeciesID"].ToString() != "")
                {
                    ddlSpeciesType.ClearSelection();
                    ddlSpeciesType.Items.FindByValue(row["SpeciesID"].ToString()).Selected = true;
                    ddlSpeciesType_SelectedIndexChanged(sender, e);
                    ddlAnimalType.ClearSelection();
                    ddlAnimalType.Items.FindByText(row["SpeciesType"].ToString()).Selected = true;
                    ddlAnimalType_SelectedIndexChanged(sender, e);
                }
                // Breed is selected only after the species handler has rebound ddlBreed to the
                // breeds of that species.
                if (row["BreedID"].ToString() != "")
                {
                    ddlBreed.ClearSelection();
                    ddlBreed.Items.FindByValue(row["BreedID"].ToString()).Selected = true;
                }
                txtAge.Text = row["Age"].ToString();
                txtWeight.Text = row["Weight"].ToString();
                txtAllergies.Text = row["Allergies"].ToString();
                lblVisitStatus.Text = row["VisitStatus"].ToString();
                // lblDepartment is overwritten here with the Department column, and
                // lblDepartmentID holds DepartmentName; VisitEntry and RemoveVisitID use these two
                // values.
                lblDepartment.Text = row["Department"].ToString();
                lblDepartmentID.Text = row["DepartmentName"].ToString();

                // Adds a SrNo column set to 0 to each image row and passes the table through
                // Util.afterDelete before binding.
                DataTable dt = Util.Select("Select 0 as SrNo,* from tbl_PatientImages where VisitID=" + visitId);
                dt = Util.afterDelete(dt);
                GridPatientImages.DataSource = dt;
                GridPatientImages.DataBind();

                long patientId;
                long.TryParse(lblPatientID.Text, out patientId);
                // Style 126 in CONVERT yields yyyy-mm-dd, so VisitDates and FollowUps are
                // ten-character date strings for display; the table is kept in ViewState for
                // getCurrentData.
                DataTable dt1 = Util.Select("Select *,CONVERT(char(10), VisitDate, 126) as VisitDates,CONVERT(char(10), FollowUp, 126) as FollowUps from tbl_MedicineEntry where PatientID=" + patientId);
                ViewState["dtMedicineEntry"] = dt1;
                RepeaterPatientVisit.DataSource = dt1;
                RepeaterPatientVisit.DataBind();

                // Looks up this patient's entry whose VisitDate equals the form date; an empty
                // result leaves the form in Insert mode.
                string val = Util.SelectFromDataTable("MedicineEntryID", dt1, "PatientID=" + patientId + " and VisitDate='" + txtVisitDate.Text.Replace("'", "''") + "'");
                if (val != "")
                {
                    getCurrentData(val);
                }

                // When the visit date is not today, the save button is hidden, so earlier visits
                // can only be viewed here.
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
    /// Stores the follow-up date for the visit; the exception is rethrown, so the caller's catch
    /// writes the final message.
    /// </summary>
    public void FollowUp()
    {
        try
        {
            SqlParameter[] _arrPara = new SqlParameter[5];
            string Query = "Insert";
            _arrPara[0] = new SqlParameter("@QueryType", Query);
            _arrPara[1] = new SqlParameter("@VisitID", lblVisitID.Text);
            _arrPara[2] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            _arrPara[3] = new SqlParameter("@UserID", lblUserID.Text);
            _arrPara[4] = new SqlParameter("@IPAddress", Util.getIpAddress());

            Util.ProcedureCallForSelect("Proc_tbl_FollowUpInsert", _arrPara); ;
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            throw;
        }
    }
    /// <summary>
    /// The full breed master is kept in ViewState and filtered per species in
    /// ddlSpeciesType_SelectedIndexChanged instead of being queried again.
    /// </summary>
    public void BindGrid()
    {
        DataTable dt = Util.ForStoredProcedure("ProcGetBreedMaster");
        ViewState["dtBreedMasterMain"] = dt;
        DataTable dtSpecies = Util.ForStoredProcedure("ProcGetSpeciesMaster");
        ViewState["dtSpeciesMaster"] = dtSpecies;
        ddlSpeciesType.DataSource = dtSpecies;
        ddlSpeciesType.DataTextField = "Species";
        ddlSpeciesType.DataValueField = "SpeciesID";
        ddlSpeciesType.DataBind();
    }
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }
    /// <summary>
    /// Empties the first label and writes the message to the second; callers swap the order to show
    /// either a success or an error message.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }
    /// <summary>
    /// For the six columns this yields six lines, from "Color:- " to "Any Other:- ", in each of the
    /// two text boxes.
    /// </summary>
    public void addDetails()
    {
        addColumn();
        DataTable dt = (DataTable)ViewState["dtColumns"];
        txtUrinationDetails.Text = "";
        txtDefecation.Text = "";
        foreach (DataColumn c in dt.Columns)
        {
            txtUrinationDetails.Text = txtUrinationDetails.Text + c.ColumnName + ":- " + "\n";
            txtDefecation.Text = txtDefecation.Text + c.ColumnName + ":- " + "\n";
        }
    }

    /// <summary>
    /// The button text doubles as the mode flag: "Update" is set by getCurrentData or after a
    /// successful insert, and anything else means Insert.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] _arrPara = new SqlParameter[37];
            string Query = "Insert";
            if (btnSave.Text == "Update")
            {
                Query = "Update";
            }

            _arrPara[0] = new SqlParameter("@QueryType", Query);
            // lblID is empty for a new entry; the procedure returns the entry id in the first cell
            // of its result.
            _arrPara[1] = new SqlParameter("@MedicineEntryID", lblID.Text);
            _arrPara[2] = new SqlParameter("@PatientID", lblPatientID.Text);
            _arrPara[3] = new SqlParameter("@VisitDate", txtVisitDate.Text);
            _arrPara[4] = new SqlParameter("@Complaint", txtComplaint.Text);
            _arrPara[5] = new SqlParameter("@StageOfLactPreg", txtStage.Text);
            _arrPara[6] = new SqlParameter("@MilkYeild", txtMilkYeild.Text);
            _arrPara[7] = new SqlParameter("@NoOfPreg", txtNoPreg.Text);
            _arrPara[8] = new SqlParameter("@FoodIntake", txtFoodOtherSign.Text);
            _arrPara[9] = new SqlParameter("@FeedingPattern", txtFeedingPattern.Text);
            _arrPara[10] = new SqlParameter("@WaterIntake", ddlWaterIntake.Text);
            _arrPara[11] = new SqlParameter("@OtherDetail", txtPastTreatment.Text);
            _arrPara[12] = new SqlParameter("@Rumination", ddlRumination.Text);
            _arrPara[13] = new SqlParameter("@Defecation", ddlDefecation.Text);
            _arrPara[14] = new SqlParameter("@DefecationDetails", txtDefecation.Text);
            _arrPara[15] = new SqlParameter("@Urination", ddlUrination.Text);
            _arrPara[16] = new SqlParameter("@UrinationDetails", txtUrinationDetails.Text);
            _arrPara[17] = new SqlParameter("@Vaccination", ddlVaccination.Text);
            _arrPara[18] = new SqlParameter("@Dworming", ddlDeworming.Text);
            _arrPara[19] = new SqlParameter("@Phy_Examination", txtPhyExamination.Text);
            _arrPara[20] = new SqlParameter("@Assesment", txtAssesment.Text);
            _arrPara[21] = new SqlParameter("@TentativeDiag", txtTentativeDiag.Text);
            _arrPara[22] = new SqlParameter("@Treatment", txtTreatment.Text);
            _arrPara[23] = new SqlParameter("@Advice", txtAdvice.Text);
            _arrPara[24] = new SqlParameter("@FollowUp", txtFollowUpDate.Text);
            _arrPara[25] = new SqlParameter("@DoctorID", lblUserID.Text);
            _arrPara[26] = new SqlParameter("@OtherSymptoms", txtOtherSymp.Text);
            _arrPara[27] = new SqlParameter("@Miscellaneous", txtMisc.Text);
            _arrPara[28] = new SqlParameter("@UserID", lblUserID.Text);
            _arrPara[29] = new SqlParameter("@VisitID", lblVisitID.Text);
            _arrPara[30] = new SqlParameter("@IPAddress", Util.getIpAddress());
            // These two parameters are always sent as empty strings.
            _arrPara[31] = new SqlParameter("@FoodIntakeOther", "");
            _arrPara[32] = new SqlParameter("@WaterIntakeOther", "");
            _arrPara[33] = new SqlParameter("@BodyPartDetails", txtBodyPartDetails.Text);
            // Selected lab exams are sent as one comma-joined string of item values.
            _arrPara[34] = new SqlParameter("@LabExam", getPageList(chkLabExam));

            _arrPara[35] = new SqlParameter("@LastTimeSimilarSymptoms", txtLastTimeSimilarSymptoms.Text);
            _arrPara[36] = new SqlParameter("@ChangeInDiet", txtChangeInDiet.Text);
            DataTable dt = Util.ProcedureCallForSelect("Proc_tbl_MedicineEntry", _arrPara); ;

            // An empty result table makes this index throw, and the catch below shows the message.
            lblID.Text = dt.Rows[0][0].ToString();
            if (lblID.Text != "")
            {
                // The visit record is updated on both insert and update, while FollowUp runs only
                // on the first insert of this entry.
                this.VisitEntry();
                if (Query == "Insert")
                {
                    FollowUp();
                    btnSave.Text = "Update";
                }
                // The same success text is shown for insert and update.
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
    /// Turns each ImgPath into a physical path: "~/Images/a.jpg" becomes "./Images/a.jpg", which
    /// MapPath resolves relative to this page's folder.
    /// </summary>
    public DataTable UpdatePath(DataTable dt)
    {
        foreach (DataRow row in dt.Rows)
        {
            string path;
            path = Server.MapPath(row["ImgPath"].ToString().Replace("~", "."));
            row["ImgPath"] = path;
            // AcceptChanges marks the edited row as unchanged so the table carries no pending
            // changes.
            row.AcceptChanges();
            dt.AcceptChanges();
        }
        return dt;
    }

    /// <summary>
    /// With items 3 and 7 selected the loop builds ",3,7", which is handed to Util.RemoveComma
    /// before returning.
    /// </summary>
    public String getPageList(CheckBoxList chk)
    {
        string val = "";
        foreach (ListItem li in chk.Items)
        {
            if (li.Selected == true)
            {
                val = val + "," + li.Value;
            }
        }
        val = Util.RemoveComma(val);
        return val;
    }
    /// <summary>
    /// Reads the medicine entries that getData stored in ViewState, so it works only after getData
    /// has run in an earlier request or this one.
    /// </summary>
    public void getCurrentData(string MedicineEntryID)
    {
        DataTable dt = (DataTable)ViewState["dtMedicineEntry"];
        // The id is placed directly in a DataTable.Select filter, so it must be a numeric
        // MedicineEntryID.
        foreach (DataRow row in dt.Select("MedicineEntryID=" + MedicineEntryID))
        {
            lblID.Text = row["MedicineEntryID"].ToString();
            lblPatientID.Text = row["PatientID"].ToString();
            txtVisitDate.Text = Util.getDateYYMMDD(row["VisitDate"].ToString());
            txtComplaint.Text = row["Complaint"].ToString();
            txtStage.Text = row["StageOfLactPreg"].ToString();
            txtMilkYeild.Text = row["MilkYeild"].ToString();
            txtNoPreg.Text = row["NoOfPreg"].ToString();
            txtLastTimeSimilarSymptoms.Text = row["LastTimeSimilarSymptoms"].ToString();
            txtChangeInDiet.Text = row["ChangeInDiet"].ToString();
            txtFoodOtherSign.Text = row["FoodIntake"].ToString();
            // Setting Text on a DropDownList selects the item whose value matches the stored text.
            ddlWaterIntake.Text = row["WaterIntake"].ToString();
            ddlRumination.Text = row["Rumination"].ToString();
            ddlDefecation.Text = row["Defecation"].ToString();
            ddlUrination.Text = row["Urination"].ToString();
            txtDefecation.Text = row["DefecationDetails"].ToString();
            txtUrinationDetails.Text = row["UrinationDetails"].ToString();
            ddlVaccination.Text = row["Vaccination"].ToString();
            ddlDeworming.Text = row["Dworming"].ToString();
            txtPhyExamination.Text = row["Phy_Examination"].ToString();
            txtAssesment.Text = row["Assesment"].ToString();
            txtTentativeDiag.Text = row["TentativeDiag"].ToString();
            txtTreatment.Text = row["Treatment"].ToString();
            txtAdvice.Text = row["Advice"].ToString();
            txtFollowUpDate.Text = Util.getDateYYMMDD(row["FollowUp"].ToString());
            txtOtherSymp.Text = row["OtherSymptoms"].ToString();
            txtMisc.Text = row["Miscellaneous"].ToString();
            lblVisitID.Text = row["VisitID"].ToString();
            txtBodyPartDetails.Text = row["BodyPartDetails"].ToString();
            chkLabExam.ClearSelection();
            String Val = row["LabExam"].ToString();
            if (Val != "")
            {
                // Every stored lab-exam id must exist in chkLabExam, which
                // ddlAnimalType_SelectedIndexChanged binds for the current animal type.
                if (Val.Contains(','))
                {
                    String[] lablValue = Val.Split(',');
                    foreach (String xx in lablValue)
                    {
                        chkLabExam.Items.FindByValue(xx).Selected = true;
                    }
                }
                else
                {
                    chkLabExam.Items.FindByValue(Val).Selected = true;
                }
            }

            // Loading a saved entry switches btnSave_Click to Update mode.
            btnSave.Text = "Update";
        }
    }

    protected void View_Click(object sender, EventArgs e)
    {
        // The clicked button's CommandArgument is used as the MedicineEntryID to load.
        string cmdValue = (sender as Button).CommandArgument;
        getCurrentData(cmdValue);
    }

    /// <summary>
    /// Copies the entry's summary into the visit record through Proc_UpdateVisitMaster; status,
    /// departments and doctor ids come from labels that RemoveVisitID can rewrite, and
    /// Phy_Examination is always sent empty.
    /// </summary>
    public void VisitEntry()
    {
        try
        {
            SqlParameter[] _arrPara = new SqlParameter[15];

            _arrPara[0] = new SqlParameter("@VisitID", lblVisitID.Text);
            _arrPara[1] = new SqlParameter("@Complaints", txtComplaint.Text);
            _arrPara[2] = new SqlParameter("@Diagnosis", txtTentativeDiag.Text);
            _arrPara[3] = new SqlParameter("@Notes", txtMisc.Text);
            _arrPara[4] = new SqlParameter("@Treatment", txtTreatment.Text);
            _arrPara[5] = new SqlParameter("@Phy_Examination", "");
            _arrPara[6] = new SqlParameter("@Advice", txtAdvice.Text);
            _arrPara[7] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            _arrPara[8] = new SqlParameter("@VisitStatus", lblVisitStatus.Text);
            _arrPara[9] = new SqlParameter("@UserID", lblUserID.Text);
            _arrPara[10] = new SqlParameter("@IPAddress", Util.getIpAddress());
            _arrPara[11] = new SqlParameter("@DepartmentName", lblDepartmentID.Text);
            _arrPara[12] = new SqlParameter("@Department", lblDepartment.Text);
            _arrPara[13] = new SqlParameter("@VisitedDepart", lblVisitedDepart.Text);
            _arrPara[14] = new SqlParameter("@DoctorID", lblDocID.Text);

            Util.ProcedureCallForSelect("Proc_UpdateVisitMaster", _arrPara); ;
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            throw;
        }
    }

    public void RemoveVisitID()
    {
        string Deptname = lblDepartmentID.Text;
        string DeptStatus = lblDepartment.Text;
        // Removes the current user from a comma list of doctor ids: with lblDocID "12,15" and user
        // 15, the split gives 12 and 15, the filter keeps 12, and the label becomes "12".
        if (lblDocID.Text.Contains(',') && lblDocID.Text.Contains(lblUserID.Text))
        {
            lblDocID.Text = String.Join(",", lblDocID.Text.Split(',').Where(id => id.Trim() != lblUserID.Text));
            lblDocID.Text = Util.RemoveComma(lblDocID.Text);
        }

        // Applies only when both department strings hold several entries. For example "Small
        // Animal Medicine,Surgery" drops the medicine name, leaving ",Surgery", which is passed to
        // Util.RemoveComma.
        if (Deptname.Contains(',') && DeptStatus.Contains(','))
        {
            if (Deptname.Contains("Large Animal Medicine"))
            {
                Deptname = Deptname.Replace("Large Animal Medicine", "");
            }
            if (Deptname.Contains("Small Animal Medicine"))
            {
                Deptname = Deptname.Replace("Small Animal Medicine", "");
            }
            Deptname = Util.RemoveComma(Deptname);
            lblDepartmentID.Text = Deptname;

            // The session's VisitedDepart text is removed from the department status and appended
            // to lblVisitedDepart, and the visit goes back to Pending; otherwise it is marked
            // Attended.
            string Existing = Session["VisitedDepart"].ToString();
            DeptStatus = DeptStatus.Replace(Existing, "");

            DeptStatus = Util.RemoveComma(DeptStatus);
            lblDepartment.Text = DeptStatus;
            lblVisitStatus.Text = "Pending";
            lblVisitedDepart.Text = lblVisitedDepart.Text + "," + Existing;
            lblVisitedDepart.Text = Util.RemoveComma(lblVisitedDepart.Text);
        }
        else
            lblVisitStatus.Text = "Attended";

    }

    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Reloads without a VisitID, so Page_Load sends every signed-in user to the dashboard.
        Response.Redirect("MedicineForm.aspx");
    }

    /// <summary>
    /// Splits the text box value on '#': "17#Rex" puts 17 in the label and Rex in the box; text
    /// with no '#' goes wholly into the label and the box keeps it, and any parts after the second
    /// are ignored.
    /// </summary>
    public void splitString(String str, TextBox txt, Label id)
    {
        id.Text = "";
        string sName = txt.Text;
        string[] words;
        words = sName.Split('#');
        if (words.Length > 0)
        {
            int i = 0;
            foreach (string name in words)
            {
                if (i == 0) { id.Text = name.ToString(); }
                else if (i == 1) { txt.Text = name.ToString(); }
                i++;
            }
        }
    }

    protected void txtOwnerName_TextChanged(object sender, EventArgs e)
    {
        splitString(txtOwnerName.Text, txtOwnerName, lblOwnerID);
        // The owner id taken from the split is also kept in the session.
        Session["OwnerID"] = lblOwnerID.Text;

    }
    protected void txtPatientName_TextChanged(object sender, EventArgs e)
    {
        splitString(txtPatientName.Text, txtPatientName, lblPatientID);
    }
    protected void ddlAnimalType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The Large panel shows only for the item text "Large"; the Equine check below compares
        // the selected value instead, and overrides the panels when it matches.
        if (ddlAnimalType.SelectedItem.Text == "Large")
        {
            Large.Visible = true;
            Equine.Visible = false;
            txtFeedingPattern.Text = "Greens:- " + "\n" + "Dry Fodder:- " + "\n" + "Concentrates:- " + "\n" + "Supplements:- " + "\n" + "Miscellaneous:-";
        }
        else
        {
            Large.Visible = false;
            txtFeedingPattern.Text = "What do you feed:- " + "\n" + "How Many Times:- " + "\n" + "Any Change in Food:- " + "\n" + "Miscellaneous:-";
        }

        if (ddlAnimalType.Text == "Equine")
        {
            Large.Visible = false;
            Equine.Visible = true;
        }

        // Lab exams are those marked for Both or for the selected animal type text.
        DataTable dtLabExam = Util.Select("Select * from tbl_LabExamMaster where LabExamFor='Both' or LabExamFor=N'" + QuoteLiteral(ddlAnimalType.SelectedItem.Text) + "'");
        chkLabExam.DataSource = dtLabExam;
        chkLabExam.DataTextField = "LabExamName";
        chkLabExam.DataValueField = "LabExamID";
        chkLabExam.DataBind();




    }
    protected void ddlSpeciesType_SelectedIndexChanged(object sender, EventArgs e)
    {
        DataTable dt = (DataTable)ViewState["dtBreedMasterMain"];
        DataRow[] rows = dt.Select("SpeciesID=" + ddlSpeciesType.SelectedValue);
        // CopyToDataTable throws on an empty row array, so a species without breeds binds an empty
        // clone with the same columns.
        DataTable dtNew = rows.Length > 0 ? rows.CopyToDataTable() : dt.Clone();
        ddlBreed.DataSource = dtNew;
        ddlBreed.DataTextField = "Breed";
        ddlBreed.DataValueField = "BreedID";
        ddlBreed.DataBind();

        txtBodyPartDetails.Text = "";
        // Rebuilds the body-part template from tbl_SpeciesPartDetails for every species: Details
        // "Eyes,Ears" under part Head yields "• Head", "Eyes:-" and "Ears:-" lines.
        DataTable dtPartName = Util.Select("Select * from tbl_SpeciesPartDetails");
        foreach (DataRow dr in dtPartName.Rows)
        {
            string partName = "• " + dr["SpeciesPartName"].ToString();
            string part = dr["Details"].ToString();
            string Str = "";
            // Details without a comma add only the bullet heading, with no sub-lines.
            if (part.Contains(',')) {
                string[] partAry = part.Split(',');
                for (int i = 0; i < partAry.Length; i++)
                {
                    Str = Str + partAry[i] + ":-" + "\n";
                }
            }
            txtBodyPartDetails.Text = txtBodyPartDetails.Text+ partName + "\n" + Str ;
        }

    }




    protected void btnShow_Click(object sender, EventArgs e)
    {
        // Loads the physical-examination items for the selected animal type and shows the panel;
        // each row's options are filled in RepeaterPhyExam_ItemDataBound.
        DataTable dt = Util.Select("Select * from tbl_PhyEXamination where AnimalType=N'" + QuoteLiteral(ddlAnimalType.SelectedItem.Text) + "'");
        ViewState["dtPhy"] = dt;
        RepeaterPhyExam.DataSource = dt;
        RepeaterPhyExam.DataBind();
        PhyExamination.Visible = true;
    }

    /// <summary>
    /// Doubles single quotes for a SQL literal, so O'Neil becomes O''Neil, and null becomes an
    /// empty string.
    /// </summary>
    private static string QuoteLiteral(string value)
    {
        return (value ?? "").Replace("'", "''");
    }

    /// <summary>
    /// Turns each repeater row into "label:- chosen option" followed by a newline, ends with an
    /// "Any Other Symptoms:- " line, then hides the panel.
    /// </summary>
    protected void btnClose_Click(object sender, EventArgs e)
    {
        string val = "";
        Label lblPhyExamination;
        DropDownList ddlDetails;
        foreach (RepeaterItem item in RepeaterPhyExam.Items)
        {
            lblPhyExamination = (Label)item.FindControl("lblPhyExamination");
            ddlDetails = (DropDownList)item.FindControl("ddlDetails");
            val = val + lblPhyExamination.Text + ":- " + ddlDetails.SelectedItem.Text + "\n";
        }
        txtPhyExamination.Text = val + "Any Other Symptoms:- ";
        PhyExamination.Visible = false;
    }
    /// <summary>
    /// Splits the row's comma list into dropdown options with the same value and text:
    /// "Normal,Abnormal" gives two items.
    /// </summary>
    protected void RepeaterPhyExam_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        Label Details = (Label)e.Item.FindControl("lblDetails");
        string Op = Details.Text;

        DropDownList ddlDetails = (DropDownList)e.Item.FindControl("ddlDetails");

        string[] words = Op.Split(',');

        DataTable dtNew = new DataTable();
        dtNew.Columns.Add("Value");
        dtNew.Columns.Add("Text");

        for (int i = 0; i < words.Length; i++)
        {
            DataRow row = dtNew.NewRow();
            row["Value"] = words[i].ToString();
            row["Text"] = words[i].ToString();
            dtNew.Rows.Add(row);
            row.AcceptChanges();
            dtNew.AcceptChanges();
        }
        ddlDetails.DataSource = dtNew;
        ddlDetails.DataTextField = "Text";
        ddlDetails.DataValueField = "Value";
        ddlDetails.DataBind();

    }
    protected void btnAppointmentPanelClose_Click(object sender, EventArgs e)
    {
        // Closes the appointment popup.
        ModalPopupExtender1.Hide();
    }
    protected void btnAppointment_Click(object sender, EventArgs e)
    {
        // Opens the appointment popup.
        ModalPopupExtender1.Show();
    }
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // Passes the current visit id to the print page.
        Response.Redirect("Print.aspx?VisitID=" + lblVisitID.Text);
    }
    protected void lnkPath_Click(object sender, EventArgs e)
    {
        string path = (sender as LinkButton).CommandArgument;
        string Path = ResolveUrl(path);
        // ResolveUrl turns a "~" path into a client URL, and JavaScriptStringEncode escapes it so
        // the path cannot break out of the quoted script string.
        Response.Write("<script>window.open('" + HttpUtility.JavaScriptStringEncode(Path) + "','_blank');</script>");
    }
}
