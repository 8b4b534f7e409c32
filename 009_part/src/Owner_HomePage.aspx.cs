/*
 * Shows the logged-in owner's patients in a grid. On first load it checks the session, copies the
 * owner id into lblUserID, and BindGrid sends that label's text as @OwnerID to the
 * ProcGetOwnerPatient procedure and binds the returned table to GridPatientMaster. Errors from
 * either step go through ClearLabel, which blanks one label and writes the message into the other.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;

using System.Web.UI.WebControls;
using System.Data.SqlClient;
using UtilFunction;

    public partial class Owner_HomePage : System.Web.UI.Page
{
    #region "Variable"
    UtilFunctions Util = new UtilFunctions();
    #endregion

    /// <summary>
    /// This event is call on page load
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first request runs the session check and the binding; postbacks skip both.
        if (!IsPostBack)
        {
            try
            {
                // Sends the user to the login page when the session holds one key or fewer, or has
                // no UserName.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("~/Login.aspx");

                }

                if (HttpContext.Current.Session["UserName"] != null)
                {
                    // BindGrid reads the owner id back from this label, so it must be set before
                    // the call.
                    lblUserID.Text = Session["OwnerID"].ToString();
                    BindGrid();
                }
            }
            catch (Exception ex)
            {
                // lblMsg is cleared and the exception text is shown in lblError.
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }
    }
    #region Bind Grid
    /// <summary>
    /// This Function is Call For Bind NewPatientMasterGrid
    /// </summary> 
    public void BindGrid()
    {

        try
        {
            SqlParameter[] parms;
            DataTable dtNewPatientMaster;
            parms = new SqlParameter[] {	
 
																new SqlParameter("@OwnerID",SqlDbType.VarChar)};
            // The owner id that Page_Load copied into lblUserID.
            parms[0].Value = lblUserID.Text;
            dtNewPatientMaster = Util.ProcedureCallForSelect("ProcGetOwnerPatient", parms);
            GridPatientMaster.DataSource = dtNewPatientMaster;

            GridPatientMaster.DataBind();
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }
    #endregion
    /// <summary>
    /// Clears the error and message labels.
    /// </summary>
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }

    /// <summary>
    /// Clears the label.
    /// </summary>
    /// <param name="clear">The clear.</param>
    /// <param name="msg">The MSG.</param>
    /// <param name="msgShow">The message show.</param>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        // The first label is blanked and the second receives the text, so the argument order
        // decides which label shows the message.
        msg.Text = msgShow;
    }
    protected void GridPatientMaster_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
}
