/*
 * Registers a patient's visit and reopens today's visit for that patient. The first load caches
 * the speciality and doctor masters, an empty doctor table and today's visits in ViewState. Owner
 * text of the form "id#name" is split into an ID that loads the owner's patients. Choosing a
 * patient lists the departments that match its species type. If the patient already has a visit
 * today, its departments, doctors, complaint and attended details are ticked and filled, and the
 * page switches to Update. Ticking departments rebuilds the doctor list from the cached doctors.
 * btnSave sends the ticked doctors and departments as comma lists.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class VisitEntry : System.Web.UI.Page
{
    /// <summary>
    /// All queries and procedure calls go through this helper.
    /// </summary>
    UtilFunction.UtilFunctions util = new UtilFunction.UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {

            try
            {
                // Same check as the login guard: more than one session key and a UserName are
                // required.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }
                if (HttpContext.Current.Session["UserName"] != null)
                {
                    lblUserID.Text = Session["UserID"].ToString();

                    BindGrid();
                    // The default date is today's UTC date in yyyy-MM-dd form, which btnSave_Click
                    // reads back with DateTime.Parse.
                    txtVisitDate.Text = DateTime.UtcNow.ToString("yyyy-MM-dd");
                }
            }
            catch (Exception ex)
            {
                ClearLabel(lblMsg, lblError, ex.Message);
            }

        }
    }
    #region method
    /// <summary>
    /// Builds a comma list of the ticked values; e.g. values 2 and 5 ticked give ",2,5", which is
    /// then passed to util.RemoveComma. When str is "Department", the ticked texts are also
    /// gathered into lblDepartment.
    /// </summary>
    public string getPageList(CheckBoxList chk, string str)
    {
        string List = "";
        if (str == "Department")
        {
            lblDepartment.Text = "";
        }

        foreach (ListItem li in chk.Items)
        {
            if (li.Selected)
            {
                List = List + "," + li.Value;

                if (str == "Department")
                {
                    lblDepartment.Text = lblDepartment.Text + "," + li.Text;
                }
            }
        }

        // lblDepartment is cleared above and appended to here, so each call lists the names once.
        if (str == "Department")
        {
            lblDepartment.Text = util.RemoveComma(lblDepartment.Text);
        }
        List = util.RemoveComma(List);
        return List;

    }
    public void BindGrid()
    {

        DataTable dtSpecialityMaster = util.ForStoredProcedure("ProcGetSpecialityMaster");
        ViewState["dtSpecialityMaster"] = dtSpecialityMaster;

        DataTable dtDoctorMaster = util.ForStoredProcedure("ProcGetDoctorMaster");
        ViewState["dtDoctorMaster"] = dtDoctorMaster;

        // Clone copies the doctor columns but no rows; ChkDepartment_SelectedIndexChanged adds
        // doctors to this table.
        DataTable dt = dtDoctorMaster.Clone();
        ViewState["dtTemp"] = dt;

        // Today's visits, by local date, so a patient's existing visit can be found without
        // another query.
        DataTable dtVisit = util.Select("Select * from tbl_VisitMaster where VisitDate='" + DateTime.Now.ToString("yyyy-MM-dd") + "'");
        ViewState["dtVisit"] = dtVisit;
      
            
    }
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }
    #endregion

    #region Events
    protected void btnSave_Click(object sender, EventArgs e)
    {

        try
        {
           
            // lblOwnerID is filled only by splitString, so an owner must have been entered;
            // "Select" is the patient placeholder. An empty patient list throws here, and the
            // catch shows the message.
            if (lblOwnerID.Text == "" || ddlPatientName.SelectedItem.Text == "Select")
            {
                ClearLabel(lblMsg, lblError, "Please select owner or patient .");
                return;
            }

            System.Data.SqlClient.SqlParameter[] par = new System.Data.SqlClient.SqlParameter[12];


            string query = "Insert";
            if (btnSave.Text == "Update")
            {
                query = "Update";
            }

            par[0] = new System.Data.SqlClient.SqlParameter("@QueryType", query);
            par[1] = new System.Data.SqlClient.SqlParameter("@VisitID", lblID.Text);
            par[2] = new System.Data.SqlClient.SqlParameter("@PatientID", ddlPatientName.SelectedItem.Value);
            par[3] = new System.Data.SqlClient.SqlParameter("@VisitDate", DateTime.Parse(txtVisitDate.Text));
            par[4] = new System.Data.SqlClient.SqlParameter("@Complaints", txtComplaint.Text);
            // The department list must be built before par[11] reads lblDepartment, because
            // getPageList refreshes that label.
            par[5] = new System.Data.SqlClient.SqlParameter("@DoctorID",getPageList(ddlDoctor,"Doctor"));
            par[6] = new System.Data.SqlClient.SqlParameter("@UserID", lblUserID.Text);
            par[7] = new System.Data.SqlClient.SqlParameter("@Department",getPageList(ChkDepartment,"Department"));
            par[8] = new System.Data.SqlClient.SqlParameter("@IPAddress", util.getIpAddress());
            par[9] = new System.Data.SqlClient.SqlParameter("@AddedBy", "Admin");
            par[10] = new System.Data.SqlClient.SqlParameter("@VisitStatus", "");
            par[11] = new System.Data.SqlClient.SqlParameter("@DepartmentName", lblDepartment.Text);
            DataTable dtData = util.ProcedureCallForSelect("Proc_tbl_VisitMaster", par);
           
            // The first result cell is taken as the visit ID; an empty ID shows the error message
            // instead.
            lblID.Text = dtData.Rows[0][0].ToString();
            if (lblID.Text != "")
            {
                btnSave.Text = "Update";
                ClearLabel(lblError, lblMsg, " added successfully");
            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  adding .");
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        // A fresh load resets the form, the save mode and the cached tables.
        Response.Redirect("VisitEntry.aspx");
    }
    #endregion


    /// <summary>
    /// With "12#Owner", the label gets "12" and the text box "Owner"; without '#', the whole text
    /// goes to the label and the box is unchanged; parts after the second are ignored.
    /// </summary>
    public void splitString(string str, TextBox txt, Label id)
    {
        id.Text = "";

        // Splits the "id#name" text: the first part goes to the label, the second back to the text box.
        string[] text;
        string txtData = txt.Text;
        text = txtData.Split('#');
        int partIndex;
        if (text.Length != 0)
        {
            partIndex = 0;
            foreach (string val in text)
            {
                if (partIndex == 0)
                {
                    id.Text = val.ToString();
                }
                else if (partIndex == 1)
                {
                    txt.Text = val.ToString();
                }
                partIndex++;
            }
        }
    }
    protected void txtOwnerName_TextChanged(object sender, EventArgs e)
    {
        splitString(txtOwnerName.Text,txtOwnerName,lblOwnerID);

        long ownerID;
        // If parsing fails, ownerID stays 0 and the query asks for OwnerID=0.
        long.TryParse(lblOwnerID.Text, out ownerID);
        DataTable dtPatient = util.Select("SELECT *  from VW_PatientDetails where OwnerID=" + ownerID);
        // Cached so ddlPatientName_SelectedIndexChanged can read the patient's SpeciesType.
        ViewState["dtPatient"] = dtPatient;

        ddlPatientName.DataSource = dtPatient;
        ddlPatientName.DataTextField = "PatientName";
        ddlPatientName.DataValueField = "PatientID";
        ddlPatientName.DataBind();

    }
    protected void ddlPatientName_SelectedIndexChanged(object sender, EventArgs e)
    {
        DataTable dtPatient = (DataTable)ViewState["dtPatient"];
        string speciesType = util.SelectFromDataTable("SpeciesType", dtPatient, "PatientID=" + ddlPatientName.SelectedItem.Value + "");

        // filter Department by speciesType

        DataTable dtSpecialityMaster = (DataTable)ViewState["dtSpecialityMaster"];
        DataTable dtDepartment = dtSpecialityMaster.Clone();
        foreach (DataRow dr in dtSpecialityMaster.Rows)
        {
            // The match is a case-sensitive substring test, e.g. type "Canine" keeps "Canine
            // Surgery"; an empty species type keeps every department.
            if (dr["SpecialityName"].ToString().Contains(speciesType))
            {
                dtDepartment.ImportRow(dr);
                dtDepartment.AcceptChanges();
            }
        }
       
        ChkDepartment.Items.Clear();
        ChkDepartment.DataSource = dtDepartment;
        ChkDepartment.DataTextField = "SpecialityName";
        ChkDepartment.DataValueField = "SpecialityID";
        ChkDepartment.DataBind();

        //getPatientDetails
        DataTable dtOld=(DataTable)ViewState["dtVisit"];
        string id;
            // The existing visit is looked up in the cached table, with DateTime.Today added in
            // its default string form.
            id = util.SelectFromDataTable("VisitID", dtOld, "PatientID=" + ddlPatientName.SelectedItem.Value + " and VisitDate='" + DateTime.Today + "'");
        lblID.Text = id;
        // An ID found for today switches btnSave_Click to update that visit.
        btnSave.Text = id != "" ? "Update" : "Save";
        if (id != "")
        {
            long patientID;
            // If parsing fails the value stays 0, and the query then uses 0.
            long.TryParse(ddlPatientName.SelectedItem.Value, out patientID);
            long visitID;
            long.TryParse(id, out visitID);
            DataTable dt = util.Select("Select * from VW_PatientVisit where VisitID=" + visitID + " and PatientID=" + patientID);
            for (int i = 0; i < dt.Rows.Count; i++)
            {

                string str1 = dt.Rows[i]["Department"].ToString();
                // Departments are stored either as a comma list or as one value; a value missing
                // from the filtered list is skipped.
                if (str1.Contains(','))
                {
                    string[] strarray = str1.Split(',');
                    foreach (string st in strarray)
                    {
                        ListItem department = ChkDepartment.Items.FindByValue(st);
                        if (department != null) department.Selected = true;
                    }
                }
                else
                {
                    ListItem department = ChkDepartment.Items.FindByValue(str1);
                    if (department != null) department.Selected = true;
                }
                ChkDepartment_SelectedIndexChanged(sender, e); // the ticked departments' doctors, to tick the visit's own

                string str2 = dt.Rows[i]["DoctorID"].ToString();
                // Doctor IDs follow the same comma-list rule and are ticked only after the doctor
                // list has been rebuilt above.
                if (str2.Contains(','))
                {
                    string[] strarray = str2.Split(',');
                    foreach (string st in strarray)
                    {
                        ListItem doctor = ddlDoctor.Items.FindByValue(st);
                        if (doctor != null) doctor.Selected = true;
                    }
                }
                else
                {
                    ListItem doctor = ddlDoctor.Items.FindByValue(str2);
                    if (doctor != null) doctor.Selected = true;
                }


                txtComplaint.Text = dt.Rows[i]["Complaints"].ToString();

                string status = dt.Rows[i]["VisitStatus"].ToString();
                // Only attended visits show the details panel and fill the clinical fields.
                if (status == "Attended")
                {
                    VisitDetails.Visible = true;
                    DataRow dr = dt.Rows[i];
                    txtDiag.Text = dr["Diagnosis"].ToString();
                    txtNotes.Text = dr["Notes"].ToString();
                    txtTreatment.Text = dr["Treatment"].ToString();
                    txtPhyExam.Text = dr["Phy_Examination"].ToString();
                    txtAdvice.Text = dr["Advice"].ToString();
                    txtFollowUpDate.Text = dr["FollowUpDate"].ToString();

                    // These look up the whole stored field, so a comma list matches no item and
                    // the ticks made above stay.
                    ListItem attendedDoctor = ddlDoctor.Items.FindByValue(dr["DoctorID"].ToString());
                    if (attendedDoctor != null) attendedDoctor.Selected = true;
                    ListItem attendedDepartment = ChkDepartment.Items.FindByValue(dr["Department"].ToString());
                    if (attendedDepartment != null) attendedDepartment.Selected = true;
                }
            }
        }
    }

    /// <summary>
    /// Gives the ticked department values as a quoted list, e.g. '2','5'; an empty string means
    /// none are ticked.
    /// </summary>
    public string GetDepartmentList()
    {
        //Get the selected departments as a quoted, comma separated list
        string Dept = "";
        foreach (ListItem li in ChkDepartment.Items)
        {
            if (li.Selected)
            {
                if (Dept == "")
                {
                    Dept = "'" + Convert.ToString(li.Value) + "'";
                }
                else
                {
                    Dept = Dept + ",'" + Convert.ToString(li.Value) + "'";
                }
            }
        }
        return Dept;
    }
    protected void ChkDepartment_SelectedIndexChanged(object sender, EventArgs e)
    {
        // dtTemp is never emptied here, so doctors imported on earlier calls stay in the list
        // along with the newly ticked departments' doctors.
        DataTable dt = (DataTable)ViewState["dtDoctorMaster"];
        DataTable dt_Temp = (DataTable)ViewState["dtTemp"];
        foreach (ListItem li in ChkDepartment.Items)
        {
            if (li.Selected)
            {
                // The department value is compared unquoted, e.g. "Speciality = 4".
                DataRow[] dr1 = dt.Select("Speciality = " + li.Value + ""); ;
                foreach (DataRow dr in dr1)
                {
                    dt_Temp.ImportRow(dr);
                    dt_Temp.AcceptChanges();

                }
            }

        }
        DataTable dtNew = dt_Temp.Clone();
        {
            // The result, keyed on DoctorID, replaces dtTemp in ViewState and becomes the base for
            // the next call.
            dtNew = util.SelectDistinct("dtNew", dt_Temp, "DoctorID");
            ViewState["dtTemp"] = dtNew;
            // Rebinding drops any earlier doctor ticks, so the visit reload ticks doctors only
            // after this handler has run.
            ddlDoctor.Items.Clear();
            ddlDoctor.DataSource = dtNew;
            ddlDoctor.DataTextField = "DocName";
            ddlDoctor.DataValueField = "DoctorID";
            ddlDoctor.DataBind();
        }

    }
    /// <summary>
    /// Returns 1 when dtTemp has a row with this DoctorID and 0 otherwise; the ID is compared
    /// unquoted.
    /// </summary>
    public int checkExists(string DoctorID)
    {

        int exists = 0;
        DataTable dt = (DataTable)ViewState["dtTemp"];
        DataRow[] drr = dt.Select("DoctorID=" + DoctorID + "");
        foreach (DataRow dr1 in drr)
        {
            exists = 1;
        }
        return exists;
    }
}
