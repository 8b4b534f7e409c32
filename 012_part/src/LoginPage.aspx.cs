/*
 * Signs staff in against ProcValidate_User and routes them by role: admins go to Home.aspx, and
 * doctors go to Dashboard.aspx with their speciality kept in session. A first load discards the
 * session, and a failed match shows a message in the error label.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using EncryptionManager;

    public partial class LoginPage : System.Web.UI.Page
{
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Session.Clear();
            Session.Abandon();
            Session.RemoveAll();
        }
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] sqlparms =
 {
                new SqlParameter("@UserName",SqlDbType.VarChar) {Value=txtUserName.Text},
                 new SqlParameter("@UserPass",SqlDbType.VarChar) {Value=SvEncryptionManager.Encrypt(txtPassword.Text) } 
                   
            };
            // The typed password is sent only in encrypted form. Any returned row is a match, and
            // only the first row is read.
            DataTable dt = Util.ProcedureCallForSelect("ProcValidate_User", sqlparms);
            if (dt != null && dt.Rows.Count > 0)
            {
                Session["UserName"] = dt.Rows[0]["UserName"].ToString();
                Session["UserID"] = dt.Rows[0]["UserID"].ToString();
                // The role text comes from the UserRoll column, and the comparisons below are
                // exact and case-sensitive. Any value other than Admin or Doctor leaves the
                // session filled and no redirect happens.
                Session["RoleName"] = dt.Rows[0]["UserRoll"].ToString();
                if (Session["RoleName"].ToString() == "Admin")
                {
                    
                    Response.Redirect("Home.aspx",false);
                }
                if (Session["RoleName"].ToString() == "Doctor")
                {
                    Session["Speciality"] = dt.Rows[0]["Speciality"].ToString();
                    // For doctors, UserID is overwritten with EmpID, and the print pages compare
                    // this value against a visit's DoctorID list.
                    Session["UserID"] = dt.Rows[0]["EmpID"].ToString();
                    Session["SpecialityName"] = dt.Rows[0]["SpecialityName"].ToString();
                    Response.Redirect("Dashboard.aspx",false);
                }
            }
            else
            {
                lblError.Text = "Check User Name and Password";
            }

        }
        catch(Exception ex)
        {
            Response.Write(ex.Message);
        }
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        Response.Redirect("LoginPage.aspx");
    }
}
