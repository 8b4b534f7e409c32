/*
 * Signs in staff users by role. A first visit empties and abandons the session. Submit sends the
 * user name and the encrypted password to ProcValidate_User and copies the first row's UserName,
 * UserID and UserRoll into session. The role then picks the target page: "Admin" goes to
 * Home.aspx, and "Doctor" also stores specialty details and goes to Dashboard.aspx.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using EncryptionManager;
using UtilFunction;
public partial class LoginPage : System.Web.UI.Page
{
    UtilFunctions Util = new UtilFunctions();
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
            SqlParameter[] parameters =
                      {
                        new SqlParameter("@UserName",SqlDbType.VarChar)
                        {Value =txtUserName.Text},
                        new SqlParameter("@UserPass",SqlDbType.VarChar)
                        {Value =SvEncryptionManager.Encrypt(txtPassword.Text)},
                      };

            DataTable sqldt = Util.ProcedureCallForSelect("ProcValidate_User", parameters);
            if (sqldt != null && sqldt.Rows.Count > 0)
            {
                Session["UserName"] = sqldt.Rows[0]["UserName"].ToString();
                Session["UserID"] = sqldt.Rows[0]["UserID"].ToString();
                // The role is read from the UserRoll column but stored under the session key
                // RoleName, which the checks below compare.
                Session["RoleName"] = sqldt.Rows[0]["UserRoll"].ToString();
                

                // The comparisons are exact and case-sensitive. Both checks run because a redirect
                // with false does not stop execution, and a role can match at most one of them.
                if (Session["RoleName"].ToString() == "Admin")
                {                    
                    Response.Redirect("Home.aspx", false);
                }
                if (Session["RoleName"].ToString() == "Doctor")
                {
                    Session["Speciality"] = sqldt.Rows[0]["Speciality"].ToString();
                    // For doctors this overwrites UserID with EmpID, so later pages see the
                    // employee id under the same key.
                    Session["UserID"] = sqldt.Rows[0]["EmpID"].ToString();
                    Session["SpecialityName"] = sqldt.Rows[0]["SpecialityName"].ToString();
                    Response.Redirect("Dashboard.aspx", false);
                }
            }
            else
            {          
                lblError.Text = "Check User Name and Password";                
            }
        }
        catch (Exception ex)
        {
            Response.Write(ex.Message);
        }
    }

    protected void btnReset_Click(object sender, EventArgs e)
    {
        // The fresh GET this produces clears the session again and shows empty inputs.
        Response.Redirect("LoginPage.aspx");
    }
}
