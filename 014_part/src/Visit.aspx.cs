/*
 * Records a patient's visit for the day: doctors and departments come from check-box lists, and
 * the chosen ids are saved as comma-joined strings. Patient and owner boxes accept "id#name" text,
 * which is split into an id label and a display name. Choosing a patient looks for an existing
 * visit today in the ViewState copy; when one exists, the form is filled from the visit view and
 * Save becomes an update. The department label is filled as a side effect while ids are collected,
 * and the save reads it afterwards.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using UtilFunction;
using System.Data;
using System.Data.SqlClient;


public partial class VisitEntry : System.Web.UI.Page
{
    UtilFunctions util = new UtilFunctions();
    
    protected void Page_Load(object sender, EventArgs e)
    {
       

        if (!IsPostBack)
        {
            try
            {
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }
                if (HttpContext.Current.Session["UserName"] != null)
                {
                    lblUserID.Text = Session["UserID"].ToString();

                    BindGrid();

                    // Defaults the visit date to today's date in UTC, formatted for the date box.
                    txtVisitDate.Text = System.DateTime.UtcNow.ToString("yyyy-MM-dd");

                }
            }
            catch (Exception ex)
            {
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }
    }

    /// <summary>
    /// Joins the values of the checked items, each preceded by a comma, and cleans the result with
    /// util.RemoveComma. For "Department" it also rebuilds lblDepartment from the checked names in
    /// the same way.
    /// </summary>
    public string getPageList(CheckBoxList chk, string str )
    {
        string id="";
        if (str == "Department")
        {
            lblDepartment.Text = "";
        }
        foreach(ListItem li in chk.Items)
        {
            if(li.Selected==true)
            {
                id = id + "," + li.Value ;
                if (str == "Department")
                {
                    lblDepartment.Text = lblDepartment.Text + "," + li.Text;
                }
            }
        }

        if (str == "Department")
        {
            lblDepartment.Text = util.RemoveComma(lblDepartment.Text);
        }
        id=util.RemoveComma(id);
        
        return id;
    }

    public void BindGrid()
    {
        DataTable dt = util.ForStoredProcedure("ProcGetDepartmentMaster");
        ViewState["dtDepartmentMaster"] = dt;
        ChkDepartment.DataSource = dt;
        ChkDepartment.DataTextField = "DepartmentName";
        ChkDepartment.DataValueField = "DepartmentID";
        ChkDepartment.DataBind();

        DataTable dtdoc = util.ForStoredProcedure("ProcGetDoctorMaster");
        ViewState["dtDoctorMaster"] = dtdoc;
        ddlDoctor.DataSource = dtdoc;
        ddlDoctor.DataTextField = "DocName";
        ddlDoctor.DataValueField = "DoctorID";
        ddlDoctor.DataBind();

        // Caches today's visits so txtPatientName_TextChanged can tell whether the patient already
        // has a visit today.
        DataTable dtVisit = util.Select("Select * from tbl_VisitMaster where VisitDate='" + DateTime.Now.ToString("yyyy-MM-dd") + "'");
        ViewState["dtVisit"] = dtVisit;
    }

    public void clearLabels()
    {
        // to clear the label
        lblError.Text = "";
        lblMsg.Text = "";
    }

    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {

            SqlParameter[] param = new SqlParameter[12];
            String query_type = "Insert";

            if (btnSave.Text == "Update")
            {
                query_type = "Update";
            }
           
            param[0] = new SqlParameter("@QueryType", query_type);
            param[1] = new SqlParameter("@VisitID", lblID.Text);
            param[2] = new SqlParameter("@PatientID", lblPatientID.Text);
            param[3] = new SqlParameter("@VisitDate", DateTime.Parse(txtVisitDate.Text));
            param[4] = new SqlParameter("@Complaints", txtComplaint.Text);
            // Doctor ids are sent as one comma-joined string because several doctors can be
            // checked.
            param[5] = new SqlParameter("@DoctorID", getPageList(ddlDoctor,"Doctor"));
            param[6] = new SqlParameter("@UserID", lblUserID.Text);
            param[7] = new SqlParameter("@Department", getPageList(ChkDepartment, "Department"));
            param[8] = new SqlParameter("@IPAddress", util.getIpAddress());
            param[9] = new SqlParameter("@AddedBy", "Admin");
            param[10] = new SqlParameter("@VisitStatus", "");
            // Must come after the Department call above, which is what fills lblDepartment.
            param[11] = new SqlParameter("@DepartmentName", lblDepartment.Text);

            DataTable dt = util.ProcedureCallForSelect("Proc_tbl_VisitMaster", param);
            lblID.Text = dt.Rows[0][0].ToString();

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
        Response.Redirect("VisitEntry.aspx");
    }

    /// <summary>
    /// Splits the box text on '#': the first piece goes into the id label and the second replaces
    /// the box text. For example, "45#Bruno" gives id "45" and text "Bruno". Text without '#' goes
    /// entirely into the label and leaves the box unchanged.
    /// </summary>
    public void splitString(string str, TextBox txt, Label id)
    {
        id.Text = "";
        string stringToSplit = txt.Text;
        string[] words = stringToSplit.Split('#');
        if (words.Length > 0)
        {
            int i = 0;
            foreach (string word in words)
            {
                if (i == 0)
                {
                    id.Text = word.ToString();
                }
                else if (i == 1)
                {
                    txt.Text = word.ToString();
                }
                i++;
            }
        }
    }
    protected void txtOwnerName_TextChanged(object sender, EventArgs e)
    {

        splitString(txtOwnerName.Text, txtOwnerName, lblOwnerID);
        // Kept in session so the owner id is available beyond this page's postbacks.
        Session["OwnerID"] = lblOwnerID.Text;
    }
    protected void txtPatientName_TextChanged(object sender, EventArgs e)
    {

       splitString(txtPatientName.Text, txtPatientName, lblPatientID);
       DataTable dtPatientMaster = (DataTable)ViewState["dtVisit"];
       // An empty result means no visit for this patient today, which leads to a new insert.
       string VisitID = util.SelectFromDataTable("VisitID", dtPatientMaster, "PatientID=" + util.convertToInt(lblPatientID.Text) + " and VisitDate='" + DateTime.Today +"'");
       int visitID;
       int patientID;
       lblID.Text = VisitID;
       btnSave.Text = VisitID != "" ? "Update" : "Save";
       // The view is queried only when both ids parse as integers, so non-numeric input never
       // reaches the query.
       if (VisitID != "" && int.TryParse(VisitID, out visitID) && int.TryParse(lblPatientID.Text, out patientID))
       {
           DataTable dt = util.Select("Select * from VW_PatientVisit where VisitID=" + visitID + " and PatientID=" + patientID);
           for (int i = 0; i < dt.Rows.Count; i++)
           {
               string Department = dt.Rows[i]["Department"].ToString();
               // Stored departments and doctors are comma-joined ids; each one checks its item, so
               // every id must be present in the bound list.
               if (Department.Contains(','))
               {
                   string[] _Department = Department.Split(',');
                   foreach (string s in _Department)
                   {
                       ChkDepartment.Items.FindByValue(s).Selected = true;
                   }
               }
               else
               {
                   ChkDepartment.Items.FindByValue(Department).Selected = true;
               }
               string DoctorID = dt.Rows[i]["DoctorID"].ToString();
               if (DoctorID.Contains(','))
               {
                   string[] _DoctorID = DoctorID.Split(',');
                   foreach (string s in _DoctorID)
                   {
                       ddlDoctor.Items.FindByValue(s).Selected = true;
                   }
               }
               else
               {
                   ddlDoctor.Items.FindByValue(DoctorID).Selected = true;
               }
               txtComplaint.Text = dt.Rows[i]["Complaints"].ToString();
               string VisitStatus = dt.Rows[i]["VisitStatus"].ToString();

               // Clinical fields are shown and filled only for a visit marked "Attended".
               if (VisitStatus == "Attended")
               {
                   VisitDetails.Visible = true;
                   DataRow dr = dt.Rows[i];
                   txtDiag.Text = dr["Diagnosis"].ToString();
                   txtNotes.Text = dr["Notes"].ToString();
                   txtTreatment.Text = dr["Treatment"].ToString();
                   txtPhyExam.Text = dr["Phy_Examination"].ToString();
                   txtAdvice.Text = dr["Advice"].ToString();
                   txtFollowUpDate.Text = dr["FollowUpDate"].ToString();
               }
           }
       }
    }
}
