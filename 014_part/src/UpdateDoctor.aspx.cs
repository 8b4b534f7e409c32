/*
 * When an admin first opens the page, gives each doctor from ProcGetDoctorMaster a generated user
 * name and a random password. For each row it sets lblID and builds a name and password into the
 * text boxes. It switches to an alternate name if another doctor already has the first one, then
 * writes both to tbl_DoctorMaster with the password encrypted. The text boxes and lblID carry
 * values between the methods, so each step reads what the one before left there.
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
using UtilFunction;

public partial class UpdateDoctor : System.Web.UI.Page
{
    UtilFunctions Util = new UtilFunctions();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Convert.ToString(Session["RoleName"]) != "Admin")
            {
                Response.Redirect("LoginPage.aspx");
            }
            DataTable dtDoctorMaster = Util.ForStoredProcedure("ProcGetDoctorMaster");
            ViewState["dtDoctorMaster"] = dtDoctorMaster;

            foreach (DataRow dr in dtDoctorMaster.Rows)
            {
                String DoctorName = dr["DocName"].ToString();
                String MobNum = dr["DocMobileNo"].ToString();
                // lblID must hold this doctor's id before checkUserName runs, because it feeds the
                // exclusion filter and the short-number fallback.
                lblID.Text = dr["DoctorID"].ToString();
                checkUserName(DoctorName, MobNum);
                Util.SelectString("Update tbl_DoctorMaster set UserName='" + txtUserName.Text.Replace("'", "''") + "' , UserPassword='" + EncryptionManager.SvEncryptionManager.Encrypt(txtPassword.Text) + "' where DoctorID=" + lblID.Text + "");
            }
        }
    }

    public void addUserData()
    {
        try
        {
            SqlParameter[] param = new SqlParameter[8];
            String operations = "Insert";
            param[0] = new SqlParameter("@QueryType", operations);
            param[1] = new SqlParameter("@UserID", lblID.Text);
            param[2] = new SqlParameter("@UserName", txtUserName.Text);
            param[3] = new SqlParameter("@UserPass", txtPassword.Text);
            param[4] = new SqlParameter("@UserRoll", "Doctor");
            param[5] = new SqlParameter("@EmpID", lblID.Text);
            param[6] = new SqlParameter("@UserAddedBy", "1");
            param[7] = new SqlParameter("@IPAddress", Util.getIpAddress());
            Util.ProcedureCallForSelect("Proc_tbl_UserMaster", param);
        }
        catch (Exception) { }
    }

    public void checkUserName(String DoctorName, String MobNum)
    {
        DataTable dtDoctorMaster = (DataTable)ViewState["dtDoctorMaster"];
        createUserNamePassword("Original", DoctorName, MobNum);
        int check = 0;
        // Quotes are doubled so the name stays one literal in the filter. A match means another
        // doctor's stored UserName equals the generated name, which triggers one regeneration in
        // the "@" form.
        String UserName = "UserName='" + txtUserName.Text.Replace("'", "''") + "'";
        String DoctorID = "DoctorID<>'" + Util.convertToInt(lblID.Text) + "'";
        foreach (DataRow dr1 in dtDoctorMaster.Select(UserName + " and " + DoctorID))
        {
            check = 1;
        }


        if (check == 1)
        {
            createUserNamePassword("New", DoctorName, MobNum);
        }
    }
    public void createUserNamePassword(String str, String DoctorName, String MobNum)
    {

        // After "Dr. " is removed, up to five characters of the first name are kept. A number of
        // ten or more characters supplies its sixth to tenth characters, and a shorter one is
        // replaced by "@" plus the id. For example, "Abcdefg" with "9876543210" gives
        // "Abcde43210", or "Abcde@43210" in the "New" form.
        DoctorName = DoctorName.Replace("Dr. ", "");
        String num = "";
        String Name = Util.FirstNameOnly(DoctorName);
        if (Name.Length >= 5)
        {
            Name = Name.Substring(0, 5);
        }
        if (MobNum.Length < 10)
        {
            num = "@" + lblID.Text;
        }
        else
        {
            num = MobNum.Substring(5, 5);
        }
        if (str == "Original")
        {
            txtUserName.Text = Name + num;
            // The password is the first eight hex digits of a new GUID, so each call produces a
            // fresh one.
            txtPassword.Text = Guid.NewGuid().ToString("N").Substring(0, 8);
        }
        else
        {
            txtUserName.Text = Name + "@" + num;
            txtPassword.Text = Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }
}
