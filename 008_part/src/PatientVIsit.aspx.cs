/*
 * Runs a page that saves an animal patient, one visit per ticked department, its uploaded images
 * and, for patient type "4", per-species animal counts. Lookup tables and pending image and
 * firm-entry rows are kept as DataTables in ViewState between postbacks, so Page_Load must create
 * them before any handler reads them. Pending rows carry a Stat column: "New" rows are sent as
 * Insert and "Old" rows as Update. After each stored-procedure call the returned key is written
 * back and the row is marked Old. Hidden labels hold the current user, owner, patient and visit
 * keys, and an empty key label selects Insert. btnSave_Click saves the patient, then the visits,
 * then the images and firm entries, because each step sends keys set by the step before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlTypes;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.IO;
using System.IO.Compression;

public partial class PatientVIsit : System.Web.UI.Page
{
    /// <summary>
    /// Every query and stored-procedure call on this page goes through this helper.
    /// </summary>
    UtilFunction.UtilFunctions util = new UtilFunction.UtilFunctions();
   EncryptionManager.SvEncryptionManager evm = new EncryptionManager.SvEncryptionManager();
    /// <summary>
    /// Runs only on the first request; postbacks keep their state in ViewState and control values
    /// instead.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // Fewer than two session keys, or no UserName, sends the user to the login page.
                // Response.Redirect with one argument ends the request, so the code below runs
                // only for a session that has a UserName.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");

                }
                if (HttpContext.Current.Session["UserName"] != null)
                {
                    // UserID is read without a null check. If it is missing, the exception goes to
                    // the catch below and its message is shown in lblError.
                    lblUserID.Text = Session["UserID"].ToString();
                    // BindGrid must run before the patient-type handler below, because
                    // GetSpecialityList reads dtSpecialityMaster from ViewState.
                    BindGrid();
                    BindGridTable();
                    // Called directly so the species list and department checkboxes are filled for
                    // the default patient type.
                    ddlPatientType_SelectedIndexChanged(sender, e);
                    txtVisitDate.Text = util.getCurrentDateYYMMDD();
                    txtTime.Text = DateTime.Now.ToLocalTime().ToString();
                    // Creates the empty image table. When a visit is loaded, getData replaces it
                    // with that patient's stored images.
                    BindDataTable();
                    // With a VisitID in the query string the page opens an existing visit, so
                    // lblID is filled and later saves send Update.
                    if (Request.QueryString["VisitID"] != null)
                    {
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
    /// Sends each pending image row to Proc_tbl_PatientImages, with the patient key from
    /// lblPatientID and the visit key from lblID. It must run after the patient and visit are
    /// saved. For example, two New rows are both inserted, get their ImageIDs back and become Old,
    /// so the next save updates them instead of adding copies.
    /// </summary>
    public void AddImages()
    {
        DataTable dtImages = (DataTable)ViewState["dtPatientImages"];
        // One array is reused for every row; all eight slots are replaced before each call.
        SqlParameter[] ImageParam = new SqlParameter[8];
        for (int i = 0; i < dtImages.Rows.Count; i++)
        {
            DataRow dr = dtImages.Rows[i];
            string QueryTyp = "Insert";
            if (dr["Stat"].ToString() == "Old")
            {
                QueryTyp = "Update";
            }
            ImageParam[0] = new SqlParameter("@QueryType", QueryTyp);
            ImageParam[1] = new SqlParameter("@ImageID", dr["ImageID"].ToString());
            ImageParam[2] = new SqlParameter("@PatientID", lblPatientID.Text);
            ImageParam[3] = new SqlParameter("@ImageName", dr["ImageName"].ToString());
            ImageParam[4] = new SqlParameter("@UserID", lblUserID.Text);
            ImageParam[5] = new SqlParameter("@IPAddress", util.getIpAddress());
            // DataTable column lookup falls back to a case-insensitive match, so "imgpath" finds
            // the ImgPath column.
            ImageParam[6] = new SqlParameter("@ImgPath", dr["imgpath"].ToString());
            ImageParam[7] = new SqlParameter("@VisitID", lblID.Text);
            DataTable dtImage = util.ProcedureCallForSelect("Proc_tbl_PatientImages", ImageParam);
            // The first column of the first result row is taken as the image key; an empty result
            // throws here.
            dr["ImageID"] = dtImage.Rows[0][0].ToString();
            dr["Stat"] = "Old";
        }
        ViewState["dtPatientImages"] = dtImages;
    }

    /// <summary>
    /// Fills the form from one visit row. The order matters: getOwnerData builds dtPatientNew,
    /// which getData searches, and the department handler rebuilds ddlDoctor before a doctor is
    /// selected in it.
    /// </summary>
    public void getVisitData(string VisitID, object sender, EventArgs e)
    {


        // convertToInt keeps the concatenated value numeric before it goes into the query.
        DataTable dtVisit = util.Select("Select * from VW_VisitPatientDetails where VisitID=" + util.convertToInt(VisitID));
        if (dtVisit.Rows.Count > 0)
        {
            DataRow dr = dtVisit.Rows[0];
            lblID.Text = dr["VisitID"].ToString();
            txtComplaint.Text = dr["Complaints"].ToString();
            txtRemarks.Text = dr["Remarks"].ToString();
            txtAdminNote.Text = dr["AdminNote"].ToString();    

            lblOwnerID.Text = dr["OwnerID"].ToString();
            getOwnerData();

            lblPatientID.Text = dr["PatientID"].ToString();
            getData(lblPatientID.Text, sender, e);
            // FindByValue returns null when the stored department is not in the list, and then
            // .Selected throws; Page_Load's catch shows the message.
            ChkDepartment.Items.FindByValue(dr["Department"].ToString()).Selected = true;
            ChkDepartment_SelectedIndexChanged(sender, e);
            ddlDoctor.Items.FindByValue(dr["DoctorID"].ToString()).Selected = true;
          
            // Replaces the current time set in Page_Load with the time stored for the visit.
            txtTime.Text = dr["VisitTime"].ToString();
            txtTotalBill.Text = dr["TotalBill"].ToString();
            txtCharges.Text = dr["Charges"].ToString();
        }



    }
    /// <summary>
    /// The columns here must match those read by AddImages and written by btnImageUpload_Click and
    /// GridPatientImages_RowDeleting.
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
    /// Empties the first label and writes the message to the second. Errors pass (lblMsg,
    /// lblError); success passes (lblError, lblMsg).
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }
    /// <summary>
    /// Caches the speciality and doctor masters for later handlers. dtTemp is an empty table with
    /// the doctor schema, because Clone copies columns only.
    /// </summary>
    public void BindGrid()
    {
        DataTable dtSpeciality = util.ForStoredProcedure("ProcGetSpecialityMaster");
        ViewState["dtSpecialityMaster"] = dtSpeciality;
        DataTable dtDoctor = util.ForStoredProcedure("ProcGetDoctorMaster");
        ViewState["dtDoctorMaster"] = dtDoctor;
        DataTable dtTemp = dtDoctor.Clone();
        ViewState["dtTemp"] = dtTemp;
    }
    /// <summary>
    /// Calls Proc_tbl_VisitMaster once per ticked department. visitID is read once before the loop.
    /// When it is empty, each department is inserted as its own Pending visit, and lblID ends with
    /// the key from the last call. For example, with departments A and B ticked, two inserts run
    /// and lblID holds B's visit, which AddImages then uses. When it is set, every ticked
    /// department sends Update with that same key.
    /// </summary>
    public void AddVisit(object sender, EventArgs e)
    {
        try
        {
            string visitID = lblID.Text;
            foreach (System.Web.UI.WebControls.ListItem chkDepart in ChkDepartment.Items)
            {

                
                if (chkDepart.Selected)
                {
                    
                    SqlParameter[] param = new SqlParameter[17];
                    string Qry = "";
                    string Visit = "";
                    if (visitID != "")
                    {
                        Qry = "Update";
                    }
                    if (visitID == "")
                    {
                        Visit = "Pending";
                        Qry = "Insert";
                    }
                    param[0] = new SqlParameter("@QueryType", Qry);
                    param[1] = new SqlParameter("@VisitID", visitID);
                    param[2] = new SqlParameter("@PatientID", lblPatientID.Text);
                    // Convert.ToDateTime uses the current culture; text it cannot parse throws a
                    // FormatException, which goes to the catch.
                    param[3] = new SqlParameter("@VisitDate", Convert.ToDateTime(txtVisitDate.Text));
                    param[4] = new SqlParameter("@Complaints", txtComplaint.Text);
                    // getDoctor gives the selected doctor of this department, or an empty string
                    // when none of its doctors is selected.
                    param[5] = new SqlParameter("@DoctorID", getDoctor(chkDepart.Value));
                    param[6] = new SqlParameter("@UserID", lblUserID.Text);
                    param[7] = new SqlParameter("@Department", chkDepart.Value);
                    param[8] = new SqlParameter("@IPAddress", util.getIpAddress());
                    param[9] = new SqlParameter("@AddedBy", "Admin");
                    param[10] = new SqlParameter("@VisitStatus", Visit);
                    param[11] = new SqlParameter("@DepartmentName", chkDepart.Text);
                    param[12] = new SqlParameter("@VisitTime", txtTime.Text);
                    param[13] = new SqlParameter("@TotalBill", txtTotalBill.Text);
                    param[14] = new SqlParameter("@Charges", txtCharges.Text);
                    param[15] = new SqlParameter("@Remarks", txtRemarks.Text);
                    param[16] = new SqlParameter("@AdminNote", txtAdminNote.Text);
                    DataTable dtVisit = util.ProcedureCallForSelect("Proc_tbl_VisitMaster", param);
                    lblID.Text = dtVisit.Rows[0][0].ToString();

                }
            }


        }
        catch (Exception ex)
        {
            // The message is shown and the exception is rethrown, so btnSave_Click stops before
            // saving images or firm entries.
            ClearLabel(lblMsg, lblError, ex.Message);
            throw;
        }


    }
    /// <summary>
    /// Goes through the master doctors whose Speciality equals DepartmentID and keeps any that is
    /// selected in ddlDoctor. The break leaves only the inner loop, so when several of them are
    /// selected, the last one in master order is returned. DepartmentID goes into the filter text
    /// as is, so an empty value makes an invalid expression and Select throws.
    /// </summary>
    public string getDoctor(string DepartmentID)
    {
        DataTable dtDoctor = (DataTable)ViewState["dtDoctorMaster"];
        string docID = "";
        foreach (DataRow dr in dtDoctor.Select("Speciality=" + DepartmentID))
        {
            foreach (System.Web.UI.WebControls.ListItem ch in ddlDoctor.Items)
            {
                if (ch.Selected && ch.Value == dr["DoctorID"].ToString())
                {
                    docID = dr["DoctorID"].ToString();
                    break;
                }
            }
        }
        
        return docID;
    }

    /// <summary>
    /// Main save path. It upserts the patient, and on a returned key it saves the visits, images
    /// and, for type "4", firm entries. Steps that finished before an exception stay saved; the
    /// catch only shows the message.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            clearLabels();
            SqlParameter[] param = new SqlParameter[19];
            string Qry = "Insert";
         
            if (lblPatientID.Text != "")
            {
                Qry = "Update";
            }
            // A new patient with no chosen owner gets an OwnerID from util.maxID over
            // tbl_PatientMaster before the insert.
            if (lblPatientID.Text == "" && lblOwnerID.Text == "")
            {
                lblOwnerID.Text = util.maxID("Select Max(OwnerID) from tbl_PatientMaster").ToString();
            }
            param[0] = new SqlParameter("@QueryType", Qry);
            param[1] = new SqlParameter("@PatientID", lblPatientID.Text);
            param[2] = new SqlParameter("@PatientName", txtPatientName.Text);
            param[3] = new SqlParameter("@OwnerName", txtOwnerName.Text);
            param[4] = new SqlParameter("@WANo", txtWaNo.Text);
            param[5] = new SqlParameter("@AlternateNo", txtAltNo.Text);
            param[6] = new SqlParameter("@EmailID", txtEmailID.Text);
            param[7] = new SqlParameter("@Address", txtAddress.Text);
            param[8] = new SqlParameter("@DOB", txtDOB.Text);
            param[9] = new SqlParameter("@Sex", ddlGender.SelectedItem.Text);
            param[10] = new SqlParameter("@Age", txtAge.Text);
            param[11] = new SqlParameter("@BreedID", ddlBreed.SelectedValue);
            param[12] = new SqlParameter("@SpeciesID", ddlSpeciesType.SelectedValue);
            param[13] = new SqlParameter("@Weight", txtWeight.Text);
            param[14] = new SqlParameter("@UserID", lblUserID.Text);
            param[15] = new SqlParameter("@IPAddress", util.getIpAddress());
            param[16] = new SqlParameter("@OwnerID", lblOwnerID.Text);
            param[17] = new SqlParameter("@Nos", txtNos.Text);
            param[18] = new SqlParameter("@PatientType", ddlPatientType.SelectedItem.Text);

            DataTable dt = util.ProcedureCallForSelect("Proc_tbl_PatientMasterNew", param);
            // The procedure returns the patient key. Writing it back makes the next save send
            // Update, and AddVisit and AddImages read it.
            lblPatientID.Text = dt.Rows[0][0].ToString();
            if (lblPatientID.Text != "")
            {
                AddVisit(sender, e);
                AddImages();
                // Value "4" is the patient type for which ddlPatientType_SelectedIndexChanged
                // shows the firm-entry controls.
                if (ddlPatientType.SelectedValue == "4")
                {
                    AddFirmEntry();
                }
                ClearLabel(lblError, lblMsg, "Visit added successfully");
            }
            else { ClearLabel(lblMsg, lblError, "Error while  adding Visit."); }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }
    /// <summary>
    /// Empty schema for firm entries (species, breed, count per patient). AddFirmEntry and the
    /// repeater use the same columns.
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
    /// Sends each firm-entry row to Proc_tbl_FirmEntry, Insert for New and Update for Old. It
    /// writes back the returned PatientEntryID, marks the row Old and rebinds the repeater. Errors
    /// are shown and rethrown to btnSave_Click.
    /// </summary>
    public void AddFirmEntry()
    {
        try
        {
            DataTable dtFirm = (DataTable)ViewState["dtFirmEntry"];
            SqlParameter[] param = new SqlParameter[9];
            for (int i = 0; i < dtFirm.Rows.Count; i++)
            {
                DataRow dr = dtFirm.Rows[i];
                string Qry = "Insert";
                if (dr["Stat"].ToString() == "Old")
                {
                    Qry = "Update";
                }
                param[0] = new SqlParameter("@QueryType", Qry);
                param[1] = new SqlParameter("@PatientEntryID", dr["PatientEntryID"].ToString());
                param[2] = new SqlParameter("@PatientID", lblPatientID.Text);
                param[3] = new SqlParameter("@SpeciesTypeID", dr["SpeciesTypeID"].ToString());
                param[4] = new SqlParameter("@BreedID", dr["BreedID"].ToString());
                param[5] = new SqlParameter("@CountOfAnimal", dr["CountOfAnimal"].ToString());
                param[6] = new SqlParameter("@OwnerID", lblOwnerID.Text);
                param[7] = new SqlParameter("@UserID", lblUserID.Text);
                param[8] = new SqlParameter("@IPAddress", util.getIpAddress());
                DataTable dtEntry = util.ProcedureCallForSelect("Proc_tbl_FirmEntry", param);
                dr["PatientEntryID"] = dtEntry.Rows[0][0].ToString();
                dr["Stat"] = "Old";

            }
            ViewState["dtFirmEntry"] = dtFirm;
            RepeaterPatientVisit.DataSource = dtFirm;
            RepeaterPatientVisit.DataBind();
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            throw;
        }
    }
    /// <summary>
    /// Works only on the ViewState table; nothing reaches the database until Save. In "Add" mode it
    /// appends a New row. In "Update" mode it edits the row chosen by View_Click through lblSrNo.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        DataTable dtFirmEntry = (DataTable)ViewState["dtFirmEntry"];
        if (btnAdd.Text == "Add")
        {
            DataRow dr = dtFirmEntry.NewRow();
            // SrNo is the row count plus one. With two rows already present, the new row gets SrNo
            // 3; it is the key that View_Click and btnDelete_Click filter on.
            dr["SrNo"] = dtFirmEntry.Rows.Count + 1;
            dr["PatientEntryID"] = util.convertToInt(lblPatientEntryID.Text);
            dr["PatientID"] = util.convertToInt(lblID.Text);
            dr["SpeciesTypeID"] = util.convertToInt(ddlSpeciesType.SelectedValue);
            dr["BreedID"] = util.convertToInt(ddlBreed.SelectedValue);
            dr["CountOfAnimal"] = util.convertToInt(txtNos.Text);
            dr["Species"] = ddlSpeciesType.SelectedItem.Text;
            dr["Breed"] = ddlBreed.SelectedItem.Text;
            dr["Stat"] = "New";
            dtFirmEntry.Rows.Add(dr);
            // AcceptChanges only resets RowState; the Stat column, not RowState, decides Insert or
            // Update at save.
            dtFirmEntry.AcceptChanges();
            ViewState["dtFirmEntry"] = dtFirmEntry;

        }
        else if (btnAdd.Text == "Update")
        {
            // lblSrNo is put into the filter text as is, so it must be a number set by View_Click.
            DataRow[] dr = dtFirmEntry.Select("SrNo=" + (lblSrNo.Text));
            foreach (DataRow row in dr)
            {
                row["PatientEntryID"] = lblPatientEntryID.Text;
                row["PatientID"] = lblID.Text;
                row["SpeciesTypeID"] = ddlSpeciesType.SelectedValue;
                row["BreedID"] = ddlBreed.SelectedValue;
                row["CountOfAnimal"] = txtNos.Text;
                row["Species"] = ddlSpeciesType.SelectedItem.Text;
                row["Breed"] = ddlBreed.SelectedItem.Text;
                row.AcceptChanges();
                dtFirmEntry.AcceptChanges();
                ViewState["dtFirmEntry"] = dtFirmEntry;
            }
        }
        // The editors are cleared so the next entry starts blank.
        txtNos.Text = "";
        ddlBreed.ClearSelection();
        ddlSpeciesType.ClearSelection();
        RepeaterPatientVisit.DataSource = dtFirmEntry;
        RepeaterPatientVisit.DataBind();
    }
    /// <summary>
    /// Copies the clicked repeater row into the editors and switches btnAdd to "Update" so the next
    /// click edits that row. The local named dtPatientImages holds the firm-entry table.
    /// </summary>
    protected void View_Click(object sender, EventArgs e)
    {
        RepeaterItem item = (sender as Button).NamingContainer as RepeaterItem;
        DataTable dtPatientImages = (DataTable)ViewState["dtFirmEntry"];
        string SrNo = ((Label)item.FindControl("lblSrNo")).Text;
        lblSrNo.Text = SrNo;
        DataRow[] dr = dtPatientImages.Select("SrNo=" + (SrNo));
        foreach (DataRow row in dr)
        {
            lblPatientEntryID.Text = row["PatientEntryID"].ToString();
            if (row["SpeciesTypeID"].ToString() != "")
            {
                ddlSpeciesType.ClearSelection();
                ddlSpeciesType.Items.FindByValue(row["SpeciesTypeID"].ToString()).Selected = true;
                // Runs the species handler before a breed is picked, because that handler rebuilds
                // ddlBreed for the chosen species.
                ddlSpeciesType_SelectedIndexChanged(sender, e);
            }
            if (row["BreedID"].ToString() != "")
            {
                ddlBreed.ClearSelection();
                ddlBreed.Items.FindByValue(row["BreedID"].ToString()).Selected = true;
            }
            txtNos.Text = row["CountOfAnimal"].ToString();
            btnAdd.Text = "Update";
        }
    }
    /// <summary>
    /// Splits the textbox text on '#' and puts the first part into the label and the second back
    /// into the textbox. For example, "12#Owner A" gives id "12" and text "Owner A". Parts after
    /// the second are dropped. Text without '#' is copied whole into the label and the textbox is
    /// left unchanged.
    /// </summary>
    public void splitString(string str, TextBox txt, Label id)
    {
        id.Text = "";
        string s = txt.Text;
        string[] words = s.Split('#');
        if (words.Length != 0)
        {
            int i = 0;
            foreach (string word in words)
            {
                if (i == 0)
                {
                    id.Text = word.ToString();
                }
                if (i == 1)
                {
                    txt.Text = word.ToString();
                }

                i++;
            }
        }
    }
    /// <summary>
    /// Only text of the form "id#name" is handled: the owner key goes to lblOwnerID and that
    /// owner's data is loaded.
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
    /// Loads the owner's patients from VW_PatientDetails and fills the owner fields from the
    /// matching rows; when several rows match, the last row's values stay. The filtered copy is
    /// kept as dtPatientNew, which getData and txtPatientName_TextChanged search. The second
    /// binding replaces the first.
    /// </summary>
    public void getOwnerData()
    {
        DataTable dtOwner=util.Select("SELECT *  from VW_PatientDetails where OwnerID=" + util.convertToInt(lblOwnerID.Text));
        ViewState["dtPatient"] = dtOwner;
        repeatList.DataSource = dtOwner;
        repeatList.DataBind();
        DataTable dtTemp = dtOwner.Clone();
        // lblOwnerID goes raw into the filter, so an empty value makes an invalid expression and
        // Select throws.
        foreach (DataRow dr in dtOwner.Select("OwnerID=" + lblOwnerID.Text))
        {
            txtOwnerName.Text = dr["OwnerName"].ToString();
            txtWaNo.Text = dr["WANo"].ToString();
            txtAltNo.Text = dr["AlternateNo"].ToString();
            txtEmailID.Text = dr["EmailID"].ToString();
            txtAddress.Text = dr["Address"].ToString();
            dtTemp.ImportRow(dr);
            dtTemp.AcceptChanges();

        }
        ViewState["dtPatientNew"] = dtTemp;
        repeatList.DataSource = dtTemp;
        repeatList.DataBind();
    }
    /// <summary>
    /// Keeps specialities whose name contains the patient-type text and binds them as the
    /// department checkboxes. string.Contains is ordinal and case-sensitive.
    /// </summary>
    public void GetSpecialityList(String PatientType)
    {
        DataTable dt = (DataTable)ViewState["dtSpecialityMaster"];
        DataTable dtTemp = dt.Clone();
        foreach (DataRow dr in dt.Rows)
        {
            if (dr["SpecialityName"].ToString().Contains(PatientType))
            {
                dtTemp.ImportRow(dr);
                dtTemp.AcceptChanges();
            }

        }
        ChkDepartment.Items.Clear();
        ChkDepartment.DataSource = dtTemp;
        ChkDepartment.DataTextField = "SpecialityName";
        ChkDepartment.DataValueField = "SpecialityID";
        ChkDepartment.DataBind();
    }

    /// <summary>
    /// Checks the extension and saves the file under
    /// PatientImages/&lt;owner&gt;-&lt;patient&gt;/&lt;visit date&gt;. It then adds a New row to
    /// the image table, which AddImages stores on the next save.
    /// </summary>
    protected void btnImageUpload_Click(object sender, EventArgs e)
    {
        if (ImageUpload.HasFile)
        {
            string fileName = Path.GetFileName(ImageUpload.FileName);
            string FileExtension = Path.GetExtension(fileName).ToLowerInvariant();
            // The extension is lower-cased first, so ".JPG" passes too.
            if (FileExtension != ".jpeg" && FileExtension != ".jpg" && FileExtension != ".bmp" && FileExtension != ".png")
            {
                ClearLabel(lblMsg, lblError, "Please upload image files only");
                return;
            }
            string folderName = txtOwnerName.Text + "-" + txtPatientName.Text + "/" + txtVisitDate.Text;
            string imagesRoot = Server.MapPath("./PatientImages");
            String folderPath = Server.MapPath("./PatientImages/" + folderName);
            // Both the folder and the full file path must resolve inside PatientImages. Text typed
            // into the owner, patient or date fields is part of the path, and ".." in it could
            // otherwise point elsewhere.
            if (string.IsNullOrEmpty(fileName) || !IsInsideFolder(imagesRoot, folderPath) || !IsInsideFolder(imagesRoot, Path.Combine(folderPath, fileName)))
            {
                ClearLabel(lblMsg, lblError, "Invalid image folder or file name.");
                return;
            }
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            if (Directory.Exists(folderPath))
            {
                string filepath = Path.Combine(folderPath, fileName);
                ImageUpload.PostedFile.SaveAs(filepath);
                DataTable dtImages = (DataTable)ViewState["dtPatientImages"];
                DataRow dr = dtImages.NewRow();
                dr["SrNo"] = dtImages.Rows.Count + 1;
                dr["ImageName"] = fileName;
                // An app-relative path is stored so the image can be resolved from the web root.
                dr["ImgPath"] = "~/PatientImages/" + folderName + "/" + fileName;
                dr["Stat"] = "New";
                dtImages.Rows.Add(dr);
                dtImages.AcceptChanges();
                ViewState["dtPatientImages"] = dtImages;
                GridPatientImages.DataSource = dtImages;
                GridPatientImages.DataBind();
                clearLabels();
                lblMsg.Text = "Image uploaded Successfully.";
            }
        }
    }
    /// <summary>
    /// Looks for the file under PatientImages/&lt;patient name&gt;/&lt;today's short date&gt;/ and
    /// deletes it if it exists. Path.GetFileName drops any folder part of the name. Nothing happens
    /// when the path falls outside PatientImages or no file is there. ToShortDateString follows the
    /// current culture, and a '/' in it adds folder levels.
    /// </summary>
    public void deleteFile(string filename)
    {
        string fullPath = Server.MapPath("./PatientImages/" + txtPatientName.Text + "/" + System.DateTime.Now.ToShortDateString() + "/" + Path.GetFileName(filename));
        if (!IsInsideFolder(Server.MapPath("./PatientImages"), fullPath))
        {
            return;
        }
        FileInfo Fileexists = new FileInfo(fullPath);
        if (Fileexists.Exists)
        {
            Fileexists.Delete();
        }
    }
    /// <summary>
    /// Both paths are made absolute, so ".." segments are resolved before the check. The trailing
    /// separator stops a sibling such as "PatientImagesX" from matching. For example, with root
    /// C:\site\PatientImages\, a path "PatientImages\..\web.config" resolves to C:\site\web.config
    /// and returns false. The comparison ignores case.
    /// </summary>
    private static bool IsInsideFolder(string baseFolder, string path)
    {
        string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }
    protected void GridPatientImages_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        int index = e.RowIndex;
        DataTable dtPhone = (DataTable)ViewState["dtPatientImages"];
        // The SrNo shown in the grid's first cell identifies the row in the ViewState table.
        string strWhere = "SrNo=" + GridPatientImages.Rows[index].Cells[0].Text;
        foreach (DataRow dr in dtPhone.Select(strWhere))
        {
            // Only Old rows exist in the database; New rows are dropped from the table only.
            // Single quotes are doubled before the values go into the SQL text.
            if (dr["Stat"].ToString() == "Old")
            {
                util.Delete("Delete from tbl_PatientImages where PatientID='" + lblPatientID.Text.Replace("'", "''") + "' and ImageName='" + dr["ImageName"].ToString().Replace("'", "''") + "'");
            }
            deleteFile(dr["ImageName"].ToString());
            dr.Delete();
            dtPhone.AcceptChanges();
        }
        dtPhone = util.afterDelete(dtPhone);
        ViewState["dtPatientImages"] = dtPhone;
        GridPatientImages.DataSource = dtPhone;
        GridPatientImages.DataBind();
    }
    /// <summary>
    /// Fills the patient fields from dtPatientNew, so getOwnerData must have run first. Otherwise
    /// the table is null and the catch shows the error. It then loads firm entries or species and
    /// breed, and finally the patient's stored images.
    /// </summary>
    public void getData(string PatientID, object sender, EventArgs e)
    {
        try
        {
            DataTable dtPatient = (DataTable)ViewState["dtPatientNew"];
            foreach (DataRow dr in dtPatient.Select("PatientID=" + PatientID))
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
                // Checks the patient type already selected on the page, not the loaded row's type.
                if (ddlPatientType.SelectedItem.Text == "Firm")
                {
                    // Stored firm entries come back with Stat 'Old', so editing them later sends
                    // Update.
                    DataTable dt = util.Select("Select  0 AS SrNo,*,'Old' as Stat from VW_FirmPatient where PatientID=" + util.convertToInt(lblPatientID.Text) + " and OwnerID=" + util.convertToInt(lblOwnerID.Text) + "");
                    dt = util.afterDelete(dt);
                    ViewState["dtFirmEntry"] = dt;
                    RepeaterPatientVisit.DataSource = dt;
                    RepeaterPatientVisit.DataBind();
                }
                else
                {
                    if (dr["SpeciesType"].ToString() != "")
                    {
                        string spec = (dr["SpeciesType"].ToString());
                        // The selections are made in the order type, species, breed, because each
                        // change handler rebuilds the next list.
                        ddlPatientType.ClearSelection();
                        ddlPatientType.Items.FindByText(spec).Selected = true;
                        ddlPatientType_SelectedIndexChanged(sender, e);
                    }
                    if (dr["SpeciesID"].ToString() != "" && dr["SpeciesID"].ToString() != "0")
                    {
                        ddlSpeciesType.ClearSelection();
                        ddlSpeciesType.Items.FindByValue(dr["SpeciesID"].ToString()).Selected = true;
                        ddlSpeciesType_SelectedIndexChanged(sender, e);
                    }
                    if (dr["BreedID"].ToString() != "" && dr["BreedID"].ToString() != "0")
                    {
                        ddlBreed.ClearSelection();
                        ddlBreed.Items.FindByValue(dr["BreedID"].ToString()).Selected = true;

                    }


                }
                // Images are loaded again on each call, replacing any rows added in the current
                // session.
                SqlParameter[] param = new SqlParameter[1] { new SqlParameter("@PatientID", SqlDbType.VarChar) { Value = lblPatientID.Text } };
                DataTable dt1 = util.ProcedureCallForSelect("ProcGetPatientImages", param);
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    // Numbers the rows 1..n so SrNo-based grid deletes can find them; three images
                    // get 1, 2 and 3.
                    dt1.Rows[i]["srno"] = i + 1;
                }
                dt1.AcceptChanges();
                ViewState["dtPatientImages"] = dt1;
                GridPatientImages.DataSource = dt1;
                GridPatientImages.DataBind();
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }
    /// <summary>
    /// Rebuilds the breed list for the selected species, so any earlier breed selection is lost.
    /// </summary>
    protected void ddlSpeciesType_SelectedIndexChanged(object sender, EventArgs e)
    {
        ddlBreed.Items.Clear();
        DataTable dtBreed = util.Select("Select * from tbl_BreedMaster where SpeciesID=" + util.convertToInt(ddlSpeciesType.SelectedValue));
        ddlBreed.DataSource = dtBreed;
        ddlBreed.DataTextField = "Breed";
        ddlBreed.DataValueField = "BreedID";
        ddlBreed.DataBind();
    }
    /// <summary>
    /// Looks up the typed name among the current owner's patients, with single quotes doubled for
    /// the filter expression. Each match calls getData, so with duplicate names the last match's
    /// data stays on the form. The method does nothing before an owner is loaded.
    /// </summary>
    protected void txtPatientName_TextChanged(object sender, EventArgs e)
    {
        DataTable dt = (DataTable)ViewState["dtPatientNew"];
        if (dt == null)
        {
            return;
        }
        foreach (DataRow dr in dt.Select("PatientName='" + txtPatientName.Text.Replace("'", "''") + "' and OwnerID=" + util.convertToInt(lblOwnerID.Text) + " "))
        {
            string patID = dr["PatientID"].ToString();
            getData(patID, sender, e);
        }
    }
    /// <summary>
    /// Removes a firm-entry row from the ViewState table, and for an Old row also from
    /// tbl_FirmEntry by its PatientEntryID. Then it rebinds the repeater.
    /// </summary>
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        RepeaterItem item = (sender as Button).NamingContainer as RepeaterItem;
        DataTable dtFirmEntry = (DataTable)ViewState["dtFirmEntry"];
        string SrNo = ((Label)item.FindControl("lblSrNo")).Text;
        string EntryID = ((Label)item.FindControl("lblPatientEntryID")).Text;
        string Stat = ((Label)item.FindControl("lblStat")).Text;
        DataRow[] dr = dtFirmEntry.Select("SrNo=" + (SrNo));
        foreach (DataRow row in dr)
        {
            if (Stat == "Old")
            {
                util.SelectString("Delete from tbl_FirmEntry where PatientEntryID='" + EntryID.Replace("'", "''") + "'");

            }
            row.Delete();
            dtFirmEntry.AcceptChanges();

        }
        dtFirmEntry = util.afterDelete(dtFirmEntry);
        ViewState["dtFirmEntry"] = dtFirmEntry;
        RepeaterPatientVisit.DataSource = dtFirmEntry;
        RepeaterPatientVisit.DataBind();
    }
    /// <summary>
    /// Redirecting to the page starts a new first request, which drops the ViewState tables and
    /// form values.
    /// </summary>
    protected void btnReset_Click(object sender, EventArgs e)
    {
        Response.Redirect("PatientVIsit.aspx");
    }
    /// <summary>
    /// Rebuilds the doctor list from the ticked departments and totals their prices. txtCharges
    /// ends with the price of the last ticked speciality, while txtTotalBill holds the sum. For
    /// example, with ticked prices 300 and 200, Charges shows 200 and TotalBill shows 500.
    /// </summary>
    protected void ChkDepartment_SelectedIndexChanged(object sender, EventArgs e)
    {
        DataTable dtDoctor = (DataTable)ViewState["dtDoctorMaster"];
        DataTable dt = (DataTable)ViewState["dtSpecialityMaster"];
        ddlDoctor.Items.Clear();
        int Dochtotal = 0;
        foreach (System.Web.UI.WebControls.ListItem chkDepart in ChkDepartment.Items)
        {
            if (chkDepart.Selected)
            {
                foreach (DataRow dr in dtDoctor.Select("Speciality = " + chkDepart.Value))
                {

                    System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem(dr["DocName"].ToString(), dr["DoctorID"].ToString());
                    // ListItem equality compares both text and value, so a doctor listed under two
                    // ticked departments is added once.
                    if (!ddlDoctor.Items.Contains(li))
                    {
                        ddlDoctor.Items.Add(li);
                    }
                }
                foreach (DataRow dr in dt.Select("SpecialityID=" + chkDepart.Value))
                {

                    int total = util.convertToInt(dr["Price"].ToString());
                    txtCharges.Text = total.ToString();
                    Dochtotal += total;
                }
            }
            // ddlDoctor was cleared at the start, so this branch can remove only items added
            // earlier in this same loop.
            if (!chkDepart.Selected)
            {
                foreach (DataRow dr in dtDoctor.Select("Speciality = " + chkDepart.Value))
                {

                    System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem(dr["DocName"].ToString(), dr["DoctorID"].ToString());
                    if (ddlDoctor.Items.Contains(li))
                    {
                        ddlDoctor.Items.Remove(li);
                    }
                }
            }
        }
        txtTotalBill.Text = Dochtotal.ToString();
    }
    /// <summary>
    /// Value "4" shows the firm-entry controls and lists every species. Other types hide those
    /// controls and list only species whose SpeciesType equals the selected text. Both paths then
    /// rebuild the department checkboxes.
    /// </summary>
    protected void ddlPatientType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlPatientType.SelectedItem.Value != "4")
        {
            lblType.Text = "Patient Name";
            btnAdd.Visible = false;
            FirmEntry.Visible = false;
            txtNos.Visible = false;
            ddlSpeciesType.Items.Clear();
            ddlSpeciesType.Items.Add("Select");
            ddlSpeciesType.Items.FindByText("Select").Selected = true;
            // Single quotes in the type text are doubled before it goes into the SQL text.
            DataTable dt = util.Select("Select * from tbl_SpeciesMaster where SpeciesType='" + ddlPatientType.SelectedItem.Text.Replace("'", "''") + "'");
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
}
