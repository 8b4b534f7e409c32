/*
 * Lets a signed-in doctor view and edit their own profile. On first load the page checks the
 * session, caches the doctor list in view state, fills the speciality dropdown and copies the row
 * whose DoctorID equals the session UserID into the form, which switches the save button to
 * "Update". Saving sends the form to one stored procedure, takes the ID it returns and then
 * inserts or updates the matching login row. Uploading stores an image under DocImages and keeps
 * its file name in a label that the next save sends.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.IO;

using EncryptionManager;

public partial class ProfileSettings : System.Web.UI.Page
{

    /// <summary>
    /// Helper used for every stored procedure call, scalar query, IP lookup and string cleanup on
    /// this page.
    /// </summary>
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {

                // A session holding one key or fewer counts as not signed in, even when UserName
                // is set.
                if (Session.Keys.Count <= 1 || System.Web.HttpContext.Current.Session["UserName"] == null)
                {
                    this.Response.Redirect("LoginPage.aspx");
                }

                if (System.Web.HttpContext.Current.Session["UserName"] != null)
                {
                    BindGrid();
                    // The session UserID is used as the DoctorID to look up, so a profile is found
                    // only when the two IDs match.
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
    /// Caches the doctor table in view state so getData can read it without another query, then
    /// binds specialities with SpecialityID as the value that getData selects and btnSave sends.
    /// </summary>
    public void BindGrid()
    {
        DataTable dtDoctorMaster = Util.ForStoredProcedure("ProcGetDoctorMaster");

        ViewState["dtDoctorMaster"] = dtDoctorMaster;

        DataTable dt = Util.ForStoredProcedure("ProcGetSpecialityMaster");

        ddlspeciality.DataSource = dt;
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
    /// Writes the Doctor login row for the ID in lblID. A non-empty UserID found for that EmpID
    /// selects Update; otherwise it is an Insert with an empty UserID.
    /// </summary>
    public void addUserData()
    {
        try
        {
            SqlParameter[] pr = new SqlParameter[8];
            int empID;
            // If lblID is not a number, empID stays 0 and the lookup searches EmpID 0.
            int.TryParse(lblID.Text, out empID);
            string dt = Util.SelectString("Select UserID from tbl_UserMaster where EmpID=" + empID + " and UserRoll='Doctor'");

            string queryType = "Insert";

            if (dt != "")
            {
                queryType = "Update";
            }

            pr[0] = new SqlParameter("@QueryType", queryType);
            pr[1] = new SqlParameter("@UserID", dt);
            pr[2] = new SqlParameter("@UserName", txtUserName.Text);
            pr[3] = new SqlParameter("@UserPass", SvEncryptionManager.Encrypt(txtPassword.Text));
            pr[4] = new SqlParameter("@UserRoll", "Doctor");
            pr[5] = new SqlParameter("@EmpID", lblID.Text);
            pr[6] = new SqlParameter("@UserAddedBy", lblUserID.Text);
            pr[7] = new SqlParameter("@IPAddress", Util.getIpAddress());

            Util.ProcedureCallForSelect("Proc_tbl_UserMaster", pr);
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            // The rethrow lets btnSave_Click's catch show the error in place of the success
            // message.
            throw;
        }
    }

    /// <summary>
    /// Callers pass (lblMsg, lblError) to show an error and (lblError, lblMsg) to show success.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] pr = new SqlParameter[11];

            string queryType = "Insert";

            // getData sets this text to "Update" when a profile row exists, so the button text
            // picks the query type.
            if (btnSave.Text == "Update")
            {
                queryType = "Update";
            }

            pr[0] = new SqlParameter("@QueryType", queryType);
            pr[1] = new SqlParameter("@DoctorID", lblID.Text);
            pr[2] = new SqlParameter("@DocName", txtDoctorName.Text);
            pr[3] = new SqlParameter("@DocAddress", txtDocAddress.Text);
            pr[4] = new SqlParameter("@DocMobileNo", txtMobNum.Text);
            pr[5] = new SqlParameter("@DocImage", lblImagePath.Text);
            pr[6] = new SqlParameter("@Speciality", ddlspeciality.SelectedValue);
            pr[7] = new SqlParameter("@UserID", lblUserID.Text);
            pr[8] = new SqlParameter("@IPAddress", Util.getIpAddress());
            pr[9] = new SqlParameter("@UserName", txtUserName.Text);
            pr[10] = new SqlParameter("@UserPassword", SvEncryptionManager.Encrypt(txtPassword.Text));

            DataTable dt=Util.ProcedureCallForSelect("Proc_tbl_DoctorMaster", pr);

            // The first column of the first returned row is taken as the doctor ID. An empty
            // result throws here, and the catch shows the message.
            lblID.Text = dt.Rows[0][0].ToString();

            if (lblID.Text != "")
            {
                // The login row is written only after the doctor row yields an ID, because
                // addUserData uses that ID as EmpID.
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
        // Reloading with a GET makes Page_Load refill the form from the database, which drops
        // unsaved edits.
        Response.Redirect("ProfileSettings.aspx");
    }

    /// <summary>
    /// Copies each cached row matching DoctorID into the form. With no match the form stays blank
    /// and the button keeps its Insert text. sender and e are not read.
    /// </summary>
    protected void getData(string DoctorID, object sender, EventArgs e)
    {
        DataTable dt = (DataTable)ViewState["dtDoctorMaster"];

        foreach (DataRow drDmc in dt.Select("DoctorID=" + DoctorID))
        {
            string imgPath = "~/DocImages/";

            lblID.Text = drDmc["DoctorID"].ToString();
            txtDoctorName.Text = drDmc["DocName"].ToString();
            txtDocAddress.Text = drDmc["DocAddress"].ToString();
            txtMobNum.Text = drDmc["DocMobileNo"].ToString();
            lblImagePath.Text = drDmc["DocImage"].ToString();

            string ImagePath = Util.RemoveWhitespace(lblImagePath.Text.Trim());
            DocImage.ImageUrl = imgPath + ImagePath;

            int SpaID = Util.convertToInt(drDmc["Speciality"].ToString());

            // An empty Speciality leaves the dropdown on its default item.
            if (drDmc["Speciality"].ToString() != "")
            {
                ddlspeciality.ClearSelection();
                ddlspeciality.Items.FindByValue(SpaID.ToString()).Selected = true;
            }

            txtUserName.Text = drDmc["UserName"].ToString();

            btnSave.Text = "Update";
        }
    }
    protected void btnImageUpload_Click(object sender, EventArgs e)
    {
        // ToLower makes the check case-insensitive, so "Photo.JPG" gives ".jpg". An allowed
        // extension with no posted file does nothing and shows no message.
        string fileExt = System.IO.Path.GetExtension(ImageUpload.FileName).ToLower();

        if (fileExt == ".jpeg" || fileExt == ".jpg" || fileExt == ".bmp" || fileExt == ".png")
        {
            string saveDir = Server.MapPath("./DocImages");

            if (ImageUpload.HasFile)
            {
                if (!Directory.Exists(saveDir))
                {
                    Directory.CreateDirectory(saveDir);
                }

                if (Directory.Exists(saveDir))
                {
                    // The name comes from the doctor name and the extension, so a later upload
                    // with the same name and extension overwrites the earlier file.
                    string savePath = saveDir + "/" + Util.RemoveWhitespace(txtDoctorName.Text.Trim()) + fileExt;

                    // Rejects a name whose full path leaves DocImages or lands in a subfolder,
                    // such as one containing "..\" or a separator.
                    if (!IsInsideFolder(saveDir, savePath))
                    {
                        lblMsg.Text = "";
                        lblError.Text = "Doctor name cannot be used as an image file name.";
                        return;
                    }
                    
                    ImageUpload.PostedFile.SaveAs(savePath);
                    
                    string imgName = Util.RemoveWhitespace(txtDoctorName.Text.Trim());
                    // Only the file name is kept. getData prefixes ~/DocImages/ when showing it,
                    // and it reaches the database only on the next save.
                    lblImagePath.Text = imgName + fileExt;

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

    /// <summary>
    /// Both paths are normalized. baseFull ends in exactly one separator, so a sibling such as
    /// DocImages2 fails the prefix test, and the parent check requires the file to sit directly in
    /// baseDir. For example, base C:\site\DocImages and path C:\site\DocImages/x.png give a parent
    /// equal to baseFull, so the result is true.
    /// </summary>
    private static bool IsInsideFolder(string baseDir, string path)
    {
        string baseFull = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string fileFull = Path.GetFullPath(path);
        return fileFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase)
            && Path.GetDirectoryName(fileFull).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar == baseFull;
    }
}
