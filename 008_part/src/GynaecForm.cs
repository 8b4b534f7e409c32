/*
 * Records gynaecological examination entries against an existing patient visit. On the first load
 * it checks the session, requires a VisitID query value and the Doctor role, fills the species
 * list and caches the breed table, then loads the visit and the patient's earlier gynaec entries
 * into ViewState and the form. If an entry already exists for the visit date, its values fill the
 * form and the save button's text becomes "Update". btnSave_Click reads that text to choose
 * between insert and update. A save also updates the visit record and, on insert, adds a follow-up
 * row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using UtilFunction;
using System.Data.SqlClient;
public partial class GynaecForm : System.Web.UI.Page
{
    /// <summary>
    /// One helper instance serves every query, date format and IP lookup on this page; it is
    /// created again for each request.
    /// </summary>
    UtilFunctions Util = new UtilFunctions();

    /// <summary>
    /// All setup runs only on the first request; postbacks rely on ViewState and the control state
    /// that ASP.NET restores.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!(IsPostBack))
        {

            try
            {

                // A session with fewer than two keys, or with no UserName, counts as not logged
                // in; the redirect ends the request, so the checks below are not reached.
                if ((Session.Keys.Count <= 1) || (HttpContext.Current.Session["UserName"] == null))
                {
                    Response.Redirect("LoginPage.aspx");
                }

                // The form opens only for a Doctor who comes with a VisitID in the query string;
                // anyone else goes to the dashboard.
                if (HttpContext.Current.Session["UserName"] != null && HttpContext.Current.Request.QueryString["VisitID"] != null && Session["RoleName"].ToString()=="Doctor")
                {
                    lblUserID.Text = Session["UserID"].ToString();
                    // BindGrid must run before getData, because getData selects species by value
                    // and filters the breed table that BindGrid caches.
                    BindGrid();
                    // Today's UTC date in yyyy-MM-dd form is only a default; getData replaces it
                    // with the stored visit date.
                    txtVisitDate.Text = DateTime.UtcNow.ToString("yyyy-MM-dd");
                    // The encoded id is kept in a label so that later postbacks, saves and the
                    // print link can read it.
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
                // Any failure leaves lblMsg empty and shows the exception message in lblError.
                ClearLabel(lblMsg, lblError, ex.Message);
            }

        }

    }

    #region [GRID BIND]

    /// <summary>
    /// The full breed table goes into ViewState so that ddlSpeciesType_SelectedIndexChanged can
    /// filter it on later postbacks without another query. The species list shows Species and posts
    /// SpeciesID as its value.
    /// </summary>
    public void BindGrid()
    {
        DataTable dt = Util.ForStoredProcedure("ProcGetBreedMaster");
        ViewState["dtBreedMasterMain"] = dt;

        DataTable dtSpecies = Util.ForStoredProcedure("ProcGetSpeciesMaster");
        ViewState["dtSpeciesMaster"] = dtSpecies;
        ddlSpeciesType.DataSource = dtSpecies;
        ddlSpeciesType.DataTextField = "Species";
        ddlSpeciesType.DataValueField = "SpeciesID";
        ddlSpeciesType.DataBind();

    }
    #endregion

    #region [ADD AND UPDATE DATA]



    public void getData(object sender, EventArgs e)
    {
        try
        {

            long visitId;
            // If the label is not a number, TryParse leaves visitId at 0, and the form keeps its
            // defaults when no row matches.
            long.TryParse(lblVisitID.Text, out visitId);
            string sql = "Select * from VW_PatientVisit where VisitID=" + visitId + "";
            DataTable dtPatVisit = Util.Select(sql);
            ViewState["dtVisit"] = dtPatVisit;
            // Each returned row writes to the same controls, so if there are several rows the last
            // one wins.
            foreach (DataRow dr in dtPatVisit.Rows)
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
                txtTotalBill.Text = dr["TotalBill"].ToString();
                txtCharges.Text = dr["Charges"].ToString();
                // Empty values are skipped. A non-empty stored text must match a list item
                // exactly, because the result of FindByText is used directly.
                if (dr["Sex"].ToString() != "")
                {
                    this.ddlGender.ClearSelection();
                    this.ddlGender.Items.FindByText(dr["Sex"].ToString()).Selected = true;
                }

                if (dr["SpeciesID"].ToString() != "")
                {
                    this.ddlSpeciesType.ClearSelection();
                    this.ddlSpeciesType.Items.FindByValue(dr["SpeciesID"].ToString()).Selected = true;
                    // The species handler rebinds ddlBreed to that species' breeds. This must
                    // happen before the BreedID lookup below, or the breed would be searched in
                    // the wrong list.
                    ddlSpeciesType_SelectedIndexChanged(sender, e);

                    ddlAnimalType.ClearSelection();
                    this.ddlAnimalType.Items.FindByText(dr["SpeciesType"].ToString()).Selected = true;
                    // The animal type decides which of the Small and Large panels is shown.
                    ddlAnimalType_SelectedIndexChanged(sender, e);
                }

                if (dr["BreedID"].ToString() != "")
                {
                    this.ddlBreed.ClearSelection();
                    this.ddlBreed.Items.FindByValue(dr["BreedID"].ToString()).Selected = true;
                }
                txtAge.Text = dr["Age"].ToString();
                txtWeight.Text = dr["Weight"].ToString();
                txtAllergies.Text = dr["Allergies"].ToString();
                lblVisitStatus.Text = dr["VisitStatus"].ToString();
                // lblDepartment is assigned again here from Department, replacing the
                // DepartmentName value set earlier; VisitEntry sends these labels as @Department
                // and @DepartmentName.
                lblDepartment.Text = dr["Department"].ToString();
                lblDepartmentID.Text = dr["DepartmentName"].ToString();


                // CONVERT to char(10) with style 126 keeps only the yyyy-mm-dd part of VisitDate,
                // and FollowUp is returned under the name FollowUps.
                string sql_Obstetric = "Select *,CONVERT(char(10), VisitDate, 126) as VisitDate,CONVERT(char(10), FollowUp, 126) as FollowUps from tbl_GynacEntry where PatientID=" + lblPatientID.Text + "";
                DataTable dtGynacHist = Util.Select(sql_Obstetric);
                // The table is cached so that GetCurrentData can filter entries on any postback
                // without a new query.
                ViewState["dtGynac"] = dtGynacHist;

                RepeaterPatientVisit.DataSource = dtGynacHist;
                RepeaterPatientVisit.DataBind();
                string currentVisitID;
                // Finds the entry for this patient on the shown visit date. An empty result is
                // treated as no entry yet, which leaves the form in insert mode.
                currentVisitID = Util.SelectFromDataTable("GynacID", dtGynacHist, "PatientID=" + lblPatientID.Text + " and VisitDate='" + Util.getDateYYMMDD(txtVisitDate.Text) + "'");
                if (currentVisitID != "")
                {
                    GetCurrentData(currentVisitID);

                }

                // Save is hidden unless the visit date equals today's date, so entries from
                // earlier visits can only be viewed.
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
    protected void View_Click(object sender, EventArgs e)
    {
        // The clicked button's CommandArgument is taken as a GynacID, and that entry is loaded
        // from the cached table.
        Button btndata = (Button)(sender);
        String ID = btndata.CommandArgument;
        GetCurrentData(ID);
    }

    public void GetCurrentData(string GynacEntry)
    {
        DataTable dtStock = (DataTable)ViewState["dtGynac"];
        // The id goes into the filter expression without quotes, so it must be numeric text.
        DataRow[] dtFilter = dtStock.Select("GynacID=" + GynacEntry + "");


        foreach (DataRow dr in dtFilter)//Used to retrieve data from datatbale row by row
        {
            // lblID holds the entry id that btnSave_Click sends as @GynacID.
            lblID.Text = GynacEntry;
            txtComplaint.Text = dr["PrimComplaint"].ToString();

            if (dr["CurrentStatus"].ToString() != "")
            {
                this.ddlCurStatus.ClearSelection();
                this.ddlCurStatus.Items.FindByText(dr["CurrentStatus"].ToString()).Selected = true;
            }
            txtLastHeat.Text = Util.getDateYYMMDD(dr["LastHeat"].ToString());
            // Unlike the other lists, a heat cycle value that is not in the list is tolerated
            // here, and the current selection stays.
            ListItem heatCycle = this.ddlHeatCycleStatus.Items.FindByText(dr["HeatCycle"].ToString());
            if (heatCycle != null)
            {
                this.ddlHeatCycleStatus.ClearSelection();
                heatCycle.Selected = true;
            }
            txtOtherDetails.Text = dr["HeatDetailsOther"].ToString();
            txtMilkYeild.Text = dr["MilkYeild"].ToString();
            txtStage.Text = dr["StageOfPreg"].ToString();
            txtNoPreg.Text = dr["NoOfPreg"].ToString();

            if (dr["LastCalving"].ToString() != "")
            {
                this.ddlLastCalving.ClearSelection();
                this.ddlLastCalving.Items.FindByText(dr["LastCalving"].ToString()).Selected = true;
            }
            txtCalvingDetails.Text = dr["CalvingDetails"].ToString();
            txtHistAI.Text = dr["AIHistory"].ToString();
            txtAssesment.Text = dr["Assesment"].ToString();
            txtTentativeDiag.Text = dr["TentativeDiag"].ToString();
            txtTreatment.Text = dr["Treatment"].ToString();
            txtAdvice.Text = dr["Advice"].ToString();
            txtFollowUpDate.Text = Util.getDateYYMMDD(dr["FollowUp"].ToString());
            txtMatingHist.Text = dr["MatingHistory"].ToString();
            if (dr["Apetite"].ToString() != "")
            {
                this.ddlApetite.ClearSelection();
                this.ddlApetite.Items.FindByText(dr["Apetite"].ToString()).Selected = true;
            }
            txtOtherMating.Text = dr["OtherPregSymp"].ToString();
            // The comma-joined symptom text is turned back into checkbox ticks.
            setSecurity(dr["OtherSymptoms"].ToString());


            if (dr["PrevPregCount"].ToString() != "")
            {
                this.ddlPregPrevCount.ClearSelection();
                this.ddlPregPrevCount.Items.FindByText(dr["PrevPregCount"].ToString()).Selected = true;
            }

            if (dr["PrevPregHist"].ToString() != "")
            {
                this.ddlPrevPreg.ClearSelection();
                this.ddlPrevPreg.Items.FindByText(dr["PrevPregHist"].ToString()).Selected = true;
            }
            txtPartDuration.Text = dr["DurtaionLastPart"].ToString();
            txtHeatCycleInterval.Text = dr["HeatCycleInterval"].ToString();
            txtMisc.Text = dr["Miscellaneous"].ToString();

            // This text is the mode flag btnSave_Click reads, so the next save updates the entry
            // in lblID.
            btnSave.Text = "Update";

        }
    }
    #endregion

    /// <summary>
    /// Splits on commas and ticks each checkbox whose text matches a piece exactly. Pieces are not
    /// trimmed, so "A, B" looks for " B", and pieces with no matching item are ignored. Ticks
    /// already present are not cleared.
    /// </summary>
    public void setSecurity(string str)
    {
        string[] strTest = str.Split(',');
        for (int i = 0; i < strTest.Length; i++)
        {

            if (ddlOtherSympotms.Items.FindByText(strTest[i]) != null)
            {
                this.ddlOtherSympotms.Items.FindByText(strTest[i]).Selected = true;

            }

        }
    }

    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }
    /// <summary>
    /// Empties the first label and writes the message to the second. Callers swap the arguments, so
    /// errors land in lblError and successes in lblMsg.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }


    /// <summary>
    /// Does the reverse of setSecurity. The loop puts a comma before each selected text, e.g.
    /// ",A,B", and that string is passed through Util.RemoveComma before it is returned.
    /// </summary>
    public string getBioSecurity()
    {
        string str = "";
        foreach (ListItem item in this.ddlOtherSympotms.Items)
        {
            if (item.Selected)
            {
                str = str + "," + item.Text;
            }
        }
        str = Util.RemoveComma(str);
        return str;
    }

    /// <summary>
    /// Adds a follow-up record for the visit, using the date typed in txtFollowUpDate.
    /// </summary>
    public void FollowUp()
    {
        try
        {
            SqlParameter[] sqlpara = new SqlParameter[5];
            string qtype = "Insert";
            sqlpara[0] = new SqlParameter("@QueryType", qtype);
            sqlpara[1] = new SqlParameter("@VisitID", lblVisitID.Text);
            sqlpara[2] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            sqlpara[3] = new SqlParameter("@UserID", lblUserID.Text);
            sqlpara[4] = new SqlParameter("@IPAddress", Util.getIpAddress());
            Util.ProcedureCallForSelect("Proc_tbl_FollowUpInsert", sqlpara);
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            // Rethrowing lets btnSave_Click's catch show the message and skip the steps after this
            // call.
            throw;
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {

            // The array size must match the 36 slots filled below; a new parameter needs a larger
            // size.
            SqlParameter[] sqlpara = new SqlParameter[36];
            string qtype = "Insert";
            if (btnSave.Text == "Update")
            {
                qtype = "Update";
            }
            sqlpara[0] = new SqlParameter("@QueryType", qtype);
            sqlpara[1] = new SqlParameter("@GynacID", lblID.Text);
            sqlpara[2] = new SqlParameter("@PatientID", lblPatientID.Text);
            sqlpara[3] = new SqlParameter("@OwnerID", lblOwnerID.Text);
            sqlpara[4] = new SqlParameter("@PrimComplaint", txtComplaint.Text);
            sqlpara[5] = new SqlParameter("@CurrentStatus", ddlCurStatus.SelectedItem.Text);
            sqlpara[6] = new SqlParameter("@LastHeat", txtLastHeat.Text);
            sqlpara[7] = new SqlParameter("@HeatCycle", ddlHeatCycleStatus.SelectedItem.Text);
            sqlpara[8] = new SqlParameter("@HeatDetailsOther", txtOtherDetails.Text);
            sqlpara[9] = new SqlParameter("@MilkYeild", txtMilkYeild.Text);
            sqlpara[10] = new SqlParameter("@StageOfPreg", txtStage.Text);
            sqlpara[11] = new SqlParameter("@NoOfPreg", txtNoPreg.Text);

            sqlpara[12] = new SqlParameter("@LastCalving", ddlLastCalving.SelectedItem.Text);
            sqlpara[13] = new SqlParameter("@CalvingDetails", txtCalvingDetails.Text);
            sqlpara[14] = new SqlParameter("@AIHistory", txtHistAI.Text);
            sqlpara[15] = new SqlParameter("@Assesment", txtAssesment.Text);
            sqlpara[16] = new SqlParameter("@TentativeDiag", txtTentativeDiag.Text);
            sqlpara[17] = new SqlParameter("@Treatment", txtTreatment.Text);
            sqlpara[18] = new SqlParameter("@Advice", txtAdvice.Text);
            sqlpara[19] = new SqlParameter("@FollowUp", txtFollowUpDate.Text);
            // DoctorID is taken from the logged-in user, not from lblDocID loaded with the visit.
            sqlpara[20] = new SqlParameter("@DoctorID", lblUserID.Text);
            sqlpara[21] = new SqlParameter("@MatingHistory", txtMatingHist.Text);

            sqlpara[22] = new SqlParameter("@Apetite", ddlApetite.SelectedItem.Text);
            sqlpara[23] = new SqlParameter("@OtherPregSymp", txtOtherMating.Text);
            sqlpara[24] = new SqlParameter("@PrevPregCount", ddlPregPrevCount.SelectedItem.Text);
            sqlpara[25] = new SqlParameter("@PrevPregHist", ddlPrevPreg.SelectedItem.Text);
            sqlpara[26] = new SqlParameter("@DurtaionLastPart", txtPartDuration.Text);
            sqlpara[27] = new SqlParameter("@HeatCycleInterval", txtHeatCycleInterval.Text);
            // All ticked symptoms are stored as one comma-joined string.
            sqlpara[28] = new SqlParameter("@OtherSymptoms", getBioSecurity());

            sqlpara[29] = new SqlParameter("@Miscellaneous", txtMisc.Text);
            sqlpara[30] = new SqlParameter("@UserID", lblUserID.Text);
            sqlpara[31] = new SqlParameter("@IPAddress", Util.getIpAddress());
            sqlpara[32] = new SqlParameter("@VisitID", lblVisitID.Text);
            sqlpara[33] = new SqlParameter("@VisitDate", txtVisitDate.Text);
            sqlpara[34] = new SqlParameter("@TotalBill", txtTotalBill.Text);
            sqlpara[35] = new SqlParameter("@Charges", txtCharges.Text);
            DataTable dt = Util.ProcedureCallForSelect("Proc_tbl_GynacEntry", sqlpara);
            // The procedure's first cell of the first row is taken as the entry id. After an
            // insert this id sends later saves to the same entry.
            lblID.Text = dt.Rows[0][0].ToString();
            if (lblID.Text != "")
            {
                // The visit record is updated on both insert and update. The follow-up row is
                // added only on the first insert, and the button then becomes "Update", so a
                // second click does not insert again.
                VisitEntry();
                if (qtype == "Insert")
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
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }


    /// <summary>
    /// Copies parts of the entry onto the visit record: the tentative diagnosis is sent as
    /// Diagnosis, Misc as Notes and the other heat details as Phy_Examination. The department and
    /// doctor labels filled by getData are passed along with them.
    /// </summary>
    public void VisitEntry()
    {
        try
        {
            SqlParameter[] sqlpara = new SqlParameter[15];
            sqlpara[0] = new SqlParameter("@VisitID", lblVisitID.Text);
            sqlpara[1] = new SqlParameter("@Complaints", txtComplaint.Text);
            sqlpara[2] = new SqlParameter("@Diagnosis", txtTentativeDiag.Text);
            sqlpara[3] = new SqlParameter("@Notes", txtMisc.Text);
            sqlpara[4] = new SqlParameter("@Treatment", txtTreatment.Text);
            sqlpara[5] = new SqlParameter("@Phy_Examination", txtOtherDetails.Text);
            sqlpara[6] = new SqlParameter("@Advice", txtAdvice.Text);
            sqlpara[7] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            sqlpara[8] = new SqlParameter("@VisitStatus", lblVisitStatus.Text);
            sqlpara[9] = new SqlParameter("@UserID", lblUserID.Text);
            sqlpara[10] = new SqlParameter("@IPAddress", Util.getIpAddress());
            sqlpara[11] = new SqlParameter("@DepartmentName", lblDepartmentID.Text);
            sqlpara[12] = new SqlParameter("@Department", lblDepartment.Text);
            sqlpara[13] = new SqlParameter("@VisitedDepart", lblVisitedDepart.Text);
            sqlpara[14] = new SqlParameter("@DoctorID", lblDocID.Text);
            Util.ProcedureCallForSelect("Proc_UpdateVisitMaster", sqlpara);

        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            // The error is shown and then rethrown, so btnSave_Click reports the failure and skips
            // the follow-up step.
            throw;
        }
    }

    protected void btnReset_Click(object sender, EventArgs e)
    {
        // The page reloads without a VisitID, so Page_Load's check sends the user to the
        // dashboard.
        Response.Redirect("GynaecForm.aspx");
    }

    #region [FOR EVENTS]

    /// <summary>
    /// Splits the box text on '#': the first piece goes to the label as an id and the second piece
    /// back into the box. For example, "12#Rex" gives id 12 and text Rex. Any further pieces are
    /// ignored, and text without '#' moves whole into the label while the box is unchanged.
    /// </summary>
    public void splitString(string str, TextBox txt, Label id)
    {
        id.Text = "";
        string[] split = txt.Text.Split(new Char[] { '#' });
        if (split.Length > 0)
        {
            int count = 0;
            foreach (string s in split)
            {
                if (count == 0)
                {
                    id.Text = s.ToString();
                }
                else if (count == 1)
                {
                    txt.Text = s.ToString();
                }
                count++;
            }
        }
    }

    protected void txtOwnerName_TextChanged(object sender, EventArgs e)
    {
        splitString(txtOwnerName.Text, txtOwnerName, lblOwnerID);
        // The chosen owner's id is also kept in the session under OwnerID.
        Session["OwnerID"] = lblOwnerID.Text;

    }
    protected void txtPatientName_TextChanged(object sender, EventArgs e)
    {
        splitString(txtPatientName.Text, txtPatientName, lblPatientID);
    }

    protected void ddlAnimalType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Any type other than "Large" shows the Small panel.
        if (this.ddlAnimalType.SelectedItem.Text == "Large")
        {
            Small.Visible = false;
            Large.Visible = true;
        }
        else
        {
            Small.Visible = true;
            Large.Visible = false;
        }
    }
    protected void ddlSpeciesType_SelectedIndexChanged(object sender, EventArgs e)
    {

        DataTable dt = (DataTable)ViewState["dtBreedMasterMain"];
        // SelectedValue is put into the filter without quotes, so species ids must be numeric.
        DataRow[] rows = dt.Select("SpeciesID=" + ddlSpeciesType.SelectedValue);
        // CopyToDataTable throws when there are no rows, so an empty clone keeps the columns and
        // leaves ddlBreed empty.
        DataTable dtBreed = rows.Length > 0 ? rows.CopyToDataTable() : dt.Clone();
        ddlBreed.DataSource = dtBreed;
        ddlBreed.DataTextField = "Breed";
        ddlBreed.DataValueField = "BreedID";
        ddlBreed.DataBind();

    }
    #endregion


    protected void btnShow_Click(object sender, EventArgs e)
    {
        // The modal is opened from the server during the postback.
        modal_gridPopup.Show();
    }
    protected void btnClose_Click(object sender, EventArgs e)
    {
        modal_gridPopup.Hide();
    }
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // The Print page receives the same VisitID that this form was opened with.
        Response.Redirect("Print.aspx?VisitID="+lblVisitID.Text+"");
    }
}
