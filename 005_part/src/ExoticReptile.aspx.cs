/*
 * Shows and saves a doctor's reptile-visit examination form in ASP.NET Web Forms. On first load it
 * checks the session and the doctor role, then fills the species list, loads the visit from
 * VW_PatientVisit and lists the patient's earlier tbl_ExoticReptile entries in a repeater. If an
 * entry exists for today's UTC date, or the user picks one with View, getCurrentData loads it into
 * the form and switches the save button to "Update". Lookup tables and query results are kept in
 * ViewState between postbacks. Saving sends all fields to Proc_tbl_ExoticReptile, which returns
 * the entry ID.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Net;

public partial class ExoticReptile : System.Web.UI.Page
{
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    /// <summary>
    /// Runs its checks only on the first GET, because later postbacks keep control state in
    /// ViewState. A session with one key or fewer, or without UserName, goes to the login page. A
    /// Doctor with a VisitID in the query string gets the form; anyone else goes to the dashboard.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {

                if (System.Web.HttpContext.Current.Session.Keys.Count <= 1 || System.Web.HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");                  
                }
                else
                {
                    if (System.Web.HttpContext.Current.Session["UserName"] != null && System.Web.HttpContext.Current.Request.QueryString["VisitID"] != null && Session["RoleName"].ToString() == "Doctor")
                    {
                        // BindGrid must run before getData, because getData selects species by
                        // value and then filters breeds through ViewState["dtBreedMasterMain"],
                        // which BindGrid fills.
                        lblUserID.Text = Session["UserID"].ToString();
                        BindGrid();
                        // Today's UTC date is only a default; getData replaces it with the stored
                        // visit date when a row is found.
                        txtVisitDate.Text = DateTime.UtcNow.ToString("yyyy-MM-dd");
                        // The ID is HTML-encoded before it goes into the label. getData then reads
                        // it back and parses it as a number.
                        lblVisitID.Text = Server.HtmlEncode(Request.QueryString["VisitID"].ToString());
                        getData(sender, e);
                    }
                    else
                    {
                        Response.Redirect("Dashboard.aspx");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a missing session key such as RoleName, is shown in
                // lblError, and lblMsg is cleared.
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }
    }
    /// <summary>
    /// Loads the visit into the form, then loads the patient's reptile history. If a history entry
    /// has today's date, that entry is loaded for editing. Any failure goes to lblError through the
    /// catch.
    /// </summary>
    public void getData(object sender, EventArgs e)
    {
        try
        {
            long visitID;
            // If the label text is not a number, TryParse leaves visitID at 0, so the query looks
            // for VisitID=0.
            long.TryParse(lblVisitID.Text, out visitID);
            DataTable Patient = Util.Select("Select * from VW_PatientVisit where VisitID=" + visitID);
            // The visit table is kept in ViewState so it can be read on later postbacks.
            ViewState["dtVisit"] = Patient;
            foreach (DataRow dr in Patient.Rows)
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
                    // FindByText returns null when the stored sex is not an item, which throws and
                    // stops filling the form, so the catch shows the error.
                    ddlGender.Items.FindByText(dr["Sex"].ToString()).Selected = true;
                }
                if (dr["SpeciesID"].ToString() != "")
                {
                    ddlSpeciesType.ClearSelection();
                    ddlSpeciesType.Items.FindByValue(dr["SpeciesID"].ToString()).Selected = true;
                    // The handler is called here to rebind ddlBreed to the breeds of the chosen
                    // species. The BreedID lookup below only finds items in that filtered list.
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
                // This overwrites the DepartmentName value written to lblDepartment earlier with
                // the Department column.
                lblDepartment.Text = dr["Department"].ToString();
                lblDepartmentID.Text = dr["DepartmentName"].ToString();
                // CONVERT style 126 with char(10) gives ISO dates trimmed to yyyy-MM-dd, for
                // example 2024-03-05, for display in the repeater.
                DataTable dt1 = Util.Select("Select *,CONVERT(char(10), VisitDate, 126) as VisitDates,CONVERT(char(10), FollowUp, 126) as FollowUps from tbl_ExoticReptile where PatientID=" + lblPatientID.Text);
                // Cached for getCurrentData, which filters this table instead of querying again
                // when View is clicked.
                ViewState["dtExoticReptile"] = dt1;
                RepeaterPatientVisit.DataSource = dt1;
                RepeaterPatientVisit.DataBind();
                
                // The filter matches VisitDate against today's UTC date in yyyy-MM-dd form. An
                // empty result means no entry exists today, so the form stays in insert mode.
                string Dt1 = Util.SelectFromDataTable("ReptileEntryID", dt1, "PatientID=" + lblPatientID.Text + " and VisitDate='" + DateTime.UtcNow.ToString("yyyy-MM-dd") + "'");
                if (Dt1 != "")
                {
                    getCurrentData(Dt1, sender, e);
                }
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }
    /// <summary>
    /// Selects the item whose text matches the stored value. If none matches, including an empty
    /// value, the current selection stays unchanged.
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
    /// Restores a dropdown that has an "Other" free-text box. A known value is selected and copied
    /// into the hidden box. An unknown value such as "Cloudy" selects "Other" and shows "Cloudy" in
    /// the visible box. The box always holds the text that btnSave_Click sends.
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
            // This throws if the list has no "Other" item.
            ddl.Items.FindByText("Other").Selected = true;
            txt.Text = text;
            txt.Visible = true;
        }
    }
    /// <summary>
    /// Fills the form from one row of the cached ViewState["dtExoticReptile"] table, so getData
    /// must have run earlier in this page's life. ReptileEntryID is used as a numeric filter value.
    /// </summary>
    public void getCurrentData(string ReptileEntryID, object sender, EventArgs e)
    {
        DataTable dtCur = (DataTable)ViewState["dtExoticReptile"];
        DataRow[] dr1 = dtCur.Select("ReptileEntryID=" + ReptileEntryID);
        foreach (DataRow dr in dr1)
        {
            lblID.Text = dr["ReptileEntryID"].ToString();
            lblPatientID.Text = dr["PatientID"].ToString();
            txtVisitDate.Text = Util.getDateYYMMDD(dr["VisitDate"].ToString()); ;
            txtComplaint.Text = dr["Complaint"].ToString();
            txtAssesment.Text = dr["Assesment"].ToString();
            txtAdvice.Text = dr["Advice"].ToString();
            txtFollowUpDate.Text = Util.getDateYYMMDD(dr["FollowUp"].ToString()); ;
            lblDocID.Text = dr["DoctorID"].ToString();
            lblUserID.Text = dr["UserID"].ToString();
            // VisitID and UserID come from the stored entry, so an update keeps the original visit
            // and user rather than the current session's values.
            lblVisitID.Text = dr["VisitID"].ToString();
            txtAllergies.Text = dr["Allergies"].ToString();
            txtPrimSigns.Text = dr["PriObservation"].ToString();
            bindddl(ddlChangesInApetite, dr["ApetiteChanges"].ToString());
            bindDropdownList(ddlDischarge, dr["Discharge"].ToString(), txtDischargeOther);
            bindDropdownList(ddlEyes, dr["Eyes"].ToString(), txtEyesOther);
            bindDropdownList(ddlBreathing, dr["Breathing"].ToString(), txtBreathingOther);
            bindDropdownList(ddlFaces, dr["Faces"].ToString(), txtFacesOther);
            bindDropdownList(ddlShell, dr["Shell"].ToString(), txtShellOther);
            bindDropdownList(ddlHousing, dr["Housing"].ToString(), txtHousingOther);
            bindDropdownList(ddlBottomSubstrate, dr["BottomSubstrate"].ToString(), txtBottomSubstract);
            bindDropdownList(ddlFoodType, dr["FoodOffered"].ToString(), txtFoodOther);           
            bindDropdownList(ddlBoxes, dr["HidingBoxes"].ToString(), txtHidingBoxes);
            bindddl(ddlHeatSource, dr["HeatSource"].ToString());
            bindddl(ddlWaterContainer, dr["ShallowWaterContainer"].ToString());           
            txtTrauma.Text = dr["Trauma"].ToString();
            txtTankSetup.Text = dr["TankSetup"].ToString();
            txtPastTreatment.Text = dr["PrevTreatment"].ToString();
            txtTankCleaning.Text = dr["FreqCleaingTank"].ToString();
            bindddl(ddlFoodIntake, dr["FoodIntake"].ToString());
            txtFeedFreq.Text = dr["FeedingFreq"].ToString();            
            bindddl(ddlChangeInFood, dr["ChangesInFood"].ToString());
            txtTentDiag.Text = dr["TentDiag"].ToString();
            txtTreatment.Text = dr["Treatment"].ToString();
            txtExposureTime.Text = dr["ExposureTime"].ToString();
            // Setting the caption to "Update" is what makes btnSave_Click send QueryType Update
            // with this lblID.
            btnSave.Text = "Update";
        }
    }
    /// <summary>
    /// Caches the full breed list for species filtering and binds the species dropdown with
    /// SpeciesID as the value.
    /// </summary>
    public void BindGrid()
    {
        DataTable dt = Util.ForStoredProcedure("ProcGetBreedMaster");
        ViewState["dtBreedMasterMain"] = dt;

        DataTable dt1 = Util.ForStoredProcedure("ProcGetSpeciesMaster");
        ViewState["dtSpeciesMaster"] = dt1;
        ddlSpeciesType.DataSource = dt1;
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
    /// Empties the first label and puts the message in the second. Callers swap the order, so
    /// success text goes to lblMsg and errors go to lblError, and only one of them shows text.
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
            // The array size must match the 36 parameters filled below (indexes 0 to 35). An
            // unfilled slot would be passed as null.
            SqlParameter[] param = new SqlParameter[36];
            String Type = "Insert";
            // Copies dropdown selections into any empty "Other" text boxes first. Several
            // parameters are read from those boxes, not from the dropdowns.
            BindDDLToTextBox();
            if (btnSave.Text == "Update")
            {
                Type = "Update";
            }
            param[0] = new SqlParameter("@QueryType", Type);
            // On insert, lblID may be empty; the procedure's returned ID is written back to it
            // below.
            param[1] = new SqlParameter("@ReptileEntryID", lblID.Text);
            param[2] = new SqlParameter("@PatientID", lblPatientID.Text);
            param[3] = new SqlParameter("@VisitDate", txtVisitDate.Text);
            param[4] = new SqlParameter("@Complaint", txtComplaint.Text);
            param[5] = new SqlParameter("@Assesment", txtAssesment.Text);
            param[6] = new SqlParameter("@Advice", txtAdvice.Text);
            param[7] = new SqlParameter("@FollowUp", txtFollowUpDate.Text);
            param[8] = new SqlParameter("@DoctorID", lblDocID.Text);
            param[9] = new SqlParameter("@UserID", lblUserID.Text);
            param[10] = new SqlParameter("@VisitID", lblVisitID.Text);
            param[11] = new SqlParameter("@Allergies", txtAllergies.Text);
            param[12] = new SqlParameter("@PriObservation", txtPrimSigns.Text);
            // These dropdowns have no free-text box, so their selected text is sent directly.
            param[13] = new SqlParameter("@ApetiteChanges", ddlChangesInApetite.SelectedItem.Text);
            param[14] = new SqlParameter("@Discharge", txtDischargeOther.Text);
            param[15] = new SqlParameter("@Eyes", txtEyesOther.Text);
            param[16] = new SqlParameter("@Breathing", txtBreathingOther.Text);
            param[17] = new SqlParameter("@Faces", txtFacesOther.Text);
            param[18] = new SqlParameter("@Shell", txtShellOther.Text);
            param[19] = new SqlParameter("@Trauma", txtTrauma.Text);
            param[20] = new SqlParameter("@PrevTreatment", txtPastTreatment.Text);
            param[21] = new SqlParameter("@Housing", txtHousingOther.Text);
            param[22] = new SqlParameter("@TankSetup", txtTankSetup.Text);
            param[23] = new SqlParameter("@BottomSubstrate",txtBottomSubstract.Text);
            param[24] = new SqlParameter("@HidingBoxes", txtHidingBoxes.Text);
            param[25] = new SqlParameter("@HeatSource", ddlHeatSource.SelectedItem.Text);
            // The water container value is sent from its text box, which changeVisible or
            // BindDDLToTextBox fills.
            param[26] = new SqlParameter("@ShallowWaterContainer",txtWaterContainer.Text);
            param[27] = new SqlParameter("@FreqCleaingTank", txtTankCleaning.Text);
            param[28] = new SqlParameter("@FoodIntake", ddlFoodIntake.SelectedItem.Text);
            param[29] = new SqlParameter("@FeedingFreq", txtFeedFreq.Text);
            param[30] = new SqlParameter("@FoodOffered",txtFoodOther.Text);
            param[31] = new SqlParameter("@ChangesInFood", ddlChangeInFood.SelectedItem.Text);
            param[32] = new SqlParameter("@TentDiag", txtTentDiag.Text);
            param[33] = new SqlParameter("@Treatment", txtTreatment.Text);
            param[34] = new SqlParameter("@IPAddress", Util.getIpAddress());
            param[35] = new SqlParameter("@ExposureTime", txtExposureTime.Text);
            DataTable dt = Util.ProcedureCallForSelect("Proc_tbl_ExoticReptile", param);
            // The first cell of the first returned row is taken as the entry ID. If no row comes
            // back, this line throws and the catch shows the error.
            lblID.Text = dt.Rows[0][0].ToString();
            if (lblID.Text != "")
            {
                // Later saves on this page update the same entry instead of inserting a new one.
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
 
    /// <summary>
    /// Fills each empty free-text box with its dropdown's selected text. A box that already holds
    /// typed "Other" text or a copied value is left alone. This throws if a dropdown has no
    /// selected item.
    /// </summary>
    public void BindDDLToTextBox()
    {
        if(txtFoodOther.Text == "")
        {
            txtFoodOther.Text = ddlFoodType.SelectedItem.Text;
        }
        if (txtDischargeOther.Text == "")
        {
            txtDischargeOther.Text = ddlDischarge.SelectedItem.Text;
        }
        if (txtEyesOther.Text == "")
        {
            txtEyesOther.Text = ddlEyes.SelectedItem.Text;
        }
        if (txtBreathingOther.Text == "")
        {
            txtBreathingOther.Text = ddlBreathing.SelectedItem.Text;
        }
        if (txtFacesOther.Text == "")
        {
            txtFacesOther.Text = ddlFaces.SelectedItem.Text;
        }
        if (txtShellOther.Text == "")
        {
            txtShellOther.Text = ddlShell.SelectedItem.Text;
        }
        if (txtHousingOther.Text == "")
        {
            txtHousingOther.Text = ddlHousing.SelectedItem.Text;
        }
        if (txtBottomSubstract.Text == "")
        {
            txtBottomSubstract.Text = ddlBottomSubstrate.SelectedItem.Text;
        }
        if (txtFoodOther.Text == "")
        {
            txtFoodOther.Text = ddlFoodType.SelectedItem.Text;
        }
        if (txtHidingBoxes.Text == "")
        {
            txtHidingBoxes.Text = ddlBoxes.SelectedItem.Text;
        }
        if (txtWaterContainer.Text == "")
        {
            txtWaterContainer.Text = ddlWaterContainer.SelectedItem.Text;
        }
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Redirects to the bare page URL, so the request is a fresh GET that drops all ViewState
        // and entered values.
        Response.Redirect("ExoticReptile.aspx");
    }
    protected void btnShow_Click(object sender, EventArgs e)
    {
        // Opens the AJAX Control Toolkit modal popup; btnAppointmentPanelClose_Click hides it.
        ModalPopupExtender1.Show();
    }
    protected void ddlDischarge_SelectedIndexChanged(object sender, EventArgs e)
    {
        changeVisible(ddlDischarge, txtDischargeOther);
    }
    protected void ddlEyes_SelectedIndexChanged(object sender, EventArgs e)
    {
        changeVisible(ddlEyes, txtEyesOther);
    }
    protected void ddlBreathing_SelectedIndexChanged(object sender, EventArgs e)
    {
        changeVisible(ddlBreathing, txtBreathingOther);
    }
    protected void ddlFaces_SelectedIndexChanged(object sender, EventArgs e)
    {
        changeVisible(ddlFaces, txtFacesOther);
    }
    protected void ddlShell_SelectedIndexChanged(object sender, EventArgs e)
    {
        changeVisible(ddlShell, txtShellOther);
    }
    protected void ddlHousing_SelectedIndexChanged(object sender, EventArgs e)
    {
        changeVisible(ddlHousing, txtHousingOther);
    }
    protected void ddlBottomSubstrate_SelectedIndexChanged(object sender, EventArgs e)
    {
        changeVisible(ddlBottomSubstrate, txtBottomSubstract);
    }
    /// <summary>
    /// Shared by the dropdowns that have "Other" boxes. Choosing "Other" shows the box and keeps
    /// its current text for editing. Any other choice copies the choice into the box and hides it,
    /// so the box always carries the value to save.
    /// </summary>
    public void changeVisible(DropDownList ddl, TextBox txt)
    {
        if (ddl.SelectedItem.Text == "Other")
        {
            txt.Visible = true;
        }
        else
        {
            txt.Text = ddl.SelectedItem.Text;
            txt.Visible = false;
        }
    }
    protected void ddlBoxes_SelectedIndexChanged(object sender, EventArgs e)
    {
        changeVisible(ddlBoxes, txtHidingBoxes);
    }
    protected void ddlWaterContainer_SelectedIndexChanged(object sender, EventArgs e)
    {
        changeVisible(ddlWaterContainer, txtWaterContainer);
    }
    /// <summary>
    /// Works like changeVisible, but also shows or hides the surrounding DivOtherFood container
    /// with the box.
    /// </summary>
    protected void ddlFoodType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlFoodType.SelectedItem.Text == "Other")
        {
            txtFoodOther.Visible = true;
            DivOtherFood.Visible = true;
        }
        else
        {
            txtFoodOther.Text = ddlFoodType.SelectedItem.Text;
            txtFoodOther.Visible = false;
            DivOtherFood.Visible = false;
        }
    }
    protected void btnAppointmentPanelClose_Click(object sender, EventArgs e)
    {
        ModalPopupExtender1.Hide();
    }
    /// <summary>
    /// Each repeater row's button carries its ReptileEntryID in CommandArgument. That ID loads the
    /// chosen past entry into the form and switches saving to update mode.
    /// </summary>
    protected void View_Click(object sender, System.EventArgs e)
    {
        String val = (sender as Button).CommandArgument;
        RepeaterItem itm = (sender as Button).NamingContainer as RepeaterItem;
        getCurrentData(val, sender, e);
    }
    protected void ddlSpeciesType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Reads the breed master cached by BindGrid, so this works on postbacks without another
        // database call.
        DataTable dt = (DataTable)ViewState["dtBreedMasterMain"];
        // The selected value is placed in the filter as a number, for example "SpeciesID=3".
        DataRow[] rows = dt.Select("SpeciesID=" + ddlSpeciesType.SelectedValue);
        // CopyToDataTable throws on an empty row set, so Clone supplies an empty table with the
        // same columns. The breed list then binds empty instead of failing.
        DataTable dt1 = rows.Length > 0 ? rows.CopyToDataTable() : dt.Clone();
        ddlBreed.DataSource = dt1;
        ddlBreed.DataTextField = "Breed";
        ddlBreed.DataValueField = "BreedID";
        ddlBreed.DataBind();
    }
}
