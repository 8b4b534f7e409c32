/*
 * Runs the doctor master page, where signed-in users list doctors, edit a doctor's details and
 * photo, and create that doctor's login. The doctor table is loaded once into ViewState, and both
 * row selection and the user-name duplicate check read that copy rather than the database. On
 * Save, a user name and random password are generated, the doctor row is written, and the returned
 * id is then used to insert or update the matching login row. The button caption ("Save"/"Update")
 * and the hidden id label carry the page's state between postbacks. The image upload stores a file
 * name in a label that the next save sends to the database.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using UtilFunction;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;


public partial class DoctorMaster : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper for stored-procedure calls, queries and string utilities, created anew for
    /// each request.
    /// </summary>
    UtilFunctions Util = new UtilFunctions();
   
    protected void Page_Load(object sender, EventArgs e)
    {
        // Loads data only on the first request; later postbacks reuse the ViewState copy and the
        // posted control values.
        if (!IsPostBack)
        {
            try
            {
                // A session with at most one key, or with no UserName, counts as not signed in.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }
                if (HttpContext.Current.Session["UserName"] != null)
                {
                    // The signed-in user's id is kept in a label so save handlers can send it as
                    // the author of each change.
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

    
    // to bind grid
    public void BindGrid()
    {
        DataTable dt = Util.ForStoredProcedure("ProcGetDoctorMaster");
        // Cached so checkUserName and the grid selection handler can filter doctors without
        // another database call.
        ViewState["dtDoctorMaster"] = dt;
        GridDoctorMaster.DataSource = dt;
        GridDoctorMaster.DataBind();

        DataTable dtspeciality = Util.ForStoredProcedure("ProcGetSpecialityMaster");
        // Bind Speciality in dropdownlist
        ddlspeciality.DataSource = dtspeciality;
        ddlspeciality.DataTextField = "SpecialityName";
        ddlspeciality.DataValueField = "SpecialityID";
        ddlspeciality.DataBind();
    }

    public void clearLabels()
    {
        // to clear the label
        lblError.Text = "";
        lblMsg.Text = "";
    }

    /// <summary>
    /// Inserts or updates the login row for the doctor whose id is in lblID, so btnSave_Click must
    /// set lblID first.
    /// </summary>
    public void addUserData()
    {
        try
        {
            SqlParameter[] param = new SqlParameter[8];
            // An empty result means this doctor has no Doctor login yet, which selects Insert.
            string UserID = Util.SelectString("Select UserID from tbl_UserMaster where EmpID=" + Util.convertToInt(lblID.Text) + " and UserRoll='Doctor'");
            
            String query_type = "Insert";

            if (UserID != "")
            {
                query_type = "Update";
            }

            param[0] = new SqlParameter("@QueryType", query_type);
            param[1] = new SqlParameter("@UserID", UserID);
            param[2] = new SqlParameter("@UserName", txtUserName.Text);
            param[3] = new SqlParameter("@UserPass", txtPassword.Text);
            param[4] = new SqlParameter("@UserRoll", "Doctor");
            param[5] = new SqlParameter("@EmpID", lblID.Text);
            param[6] = new SqlParameter("@UserAddedBy", lblUserID.Text);
            param[7] = new SqlParameter("@IPAddress", Util.getIpAddress());
            
            Util.ProcedureCallForSelect("Proc_tbl_UserMaster", param);

           

        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            // Rethrown after setting the label so btnSave_Click also reports the failure; by then
            // the doctor row has already been saved.
            throw;
        }
    }

    /// <summary>
    /// Empties the first label and puts the message in the second; callers pass (lblMsg, lblError)
    /// for errors and (lblError, lblMsg) for success.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }

    /// <summary>
    /// Proposes a user name and password, then looks for another doctor in the cached table with
    /// the same user name; if one exists it switches to the '@' variant.
    /// </summary>
    public void checkUserName(string DoctorName,string MobNum)
    {
        DataTable dt = (DataTable)ViewState["dtDoctorMaster"];
        createUserNamePassword("Original", DoctorName,MobNum);
     
       int flag = 0;
       // Doubling single quotes keeps a name such as O'Neil from breaking the DataTable filter
       // expression.
       string whereclause = "UserName='" + txtUserName.Text.Replace("'", "''") + "'";
       string whereclause1 = "DoctorID<>'" + Util.convertToInt(lblID.Text) + "'";
       foreach (DataRow dr in dt.Select(whereclause + " and " + whereclause1 + ""))
       {
            flag = 1;
       }
            
        if (flag == 1)
        {
            createUserNamePassword("New", DoctorName,MobNum);
        }
    }

    public void createUserNamePassword(string str, string DoctorName,string MobNum)
    {
        if (DoctorName.Contains("Dr. "))
        {
            DoctorName = DoctorName.Replace("Dr. ", "");
        }
        
        string ID = "";
        string UserNamePassword1 = Util.FirstNameOnly(DoctorName);
        if (UserNamePassword1.Length >= 5)
        {
            UserNamePassword1 = UserNamePassword1.Substring(0, 5);
        }

        if (MobNum.Length < 10)
        {
            ID = "@" + lblID.Text;
        }
        else
        {
            // Takes characters 6 to 9, which are the last four digits only when the number is
            // exactly 10 characters long.
            ID = MobNum.Substring(6,4);
        }

        if (str == "Original")
        {
            txtUserName.Text = UserNamePassword1 + ID;
            txtPassword.Text = Guid.NewGuid().ToString("N").Substring(0, 8);
        }
        else
        {
            txtUserName.Text = UserNamePassword1 + '@' + ID;
            txtPassword.Text = Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] param = new SqlParameter[11];
            String query_type = "Insert";

            // The caption decides the operation: it becomes "Update" after a successful save or a
            // grid selection.
            if (btnSave.Text == "Update")
            {
                query_type = "Update";
            }
            if (btnSave.Text == "Save")
            {
                // Credentials are generated only for a new doctor, so editing a doctor keeps the
                // user name loaded from the grid.
                checkUserName(txtDoctorName.Text,txtMobNum.Text);
            }
            param[0] = new SqlParameter("@QueryType", query_type);
            param[1] = new SqlParameter("@DoctorID", lblID.Text);
            param[2] = new SqlParameter("@DocName", txtDoctorName.Text);
            param[3] = new SqlParameter("@DocAddress", txtDocAddress.Text);
            param[4] = new SqlParameter("@DocMobileNo", txtMobNum.Text);
            param[5] = new SqlParameter("@DocImage", lblImagePath.Text);
            param[6] = new SqlParameter("@Speciality", ddlspeciality.SelectedValue);
            param[7] = new SqlParameter("@UserID", lblUserID.Text);
            param[8] = new SqlParameter("@IPAddress", Util.getIpAddress());
            param[9] = new SqlParameter("@UserName", txtUserName.Text );
            param[10] = new SqlParameter("@UserPassword", txtPassword.Text );

            // The procedure returns the doctor id in the first cell; if no row comes back, Rows[0]
            // throws and the catch shows the message.
            DataTable dt = Util.ProcedureCallForSelect("Proc_tbl_DoctorMaster", param);
            lblID.Text = dt.Rows[0][0].ToString();

            if (lblID.Text != "")
            {
                btnSave.Text = "Update";
                // Runs after lblID holds the saved id, so the login row is linked to the right
                // doctor.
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
        // A fresh GET clears every field and rebinds the page through the first-load path.
        Response.Redirect("DoctorMaster.aspx");
    }

    // gridview selectedIndexChanged event is used to get the selected row gridview data to controls
    protected void GridDoctorMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        // get the gridview selected row index
        int index = GridDoctorMaster.SelectedRow.RowIndex;
        // Cell 1 is read as the DoctorID and then used to find that doctor's full row in the
        // cached table.
        string id = GridDoctorMaster.Rows[index].Cells[1].Text;

        DataTable dt = (DataTable)ViewState["dtDoctorMaster"];
        foreach (DataRow dr in dt.Select("DoctorID=" + id + ""))
        {
            string filepath = "~/DocImages/";
            lblID.Text = dr["DoctorID"].ToString();
            txtDoctorName.Text = dr["DocName"].ToString();
            txtDocAddress.Text = dr["DocAddress"].ToString();
            txtMobNum.Text = dr["DocMobileNo"].ToString();
            lblImagePath.Text = dr["DocImage"].ToString();
            string imgPath = Util.RemoveWhitespace(lblImagePath.Text.Trim());
            DocImage.ImageUrl = filepath + imgPath;
            int specialityID = Util.convertToInt(dr["Speciality"].ToString());
            if (dr["Speciality"].ToString() != "")
            {
               
                ddlspeciality.ClearSelection();
                // FindByValue returns null when the value is not in the list, so the stored
                // speciality must be one of the bound items.
                ddlspeciality.Items.FindByValue(specialityID.ToString()).Selected=true;

            }
            txtUserName.Text = dr["UserName"].ToString();
            txtPassword.Text = ""; // an empty password keeps the stored one on update

             

            btnSave.Text = "Update";
        }
    }

    protected void btnImageUpload_Click(object sender, EventArgs e)
    {
        string extension = Path.GetExtension(ImageUpload.FileName);
        // The extension comparison is case-sensitive, so ".JPG" goes to the error branch.
        if (extension == ".jpeg" || extension == ".jpg" || extension == ".bmp" || extension == ".bmp")
        {
            string Location = Server.MapPath("./DocImages");
            if (ImageUpload.HasFile)
            {
                if (!Directory.Exists(Location))
                {
                    Directory.CreateDirectory(Location);
                }

                if (Directory.Exists(Location))
                {
                    // The file is named after the doctor name with whitespace removed, so two
                    // doctors whose names match without spaces share one image file.
                    string imgPath = Util.RemoveWhitespace(txtDoctorName.Text.Trim());
                    string baseDir = Path.GetFullPath(Location).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                    string filePath = Path.GetFullPath(Path.Combine(Location, imgPath + extension));
                    string fileDir = Path.GetDirectoryName(filePath);
                    // Rejects names whose resolved path falls outside DocImages, such as names
                    // containing ".." or separators.
                    if (fileDir == null || !string.Equals(fileDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), baseDir, StringComparison.OrdinalIgnoreCase))
                    {
                        lblMsg.Text = "";
                        lblError.Text = "Invalid doctor name for image file.";
                        return;
                    }
                    ImageUpload.PostedFile.SaveAs(filePath);
                    // Only the file name is kept; btnSave_Click sends it as @DocImage and the grid
                    // handler prefixes "~/DocImages/" when showing it.
                    lblImagePath.Text = imgPath + extension;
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
