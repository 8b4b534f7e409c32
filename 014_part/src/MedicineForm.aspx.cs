/*
 * Code-behind for a page that records a medicine consultation for an animal patient's visit. On
 * first load it checks the session, builds text templates, loads species and breed lists, and,
 * when a VisitID is in the query string, fills the form from the visit and from any medicine entry
 * saved today for that patient. ViewState carries the breed, visit and medicine-entry tables
 * between postbacks, so later handlers can filter them without querying again. Saving calls one
 * stored procedure that inserts or updates the entry, then a second that updates the visit. Side
 * handlers fill template text boxes from species, animal-type and physical-examination choices.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using UtilFunction;
using System.Data.SqlClient;
using System.Data;

public partial class MedicineForm : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper instance through which every query, stored-procedure call, date format and IP
    /// lookup on this page goes.
    /// </summary>
    UtilFunctions Util = new UtilFunctions();


    protected void Page_Load(object sender, EventArgs e)
    {
        // Setup runs only on the first GET; on postbacks the controls keep their values through
        // ViewState, so this would otherwise overwrite what the user typed.
        if (!IsPostBack)
        {

            try
            {

                // A session with one key or fewer, or no UserName, is treated as not logged in and
                // is sent to the login page.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }
                if (HttpContext.Current.Session["UserName"] != null)
                {
                    // BindGrid must run before getData, because getData selects species items and
                    // the species handler reads the breed table that BindGrid caches in ViewState.
                    addDetails();
                    lblUserID.Text = Session["UserID"].ToString();
                    BindGrid();
                    // Default visit date, the UTC date as yyyy-MM-dd; getData replaces it when a
                    // visit is loaded.
                    txtVisitDate.Text = DateTime.UtcNow.ToString("yyyy-MM-dd");
                    if (HttpContext.Current.Request.QueryString["VisitID"] != null)
                    {
                        lblVisitID.Text = Request.QueryString["VisitID"].ToString();
                        getData(sender, e);
                    }
                }
            }
            catch (Exception Ex)
            {
                // Any failure during setup is shown in lblError and lblMsg is cleared.
                ClearLabel(lblMsg, lblError, Ex.Message);
            }
        }
    }

    /// <summary>
    /// Turns text into a numeric literal for SQL string building; anything that fails long.TryParse
    /// becomes "0". Example: "42" gives "42", while "12abc", "" or a value beyond the long range
    /// gives "0", which matches no normal ID.
    /// </summary>
    private string ToSqlNumber(string value)
    {
        long number;
        long.TryParse(value, out number);
        return number.ToString();
    }

    /// <summary>
    /// Builds a table whose column names are used only as the labels of the urination and
    /// defecation templates in addDetails; it is passed through ViewState rather than returned.
    /// </summary>
    public void addColumn()
    {
        DataTable dtColumn = new DataTable();
        dtColumn.Columns.Add("Color");
        dtColumn.Columns.Add("Odour");
        dtColumn.Columns.Add("Consistency");
        dtColumn.Columns.Add("Frequency");
        dtColumn.Columns.Add("Straining");
        dtColumn.Columns.Add("Any Other");
        ViewState["dtColumns"] = dtColumn;
    }

    /// <summary>
    /// Fills the form from the visit view for lblVisitID, then lists all medicine entries of that
    /// patient and loads the one dated today, if any. Exceptions from any step end the loop and are
    /// shown in lblError.
    /// </summary>
    public void getData(object sender, EventArgs e)
    {
        try
        {
            DataTable dtVisit = Util.Select("Select * from VW_PatientVisit where VisitID=" + ToSqlNumber(lblVisitID.Text));
            ViewState["dtVisit"] = dtVisit;
            foreach (DataRow dr in dtVisit.Rows)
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
                // Each FindByText or FindByValue below needs the stored value to exist in the
                // list; a missing match leaves null and the assignment throws into the catch.
                if (dr["Sex"].ToString() != "")
                {
                    ddlGender.ClearSelection();
                    ddlGender.Items.FindByText(dr["Sex"].ToString()).Selected = true;
                }
                if (dr["SpeciesID"].ToString() != "")
                {
                    ddlSpeciesType.ClearSelection();
                    ddlSpeciesType.Items.FindByValue(dr["SpeciesID"].ToString()).Selected = true;
                    // Calling the handlers directly rebuilds the breed list and body-part text for
                    // this species, and then the feeding-pattern template for the animal type, in
                    // that order, so the breed can be chosen afterwards.
                    ddlSpeciesType_SelectedIndexChanged(sender, e);
                    ddlAnimalType.ClearSelection();
                    ddlAnimalType.Items.FindByText(dr["SpeciesType"].ToString()).Selected = true;
                    ddlAnimalType_SelectedIndexChanged(sender, e);
                }
                if (dr["BreedID"].ToString() != "")
                {
                    ddlBreed.ClearSelection();
                    ddlBreed.Items.FindByValue(dr["BreedID"].ToString()).Selected = true;
                }
                txtAge.Text = dr["Age"].ToString();
                txtWeight.Text = dr["Weight"].ToString();
                txtAllergies.Text = dr["Allergies"].ToString();
                lblVisitStatus.Text = dr["VisitStatus"].ToString();
                // lblDepartment is written twice for this row; the Department column wins over the
                // earlier DepartmentName, which ends up in lblDepartmentID instead.
                lblDepartment.Text = dr["Department"].ToString();
                lblDepartmentID.Text = dr["DepartmentName"].ToString();
                // CONVERT style 126 turns VisitDate and FollowUp into ten-character yyyy-MM-dd
                // strings, so the filter below can compare them as text.
                DataTable dtGetMedicine = Util.Select("Select *,CONVERT(char(10), VisitDate, 126) as VisitDates,CONVERT(char(10), FollowUp, 126) as FollowUps from tbl_MedicineEntry where PatientID=" + ToSqlNumber(lblPatientID.Text));
                // Cached so that View_Click and getCurrentData can look entries up on later
                // postbacks without a new query.
                ViewState["dtMedicineEntry"] = dtGetMedicine;
                RepeaterPatientVisit.DataSource = dtGetMedicine;
                RepeaterPatientVisit.DataBind();
                // Today's date here comes from the server's local clock, formatted the same way as
                // VisitDates; an empty result means no entry exists for today and the form stays
                // in insert mode.
                string MedicineEntryID = Util.SelectFromDataTable("MedicineEntryID", dtGetMedicine, "PatientID=" + lblPatientID.Text + " and VisitDates='" + DateTime.Now.ToString("yyyy-MM-dd") + "'");
                if (MedicineEntryID != "")
                {
                    getCurrentData(MedicineEntryID);
                }
            }
        }
        catch (Exception Ex)
        {
            ClearLabel(lblMsg, lblError, Ex.Message);
        }
    }

    /// <summary>
    /// Loads the full breed table into ViewState for later filtering by species, and binds the
    /// species list with SpeciesID as value.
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
    /// The first label is cleared and the second shows the message; callers pass lblMsg first for
    /// errors and lblError first for success.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, String msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }

    /// <summary>
    /// Fills both detail boxes with one "Name:- " line per column. Example: the six columns give
    /// "Color:- \nOdour:- \n…Any Other:- \n" in each box.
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
    /// Insert or update is chosen from the button caption, which turns to "Update" once an entry is
    /// loaded or saved, so the next click updates the same lblID.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] para = new SqlParameter[34];
            String sType = "Insert";
            if (btnSave.Text == "Update")
            {
                sType = "Update";
            }
            para[0] = new SqlParameter("@QueryType", sType);
            // Empty on a first insert; holds the entry ID after a load or a save.
            para[1] = new SqlParameter("@MedicineEntryID", lblID.Text);
            para[2] = new SqlParameter("@PatientID", lblPatientID.Text);
            para[3] = new SqlParameter("@VisitDate", txtVisitDate.Text);
            para[4] = new SqlParameter("@Complaint", txtComplaint.Text);
            para[5] = new SqlParameter("@StageOfLactPreg", txtStage.Text);
            para[6] = new SqlParameter("@MilkYeild", txtMilkYeild.Text);
            para[7] = new SqlParameter("@NoOfPreg", txtNoPreg.Text);
            // Each SelectedItem.Text needs a selected item; the dropdowns' stored text is what
            // getCurrentData later matches with FindByText.
            para[8] = new SqlParameter("@FoodIntake", ddlFoodIntake.SelectedItem.Text);
            para[9] = new SqlParameter("@FeedingPattern", txtFeedingPattern.Text);
            para[10] = new SqlParameter("@WaterIntake", ddlWaterIntake.SelectedItem.Text);
            para[11] = new SqlParameter("@OtherDetail", txtPastTreatment.Text);
            para[12] = new SqlParameter("@Rumination", ddlRumination.SelectedItem.Text);
            para[13] = new SqlParameter("@Defecation", ddlDefecation.SelectedItem.Text);
            para[14] = new SqlParameter("@DefecationDetails", txtDefecation.Text);
            para[15] = new SqlParameter("@Urination", ddlUrination.SelectedItem.Text);
            para[16] = new SqlParameter("@UrinationDetails", txtUrinationDetails.Text);
            para[17] = new SqlParameter("@Vaccination", ddlVaccination.SelectedItem.Text);
            para[18] = new SqlParameter("@Dworming", ddlDeworming.SelectedItem.Text);
            para[19] = new SqlParameter("@Phy_Examination", txtPhyExamination.Text);
            para[20] = new SqlParameter("@Assesment", txtAssesment.Text);
            para[21] = new SqlParameter("@TentativeDiag", txtTentativeDiag.Text);
            para[22] = new SqlParameter("@Treatment", txtTreatment.Text);
            para[23] = new SqlParameter("@Advice", txtAdvice.Text);
            para[24] = new SqlParameter("@FollowUp", txtFollowUpDate.Text);
            para[25] = new SqlParameter("@DoctorID", lblUserID.Text);
            para[26] = new SqlParameter("@OtherSymptoms", txtOtherSymp.Text);
            para[27] = new SqlParameter("@Miscellaneous", txtMisc.Text);
            para[28] = new SqlParameter("@UserID", lblUserID.Text);
            para[29] = new SqlParameter("@VisitID", lblVisitID.Text);
            para[30] = new SqlParameter("@IPAddress", Util.getIpAddress());
            para[31] = new SqlParameter("@FoodIntakeOther", txtFoodOtherSign.Text);
            para[32] = new SqlParameter("@WaterIntakeOther", txtWaterOtherSign.Text);
            para[33] = new SqlParameter("@BodyPartDetails", txtBodyPartDetails.Text);
            

            // The procedure is expected to return a table whose first cell is the entry ID; a
            // table with no rows throws on Rows[0] and the message lands in lblError.
            DataTable dtDetailsAll = Util.ProcedureCallForSelect("Proc_tbl_MedicineEntry", para);
            lblID.Text = dtDetailsAll.Rows[0][0].ToString();
            if (lblID.Text != "")
            {

                // The visit is updated only after the entry is saved. VisitEntry rethrows, so its
                // failure skips the caption change and the success message.
                VisitEntry();
                btnSave.Text = "Update";
                ClearLabel(lblError, lblMsg, " added successfully");

            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  adding .");
            }
        }
        catch (Exception Ex)
        {
            ClearLabel(lblMsg, lblError, Ex.Message);
        }
    }


    /// <summary>
    /// Copies one cached medicine entry into the form by ID, using DataTable.Select on the
    /// ViewState table, so getData must have cached it in this or an earlier request. It also sets
    /// lblVisitID from the entry, so saving after viewing an older entry targets that entry's
    /// visit.
    /// </summary>
    public void getCurrentData(string MedicineEntryID)
    {
        DataTable dtMedicineEntry = (DataTable)ViewState["dtMedicineEntry"];
        foreach (DataRow drMedicineVisit in dtMedicineEntry.Select("MedicineEntryID=" + MedicineEntryID))
        {
            lblID.Text = drMedicineVisit["MedicineEntryID"].ToString();
            lblPatientID.Text = drMedicineVisit["PatientID"].ToString();
            txtVisitDate.Text = Util.getDateYYMMDD(drMedicineVisit["VisitDate"].ToString());
            txtComplaint.Text = drMedicineVisit["Complaint"].ToString();
            txtStage.Text = drMedicineVisit["StageOfLactPreg"].ToString();
            txtMilkYeild.Text = drMedicineVisit["MilkYeild"].ToString();
            txtNoPreg.Text = drMedicineVisit["NoOfPreg"].ToString();
            if (drMedicineVisit["FoodIntake"].ToString() != "")
            {
                ddlFoodIntake.ClearSelection();
                // The saved text must exist among the dropdown items or FindByText returns null
                // and this line throws.
                ddlFoodIntake.Items.FindByText(drMedicineVisit["FoodIntake"].ToString()).Selected = true;
            }
            txtFeedingPattern.Text = drMedicineVisit["FeedingPattern"].ToString();
            if (drMedicineVisit["WaterIntake"].ToString() != "")
            {
                ddlWaterIntake.ClearSelection();
                ddlWaterIntake.Items.FindByText(drMedicineVisit["WaterIntake"].ToString()).Selected = true;
            }
            if (drMedicineVisit["Rumination"].ToString() != "")
            {
                ddlRumination.ClearSelection();
                ddlRumination.Items.FindByText(drMedicineVisit["Rumination"].ToString()).Selected = true;
            }
            if (drMedicineVisit["Defecation"].ToString() != "")
            {
                ddlDefecation.ClearSelection();
                ddlDefecation.Items.FindByText(drMedicineVisit["Defecation"].ToString()).Selected = true;
            }
            if (drMedicineVisit["Urination"].ToString() != "")
            {
                ddlUrination.ClearSelection();
                ddlUrination.Items.FindByText(drMedicineVisit["Urination"].ToString()).Selected = true;
            }
            txtDefecation.Text = drMedicineVisit["DefecationDetails"].ToString();
            txtUrinationDetails.Text = drMedicineVisit["UrinationDetails"].ToString();
            if (drMedicineVisit["Vaccination"].ToString() != "")
            {
                ddlVaccination.ClearSelection();
                ddlVaccination.Items.FindByText(drMedicineVisit["Vaccination"].ToString()).Selected = true;
            }
            if (drMedicineVisit["Dworming"].ToString() != "")
            {
                ddlDeworming.ClearSelection();
                ddlDeworming.Items.FindByText(drMedicineVisit["Dworming"].ToString()).Selected = true;
            }
            txtPhyExamination.Text = drMedicineVisit["Phy_Examination"].ToString();
            txtAssesment.Text = drMedicineVisit["Assesment"].ToString();
            txtTentativeDiag.Text = drMedicineVisit["TentativeDiag"].ToString();
            txtTreatment.Text = drMedicineVisit["Treatment"].ToString();
            txtAdvice.Text = drMedicineVisit["Advice"].ToString();
            txtFollowUpDate.Text = Util.getDateYYMMDD(drMedicineVisit["FollowUp"].ToString());
            txtOtherSymp.Text = drMedicineVisit["OtherSymptoms"].ToString();
            txtMisc.Text = drMedicineVisit["Miscellaneous"].ToString();
            lblVisitID.Text = drMedicineVisit["VisitID"].ToString();
            txtFoodOtherSign.Text=drMedicineVisit["FoodIntakeOther"].ToString();
            txtWaterOtherSign.Text = drMedicineVisit["WaterIntakeOther"].ToString();
            txtBodyPartDetails.Text = drMedicineVisit["BodyPartDetails"].ToString();
            // From here the save button updates this entry instead of inserting a new one.
            btnSave.Text = "Update";
        }
    }

    /// <summary>
    /// The row button's CommandArgument carries the MedicineEntryID of the repeater row.
    /// </summary>
    protected void View_Click(object sender, EventArgs e)
    {
        String MedicineEntryID = (sender as Button).CommandArgument;
        RepeaterItem rtItem = (sender as Button).NamingContainer as RepeaterItem;
        getCurrentData(MedicineEntryID);
    }

    /// <summary>
    /// Sends the visit-level fields to the visit procedure; physical examination is always sent as
    /// an empty string here. Errors are shown and then rethrown so btnSave_Click stops before
    /// reporting success.
    /// </summary>
    public void VisitEntry()
    {
        try
        {
            SqlParameter[] para = new SqlParameter[15];
            para[0] = new SqlParameter("@VisitID", lblVisitID.Text);
            para[1] = new SqlParameter("@Complaints", txtComplaint.Text);
            para[2] = new SqlParameter("@Diagnosis", txtTentativeDiag.Text);
            para[3] = new SqlParameter("@Notes", txtMisc.Text);
            para[4] = new SqlParameter("@Treatment", txtTreatment.Text);
            para[5] = new SqlParameter("@Phy_Examination", "");
            para[6] = new SqlParameter("@Advice", txtAdvice.Text);
            para[7] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            para[8] = new SqlParameter("@VisitStatus", lblVisitStatus.Text);
            para[9] = new SqlParameter("@UserID", lblUserID.Text);
            para[10] = new SqlParameter("@IPAddress", Util.getIpAddress());
            para[11] = new SqlParameter("@DepartmentName", lblDepartmentID.Text);
            para[12] = new SqlParameter("@Department", lblDepartment.Text);
            para[13] = new SqlParameter("@VisitedDepart", lblVisitedDepart.Text);
            para[14] = new SqlParameter("@DoctorID", lblDocID.Text);
            DataTable dt = Util.ProcedureCallForSelect("Proc_UpdateVisitMaster", para);
        }
        catch (Exception Ex)
        {
            ClearLabel(lblMsg, lblError, Ex.Message);
            throw;
        }
    }

    /// <summary>
    /// Removes the current user from a comma list of doctors and, when the visit spans several
    /// departments, removes the medicine departments and the session's visited department, leaving
    /// the visit Pending. Example: lblDocID "3,7,9" with user "7" becomes "3,9". A single
    /// department marks the visit Attended.
    /// </summary>
    public void RemoveVisitID()
    {
        String sDepartName = lblDepartmentID.Text;
        String sDepart = lblDepartment.Text;
        if (lblDocID.Text.Contains(',') && lblDocID.Text.Contains(lblUserID.Text))
        {
            lblDocID.Text = String.Join(",", (lblDocID.Text).Split(',').Where(id => id.Trim() != lblUserID.Text));
            lblDocID.Text = Util.RemoveComma(lblDocID.Text);
        }
        if (sDepartName.Contains(',') && sDepart.Contains(','))
        {
            if (sDepartName.Contains("Large Animal Medicine"))
            {
                sDepartName = sDepartName.Replace("Large Animal Medicine", "");
            }
            if (sDepartName.Contains("Small Animal Medicine"))
            {
                sDepartName = sDepartName.Replace("Small Animal Medicine", "");
            }
            sDepartName = Util.RemoveComma(sDepartName);
            lblDepartmentID.Text = sDepartName;

            // Needs Session["VisitedDepart"] to be set; a missing key throws on ToString.
            String VisitedDepart = Session["VisitedDepart"].ToString();
            sDepart = sDepart.Replace(VisitedDepart, "");
            sDepart = Util.RemoveComma(sDepart);
            lblDepartment.Text = sDepart;
            lblVisitStatus.Text = "Pending";
            // The leaving department is appended to the visited list, and RemoveComma is applied
            // to the result.
            lblVisitedDepart.Text = lblVisitedDepart.Text + "," + VisitedDepart;
            lblVisitedDepart.Text =Util.RemoveComma(lblVisitedDepart.Text);
        }
        else
        {
            lblVisitStatus.Text = "Attended";
        }
    }

    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Reloads the page without query string, which starts a blank insert form.
        Response.Redirect("MedicineForm.aspx");
    }

    /// <summary>
    /// Splits a "id#text" value from the box: the first part goes to the label and the second
    /// replaces the box text. Example: "12#Bella" gives label "12" and box "Bella"; text without
    /// '#' puts the whole value in the label and leaves the box unchanged. Parts after the second
    /// are ignored.
    /// </summary>
    public void splitString(String str, TextBox txt, Label id)
    {
        id.Text = "";
        String myString = txt.Text;
        String[] words = myString.Split('#');
        if (words.Length != 0)
        {
            int word_counter = 0;
            foreach (String word in words)
            {
                if (word_counter == 0)
                {
                    id.Text = word.ToString();
                }
                else if (word_counter == 1)
                {
                    txt.Text = word.ToString();
                }
                word_counter++;
            }
        }

    }

    protected void txtOwnerName_TextChanged(object sender, EventArgs e)
    {
        splitString(txtOwnerName.Text, txtOwnerName, lblOwnerID);
        // The owner ID is also kept in the session for use outside this control.
        Session["OwnerID"] = lblOwnerID.Text;
    }
    protected void txtPatientName_TextChanged(object sender, EventArgs e)
    {
        splitString(txtPatientName.Text, txtPatientName, lblPatientID);
    }

    protected void ddlAnimalType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Only the exact item text "Large" shows the Large panel and the large-animal feeding
        // template; every other type gets the small-animal template.
        if (ddlAnimalType.SelectedItem.Text == "Large")
        {
            Large.Visible = true;
            txtFeedingPattern.Text = "Greens:- \nDry Fodder:- \nConcentrates:- \nSupplements:- \nMiscellaneous:-";
        }
        else
        {
            Large.Visible = false;
            txtFeedingPattern.Text = "What do you feed:- \nHow Many Times:- \nAny Change in Food:- \nMiscellaneous:-";
        }
    }
    protected void ddlSpeciesType_SelectedIndexChanged(object sender, EventArgs e)
    {
        DataTable dt = (DataTable)ViewState["dtBreedMasterMain"];
        // Filters the cached breed table by the selected species; the value is placed straight
        // into the DataTable filter expression.
        DataRow[] rows = dt.Select("SpeciesID=" + ddlSpeciesType.SelectedValue);
        // CopyToDataTable throws on an empty row set, so a cloned empty table with the same
        // columns is bound instead, leaving the breed list empty.
        DataTable dtBreed = rows.Length > 0 ? rows.CopyToDataTable<DataRow>() : dt.Clone();
        ddlBreed.DataSource = dtBreed;
        ddlBreed.DataTextField = "Breed";
        ddlBreed.DataValueField = "BreedID";
        ddlBreed.DataBind();

        txtBodyPartDetails.Text = "";
        // Builds the body-part template: one bullet line per part, then one "detail:-" line per
        // comma-separated detail. Example: part "Eye" with Details "Left,Right" adds "•
        // Eye\nLeft:-\nRight:-\n". Details without a comma add only the bullet line.
        DataTable dtBodyPart = Util.Select("Select * from tbl_SpeciesPartDetails where SpeciesID=" + ToSqlNumber(ddlSpeciesType.SelectedValue));
        foreach(DataRow dr in dtBodyPart.Rows){
            String sBodyPart ="• "+ dr["SpeciesPartName"].ToString();
            String sBodyPartDetail = dr["Details"].ToString();
            String sBodyPartDetail2 = "";
            if (sBodyPartDetail.Contains(','))
            {
                String[] sDetails = sBodyPartDetail.Split(',');
               for(int i=0;i<sDetails.Length;i++)
                {
                    sBodyPartDetail2 = sBodyPartDetail2 + sDetails[i] + ":-\n";
                }
            }
            txtBodyPartDetails.Text = txtBodyPartDetails.Text + sBodyPart + "\n" + sBodyPartDetail2;
        }
    }
    protected void btnShow_Click(object sender, EventArgs e)
    {
        // Single quotes in the animal type are doubled so the text stays one SQL string literal.
        // Binding the repeater fires RepeaterPhyExam_ItemDataBound for each row before the popup
        // opens.
        DataTable dt = Util.Select("Select * from tbl_PhyEXamination where AnimalType='"+ddlAnimalType.SelectedItem.Text.Replace("'", "''")+"'");
        RepeaterPhyExam.DataSource = dt;
        RepeaterPhyExam.DataBind();
        modal_gridPopup.Show();
    }
    /// <summary>
    /// Appends one "item:- choice" line per examination row to whatever the box already holds, then
    /// a closing "Any Other Symptoms:- " line, so repeated use keeps adding lines.
    /// </summary>
    protected void btnClose_Click(object sender, EventArgs e)
    {
        foreach (RepeaterItem item in RepeaterPhyExam.Items)
        {
            Label lblPhyExam = (Label)item.FindControl("lblPhyExamination");
            DropDownList ddlDetails = (DropDownList)item.FindControl("ddlDetails");
            txtPhyExamination.Text = txtPhyExamination.Text + lblPhyExam.Text + ":- " + ddlDetails.SelectedItem.Text + "\n";
        }
        txtPhyExamination.Text = txtPhyExamination.Text + "Any Other Symptoms:- ";
        modal_gridPopup.Hide();
    }

    /// <summary>
    /// Turns each row's comma-separated details into dropdown options with the same value and text.
    /// Example: "Normal,Pale" gives two options, Normal and Pale.
    /// </summary>
    protected void RepeaterPhyExam_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        Label lblDetails = (Label)e.Item.FindControl("lblDetails");
        String sDetails = lblDetails.Text;
        DropDownList ddlDetails = (DropDownList)e.Item.FindControl("ddlDetails");

        string[] values = sDetails.Split(',');
        DataTable Type = new DataTable();
        Type.Columns.Add("Value");
        Type.Columns.Add("Text");
        for (var i = 0; i < values.Length; i++)
        {
            DataRow dr = Type.NewRow();
            dr["Value"] = values[i].ToString();
            dr["Text"] = values[i].ToString();
            Type.Rows.Add(dr);
            dr.AcceptChanges();
            Type.AcceptChanges();
        }
        ddlDetails.DataSource = Type;
        ddlDetails.DataTextField = "Text";
        ddlDetails.DataValueField = "Value";
        ddlDetails.DataBind();
    }
    protected void btnAppointmentPanelClose_Click(object sender, EventArgs e)
    {
        ModalPopupExtender1.Hide();
    }
    protected void btnAppointment_Click(object sender, EventArgs e)
    {
        ModalPopupExtender1.Show();
    }
}
