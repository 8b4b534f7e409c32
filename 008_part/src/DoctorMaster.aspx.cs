/*
 * Code-behind for a page that adds and edits doctor records and creates each doctor's login. On
 * first load it checks the session and caches the doctor list in ViewState; later postbacks reuse
 * that cached table to find the selected doctor or to test a generated login name for a clash.
 * Saving writes the doctor through one stored procedure, takes the returned ID into lblID, then
 * creates or updates the matching user row through a second procedure. Photo and signature uploads
 * save image files under DocImages and keep only the file names in labels, which the next save
 * sends.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.IO;

public partial class DoctorMaster : System.Web.UI.Page
{
    /// <summary>
    /// A new helper instance is made for every request, since a page object lives for one request.
    /// </summary>
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // The user goes back to the login page when the session holds at most one key or
                // has no UserName.
                if (Session.Keys.Count <= 1 || System.Web.HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }
                if (System.Web.HttpContext.Current.Session["UserName"] != null)
                {
                    lblUserID.Text = Session["UserID"].ToString();
                    BindGrid();
                }

            }
            catch (Exception ex)
            {
                ClearLabel(lblMsg, lblError, ex.Message);

            }
        }
    }

    public void BindGrid()
    {
        // The doctor table goes into ViewState because BindGrid runs only on the first load;
        // checkUserName and the grid selection handler read this copy on later postbacks instead
        // of querying again.
        DataTable Dt = Util.ForStoredProcedure("ProcGetDoctorMaster");
        ViewState["dtDoctorMaster"] = Dt;
        GridDoctorMaster.DataSource = Dt;
        GridDoctorMaster.DataBind();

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
    /// Method to add user
    /// </summary>
    public void addUserData()
    {

        try
        {
            SqlParameter[] objSqlParameter = new SqlParameter[8];
            // An empty result means this doctor has no Doctor-role user yet, so the row is
            // inserted; otherwise the found UserID is updated. lblID must already hold the ID
            // returned by the doctor save.
            string UserID = Util.SelectString("Select UserID from tbl_UserMaster where EmpID=" + Util.convertToInt(lblID.Text) + " and UserRoll='Doctor'");
            string QueryType = "Insert";
            if (UserID != "")
            {
                QueryType = "Update";
            }
            objSqlParameter[0] = new SqlParameter("@QueryType", QueryType);
            objSqlParameter[1] = new SqlParameter("@UserID", UserID);
            objSqlParameter[2] = new SqlParameter("@UserName", txtUserName.Text);
            objSqlParameter[3] = new SqlParameter("@UserPass", EncryptionManager.SvEncryptionManager.Encrypt(txtPassword.Text));
            objSqlParameter[4] = new SqlParameter("@UserRoll", "Doctor");
            objSqlParameter[5] = new SqlParameter("@EmpID", lblID.Text);
            objSqlParameter[6] = new SqlParameter("@UserAddedBy", lblUserID.Text);
            objSqlParameter[7] = new SqlParameter("@IPAddress", Util.getIpAddress());
            Util.ProcedureCallForSelect("Proc_tbl_UserMaster", objSqlParameter);
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            // The error is shown here and then rethrown, so btnSave_Click's catch also receives it
            // and skips its success message.
            throw;
        }

    }

    private static bool IsInsideFolder(string folder, string filePath)
    {
        // A separator is added to the root so a sibling folder that shares its prefix does not
        // pass: with root "C:\site\DocImages\", the path "C:\site\DocImages2\a.jpg" fails the
        // prefix test. The test ignores case.
        string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(filePath).StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    public void ClearLabel(Label clear, Label msg, string msgShow) // user define method to clear label and show label
    {
        clear.Text = "";
        msg.Text = msgShow;
    }
    /// <summary>
    /// Builds a login name from the doctor's name and mobile number, then checks it against the
    /// other doctors already loaded. On a clash it switches to the "@" form.
    /// </summary>
    public void checkUserName(string DoctorName, string MobNum)
    {
        // Relies on the table cached by BindGrid on first load.
        DataTable Dt = (DataTable)ViewState["dtDoctorMaster"];
        createUserNamePassword("Original", DoctorName, MobNum);
        int val = 0;
        // Quotes are doubled because the value goes into a DataTable.Select filter string, where a
        // single quote would end the literal.
        String nQuery = "UserName='" + txtUserName.Text.Replace("'", "''") + "'";
        // The doctor being edited is left out, so their own row is never counted as a clash.
        String hQuery = "DoctorID<>'" + Util.convertToInt(lblID.Text) + "'";
        foreach (DataRow row in Dt.Select(nQuery + " and " + hQuery))
        {
            val = 1;
        }
        if (val == 1)
        {
            createUserNamePassword("New", DoctorName, MobNum);
        }
    }
    public void createUserNamePassword(string str, string DoctorName, string MobNum)
    {
        if (DoctorName.Contains("Dr. "))
        {
            // Only the "Dr. " prefix with its space is removed; "Dr." without a space stays in the
            // name.
            DoctorName = DoctorName.Replace("Dr. ", "");
        }
        string UNmobNum = "";
        string FirstName = Util.FirstNameOnly(DoctorName);
        if (FirstName.Length >= 5)
        {
            // Names of five or more characters are cut to their first five, so "Ramesh" becomes
            // "Rames"; shorter names stay whole.
            FirstName = FirstName.Substring(0, 5);
        }
        // With no ten-character mobile number, "@" and the doctor ID are used instead of the digits.
        if (MobNum.Length < 10)
        {
            UNmobNum = "@" + lblID.Text;
        }
        else
        {
            // Takes the characters at positions 6 to 9: for "9876543210" that is "3210". A longer
            // number such as "919876543210" gives "5432", not its last four digits.
            UNmobNum = MobNum.Substring(6, 4);
        }
        // The password is random and shown in its box. "Original" gives the login "Rames3210", and
        // any other value gives "Rames@3210".
        if (str == "Original")
        {
            txtUserName.Text = FirstName + UNmobNum;
            // Format "N" gives 32 hex digits with no dashes, and the first eight become the
            // password; each call makes a new one.
            txtPassword.Text = Guid.NewGuid().ToString("N").Substring(0, 8);
        }
        else
        {
            txtUserName.Text = FirstName + "@" + UNmobNum;
            txtPassword.Text = Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] objSqlParameter = new SqlParameter[13];
            string QueryType = "Insert";
            // The mode follows the button text, which the grid selection handler sets to "Update".
            if (btnSave.Text == "Update")
            {
                QueryType = "Update";
            }
            if (btnSave.Text == "Save")
            {
                // A login is made only for a new doctor, and it must be made before the parameters
                // below read txtUserName and txtPassword.
                checkUserName(txtDoctorName.Text, txtMobNum.Text);
            }
            objSqlParameter[0] = new SqlParameter("@QueryType", QueryType);
            objSqlParameter[1] = new SqlParameter("@DoctorID", lblID.Text);
            objSqlParameter[2] = new SqlParameter("@DocName", txtDoctorName.Text);
            objSqlParameter[3] = new SqlParameter("@DocAddress", txtDocAddress.Text);
            objSqlParameter[4] = new SqlParameter("@DocMobileNo", txtMobNum.Text);
            objSqlParameter[5] = new SqlParameter("@DocImage", lblImagePath.Text);
            objSqlParameter[6] = new SqlParameter("@Speciality", ddlspeciality.SelectedValue);
            objSqlParameter[7] = new SqlParameter("@UserID", lblUserID.Text);
            objSqlParameter[8] = new SqlParameter("@IPAddress", Util.getIpAddress());
            objSqlParameter[9] = new SqlParameter("@UserName", txtUserName.Text);
            // The password in the box is encrypted before it is sent, so the stored value is never
            // the plain text.
            objSqlParameter[10] = new SqlParameter("@UserPassword", EncryptionManager.SvEncryptionManager.Encrypt(txtPassword.Text));
            objSqlParameter[11] = new SqlParameter("@DigiSignPath", lblDigiSignPath.Text);
            objSqlParameter[12] = new SqlParameter("@MSVCRegistrationNumber", txtMSVCRegistrationNumber.Text);
            DataTable Dt = Util.ProcedureCallForSelect("Proc_tbl_DoctorMaster", objSqlParameter);
            // The procedure's first column of its first row is taken as the doctor ID; with no
            // rows this throws and the catch shows the message.
            lblID.Text = Dt.Rows[0][0].ToString();
            if (lblID.Text != "")
            {
                addUserData();
                ClearLabel(lblError, lblMsg, "Doctor added successfully"); // call for clear label and show label
            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  adding Doctor."); // call for clear label and show label
            }

        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {

        // Redirecting starts a fresh, non-postback request, which empties every field and binds
        // the grid again.
        Response.Redirect("DoctorMaster.aspx");
    }
    protected void GridDoctorMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        int DocIndex = GridDoctorMaster.SelectedRow.RowIndex;
        // Cell 1 of the grid row is read as the DoctorID and used unquoted in the filter, so it
        // must be numeric.
        string DocID = GridDoctorMaster.Rows[DocIndex].Cells[1].Text;
        DataTable Dt = (DataTable)ViewState["dtDoctorMaster"];
        foreach (DataRow row in Dt.Select("DoctorID=" + DocID))
        {
            string DocImagePath = "/DocImages/";
            lblID.Text = row["DoctorID"].ToString();
            txtDoctorName.Text = row["DocName"].ToString();
            txtDocAddress.Text = row["DocAddress"].ToString();
            txtMobNum.Text = row["DocMobileNo"].ToString();
            lblImagePath.Text = row["DocImage"].ToString();
            txtMSVCRegistrationNumber.Text = row["MSVCRegistrationNumber"].ToString();
            string OriImage = Util.RemoveWhitespace(lblImagePath.Text.Trim());
            // Whitespace is removed to match the name the image upload gave the saved file.
            DocImage.ImageUrl = DocImagePath + OriImage;
            int SpecialityID = Util.convertToInt(row["Speciality"].ToString());
            if (row["Speciality"].ToString() != "")
            {
                ddlspeciality.ClearSelection();
                // The value goes through int and back, so a stored "05" selects the item whose
                // value is "5".
                ddlspeciality.Items.FindByValue(SpecialityID.ToString()).Selected = true;
            }
            txtUserName.Text = row["UserName"].ToString();
            txtPassword.Text = ""; // an empty password keeps the stored one on update
            // With the button set to Update, the next save updates this doctor and skips login
            // generation.
            btnSave.Text = "Update";
        }
    }
    protected void btnImageUpload_Click(object sender, EventArgs e)
    {
        string fileExt = System.IO.Path.GetExtension(ImageUpload.FileName);
        // The check is case-sensitive, so ".JPG" or ".PNG" falls to the error branch, as does an
        // empty file name.
        if (fileExt == ".jpeg" || fileExt == ".jpg" || fileExt == ".bmp" || fileExt == ".bmp" || fileExt == ".png")
        {
            string OriVaccineImagePath = Server.MapPath("./DocImages");
            if (ImageUpload.HasFile)
            {
                if (!Directory.Exists(OriVaccineImagePath))
                {
                    Directory.CreateDirectory(OriVaccineImagePath);
                }
                if (Directory.Exists(OriVaccineImagePath))
                {

                    // The file is named after the doctor name, not the client file name, so
                    // uploading again for the same doctor targets the same path.
                    string NewFilePath = OriVaccineImagePath + "/" + Util.RemoveWhitespace(txtDoctorName.Text.Trim()) + fileExt;
                    // The doctor name is free text and could contain characters such as "..\" that
                    // lead out of DocImages; such a path is refused.
                    if (!IsInsideFolder(OriVaccineImagePath, NewFilePath))
                    {
                        lblMsg.Text = "";
                        lblError.Text = "Invalid file name.";
                        return;
                    }
                    ImageUpload.PostedFile.SaveAs(NewFilePath);
                    string OriImage = Util.RemoveWhitespace(txtDoctorName.Text.Trim());
                    // Only the file name is kept; btnSave_Click sends it as DocImage, and the grid
                    // handler later puts "/DocImages/" in front of it.
                    lblImagePath.Text = OriImage + fileExt;
                    lblError.Text = "";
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
    protected void btnSigUpload_Click(object sender, EventArgs e)
    {
        string fileExt = System.IO.Path.GetExtension(UploadDigiSignPath.FileName);
        if (fileExt == ".jpeg" || fileExt == ".jpg" || fileExt == ".bmp" || fileExt == ".bmp" || fileExt == ".png")
        {
            string OriVaccineImagePath = Server.MapPath("./DocImages");
            if (UploadDigiSignPath.HasFile)
            {
                if (!Directory.Exists(OriVaccineImagePath))
                {
                    Directory.CreateDirectory(OriVaccineImagePath);
                }
                if (Directory.Exists(OriVaccineImagePath))
                {

                    // The signature file is named after the doctor, so two doctors' files with the
                    // same client file name do not replace each other.
                    string SignFileName = Util.RemoveWhitespace(txtDoctorName.Text.Trim()) + "_Sign" + fileExt;
                    string NewFilePath = OriVaccineImagePath + "/" + SignFileName;
                    if (!IsInsideFolder(OriVaccineImagePath, NewFilePath))
                    {
                        lblMsg.Text = "";
                        lblError.Text = "Invalid file name.";
                        return;
                    }
                    UploadDigiSignPath.PostedFile.SaveAs(NewFilePath);
                    // Like the photo, only the name is kept and goes to the next save as
                    // DigiSignPath.
                    lblDigiSignPath.Text = SignFileName;
                    lblError.Text = "";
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
