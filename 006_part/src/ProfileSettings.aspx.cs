/*
 * Lets the logged-in user edit their own doctor record and login. On the first load it caches all
 * doctors in ViewState and binds the speciality list. getData then fills the form from the cached
 * row whose DoctorID equals the session UserID, preselects its specialities and sets the button to
 * Update. Saving sends the form fields, the selected speciality IDs and names as comma lists, and
 * the encrypted password to the doctor procedure. addUserData then inserts or updates the matching
 * Doctor row in the user table. The upload handlers store the image and signature files under
 * DocImages and keep their file names in labels that the save sends on.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Linq;
using System.Data.SqlClient;

public partial class ProfileSettings : System.Web.UI.Page
{
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }
                if (HttpContext.Current.Session["UserName"] != null)
                {
                    // BindGrid must run before getData, which reads dtDoctorMaster from ViewState
                    // and selects items in ddlspeciality that must already be bound.
                    BindGrid();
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
    public void BindGrid()
    {

        DataTable dt = Util.ForStoredProcedure("ProcGetDoctorMaster");
        this.ViewState["dtDoctorMaster"] = dt;

        DataTable dtj = Util.ForStoredProcedure("ProcGetSpecialityMaster");
        ddlspeciality.DataSource = dtj;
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
            SqlParameter[] prm = new SqlParameter[8];

            // An existing Doctor login for this EmpID switches the call to Update. An empty result
            // leaves it as Insert, with an empty @UserID.
            string UserID = Util.SelectString("Select UserID from tbl_UserMaster where EmpID=" + lblID.Text + " and UserRoll='Doctor'");
            string QueryType = "Insert";
            if (UserID != "")
            {
                QueryType = "Update";
            }

            prm[0] = new SqlParameter("@QueryType", QueryType);
            prm[1] = new SqlParameter("@UserID", UserID);
            prm[2] = new SqlParameter("@UserName", txtUserName.Text);
            // The password is passed through EncryptionManager before it reaches the procedure,
            // here and again in btnSave_Click.
            prm[3] = new SqlParameter("@UserPass", EncryptionManager.SvEncryptionManager.Encrypt(txtPassword.Text));
            prm[4] = new SqlParameter("@UserRoll", "Doctor");
            prm[5] = new SqlParameter("@EmpID", lblID.Text);
            prm[6] = new SqlParameter("@UserAddedBy", lblUserID.Text);
            prm[7] = new SqlParameter("@IPAddress", Util.getIpAddress());

            DataTable dt = Util.ProcedureCallForSelect("Proc_tbl_UserMaster", prm);
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            // The message is shown and then rethrown, so btnSave_Click skips its success text and
            // shows the same message from its own catch.
            throw;
        }
    }
    public void ClearLabel(Label clear, Label msg, String msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }
    /// <summary>
    /// Joins the values of all selected speciality items with commas; for example, selected values
    /// 2 and 5 give "2,5". With nothing selected the result stays empty. The string is then passed
    /// through Util.RemoveComma.
    /// </summary>
    public string Specialitity()
    {

        string Specialitity = "";
        foreach (ListItem item in ddlspeciality.Items)
        {
            if (item.Selected)
            {
                if (Specialitity == "")
                {
                    Specialitity = Convert.ToString(item.Value);
                }
                    else
                    if (Specialitity != "")
                    {
                        Specialitity = Specialitity + "," + Convert.ToString(item.Value);
                }
            }

        }
        Specialitity = Util.RemoveComma(Specialitity);
        return Specialitity;
    }


    public string SpecialitityNames()
    {

        string SpecialitityNames = "";
        foreach (ListItem itemsp in ddlspeciality.Items)
        {
            if (itemsp.Selected)
            {
                if (SpecialitityNames == "")
                {
                    SpecialitityNames = Convert.ToString(itemsp.Text);
                }
                else
                    if (SpecialitityNames != "")
                    {
                        SpecialitityNames = SpecialitityNames + "," + Convert.ToString(itemsp.Text);
                    }
            }

        }
        SpecialitityNames = Util.RemoveComma(SpecialitityNames);
        return SpecialitityNames;
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // The doctor procedure receives both the profile fields and the login name with the
            // encrypted password in one call.
            SqlParameter[] prm = new SqlParameter[14];
            string QueryType = "Insert";
            if (btnSave.Text == "Update")
            {
                QueryType = "Update";
            }
            prm[0] = new SqlParameter("@QueryType", QueryType);
            prm[1] = new SqlParameter("@DoctorID", lblID.Text);
            prm[2] = new SqlParameter("@DocName", txtDoctorName.Text);
            prm[3] = new SqlParameter("@DocAddress", txtDocAddress.Text);
            prm[4] = new SqlParameter("@DocMobileNo", txtMobNum.Text);
            prm[5] = new SqlParameter("@DocImage", lblImagePath.Text);
            prm[6] = new SqlParameter("@Speciality", Specialitity());
            prm[7] = new SqlParameter("@UserID", lblUserID.Text);
            prm[8] = new SqlParameter("@IPAddress", Util.getIpAddress());

            prm[9] = new SqlParameter("@UserName", txtUserName.Text);
            prm[10] = new SqlParameter("@UserPassword", EncryptionManager.SvEncryptionManager.Encrypt(txtPassword.Text));
            prm[11] = new SqlParameter("@DigiSignPath", lblDigiSignPath.Text);
            prm[12] = new SqlParameter("@MSVCRegistrationNumber", txtMSVCRegistrationNumber.Text);
            prm[13] = new SqlParameter("@Spnames", SpecialitityNames());

            DataTable dt = Util.ProcedureCallForSelect("Proc_tbl_DoctorMaster", prm);
            // The first result cell is the doctor ID. A non-empty value triggers addUserData,
            // which sends lblID as EmpID, linking the login row to this doctor.
            lblID.Text = dt.Rows[0][0].ToString();
            if (lblID.Text != "")
            {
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
        // Redirecting to the same page reloads the profile from the database and drops unsaved
        // edits and upload names.
        Response.Redirect("ProfileSettings.aspx");
    }

    protected void getData(string DoctorID, object sender, EventArgs e)
    {
        DataTable dt = (DataTable)this.ViewState["dtDoctorMaster"];
        // The ID is inserted as a numeric literal in the DataTable filter. When no row matches,
        // the form and the Save caption stay unchanged.
        foreach (DataRow dataRow in dt.Select("DoctorID=" + DoctorID))
        {
            string path;
            path = "/DocImages/";
            lblID.Text = dataRow["DoctorID"].ToString();
            txtDoctorName.Text = dataRow["DocName"].ToString();
            txtDocAddress.Text = dataRow["DocAddress"].ToString();
            txtMobNum.Text = dataRow["DocMobileNo"].ToString();
            lblImagePath.Text = dataRow["DocImage"].ToString();

            txtMSVCRegistrationNumber.Text = dataRow["MSVCRegistrationNumber"].ToString();

            // Util.RemoveWhitespace is applied to the stored image name before it is joined to
            // /DocImages/. The upload handlers pass the doctor name through the same helper when
            // naming files.
            String path1 = Util.RemoveWhitespace(lblImagePath.Text.Trim());
            DocImage.ImageUrl = path + path1;
            DigiSign.ImageUrl = path + dataRow["DigiSignPath"].ToString();

            string Specialityy = dataRow["Speciality"].ToString();

            // A comma list such as "2,5" selects each listed item, and a single value is looked up
            // directly. IDs missing from the bound list are skipped.
            if (Specialityy.Contains(','))
            {
                string[] specialityIds = Specialityy.Split(',');

                for (int i = 0; i < specialityIds.Length; i++)
                {

                    ListItem li = this.ddlspeciality.Items.FindByValue(specialityIds[i].ToString());
                    if (li != null) li.Selected = true;
                }
            }
            else
            {
                ListItem li = ddlspeciality.Items.FindByValue(Specialityy.ToString());
                if (li != null) li.Selected = true;
            }

            txtUserName.Text = dataRow["UserName"].ToString();
            btnSave.Text = "Update";
        }
    }
    protected void btnImageUpload_Click(object sender, EventArgs e)
    {
        // The extension is lower-cased, so Photo.JPG passes as .jpg. With no file chosen the
        // extension is empty and the error message is shown.
        String extensionName = System.IO.Path.GetExtension(ImageUpload.FileName).ToLower();
        if (extensionName == ".jpeg" || extensionName == ".jpg" || extensionName == ".bmp" || extensionName == ".bmp" || extensionName == ".png")
        {
            String strPath = Server.MapPath("./DocImages");
            if (ImageUpload.HasFile)
            {
                if (!System.IO.Directory.Exists(strPath))
                {
                    // The DocImages folder under the page's directory is created on first use.
                    System.IO.Directory.CreateDirectory(strPath);
                }
                if (System.IO.Directory.Exists(strPath))
                {
                    String RemoveComaWhiteSpaces;
                    RemoveComaWhiteSpaces = Util.RemoveWhitespace(txtDoctorName.Text.Trim());
                    // The file name is the trimmed doctor name passed through
                    // Util.RemoveWhitespace plus the extension. Later uploads for the same doctor
                    // name and extension therefore reuse the same path.
                    string fileName = System.IO.Path.GetFileName(RemoveComaWhiteSpaces + extensionName);
                    string completePath = strPath + "/" + fileName;
                    ImageUpload.PostedFile.SaveAs(completePath);
                    // Only the file name is kept. btnSave_Click sends it as @DocImage, and the
                    // preview points at /DocImages/.
                    lblImagePath.Text = fileName;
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
    protected void btnSigUpload_Click(object sender, EventArgs e)
    {
        String extensionName = System.IO.Path.GetExtension(UploadDigiSignPath.FileName).ToLower();
        if (extensionName == ".jpeg" || extensionName == ".jpg" || extensionName == ".bmp" || extensionName == ".bmp" || extensionName == ".png")
        {
            String strPath = Server.MapPath("./DocImages");
            if (UploadDigiSignPath.HasFile)
            {
                if (!System.IO.Directory.Exists(strPath))
                {
                    System.IO.Directory.CreateDirectory(strPath);
                }
                if (System.IO.Directory.Exists(strPath))
                {
                    String RemoveComaWhiteSpaces;
                    RemoveComaWhiteSpaces = Util.RemoveWhitespace(txtDoctorName.Text.Trim());
                    // The _Sign suffix keeps the signature apart from the profile image for the
                    // same doctor name. The name is sent as @DigiSignPath on save.
                    string fileName = System.IO.Path.GetFileName(RemoveComaWhiteSpaces + "_Sign" + extensionName);
                    string completePath = strPath + "/" + fileName;
                    UploadDigiSignPath.PostedFile.SaveAs(completePath);
                    lblDigiSignPath.Text = fileName;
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
