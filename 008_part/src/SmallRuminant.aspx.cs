/*
 * Runs the doctor's entry form for a small-ruminant visit. On the first request it checks the
 * session, fills the text templates, binds the lab-exam and species lists, then loads the visit
 * through getData. If the patient already has a tbl_Ruminant record on that visit date,
 * getCurrentData fills the form from it and turns Save into Update. Tables are kept in ViewState
 * between postbacks: breeds for filtering by species, the patient's ruminant records for
 * View_Click, and physical-exam rows. btnSave_Click sends every field to one stored procedure, and
 * the button text decides whether it inserts or updates.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using UtilFunction;
using System.Data.SqlClient;
using System.IO;
using System.Linq;

public partial class SmallRuminant : System.Web.UI.Page
{
    /// <summary>
    /// Helper instance that every database, date and formatting call in the page goes through; a
    /// new one is created with each page object, so once per request.
    /// </summary>
    UtilFunctions Util = new UtilFunctions();

    /// <summary>
    /// Only the first GET sets the form up; on postbacks the controls and the ViewState tables keep
    /// their values.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // Response.Redirect with one argument ends the response, so the setup below runs
                // only for a session that has a user name and more than one key.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }
                // Setup needs a VisitID in the query string and the Doctor role; without them the
                // form stays empty. A missing RoleName throws, and the catch shows the message.
                if (HttpContext.Current.Session["UserName"] != null && HttpContext.Current.Request.QueryString["VisitID"] != null && Session["RoleName"].ToString()=="Doctor")
                {
                    // Seeds the feeding text box with one "Name:- " heading per line for the
                    // doctor to complete; getCurrentData overwrites it when a saved record exists.
                    txtFeedingPattern.Text = "Greens:- \nDry Fodder:- \nConcentrates:- \nSupplements:- \nMiscellaneous:-";
                    addDetails();
                    lblUserID.Text = Session["UserID"].ToString();
                    // BindGrid must run before getData. getData selects a species and calls
                    // ddlSpeciesType_SelectedIndexChanged, which reads dtBreedMasterMain from
                    // ViewState; that table is only stored by BindGrid.
                    BindGrid();
                    // Today's UTC date in yyyy-MM-dd is only a default; getData replaces it with
                    // the visit date when the visit row is found.
                    txtVisitDate.Text = DateTime.UtcNow.ToString("yyyy-MM-dd");
                    lblVisitID.Text = Request.QueryString["VisitID"].ToString();
                    // getData reads lblVisitID, so the label has to be set on the line above
                    // first.
                    getData(sender,e);
                }
            }
            catch (Exception ex)
            {
                // Argument order blanks the success label and puts the exception text in the error
                // label.
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }
    }

    /// <summary>
    /// Wraps a value in single quotes and doubles any quote inside it, with null treated as empty;
    /// for example O'Hara becomes 'O''Hara'.
    /// </summary>
    private static string SqlQuote(string value)
    {
        return "'" + (value ?? "").Replace("'", "''") + "'";
    }

    /// <summary>
    /// The table holds no rows; only its column names are used, as the headings that addDetails
    /// writes into the templates.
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
    /// <summary>
    /// Copies the visit view row into the controls, rebinds dependent lists, and loads the
    /// patient's ruminant records. If there are several rows, each one overwrites the controls and
    /// the last row wins. With no rows nothing changes and Save stays visible.
    /// </summary>
    public void getData(Object sender,EventArgs e)
    {
        try
        {
            DataTable dt = Util.Select("Select * from VW_PatientVisit where VisitID=" + SqlQuote(lblVisitID.Text));
            ViewState["dtVisit"] = dt;
            foreach (DataRow dr in dt.Rows)
            {
                lblDocID.Text = dr["DoctorID"].ToString();
                lblPatientID.Text = dr["PatientID"].ToString();
                txtPatientName.Text = dr["PatientName"].ToString();
                txtOwnerName.Text = dr["OwnerName"].ToString();
                lblOwnerID.Text = dr["OwnerID"].ToString();
                txtComplaint.Text = dr["Complaints"].ToString();
                // The visit date is formatted through getDateYYMMDD. The record lookup and the
                // today check below compare it as text, so the format has to match theirs.
                txtVisitDate.Text = Util.getDateYYMMDD(dr["VisitDate"].ToString());
                lblDepartment.Text = dr["DepartmentName"].ToString();
                lblVisitedDepart.Text = dr["VisitedDepart"].ToString();
                txtTotalBill.Text = dr["TotalBill"].ToString();
                txtCharges.Text = dr["Charges"].ToString();

                

                // ClearSelection comes first because a DropDownList cannot render with two
                // selected items. FindByText returns null for a value that is not in the list, so
                // setting Selected then throws, the catch runs, and the remaining fields stay
                // unfilled.
                if (dr["Sex"].ToString() != "")
                {
                    ddlGender.ClearSelection();
                    ddlGender.Items.FindByText(dr["Sex"].ToString()).Selected = true;
                }
                if (dr["SpeciesID"].ToString() != "")
                {
                    ddlSpeciesType.ClearSelection();
                    ddlSpeciesType.Items.FindByValue(dr["SpeciesID"].ToString()).Selected = true;
                    // The species handler is called directly to rebind the breed list for this
                    // species, before the breed is selected below; with the order reversed,
                    // FindByValue would search the wrong list.
                    ddlSpeciesType_SelectedIndexChanged(sender,e);
                }

                // The lab-exam list is rebound here so that getCurrentData marks its saved exams
                // on fresh items for the current animal type.
                DataTable dtLabExam = Util.Select("Select * from tbl_LabExamMaster where LabExamFor='Both' or LabExamFor=" + SqlQuote(ddlAnimalType.SelectedItem.Text));
                chkLabExam.DataSource = dtLabExam;
                chkLabExam.DataTextField = "LabExamName";
                chkLabExam.DataValueField = "LabExamID";
                chkLabExam.DataBind();

                if (dr["BreedID"].ToString() != "")
                {
                    ddlBreed.ClearSelection();
                    ddlBreed.Items.FindByValue(dr["BreedID"].ToString()).Selected = true;
                }
                
                txtAge.Text = dr["Age"].ToString();
                txtWeight.Text = dr["Weight"].ToString();
                txtAllergies.Text = dr["Allergies"].ToString();
                lblVisitStatus.Text = dr["VisitStatus"].ToString();
                lblDepartment.Text = dr["Department"].ToString();
                lblDepartmentID.Text = dr["DepartmentName"].ToString();

                // Every image row gets a constant SrNo of 0 before the table is passed to
                // Util.afterDelete and bound to the image grid.
                DataTable dtDocImg = Util.Select("Select 0 as SrNo,* from tbl_PatientImages where VisitID=" + SqlQuote(lblVisitID.Text));

                dtDocImg = Util.afterDelete(dtDocImg);

                GridPatientImages.DataSource = dtDocImg;
                GridPatientImages.DataBind();

                // Loads the patient's records from every visit, not just this one. Style 126 turns
                // VisitDate and FollowUp into yyyy-MM-dd text columns. The table is kept in
                // ViewState so getCurrentData and View_Click can filter it without querying again.
                DataTable dtMedEntry = Util.Select("Select *,CONVERT(char(10), VisitDate, 126) as VisitDates,CONVERT(char(10), FollowUp, 126) as FollowUps from tbl_Ruminant where PatientID=" + SqlQuote(lblPatientID.Text));
                ViewState["dtRuminant"] = dtMedEntry;

                // DataTable filter: PatientID is compared as a number and VisitDate as text, so a
                // saved record matches only when its date text equals the text box value exactly.
                // An empty result means no record for today's visit.
                string ID = Util.SelectFromDataTable("RuminantID", dtMedEntry, "PatientID=" + lblPatientID.Text + " and VisitDate='" + txtVisitDate.Text + "'");

                if (ID != "")
                {
                    getCurrentData(ID);
                }

                // Records from another day are read-only: Save stays visible only when the shown
                // visit date equals today's date as returned by Util.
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
    /// Rewrites each row's ImgPath from an app-relative "~/x/y.jpg" to "./x/y.jpg" and maps that to
    /// a physical path, relative to this page's folder. AcceptChanges then leaves the rows marked
    /// unchanged.
    /// </summary>
    public DataTable UpdatePath(DataTable dt)
    {
        string path;
        foreach(DataRow dr in dt.Rows)
        {
            path = Server.MapPath(dr["ImgPath"].ToString().Replace("~","."));

            dr["ImgPath"] = path;
            dr.AcceptChanges();
            dt.AcceptChanges();
        }
        return dt;
    }

    /// <summary>
    /// Inserts a follow-up for the visit with the follow-up date exactly as typed. The table the
    /// procedure returns is ignored, and a failure only shows in lblError.
    /// </summary>
    public void FollowUp()
    {
        try
        {
            SqlParameter[] param = new SqlParameter[5];

            string queryType = "Insert";
            param[0] = new SqlParameter("@QueryType", queryType);
            param[1] = new SqlParameter("@VisitID", lblVisitID.Text);
            param[2] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            param[3] = new SqlParameter("@UserID", lblUserID.Text);
            param[4] = new SqlParameter("@IPAddress", Util.getIpAddress());
            Util.ProcedureCallForSelect("Proc_tbl_FollowUpInsert", param);
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }
    /// <summary>
    /// Binds the lab exams for the current animal type and the species list. The full breed table
    /// is stored in ViewState so the species handler can filter it on later postbacks without a
    /// database call.
    /// </summary>
    public void BindGrid()
    {
        DataTable dt = Util.Select("Select * from tbl_LabExamMaster where LabExamFor='Both' or LabExamFor=" + SqlQuote(ddlAnimalType.SelectedItem.Text));
        chkLabExam.DataSource = dt;
        chkLabExam.DataTextField = "LabExamName";
        chkLabExam.DataValueField = "LabExamID";
        chkLabExam.DataBind();

        DataTable dtBreed = Util.ForStoredProcedure("ProcGetBreedMaster");
        ViewState["dtBreedMasterMain"] = dtBreed;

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
    /// Empties the first label and writes the message to the second. Error calls pass (lblMsg,
    /// lblError) and success calls pass (lblError, lblMsg), so only one of the two shows text.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }

    /// <summary>
    /// Writes the same six headings into both templates, each followed by ":- " and a line break,
    /// from "Color:- " down to "Any Other:- ".
    /// </summary>
    public void addDetails()
    {
        addColumn();
        DataTable dtColumns = (DataTable)ViewState["dtColumns"];
        txtUrinationDetails.Text = "";
        txtDefecation.Text = "";
        foreach (DataColumn dc in dtColumns.Columns)
        {
            txtUrinationDetails.Text = txtUrinationDetails.Text + dc.ColumnName + ":- \n";
            txtDefecation.Text = txtDefecation.Text + dc.ColumnName + ":- \n";
        }
    }


    /// <summary>
    /// Saves every form field through Proc_tbl_Ruminant. The array size must match the 71 entries
    /// filled below, or the procedure call receives an empty slot.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] param = new SqlParameter[71];

            string queryType = "Insert";
            // The button text is the only mode flag. getCurrentData or a successful insert sets it
            // to Update, so a second click updates the record whose id is in lblID instead of
            // adding another.
            if (btnSave.Text == "Update")
            {
                queryType = "Update";
            }
            param[0] = new SqlParameter("@QueryType", queryType);
            // On an insert lblID is still empty; on an update it holds the RuminantID that
            // getCurrentData or the previous save put there.
            param[1] = new SqlParameter("@RuminantID", lblID.Text);
            param[2] = new SqlParameter("@PatientID", lblPatientID.Text);
            param[3] = new SqlParameter("@VisitDate", txtVisitDate.Text);
            param[4] = new SqlParameter("@Complaint", txtComplaint.Text);
            param[5] = new SqlParameter("@StageOfLactPreg", txtStageOfLactPreg.Text);
            param[6] = new SqlParameter("@NoOfPreg", "");
            param[7] = new SqlParameter("@FoodIntake", txtFoodOtherSign.Text);
            param[8] = new SqlParameter("@FeedingPattern", txtFeedingPattern.Text);
            param[9] = new SqlParameter("@WaterIntake", ddlWaterIntake.Text);
            param[10] = new SqlParameter("@Rumination", ddlRumination.Text);
            param[11] = new SqlParameter("@Defecation", txtDefecation.Text);
            param[12] = new SqlParameter("@DefecationDetails", ddlDefecation.Text);
            param[13] = new SqlParameter("@Urination", ddlUrination.Text);
            param[14] = new SqlParameter("@UrinationDetails", txtUrinationDetails.Text);
            param[15] = new SqlParameter("@Vaccination", ddlVaccination.Text);
            param[16] = new SqlParameter("@Dworming", ddlDeworming.Text);
            param[17] = new SqlParameter("@Phy_Examination", txtPhyExamination.Text);
            param[18] = new SqlParameter("@Assesment", txtAssesment.Text);
            param[19] = new SqlParameter("@TentativeDiag", txtTentativeDiag.Text);
            param[20] = new SqlParameter("@Treatment", txtTreatment.Text);
            param[21] = new SqlParameter("@Advice", txtAdvice.Text);
            param[22] = new SqlParameter("@FollowUp", txtFollowUpDate.Text);
            param[23] = new SqlParameter("@DoctorID", lblDocID.Text);
            param[24] = new SqlParameter("@OtherSymptoms", txtOtherSymp.Text);
            param[25] = new SqlParameter("@Miscellaneous", txtMisc.Text);
            param[26] = new SqlParameter("@UserID", lblUserID.Text);
            param[27] = new SqlParameter("@VisitID", lblVisitID.Text);
            param[28] = new SqlParameter("@BodyPartDetails", txtBodyPartDetails.Text);
            // The checked lab exams travel as one comma-separated ID string, the same format
            // getCurrentData splits when reloading.
            param[29] = new SqlParameter("@LabExam", getPageList(chkLabExam));
            param[30] = new SqlParameter("@DaysPassedSinceFirstSign", txtDaysPassedSinceFirstSign.Text);
            param[31] = new SqlParameter("@TotalBill", txtTotalBill.Text);
            param[32] = new SqlParameter("@Charges", txtCharges.Text);
            param[33] = new SqlParameter("@PrimarySymptoms", txtPrimarySymptoms.Text);
            param[34] = new SqlParameter("@PrimaryTreatment", txtPrimaryTreatment.Text);
            param[35] = new SqlParameter("@UtilityOfAnimal", txtUtilityOfAnimal.Text);
            param[36] = new SqlParameter("@ScaleOfPractice", txtScaleOfPractice.Text);
            param[37] = new SqlParameter("@ManagedBy", txtManagedBy.Text);
            param[38] = new SqlParameter("@AccessToVetService", txtAccessToVetService.Text);
            param[39] = new SqlParameter("@NoOfSmallRuminants", txtNoOfSmallRuminants.Text);
            param[40] = new SqlParameter("@AffectedAnimals", txtAffectedAnimals.Text);
            param[41] = new SqlParameter("@Infrastructure", txtInfrastructure.Text);
            param[42] = new SqlParameter("@Zone", txtZone.Text);
            param[43] = new SqlParameter("@SupplementsGiven", txtSupplementsGiven.Text);
            param[44] = new SqlParameter("@SymptomsAssociatedWithFeedingPattern", txtSymptomsAssociatedWithFeedingPattern.Text);
            param[45] = new SqlParameter("@FeedingSymptoms", txtFeedingSymptoms.Text);
            param[46] = new SqlParameter("@SkinProblems", txtSkinProblems.Text);
            param[47] = new SqlParameter("@SkingCondition", txtSkingCondition.Text);
            param[48] = new SqlParameter("@HairFallPatterns", txtHairFallPatterns.Text);
            param[49] = new SqlParameter("@CombingPattern", txtCombingPattern.Text);
            param[50] = new SqlParameter("@Shearing", txtShearing.Text);
            param[51] = new SqlParameter("@PresentClimiaticCondition", txtPresentClimiaticCondition.Text);
            param[52] = new SqlParameter("@GynaecologicalProblems", txtGynaecologicalProblems.Text);
            param[53] = new SqlParameter("@Wound", txtWound.Text);
            param[54] = new SqlParameter("@WoundPosition", txtWoundPosition.Text);
            param[55] = new SqlParameter("@TypeOfWound", txtTypeOfWound.Text);
            param[56] = new SqlParameter("@Discription", txtDiscription.Text);
            param[57] = new SqlParameter("@PrimaryFirstAidDone", txtPrimaryFirstAidDone.Text);
            param[58] = new SqlParameter("@CanAnimalLickThatArea", txtCanAnimalLickThatArea.Text);
            param[59] = new SqlParameter("@TreatmentByMedicine", txtTreatmentByMedicine.Text);
            param[60] = new SqlParameter("@VaccineTaken", txtVaccineTaken.Text);
            param[61] = new SqlParameter("@ChangeInBehaviourAfterWound", txtChangeInBehaviourAfterWound.Text);
            param[62] = new SqlParameter("@AccessibleToFlies", txtAccessibleToFlies.Text);
            param[63] = new SqlParameter("@Dystocia", txtDystocia.Text);
            param[64] = new SqlParameter("@RepeatBreedingSyndrome", txtRepeatBreedingSyndrome.Text);
            param[65] = new SqlParameter("@LowSpermCount", txtLowSpermCount.Text);
            param[66] = new SqlParameter("@ProblemsRelatedToUterus", txtProblemsRelatedToUterus.Text);
            param[67] = new SqlParameter("@PreviousTreatment", txtPreviousTreatment.Text);
            param[68] = new SqlParameter("@Duration", txtDuration.Text);
            param[69] = new SqlParameter("@Odour", txtOdour.Text);
            param[70] = new SqlParameter("@IPAddress", Util.getIpAddress());

            DataTable dtMediEntryID = Util.ProcedureCallForSelect("Proc_tbl_Ruminant", param);
            // The first cell of the first returned row is taken as the record id. If the procedure
            // returns no rows, Rows[0] throws and the catch shows the message.
            lblID.Text = dtMediEntryID.Rows[0][0].ToString();

            if (lblID.Text != "")
            {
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
    /// <summary>
    /// Builds the value string of the checked items with a comma before each value. For example,
    /// items 3 and 7 give ",3,7" before Util.RemoveComma handles the string.
    /// </summary>
    public string getPageList(CheckBoxList chk)
    {
        string id = "";
        foreach (ListItem item in chk.Items)
        {
            if (item.Selected)
            {
                id = id + "," + item.Value;
            }
        }
        id = Util.RemoveComma(id);
        return id;
    }

    /// <summary>
    /// Fills the form from one cached ruminant record; the RuminantID filter is numeric. The
    /// column-to-control mapping mirrors btnSave_Click's parameter list, so a field added to one
    /// has to be added to the other.
    /// </summary>
    public void getCurrentData(string RuminantID)
    {
        DataTable dtMedEntry = (DataTable)ViewState["dtRuminant"];
        foreach (DataRow dr in dtMedEntry.Select("RuminantID=" + RuminantID))
        {
            lblID.Text = dr["RuminantID"].ToString();
            lblPatientID.Text = dr["PatientID"].ToString();
            // The date is reformatted here as well, because getData's today check runs after this
            // method and reads the text box it sets.
            txtVisitDate.Text = Util.getDateYYMMDD(dr["VisitDate"].ToString());
            txtComplaint.Text = dr["Complaint"].ToString();
            txtStageOfLactPreg.Text = dr["StageOfLactPreg"].ToString();
            txtFoodOtherSign.Text = dr["FoodIntake"].ToString();
            txtFeedingPattern.Text = dr["FeedingPattern"].ToString();
            ddlWaterIntake.Text = dr["WaterIntake"].ToString();
            ddlRumination.Text = dr["Rumination"].ToString();
            txtDefecation.Text = dr["Defecation"].ToString();
            ddlDefecation.Text = dr["DefecationDetails"].ToString();
            ddlUrination.Text = dr["Urination"].ToString();
            txtUrinationDetails.Text = dr["UrinationDetails"].ToString();
            ddlVaccination.Text = dr["Vaccination"].ToString();
            ddlDeworming.Text = dr["Dworming"].ToString();
            txtPhyExamination.Text = dr["Phy_Examination"].ToString();
            txtAssesment.Text = dr["Assesment"].ToString();
            txtTentativeDiag.Text = dr["TentativeDiag"].ToString();
            txtTreatment.Text = dr["Treatment"].ToString();
            txtAdvice.Text = dr["Advice"].ToString();
            txtFollowUpDate.Text = Util.getDateYYMMDD(dr["FollowUp"].ToString());
            lblDocID.Text = dr["DoctorID"].ToString();
            txtOtherSymp.Text = dr["OtherSymptoms"].ToString();
            txtMisc.Text = dr["Miscellaneous"].ToString();
            lblUserID.Text = dr["UserID"].ToString();
            lblVisitID.Text = dr["VisitID"].ToString();
            txtBodyPartDetails.Text = dr["BodyPartDetails"].ToString();
            txtDaysPassedSinceFirstSign.Text = dr["DaysPassedSinceFirstSign"].ToString();
            txtTotalBill.Text = dr["TotalBill"].ToString();
            txtCharges.Text = dr["Charges"].ToString();
            txtPrimarySymptoms.Text = dr["PrimarySymptoms"].ToString();
            txtPrimaryTreatment.Text = dr["PrimaryTreatment"].ToString();
            txtUtilityOfAnimal.Text = dr["UtilityOfAnimal"].ToString();
            txtScaleOfPractice.Text = dr["ScaleOfPractice"].ToString();
            txtManagedBy.Text = dr["ManagedBy"].ToString();
            txtAccessToVetService.Text = dr["AccessToVetService"].ToString();
            txtNoOfSmallRuminants.Text = dr["NoOfSmallRuminants"].ToString();
            txtAffectedAnimals.Text = dr["AffectedAnimals"].ToString();
            txtInfrastructure.Text = dr["Infrastructure"].ToString();
            txtZone.Text = dr["Zone"].ToString();
            txtSupplementsGiven.Text = dr["SupplementsGiven"].ToString();
            txtSymptomsAssociatedWithFeedingPattern.Text = dr["SymptomsAssociatedWithFeedingPattern"].ToString();
            txtFeedingSymptoms.Text = dr["FeedingSymptoms"].ToString();
            txtSkinProblems.Text = dr["SkinProblems"].ToString();
            txtSkingCondition.Text = dr["SkingCondition"].ToString();
            txtHairFallPatterns.Text = dr["HairFallPatterns"].ToString();
            txtCombingPattern.Text = dr["CombingPattern"].ToString();
            txtShearing.Text = dr["Shearing"].ToString();
            txtPresentClimiaticCondition.Text = dr["PresentClimiaticCondition"].ToString();
            txtGynaecologicalProblems.Text = dr["GynaecologicalProblems"].ToString();
            txtWound.Text = dr["Wound"].ToString();
            txtWoundPosition.Text = dr["WoundPosition"].ToString();
            txtTypeOfWound.Text = dr["TypeOfWound"].ToString();
            txtDiscription.Text = dr["Discription"].ToString();
            txtPrimaryFirstAidDone.Text = dr["PrimaryFirstAidDone"].ToString();
            txtCanAnimalLickThatArea.Text = dr["CanAnimalLickThatArea"].ToString();
            txtTreatmentByMedicine.Text = dr["TreatmentByMedicine"].ToString();
            txtVaccineTaken.Text = dr["VaccineTaken"].ToString();
            txtChangeInBehaviourAfterWound.Text = dr["ChangeInBehaviourAfterWound"].ToString();
            txtAccessibleToFlies.Text = dr["AccessibleToFlies"].ToString();
            txtDystocia.Text = dr["Dystocia"].ToString();
            txtRepeatBreedingSyndrome.Text = dr["RepeatBreedingSyndrome"].ToString();
            txtLowSpermCount.Text = dr["LowSpermCount"].ToString();
            txtProblemsRelatedToUterus.Text = dr["ProblemsRelatedToUterus"].ToString();
            txtPreviousTreatment.Text = dr["PreviousTreatment"].ToString();
            txtDuration.Text = dr["Duration"].ToString();
            txtOdour.Text = dr["Odour"].ToString();
            btnSave.Text = "Update";

            // LabExam holds IDs joined by commas, as getPageList produced them. Every ID found is
            // checked, whatever its position in the string.
            String str = dr["LabExam"].ToString();
            if (str != "")
            {
                // A single stored ID has no comma and is handled by the branch below with the same
                // lookup-or-add logic.
                if (str.Contains(','))
                {
                    string[] ID = str.Split(',');
                    foreach (string id in ID)
                    {
                        ListItem item = chkLabExam.Items.FindByValue(id);
                        if (item == null) // an exam of another animal type than the one shown: kept, so an update does not drop it
                        {
                            // The missing item's name is fetched by its ID, converted to an
                            // integer before it goes into the query, and appended to the list so
                            // it can be shown as checked.
                            item = new ListItem(Util.SelectString("Select LabExamName from tbl_LabExamMaster where LabExamID=" + Util.convertToInt(id)), id);
                            chkLabExam.Items.Add(item);
                        }
                        item.Selected = true;
                    }
                }
                else
                {
                    ListItem item = chkLabExam.Items.FindByValue(str);
                    if (item == null) // an exam of another animal type than the one shown: kept, so an update does not drop it
                    {
                        item = new ListItem(Util.SelectString("Select LabExamName from tbl_LabExamMaster where LabExamID=" + Util.convertToInt(str)), str);
                        chkLabExam.Items.Add(item);
                    }
                    item.Selected = true;
                }
            }

            btnSave.Text = "Update";
        }
    }
    /// <summary>
    /// The clicked button's CommandArgument carries a RuminantID. The record is read from the
    /// ViewState table that getData filled on the first request, and the form switches to Update
    /// for that record.
    /// </summary>
    protected void View_Click(object sender, EventArgs e)
    {
        string id = (sender as Button).CommandArgument;
        GridViewRow row = (sender as Button).NamingContainer as GridViewRow;
        getCurrentData(id);
    }

    /// <summary>
    /// Copies the visit summary fields to the visit master, with Phy_Examination always sent empty.
    /// Status, department and doctor labels are sent as they stand, so RemoveVisitID's changes
    /// reach the procedure only if it runs first.
    /// </summary>
    public void VisitEntry()
    {
        try
        {
            SqlParameter[] param = new SqlParameter[15];

            param[0] = new SqlParameter("@VisitID", lblVisitID.Text);
            param[1] = new SqlParameter("@Complaints", txtComplaint.Text);
            param[2] = new SqlParameter("@Diagnosis", txtTentativeDiag.Text);
            param[3] = new SqlParameter("@Notes", txtMisc.Text);
            param[4] = new SqlParameter("@Treatment", txtTreatment.Text);
            param[5] = new SqlParameter("@Phy_Examination", "");
            param[6] = new SqlParameter("@Advice", txtAdvice.Text);
            param[7] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            param[8] = new SqlParameter("@VisitStatus", lblVisitStatus.Text);
            param[9] = new SqlParameter("@UserID", lblUserID.Text);
            param[10] = new SqlParameter("@IPAddress", Util.getIpAddress());
            param[11] = new SqlParameter("@DepartmentName", lblDepartmentID.Text);
            param[12] = new SqlParameter("@Department", lblDepartment.Text);
            param[13] = new SqlParameter("@VisitedDepart", lblVisitedDepart.Text);
            param[14] = new SqlParameter("@DoctorID", lblDocID.Text);
            Util.ProcedureCallForSelect("Proc_UpdateVisitMaster", param);
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }

    }

    /// <summary>
    /// Builds the file path from the patient name and today's short date in the server's culture,
    /// so only a file in today's folder can be removed. A missing file is skipped without an error.
    /// </summary>
    public void deleteFile(string filename)
    {
        string DesiredPath = Server.MapPath("./PatientImages/" + txtPatientName.Text + "/" + System.DateTime.Now.ToShortDateString() + "/" + filename);
        FileInfo file = new FileInfo(DesiredPath);
        if (file.Exists)
        {
            file.Delete();
        }
    }

    /// <summary>
    /// Updates the visit labels when a doctor finishes with a visit that may belong to several
    /// departments or doctors.
    /// </summary>
    public void RemoveVisitID()
    {
        string del = lblDepartmentID.Text;
        string Dep = lblDepartment.Text;

        // Contains matches substrings. For user 1 and doctors "5,12" the test passes, but the
        // filter compares whole trimmed IDs and leaves "5,12" as it was; for user 9 and "5,9" the
        // result is "5".
        if (lblDocID.Text.Contains(',') && lblDocID.Text.Contains(lblUserID.Text))
        {
            lblDocID.Text = String.Join(",", lblDocID.Text.Split(',').Where(id => id.Trim() != lblUserID.Text));
            lblDocID.Text = Util.RemoveComma(lblDocID.Text);
        }

        // With more than one department listed, the two medicine department names are dropped from
        // lblDepartmentID. This session's VisitedDepart is moved from lblDepartment to
        // lblVisitedDepart, and the visit stays Pending. With a single department the visit is
        // marked Attended. Session["VisitedDepart"] must be set, or ToString throws.
        if (del.Contains(',') && Dep.Contains(','))
        {
            if (del.Contains("Large Animal Medicine"))
            {
                del = del.Replace("Large Animal Medicine", "");
            }
            if (del.Contains("Small Animal Medicine"))
            {
                del = del.Replace("Small Animal Medicine", "");
            }

            del = Util.RemoveComma(del);
            lblDepartmentID.Text = del;


            string visdep = Session["VisitedDepart"].ToString();
            // For example, Dep "Medicine,Surgery" with visdep "Medicine" becomes ",Surgery", which
            // is then passed to Util.RemoveComma.
            Dep = Dep.Replace(visdep, "");
            Dep = Util.RemoveComma(Dep);
            lblDepartment.Text = Dep;
            lblVisitStatus.Text = "Pending";
            lblVisitedDepart.Text = lblVisitedDepart.Text + "," + visdep;
            lblVisitedDepart.Text = Util.RemoveComma(lblVisitedDepart.Text);
        }
        else
        {
            lblVisitStatus.Text = "Attended";
        }
    }



    /// <summary>
    /// Leaves the page for MedicineForm.aspx, discarding everything entered here.
    /// </summary>
    protected void btnReset_Click(object sender, EventArgs e)
    {
        Response.Redirect("MedicineForm.aspx");
    }


    /// <summary>
    /// Splits the text box value at '#': the first part goes to the label and the second back into
    /// the text box, and any further parts are dropped. "12#Goat A" gives id "12" and text "Goat
    /// A". Without '#', the whole text goes to the label and the text box keeps it.
    /// </summary>
    public void splitString(string str, TextBox txt, Label id)
    {
        id.Text = "";
        string txtstr = txt.Text;
        string[] newtyp = txtstr.Split('#');
        if (newtyp.Length != 0)
        {
            int i = 0;
            foreach (string v in newtyp)
            {
                if (i == 0)
                {
                    id.Text = v.ToString();

                }
                else if (i == 1)
                {
                    txt.Text = v.ToString();
                }
                i++;
            }
        }


    }

    /// <summary>
    /// The owner id taken from the "id#name" text is also stored in the session under OwnerID.
    /// </summary>
    protected void txtOwnerName_TextChanged(object sender, EventArgs e)
    {
        splitString(txtOwnerName.Text, txtOwnerName, lblOwnerID);
        
        Session["OwnerID"] = lblOwnerID.Text;

        
    }

    protected void txtPatientName_TextChanged(object sender, EventArgs e)
    {
        splitString(txtPatientName.Text, txtPatientName, lblPatientID);
    }
    /// <summary>
    /// DataBind replaces the items, so lab exams already checked are cleared whenever the animal
    /// type changes.
    /// </summary>
    protected void ddlAnimalType_SelectedIndexChanged(object sender, EventArgs e)
    {
        DataTable dt = Util.Select("Select * from tbl_LabExamMaster where LabExamFor='Both' or LabExamFor=" + SqlQuote(ddlAnimalType.SelectedItem.Text));
        chkLabExam.DataSource = dt;
        chkLabExam.DataTextField = "LabExamName";
        chkLabExam.DataValueField = "LabExamID";
        chkLabExam.DataBind();
    }
    /// <summary>
    /// Rebinds breeds for the chosen species from the cached table. When no breed matches, Clone
    /// gives an empty table with the same columns, because CopyToDataTable throws on an empty
    /// sequence.
    /// </summary>
    protected void ddlSpeciesType_SelectedIndexChanged(object sender, EventArgs e)
    {
        DataTable dtBreed = (DataTable)ViewState["dtBreedMasterMain"];

        DataRow[] rows = dtBreed.Select("SpeciesID=" + ddlSpeciesType.SelectedValue);
        DataTable dt = rows.Length > 0 ? rows.CopyToDataTable() : dtBreed.Clone();
        ddlBreed.DataSource = dt;
        ddlBreed.DataTextField = "Breed";
        ddlBreed.DataValueField = "BreedID";
        ddlBreed.DataBind();

        txtBodyPartDetails.Text = "";
        // The body-part template is rebuilt from every species-part row, not only those for the
        // chosen species, and it replaces any text already there.
        DataTable dtparts = Util.Select("Select * from tbl_SpeciesPartDetails");
        foreach (DataRow dr in dtparts.Rows)
        {
            string part = "• " + dr["SpeciesPartName"].ToString();
            string details = dr["Details"].ToString();
            string value = "";
            // Details with a comma get one "value:-" line each. "Color,Discharge" under part Eyes
            // gives "• Eyes", "Color:-", "Discharge:-". Details without a comma add only the
            // bullet heading.
            if (details.Contains(','))
            {
                string[] arrValues = details.Split(',');
                for (int i = 0; i < arrValues.Length; i++)
                {
                    value = value + arrValues[i] + ":-\n";
                }
            }
            txtBodyPartDetails.Text = txtBodyPartDetails.Text + part + "\n" + value;
        }
    }
    /// <summary>
    /// Loads the physical-exam items for the animal type, binds them to the repeater (each item's
    /// dropdown is filled in ItemDataBound), and shows the panel.
    /// </summary>
    protected void btnShow_Click(object sender, EventArgs e)
    {
        DataTable dt = Util.Select("Select * from tbl_PhyEXamination where AnimalType=" + SqlQuote(ddlAnimalType.SelectedItem.Text));

        ViewState["dtPhy"] = dt;

        RepeaterPhyExam.DataSource = dt;
        RepeaterPhyExam.DataBind();

        PhyExamination.Visible = true;
    }
    /// <summary>
    /// Builds one "Name:- choice" line from each repeater item's selected dropdown option, adds an
    /// "Any Other Symptoms:- " line, and replaces the examination text with the result before
    /// hiding the panel.
    /// </summary>
    protected void btnClose_Click(object sender, EventArgs e)
    {
        string detailAll = "";

        DataTable dtPhy = (DataTable)ViewState["dtPhy"];
        foreach (RepeaterItem item in RepeaterPhyExam.Items)
        {
            Label id = (Label)item.FindControl("lblPhyExamination");
            DropDownList ddlDetails = (DropDownList)item.FindControl("ddlDetails");
            detailAll = detailAll + id.Text + ":- " + ddlDetails.SelectedItem.Text + "\n";
        }
        txtPhyExamination.Text = detailAll + "Any Other Symptoms:- ";
        PhyExamination.Visible = false;
    }
    /// <summary>
    /// Turns the item's comma-separated details into dropdown options whose value and text are the
    /// same. "Normal,Pale" gives two options, and text without a comma gives one.
    /// </summary>
    protected void RepeaterPhyExam_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        Label lblDetails = (Label)e.Item.FindControl("lblDetails");
        string details = lblDetails.Text;
        DropDownList ddlDetails = (DropDownList)e.Item.FindControl("ddlDetails");
        string[] arrValue = details.Split(',');

        DataTable dt = new DataTable();
        dt.Columns.Add("Value");
        dt.Columns.Add("Text");

        for (int i = 0; i < arrValue.Length; i++)
        {
            DataRow dr = dt.NewRow();
            dr["Value"] = arrValue[i].ToString();
            dr["Text"] = arrValue[i].ToString();
            dt.Rows.Add(dr);

            dr.AcceptChanges();
            dt.AcceptChanges();
        }

        ddlDetails.DataSource = dt;
        ddlDetails.DataTextField = "Text";
        ddlDetails.DataValueField = "Value";
        ddlDetails.DataBind();
    }
    /// <summary>
    /// Sends the browser to the print page for this visit; nothing is saved first.
    /// </summary>
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        Response.Redirect("Print.aspx?VisitID=" + lblVisitID.Text);
    }
    /// <summary>
    /// ResolveUrl turns an app-relative "~/" link into a root path. JavaScriptStringEncode escapes
    /// quotes so the link stays inside the script's string literal when it opens in a new window.
    /// </summary>
    protected void lnkPath_Click(object sender, EventArgs e)
    {
        string value = (sender as LinkButton).CommandArgument;
        string link = ResolveUrl(value);
        Response.Write("<script>window.open('" + HttpUtility.JavaScriptStringEncode(link) + "','_blank');</script>");
    }
}
