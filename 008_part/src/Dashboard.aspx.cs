/*
 * Builds a doctor's dashboard: on first load it sends anyone without a doctor session to the login
 * page, then fills repeaters with today's patient visits for the doctor's departments, all
 * patients, the doctor list and approved follow-ups for today. Visit rows come through getData,
 * which adds the caller's condition to a fixed column list from VW_PatientVisit. The calendar,
 * patient-name and doctor-name handlers rebind the visit and follow-up repeaters with other
 * filters. Row buttons and radio lists redirect to visit entry, profile or department pages.
 * lblUserID carries the doctor's ID from the load to the later handlers.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using UtilFunction;

public partial class Dashboard : System.Web.UI.Page
{
    /// <summary>
    /// Helper that runs every query and stored procedure on this page; the page creates a new
    /// instance for each request.
    /// </summary>
    UtilFunctions Util = new UtilFunctions();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Everything below runs only on the first request; postbacks rely on controls restored
        // from view state and on the event handlers.
        if (!IsPostBack)
        {
            try
            {
                // A session with at most one key, no user name, or a role other than Doctor is
                // sent to the login page.
                if ((Session.Keys.Count <= 1) || (Context.Session["UserName"] == null || Session["RoleName"].ToString()!="Doctor"))
                {
                    Response.Redirect("LoginPage.aspx");
                }
                if (Context.Session["UserName"] != null && Session["RoleName"].ToString() == "Doctor")
                {
                    // BindGrid and the later handlers read the doctor ID back from this label, so
                    // it has to be set before BindGrid runs.
                    lblUserID.Text = Session["UserID"].ToString();
                    BindGrid();

                    DataTable dt1 = Util.Select("Select * from tbl_PatientMaster");
                    repeatList.DataSource = dt1;
                    repeatList.DataBind();

                    DataTable dtDoctorMaster = Util.ForStoredProcedure("ProcGetDoctorMaster");
                    this.ViewState["dtDoctorMaster"] = dtDoctorMaster;
                    DoctorRepeater.DataSource = dtDoctorMaster;
                    DoctorRepeater.DataBind();

                    // Style 126 with char(10) turns each date into yyyy-mm-dd text for the
                    // VisitDates and FollowUpDates columns, and the rows are limited to approved
                    // follow-ups for this doctor.
                    DataTable f = Util.Select("select *,CONVERT(char(10), VisitDate, 126) as VisitDates,CONVERT(char(10), FollowUpDate, 126) as FollowUpDates from VW_FollowUP where FollowUpStatus='Approved' and DoctorID=" + lblUserID.Text + " and FollowUpDate='" + System.DateTime.Now.ToString() + "' ");
                    RepeaterFollowUP.DataSource = f;
                    RepeaterFollowUP.DataBind();
                }
            }
            catch (Exception ex)
            {
                // ClearLabel blanks lblMsg and shows the exception text in lblError.
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }
    }

    /// <summary>
    /// The query already ends in where, so condition must be a non-empty SQL predicate; VisitDate
    /// comes back as yyyy-mm-dd text.
    /// </summary>
    public DataTable getData(String condition)
    {
       String queryString = "Select VisitID,PatientName,OwnerName,Complaints,CONVERT(char(10), VisitDate, 126) as VisitDate,DepartmentName,Department,VisitStatus,PatientID from VW_PatientVisit where ";
        DataTable dt = Util.Select(queryString + condition);
        return dt;
    }
    public void BindGrid()
    {
        try
        {
            // Session["Speciality"] goes inside in (...) as it is, so it must already be a
            // comma-separated list, such as 3,7.
            DataTable dt = getData("VisitDate='" + System.DateTime.Now + "' and DoctorID =" + lblUserID.Text + " and Department in (" + Session["Speciality"].ToString() + ")");
            this.ViewState["dt"] = dt;
            RepeaterPatientVisit.DataSource = dt;
            RepeaterPatientVisit.DataBind();
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }
    
    protected void btnBookAppointment_Click(object sender, EventArgs e)
    {
        Button btn = sender as Button;
        RepeaterItem item = (btn.NamingContainer as RepeaterItem);
        string Id = btn.CommandArgument;
        string pageURL = "VisitEntry.aspx?FollowUpID=" + Id + "";
        Response.Redirect(pageURL);
    }
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }
    /// <summary>
    /// Blanks the first label and writes msgShow into the second; this page always passes lblMsg
    /// first, so messages land in lblError.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }
    /// <summary>
    /// For each data row, adds the row's department ID to that row's View radio list; header and
    /// footer items are skipped by the type check.
    /// </summary>
    protected void RepeaterPatientVisit_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {

        Label lblDepartmentName = (Label)e.Item.FindControl("lblDepartmentName");
        Label lblDepartment = (Label)e.Item.FindControl("lblDepartment");
        RadioButtonList rdoView = (RadioButtonList)e.Item.FindControl("View");

        if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
        {
            ListItem listItem = new ListItem();
            listItem.Value = lblDepartment.Text;
            // ListItem equality compares value and text, so a department value already in the list
            // is not added again.
            if (rdoView.Items.Contains(listItem) == true)
                return;

            rdoView.Items.Add(listItem);


        }
    }
    /// <summary>
    /// Redirects to the department's PageURL plus .aspx with the row's VisitID; for example, a
    /// PageURL of X and a VisitID of 12 give X.aspx?VisitID=12.
    /// </summary>
    protected void View_SelectedIndexChanged(object sender, EventArgs e)
    {
        RadioButtonList btn = sender as RadioButtonList;
        RepeaterItem item = (btn.NamingContainer as RepeaterItem);
        string Id = (item.FindControl("lblDepartment") as Label).Text;
        // long.Parse throws a FormatException if the label text is not numeric, and this handler
        // has no catch.
        long specialityID = long.Parse(Id);
        String pageURL = Util.SelectString("Select PageURL from tbl_SpecialityMaster where SpecialityID=" + specialityID + "");
        String VisitID = (item.FindControl("lblVisitID") as Label).Text;
        pageURL = pageURL + ".aspx?VisitID=" + VisitID;
        Response.Redirect(pageURL);
    }
   
    protected void AttendedVisit_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
    }
    /// <summary>
    /// The visit list stays filtered by doctor and departments, but the follow-up list is filtered
    /// by the selected date alone.
    /// </summary>
    protected void Calender_SelectionChanged(object sender, EventArgs e)
    {
        string Date;
        DateTime DateTimeInt = Calender1.SelectedDate;
        // The date is formatted with the server's current culture and includes a time part.
        Date = DateTimeInt.ToString();
        DataTable dt = getData("VisitDate='" + Date + "' and DoctorID =" + lblUserID.Text + " and Department in (" + Session["Speciality"].ToString() + ")");
        this.ViewState["dt"] = dt;
        RepeaterPatientVisit.DataSource = dt;
        RepeaterPatientVisit.DataBind();

        DataTable f = Util.Select("select *,CONVERT(char(10), VisitDate, 126) as VisitDates,CONVERT(char(10), FollowUpDate, 126) as FollowUpDates from VW_FollowUP where FollowUpDate='" + Date + "'");
        RepeaterFollowUP.DataSource = f;
        RepeaterFollowUP.DataBind();
    }
    /// <summary>
    /// The search text has the form name or name-owner; "Tom - Ann" gives PatientName Tom and
    /// OwnerName Ann, and any text after a second hyphen is ignored. Single quotes are doubled
    /// before the values go into the query text.
    /// </summary>
    protected void txtPatientName_TextChanged(object sender, EventArgs e)
    {
        var searchText = txtPatientName.Text;
        string[] values;
        string PatientName, OwnerName;
        values = searchText.Split('-');
        PatientName = values[0].Trim().Replace("'", "''");
        OwnerName = values.Length > 1 ? values[1].Trim().Replace("'", "''") : "";
        DataTable dt = getData("PatientName='" + PatientName + "'" + (values.Length > 1 ? " and OwnerName='" + OwnerName + "'" : ""));
        RepeaterPatientVisit.DataSource = dt;
        RepeaterPatientVisit.DataBind();

        // Follow-ups are matched on the patient name alone, even when an owner name was given.
        DataTable f = Util.Select("select *,CONVERT(char(10), VisitDate, 126) as VisitDates,CONVERT(char(10), FollowUpDate, 126) as FollowUpDates from VW_FollowUP where PatientName='" + PatientName + "'");
        RepeaterFollowUP.DataSource = f;
        RepeaterFollowUP.DataBind();

    }
    /// <summary>
    /// Both repeaters are filtered by the exact doctor name, with single quotes doubled.
    /// </summary>
    protected void txtDoctor_TextChanged(object sender, EventArgs e)
    {
        string doctorName = txtDoctor.Text.Replace("'", "''");
        DataTable dt = getData("DocName='" + doctorName + "'");
        RepeaterPatientVisit.DataSource = dt;
        RepeaterPatientVisit.DataBind();

        DataTable f = Util.Select("select *,CONVERT(char(10), VisitDate, 126) as VisitDates,CONVERT(char(10), FollowUpDate, 126) as FollowUpDates from VW_FollowUP where DocName='" + doctorName + "'");
        RepeaterFollowUP.DataSource = f;
        RepeaterFollowUP.DataBind();
    }
    /// <summary>
    /// The button's CommandArgument becomes the PatientID for the profile page.
    /// </summary>
    protected void btnProfile_Click(object sender, EventArgs e)
    {
        Button btn = sender as Button;
        string Id = btn.CommandArgument;

        Response.Redirect("PatientProfileView.aspx?PatientID=" + Id);

    }
}
