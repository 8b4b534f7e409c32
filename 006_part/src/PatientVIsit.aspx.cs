/*
 * Records a patient visit on a Web Forms page. On first load it puts the speciality and doctor
 * masters plus empty working tables into ViewState, and then handlers let the user load or enter
 * owner and patient details, tick departments, pick a doctor and stage herd rows and uploaded
 * images. Hidden labels carry keys across postbacks: lblUserID, lblOwnerID, lblPatientID and
 * lblID, which holds the visit. Save calls AddPatient first because the patient ID it returns
 * feeds AddVisit and then AddImages. Staged rows marked Stat "New" are inserted and switched to
 * "Old", so a later save updates them instead of inserting them again.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using UtilFunction;
using EncryptionManager;
using System.IO;
using System.Linq;

public partial class PatientVIsit : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper through which every query, stored procedure call, date format, IP lookup and
    /// integer conversion on the page goes.
    /// </summary>
    UtilFunctions util = new UtilFunctions();
    SvEncryptionManager evm = new SvEncryptionManager();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Setup runs only on the first GET; postback handlers read the ViewState tables built here
        // and would find them null if this block were skipped.
        if (!IsPostBack)
        {
            try
            {
                // Response.Redirect(url) ends the response, so the setup below is reached only
                // when the session carries a user name.
                if (Session.Keys.Count <= 1 || System.Web.HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }

                if (System.Web.HttpContext.Current.Session["UserName"] != null)
                {
                    // The user ID goes into a label so that it survives postbacks; every stored
                    // procedure call sends it as @UserID.
                    lblUserID.Text = Session["UserID"].ToString();
                    // BindGrid must run before the patient type handler on the next lines, because
                    // GetSpecialityList filters the dtSpecialityMaster table that BindGrid stores.
                    BindGrid();
                    BindGridTable();
                    // Called directly so the species list and department checkboxes match the
                    // default patient type before the user changes anything.
                    ddlPatientType_SelectedIndexChanged(sender, e);
                    txtVisitDate.Text = util.getCurrentDateYYMMDD();
                    txtTime.Text = DateTime.Now.ToLocalTime().ToString();
                    // The empty image table is created before getVisitData, which may replace it
                    // with the patient's stored images through getData.
                    BindDataTable();
                    // A VisitID in the query string opens an existing visit; putting it in lblID
                    // is what makes AddVisit send Update instead of Insert.
                    if (System.Web.HttpContext.Current.Request.QueryString["VisitID"] != null)
                    {
                        lblID.Text = Request.QueryString["VisitID"].ToString();
                        getVisitData(Request.QueryString["VisitID"].ToString(), sender, e);
                    }
                }
            }
            catch (Exception ex)
            {
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }
    }

    /// <summary>
    /// Persists staged images one row at a time through Proc_tbl_PatientImages, with patient and
    /// visit IDs taken from labels that AddPatient and AddVisit have just set, so it must run after
    /// them. Each call returns the image ID in its first cell; that ID is written back and the row
    /// is flagged "Old", so saving again updates instead of inserting. An empty table makes no
    /// calls.
    /// </summary>
    public void AddImages()
    {
        DataTable dtPI = (DataTable)ViewState["dtPatientImages"];
        SqlParameter[] sqlParam = new SqlParameter[8];
        for (int i = 0; i < dtPI.Rows.Count; i++)
        {
            DataRow row = dtPI.Rows[i];
            string QueryType = "Insert";
            if (row["Stat"].ToString() == "Old")
            {
                QueryType = "Update";
            }
            sqlParam[0] = new SqlParameter("@QueryType", QueryType);
            sqlParam[1] = new SqlParameter("@ImageID", row["ImageID"].ToString());
            sqlParam[2] = new SqlParameter("@PatientID", lblPatientID.Text);
            sqlParam[3] = new SqlParameter("@ImageName", row["ImageName"].ToString());
            sqlParam[4] = new SqlParameter("@UserID", lblUserID.Text);
            sqlParam[5] = new SqlParameter("@IPAddress", util.getIpAddress());
            sqlParam[6] = new SqlParameter("@ImgPath", row["imgpath"].ToString());
            sqlParam[7] = new SqlParameter("@VisitID", lblID.Text);
            DataTable dtImage = util.ProcedureCallForSelect("Proc_tbl_PatientImages", sqlParam);
            // Rows[0][0] needs the procedure to return at least one row; otherwise the exception
            // goes up to btnSave_Click's catch.
            row["ImageID"] = dtImage.Rows[0][0].ToString();
            row["Stat"] = "Old";
        }
        ViewState["dtPatientImages"] = dtPI;
    }

    /// <summary>
    /// Fills the form from one row of VW_VisitPatientDetails. The order matters: getOwnerData loads
    /// dtPatientNew, which getData then searches for the patient, and getData may rebind
    /// ChkDepartment through the patient type handler before the stored department is ticked.
    /// FindByValue returns null for a value that is not listed, and the NullReferenceException then
    /// surfaces through Page_Load's catch.
    /// </summary>
    public void getVisitData(string VisitID, object sender, EventArgs e)
    {
        // Single quotes are doubled because the ID is embedded as a SQL string literal.
        DataTable dtVisit = util.Select("Select * from VW_VisitPatientDetails where VisitID='" + VisitID.Replace("'", "''") + "'");
        if (dtVisit.Rows.Count > 0)
        {
            DataRow dr = dtVisit.Rows[0];
            txtComplaint.Text = dr["Complaints"].ToString();
            txtRemarks.Text = dr["Remarks"].ToString();
            txtAdminNote.Text = dr["AdminNote"].ToString();

            lblOwnerID.Text = dr["OwnerID"].ToString();
            getOwnerData();
            lblPatientID.Text = dr["PatientID"].ToString();
            getData(lblPatientID.Text, sender, e);
            // Only the stored department is ticked; the list it searches was last bound by
            // GetSpecialityList for the current patient type.
            ChkDepartment.Items.FindByValue(dr["Department"].ToString()).Selected = true;
            // The doctor list is rebuilt from the ticked departments here, so the stored doctor
            // can be selected only after this call.
            ChkDepartment_SelectedIndexChanged(sender, e);
            ddlDoctor.Items.FindByValue(dr["DoctorID"].ToString()).Selected = true;
            txtVisitDate.Text = util.getDateYYMMDD(dr["VisitDate"].ToString());
            txtTime.Text = dr["VisitTime"].ToString();
            txtTotalBill.Text = dr["TotalBill"].ToString();
            txtCharges.Text = dr["Charges"].ToString();
            // Only the caption changes; update behaviour comes from lblID being non-empty.
            btnSave.Text = "Update";
        }
    }

    /// <summary>
    /// Defines the image staging schema. Column names here must match those used by AddImages, the
    /// upload handler and the grid; DataTable column lookup ignores case, so AddImages' "imgpath"
    /// still finds ImgPath.
    /// </summary>
    public void BindDataTable()
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("SrNo");
        dt.Columns.Add("ImageID");
        dt.Columns.Add("PatientID");
        dt.Columns.Add("ImageName");
        dt.Columns.Add("ImgPath");
        dt.Columns.Add("Stat");
        dt.Columns.Add("VisitID");
        ViewState["dtPatientImages"] = dt;
    }

    /// <summary>
    /// Blanks the first label and writes the message to the second. Errors are shown with (lblMsg,
    /// lblError) and successes with (lblError, lblMsg), so only one of the two labels shows text.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }

    /// <summary>
    /// Both labels start empty before a save, so btnSave_Click can tell whether any later step
    /// wrote to lblError.
    /// </summary>
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }

    /// <summary>
    /// Loads the speciality and doctor masters once per page into ViewState; later handlers filter
    /// these copies instead of querying again. dtTemp is an empty table with the doctor schema.
    /// </summary>
    public void BindGrid()
    {
        DataTable dt = util.ForStoredProcedure("ProcGetSpecialityMaster");
        ViewState["dtSpecialityMaster"] = dt;
        DataTable dtDoctorMaster = util.ForStoredProcedure("ProcGetDoctorMaster");
        ViewState["dtDoctorMaster"] = dtDoctorMaster;

        DataTable dtTemp = dtDoctorMaster.Clone();
        ViewState["dtTemp"] = dtTemp;
    }

    /// <summary>
    /// Saves one visit per ticked department, but only when there are enough patient details.
    /// Patient type "4" needs at least one staged herd row; any other type needs species and breed
    /// moved off the "0" placeholder. Otherwise the user is asked to add patient details.
    /// </summary>
    public void AddVisit(object sender, EventArgs e)
    {
        try
        {
            string saveFlag = "0";
            if (ddlPatientType.SelectedValue == "4")
            {
                DataTable dtFirmEntry = (DataTable)ViewState["dtFirmEntry"];
                if (dtFirmEntry.Rows.Count > 0)
                {
                    saveFlag = "1";
                }
            }
            else if (ddlPatientType.SelectedValue != "4" && ddlSpeciesType.SelectedValue != "0" && ddlBreed.SelectedValue != "0")
            {
                saveFlag = "1";
            }

            if (saveFlag == "1")
            {
                // visitID is read once before the loop. On a new visit every ticked department is
                // therefore sent as Insert with an empty ID, and lblID ends up with the ID
                // returned for the last one.
                string visitID = lblID.Text;
                foreach (ListItem li in ChkDepartment.Items)
                {
                    if (li.Selected)
                    {
                        SqlParameter[] sqlParam = new SqlParameter[17];
                        string QueryType = "";
                        string VisitStatus = "";
                        if (visitID != "")
                        {
                            QueryType = "Update";
                        }
                        // Only inserts get VisitStatus "Pending"; updates send an empty status.
                        if (visitID == "")
                        {
                            VisitStatus = "Pending";
                            QueryType = "Insert";
                        }
                        sqlParam[0] = new SqlParameter("@QueryType", QueryType);
                        sqlParam[1] = new SqlParameter("@VisitID", visitID);
                        sqlParam[2] = new SqlParameter("@PatientID", lblPatientID.Text);
                        // DateTime.Parse uses the current culture, and text it cannot parse throws
                        // into the catch below.
                        sqlParam[3] = new SqlParameter("@VisitDate", DateTime.Parse(txtVisitDate.Text));
                        sqlParam[4] = new SqlParameter("@Complaints", txtComplaint.Text);
                        // The doctor is resolved per department; getDoctor returns an empty string
                        // when the selected doctor is not linked to that department.
                        sqlParam[5] = new SqlParameter("@DoctorID", getDoctor(li.Value));
                        sqlParam[6] = new SqlParameter("@UserID", lblUserID.Text);
                        sqlParam[7] = new SqlParameter("@Department", li.Value);
                        sqlParam[8] = new SqlParameter("@IPAddress", util.getIpAddress());
                        sqlParam[9] = new SqlParameter("@AddedBy", "Admin");
                        sqlParam[10] = new SqlParameter("@VisitStatus", VisitStatus);
                        sqlParam[11] = new SqlParameter("@DepartmentName", li.Text);
                        sqlParam[12] = new SqlParameter("@VisitTime", txtTime.Text);
                        sqlParam[13] = new SqlParameter("@TotalBill", txtTotalBill.Text);
                        sqlParam[14] = new SqlParameter("@Charges", txtCharges.Text);
                        sqlParam[15] = new SqlParameter("@Remarks", txtRemarks.Text);
                        sqlParam[16] = new SqlParameter("@AdminNote", txtAdminNote.Text);
                        DataTable dt = util.ProcedureCallForSelect("Proc_tbl_VisitMaster", sqlParam);
                        lblID.Text = dt.Rows[0][0].ToString();
                    }
                }
            }
            else
            {
                ClearLabel(lblMsg, lblError, "Please add patient details");
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            // Rethrowing stops btnSave_Click before AddImages runs; its own catch then shows the
            // same message.
            throw;
        }
    }

    /// <summary>
    /// Finds doctors whose Speciality text contains the department ID through a LIKE filter and
    /// returns the ID of one that is also selected in ddlDoctor. This is a substring match, so ID
    /// "3" also matches a Speciality value containing "13". break leaves only the inner loop, so a
    /// later matching row would overwrite docID.
    /// </summary>
    public string getDoctor(string DepartmentID)
    {
        DataTable dt = (DataTable)ViewState["dtDoctorMaster"];
        string docID = "";
        DataRow[] dd = dt.Select("Speciality like '%" + DepartmentID + "%'");
        foreach (DataRow dr in dd)
        {
            foreach (ListItem li in ddlDoctor.Items)
            {
                if (li.Selected && li.Value == dr["DoctorID"].ToString())
                {
                    docID = dr["DoctorID"].ToString();
                    break;
                }
            }
        }

        return docID;
    }

    /// <summary>
    /// Saves in dependency order: patient, then visit, then images. AddPatient returns an empty
    /// string after writing its own error text. The success message appears only if neither
    /// AddVisit nor AddImages wrote to lblError.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            clearLabels();
            string patID = AddPatient();
            if (patID != "")
            {
                AddVisit(sender, e);
                AddImages();
                if (lblError.Text == "")
                    ClearLabel(lblError, lblMsg, "Visit added successfully");
            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  adding Visit.");
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }

    /// <summary>
    /// Inserts or updates the patient through Proc_tbl_PatientMasterNew, depending on whether
    /// lblPatientID already holds an ID, and stores the ID returned in the first cell. Any
    /// exception, including one rethrown by AddFirmEntry, is caught here and shown, and the method
    /// returns an empty string, which callers treat as failure.
    /// </summary>
    public string AddPatient()
    {
        try
        {
            SqlParameter[] sqlParam = new SqlParameter[19];
            string QueryType = "Insert";
            if (lblPatientID.Text != "")
            {
                QueryType = "Update";
            }
            // For a brand-new patient with no known owner, lblOwnerID takes the value util.maxID
            // returns for the Max(OwnerID) query, and that value is then sent as @OwnerID.
            if (lblPatientID.Text == "" && lblOwnerID.Text == "")
            {
                lblOwnerID.Text = util.maxID("Select Max(OwnerID) from tbl_PatientMaster").ToString();
            }
            sqlParam[0] = new SqlParameter("@QueryType", QueryType);
            sqlParam[1] = new SqlParameter("@PatientID", lblPatientID.Text);
            sqlParam[2] = new SqlParameter("@PatientName", txtPatientName.Text);
            sqlParam[3] = new SqlParameter("@OwnerName", txtOwnerName.Text);
            sqlParam[4] = new SqlParameter("@WANo", txtWaNo.Text);
            sqlParam[5] = new SqlParameter("@AlternateNo", txtAltNo.Text);
            sqlParam[6] = new SqlParameter("@EmailID", txtEmailID.Text);
            sqlParam[7] = new SqlParameter("@Address", txtAddress.Text);
            sqlParam[8] = new SqlParameter("@DOB", txtDOB.Text);
            // The gender's display text is sent, not its value; getData later selects it again
            // with FindByText.
            sqlParam[9] = new SqlParameter("@Sex", ddlGender.SelectedItem.Text);
            sqlParam[10] = new SqlParameter("@Age", util.convertToInt(txtAge.Text));
            sqlParam[11] = new SqlParameter("@BreedID", ddlBreed.SelectedValue);
            sqlParam[12] = new SqlParameter("@SpeciesID", ddlSpeciesType.SelectedValue);
            sqlParam[13] = new SqlParameter("@Weight", txtWeight.Text);
            sqlParam[14] = new SqlParameter("@UserID", lblUserID.Text);
            sqlParam[15] = new SqlParameter("@IPAddress", util.getIpAddress());
            sqlParam[16] = new SqlParameter("@OwnerID", lblOwnerID.Text);
            sqlParam[17] = new SqlParameter("@Nos", util.convertToInt(txtNos.Text));
            // The patient type is also stored as display text, and getData looks it up with
            // FindByText, so the stored text must match an item in the list.
            sqlParam[18] = new SqlParameter("@PatientType", ddlPatientType.SelectedItem.Text);
            DataTable dt = util.ProcedureCallForSelect("Proc_tbl_PatientMasterNew", sqlParam);
            lblPatientID.Text = dt.Rows[0][0].ToString();
            // Herd rows are saved only after the patient ID exists, because AddFirmEntry sends it
            // with each row.
            if (lblPatientID.Text != "" && ddlPatientType.SelectedValue == "4")
            {
                AddFirmEntry();
            }
            return lblPatientID.Text;
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            return "";
        }
    }

    /// <summary>
    /// Defines the empty herd staging schema. getData replaces it with rows from VW_FirmPatient and
    /// calls this again when that query returns none.
    /// </summary>
    public void BindGridTable()
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("SrNo");
        dt.Columns.Add("PatientEntryID");
        dt.Columns.Add("PatientID");
        dt.Columns.Add("Species");
        dt.Columns.Add("Breed");
        dt.Columns.Add("SpeciesTypeID");
        dt.Columns.Add("BreedID");
        dt.Columns.Add("CountOfAnimal");
        dt.Columns.Add("Stat");
        ViewState["dtFirmEntry"] = dt;
    }

    /// <summary>
    /// Saves staged herd rows through Proc_tbl_FirmEntry using the same Insert/Update-by-Stat
    /// pattern as AddImages, keyed by PatientEntryID. Rebinding the repeater afterwards puts the
    /// new IDs and the "Old" flag into the item labels that btnDelete_Click reads.
    /// </summary>
    public void AddFirmEntry()
    {
        try
        {
            DataTable dtFirmEntry = (DataTable)ViewState["dtFirmEntry"];
            SqlParameter[] sqlParam = new SqlParameter[9];
            for (int i = 0; i < dtFirmEntry.Rows.Count; i++)
            {
                DataRow row = dtFirmEntry.Rows[i];
                string QueryType = "Insert";
                if (row["Stat"].ToString() == "Old")
                {
                    QueryType = "Update";
                }
                sqlParam[0] = new SqlParameter("@QueryType", QueryType);
                sqlParam[1] = new SqlParameter("@PatientEntryID", row["PatientEntryID"].ToString());
                sqlParam[2] = new SqlParameter("@PatientID", lblPatientID.Text);
                sqlParam[3] = new SqlParameter("@SpeciesTypeID", row["SpeciesTypeID"].ToString());
                sqlParam[4] = new SqlParameter("@BreedID", row["BreedID"].ToString());
                sqlParam[5] = new SqlParameter("@CountOfAnimal", row["CountOfAnimal"].ToString());
                sqlParam[6] = new SqlParameter("@OwnerID", lblOwnerID.Text);
                sqlParam[7] = new SqlParameter("@UserID", lblUserID.Text);
                sqlParam[8] = new SqlParameter("@IPAddress", util.getIpAddress());
                DataTable dtEntry = util.ProcedureCallForSelect("Proc_tbl_FirmEntry", sqlParam);
                row["PatientEntryID"] = dtEntry.Rows[0][0].ToString();
                row["Stat"] = "Old";
            }
            ViewState["dtFirmEntry"] = dtFirmEntry;
            RepeaterPatientVisit.DataSource = dtFirmEntry;
            RepeaterPatientVisit.DataBind();
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            throw;
        }
    }

    /// <summary>
    /// Stages a herd row in ViewState without touching the database. With the caption "Add" it
    /// appends a row numbered SrNo = count + 1, so two staged rows make the new one 3. With
    /// "Update", which View_Click sets, it edits the row whose SrNo was copied into lblSrNo.
    /// Nothing happens while species or breed is still "0".
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        DataTable dt = (DataTable)ViewState["dtFirmEntry"];
        if (ddlSpeciesType.SelectedValue != "0" && ddlBreed.SelectedValue != "0")
        {
            if (btnAdd.Text == "Add")
            {
                DataRow dr = dt.NewRow();
                dr["SrNo"] = dt.Rows.Count + 1;
                dr["PatientEntryID"] = util.convertToInt(lblPatientEntryID.Text);
                dr["PatientID"] = util.convertToInt(lblID.Text);
                dr["SpeciesTypeID"] = util.convertToInt(ddlSpeciesType.SelectedValue);
                dr["BreedID"] = util.convertToInt(ddlBreed.SelectedValue);
                dr["CountOfAnimal"] = util.convertToInt(txtNos.Text);
                dr["Species"] = ddlSpeciesType.SelectedItem.Text;
                dr["Breed"] = ddlBreed.SelectedItem.Text;
                dr["Stat"] = "New";
                dt.Rows.Add(dr);
                dt.AcceptChanges();
                ViewState["dtFirmEntry"] = dt;
            }
            else if (btnAdd.Text == "Update")
            {
                // The filter is built from lblSrNo, which View_Click filled from the clicked
                // repeater item.
                DataRow[] dd = dt.Select("SrNo=" + lblSrNo.Text);
                foreach (DataRow dr in dd)
                {
                    dr["PatientEntryID"] = lblPatientEntryID.Text;
                    dr["PatientID"] = lblID.Text;
                    dr["SpeciesTypeID"] = ddlSpeciesType.SelectedValue;
                    dr["BreedID"] = ddlBreed.SelectedValue;
                    dr["CountOfAnimal"] = txtNos.Text;
                    dr["Species"] = ddlSpeciesType.SelectedItem.Text;
                    dr["Breed"] = ddlBreed.SelectedItem.Text;
                    dr.AcceptChanges();
                    dt.AcceptChanges();
                    ViewState["dtFirmEntry"] = dt;
                }
            }
            // After the row is saved, the inputs are reset for the next entry and the repeater is
            // rebound from the staged table.
            txtNos.Text = "";
            ddlBreed.ClearSelection();
            ddlSpeciesType.ClearSelection();
            ListItem li = new ListItem("Select", "0");
            ddlSpeciesType.Items.Add(li);
            ddlSpeciesType.Items.FindByValue("0").Selected = true;
            ViewState["dtFirmEntry"] = dt;
            RepeaterPatientVisit.DataSource = dt;
            RepeaterPatientVisit.DataBind();
        }
    }

    /// <summary>
    /// Loads one repeater row back into the inputs for editing. The row is found by the SrNo in the
    /// clicked item's label, and the caption becomes "Update" so that btnAdd_Click edits that row
    /// instead of appending a new one.
    /// </summary>
    protected void View_Click(object sender, EventArgs e)
    {
        RepeaterItem item = ((sender as Button).NamingContainer as RepeaterItem);
        DataTable dt = (DataTable)ViewState["dtFirmEntry"];
        Label lblSrNoV = (Label)item.FindControl("lblSrNo");
        string srno = lblSrNoV.Text;
        lblSrNo.Text = srno;
        DataRow[] dd = dt.Select("SrNo=" + srno);
        foreach (DataRow dr in dd)
        {
            lblPatientEntryID.Text = dr["PatientEntryID"].ToString();

            if (dr["SpeciesTypeID"].ToString() != "")
            {
                ddlSpeciesType.ClearSelection();
                ddlSpeciesType.Items.FindByValue(dr["SpeciesTypeID"].ToString()).Selected = true;
                // This handler clears and rebinds ddlBreed, so it has to run before the stored
                // breed is selected below.
                ddlSpeciesType_SelectedIndexChanged(sender, e);
            }
            if (dr["BreedID"].ToString() != "")
            {
                ddlBreed.ClearSelection();
                ddlBreed.Items.FindByValue(dr["BreedID"].ToString()).Selected = true;
            }
            txtNos.Text = dr["CountOfAnimal"].ToString();
            btnAdd.Text = "Update";
        }
    }

    /// <summary>
    /// Splits the textbox text on '#': the first piece goes into the label and the second replaces
    /// the textbox text, and any further pieces are ignored. For example, "12#Owner" sets the label
    /// to 12 and the textbox to "Owner".
    /// </summary>
    public void splitString(string str, TextBox txt, Label id)
    {
        id.Text = "";
        string OwnerName = txt.Text;
        string[] splitID = OwnerName.Split('#');
        if (splitID.Length != 0)
        {
            int i = 0;
            foreach (string str1 in splitID)
            {
                if (i == 0)
                {
                    id.Text = str1.ToString();
                }
                else if (i == 1)
                {
                    txt.Text = str1.ToString();
                }
                i++;
            }
        }
    }

    /// <summary>
    /// Only text containing '#' is treated as an ID#name pick; a plain typed name leaves the owner
    /// ID and fields unchanged.
    /// </summary>
    protected void txtOwnerName_TextChanged(object sender, EventArgs e)
    {
        if (txtOwnerName.Text.Contains('#'))
        {
            splitString(txtOwnerName.Text, txtOwnerName, lblOwnerID);
            getOwnerData();
        }
    }

    /// <summary>
    /// Loads every patient row of the owner in lblOwnerID from VW_PatientDetails and fills the
    /// contact fields from the first row. The same table is stored as dtPatientNew, which getData
    /// and txtPatientName_TextChanged search, and it is bound to repeatList. With no rows, Rows[0]
    /// throws.
    /// </summary>
    public void getOwnerData()
    {
        DataTable OwnerData = util.Select("SELECT *  from VW_PatientDetails where OwnerID='" + lblOwnerID.Text.Replace("'", "''") + "'");
        ViewState["dtPatient"] = OwnerData;
        DataRow dr = OwnerData.Rows[0];
        txtOwnerName.Text = dr["OwnerName"].ToString();
        txtWaNo.Text = dr["WANo"].ToString();
        txtAltNo.Text = dr["AlternateNo"].ToString();
        txtEmailID.Text = dr["EmailID"].ToString();
        txtAddress.Text = dr["Address"].ToString();
        ViewState["dtPatientNew"] = OwnerData;
        repeatList.DataSource = OwnerData;
        repeatList.DataBind();
    }

    /// <summary>
    /// Keeps the specialities whose name contains the patient type text and rebinds the checkbox
    /// list, so earlier ticks are lost. string.Contains is ordinal and case-sensitive.
    /// </summary>
    public void GetSpecialityList(string PatientType)
    {
        DataTable dtOriginal = (DataTable)ViewState["dtSpecialityMaster"];
        DataTable dtFilter = dtOriginal.Clone();
        foreach (DataRow dr in dtOriginal.Rows)
        {

            if (dr["SpecialityName"].ToString().Contains(PatientType))
            {
                dtFilter.ImportRow(dr);
                dtFilter.AcceptChanges();
            }
        }
        ChkDepartment.Items.Clear();
        ChkDepartment.DataSource = dtFilter;
        ChkDepartment.DataTextField = "SpecialityName";
        ChkDepartment.DataValueField = "SpecialityID";
        ChkDepartment.DataBind();
    }

    /// <summary>
    /// Accepts only jpeg, jpg, bmp and png extensions, compared in lower case, and saves the file
    /// under PatientImages/&lt;owner&gt;-&lt;patient&gt;/&lt;visit date&gt;. The row is only staged
    /// with Stat "New" and a site-relative ImgPath; AddImages writes it to the database when Save
    /// is pressed.
    /// </summary>
    protected void btnImageUpload_Click(object sender, EventArgs e)
    {
        if (ImageUpload.HasFile)
        {
            string strFileExtn = Path.GetExtension(ImageUpload.FileName).ToLowerInvariant();
            if (strFileExtn != ".jpeg" && strFileExtn != ".jpg" && strFileExtn != ".bmp" && strFileExtn != ".png")
            {
                ClearLabel(lblMsg, lblError, "Please upload image files only");
                return;
            }
            string fileName = Path.GetFileName(ImageUpload.FileName);
            string path = txtOwnerName.Text + "-" + txtPatientName.Text + "/" + txtVisitDate.Text;
            string baseDirectory = Server.MapPath("./PatientImages/");
            string directory = Server.MapPath("./PatientImages/" + path);
            // The folder is built from free-text fields, so the full file path is resolved and
            // rejected when it lands outside PatientImages. A name containing "../.." that climbs
            // above the base folder is refused in this way.
            if (string.IsNullOrEmpty(fileName) || !IsUnderFolder(baseDirectory, directory + "/" + fileName))
            {
                ClearLabel(lblMsg, lblError, "Invalid image path.");
                return;
            }
            if (!Directory.Exists(directory))
            {
                // CreateDirectory also creates the intermediate owner-patient folder.
                Directory.CreateDirectory(directory);
            }
            if (Directory.Exists(directory))
            {
                string strFilePath = directory + "/" + fileName;
                ImageUpload.PostedFile.SaveAs(strFilePath);
                DataTable dtPI = (DataTable)ViewState["dtPatientImages"];
                DataRow dr = dtPI.NewRow();
                // SrNo is count + 1 and is the key that GridPatientImages_RowDeleting reads back
                // from the grid's first cell.
                dr["SrNo"] = dtPI.Rows.Count + 1;
                dr["ImageName"] = fileName;
                dr["ImgPath"] = "/PatientImages/" + path + "/" + fileName;
                dr["Stat"] = "New";
                dtPI.Rows.Add(dr);
                dtPI.AcceptChanges();
                ViewState["dtPatientImages"] = dtPI;
                GridPatientImages.DataSource = dtPI;
                GridPatientImages.DataBind();
                clearLabels();
                lblMsg.Text = "Image uploaded Successfully.";
            }
        }
    }

    /// <summary>
    /// Builds the path from the patient name and today's short date string, applies the same
    /// containment check as the upload, and deletes the file only if it exists.
    /// </summary>
    public void deleteFile(string filename)
    {
        string path = Server.MapPath("./PatientImages/" + txtPatientName.Text + "/" + System.DateTime.Now.ToShortDateString() + "/" + filename);
        if (!IsUnderFolder(Server.MapPath("./PatientImages/"), path))
        {
            return;
        }
        System.IO.FileInfo file = new System.IO.FileInfo(path);
        if (file.Exists)
        {
            file.Delete();
        }
    }

    /// <summary>
    /// Both paths are normalised with GetFullPath. Adding a trailing separator to the root stops a
    /// sibling folder such as "PatientImages2" from passing the prefix test, and the comparison
    /// ignores case.
    /// </summary>
    private static bool IsUnderFolder(string baseFolder, string fullPath)
    {
        string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(fullPath).StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Uses the text of the row's first cell as the SrNo key. The database record is deleted only
    /// for rows flagged "Old"; "New" rows exist only in ViewState. The file is then removed and the
    /// row dropped, and the result of util.afterDelete is stored and rebound.
    /// </summary>
    protected void GridPatientImages_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        int rowind = e.RowIndex;
        DataTable dtPI = (DataTable)ViewState["dtPatientImages"];
        string srno = "SrNo=" + GridPatientImages.Rows[rowind].Cells[0].Text;
        DataRow[] rows = dtPI.Select(srno);
        foreach (DataRow row in rows)
        {
            if (row["Stat"].ToString() == "Old")
            {
                util.Delete("Delete from tbl_PatientImages where PatientID='" + lblPatientID.Text.Replace("'", "''") + "' and ImageName='" + row["ImageName"].ToString().Replace("'", "''") + "'");
            }
            deleteFile(row["ImageName"].ToString());
            row.Delete();
            // AcceptChanges after Delete removes the row outright, so later Rows.Count-based
            // numbering no longer counts it.
            dtPI.AcceptChanges();
        }
        dtPI = util.afterDelete(dtPI);
        ViewState["dtPatientImages"] = dtPI;
        GridPatientImages.DataSource = dtPI;
        GridPatientImages.DataBind();
    }

    /// <summary>
    /// Fills the patient fields from the dtPatientNew row matching PatientID, so getOwnerData must
    /// have run first; a null table throws into the catch below. It restores the patient type, then
    /// either herd rows for "Poultry/Dairy" or species and breed, then loads the stored images. The
    /// Save button is hidden when the visit date differs from today.
    /// </summary>
    public void getData(string PatientID, object sender, EventArgs e)
    {
        try
        {
            lblError.Text = "";
            DataTable dtOwner = (DataTable)ViewState["dtPatientNew"];
            // PatientID goes into the filter unquoted, so it must be numeric text; empty or other
            // text makes Select throw into the catch.
            DataRow[] drr = dtOwner.Select("PatientID=" + PatientID);
            foreach (DataRow dr in drr)
            {
                lblPatientID.Text = dr["PatientID"].ToString();
                txtPatientName.Text = dr["PatientName"].ToString();
                txtDOB.Text = util.getDateYYMMDD(dr["DOB"].ToString());
                if (dr["Sex"].ToString() != "")
                {
                    ddlGender.ClearSelection();
                    ddlGender.Items.FindByText(dr["Sex"].ToString()).Selected = true;
                }
                txtAge.Text = dr["Age"].ToString();
                txtWeight.Text = dr["Weight"].ToString();
                txtNos.Text = dr["nos"].ToString();
                if (dr["PatientType"].ToString() != "")
                {
                    ddlPatientType.ClearSelection();
                    ddlPatientType.Items.FindByText(dr["PatientType"].ToString()).Selected = true;
                    // The handler does not read its arguments, so null is passed for both.
                    ddlPatientType_SelectedIndexChanged(null, null);
                }
                if (ddlPatientType.SelectedItem.Text == "Poultry/Dairy")
                {
                    // Every herd row comes back with SrNo 0 and Stat "Old", so AddFirmEntry
                    // updates these rows on save; the table util.afterDelete returns is the one
                    // stored and bound.
                    DataTable dtFirmVisit = util.Select("Select  0 AS SrNo,*,'Old' as Stat from VW_FirmPatient where PatientID=" + lblPatientID.Text + " and OwnerID='" + lblOwnerID.Text.Replace("'", "''") + "'");
                    dtFirmVisit = util.afterDelete(dtFirmVisit);
                    ViewState["dtFirmEntry"] = dtFirmVisit;
                    RepeaterPatientVisit.DataSource = dtFirmVisit;
                    RepeaterPatientVisit.DataBind();
                    if (dtFirmVisit.Rows.Count == 0)
                    {
                        BindGridTable();
                    }
                }
                else
                {
                    // Selecting by the SpeciesType text and re-running the type handler reloads
                    // the species list before SpeciesID is looked up in it.
                    if (dr["SpeciesType"].ToString() != "")
                    {
                        string speciesVal = dr["SpeciesType"].ToString();
                        ddlPatientType.ClearSelection();
                        ddlPatientType.Items.FindByText(speciesVal).Selected = true;
                        ddlPatientType_SelectedIndexChanged(sender, e);
                    }
                    if (dr["SpeciesID"].ToString() != "" && dr["SpeciesID"].ToString() != "0")
                    {
                        ddlSpeciesType.ClearSelection();
                        ddlSpeciesType.Items.FindByValue(dr["SpeciesID"].ToString()).Selected = true;
                        // Reloads breeds for the chosen species, so the stored BreedID can be
                        // found in ddlBreed.
                        ddlSpeciesType_SelectedIndexChanged(sender, e);
                    }
                    if (dr["BreedID"].ToString() != "" && dr["BreedID"].ToString() != "0")
                    {
                        ddlBreed.ClearSelection();
                        ddlBreed.Items.FindByValue(dr["BreedID"].ToString()).Selected = true;
                    }
                }
                SqlParameter[] SqlParam1 = new SqlParameter[1];
                SqlParam1[0] = new SqlParameter("@PatientID", SqlDbType.VarChar)
                {
                    Value = lblPatientID.Text
                };
                SqlParameter[] sqlParam1 = SqlParam1;
                DataTable dtImages = util.ProcedureCallForSelect("ProcGetPatientImages", sqlParam1);
                for (int k = 0; k < dtImages.Rows.Count; k++)
                {
                    // The procedure's result must include a srno column, found ignoring case; it
                    // is renumbered 1..n so the image grid's delete handler can match rows by
                    // SrNo.
                    dtImages.Rows[k]["srno"] = (k + 1);
                }
                dtImages.AcceptChanges();
                ViewState["dtPatientImages"] = dtImages;
                GridPatientImages.DataSource = dtImages;
                GridPatientImages.DataBind();
                // Both sides use the same YYMMDD helper, so any visit date other than today's
                // makes the Save button disappear.
                if (txtVisitDate.Text != util.getCurrentDateYYMMDD())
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
    /// Resets the breed list to a "0" placeholder and binds the breeds of the selected species; the
    /// species value goes into the query unquoted.
    /// </summary>
    protected void ddlSpeciesType_SelectedIndexChanged(object sender, EventArgs e)
    {
        ddlBreed.Items.Clear();
        ListItem li = new ListItem("Select", "0");
        ddlBreed.Items.Add(li);
        ddlBreed.Items.FindByValue("0").Selected = true;
        DataTable dt = util.Select("Select * from tbl_BreedMaster where SpeciesID=" + ddlSpeciesType.SelectedValue);
        ddlBreed.DataSource = dt;
        ddlBreed.DataTextField = "Breed";
        ddlBreed.DataValueField = "BreedID";
        ddlBreed.DataBind();
    }

    /// <summary>
    /// Matches the typed name among the current owner's patients in dtPatientNew and loads each
    /// match through getData, so the last match wins. Nothing happens before an owner has been
    /// loaded, and lblOwnerID goes into the filter unquoted.
    /// </summary>
    protected void txtPatientName_TextChanged(object sender, EventArgs e)
    {
        DataTable dtOwner = (DataTable)ViewState["dtPatientNew"];
        if (dtOwner != null)
        {
            DataRow[] drr = dtOwner.Select("PatientName='" + txtPatientName.Text.Replace("'", "''") + "' and OwnerID=" + lblOwnerID.Text);
            foreach (DataRow dr in drr)
            {
                string PatientID = dr["PatientID"].ToString();
                getData(PatientID, sender, e);
            }
        }
    }

    /// <summary>
    /// Reads SrNo, PatientEntryID and Stat from the clicked repeater item's labels. The
    /// tbl_FirmEntry row is deleted only when the flag is "Old", the row is removed from the staged
    /// table, and the repeater is rebound.
    /// </summary>
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        RepeaterItem item = ((sender as Button).NamingContainer as RepeaterItem);
        DataTable dt = (DataTable)ViewState["dtFirmEntry"];
        Label lblSrNoV = (Label)item.FindControl("lblSrNo");
        Label lblPatientEntryIDV = (Label)item.FindControl("lblPatientEntryID");
        Label lblStat = (Label)item.FindControl("lblStat");
        string srno = lblSrNoV.Text;
        string PatientEntryID = lblPatientEntryIDV.Text;
        string statF = lblStat.Text;
        DataRow[] dd = dt.Select("SrNo=" + srno);
        foreach (DataRow dr in dd)
        {
            if (statF == "Old")
            {
                util.SelectString("Delete from tbl_FirmEntry where PatientEntryID='" + PatientEntryID + "'");
            }
            dr.Delete();
            dt.AcceptChanges();
        }
        dt = util.afterDelete(dt);
        ViewState["dtFirmEntry"] = dt;
        RepeaterPatientVisit.DataSource = dt;
        RepeaterPatientVisit.DataBind();
    }

    /// <summary>
    /// Redirecting to the page without a query string starts a fresh GET, so the !IsPostBack setup
    /// runs again in new-visit mode.
    /// </summary>
    protected void btnReset_Click(object sender, EventArgs e)
    {
        Response.Redirect("PatientVIsit.aspx");
    }

    /// <summary>
    /// Rebuilds ddlDoctor from all ticked departments, adding each doctor whose Spnames contains
    /// the department text. TotalBill gets the sum of the ticked departments' Price values, while
    /// txtCharges keeps the price of the last one ticked. For example, ticked prices 300 then 500
    /// give Charges 500 and TotalBill 800.
    /// </summary>
    protected void ChkDepartment_SelectedIndexChanged(object sender, EventArgs e)
    {
        DataTable dt = (DataTable)ViewState["dtDoctorMaster"];
        DataTable dtSou = (DataTable)ViewState["dtSpecialityMaster"];
        ddlDoctor.Items.Clear();
        int temp = 0;
        foreach (ListItem li in ChkDepartment.Items)
        {
            if (li.Selected)
            {
                DataRow[] dd = dt.Select("Spnames like '%" + li.Text + "%'");
                foreach (DataRow dr in dd)
                {
                    ListItem li1 = new ListItem(dr["DocName"].ToString(), dr["DoctorID"].ToString());
                    // ListItem equality compares both Text and Value, so a doctor listed under two
                    // ticked departments is added only once.
                    if (!ddlDoctor.Items.Contains(li1))
                    {
                        ddlDoctor.Items.Add(li1);
                    }
                }
                DataRow[] drr = dtSou.Select("SpecialityID=" + li.Value);
                foreach (DataRow dr in drr)
                {
                    int charge = util.convertToInt(dr["Price"].ToString());
                    txtCharges.Text = charge.ToString();
                    temp += charge;
                }
            }
        }
        txtTotalBill.Text = temp.ToString();
    }

    /// <summary>
    /// Value "4" switches the page to firm mode: the name label reads "Firm Name", the herd-entry
    /// controls show and every species is listed. Any other value hides those controls and lists
    /// the species whose SpeciesType equals the type text. Both branches end by refiltering
    /// departments by the type text.
    /// </summary>
    protected void ddlPatientType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlPatientType.SelectedItem.Value != "4")
        {
            lblType.Text = "Patient Name";
            btnAdd.Visible = false;
            FirmEntry.Visible = false;
            txtNos.Visible = false;
            ListItem li = new ListItem("Select", "0");
            ddlSpeciesType.Items.Clear();
            ddlSpeciesType.Items.Add(li);
            ddlSpeciesType.Items.FindByValue("0").Selected = true;
            DataTable dt = util.Select("Select * from tbl_SpeciesMaster where SpeciesType='" + ddlPatientType.SelectedItem.Text + "'");
            ddlSpeciesType.DataSource = dt;
            ddlSpeciesType.DataTextField = "Species";
            ddlSpeciesType.DataValueField = "SpeciesID";
            ddlSpeciesType.DataBind();
        }
        else if (ddlPatientType.SelectedItem.Value == "4")
        {
            lblType.Text = "Firm Name";
            btnAdd.Visible = true;
            FirmEntry.Visible = true;
            txtNos.Visible = true;
            ddlSpeciesType.Items.Clear();
            // Items.Add(string) gives this placeholder "Select" as both text and value, unlike the
            // "0" value used in the other branch.
            ddlSpeciesType.Items.Add("Select");
            ddlSpeciesType.Items.FindByText("Select").Selected = true;
            DataTable dt = util.Select("Select * from tbl_SpeciesMaster");
            ddlSpeciesType.DataSource = dt;
            ddlSpeciesType.DataTextField = "Species";
            ddlSpeciesType.DataValueField = "SpeciesID";
            ddlSpeciesType.DataBind();
        }
        GetSpecialityList(ddlPatientType.SelectedItem.Text);
    }

    /// <summary>
    /// Saves only the patient, plus herd rows for type "4" through AddPatient, without a visit or
    /// images; at least one of owner name and patient name is required.
    /// </summary>
    protected void btnAddPatient_Click(object sender, EventArgs e)
    {
        try
        {
            if (txtOwnerName.Text == "" && txtPatientName.Text == "")
            {
                ClearLabel(lblMsg, lblError, "Please Add Patient or Owner Name.");
            }
            else
            {
                clearLabels();
                string patID = AddPatient();
                if (patID != "")
                {
                    ClearLabel(lblError, lblMsg, "Patient added successfully");
                }
                else
                {
                    ClearLabel(lblMsg, lblError, "Error while  adding Patient.");
                }
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }



}
