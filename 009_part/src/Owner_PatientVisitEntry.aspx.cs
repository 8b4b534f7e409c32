/*
 * Records a patient visit for the logged-in owner. First load checks the session, fills the owner
 * id and name from it, binds the department and doctor check box lists from stored procedures, and
 * sets the visit date to today's UTC date. Choosing a patient splits the box text on '#' into an
 * id label and a name. Saving sends the form, with checked departments and doctors as comma-joined
 * values, to Proc_tbl_VisitMaster; the returned id is kept in lblID and switches the button to
 * Update, so later saves change the same visit.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using UtilFunction;

    public partial class Owner_PatientVisitEntry : System.Web.UI.Page
{
    #region "Variable"
    UtilFunctions util = new UtilFunctions();
    #endregion

    /// <summary>
    /// This event is call on page load
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // One session key or fewer, or no UserName, sends the user to the login page.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("~/LoginPage.aspx");

                }
                if (HttpContext.Current.Session["UserName"] != null)
                {
                    // lblUserID is sent later as @UserID when the visit is saved.
                    lblUserID.Text = Session["OwnerID"].ToString();
                    txtOwnerName.Text = Session["OwnerName"].ToString();
                    BindGrid();
                    // The yyyy-MM-dd text is parsed back by Convert.ToDateTime in btnSave_Click.
                    txtVisitDate.Text = DateTime.UtcNow.ToString("yyyy-MM-dd");
                }
            }
            catch (Exception ex)
            {
                // Session or binding errors are shown in lblError, with lblMsg cleared.
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }
    }
    #region Get List Value From Check box list
    /// <summary>
    /// Get Page List Checked Value
    /// </summary>
    /// <param name="chk">Check box list to read</param>
    /// <returns>Comma separated values of the checked items</returns>
    public string getPageList(CheckBoxList chk)
    {
        string strValue = "";
        foreach (ListItem li in chk.Items)
        {
            if (li.Selected)
            {
                // Each checked value gets a leading comma, so items 3 and 7 checked give ",3,7"
                // before RemoveComma; with nothing checked the string stays empty.
                strValue = strValue + "," + li.Value;
            }
        }
        strValue = util.RemoveComma(strValue);
        return strValue;
    }
    #endregion
    #region Bind Grid

    /// <summary>
    /// This Function is Call For Bind Department List and Doctor List
    /// </summary> 
    public void BindGrid()
    {
        DataTable dtDepartmentMaster = util.ForStoredProcedure("ProcGetDepartmentMaster");
        // The table is also stored in ViewState, so it travels with the page across postbacks.
        ViewState["dtDepartmentMaster"] = dtDepartmentMaster;
        ChkDepartment.DataSource = dtDepartmentMaster;
        ChkDepartment.DataTextField = "DepartmentName";
        ChkDepartment.DataValueField = "DepartmentID";
        ChkDepartment.DataBind();


        DataTable dtDoctorMaster = util.ForStoredProcedure("ProcGetDoctorMaster");
        ViewState["dtDoctorMaster"] = dtDoctorMaster;
        // ddlDoctor is a CheckBoxList, so several doctors can be checked and getPageList reads it
        // the same way as the departments.
        ddlDoctor.DataSource = dtDoctorMaster;
        ddlDoctor.DataTextField = "DocName";
        ddlDoctor.DataValueField = "DoctorID";
        ddlDoctor.DataBind();
    }
    #endregion

    /// <summary>
    /// This function is called for clear error and message labels
    /// </summary>  
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }

    /// <summary>
    /// Clear label message  
    /// </summary>
    /// <param name="clear">Label to clear</param>
    /// <param name="msg">Label to show the message in</param>
    /// <param name="msgShow">Message to show</param>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }

    /// <summary>
    /// This Function is Call on Save button Click and Insert/Update Data in Table
    /// </summary>
    /// <param name="sender">sender object</param>
    /// <param name="e">event</param>

    protected void btnSave_Click(object sender, EventArgs e)
    {
        #region trycatch
        try
        {
            SqlParameter[] parameters = new SqlParameter[11];
            string QueryType = "Insert";
            // The button caption alone marks whether this visit was already saved: the first
            // successful save sets it to Update.
            if (btnSave.Text == "Update")
            {
                QueryType = "Update";
            }
            parameters[0] = new SqlParameter("@QueryType", QueryType);
            // Holds the id returned by an earlier save, so an update targets that visit.
            parameters[1] = new SqlParameter("@VisitID", lblID.Text);
            parameters[2] = new SqlParameter("@PatientID", lblPatientID.Text);
            // Text that is not a date throws here, before the procedure is called, and the catch
            // shows the message.
            parameters[3] = new SqlParameter("@VisitDate", Convert.ToDateTime(txtVisitDate.Text));
            parameters[4] = new SqlParameter("@Complaints", txtComplaint.Text);
            parameters[5] = new SqlParameter("@DoctorID", getPageList(ddlDoctor));
            parameters[6] = new SqlParameter("@UserID", lblUserID.Text);
            parameters[7] = new SqlParameter("@Department", getPageList(ChkDepartment));
            parameters[8] = new SqlParameter("@IPAddress", util.getIpAddress());
            parameters[9] = new SqlParameter("@AddedBy", "Owner");
            parameters[10] = new SqlParameter("@VisitStatus", "");

            DataTable dt = util.ProcedureCallForSelect("Proc_tbl_VisitMaster", parameters);
            // The first cell of the first row is taken as the visit id; an empty value is reported
            // as a failed save.
            lblID.Text = dt.Rows[0][0].ToString();
            if (lblID.Text != "")
            {
                btnSave.Text = "Update";
                // Success clears lblError and shows the message in lblMsg.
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
        #endregion
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        // A fresh request reruns the first-load setup, dropping the id in lblID and the Update
        // caption set during saves.
        Response.Redirect("PatientVisitEntry.aspx");
    }

    /// <summary>
    /// Split Text Value to Id and Text Value
    /// </summary>
    /// <param name="str">Text to be Split</param>
    /// <param name="txt">TextBox Object</param>
    /// <param name="id">Label Id Object</param>
    public void splitString(string str, TextBox txt, Label id)
    {

        #region Id
        #region clear Label
        id.Text = "";
        #endregion
        #region Extracting from text 
        string txtString = txt.Text;
        string[] splitWords;
        int i;
        #endregion

        #region Spliting the text
        // For "42#Alpha", lblPatientID gets "42" and the box keeps "Alpha"; text without '#'
        // yields one piece, which goes whole into the id label and leaves the box unchanged, and
        // pieces past the second are ignored.
        splitWords = txtString.Split('#');
        #endregion

        if (splitWords.Length != 0)
        {
            i = 0;
            foreach (string word in splitWords)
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

        #endregion


    }

    protected void txtPatientName_TextChanged(object sender, EventArgs e)
    {
        // Runs on the patient box's text-changed postback, putting the id into lblPatientID, which
        // btnSave_Click sends as @PatientID.
        splitString(txtPatientName.Text, txtPatientName, lblPatientID);
    }
}
