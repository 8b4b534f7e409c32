/*
 * Signs an owner in. A first visit empties and abandons the session. Submit sends the user name
 * and the encrypted password to ProcValidateOwner and reads the first returned row. It stores that
 * row's UserName, OwnerName and OwnerID in session, then redirects to the owner home page.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using EncryptionManager;
using UtilFunction;

public partial class Login : System.Web.UI.Page
{
    UtilFunctions Util = new UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Because this runs only on non-postback requests, opening the page signs out whoever
            // was signed in, while Submit's postback keeps a session it can fill.
            Session.Clear();
            Session.Abandon();
            Session.RemoveAll();
        }
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {      
        try
        {            
            // The procedure receives the password only in the form SvEncryptionManager.Encrypt
            // produces, never the typed text.
            SqlParameter[] parameters =
                      {
                        new SqlParameter("@UserName",SqlDbType.VarChar)
                        {Value =txtUserName.Text},
                        new SqlParameter("@UserPassword",SqlDbType.VarChar)
                        {Value = SvEncryptionManager.Encrypt(txtPassword.Text)}                        
                      };

            DataTable sqldt = Util.ProcedureCallForSelect("ProcValidateOwner", parameters);
            // A null table and an empty table both mean no match; if several rows come back, only
            // the first is used.
            if (sqldt != null && sqldt.Rows.Count > 0)
            {                
                Session["UserName"] = sqldt.Rows[0]["UserName"].ToString();
                Session["OwnerName"] = sqldt.Rows[0]["OwnerName"].ToString();
                Session["OwnerID"] = sqldt.Rows[0]["OwnerID"].ToString(); 
                // Passing false lets the request finish instead of aborting the thread, so the
                // catch below does not receive a ThreadAbortException.
                Response.Redirect("Owner/HomePage.aspx", false);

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
        // The redirect turns into a fresh GET, which runs the session clearing in Page_Load again
        // and returns empty inputs.
        Response.Redirect("Login.aspx");
    }
}
