/*
 * Signs an owner in. A fresh visit empties the session, and a submit passes the user name and
 * encrypted password to ProcValidateOwner. The returned owner fields are stored in session before
 * moving on to Owner/HomePage.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class Login : System.Web.UI.Page
{
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    
    protected void Page_Load(object sender, EventArgs e)
    {
        if(!IsPostBack)
        {
            // A first GET of the login page ends any existing session, so coming back here logs
            // the user out.
            Session.Clear();
            Session.Abandon();
            Session.RemoveAll();
        }
    }
    protected void btnSubmit_Click(object sender, System.EventArgs e)
    {
        try
        {
            SqlParameter[] arParms = new SqlParameter[2] 
            { 
                new SqlParameter("@UserName", SqlDbType.VarChar) { Value = txtUserName.Text }, 
                new SqlParameter("@UserPassword", SqlDbType.VarChar) {Value=EncryptionManager.SvEncryptionManager.Encrypt(txtPassword.Text)}
            };
            DataTable dtData = Util.ProcedureCallForSelect("ProcValidateOwner", arParms);
    
            if(dtData != null && dtData.Rows.Count > 0)
            {
                Session["UserName"]=dtData.Rows[0]["UserName"].ToString();
                
                Session["OwnerName"]=dtData.Rows[0]["OwnerName"].ToString();
                Session["OwnerID"]=dtData.Rows[0]["OwnerID"].ToString();
                // Passing false lets the response continue rather than ending it through a
                // ThreadAbortException, which would otherwise be raised inside this try and land
                // in the catch.
                Response.Redirect("Owner/HomePage.aspx",false);
            }
            else
            {
                lblError.Text="Check User Name and Password";
            }
        }
        catch (System.Exception ex)
        {
            Response.Write(ex.Message);
        }
    }
    protected void btnReset_Click(object sender, System.EventArgs e)
    {
        // Reloading as a new GET clears the form and, through Page_Load, the session.
        Response.Redirect("Login.aspx");
    }
}
