/*
 * Lets a signed-in user view and edit a doctor profile, with its login and photo. On first load
 * the session is checked, the doctor table is cached in ViewState, and the form is filled from the
 * row whose DoctorID equals the session UserID. Saving sends the form to Proc_tbl_DoctorMaster and
 * then creates or updates the matching login through addUserData. Uploading an image stores a file
 * under DocImages and keeps its name in lblImagePath until the next save. Hidden labels (lblID,
 * lblUserID, lblImagePath) carry the record's identity across postbacks.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.IO;
public partial class ProfileSettings : System.Web.UI.Page
{
    #region Variables

    /// <summary>
    /// Shared helper used for every database call and string or number conversion on this page.
    /// </summary>
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();

    #endregion

    #region Method

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // Sends the visitor to the login page when the session holds at most one key or
                // has no UserName.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }
                if (HttpContext.Current.Session["UserName"] != null)
                {
                    // BindGrid must run before getData, because getData reads the doctor table
                    // that BindGrid stores in ViewState.
                    BindGrid();
                    // The session UserID is kept on the page and is also used as the DoctorID to
                    // look up, so the profile shown is the doctor row with that ID.
                    lblUserID.Text = Session["UserID"].ToString();
                    getData(lblUserID.Text, sender, e);
                }
            }
            catch (Exception ex)
            {
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }
    }

    /// <summary>
    /// Loads the whole doctor master once and keeps it in ViewState so getData can filter it
    /// without another query. It also fills the speciality list, which shows SpecialityName and
    /// posts SpecialityID.
    /// </summary>
    public void BindGrid()
    {
        DataTable dtDoctorMaster = Util.ForStoredProcedure("ProcGetDoctorMaster");
        ViewState["dtDoctorMaster"] = dtDoctorMaster;

        DataTable dtSpeciality = Util.ForStoredProcedure("ProcGetSpecialityMaster");
        ddlspeciality.DataSource = dtSpeciality;
        ddlspeciality.DataTextField = "SpecialityName";
        ddlspeciality.DataValueField = "SpecialityID";
        ddlspeciality.DataBind();
    }

    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }

    /// <summary>
    /// Creates or updates the login tied to the doctor in lblID. An empty lookup result means no
    /// Doctor login exists for that EmpID, so the query type stays Insert; otherwise the found
    /// UserID is passed with Update. The caller runs this only after the doctor save has produced
    /// an ID.
    /// </summary>
    public void addUserData()
    {
        try
        {
            SqlParameter[] data1 = new SqlParameter[8];
            string ID = Util.SelectString("Select UserID from tbl_UserMaster where EmpID=" + lblID.Text + " and UserRoll='Doctor'");
            string QueryType = "Insert";
            if (ID != "")
            {
                QueryType = "Update";
            }
            data1[0] = new SqlParameter("@QueryType", QueryType);
            data1[1] = new SqlParameter("@UserID", ID);
            data1[2] = new SqlParameter("@UserName", txtUserName.Text);
            data1[3] = new SqlParameter("@UserPass", txtPassword.Text);
            data1[4] = new SqlParameter("@UserRoll", "Doctor");
            data1[5] = new SqlParameter("@EmpID", lblID.Text);
            data1[6] = new SqlParameter("@UserAddedBy", lblUserID.Text);
            data1[7] = new SqlParameter("@IPAddress", Util.getIpAddress());
            DataTable dtResult1 = Util.ProcedureCallForSelect("Proc_tbl_UserMaster", data1);
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            // Rethrown after the message is shown, so btnSave_Click's catch also handles it and
            // the success message is not shown.
            throw;
        }
    }

    /// <summary>
    /// Blanks the first label and writes the message into the second. Callers pass (lblError,
    /// lblMsg, text) for success and (lblMsg, lblError, text) for errors, so only one of the two
    /// shows text.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }

    #endregion

    #region Button

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] data = new SqlParameter[11];
            string QueryType = "Insert";
            // The button reads "Update" only after getData has loaded an existing row, so its
            // caption decides between insert and update.
            if (btnSave.Text == "Update")
            {
                QueryType = "Update";
            }

            data[0] = new SqlParameter("@QueryType", QueryType);
            data[1] = new SqlParameter("@DoctorID", lblID.Text);
            data[2] = new SqlParameter("@DocName", txtDoctorName.Text);
            data[3] = new SqlParameter("@DocAddress", txtDocAddress.Text);
            data[4] = new SqlParameter("@DocMobileNo", txtMobNum.Text);
            data[5] = new SqlParameter("@DocImage", lblImagePath.Text);
            data[6] = new SqlParameter("@Speciality", ddlspeciality.SelectedValue);
            data[7] = new SqlParameter("@UserID", lblUserID.Text);
            data[8] = new SqlParameter("@IPAddress", Util.getIpAddress());
            data[9] = new SqlParameter("@UserName", txtUserName.Text);
            data[10] = new SqlParameter("@UserPassword", txtPassword.Text);

            DataTable dtResult = Util.ProcedureCallForSelect("Proc_tbl_DoctorMaster", data);
            // The procedure's first cell of its first row is taken as the doctor ID. An empty
            // value counts as failure, and a result with no rows throws, which the catch below
            // reports.
            lblID.Text = dtResult.Rows[0][0].ToString();

            if (lblID.Text != "")
            {
                // The login is written only after the doctor row exists, because addUserData looks
                // the login up by this doctor ID.
                addUserData();

                ClearLabel(lblError, lblMsg, "Doctor added successfully");
            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  adding Doctor.");
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }

    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Discards unsaved edits by loading DoctorMaster.aspx.
        Response.Redirect("DoctorMaster.aspx");
    }

    #endregion

    #region Get Data

    /// <summary>
    /// Fills the form from the cached doctor table. For DoctorID "7" the filter is "DoctorID=7"; if
    /// no row matches, the form stays empty and the button keeps its insert caption.
    /// </summary>
    protected void getData(string DoctorID, object sender, EventArgs e)
    {
        DataTable dtGetData = (DataTable)ViewState["dtDoctorMaster"];
        var results = dtGetData.Select("DoctorID=" + DoctorID);
        foreach (DataRow dr in results)
        {
            string uploadFile = "/DocImages/";
            lblID.Text = dr["DoctorID"].ToString();
            txtDoctorName.Text = dr["DocName"].ToString();
            txtDocAddress.Text = dr["DocAddress"].ToString();
            txtMobNum.Text = dr["DocMobileNo"].ToString();
            lblImagePath.Text = dr["DocImage"].ToString();
            string removeSpace1 = Util.RemoveWhitespace(lblImagePath.Text.Trim());
            // The stored file name is passed through Util.RemoveWhitespace and appended to
            // /DocImages/, the folder btnImageUpload_Click writes to.
            DocImage.ImageUrl = uploadFile + removeSpace1;
            int num1 = Util.convertToInt(dr["Speciality"].ToString());
            if (dr["Speciality"].ToString() != "")
            {
                ddlspeciality.ClearSelection();
                // FindByValue returns null when the speciality is not in the list, and the
                // resulting exception ends up in Page_Load's catch.
                ddlspeciality.Items.FindByValue(num1.ToString()).Selected = true;
            }
            // The password box is not refilled, so a save sends whatever is typed into it at that
            // time.
            txtUserName.Text = dr["UserName"].ToString();
            btnSave.Text = "Update";
        }
    }

    #endregion

    #region Image Upload

    /// <summary>
    /// The extension test uses exact string comparison, so ".JPG" fails it and gets the "image
    /// files only" message.
    /// </summary>
    protected void btnImageUpload_Click(object sender, EventArgs e)
    {
        string strFileType = System.IO.Path.GetExtension(ImageUpload.FileName);
        {
            if (strFileType == ".jpeg" || strFileType == ".jpg" || strFileType == ".bmp" || strFileType == ".bmp")
            {
                string strPath = Server.MapPath("./DocImages");
                if (ImageUpload.HasFile)
                {
                    if (!Directory.Exists(strPath))
                    {
                        Directory.CreateDirectory(strPath);
                    }
                    if (Directory.Exists(strPath))
                    {
                        string strBasePath = Path.GetFullPath(strPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                        // The target file is the doctor name, run through Util.RemoveWhitespace,
                        // plus the uploaded extension, so a new upload for the same name and
                        // extension reuses that path.
                        string strFullPathWithFileName = Path.GetFullPath(strPath + "/" + Util.RemoveWhitespace(txtDoctorName.Text.Trim()) + strFileType);
                        string strFileDirectory = Path.GetDirectoryName(strFullPathWithFileName);
                        // Compares the folder of the resolved target with the DocImages folder,
                        // ignoring case and trailing separators. A name that would resolve into
                        // any other folder is refused before anything is written.
                        if (strFileDirectory == null || !string.Equals(strFileDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), strBasePath, StringComparison.OrdinalIgnoreCase))
                        {
                            lblMsg.Text = "";
                            lblError.Text = "Please enter a valid doctor name";
                            return;
                        }
                        ImageUpload.PostedFile.SaveAs(strFullPathWithFileName);
                        string removeSpace = Util.RemoveWhitespace(txtDoctorName.Text.Trim());
                        // Only the file name is kept. btnSave_Click sends it as DocImage, so the
                        // upload takes effect in the database only after Save.
                        lblImagePath.Text = removeSpace + strFileType;
                        lblMsg.Text = "Image uploaded Successfully.";
                    }
                }
            }
            else
            {
                lblMsg.Text = "";
                lblError.Text = "Please upload image files only";
            }
        }
    }
    #endregion
}
