/*
 * For an admin, creates a login name and random password for every doctor in the doctor master,
 * stores them in tbl_DoctorMaster with the password encrypted, and lists each name and plain
 * password on the page. The name joins up to five characters of the first name with five
 * characters of the mobile number, or '@' and the doctor ID. checkUserName compares it with other
 * doctors' rows in the table kept in ViewState and, on a clash, rebuilds it once with an extra
 * '@'. lblID carries the current doctor's ID between these methods.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Serialization;
using System.Drawing.Imaging;


public class UpdateDoctor : System.Web.UI.Page
{
    protected TextBox txtUserName;
    protected Label lblID;
    protected TextBox txtPassword;
    protected Label lblLogins;

    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();

    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            // Convert.ToString turns a missing role into an empty string, so any session without
            // the Admin role is redirected before the loop runs.
            if (Convert.ToString(Session["RoleName"]) != "Admin")
            {
                Response.Redirect("LoginPage.aspx");
            }
            // The table goes into ViewState before the loop because checkUserName reads it from
            // there.
            DataTable dt = Util.ForStoredProcedure("ProcGetDoctorMaster");
            ViewState["dtDoctorMaster"] = dt;

            foreach (DataRow dr in dt.Rows)
            {
                string DoctorName = dr["DocName"].ToString();
                string MobNum = dr["DocMobileNo"].ToString();
                // lblID must be set before checkUserName, since both the clash filter and the
                // '@ID' suffix read it.
                lblID.Text = dr["DoctorID"].ToString();
                checkUserName(DoctorName, MobNum);

                // Single quotes are doubled so a name or encrypted text containing one stays
                // inside the SQL string literal.
                Util.SelectString("Update tbl_DoctorMaster set UserName='" + txtUserName.Text.Replace("'", "''") + "' , UserPassword='" +
                EncryptionManager.SvEncryptionManager.Encrypt(txtPassword.Text).Replace("'", "''") + "' where DoctorID=" + lblID.Text + "");
                // Encoding is applied before the <br /> is added, so only the separator stays raw
                // markup.
                lblLogins.Text += HttpUtility.HtmlEncode(txtUserName.Text + " / " + txtPassword.Text) + "<br />";
            }

        }

    }

    public void addUserData()
    {

        try
        {
            SqlParameter[] sqlParam = new SqlParameter[8];

            string querytype = "Insert";

            sqlParam[0] = new SqlParameter("@QueryType", querytype);
            sqlParam[1] = new SqlParameter("@UserID", lblID.Text);
            sqlParam[2] = new SqlParameter("@UserName", txtUserName.Text);
            sqlParam[3] = new SqlParameter("@UserPass", txtPassword.Text);
            sqlParam[4] = new SqlParameter("@UserRoll", "Doctor");
            sqlParam[5] = new SqlParameter("@EmpID", lblID.Text);
            sqlParam[6] = new SqlParameter("@UserAddedBy", "1");
            sqlParam[7] = new SqlParameter("@IPAddress", Util.getIpAddress());
            DataTable dtProduct = Util.ProcedureCallForSelect("Proc_tbl_UserMaster", sqlParam);

        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Builds an 'Original' name, then searches the cached table for a different DoctorID already
    /// using it; any match triggers one 'New' rebuild, and the rebuilt name is not checked again.
    /// </summary>
    public void checkUserName(string DoctorName, string MobNum)
    {
        DataTable dtDoctorMaster = (DataTable)ViewState["dtDoctorMaster"];
        createUserNamePassword("Original", DoctorName, MobNum);

        int flag = 0;

        string UserName = "UserName='" + txtUserName.Text.Replace("'", "''") + "'";
        string DoctorID = "DoctorID<>'" + Util.convertToInt(lblID.Text) + "'";

        foreach (DataRow dr in dtDoctorMaster.Select(UserName + " and " + DoctorID))
        {
            flag = 1;

        }

        if (flag == 1)
        {
            createUserNamePassword("New", DoctorName, MobNum);
        }
    }

    public void createUserNamePassword(string str, string DoctorName, string MobNum)
    {
        // Replace removes every occurrence of the exact text "Dr. ", not only a leading one.
        DoctorName = DoctorName.Replace("Dr. ", "");

        string lastCharacters = "";
        string FirstName = Util.FirstNameOnly(DoctorName);
        if (FirstName.Length >= 5)
        {
            FirstName = FirstName.Substring(0, 5);
        }

        if (MobNum.Length < 10)
        {
            lastCharacters = "@" + lblID.Text;
        }
        else
        {
            // Takes the five characters starting at index 5, which for a 10-digit number are its
            // last five.
            lastCharacters = MobNum.Substring(5, 5);
        }
        if (str == "Original")
        {
            txtUserName.Text = FirstName + lastCharacters;
            // The password is the first 8 hex characters of a new GUID in "N" form, so each call
            // gives a new password.
            txtPassword.Text = Guid.NewGuid().ToString("N").Substring(0, 8);
        }
        else
        {
            txtUserName.Text = FirstName + "@" + lastCharacters;
            txtPassword.Text = Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }
}
