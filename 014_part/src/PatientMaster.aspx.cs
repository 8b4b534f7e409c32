/*
 * Edits patient and owner records through the Proc_tbl_PatientMaster procedure and keeps an image
 * list for each patient. On the first load it checks the session, then caches the breed, species
 * and patient tables plus an empty image table in ViewState. Later postbacks read these caches
 * instead of querying again. Picking a grid row or an autocomplete entry fills the form through
 * getData, and uploads and row deletions change the cached image table. Save writes the patient
 * first and then the images under the returned patient ID, and the button text Save or Update
 * decides whether the procedures insert or update.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.IO;

public partial class PatientMaster : System.Web.UI.Page
{
    #region Global Variables
    /// <summary>
    /// Shared helper for stored procedure calls, ID lookups, the client IP address, name and date
    /// formatting, and direct deletes used throughout the page.
    /// </summary>
    private UtilFunction.UtilFunctions util = new UtilFunction.UtilFunctions();
    private EncryptionManager.SvEncryptionManager evm = new EncryptionManager.SvEncryptionManager();
    #endregion Global Variables

    #region PageEvents

    /// <summary>
    /// Definition: Page Load Event, page loads for every request and post back
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            
            // On every postback the posted password is copied into a Pass attribute before any
            // event handler runs, because checkUserName inside btnSave_Click overwrites
            // txtPassword with a generated value and the save then puts the typed value back from
            // here.
            txtPassword.Attributes["Pass"] = txtPassword.Text;
        }
        if (!IsPostBack)
        {
            try
            {
                // A session with at most one key, or with no UserName, is sent to the login page;
                // the session must also hold UserID, which is read below.
                if ((Session.Keys.Count <= 1) || (HttpContext.Current.Session["UserName"] == null))
                {
                    Response.Redirect("LoginPage.aspx");
                }

                // Opend for only authenticated user
                if (HttpContext.Current.Session["UserName"] != null)
                {
                    lblUserID.Text = Session["UserID"].ToString();
                    // The order matters: the empty image table and the cached lookup tables must
                    // be in ViewState before any later postback handler casts them back out.
                    BindDataTable();
                    
                    BindGrid();
                }
            }
            catch (Exception ex)
            {
                // Load errors, including a missing UserID, blank lblMsg and show their message in
                // lblError.
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Creates the empty schema of the pending image list and stores it in ViewState, where upload,
    /// row deletion, getData and AddImages all share it. Stat is New for rows not yet written to
    /// the database and Old for saved ones, and it decides between Insert and Update in AddImages.
    /// </summary>
    public void BindDataTable()
    {
        DataTable dtPatientImages = new DataTable();
        dtPatientImages.Columns.Add("SrNo");
        dtPatientImages.Columns.Add("ImageID");
        dtPatientImages.Columns.Add("PatientID");
        dtPatientImages.Columns.Add("ImageName");
        dtPatientImages.Columns.Add("ImgPath");
        dtPatientImages.Columns.Add("Stat");
        ViewState["dtPatientImages"] = dtPatientImages;
    }

    public void BindGrid()
    {
        DataTable dtBreed = new DataTable();
        // Breed rows are only cached here, not bound; ddlSpeciesType_SelectedIndexChanged filters
        // them by species into ddlBreed.
        dtBreed = util.ForStoredProcedure("ProcGetBreedMaster");
        ViewState["dtBreedMaster"] = dtBreed;

        DataTable dtSpecies = new DataTable();
        dtSpecies = util.ForStoredProcedure("ProcGetSpeciesMaster");
        ViewState["dtSpeciesMaster"] = dtSpecies;
        ddlSpeciesType.DataSource = dtSpecies;
        ddlSpeciesType.DataTextField = "Species";
        ddlSpeciesType.DataValueField = "SpeciesID";
        ddlSpeciesType.DataBind();

        // Binding 
        DataTable dt = new DataTable();
        // The full patient table is cached for getData, checkUserName and the owner lookup, which
        // all filter it in memory with DataTable.Select.
        dt = util.ForStoredProcedure("ProcGetPatientMaster");
        ViewState["dtPatientMaster"] = dt;
        GridPatientMaster.DataSource = dt;
        GridPatientMaster.DataBind();
    }

    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }

    /// <summary>
    /// Fills the user name and password from the owner name and WA number, then looks in the cached
    /// patient table for the same user name under a different OwnerID. Example: first name Jonathan
    /// and WA number 9876543210 give Jonat43210, and if another owner already has that name the '@'
    /// form Jonat@43210 is used instead.
    /// </summary>
    public void checkUserName()
    {
        int count = 0;

        DataTable dt = (DataTable)ViewState["dtPatientMaster"];

        createUserNamePassword("Original");

        // Quotes are doubled so that the typed name stays a valid string literal inside the Select
        // filter.
        string s1 = "UserName='" + txtUserName.Text.Replace("'", "''") + "'";
        string s2 = "OwnerID<>'" + util.convertToInt(lblOwnerID.Text) + "'";

        // Any matching row sets count to 1; how many rows match makes no difference.
        foreach (DataRow dataRow in dt.Select(s1 + " and " + s2))
        {
            count = 1;
        }


        if (count == 1)
        {
            createUserNamePassword("New");

        }

    }

    /// <summary>
    /// Definition: Clearing labels with text
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        // Callers pass the label to blank first and the label to show the text second, so the
        // argument order decides whether the message lands in lblMsg or lblError.
        clear.Text = "";
        msg.Text = msgShow;
    }

    /// <summary>
    /// Builds the user name and the password from the same two pieces; any argument other than
    /// Original gives the form with '@' between them.
    /// </summary>
    public void createUserNamePassword(string str)
    {
        string firstname, Lastdigits;

        firstname = util.FirstNameOnly(txtOwnerName.Text);
        // Keeps at most five characters, so a short first name such as Ann stays whole.
        firstname = firstname.Substring(0, Math.Min(5, firstname.Length));

        // Takes five characters starting at index 5, that is the sixth to tenth characters; a WA
        // number shorter than ten characters makes Substring throw, and btnSave_Click's catch
        // shows that message in lblError.
        Lastdigits = txtWaNo.Text.Substring(5, 5);

        if (str == "Original")
        {
            txtUserName.Text = firstname + Lastdigits;
            txtPassword.Text = firstname + Lastdigits;
        }
        else
        {
            txtUserName.Text = firstname +"@"+ Lastdigits;
            txtPassword.Text = firstname + "@" + Lastdigits;
        }
    }
    #endregion Methods

    #region PageControlEvents

    /// <summary>
    /// Saves the form through Proc_tbl_PatientMaster and, once the procedure returns a patient ID,
    /// saves the cached image list under that ID.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            clearLabels();
            // Regenerates the user name and password; the next step restores the password the user
            // typed whenever the Pass attribute holds one.
            checkUserName();
            if (txtPassword.Attributes["Pass"] != "")
            {
                txtPassword.Text = txtPassword.Attributes["Pass"];
            }

            // Twenty-four parameters, one per form value; each slot from 0 to 23 is filled below.
            SqlParameter[] _arrPara = new SqlParameter[24];
            string QueryType = "Insert";
            // The button text is the mode flag: getData and a successful save both set it to
            // Update.
            if (btnSave.Text == "Update")
            {
                QueryType = "Update";
            }
            // A new owner with no ID taken from autocomplete gets one from util.maxID over the
            // OwnerID column of tbl_PatientMaster.
            if (btnSave.Text == "Save" && lblOwnerID.Text=="")
            {
                lblOwnerID.Text = util.maxID("Select Max(OwnerID) from tbl_PatientMaster").ToString();
            }
            _arrPara[0] = new SqlParameter("@QueryType", QueryType);
            _arrPara[1] = new SqlParameter("@PatientID", (lblID.Text));
            _arrPara[2] = new SqlParameter("@PatientName", txtPatientName.Text);
            _arrPara[3] = new SqlParameter("@OwnerName", txtOwnerName.Text);
            _arrPara[4] = new SqlParameter("@WANo", txtWaNo.Text);
            _arrPara[5] = new SqlParameter("@AlternateNo", txtAltNo.Text);
            _arrPara[6] = new SqlParameter("@EmailID", txtEmailID.Text);
            _arrPara[7] = new SqlParameter("@Address", txtAddress.Text);
            _arrPara[8] = new SqlParameter("@DOB", (txtDOB.Text));
            _arrPara[9] = new SqlParameter("@Sex", ddlGender.SelectedItem.Text);
            _arrPara[10] = new SqlParameter("@Age", (txtAge.Text));
            _arrPara[11] = new SqlParameter("@BreedID", ddlBreed.SelectedValue);
            _arrPara[12] = new SqlParameter("@SpeciesID", ddlSpeciesType.SelectedValue);
            _arrPara[13] = new SqlParameter("@Weight", (txtWeight.Text));
            _arrPara[14] = new SqlParameter("@Allergies", (txtAllergies.Text));
            _arrPara[15] = new SqlParameter("@PrevHistory", (txtHistory.Text));
            _arrPara[16] = new SqlParameter("@UserName", txtUserName.Text);
            // Only the encrypted password is sent; getData and txtOwnerName_TextChanged decrypt it
            // again for display.
            _arrPara[17] = new SqlParameter("@UserPassword", EncryptionManager.SvEncryptionManager.Encrypt(txtPassword.Text));
            _arrPara[18] = new SqlParameter("@UserID", lblUserID.Text);
            _arrPara[19] = new SqlParameter("@IPAddress", util.getIpAddress());
            _arrPara[20] = new SqlParameter("@OwnerID", (lblOwnerID.Text));
            _arrPara[21] = new SqlParameter("@PrevTreat", (txtPrevTreat.Text));
            _arrPara[22] = new SqlParameter("@Remark", (txtRemark.Text));
            _arrPara[23] = new SqlParameter("@Nos", (txtNos.Text));
            

            DataTable dt = new DataTable();
            // The first cell of the first result row is taken as the patient ID; an empty result
            // throws here and is reported by the catch.
            dt = util.ProcedureCallForSelect("Proc_tbl_PatientMaster", _arrPara);

            lblID.Text = dt.Rows[0][0].ToString();
            if (lblID.Text != "")
            {
                // Images are saved only after the patient ID is known, because each image row is
                // written with lblID as its PatientID.
                AddImages();
                btnSave.Text = "Update";
                ClearLabel(lblError, lblMsg, "Patient added successfully");
            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  adding Patient.");
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);

        }
    }

    /// <summary>
    /// Redirecting to the page itself starts a fresh first load, so every ViewState cache and every
    /// field is reset.
    /// </summary>
    protected void btnReset_Click(object sender, EventArgs e)
    {
        Response.Redirect("PatientMaster.aspx");
    }

    /// <summary>
    /// Writes every cached image row through Proc_tbl_PatientImages, inserting New rows and
    /// updating Old ones, and stores the image ID the procedure returns back into its row.
    /// </summary>
    public void AddImages()
    {
        // A single parameter array is reused; all seven slots are replaced on each pass of the
        // loop.
        SqlParameter[] _arrPara = new SqlParameter[7];
        {
            DataTable dt = (DataTable)ViewState["dtPatientImages"];

            int i = 0;
            while (i < dt.Rows.Count)
            {
                DataRow dtRow = dt.Rows[i];
                string Querytype = "Insert";
                if (dtRow["Stat"].ToString() == "Old")
                {
                    Querytype = "Update";
                }

                _arrPara[0] = new SqlParameter("@QueryType", Querytype);
                _arrPara[1] = new SqlParameter("@ImageID", (dtRow["ImageID"].ToString()));
                _arrPara[2] = new SqlParameter("@PatientID", (lblID.Text));
                _arrPara[3] = new SqlParameter("@ImageName", (dtRow["ImageName"].ToString()));
                _arrPara[4] = new SqlParameter("@UserID", lblUserID.Text);
                _arrPara[5] = new SqlParameter("@IPAddress", util.getIpAddress());
                _arrPara[6] = new SqlParameter("@imgpath", dtRow["ImgPath"].ToString());
                // The counter moves on here, but dtRow was taken above, so the two writes below
                // still go to the current row.
                DataTable dtImage = util.ProcedureCallForSelect("Proc_tbl_PatientImages", _arrPara); i++;
                dtRow["ImageID"] = dtImage.Rows[0][0].ToString();
                // Marking the row Old makes a later save update it instead of inserting it a
                // second time.
                dtRow["Stat"] = "Old";
            }
            ViewState["dtPatientImages"] = dt;
        }
    }
    /// <summary>
    /// Fills the form from the cached patient row with this ID, switches to Update mode and reloads
    /// that patient's images from the database; if no row matches, nothing changes.
    /// </summary>
    public void getData(string PatientID, Object sender, EventArgs e)
    {
        
            DataTable dt = (DataTable)ViewState["dtPatientMaster"];

            foreach (DataRow dataRow in dt.Select("PatientID=" + PatientID))
            {
                lblID.Text = dataRow["PatientID"].ToString();
                lblOwnerID.Text = dataRow["OwnerID"].ToString();
                txtPatientName.Text = dataRow["PatientName"].ToString();
                txtOwnerName.Text = dataRow["OwnerName"].ToString();
                txtWaNo.Text = dataRow["WANo"].ToString();
                txtAltNo.Text = dataRow["AlternateNo"].ToString();
                txtEmailID.Text = dataRow["EmailID"].ToString();
                txtAddress.Text = dataRow["Address"].ToString();
                // The stored DOB is passed through util.getDateYYMMDD before it is shown in the
                // text box.
                txtDOB.Text = util.getDateYYMMDD(dataRow["DOB"].ToString());
                if (dataRow["Sex"].ToString() != "")
                {
                    ddlGender.ClearSelection();
                    // The stored Sex text must match an item in ddlGender, otherwise FindByText
                    // returns null and setting Selected throws.
                    ddlGender.Items.FindByText(dataRow["Sex"].ToString()).Selected = true;
                }
                if (dataRow["SpeciesID"].ToString() != "")
                {
                    ddlSpeciesType.ClearSelection();
                    ddlSpeciesType.Items.FindByValue(dataRow["SpeciesID"].ToString()).Selected = true;
                    // The breed list is rebuilt for the chosen species here, before the breed is
                    // selected; doing it the other way round would look for the breed in the
                    // previous list.
                    ddlSpeciesType_SelectedIndexChanged(sender, e);
                }

                if (dataRow["BreedID"].ToString() != "")
                {
                    ddlBreed.ClearSelection();
                    ddlBreed.Items.FindByValue(dataRow["BreedID"].ToString()).Selected = true;
                }
                txtAge.Text = dataRow["Age"].ToString();
                txtWeight.Text = dataRow["Weight"].ToString();
                txtAllergies.Text = dataRow["Allergies"].ToString();
                txtHistory.Text = dataRow["PrevHistory"].ToString();
                txtPrevTreat.Text = dataRow["PrevTreat"].ToString();
                txtRemark.Text = dataRow["Remark"].ToString();
                txtNos.Text = dataRow["nos"].ToString();
                txtUserName.Text = dataRow["UserName"].ToString();

                txtPassword.Text = EncryptionManager.SvEncryptionManager.Decrypt(dataRow["UserPassword"].ToString());

                btnSave.Text = "Update";


                SqlParameter[] _arrParaImg = new SqlParameter[1];

                _arrParaImg[0] = new SqlParameter("@PatientID", SqlDbType.VarChar);
                _arrParaImg[0].Value = lblID.Text;

                DataTable dtPatientImages = util.ProcedureCallForSelect("ProcGetPatientImages", _arrParaImg);


                // Serial numbers 1, 2, 3 and so on are written into srno because RowDeleting finds
                // the cached row by the serial number shown in the grid.
                for (int row = 0; row < dtPatientImages.Rows.Count; row++)
                {
                    dtPatientImages.Rows[row]["srno"] = (row + 1).ToString();
                }
                dtPatientImages.AcceptChanges();
                ViewState["dtPatientImages"] = dtPatientImages;
                GridPatientImages.DataSource = dtPatientImages;
                GridPatientImages.DataBind();

            }

       
    }

    #endregion PageControlEvents

    #region Gridview Events

    protected void GridPatientMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
            // Cell 1 of the selected row must hold the PatientID, so the column order of the grid
            // matters.
            int selectedRow = GridPatientMaster.SelectedRow.RowIndex;
            string PatientID = GridPatientMaster.Rows[selectedRow].Cells[1].Text.ToString();

            getData(PatientID, sender, e);
      
    }

    #endregion Gridview Events

    #region ButtonEvents
    /// <summary>
    /// Saves an uploaded picture in a PatientImages folder named after today's date and adds a New
    /// row to the cached image list; the database is written only when the patient is saved.
    /// </summary>
    protected void btnImageUpload_Click(object sender, EventArgs e)
    {
        // The extension is lower-cased, so .JPG and .jpg both pass; with no file chosen the
        // extension is empty and the error message is shown.
        string strFileName = Path.GetExtension(ImageUpload.FileName).ToLowerInvariant();
      

        if (strFileName == ".jpeg" || strFileName == ".jpg" || strFileName == ".bmp" || strFileName == ".png")
        {
            string strSubDir = Server.MapPath("./PatientImages/" + System.DateTime.Now.ToShortDateString());
           
            
            // With an allowed extension but no file content, nothing is saved and no message is
            // shown.
            if (ImageUpload.HasFile)
            {
                if (!Directory.Exists(strSubDir))
                {
                    Directory.CreateDirectory(strSubDir);
                }

                if (Directory.Exists(strSubDir))
                {
                    // The file name on disk is the patient name followed by the uploaded file
                    // name, so patient Tom and photo.jpg give Tomphoto.jpg; deleteFile rebuilds
                    // the same name.
                    string filepath = strSubDir + "/" + txtPatientName.Text + ImageUpload.FileName;
                    // Rejects a combined name that resolves outside the date folder, such as one
                    // containing ..\ segments.
                    if (!IsInsideFolder(filepath, strSubDir))
                    {
                        clearLabels();
                        lblError.Text = "Invalid patient name or image file name.";
                        return;
                    }
                    ImageUpload.PostedFile.SaveAs(filepath);

                    //saving path into the datatable
                    DataTable dt = (DataTable)ViewState["dtPatientImages"];
                    DataRow newRow;
                    newRow = dt.NewRow();
                    // SrNo continues the current row count, so a third image gets 3.
                    newRow["SrNo"] = dt.Rows.Count + 1;
                    newRow["ImageName"] = ImageUpload.FileName;
                    // The stored path is app-relative with a leading ~ and repeats the folder and
                    // file name used on disk.
                    newRow["ImgPath"] = "~/PatientImages/" + System.DateTime.Now.ToShortDateString() + "/" + txtPatientName.Text + ImageUpload.FileName;
                    newRow["Stat"] = "New";
                    dt.Rows.Add(newRow);
                    dt.AcceptChanges();
                    ViewState["dtPatientImages"] = dt;
                    GridPatientImages.DataSource = dt;
                    GridPatientImages.DataBind();
                    clearLabels();
                    lblMsg.Text = "Image uploaded Successfully.";
                }
            }
        }
        else
        {
            clearLabels();
            lblError.Text = "Please upload image files only";
        }

    }
    #endregion ButtonEvents

    #region ddlEvents

    /// <summary>
    /// Rebuilds ddlBreed from the cached breed table for the selected species; getData also calls
    /// this handler directly.
    /// </summary>
    protected void ddlSpeciesType_SelectedIndexChanged(object sender, EventArgs e)
    {
        ddlBreed.Items.Clear();
        DataTable dt = (DataTable)ViewState["dtBreedMaster"];

        DataRow[] breedRows = dt.Select("SpeciesID=" + ddlSpeciesType.SelectedValue);
        // CopyToDataTable throws on an empty array, so a species with no breeds binds an empty
        // clone with the same columns instead.
        DataTable dtBreed = breedRows.Length > 0 ? breedRows.CopyToDataTable() : dt.Clone();
        ddlBreed.DataSource = dtBreed;
        ddlBreed.DataTextField = "Breed";
        ddlBreed.DataValueField = "BreedID";
        ddlBreed.DataBind();
       
    }
    #endregion ddlEvents
      
    #region grdvwEvents

    /// <summary>
    /// Removes one image row: it deletes the database record if the row was already saved (Old),
    /// deletes the file from disk, and then caches and binds the list again.
    /// </summary>
    protected void GridPatientImages_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        int index = e.RowIndex;
        DataTable dt = (DataTable)ViewState["dtPatientImages"];

        // Cell 0 is expected to show SrNo, which is how the grid row is matched back to its cached
        // row.
        string str = "SrNo=" + GridPatientImages.Rows[index].Cells[0].Text;
        foreach (DataRow dtRow in dt.Select(str))
        {
            if (dtRow["Stat"].ToString() == "Old")
            {
                util.Delete("Delete from tbl_PatientImages where PatientID='" + (lblID.Text).Replace("'", "''") + "' and ImageName='" + dtRow["ImageName"].ToString().Replace("'", "''") + "'");
            }
            // deleteFile rebuilds the path from today's date and the current patient name, so a
            // file stored under another date or another name is not found and stays on disk.
            deleteFile(dtRow["ImageName"].ToString());
            dtRow.Delete();
            dt.AcceptChanges();
        }
        // The remaining rows pass through util.afterDelete before they are cached and bound again.
        dt = util.afterDelete(dt);
        ViewState["dtPatientImages"] = dt;
        GridPatientImages.DataSource = dt;
        GridPatientImages.DataBind();
    }
    #endregion grdvwEvents

    #region FunctionEvents

    /// <summary>
    /// Splits an autocomplete value at '#': the first part goes into the label as an ID and the
    /// second part replaces the text. Example: 42#Bruno sets the label to 42 and the box to Bruno.
    /// Parts after the second are ignored, and text without '#' goes wholly into the label while
    /// the box keeps it.
    /// </summary>
    public void splitString(string str, TextBox txt, Label id )
    {
        id.Text = "";
        string stTxt = txt.Text;
        string[] stTxtArray = stTxt.Split('#');
        if (stTxtArray.Length > 0)
        {
            int i = 0;
            foreach (string stTxtId in stTxtArray)
            {
                if (i == 0)
                {
                    id.Text = stTxtId.ToString();
                }
                else if (i == 1)
                {
                    txt.Text = stTxtId.ToString();
                }
                i = i + 1;
            }
        }
    }

    /// <summary>
    /// Reacts only to an autocomplete pick containing '#'; plain typed text is left alone.
    /// </summary>
    protected void txtOwnerName_TextChanged(object sender, EventArgs e)
    {
        if (txtOwnerName.Text.Contains('#'))
        {
            splitString(txtOwnerName.Text, txtOwnerName, lblOwnerID);

            Session["OwnerID"] = lblOwnerID.Text;
            DataTable dt = (DataTable)ViewState["dtPatientMaster"];
            // Every patient row of this owner matches, and the fields are overwritten for each
            // one, so the values of the last matching row remain.
            foreach (DataRow dataRow in dt.Select("OwnerID=" + lblOwnerID.Text))
            {
                txtOwnerName.Text = dataRow["OwnerName"].ToString();
                txtWaNo.Text = dataRow["WANo"].ToString();
                txtAltNo.Text = dataRow["AlternateNo"].ToString();
                txtEmailID.Text = dataRow["EmailID"].ToString();
                txtAddress.Text = dataRow["Address"].ToString();
                txtUserName.Text = dataRow["UserName"].ToString();

                txtPassword.Text = EncryptionManager.SvEncryptionManager.Decrypt(dataRow["UserPassword"].ToString());

            }
        }
    }
    /// <summary>
    /// Resolves both paths to full form and checks that the file path starts with the folder plus
    /// one separator, so a folder named Images does not accept Images2\a.jpg; the comparison
    /// ignores case.
    /// </summary>
    private static bool IsInsideFolder(string path, string folder)
    {
        string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    public void deleteFile(string filename)
    {
        string strSubDir = Server.MapPath("./PatientImages/" + System.DateTime.Now.ToShortDateString());
        string fullpath = strSubDir + "/" + txtPatientName.Text + filename;
        if (!IsInsideFolder(fullpath, strSubDir))
        {
            return;
        }
        FileInfo file = new FileInfo(fullpath);
        if (file.Exists)
        {
            file.Delete();
        }
    }
    /// <summary>
    /// An autocomplete pick such as 15#Bruno puts 15 into lblID and loads that patient through
    /// getData.
    /// </summary>
    protected void txtPatientName_TextChanged(object sender, EventArgs e)
    {
        if (txtPatientName.Text.Contains('#'))
        {
            splitString(txtPatientName.Text, txtPatientName, lblID);
            string PatientID = lblID.Text;
            getData(PatientID, sender, e);
           
        }
    }

    #endregion FunctionsEvents

    
}
