/*
 * Records one exotic-bird examination for a patient visit, and only a signed-in user in the Doctor
 * role may use it. On first load the page takes VisitID from the query string and fills the visit
 * and patient fields from VW_PatientVisit. It lists every bird record for that patient in a
 * repeater. If a record dated today exists, it is loaded into the form and the save button
 * switches to "Update"; clicking View on a repeater row loads a record the same way. btnSave_Click
 * sends the form to Proc_tbl_ExoticBirds as an insert or an update, chosen by the button text, and
 * keeps the returned ID so later saves update that row.
 */
using System;
using System.Data;
using System.Web.UI;
using UtilFunction;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

public partial class ExoticBirds : System.Web.UI.Page
{
    /// <summary>
    /// One helper instance per request, used below for every query, date conversion and the client
    /// IP lookup.
    /// </summary>
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    #region Page Functions

    protected void Page_Load(object sender, EventArgs e)
    {
        // Setup runs only on the first request; on postbacks the controls keep their values
        // through view state, so running it again would overwrite the doctor's edits.
        if (!IsPostBack)
        {
            try
            {
                // A session with at most one key, or with no UserName, is treated as not signed
                // in.
                if (Session.Keys.Count <= 1 || System.Web.HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }

                // All three must hold: a user name, a VisitID in the query string and the role
                // exactly "Doctor". Anything else goes to Dashboard.aspx; a missing RoleName
                // throws on ToString and lands in the catch.
                if (System.Web.HttpContext.Current.Session["UserName"] != null && System.Web.HttpContext.Current.Request.QueryString["VisitID"] != null && Session["RoleName"].ToString() == "Doctor")
                {
                    lblUserID.Text = Session["UserID"].ToString();
                    BindGrid();
                    // Defaults the date to today in UTC; getData replaces it with the stored visit
                    // date when the visit row is found.
                    txtVisitDate.Text = DateTime.UtcNow.ToString("yyyy-MM-dd");
                    // Must be set before getData runs, because getData converts this label with
                    // Convert.ToInt64; a non-numeric VisitID throws and its message is shown by
                    // the catch.
                    lblVisitID.Text = Server.HtmlEncode(Request.QueryString["VisitID"].ToString());
                    // Applies the environment template for the list's initial selection before any
                    // saved record can overwrite it.
                    ddlEnvironment_SelectedIndexChanged(sender, e);
                    getData(sender, e);
                }

                else
                {
                    Response.Redirect("Dashboard.aspx");
                }

            }
            catch (Exception ex)
            {
                // ClearLabel blanks lblMsg and writes the exception text into lblError.
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }
    }
    #endregion
    #region User Functions

    public void BindGrid()
    {
    }

    public void getData(object sender, EventArgs e)
    {
        try
        {
            // Each returned row is written into the same controls, so if the query returns several
            // rows the last one's values remain.
            DataTable dt = Util.Select("Select * from VW_PatientVisit where VisitID=" + Convert.ToInt64(lblVisitID.Text));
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
                txtPastTreatment.Text = dr["prevtreat"].ToString();
                // Gender is selected only when Sex is non-empty; ClearSelection comes first
                // because a single-select DropDownList throws when a second item is marked
                // selected.
                if (dr["Sex"].ToString() != "")
                {
                    ddlGender.ClearSelection();
                    ddlGender.Items.FindByText(dr["Sex"].ToString()).Selected = true;
                }
                txtSpeciesType.Text = "Exotic Bird";
                txtAge.Text = dr["Age"].ToString();
                txtWeight.Text = dr["Weight"].ToString();
                txtAllergies.Text = dr["Allergies"].ToString();
                lblVisitStatus.Text = dr["VisitStatus"].ToString();
                lblDepartment.Text = dr["Department"].ToString();
                lblDepartmentID.Text = dr["DepartmentName"].ToString();

                //Getting current data for assessment
                DataTable dtEciticBirds = Util.Select("Select *,CONVERT(char(10), VisitDate, 126) as VisitDates,CONVERT(char(10), FollowUp, 126) as FollowUps from tbl_ExoticBirds where PatientID=" + Convert.ToInt64(lblPatientID.Text));
                // Cached in view state so getCurrentData, including calls from View_Click on later
                // postbacks, can filter it in memory instead of querying again.
                ViewState["dtExoticBirds"] = dtEciticBirds;
                RepeaterPatientVisit.DataSource = dtEciticBirds;
                RepeaterPatientVisit.DataBind();
                // Looks for this patient's record whose VisitDate equals today's UTC date as
                // yyyy-MM-dd. An empty result leaves the form in insert mode.
                string BirdEntryID = Util.SelectFromDataTable("BirdEntryID", dtEciticBirds, "PatientID=" + lblPatientID.Text + " and VisitDate='" + DateTime.UtcNow.ToString("yyyy-MM-dd") + "'");
                if (BirdEntryID != "")
                {
                    getCurrentData(BirdEntryID, sender, e);
                }

            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }

    /// <summary>
    /// Selects the item whose text matches; when no item matches, the current selection is left
    /// unchanged rather than cleared.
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
    /// Handles a list that has an "Other" entry backed by a free-text box. A known text is selected
    /// and its text box is hidden; for an unknown stored value such as "Bloody", "Other" is
    /// selected and the box is shown holding "Bloody". An empty value also takes the Other branch
    /// unless some item has empty text.
    /// </summary>
    public void bindDropdownList(DropDownList ddl, string text, TextBox txt)
    {
        if (ddl.Items.FindByText(text) != null)
        {
            ddl.ClearSelection();
            ddl.Items.FindByText(text).Selected = true;
            txt.Text = text;
            txt.Visible = false;
        }
        else
        {
            ddl.ClearSelection();
            ddl.Items.FindByText("Other").Selected = true;
            txt.Text = text;
            txt.Visible = true;
        }

    }

    /// <summary>
    /// Depends on ViewState["dtExoticBirds"], which getData fills, and puts BirdEntryID into the
    /// filter unquoted, so the ID must be numeric. The "Update" text set at the end is what
    /// btnSave_Click reads to choose the update path.
    /// </summary>
    public void getCurrentData(string BirdEntryID, object sender, EventArgs e)
    {
        DataTable dtExoticBirds = (DataTable)ViewState["dtExoticBirds"];
        DataRow[] foundRows = dtExoticBirds.Select("BirdEntryID=" + BirdEntryID);

        foreach (DataRow dr in foundRows)
        {
            lblID.Text = BirdEntryID.ToString();
            lblPatientID.Text = dr["PatientID"].ToString();
            txtVisitDate.Text = Util.getDateYYMMDD(dr["VisitDate"].ToString());
            txtComplaint.Text = dr["Complaint"].ToString();
            txtAssesment.Text = dr["Assesment"].ToString();
            txtAdvice.Text = dr["Advice"].ToString();
            txtFollowUpDate.Text = Util.getDateYYMMDD(dr["FollowUp"].ToString());
            lblDocID.Text = dr["DoctorID"].ToString();
            lblUserID.Text = dr["UserID"].ToString();
            lblVisitID.Text = dr["VisitID"].ToString();
            bindddl(ddlSpecies, dr["Species"].ToString());
            txtReproductiveHist.Text = dr["ReproductiveHist"].ToString();
            bindddl(ddlSource, dr["Source"].ToString());
            txtLengthOfOwner.Text = dr["LengthOfOwner"].ToString();
            txtPrevHistory.Text = dr["PrevHistory"].ToString();
            txtWhenPurchased.Text = dr["WhenPurchased"].ToString();
            bindddl(ddlEnvironment, dr["Environment"].ToString());
            // The handler writes a template into txtEnvironmentDetails, and the next line replaces
            // it with the saved details; if the two lines were swapped, the template would
            // overwrite the stored text.
            ddlEnvironment_SelectedIndexChanged(sender, e);
            txtEnvironmentDetails.Text = dr["EnvironmentDetails"].ToString();
            txtExposedToLight.Text = dr["ExposedToLight"].ToString();
            txtCleaningFreq.Text = dr["CleaningFreq"].ToString();
            txtInteraction.Text = dr["Interaction"].ToString();
            txtToxinsExposure.Text = dr["ToxinsExposure"].ToString();
            txtContactWithOtherBird.Text = dr["ContactWithOtherBird"].ToString();
            txtFeeding.Text = dr["Feeding"].ToString();
            txtWaterSource.Text = dr["WaterSource"].ToString();
            txtPrepnStoreMethod.Text = dr["PrepnStoreMethod"].ToString();
            txtBehaviourChanges.Text = dr["BehaviourChanges"].ToString();
            bindddl(ddlDischarge, dr["Discharge"].ToString());
            bindddl(ddlDyspned, dr["Dyspned"].ToString());
            bindDropdownList(ddlDropping, dr["Dropping"].ToString(), txtDropping);
            bindDropdownList(ddlTrauma, dr["Trauma"].ToString(), txtTrauma);
            txtPrevHistory.Text = dr["PrevHist"].ToString();
            txtTentDiag.Text = dr["TentDiag"].ToString();
            txtTreatment.Text = dr["Treatment"].ToString();
            txtPrimSigns.Text = dr["PrimSignObserved"].ToString();
            btnSave.Text = "Update";
        }
    }

    #endregion Methods To Display Values

    #region Methods Common Methods
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }
    /// <summary>
    /// Empties the first label and shows the message in the second; callers swap the arguments to
    /// put success text in lblMsg and errors in lblError.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }
    #endregion

    #region "Button Events"

    protected void btnSave_Click(object sender, EventArgs e)
    {

        try
        {
            // Indexes 0 to 36 are all filled below, so any added parameter needs a larger array.
            SqlParameter[] sqlParams = new SqlParameter[37];
            string Type = "Insert";
            // Must run before the parameters are built, so that empty Trauma and Dropping boxes
            // carry the dropdown choice.
            BindDDLToTextBox();
            // The mode comes from the button text, which getCurrentData or an earlier successful
            // save sets to "Update".
            if (btnSave.Text == "Update")
            {
                Type = "Update";
            }

            sqlParams[0] = new SqlParameter("@QueryType", Type);
            sqlParams[1] = new SqlParameter("@BirdEntryID", lblID.Text);
            sqlParams[2] = new SqlParameter("@PatientID", lblPatientID.Text);
            sqlParams[3] = new SqlParameter("@VisitDate", txtVisitDate.Text);
            sqlParams[4] = new SqlParameter("@Complaint", txtComplaint.Text);
            sqlParams[5] = new SqlParameter("@Assesment", txtAssesment.Text);
            sqlParams[6] = new SqlParameter("@Advice", txtAdvice.Text);
            sqlParams[7] = new SqlParameter("@FollowUp", txtFollowUpDate.Text);
            sqlParams[8] = new SqlParameter("@DoctorID", lblDocID.Text);
            sqlParams[9] = new SqlParameter("@UserID", lblUserID.Text);
            sqlParams[10] = new SqlParameter("@VisitID", lblVisitID.Text);
            sqlParams[11] = new SqlParameter("@Species", ddlSpecies.SelectedItem.Text);
            sqlParams[12] = new SqlParameter("@ReproductiveHist", txtReproductiveHist.Text);
            sqlParams[13] = new SqlParameter("@Source", ddlSource.SelectedItem.Text);
            sqlParams[14] = new SqlParameter("@LengthOfOwner", txtLengthOfOwner.Text);
            sqlParams[15] = new SqlParameter("@PrevHistory", txtPrevHistory.Text);
            sqlParams[16] = new SqlParameter("@WhenPurchased", txtWhenPurchased.Text);
            sqlParams[17] = new SqlParameter("@Environment", ddlEnvironment.SelectedItem.Text);
            sqlParams[18] = new SqlParameter("@EnvironmentDetails", txtEnvironmentDetails.Text);
            sqlParams[19] = new SqlParameter("@ExposedToLight", txtExposedToLight.Text);
            sqlParams[20] = new SqlParameter("@CleaningFreq", txtCleaningFreq.Text);
            sqlParams[21] = new SqlParameter("@Interaction", txtInteraction.Text);
            sqlParams[22] = new SqlParameter("@ToxinsExposure", txtToxinsExposure.Text);
            sqlParams[23] = new SqlParameter("@ContactWithOtherBird", txtContactWithOtherBird.Text);
            sqlParams[24] = new SqlParameter("@Feeding", txtFeeding.Text);
            sqlParams[25] = new SqlParameter("@WaterSource", txtWaterSource.Text);
            sqlParams[26] = new SqlParameter("@PrepnStoreMethod", txtPrepnStoreMethod.Text);
            sqlParams[27] = new SqlParameter("@BehaviourChanges", txtBehaviourChanges.Text);
            sqlParams[28] = new SqlParameter("@Discharge", ddlDischarge.SelectedItem.Text);
            sqlParams[29] = new SqlParameter("@Dyspned", ddlDyspned.SelectedItem.Text);
            sqlParams[30] = new SqlParameter("@Dropping", txtDropping.Text);
            sqlParams[31] = new SqlParameter("@Trauma", txtTrauma.Text);
            sqlParams[32] = new SqlParameter("@PrevHist", txtPrevHistory.Text);
            sqlParams[33] = new SqlParameter("@TentDiag", txtTentDiag.Text);
            sqlParams[34] = new SqlParameter("@Treatment", txtTreatment.Text);
            sqlParams[35] = new SqlParameter("@IPAddress", Util.getIpAddress());
            sqlParams[36] = new SqlParameter("@PrimSignObserved", txtPrimSigns.Text);

            DataTable dt = Util.ProcedureCallForSelect("Proc_tbl_ExoticBirds", sqlParams);
            // The first column of the first returned row is taken as the record ID; if no row
            // comes back, Rows[0] throws and the catch reports it.
            lblID.Text = dt.Rows[0][0].ToString();
            if (lblID.Text != "")
            {
                // Switching to Update makes the next click update this record instead of inserting
                // a second one.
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
        // Reloads with no query string; without VisitID, Page_Load then sends the user to
        // Dashboard.aspx.
        Response.Redirect("ExoticBirds.aspx");
    }

    #endregion "Button Events"
    protected void btnShow_Click(object sender, EventArgs e)
    {
        ModalPopupExtender1.Show();
    }

    protected void ddlEnvironment_SelectedIndexChanged(object sender, EventArgs e)
    {

        // Values "1" and "2" write a fill-in template and "3" empties the box; any other value
        // leaves the text as it is.
        if (ddlEnvironment.SelectedValue == "1")
        {
            txtEnvironmentDetails.Text = "Setup:- \n Position:- \n Size:- \n Type Of Metal Used in Construction:- \n :-";
        }

        if (ddlEnvironment.SelectedValue == "2")
        {
            txtEnvironmentDetails.Text = "Size:- \n Composition:- \n";
        }

        if (ddlEnvironment.SelectedValue == "3")
        {
            txtEnvironmentDetails.Text = "";
        }
    }

    protected void View_Click(object sender, EventArgs e)
    {
        // The clicked row's button carries its BirdEntryID in CommandArgument, which is passed to
        // getCurrentData.
        string id = (sender as System.Web.UI.WebControls.Button).CommandArgument;
        var nm = (sender as System.Web.UI.WebControls.Button).NamingContainer;
        getCurrentData(id, sender, e);
    }

    protected void btnAppointmentPanelClose_Click(object sender, EventArgs e)
    {
        ModalPopupExtender1.Hide();
    }

    protected void ddlDropping_SelectedIndexChanged(object sender, EventArgs e)
    {
        changeVisible(ddlDropping, txtDropping, DroppingOther);
    }
    protected void ddlTrauma_SelectedIndexChanged(object sender, EventArgs e)
    {

        changeVisible(ddlTrauma, txtTrauma, TraumaOther);
    }
    public void BindDDLToTextBox()
    {
        // Only an empty box takes the dropdown text, so text typed for "Other" is kept.
        if (txtTrauma.Text == "")
            txtTrauma.Text = ddlTrauma.SelectedItem.Text;
        if (txtDropping.Text == "")
            txtDropping.Text = ddlDropping.SelectedItem.Text;
    }
    /// <summary>
    /// Choosing "Other" shows the panel and leaves the box content for the user to type. Any other
    /// choice copies the item text into the box and hides the panel, so the box always holds the
    /// value that btnSave_Click saves.
    /// </summary>
    public void changeVisible(DropDownList ddl, TextBox txt, Panel pnl)
    {
        if (ddl.SelectedItem.Text == "Other")
        {
            pnl.Visible = true;
        }
        else
        {
            txt.Text = ddl.SelectedItem.Text;
            pnl.Visible = false;
        }
    }
}
