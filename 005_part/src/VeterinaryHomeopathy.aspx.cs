/*
 * Records homeopathic consultations for one patient visit, opened by a doctor with a VisitID in
 * the query string. First load checks the session, caches the species and breed masters, fills
 * patient details from the visit view, and lists every past consult for the patient in a repeater.
 * If a consult already exists for today, it is loaded for editing. View buttons reload a chosen
 * consult. Save sends 28 fields to Proc_tbl_HomeopathicConsult. lblID and the Save button's
 * caption decide between insert and update. Checkbox answers are stored as comma-joined item text
 * and restored by matching that text.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
public partial class VeterinaryHomeopathy : System.Web.UI.Page
{
    #region Variables
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    #endregion
    #region Methods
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
                // Needs a session UserName, a VisitID in the query string and the Doctor role;
                // anything else sends the visitor to the dashboard. A missing RoleName throws and
                // is reported by the catch.
                if (HttpContext.Current.Session["UserName"] != null && HttpContext.Current.Request.QueryString["VisitID"] != null && Session["RoleName"].ToString() == "Doctor")
                {
                    lblUserID.Text = Session["UserID"].ToString();
                    // BindGrid runs before getData, because getData selects a species and then
                    // uses the cached breed table through the species handler.
                    BindGrid();
                    // This UTC date is only a default; getData replaces it with the visit's date
                    // when the visit row is found.
                    txtVisitDate.Text = DateTime.UtcNow.ToString("yyyy-MM-dd");
                    lblVisitID.Text = Server.HtmlEncode(Request.QueryString["VisitID"].ToString());
                    getData(sender, e);
                }
                else
                {
                    Response.Redirect("Dashboard.aspx");
                }
            }
            catch (Exception ex)
            {
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }
    }

    #endregion

    #region Get Data

    public void getData(object sender, EventArgs e)
    {
        try
        {
            int visitID;
            // A VisitID that does not parse leaves visitID at 0, so the query asks for VisitID=0
            // and the loop below runs for whatever rows that returns.
            int.TryParse(lblVisitID.Text, out visitID);
            DataTable dt = Util.Select("Select * from VW_PatientVisit where VisitID=" + visitID);
            ViewState["dtVisit"] = dt;
            foreach (DataRow dr in dt.Rows)
            {
                lblDocID.Text = dr["DoctorID"].ToString();
                lblPatientID.Text = dr["PatientID"].ToString();
                txtPatientName.Text = dr["PatientName"].ToString();
                txtOwnerName.Text = dr["OwnerName"].ToString();
                lblOwnerID.Text = dr["OwnerID"].ToString();
                txtComplaint.Text = dr["Complaints"].ToString();
                txtVisitDate.Text = Util.getDateYYMMDD(dr["VisitDate"].ToString());
                lblDepartment.Text = dr["DepartmentName"].ToString();
                lblVisitedDepart.Text = dr["VisitedDepart"].ToString();

                if (dr["Sex"].ToString() != "")
                {
                    ddlGender.ClearSelection();
                    ddlGender.Items.FindByText(dr["Sex"].ToString()).Selected = true;
                }

                if (dr["SpeciesID"].ToString() != "")
                {
                    ddlSpeciesType.ClearSelection();
                    ddlSpeciesType.Items.FindByValue(dr["SpeciesID"].ToString()).Selected = true;
                    // Rebinds the breed list for the chosen species before a breed is picked;
                    // without it ddlBreed would not hold the visit's breed and FindByValue would
                    // return null.
                    ddlSpeciesType_SelectedIndexChanged(sender, e);
                    ddlAnimalType.ClearSelection();
                    ddlAnimalType.Items.FindByText(dr["SpeciesType"].ToString()).Selected = true;
                }
                if (dr["BreedID"].ToString() != "")
                {
                    ddlBreed.ClearSelection();
                    ddlBreed.Items.FindByValue(dr["BreedID"].ToString()).Selected = true;
                }
                txtAge.Text = dr["Age"].ToString();

                txtWeight.Text = dr["Weight"].ToString();

                txtAllergies.Text = dr["Allergies"].ToString();

                lblVisitStatus.Text = dr["VisitStatus"].ToString();
                // These replace the DepartmentName value written to lblDepartment above, so
                // lblDepartment ends with the Department column and lblDepartmentID with
                // DepartmentName.
                lblDepartment.Text = dr["Department"].ToString();
                lblDepartmentID.Text = dr["DepartmentName"].ToString();

                // Loads every consult ever stored for this patient. Style 126 turns the dates into
                // yyyy-mm-dd text, which the today lookup below compares against.
                DataTable dtLastPresConsult = Util.Select("Select *,CONVERT(char(10), VisitDate, 126) as VisitDate,CONVERT(char(10), FollowUpDate, 126) as FollowUps from tbl_HomeopathicConsult where PatientID=" + lblPatientID.Text);
                ViewState["dtHomeopathicConsult"] = dtLastPresConsult;
                RepeaterPatientVisit.DataSource = dtLastPresConsult;
                RepeaterPatientVisit.DataBind();

                string System_Date_today = Util.getCurrentDateYYMMDD();
                // Looks for a consult whose VisitDate equals today's date string, so reopening the
                // page on the same day edits that record instead of adding one. It matches only
                // when Util.getCurrentDateYYMMDD returns the same yyyy-mm-dd form.
                string CurrentDataIdForVisitDate = Util.SelectFromDataTable("HomeopathicID", dtLastPresConsult, "PatientID=" + lblPatientID.Text + " and VisitDate='" + System_Date_today + "'");
                if (CurrentDataIdForVisitDate != "")
                {
                    GetCurrentData(CurrentDataIdForVisitDate);
                }
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }

    protected void View_Click(object sender, EventArgs e)
    {
        // Each repeater button carries its row's HomeopathicID as CommandArgument.
        string commandArg = (sender as Button).CommandArgument;
        Control item = (sender as Button).NamingContainer;
        GetCurrentData(commandArg);
    }

    /// <summary>
    /// Caches the full breed master so ddlSpeciesType_SelectedIndexChanged can filter breeds per
    /// species without a query. It also binds the species list, which shows Species and posts
    /// SpeciesID.
    /// </summary>
    public void BindGrid()
    {
        DataTable dtBreedMaster = Util.ForStoredProcedure("ProcGetBreedMaster");
        ViewState["dtBreedMasterMain"] = dtBreedMaster;

        DataTable dtSpeciestype = Util.ForStoredProcedure("ProcGetSpeciesMaster");
        ViewState["dtSpeciesMaster"] = dtSpeciestype;
        ddlSpeciesType.DataSource = dtSpeciestype;
        ddlSpeciesType.DataTextField = "Species";
        ddlSpeciesType.DataValueField = "SpeciesID";
        ddlSpeciesType.DataBind();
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

    /// <summary>
    /// Copies a dropdown's text into its paired "Other" box only when that box is empty, so typed
    /// text wins and an untouched box saves the dropdown choice. Save calls it before the boxes are
    /// read.
    /// </summary>
    public void BindDDLToTextBox()
    {
        if (txtGynacIssueOther.Text == "")
        {
            txtGynacIssueOther.Text = ddlGynacIssue.SelectedItem.Text;
        }
        if (txtRespiratoryProblemOther.Text == "")
        {
            txtRespiratoryProblemOther.Text = ddlRespiratoryProblem.SelectedItem.Text;
        }
        if (txtThyroidOther.Text == "")
        {
            txtThyroidOther.Text = ddlThyroid.SelectedItem.Text;
        }
    }

    /// <summary>
    /// Ticks the checkbox items named in a comma-separated string. For "A,B,Z" it ticks A and B and
    /// skips Z if no item has that text. For "A, B", the second part is " B" with a leading space,
    /// so it matches nothing. Items not named stay as they were.
    /// </summary>
    public void setSecurity(string str, CheckBoxList chkList)
    {
        string strValue = str;
        string[] strSplit = strValue.Split(new char[] { ',' });
        for (int i = 0; i < strSplit.Length; i++)
        {
            if (chkList.Items.FindByText(strSplit[i]) != null)
            {
                chkList.Items.FindByText(strSplit[i]).Selected = true;
            }
        }
    }

    /// <summary>
    /// Selects the item whose text matches. If no item has that text, the current selection is left
    /// unchanged.
    /// </summary>
    public void bindddl(DropDownList ddl, string text)
    {
        if (ddl.Items.FindByText(text) != null)
        {
            ddl.ClearSelection();
            ddl.Items.FindByText(text).Selected = true;
        }
    }

    /// <summary>
    /// Fills the consult fields from the cached consult list and switches Save to update. It also
    /// overwrites lblVisitID and lblUserID with the stored row's values, so a later save writes
    /// those back rather than the current visit and session user.
    /// </summary>
    public void GetCurrentData(string HomeopathicID)
    {
        DataTable dtGetData = (DataTable)ViewState["dtHomeopathicConsult"];
        var results = dtGetData.Select("HomeopathicID=" + HomeopathicID);
        foreach (DataRow dr in results)
        {
            lblID.Text = HomeopathicID;
            lblPatientID.Text = dr["PatientID"].ToString();
            txtVisitDate.Text = Util.getDateYYMMDD(dr["VisitDate"].ToString());
            txtComplaint.Text = dr["Complaint"].ToString();
            txtAdvice.Text = dr["Advice"].ToString();
            txtFollowUpDate.Text = Util.getDateYYMMDD(dr["FollowUpDate"].ToString());
            lblDocID.Text = dr["DoctorID"].ToString();
            lblUserID.Text = dr["UserID"].ToString();
            lblVisitID.Text = dr["VisitID"].ToString();
            txtTentDiag.Text = dr["TentDiag"].ToString();
            txtTreatment.Text = dr["Treatment"].ToString();

            bindddl(ddlGeneralModalities, dr["GeneralMadalities"].ToString());

            txtAssociatedComplaint.Text = dr["AssociatedComplaint"].ToString();
            txtPresentMedication.Text = dr["PresentMedication"].ToString();

            setSecurity(dr["MentalSymptoms"].ToString(), chkMentalSymptoms);

            txtMentalSymptomsOther.Text = dr["MentalSymptomsOther"].ToString();

            setSecurity(dr["SkinProblems"].ToString(), chkSkinProblems);
            txtWounds.Text = dr["Wounds"].ToString();

            bindddl(ddlGynacIssue, dr["GynacIssue"].ToString());

            txtGynacIssueOther.Text = dr["GynacIssueOther"].ToString();
            bindddl(ddlRespiratoryProblem, dr["RespiratoryProblem"].ToString());

            txtRespiratoryProblemOther.Text = dr["RespiratoryProblemOther"].ToString();
            txtAutoImmuneDisorder.Text = dr["AutoImmuneDisorder"].ToString();
            bindddl(ddlThyroid, dr["Thyroid"].ToString());

            txtThyroidOther.Text = dr["ThyroidOther"].ToString();
            txtMisc.Text = dr["Miscellaneous"].ToString();

            btnSave.Text = "Update";
        }
    }

    /// <summary>
    /// Joins the text of every ticked item with a leading comma, so ticking A and C gives ",A,C"
    /// before Util.RemoveComma. setSecurity reads the stored string back into the list.
    /// </summary>
    public string getBioSecurity(CheckBoxList chkList)
    {
        string ActivityChildren = "";
        foreach (ListItem item in chkList.Items)
        {
            if (item.Selected)
            {
                ActivityChildren = ActivityChildren + "," + item.Text;
            }
        }
        ActivityChildren = Util.RemoveComma(ActivityChildren);
        return ActivityChildren;
    }
    #endregion

    #region Button
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] data = new SqlParameter[28];
            string QueryType = "Insert";
            // Must run before the parameters are built, so empty "Other" boxes already hold the
            // dropdown text when they are read.
            BindDDLToTextBox();
            if (btnSave.Text == "Update")
            {
                QueryType = "Update";
            }
            data[0] = new SqlParameter("@QueryType", QueryType);
            data[1] = new SqlParameter("@HomeopathicID", lblID.Text);
            data[2] = new SqlParameter("@PatientID", lblPatientID.Text);
            data[3] = new SqlParameter("@VisitDate", txtVisitDate.Text);
            data[4] = new SqlParameter("@Complaint", txtComplaint.Text);
            data[5] = new SqlParameter("@Advice", txtAdvice.Text);
            data[6] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            data[7] = new SqlParameter("@DoctorID", lblDocID.Text);
            data[8] = new SqlParameter("@UserID", lblUserID.Text);
            data[9] = new SqlParameter("@VisitID", lblVisitID.Text);
            data[10] = new SqlParameter("@TentDiag", txtTentDiag.Text);
            data[11] = new SqlParameter("@Treatment", txtTreatment.Text);
            // Dropdown answers are saved as item text, not value, which is how bindddl finds them
            // again when a consult is reloaded.
            data[12] = new SqlParameter("@GeneralMadalities", ddlGeneralModalities.SelectedItem.Text);
            data[13] = new SqlParameter("@AssociatedComplaint", txtAssociatedComplaint.Text);
            data[14] = new SqlParameter("@PresentMedication", txtPresentMedication.Text);
            data[15] = new SqlParameter("@MentalSymptoms", getBioSecurity(chkMentalSymptoms));

            data[16] = new SqlParameter("@MentalSymptomsOther", txtMentalSymptomsOther.Text);

            data[17] = new SqlParameter("@SkinProblems", getBioSecurity(chkSkinProblems));

            data[18] = new SqlParameter("@Wounds", txtWounds.Text);
            data[19] = new SqlParameter("@GynacIssue", ddlGynacIssue.SelectedItem.Text);
            data[20] = new SqlParameter("@GynacIssueOther", txtGynacIssueOther.Text);
            data[21] = new SqlParameter("@RespiratoryProblem", ddlRespiratoryProblem.SelectedItem.Text);

            data[22] = new SqlParameter("@RespiratoryProblemOther", txtRespiratoryProblemOther.Text);
            data[23] = new SqlParameter("@AutoImmuneDisorder", txtAutoImmuneDisorder.Text);
            data[24] = new SqlParameter("@Thyroid", ddlThyroid.SelectedItem.Text);
            data[25] = new SqlParameter("@ThyroidOther", txtThyroidOther.Text);
            data[26] = new SqlParameter("@Miscellaneous", txtMisc.Text);
            data[27] = new SqlParameter("@IPAddress", Util.getIpAddress());

            DataTable dtResult = Util.ProcedureCallForSelect("Proc_tbl_HomeopathicConsult", data);
            // The first cell of the result is taken as the consult's ID. It stays in lblID, and
            // Save switches to update, so a second click updates this record instead of inserting
            // another.
            lblID.Text = dtResult.Rows[0][0].ToString();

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
        // Reloads the page without a VisitID, so Page_Load sends the visitor on to the dashboard.
        Response.Redirect("VeterinaryHomeopathy.aspx");
    }
    
    protected void btnShow_Click(object sender, EventArgs e)
    {
        // Shows the modal popup holding the list of past consults.
        modal_gridPopup.Show();
    }

    protected void ddlSpeciesType_SelectedIndexChanged(object sender, EventArgs e)
    {
        DataTable dtBreedMaster = (DataTable)ViewState["dtBreedMasterMain"];
        // Filters the cached breeds by the selected species, for example "SpeciesID=3".
        // CopyToDataTable throws on an empty array, so when no breed matches, an empty clone with
        // the same columns is bound instead.
        DataRow[] rows = dtBreedMaster.Select("SpeciesID=" + ddlSpeciesType.SelectedValue);
        DataTable dtBreed = rows.Length > 0 ? rows.CopyToDataTable() : dtBreedMaster.Clone();
        ddlBreed.DataSource = dtBreed;
        ddlBreed.DataTextField = "Breed";
        ddlBreed.DataValueField = "BreedID";
        ddlBreed.DataBind();
    }

    protected void btnClose_Click(object sender, EventArgs e)
    {
        // Closes the popup opened by btnShow_Click.
        modal_gridPopup.Hide();
    }

    #endregion

}
