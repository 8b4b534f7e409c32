/*
 * A page class whose first load requires a logged-in session: sessions with fewer than two keys or
 * no UserName are sent to LoginPage.aspx, and the rest see their UserID and trigger BindGrid.
 * Exceptions from that step are shown in lblError through ClearLabel. The reset button redirects,
 * and later clicks go through the other handlers.
 */
using System;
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

public class PageTemplate : System.Web.UI.Page
{
    protected Label lblError;
    protected Label lblID;
    protected Label lblPatientID;
    protected Label lblUserID;
    protected Label lblMsg;
    protected Button btnSave;
    protected Button btnReset;
    protected Button btnShow;
    protected UpdatePanel PagePanel;

    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();

    protected void Page_Load(object sender, EventArgs e)
    {
       
                if (!IsPostBack)
                {
                    try
                    {

                        // Fewer than two session keys, or no UserName, counts as not logged in.
                        if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                            Response.Redirect("LoginPage.aspx");

                        if ((HttpContext.Current.Session["UserName"] != null))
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

    public void BindGrid()
    {

    }

    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }

    /// <summary>
    /// Empties the first label and writes msgShow into the second, so only one of the pair shows
    /// text.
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

    protected void btnShow_Click(object sender, EventArgs e)
    {

    }

   
}
