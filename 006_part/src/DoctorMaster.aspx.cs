/*
 * Manages doctor records on one web page. On first load it checks the login session, then fills a
 * grid of doctors and a speciality list, caching the doctor table in ViewState. Picking a grid row
 * copies that doctor into the form and switches the save button caption to "Update". Saving sends
 * the form to Proc_tbl_DoctorMaster; once a doctor id comes back, addUserData inserts or updates
 * the matching "Doctor" login. On a first save (caption "Save") a user name and random password
 * are generated first, and a second pattern is used when another cached doctor already has the
 * first name. Photo and signature uploads store image files under DocImages and keep only their
 * file names in labels for the next save.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Linq;
    
    
public partial class DoctorMaster : System.Web.UI.Page
{
    /// <summary>
    /// Helper object for data calls, conversions and string clean-up; a new one is created with
    /// each page object, so with each request.
    /// </summary>
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        
       
        if (!IsPostBack)
        {
            try
            {
                // Fewer than two session keys, or no UserName, sends the visitor to the login
                // page.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                   
                }
                if (HttpContext.Current.Session["UserName"] != null)
                {
                    // The signed-in user's id is copied into lblUserID, and later handlers read it
                    // from there for @UserID and @UserAddedBy instead of from the session.
                    lblUserID.Text = Session["UserID"].ToString();
                    BindGrid();

                }
            }
            catch (Exception ex)
            {
                // Errors are shown in lblError and lblMsg is emptied.
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }
    }

    public void BindGrid()
    {
        // Cached in ViewState so that row selection and checkUserName can filter it on postbacks
        // without fetching again. It must hold DoctorID, UserName, Speciality and the other
        // columns read back in the selection handler.
        DataTable dtDoctorMaster = Util.ForStoredProcedure("ProcGetDoctorMaster");
        ViewState["dtDoctorMaster"] = dtDoctorMaster;
        GridDoctorMaster.DataSource = dtDoctorMaster;
        GridDoctorMaster.DataBind();

        DataTable dtSpecialityMaster = Util.ForStoredProcedure("ProcGetSpecialityMaster");
        // Items show SpecialityName and carry SpecialityID as their value. Specialitity sends the
        // selected values, and the selection handler matches stored ids against them with
        // FindByValue.
        ddlspeciality.DataSource = dtSpecialityMaster;
        ddlspeciality.DataTextField = "SpecialityName";
        ddlspeciality.DataValueField = "SpecialityID";
        ddlspeciality.DataBind();

    }
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }

    public void addUserData()
    {
        try
        {
            SqlParameter[] param = new SqlParameter[8];
            // An empty result means no "Doctor" user row exists for this EmpID, so the procedure
            // is asked to Insert; a returned UserID switches it to Update for that row. For
            // example, lblID "12" looks up EmpID=12.
            string strUserID = Util.SelectString("Select UserID from tbl_UserMaster where EmpID=" + Util.convertToInt(lblID.Text) + " and UserRoll='Doctor'");
            string strType = "Insert";
            if (strUserID != "")
            {
                strType = "Update";
            }
            param[0] = new SqlParameter("@QueryType", strType);
            param[1] = new SqlParameter("@UserID", strUserID);
            param[2] = new SqlParameter("@UserName", txtUserName.Text);
            param[3] = new SqlParameter("@UserPass", EncryptionManager.SvEncryptionManager.Encrypt(txtPassword.Text));
            param[4] = new SqlParameter("@UserRoll", "Doctor");
            param[5] = new SqlParameter("@EmpID", lblID.Text);
            param[6] = new SqlParameter("@UserAddedBy", lblUserID.Text);
            param[7] = new SqlParameter("@IPAddress", Util.getIpAddress());
            Util.ProcedureCallForSelect("Proc_tbl_UserMaster", param);

        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            // Rethrown so the catch in btnSave_Click also sees it and shows the same message; the
            // doctor row has already been saved by then.
            throw;
        }
    }
    /// <summary>
    /// Empties the first label and puts the message in the second. Callers pass (lblMsg, lblError,
    /// text) to show an error and (lblError, lblMsg, text) to show success.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;

    }
    /// <summary>
    /// Fills txtUserName and txtPassword for a new doctor, first with the plain pattern. If the
    /// cached table holds another doctor with that user name, it switches to the "@" pattern; only
    /// one retry is made.
    /// </summary>
    public void checkUserName(string DoctorName, string MobNum)
    {
        DataTable dtDoctorMaster = (DataTable)ViewState["dtDoctorMaster"];
        createUserNamePassword("Original",DoctorName,MobNum);
        int respot = 0;
        // Single quotes are doubled so the name stays a valid literal inside the DataTable.Select
        // filter. The DoctorID condition leaves out the doctor being edited.
        string strWhere1 = "UserName='" + txtUserName.Text.Replace("'", "''") + "'";
        String strWhere2 = "DoctorID<>'" + Util.convertToInt(lblID.Text) + "'";
        // Any matching row sets respot to 1; the rows themselves are not read.
        foreach (DataRow dr in dtDoctorMaster.Select(strWhere1 + " and " + strWhere2))
        {
            respot = 1;
        }
        if(respot==1)
        {
            createUserNamePassword("New", DoctorName, MobNum);
        }

    }
    /// <summary>
    /// Builds the user name from up to five characters of the first name plus a mobile-number part,
    /// and sets an 8-character password. When str is "Original" the two parts are joined directly;
    /// any other value puts "@" between them.
    /// </summary>
    public void createUserNamePassword(string str,string DoctorName,string MobNum)
    {
        // "Dr. " is removed wherever it occurs before the first name is taken.
        if (DoctorName.Contains("Dr. "))
        {
            DoctorName = DoctorName.Replace("Dr. ", "");

        }
        string strMob="";
        string strDoctorName=Util.FirstNameOnly(DoctorName);
            // Names of five or more characters are cut to their first five, so "abcdefg" becomes
            // "abcde"; shorter names stay whole.
            if(strDoctorName.Length>= 5)
            {
                strDoctorName =strDoctorName.Substring(0,5);

            }

        // Mobile text under 10 characters is replaced by "@" plus the current lblID text.
        // Otherwise characters 6 to 9 are taken: "9876543210" gives "3210", so the two patterns
        // yield "abcde3210" and "abcde@3210". Longer inputs take the same four positions, not the
        // last four.
        if (MobNum.Length < 10) 
        {
            strMob = "@"+ lblID.Text;
        }
        else 
        {
            strMob = MobNum.Substring(6, 4);
            }
        if (str == "Original")
        {
            txtUserName.Text = strDoctorName + strMob;
            // The "N" format gives 32 hex digits without hyphens, and the first 8 become the
            // password.
            txtPassword.Text = Guid.NewGuid().ToString("N").Substring(0, 8);
        }
        else
        {
            txtUserName.Text = strDoctorName + "@" + strMob;
            txtPassword.Text = Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }

    /// <summary>
    /// Joins the values of the selected speciality items with commas (ids 2 and 5 give "2,5") and
    /// passes the result through Util.RemoveComma before returning it.
    /// </summary>
    public String Specialitity()
    {
        string strVal = "";
        string strText = "";
        foreach (ListItem li in ddlspeciality.Items)
        {
            if (li.Selected)
            {
                if (strVal == "")
                {
                    strVal = Convert.ToString(li.Value);
                    strText = Convert.ToString(li.Text);
                }
                else if (strVal != "")
                {
                    strVal = strVal + "," + Convert.ToString(li.Value);
                    strText = strText + "," + Convert.ToString(li.Text);
                }
            }
        }
       
        strVal = Util.RemoveComma(strVal);
            return strVal;
        
    }

    public String SpecialitityNames()
    {
        string strText = "";
        foreach (ListItem li in ddlspeciality.Items)
        {
            if (li.Selected)
            {
                if (strText == "")
                {
                    strText = Convert.ToString(li.Text);
                }
                else if (strText != "")
                {
                    strText = strText + "," + Convert.ToString(li.Text);
                }
            }
        }
        strText = Util.RemoveComma(strText);
        return strText;

    }


    /// <summary>
    /// The save mode comes from the button caption: "Update" updates, and any other caption
    /// inserts.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] param = new SqlParameter[14];
            String strType = "Insert";
            if (btnSave.Text == "Update")
            {
                strType = "Update";
            }
            // Credentials are generated only under the "Save" caption; in Update mode the user
            // name and password boxes are sent as they stand.
            if (btnSave.Text == "Save")
            {
                checkUserName(txtDoctorName.Text, txtMobNum.Text);     
               
            }
            param[0] = new SqlParameter("@QueryType", strType);
            param[1] = new SqlParameter("@DoctorID", lblID.Text);
            param[2] = new SqlParameter("@DocName", txtDoctorName.Text);
            param[3] = new SqlParameter("@DocAddress", txtDocAddress.Text);
            param[4] = new SqlParameter("@DocMobileNo", txtMobNum.Text);
            param[5] = new SqlParameter("@DocImage", lblImagePath.Text);
            param[6] = new SqlParameter("@Speciality", Specialitity());
            param[7] = new SqlParameter("@UserID", lblUserID.Text);
            param[8] = new SqlParameter("@IPAddress", Util.getIpAddress());
            param[9] = new SqlParameter("@UserName", txtUserName.Text);
            param[10] = new SqlParameter("@UserPassword", EncryptionManager.SvEncryptionManager.Encrypt(txtPassword.Text));
            param[11] = new SqlParameter("@DigiSignPath", lblDigiSignPath.Text);
            param[12] = new SqlParameter("@MSVCRegistrationNumber", txtMSVCRegistrationNumber.Text);
            param[13] = new SqlParameter("@Spnames", SpecialitityNames());

            // The first cell of the first returned row is taken as the doctor id. A result without
            // rows throws here and lands in the catch below.
            DataTable dt = Util.ProcedureCallForSelect("Proc_tbl_DoctorMaster", param);
            lblID.Text = dt.Rows[0][0].ToString();
            if(lblID.Text!="")
            {
                // The caption flips first, so a later click updates this doctor instead of
                // inserting again. addUserData then uses the id now held in lblID.
                btnSave.Text = "Update";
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
        // Redirecting to the same page gives a fresh first load, which drops the form state and
        // rebinds the grid and list.
        Response.Redirect("DoctorMaster.aspx");
    }

    protected void GridDoctorMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The doctor id is read from the second cell of the selected row and used unquoted in a
        // numeric Select filter on the cached table.
        int index = GridDoctorMaster.SelectedRow.RowIndex;
        string id = GridDoctorMaster.Rows[index].Cells[1].Text;
        DataTable dtDoctorMaster = (DataTable)ViewState["dtDoctorMaster"];
        string imageDir;
        string strImgTrimmedValue, str;
        String[] strlist;
        int j;
        foreach (DataRow dr in dtDoctorMaster.Select("DoctorID=" + id))
        {

            imageDir = "/DocImages/";
            lblID.Text = dr["DoctorID"].ToString();
            txtDoctorName.Text = dr["DocName"].ToString();
            txtDocAddress.Text = dr["DocAddress"].ToString();
            txtMobNum.Text = dr["DocMobileNo"].ToString();
            lblImagePath.Text = dr["DocImage"].ToString();
            txtMSVCRegistrationNumber.Text = dr["MSVCRegistrationNumber"].ToString();
            // Whitespace is stripped from the stored image name before the URL under /DocImages/
            // is built; the signature URL uses its stored name as is.
            strImgTrimmedValue = Util.RemoveWhitespace(lblImagePath.Text.Trim());
            DocImage.ImageUrl = imageDir+strImgTrimmedValue;
            DigiSign.ImageUrl = imageDir + dr["DigiSignPath"].ToString();
            str = dr["Speciality"].ToString();
            // Earlier selections are cleared so only this doctor's specialities stay selected;
            // stored ids missing from the list are skipped. For example, "2,5" selects the items
            // with values 2 and 5.
            ddlspeciality.ClearSelection();
            if (str.Contains(','))
            {
                strlist = str.Split(',');
                for (j = 0; j < strlist.Length; j++)
                {
                    ListItem li = ddlspeciality.Items.FindByValue(strlist[j].ToString());
                    if (li != null) li.Selected = true;
                }
            }
            else
            {
                ListItem li = ddlspeciality.Items.FindByValue(str.ToString());
                if (li != null) li.Selected = true;
            }
            txtUserName.Text = dr["UserName"].ToString();
            txtPassword.Text = ""; // an empty password keeps the stored one on update
            // The Update caption makes the next save update this doctor and skip credential
            // generation.
            btnSave.Text = "Update";
        }
    }

    protected void btnImageUpload_Click(object sender, EventArgs e)
    {
        string strFileExtension = System.IO.Path.GetExtension(ImageUpload.FileName).ToLower();
        // The extension is lower-cased before comparing, so ".JPG" passes. With no file chosen the
        // extension is empty and the error branch runs.
        if (strFileExtension == ".jpeg" || strFileExtension == ".jpg" || strFileExtension == ".bmp" || strFileExtension == ".bmp" || strFileExtension == ".png")
        {
            string strDocPicFolder = Server.MapPath("./DocImages");
            if (ImageUpload.HasFile)
            {
                if (!System.IO.Directory.Exists(strDocPicFolder))
                {
                    System.IO.Directory.CreateDirectory(strDocPicFolder);
                }
                if (System.IO.Directory.Exists(strDocPicFolder))
                {
                    // The file name is taken from the doctor name box after Util.RemoveWhitespace
                    // and ToFileName, so the name must be entered before uploading. Uploading
                    // again for the same name writes to the same path.
                    var strDoctorName = ToFileName(Util.RemoveWhitespace(txtDoctorName.Text.Trim()));
                    string pathToCheck = strDocPicFolder + "/" + strDoctorName + strFileExtension;
                    ImageUpload.PostedFile.SaveAs(pathToCheck);
                    lblImagePath.Text = strDoctorName + strFileExtension;
                    lblError.Text = "";
                    DocImage.ImageUrl = "/DocImages/" + lblImagePath.Text;
                }
            }
        }
        else
        {
            lblMsg.Text = "";
            lblError.Text = "Please upload image files only";
        }
    }

    /// <summary>
    /// Deletes each character the platform forbids in file names, so "a/b" becomes "ab"; all other
    /// characters stay.
    /// </summary>
    private static string ToFileName(string name)
    {
        foreach (char c in System.IO.Path.GetInvalidFileNameChars())
        {
            name = name.Replace(c.ToString(), "");
        }
        return name;
    }

    protected void btnSigUpload_Click(object sender, EventArgs e)
    {
        string strFileExtension = System.IO.Path.GetExtension(UploadDigiSignPath.FileName).ToLower();
        if (strFileExtension == ".jpeg" || strFileExtension == ".jpg" || strFileExtension == ".bmp" || strFileExtension == ".bmp" || strFileExtension == ".png")
        {
            string strDocPicFolder = Server.MapPath("./DocImages");
            if (UploadDigiSignPath.HasFile)
            {
                if (!System.IO.Directory.Exists(strDocPicFolder))
                {
                    System.IO.Directory.CreateDirectory(strDocPicFolder);
                }
                if (System.IO.Directory.Exists(strDocPicFolder))
                {
                    var strDigiSign = ToFileName(Util.RemoveWhitespace(txtDoctorName.Text.Trim()));
                    string pathToCheck = strDocPicFolder + "/" + strDigiSign + "_Sign" + strFileExtension;
                    UploadDigiSignPath.PostedFile.SaveAs(pathToCheck);
                    lblDigiSignPath.Text = strDigiSign+ "_Sign" + strFileExtension;
                    lblError.Text = "";
                    DigiSign.ImageUrl = "/DocImages/" + lblDigiSignPath.Text;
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
