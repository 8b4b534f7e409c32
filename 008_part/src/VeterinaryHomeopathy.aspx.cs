/*
 * Lets a doctor record or update a homeopathic consultation for one veterinary visit. Page_Load
 * checks the session and role, then BindGrid fills the species list and keeps the breed master in
 * ViewState. getData then loads the visit, stores the patient's past consultations in ViewState
 * and a repeater, and fills the form from a consultation on the visit date if one exists.
 * btnSave_Click sends the form to the consultation procedure as an Insert or Update, chosen by the
 * save button's text. On success it calls VisitEntry and, on the first insert, FollowUp.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using UtilFunction;

public partial class VeterinaryHomeopathy : System.Web.UI.Page
{
    /// <summary>
    /// One helper instance serves every query, date conversion and IP lookup on this page.
    /// </summary>
    UtilFunctions Util = new UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Loading runs only on the first request; on postbacks the controls and ViewState keep the
        // loaded values.
        if (!IsPostBack)
        {
            try
            {
                // A session with at most one key, or with no UserName, is sent to the login page
                // before anything is read.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }
                // All three conditions are needed: a logged-in user, a VisitID in the query string
                // and the Doctor role; anything else goes to the dashboard.
                if (HttpContext.Current.Session["UserName"] != null && HttpContext.Current.Request.QueryString["VisitID"] != null && Session["RoleName"].ToString() == "Doctor")
                {
                    lblUserID.Text = Session["UserID"].ToString();
                    // BindGrid must run before getData, because getData selects a species and then
                    // filters breeds from the dtBreedMasterMain table that BindGrid stores in
                    // ViewState.
                    BindGrid();
                    // Today's UTC date is only a default; getData replaces it with the visit's own
                    // date when the visit row is found.
                    txtVisitDate.Text = DateTime.UtcNow.ToString("yyyy-MM-dd");
                    lblVisitID.Text = Server.HtmlEncode(Request.QueryString["VisitID"].ToString());

                    // The event arguments are passed on so that getData can call the species
                    // change handler directly.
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


    public void getData(object sender, EventArgs e)
    {
        try
        {
            long visitId;
            // The label text is parsed back to a number, so a value such as "12a" stops loading
            // with a message instead of reaching the query.
            if (!long.TryParse(lblVisitID.Text, out visitId))
            {
                ClearLabel(lblMsg, lblError, "Invalid visit.");
                return;
            }
            DataTable dtVisit = Util.Select("Select * from VW_PatientVisit where VisitID=" + visitId);
            ViewState["dtVisit"] = dtVisit;
            // One iteration runs per visit row, and with zero rows the form keeps its defaults.
            foreach (DataRow dr in dtVisit.Rows)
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
                // An empty Sex value leaves the gender list's current selection untouched.
                if(dr["Sex"].ToString() != "")
                {
                    ddlGender.ClearSelection();
                  ddlGender.Items.FindByText(dr["Sex"].ToString()).Selected = true;
                }
               
            
              
                if (dr["SpeciesID"].ToString() != "")
                {
                
                    ddlSpeciesType.ClearSelection();
                    ddlSpeciesType.Items.FindByValue(dr["SpeciesID"].ToString()).Selected = true;
                    // The handler is called by hand so that ddlBreed is rebound to this species'
                    // breeds before the breed selection below; reversing the order would search
                    // the previous list.
                    ddlSpeciesType_SelectedIndexChanged(sender, e);

                    ddlAnimalType.ClearSelection();
                    ddlAnimalType.Items.FindByText(dr["SpeciesType"].ToString()).Selected = true;
                }

                if (dr["BreedID"].ToString() != "") {
               
                    ddlBreed.ClearSelection();
                   ddlBreed.Items.FindByValue(dr["BreedID"].ToString()).Selected = true;
                }
                txtAge.Text = dr["Age"].ToString();
                txtWeight.Text = dr["Weight"].ToString();
                txtAllergies.Text = dr["Allergies"].ToString();
                lblVisitStatus.Text = dr["VisitStatus"].ToString();
                lblDepartment.Text = dr["Department"].ToString();
                lblDepartmentID.Text = dr["DepartmentName"].ToString();
                txtTotalBill.Text = dr["TotalBill"].ToString();
                txtCharges.Text = dr["Charges"].ToString();
                // Style 126 turns the dates into yyyy-mm-dd text, the same form the visit date box
                // holds, so the filter below can compare them as strings.
                DataTable dtHomeopathicConsult = Util.Select("Select *,CONVERT(char(10), VisitDate, 126) as VisitDate,CONVERT(char(10), FollowUpDate, 126) as FollowUps from tbl_HomeopathicConsult where PatientID=" + lblPatientID.Text);
                // The table is kept in ViewState so that GetCurrentData can find rows on later
                // postbacks, such as View_Click, without querying again.
                ViewState["dtHomeopathicConsult"] = dtHomeopathicConsult;
                RepeaterPatientVisit.DataSource = dtHomeopathicConsult;
                RepeaterPatientVisit.DataBind();

                // This looks for this patient's consultation on the visit date, and a non-empty
                // result is treated as that consultation's HomeopathicID.
                string data = Util.SelectFromDataTable("HomeopathicID", dtHomeopathicConsult, "PatientID=" + lblPatientID.Text + " and VisitDate='" + txtVisitDate.Text + "'");
                if (data != "")
                {
                    GetCurrentData(data);
                }

                // When the visit date is not today's date, the save button is hidden, which makes
                // past visits read-only on this page.
                if (txtVisitDate.Text != Util.getCurrentDateYYMMDD())
                {
                    btnSave.Visible = false;
                }
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }


    /// <summary>
    /// Inserts a follow-up row for the current visit with the entered follow-up date, the user and
    /// the client IP.
    /// </summary>
    public void FollowUp()
    {
        try
        {
            SqlParameter[] SP = new SqlParameter[5];
            String Qtype = "Insert";

            SP[0] = new SqlParameter("@QueryType", Qtype);
            SP[1] = new SqlParameter("@VisitID", lblVisitID.Text);
            SP[2] = new SqlParameter("@FollowUpDate",txtFollowUpDate.Text);
            SP[3] = new SqlParameter("@UserID", lblUserID.Text);
            SP[4] = new SqlParameter("@IPAddress", Util.getIpAddress());
            Util.ProcedureCallForSelect("Proc_tbl_FollowUpInsert", SP);
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            // The exception is rethrown after the message is set, so btnSave_Click's catch takes
            // over and the remaining save steps are skipped.
            throw;
        }
    }
    /// <summary>
    /// The clicked button's CommandArgument carries a HomeopathicID, which is loaded into the form
    /// from the cached consultation table.
    /// </summary>
    protected void View_Click(object sender, EventArgs e)
    {
        string str = (sender as Button).CommandArgument;
        GridViewRow gvrow = (sender as Button).NamingContainer as GridViewRow;

        GetCurrentData(str);
    }
    #region Methods
    /// <summary>
    /// Loads the breed and species masters through stored procedures and binds the species list,
    /// with SpeciesID as each item's value.
    /// </summary>
    public void BindGrid()
    {

        DataTable dtBreedMasterMain = Util.ForStoredProcedure("ProcGetBreedMaster");
        ViewState["dtBreedMasterMain"] = dtBreedMasterMain;


        DataTable dtSpeciesMaster = Util.ForStoredProcedure("ProcGetSpeciesMaster");
        ViewState["dtSpeciesMaster"] = dtSpeciesMaster;


        ddlSpeciesType.DataSource = dtSpeciesMaster;

        ddlSpeciesType.DataTextField = "Species";
        ddlSpeciesType.DataValueField = "SpeciesID";
        ddlSpeciesType.DataBind();
    }
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }
    /// <summary>
    /// The first label is emptied and the second gets the message; callers swap the order to show
    /// success or error text.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }
    /// <summary>
    /// Each comma-separated word that matches an item's text selects that item. Words with no match
    /// are ignored, and other items are not cleared.
    /// </summary>
    public void setSecurity(string str, CheckBoxList chkList)
    {
        string[] words = str.Split(',');
        for (int i = 0; i < words.Length; i++)
        {
            if (chkList.Items.FindByText(words[i]) != null)
            {
                chkList.Items.FindByText(words[i]).Selected = true;
            }
        }
    }
    /// <summary>
    /// Selects by text only when a matching item exists; otherwise the current selection stays.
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
    /// Filters the ViewState table with the expression HomeopathicID=&lt;value&gt;. When no row
    /// matches, the form and the button text stay unchanged.
    /// </summary>
    public void GetCurrentData(string HomeopathicID)
    {
        DataTable dtExamination = (DataTable)ViewState["dtHomeopathicConsult"];
        DataRow[] dr = dtExamination.Select("HomeopathicID=" + HomeopathicID);
        foreach (DataRow dr1 in dr)
        {
            // lblID holds the ID that btnSave_Click sends as @HomeopathicID when updating.
            lblID.Text = HomeopathicID;
            lblPatientID.Text = dr1["PatientID"].ToString();
            txtVisitDate.Text = Util.getDateYYMMDD(dr1["VisitDate"].ToString());
            txtComplaint.Text = dr1["Complaint"].ToString();

            txtAdvice.Text = dr1["Advice"].ToString();
            txtTotalBill.Text = dr1["TotalBill"].ToString();
            txtCharges.Text = dr1["Charges"].ToString();


            txtFollowUpDate.Text = Util.getDateYYMMDD(dr1["FollowUpDate"].ToString());

            lblDocID.Text = dr1["DoctorID"].ToString();
            // The user ID from the session is replaced by the UserID stored on the consultation
            // row, and that value is what a later save sends.
            lblUserID.Text = dr1["UserID"].ToString();
            lblVisitID.Text = dr1["VisitID"].ToString();

            txtTentDiag.Text = dr1["TentDiag"].ToString();
            txtTreatment.Text = dr1["Treatment"].ToString();


            bindddl(ddlGeneralModalities, dr1["GeneralMadalities"].ToString());
            txtAssociatedComplaint.Text = dr1["AssociatedComplaint"].ToString();
            txtPresentMedication.Text = dr1["PresentMedication"].ToString();

            txtMentalSymptomsOther.Text = dr1["MentalSymptoms"].ToString();
            txtMentalSymptomsOther.Text = dr1["MentalSymptomsOther"].ToString();
           
            txtSkinProblems.Text = dr1["SkinProblems"].ToString();
            txtWounds.Text = dr1["Wounds"].ToString();

            txtGynacIssueOther.Text = dr1["GynacIssueOther"].ToString();

            txtRespiratoryProblemOther.Text = dr1["RespiratoryProblemOther"].ToString();
            txtAutoImmuneDisorder.Text = dr1["AutoImmuneDisorder"].ToString();

            txtThyroidOther.Text = dr1["ThyroidOther"].ToString();

            txtMisc.Text = dr1["Miscellaneous"].ToString();
            // The button text acts as the mode flag that btnSave_Click reads to choose Update.
            btnSave.Text = "Update";
        }
    }

    /// <summary>
    /// Builds a list of the selected item texts, such as ",A,B" for two items, then passes it to
    /// Util.RemoveComma before returning it.
    /// </summary>
    public string getBioSecurity(CheckBoxList chkList)
    {
        string securityStr = "";
        foreach (ListItem item in chkList.Items)
        {
            if (item.Selected)
            {
                securityStr = securityStr + ',' + item.Text;
            }
        }
        securityStr = Util.RemoveComma(securityStr);
        return securityStr;
    }


    public void VisitEntry()
    {
        try
        {
            SqlParameter[] SP = new SqlParameter[15];

            SP[0] = new SqlParameter("@VisitID", lblVisitID.Text);
            SP[1] = new SqlParameter("@Complaints", txtComplaint.Text);
            SP[2] = new SqlParameter("@Diagnosis", txtTentDiag.Text);
            SP[3] = new SqlParameter("@Notes", txtMisc.Text);
            SP[4] = new SqlParameter("@Treatment", txtTreatment.Text);
            SP[5] = new SqlParameter("@Phy_Examination", txtAssociatedComplaint.Text);
            SP[6] = new SqlParameter("@Advice", txtAdvice.Text);
            SP[7] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            SP[8] = new SqlParameter("@VisitStatus", lblVisitStatus.Text);
            SP[9] = new SqlParameter("@UserID", lblUserID.Text);
            SP[10] = new SqlParameter("@IPAddress", Util.getIpAddress());
            // lblDepartmentID holds the DepartmentName column set in getData, while lblDepartment
            // holds the Department column.
            SP[11] = new SqlParameter("@DepartmentName", lblDepartmentID.Text);
            SP[12] = new SqlParameter("@Department", lblDepartment.Text);
            SP[13] = new SqlParameter("@VisitedDepart", lblVisitedDepart.Text);
            SP[14] = new SqlParameter("@DoctorID", lblDocID.Text);
            Util.ProcedureCallForSelect("Proc_UpdateVisitMaster", SP);
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            throw;
        }
    }
        #endregion

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] SP = new SqlParameter[30];
            String Qtype = "Insert";
            // The mode comes from the button text, which GetCurrentData or an earlier successful
            // insert sets to Update.
            if (btnSave.Text == "Update")
            {
                Qtype = "Update";
            }

            SP[0] = new SqlParameter("@QueryType", Qtype);
            SP[1] = new SqlParameter("@HomeopathicID", lblID.Text);
            SP[2] = new SqlParameter("@PatientID", lblPatientID.Text);
            SP[3] = new SqlParameter("@VisitDate", txtVisitDate.Text);
            SP[4] = new SqlParameter("@Complaint", txtComplaint.Text);
            SP[5] = new SqlParameter("@Advice", txtAdvice.Text);
            SP[6] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            SP[7] = new SqlParameter("@DoctorID", lblDocID.Text);
            SP[8] = new SqlParameter("@UserID", lblUserID.Text);
            SP[9] = new SqlParameter("@VisitID", lblVisitID.Text);
            SP[10] = new SqlParameter("@TentDiag", txtTentDiag.Text);
            SP[11] = new SqlParameter("@Treatment", txtTreatment.Text);

            // The chosen modality is stored by its display text, which is also how bindddl selects
            // it again when the consultation is loaded.
            SP[12] = new SqlParameter("@GeneralMadalities", ddlGeneralModalities.SelectedItem.Text);
            SP[13] = new SqlParameter("@AssociatedComplaint", txtAssociatedComplaint.Text);
            SP[14] = new SqlParameter("@PresentMedication", txtPresentMedication.Text);
            SP[15] = new SqlParameter("@MentalSymptoms", txtMentalSymptomsOther.Text);
            SP[16] = new SqlParameter("@MentalSymptomsOther", txtMentalSymptomsOther.Text);
            SP[17] = new SqlParameter("@SkinProblems", txtSkinProblems.Text);
            SP[18] = new SqlParameter("@Wounds", txtWounds.Text);
            SP[19] = new SqlParameter("@GynacIssue", txtGynacIssueOther.Text);
            SP[20] = new SqlParameter("@GynacIssueOther", txtGynacIssueOther.Text);

            SP[21] = new SqlParameter("@RespiratoryProblem", txtRespiratoryProblemOther.Text);
            SP[22] = new SqlParameter("@RespiratoryProblemOther", txtRespiratoryProblemOther.Text);
            SP[23] = new SqlParameter("@AutoImmuneDisorder", txtAutoImmuneDisorder.Text);

            SP[24] = new SqlParameter("@Thyroid", txtThyroidOther.Text);
            SP[25] = new SqlParameter("@ThyroidOther", txtThyroidOther.Text);

            SP[26] = new SqlParameter("@Miscellaneous", txtMisc.Text);
            SP[27] = new SqlParameter("@IPAddress", Util.getIpAddress());
            SP[28] = new SqlParameter("@TotalBill", txtTotalBill.Text);
            SP[29] = new SqlParameter("@Charges", txtCharges.Text);

            // The first column of the first returned row is taken as the saved consultation's ID;
            // an empty value is treated as failure.
            DataTable dt12 = Util.ProcedureCallForSelect("Proc_tbl_HomeopathicConsult", SP);
            lblID.Text = dt12.Rows[0][0].ToString();
            if (lblID.Text != "")
            {
                // The visit record is updated only after the consultation is saved. The follow-up
                // is added only on the first insert, and the button then switches so the next save
                // updates instead of inserting again.
                VisitEntry();
                if (Qtype == "Insert")
                {
                    FollowUp();
                    btnSave.Text = "Update";
                }
                ClearLabel(lblError, lblMsg, " added successfully");
            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  adding .");
            }
        }
        catch (Exception ex)
        {

            // Any exception, including one rethrown by VisitEntry or FollowUp, ends here with its
            // message, and a consultation row already saved stays saved.
            ClearLabel(lblMsg, lblError, ex.Message);

        }

    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        // The reload has no VisitID, so Page_Load sends a doctor to the dashboard rather than
        // showing an empty form.
        Response.Redirect("VeterinaryHomeopathy.aspx");
    }
    protected void btnShow_Click(object sender, EventArgs e) 
    {
        // Only shows the modal popup; its contents are not rebound here.
        modal_gridPopup.Show();
    }
    protected void ddlSpeciesType_SelectedIndexChanged(object sender, EventArgs e)
    {

        DataTable dtBreedMaster = (DataTable)ViewState["dtBreedMasterMain"];
        DataRow[] rows = dtBreedMaster.Select("SpeciesID=" + ddlSpeciesType.SelectedValue);
        // With no matching breeds, Clone gives an empty table with the same columns, so binding
        // Breed and BreedID below still succeeds.
        DataTable dtBreed = rows.Length > 0 ? rows.CopyToDataTable() : dtBreedMaster.Clone();
        ddlBreed.DataSource = dtBreed;
        ddlBreed.DataTextField = "Breed";
        ddlBreed.DataValueField = "BreedID";
        ddlBreed.DataBind();
    }


    protected void btnClose_Click(object sender, EventArgs e)
    {
        modal_gridPopup.Hide();

    }




    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // The print page receives the visit ID currently held in the label, which GetCurrentData
        // may have replaced from a loaded consultation.
        Response.Redirect("Print.aspx?VisitID=" + lblVisitID.Text);
    }
}
