/*
 * Lets a doctor review and edit one follow-up of a patient visit, chosen by the FollowUpID query
 * string. On the first request, an ended session goes to the login page, while a missing
 * FollowUpID or a role other than "Doctor" goes to the dashboard. Otherwise getData reads the
 * matching VW_FollowUP row into the form. Saving sends the edited fields as an "Update" to
 * Proc_tbl_FollowUp. FollowUp inserts a new follow-up for the same visit, dated from the
 * next-follow-up box, through Proc_tbl_FollowUpInsert. The Save button stays visible only when the
 * follow-up date is today, and Print passes the current ID on to FollowUpPrint.aspx.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;

public partial class VisitEntry : System.Web.UI.Page
{
    /// <summary>
    /// Helper instance used for database calls, date formatting and the client IP lookup.
    /// </summary>
    UtilFunction.UtilFunctions util = new UtilFunction.UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // Same rule as other pages: the session counts as ended when it has at most one
                // key or no UserName.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    //Session has ended"
                    Response.Redirect("LoginPage.aspx");
                }
                else if (HttpContext.Current.Session["UserName"] != null)
                {
                    if (HttpContext.Current.Session["UserName"] != null)
                    {
                        if (HttpContext.Current.Request.QueryString["FollowUpID"] != null)
                        {
                            if (Session["RoleName"].ToString() == "Doctor")
                            {
                                lblUserID.Text = Session["UserID"].ToString();
                                // The query-string ID is kept in a label, and getData parses it
                                // from there.
                                lblFollowUpID.Text=Request.QueryString["FollowUpID"].ToString();
                                getData(sender, e);
                            }
                            else
                            {
                                Response.Redirect("Dashboard.aspx");
                            }
                        }
                        else
                        {
                            Response.Redirect("Dashboard.aspx");
                        }
                    }
                }
            }
            catch (Exception xe)
            {
                ClearLabel(lblMsg, lblError, xe.Message);
            }
        }
    }
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }
    /// <summary>
    /// Blanks the first label and writes msgShow into the second. Success and failure calls swap
    /// which label is which.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
        SqlParameter[] param = new SqlParameter[14];
        // This handler always updates, because the page only edits an existing follow-up.
        String Query_Type = "Update";
        param[0] = new SqlParameter("@QueryType", Query_Type);
        param[1] = new SqlParameter("@FollowUpID", lblFollowUpID.Text);
        param[2] = new SqlParameter("@VisitID", lblVisitID.Text);
        param[3] = new SqlParameter("@FollowUpDate", txtVisitDate.Text);
        // Dates are sent as the text of the boxes, in the form getData wrote them, not as parsed
        // DateTime values.
        param[4] = new SqlParameter("@NextFollowUp", txtNextFollowUp.Text);
        param[5] = new SqlParameter("@History", txtHistory.Text);
        param[6] = new SqlParameter("@PhyExamination", txtPhyExam.Text);
        param[7] = new SqlParameter("@Discussion", txtNotes.Text);
        param[8] = new SqlParameter("@Treatment", txtTreatment.Text);
        param[9] = new SqlParameter("@Advice", txtAdvice.Text);
        param[10] = new SqlParameter("@UserID", lblUserID.Text);
        param[11] = new SqlParameter("@IPAddress", util.getIpAddress());
       

        DataTable visitDT = util.ProcedureCallForSelect("Proc_tbl_FollowUp", param);
        // The first cell of the result replaces the follow-up ID, and an empty value counts as
        // failure. A result with no rows throws, and the catch below reports it.
        lblFollowUpID.Text = visitDT.Rows[0][0].ToString();
            if (lblFollowUpID.Text != "")
           {
                ClearLabel(lblError, lblMsg,  " added successfully");
            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  adding .");
            }

        }
        catch (Exception xe)
        {
            ClearLabel(lblMsg, lblError, xe.Message);
        }
    }
    //Followup insert for next followup date
    public void FollowUp()
    {
        try
        {
            // Creates the next follow-up row for the same visit, dated at txtNextFollowUp. The
            // returned table is not read, and errors go to the error label.
            SqlParameter[] param = new SqlParameter[5];
            String Query_Type = "Insert";
            param[0] = new SqlParameter("@QueryType", Query_Type);
            param[1] = new SqlParameter("@VisitID", lblVisitID.Text);
            param[2] = new SqlParameter("@FollowUpDate", txtNextFollowUp.Text);
            param[3] = new SqlParameter("@UserID", lblUserID.Text);
            param[4] = new SqlParameter("@IPAddress", util.getIpAddress());

            DataTable pidstatusDT = util.ProcedureCallForSelect("Proc_tbl_FollowUpInsert", param);
        }
        catch (Exception xe)
        {
            ClearLabel(lblMsg, lblError, xe.Message);
        }
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        // The redirect has no FollowUpID, so the next first-load check sends the user to the
        // dashboard.
        Response.Redirect("VisitEntry.aspx");
    }
    public void getData(object sender,EventArgs e)
    {
        try
        {
            int followUpID;
            // A non-numeric ID stops here before any query runs. Only the parsed integer goes into
            // the SQL text, so "42" gives "... where FollowUpID=42".
            if (!int.TryParse(lblFollowUpID.Text, out followUpID))
            {
                ClearLabel(lblMsg, lblError, "Invalid FollowUpID.");
                return;
            }
            string selectQuery = "Select * from VW_FollowUP where FollowUpID=" + followUpID;
            DataTable valueDT = util.Select(selectQuery);
            // Each row overwrites the same controls, so the last row wins. With no rows, the form
            // stays empty.
            foreach (DataRow d in valueDT.Rows)
            {
                lblPatientID.Text = d["PatientID"].ToString();
                txtPatientName.Text = d["PatientName"].ToString();
                txtOwnerName.Text = d["OwnerName"].ToString();
                lblOwnerID.Text = d["OwnerID"].ToString();
                lblVisitID.Text = d["VisitID"].ToString();
                txtVisitDate.Text = util.getDateYYMMDD(d["VisitDate"].ToString());
                txtFollowUpDate.Text = util.getDateYYMMDD(d["FollowUpDate"].ToString());
                lblFollowUpID.Text = d["FollowUpID"].ToString();
                // A blank next-follow-up date defaults to today's date.
                if(d["NextFollowUp"].ToString()=="")
                {
                    txtNextFollowUp.Text = util.getCurrentDateYYMMDD();
                }
                else
                {
                    txtNextFollowUp.Text = util.getDateYYMMDD(d["NextFollowUp"].ToString());
                }
                txtHistory.Text = d["History"].ToString();
                txtPhyExam.Text = d["PhyExamination"].ToString();
                txtNotes.Text = d["Discussion"].ToString();
                txtTreatment.Text = d["Treatment"].ToString();
                txtAdvice.Text = d["Advice"].ToString();
                // Both sides use the same date format. Any follow-up not dated today, for example
                // yesterday's, hides Save and leaves the record read-only.
                if (txtFollowUpDate.Text != util.getCurrentDateYYMMDD())
                {
                    btnSave.Visible = false;
                }
            }
        }
        catch (Exception xe)
        {
            ClearLabel(lblMsg, lblError, xe.Message);
        }
    }
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // Uses the label's current value, which getData or a save may have replaced.
        Response.Redirect("FollowUpPrint.aspx?FollowUpID=" + lblFollowUpID.Text);
    }
}
