/*
 * Page class PageTemplate, with the usual login check and label helpers in place. BindGrid and the
 * save and show handlers have empty bodies, so a first load only fills lblUserID, and a save or
 * show click changes nothing.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class PageTemplate : System.Web.UI.Page
{
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            try
            {
                // Fewer than two session keys, or no UserName, sends the visitor to the login
                // page.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");

                }
                if (HttpContext.Current.Session["UserName"] != null)
                {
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

    #region
    public void BindGrid()
    {
    }
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }

    /// <summary>
    /// Empties the first label and shows the message in the second; callers pick error or success
    /// display by the argument order.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;

    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        Response.Redirect("");
    }

    #endregion

    protected void btnShow_Click(object sender, EventArgs e)
    {
    }
    
}
