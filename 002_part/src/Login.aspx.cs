/*
 * Signs an owner in. The first GET empties the session. The submit handler sends the typed user
 * name and the encrypted password to the ProcValidateOwner procedure. If a row comes back, it
 * copies that row's UserName, OwnerName and OwnerID into the session and redirects to the owner
 * home page; otherwise it shows a message. Reset reloads this page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Security.Cryptography;

public partial class Login : System.Web.UI.Page
{
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Runs only on the first request, so opening the sign-in page drops any earlier login
            // while the buttons' postbacks keep their state.
            Session.Clear();
            Session.Abandon();
            Session.RemoveAll();
        }
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] sqlValidate = new SqlParameter[]
            {
                new SqlParameter("@UserName", SqlDbType.VarChar) { Value = txtUserName.Text },
                 new SqlParameter("@UserPassword", SqlDbType.VarChar) { Value = EncryptionManager.SvEncryptionManager.Encrypt(txtPassword.Text) }
            };
            DataTable dtValidate = Util.ProcedureCallForSelect("ProcValidateOwner", sqlValidate);
            if (dtValidate != null && dtValidate.Rows.Count > 0)
            {
                Session["UserName"] = dtValidate.Rows[0]["UserName"].ToString();
                Session["OwnerName"] = dtValidate.Rows[0]["OwnerName"].ToString();
                Session["OwnerID"] = dtValidate.Rows[0]["OwnerID"].ToString();
                // Passing false lets the request finish instead of aborting the thread, so the
                // catch below never receives that abort.
                Response.Redirect("Owner/HomePage.aspx",false);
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
        Response.Redirect("Login.aspx");
    }
}
