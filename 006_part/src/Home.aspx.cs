/*
 * Admin dashboard that lists visits and follow-ups and lets staff filter them, approve or cancel
 * entries, and navigate from them. On the first load it binds today's visits and open follow-ups,
 * along with the patient and doctor repeaters. The calendar, patient-name and doctor-name events
 * rebind the same two repeaters with a different WHERE condition, passed through getData and
 * getFollowUpData. Item buttons and the action drop-down read IDs from CommandArgument or from
 * hidden labels in their RepeaterItem. They then either redirect to the profile, visit or print
 * page or run an update statement.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Linq;
using System.Data.SqlClient;

public partial class Home : System.Web.UI.Page
{
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // Because && binds tighter than ||, this reads as (keys <= 1) || (no UserName &&
                // role is Doctor).
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null && Session["RoleName"].ToString() == "Doctor")
                {
                    Response.Redirect("LoginPage.aspx");
                }
                // Only the Admin role loads the dashboard here; any other role is redirected to
                // Dashboard.aspx.
                if (HttpContext.Current.Session["UserName"] != null && Session["RoleName"].ToString() == "Admin")
                {
                    lblUserID.Text = Session["UserID"].ToString();
                    BindGrid();
                    DataTable dtPatient = Util.Select("Select * from tbl_PatientMaster");
                    repeatList.DataSource = dtPatient;
                    repeatList.DataBind();
                    DataTable dt = Util.ForStoredProcedure("ProcGetDoctorMaster");
                    // The doctor table is kept in ViewState under dtDoctorMaster, alongside the
                    // repeater binding.
                    this.ViewState["dtDoctorMaster"] = dt;
                    DoctorRepeater.DataSource = dt;
                   
                    DoctorRepeater.DataBind();
                    lblAppointmentMsg.Text = "Today's Appointment";
                    lblFollowUpMsg.Text = "Today's Followup";
                }
                else {
                    Response.Redirect("Dashboard.aspx");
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
        try
        {
            // The condition is placed after WHERE by getData, which also appends the
            // cancelled-visit filter. The visit table is stored in ViewState under "dt".
            DataTable dt = getData("VisitDate='" + DateTime.Now + "'");
            this.ViewState["dt"] = dt;
            RepeaterPatientVisit.DataSource = dt;
            RepeaterPatientVisit.DataBind();

            // Follow-ups whose status is Approved are excluded, so only open ones are listed.
            DataTable dtj = getFollowUpData(" FollowUpDate='" + DateTime.Now + "' and FollowUpStatus<>'Approved'");
            RepeaterFollowUP.DataSource = dtj;
            RepeaterFollowUP.DataBind();
        }
        catch (Exception e)
        {
            ClearLabel(lblMsg, lblError, e.Message);
        }
    }
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }

    public void ClearLabel(Label clear, Label msg, String msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }
    public DataTable getFollowUpData(String condition)
    {
        // The condition is inserted verbatim after WHERE. CONVERT style 126 cut to char(10) gives
        // yyyy-mm-dd text copies of both dates beside the original columns.
        string Query = "select *,CONVERT(char(10), VisitDate, 126) as VisitDates,CONVERT(char(10), FollowUpDate, 126) as FollowUpDates from VW_FollowUP where " + condition;

        DataTable dt = Util.Select(Query);
        return dt;
    }
    public DataTable getData(String condition)
    {
        // The SELECT alias VisitDate is text, but a WHERE clause cannot see SELECT aliases. A
        // VisitDate condition therefore compares against the view's own column.
        string Query = "Select VisitID,PatientName,OwnerName,Complaints,CONVERT(char(10), VisitDate, 126) as VisitDate,DepartmentName,Department,VisitStatus,DocName,PatientID,VisitTime,TableName from VW_VisitPatientDetails";

        // Every caller's condition is ANDed with VisitStatus<>'Canceled', so cancelled visits
        // never show in this repeater.
        DataTable dt = Util.Select(Query + " where " + condition + " and VisitStatus<>'Canceled'");
        return dt;
    }
    protected void Calender_SelectionChanged(object sender, EventArgs e)
    {
        // SelectedDate.ToString() uses the server culture's format. The same string goes into both
        // queries and both heading labels.
        string Date=Calender1.SelectedDate.ToString();
        DataTable dt = getData("VisitDate='" + Date + "'");
        this.ViewState["dt"] = dt;
        RepeaterPatientVisit.DataSource = dt;
        RepeaterPatientVisit.DataBind();
        lblAppointmentMsg.Text = Date + "'sAppointment";

        DataTable dtj = getFollowUpData(" FollowUpDate='" + Date + "' and FollowUpStatus<>'Approved'");
        RepeaterFollowUP.DataSource = dtj;
        RepeaterFollowUP.DataBind();
        lblFollowUpMsg.Text = Date + "'s Follow Up";

    }

    protected void txtPatientName_TextChanged(object sender, EventArgs e)
    {
        string PatientName = txtPatientName.Text;
        // Input of the form "Name - Owner" is split on '-'. For example, "Rex - Sam" matches
        // PatientName='Rex' and OwnerName='Sam', while input without a dash matches the patient
        // name only. Single quotes are doubled so that they stay inside the SQL literal.
        string[] namesEntered = PatientName.Split('-');
        string entPatName = namesEntered[0].Trim().Replace("'", "''");
        string entOwnerName = namesEntered.Length > 1 ? namesEntered[1].Trim().Replace("'", "''") : "";

        DataTable dt = getData("PatientName='" + entPatName + "'" + (namesEntered.Length > 1 ? " and OwnerName='" + entOwnerName + "'" : ""));
        RepeaterPatientVisit.DataSource = dt;
        RepeaterPatientVisit.DataBind();
        lblAppointmentMsg.Text = txtPatientName.Text + "'sAppointment";

        DataTable dtj = getFollowUpData("PatientName='" + entPatName + "'" + (namesEntered.Length > 1 ? " and OwnerName='" + entOwnerName + "'" : "") + " and FollowUpStatus<>'Approved'");
        RepeaterFollowUP.DataSource = dtj;
        RepeaterFollowUP.DataBind();
        lblFollowUpMsg.Text = txtPatientName.Text + "'s Follow Up";

    }
    protected void txtDoctor_TextChanged(object sender, EventArgs e)
    {
        // The doctor name has its single quotes doubled before being placed in the DocName
        // literal. The same filter feeds both repeaters.
        DataTable dt = getData("DocName='" + txtDoctor.Text.Replace("'", "''") + "'");
        RepeaterPatientVisit.DataSource = dt;
        RepeaterPatientVisit.DataBind();
        lblAppointmentMsg.Text = txtDoctor.Text + "'sAppointment";

        DataTable dtj = getFollowUpData("DocName='" + txtDoctor.Text.Replace("'", "''") + "' and FollowUpStatus<>'Approved'");
        RepeaterFollowUP.DataSource = dtj;
        RepeaterFollowUP.DataBind();
        lblFollowUpMsg.Text = txtDoctor.Text + "'s Follow Up";
    }

    protected void btnBookAppointment_Click(object sender, EventArgs e)
    {
        Button Approve = sender as Button;
        RepeaterItem Item = (sender as Button).NamingContainer as RepeaterItem;
        // CommandArgument carries the follow-up ID. A return value above zero from Util.Insert is
        // taken as a row updated; the follow-up repeater is not rebound here.
        string cmdName = Approve.CommandArgument;
        int i = Util.Insert("Update tbl_FollowUp set FollowUpStatus='Approved' where FollowUpID=" + cmdName);
        if (i > 0)
        {
            lblMsg.Text = "Followup approved";
        }
    }

    protected void View_Click(object sender, EventArgs e)
    {
        Button Prof = sender as Button;
        string cmdName = Prof.CommandArgument;
        // CommandArgument holds the PatientID used in the query string of the profile page.
        Response.Redirect("PatientProfileView.aspx?PatientID=" + cmdName);
    }
    protected void View_SelectedIndexChanged(object sender, EventArgs e)
    {

        Button Prof = sender as Button;
        RepeaterItem Item = (sender as Button).NamingContainer as RepeaterItem;
        string cmdName = Prof.CommandArgument;
        string Print = "Print";
        string VisitID = (Item.FindControl("lblVisitID") as Label).Text;
        // The visit ID and the name of the table to check come from hidden labels in the same
        // repeater row.
        string TableName = (Item.FindControl("lblTableName") as Label).Text;

        // The print page opens only if that table already has a row for this VisitID. Otherwise an
        // error label reports that the patient has not been attended.
        string attend = Util.SelectString("Select VisitID from " + TableName + " where VisitID=" + VisitID);
        if (attend != "")
        {
            Print = Print + ".aspx?VisitID=" + VisitID;
            Response.Redirect(Print);
        }
        else {
            lblError.Text = "Patient not attended yet";
        }

    }
    protected void Visit_Click(object sender, EventArgs e)
    {
        Button Prof = sender as Button;
        string cmdName = Prof.CommandArgument;
        Response.Redirect("PatientVIsit.aspx?VisitID=" + cmdName);
    }

    protected void ddlButtons_SelectedIndexChanged(object sender, EventArgs e)
    {

        DropDownList ddl = sender as DropDownList;
        RepeaterItem Item = (sender as DropDownList).NamingContainer as RepeaterItem;
        string VisitID = (Item.FindControl("lblVisitID") as Label).Text;
        // The drop-down values 1 to 4 map to profile, visit, print and cancel. Each
        // Response.Redirect ends the response, so the later checks run only for other values.
        string ddlvalue = ddl.SelectedItem.Value;
        string Department = (Item.FindControl("lblDepartment") as Label).Text;

        string PatientID = (Item.FindControl("lblPatientID") as Label).Text;
        if (ddlvalue == "1")
        {
            
            Response.Redirect("PatientProfileView.aspx?PatientID=" + PatientID );
        }
        if (ddlvalue == "2")
        {
            Response.Redirect("PatientVIsit.aspx?VisitID=" + VisitID);
        }
        if (ddlvalue == "3")
        {
            string Print = "Print.aspx?VisitID=" + VisitID;
            Response.Redirect(Print);
        }
        if (ddlvalue == "4")
        {
            // Cancelling only changes the status. This handler does not rebind the repeater;
            // getData's Canceled filter hides the visit on the next bind.
            Util.Insert("Update tbl_VisitMaster set VisitStatus='Canceled' where VisitID=" + VisitID);
        }
    }



}
