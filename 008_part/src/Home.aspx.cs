/*
 * Shows a logged-in user's visit and follow-up lists, plus patient and doctor lists, and lets the
 * user filter the visit and follow-up lists by calendar date, patient or doctor. On the first GET,
 * Page_Load checks the session, then fills every repeater. Each filter handler builds a WHERE
 * fragment and passes it to getData for visits and getFollowUpData for follow-ups, then rebinds
 * both repeaters and their heading labels. Row buttons either mark a follow-up Approved or open
 * the patient profile page.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using UtilFunction;
using System.Web.UI;


public partial class Home : System.Web.UI.Page
{
    UtilFunctions Util = new UtilFunctions();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // Fewer than two session keys, or no UserName, sends the user to the login page
                // before any data is loaded.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }
                if (HttpContext.Current.Session["UserName"] != null)
                {
                    lblUserID.Text = Session["UserID"].ToString();
                   
                    BindGrid();
                    // Every row of the patient master table is bound unfiltered.
                    DataTable dt = Util.Select("Select * from tbl_PatientMaster");

                    repeatList.DataSource = dt;
                    repeatList.DataBind();
                    DataTable dtDoctor = Util.ForStoredProcedure("ProcGetDoctorMaster");
                    // The doctor table is also kept in ViewState so it survives postbacks without
                    // a new stored procedure call.
                    ViewState["dtDoctorMaster"] = dtDoctor;
                    DoctorRepeater.DataSource = dtDoctor;
                    DoctorRepeater.DataBind();
                    lblAppointmentMsg.Text = "Today's Appointment";
                    lblFollowUpMsg.Text = "Today's Followup";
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
            // DateTime.Now is turned into text with the server culture's default format, time of
            // day included, and quoted into the filter.
            DataTable dt = getData("VisitDate='" + System.DateTime.Now + "'");
            ViewState["dt"] = dt;
            RepeaterPatientVisit.DataSource = dt;
            RepeaterPatientVisit.DataBind();

            // Follow-ups that are already Approved are excluded, so approving one drops it from
            // this list on the next bind.
            DataTable dtFollowUp = getFollowUpData(" FollowUpDate='" + System.DateTime.Now + "' and FollowUpStatus<>'Approved'");
            RepeaterFollowUP.DataSource = dtFollowUp;
            RepeaterFollowUP.DataBind();
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);

        }
    }
    public void clearLabels()
    {

        lblError.Text = "";
        lblMsg.Text = "";
    }
    /// <summary>
    /// Clears the first label and puts the message in the second. Callers swap the arguments so
    /// that success text goes to lblMsg and errors go to lblError.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }

    /// <summary>
    /// The condition is appended after WHERE as given, so it must be a complete SQL predicate.
    /// Style 126 cut to char(10) keeps only the yyyy-mm-dd part of each date.
    /// </summary>
    public DataTable getFollowUpData(string condition)
    {
        string query = "select *,CONVERT(char(10), VisitDate, 126) as VisitDates,CONVERT(char(10), FollowUpDate, 126) as FollowUpDates from VW_FollowUP where " + condition;
        DataTable dt = Util.Select(query);
        return dt;
    }

    /// <summary>
    /// Same contract as getFollowUpData: the caller supplies the whole predicate. VisitDate is
    /// returned as yyyy-mm-dd text in place of the datetime.
    /// </summary>
    public DataTable getData(string condition)
    {
        string query = "Select VisitID,PatientName,OwnerName,Complaints,CONVERT(char(10), VisitDate, 126) as VisitDate,DepartmentName,Department,VisitStatus,DocName,PatientID from VW_PatientVisit";
        DataTable dt = Util.Select(query + " where " + condition);
        return dt;
    }

    protected void Calender_SelectionChanged(object sender, EventArgs e)
    {
        string date = Calender1.SelectedDate.ToString();
        // SelectedDate is quoted in the same culture-formatted way as DateTime.Now in BindGrid.
        DataTable dt=getData("VisitDate='"+Calender1.SelectedDate+"'");
        ViewState["dt"] = dt;
        RepeaterPatientVisit.DataSource = dt;
        RepeaterPatientVisit.DataBind();
        lblAppointmentMsg.Text = date + "'sAppointment";
        DataTable dtFollowUp = getFollowUpData(" FollowUpDate='" + Calender1.SelectedDate + "' and FollowUpStatus<>'Approved'");
        RepeaterFollowUP.DataSource = dtFollowUp;
        RepeaterFollowUP.DataBind();
        lblFollowUpMsg.Text = date + "'s Follow Up";
    }
    protected void txtPatientName_TextChanged(object sender, EventArgs e)
    {

        string name = txtPatientName.Text;
        // An entry such as "Rex - Smith" splits into patient "Rex" and owner "Smith". Any text
        // after a second dash is ignored. Without a dash, only the patient name is filtered.
        string[] fullname = name.Split('-');
        // Doubling single quotes keeps a name like O'Neil inside its SQL string literal.
        string patientName = fullname[0].Trim().Replace("'", "''");
        string ownerName = fullname.Length > 1 ? fullname[1].Trim().Replace("'", "''") : "";
        DataTable dt;
        // The OwnerName clause is added only when a dash was present, even if the owner part is
        // empty.
        dt = getData("PatientName='" + patientName + "'" + (fullname.Length > 1 ? " and OwnerName='" + ownerName + "'" : ""));
        RepeaterPatientVisit.DataSource = dt;
        RepeaterPatientVisit.DataBind();
        lblAppointmentMsg.Text = txtPatientName.Text + "'sAppointment";

        DataTable dtFollowUp = getFollowUpData("PatientName='" + patientName + "'" + (fullname.Length > 1 ? " and OwnerName='" + ownerName + "'" : "") + " and FollowUpStatus<>'Approved'");
        RepeaterFollowUP.DataSource = dtFollowUp;
        RepeaterFollowUP.DataBind();
        lblFollowUpMsg.Text = txtPatientName.Text + "'s Follow Up";


    }
    protected void txtDoctor_TextChanged(object sender, EventArgs e)
    {
        // Quotes are doubled, as for patient names, before the text goes into both queries.
        string doctorName = txtDoctor.Text.Replace("'", "''");
        DataTable dt;
        dt = getData("DocName='" + doctorName + "'");
        RepeaterPatientVisit.DataSource = dt;
        RepeaterPatientVisit.DataBind();
        lblAppointmentMsg.Text = txtDoctor.Text + "'sAppointment";
        DataTable dtFollowUp = getFollowUpData("DocName='" + doctorName + "' and FollowUpStatus<>'Approved'");
        RepeaterFollowUP.DataSource = dtFollowUp;
        RepeaterFollowUP.DataBind();
        lblFollowUpMsg.Text = txtDoctor.Text + "'s Follow Up";

    }
    protected void btnBookAppointment_Click(object sender, EventArgs e)
    {
        Button btn = sender as Button;
        RepeaterItem item = (sender as Button).NamingContainer as RepeaterItem;
        string followId = btn.CommandArgument;
        long followUpId;
        // Input that does not parse as an invariant-culture integer makes the handler return
        // silently, so only a numeric ID ever reaches the UPDATE text.
        if (!long.TryParse(followId, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out followUpId))
            return;
        int upd = Util.Insert("Update tbl_FollowUp set FollowUpStatus='Approved' where FollowUpID=" + followUpId.ToString(System.Globalization.CultureInfo.InvariantCulture) + "");
        // A positive count of affected rows is the only case that shows a message. Zero rows gives
        // no feedback.
        if (upd > 0)
            lblMsg.Text = "Followup approved";

    }

    protected void View_Click(object sender, EventArgs e)
    {
        Button btn = sender as Button;
        string VisitID = btn.CommandArgument;
        // The button's CommandArgument is sent as the PatientID query value of the profile page.
        Response.Redirect("PatientProfileView.aspx?PatientID=" + VisitID + "");
    }
}
