/*
 * Signs an owner in. A first load discards any existing session. A submit sends the user name and
 * the encrypted password to ProcValidateOwner, stores the returned owner fields in session and
 * redirects to the owner home page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using EncryptionManager;

    public partial class Login : System.Web.UI.Page
{
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only a fresh GET ends the session, so opening the login page logs the visitor out, while
        // postbacks of the form keep the session.
        if(!IsPostBack)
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
                 new SqlParameter("@UserPassword",SqlDbType.VarChar) {Value=SvEncryptionManager.Encrypt(txtPassword.Text) } 
                   
            };
            // The procedure gets the password only in encrypted form. Any returned row counts as a
            // match, and only the first row is read.
            DataTable dt = Util.ProcedureCallForSelect("ProcValidateOwner", sqlparms);
            if (dt != null && dt.Rows.Count > 0)
            {
                Session["UserName"] = dt.Rows[0]["UserName"].ToString();
                Session["OwnerName"] = dt.Rows[0]["OwnerName"].ToString();
                Session["OwnerID"] = dt.Rows[0]["OwnerID"].ToString();
                // Passing false lets the response continue instead of ending it, so no
                // ThreadAbortException reaches the catch block below.
                Response.Redirect("Owner/HomePage.aspx", false);
                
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
        // Redirecting to the page itself makes a fresh GET, which empties the fields and clears
        // the session in Page_Load.
        Response.Redirect("Login.aspx");
    }
}
