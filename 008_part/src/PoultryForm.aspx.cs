/*
 * Implements a doctor's poultry consultation page for a single visit, identified by the VisitID
 * query string. On the first load, Page_Load checks the session and calls getData. getData fills
 * the form from the visit view, binds the patient's past consults and firm entries, and caches the
 * tables in ViewState. If a consult already exists for the visit date, getCurrentData copies it
 * into the controls and renames the save button "Update". btnSave_Click reads that caption to
 * choose insert or update in Proc_tbl_PoultryConsult. After a successful save it pushes the visit
 * summary through VisitEntry, and after an insert it also records the follow-up.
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
using System.Data.SqlClient;

public partial class PoultryForm : System.Web.UI.Page
{
   /// <summary>
   /// One helper instance for this page request that handles every query, stored-procedure call,
   /// date formatting and IP lookup below.
   /// </summary>
   UtilFunction.UtilFunctions Util =new UtilFunction.UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first GET, so on later postbacks the labels and ViewState tables filled
        // here stay in place.
        if (!Page.IsPostBack)
        {
            try
            {
                // Sends the user to login when the session holds at most one key or has no
                // UserName.
                if (this.Session.Keys.Count <= 1 || System.Web.HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }

                // Only a session with RoleName "Doctor" and a VisitID in the query string gets the
                // form; any other case goes to the dashboard, and a missing RoleName value throws
                // into the catch below.
                if (System.Web.HttpContext.Current.Session["UserName"] != null && System.Web.HttpContext.Current.Request.QueryString["VisitID"] !=null
                    && Session["RoleName"].ToString()=="Doctor")
                {        
                    lblUserID.Text = Session["UserID"].ToString();
                    // This is a default only; getData overwrites it with the visit's own date when
                    // the view returns a row.
                    txtVisitDate.Text = DateTime.UtcNow.ToString("yyyy-MM-dd");
                    lblVisitID.Text = Request.QueryString["VisitID"].ToString();
                    getData(sender, e);
                }
                else
                {
                    Response.Redirect("Dashboard.aspx");
                }
            }
            catch (Exception ex)
            {
                // ClearLabel empties its first label and writes into its second, so this order
                // clears lblMsg and shows the error in lblError.
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }
    }
    public void getData(object sender, EventArgs e)
    {
        try
        {
            long visitId;
            // A VisitID that fails to parse leaves visitId at 0, so the query matches no visit and
            // the loop below does not run.
            long.TryParse(lblVisitID.Text, out visitId);
            DataTable dtData = Util.Select("Select * from VW_PatientVisit where VisitID=" + visitId );
            // Cached in ViewState so the visit data survives postbacks.
            ViewState["dtVisit"] = dtData;
            foreach (DataRow dr in dtData.Rows)
            {
                lblDocID.Text = dr["DoctorID"].ToString();
                lblPatientID.Text = dr["PatientID"].ToString();
                txtAgreement.Text = Util.getDateYYMMDD(dr["DOB"].ToString());
                txtPatientName.Text = dr["PatientName"].ToString();
                txtOwnerName.Text = dr["OwnerName"].ToString();
                lblOwnerID.Text = dr["OwnerID"].ToString();
                txtComplaint.Text = dr["Complaints"].ToString();
                txtVisitDate.Text = Util.getDateYYMMDD(dr["VisitDate"].ToString());
                // lblDepartment is assigned twice in this loop; the later value from the
                // Department column is the one kept, while the DepartmentName column goes to
                // lblDepartmentID.
                lblDepartment.Text = dr["DepartmentName"].ToString();
                lblVisitedDepart.Text = dr["VisitedDepart"].ToString();
                lblVisitStatus.Text = dr["VisitStatus"].ToString();
                lblDepartment.Text = dr["Department"].ToString();
                lblDepartmentID.Text = dr["DepartmentName"].ToString();
                txtTotalBill.Text = dr["TotalBill"].ToString();
                txtCharges.Text = dr["Charges"].ToString();

                DataTable dtPoultryData = Util.Select("Select *,CONVERT(char(10), VisitDate, 126) as VisitDates,CONVERT(char(10), FollowUp, 126) as FollowUps from tbl_PoultryConsult where PatientID=" + lblPatientID.Text );
                // getCurrentData reads this cached table to look up a consult by id, so getData
                // must have run earlier in the page's life before View_Click or the
                // existing-consult check can work.
                ViewState["dtPoultryConsult"] = dtPoultryData;
                RepeaterPatientVisit.DataSource = dtPoultryData;
                RepeaterPatientVisit.DataBind();

                DataTable dtFirmEntry = Util.Select("Select  0 AS SrNo,*  from VW_FirmPatient where PatientID=" + lblPatientID.Text + " and OwnerID=" + lblOwnerID.Text);
                dtFirmEntry = Util.afterDelete(dtFirmEntry);
                ViewState["dtFirmEntry"] = dtFirmEntry;
                RepeatrPatientList.DataSource = dtFirmEntry;
                RepeatrPatientList.DataBind();
                // The firm-entry table stays hidden until a visit row is found.
                table.Visible = true;

                // Finds the consult already saved for this patient on this visit's date; the date
                // text must match the VisitDate column in the cached table for the filter to hit.
                String str = Util.SelectFromDataTable("PoultryConsultID", dtPoultryData, "PatientID=" + lblPatientID.Text + " and VisitDate='" + txtVisitDate.Text + "'");
                if (str != "")
                {
                    // Loading the consult switches btnSave to "Update", so a later save edits this
                    // record instead of adding a new one.
                    getCurrentData(str);
                }
                // This is a plain string comparison, so the visit date and the current date must
                // come back in the same format. Any visit not dated today loses its save button,
                // which leaves past visits read-only.
                if (txtVisitDate.Text !=Util.getCurrentDateYYMMDD())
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
    /// Records the follow-up date for the visit. btnSave_Click calls this only after a new consult
    /// has been inserted.
    /// </summary>
    public void FollowUp()
    {
        try
        {
            SqlParameter[] _arrPara = new SqlParameter[5];
            String strQueryType = "Insert";
            _arrPara[0] = new SqlParameter("@QueryType", strQueryType);
            _arrPara[1] = new SqlParameter("@VisitID", lblVisitID.Text);
            _arrPara[2] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            _arrPara[3] = new SqlParameter("@UserID", lblUserID.Text);
            _arrPara[4] = new SqlParameter("@IPAddress", Util.getIpAddress());
            DataTable dt = Util.ProcedureCallForSelect("Proc_tbl_FollowUpInsert", _arrPara);
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            // Rethrows so that btnSave_Click's catch also sees the failure and does not go on to
            // report success.
            throw;
        }
    }
    
    /// <summary>
    /// Builds the Biosecurity value from the selected items, adding a comma before each one:
    /// selecting "A" and "C" gives ",A,C" before RemoveComma runs. setSecurity reads the stored
    /// value back by splitting on commas.
    /// </summary>
    public String getBioSecurity()
    {
          String str = ""; 
        foreach (ListItem litem in ddlSecurity.Items)
        {
            if (litem.Selected)
            {
                str = str + ","+litem.Text;
            }
        }
        str = Util.RemoveComma(str);
        return str;
    }

    /// <summary>
    /// Fills the form from the cached consult row with this id. The id goes straight into a
    /// DataTable.Select filter, so it must be numeric text.
    /// </summary>
    public void getCurrentData(string PoultryConsultID)
    {
        DataTable dtData = (DataTable)ViewState["dtPoultryConsult"];
        foreach (DataRow dr in dtData.Select("PoultryConsultID=" + PoultryConsultID))
        {
           
            lblID.Text = dr["PoultryConsultID"].ToString();
            txtShedDetails.Text = dr["ShedDetails"].ToString();
            lblPatientID.Text = dr["PatientID"].ToString();
            txtVisitDate.Text = Util.getDateYYMMDD(dr["VisitDate"].ToString());
            txtComplaint.Text = dr["Complaint"].ToString();
            txtAssesment.Text = dr["Assesment"].ToString();
            txtAdvice.Text = dr["Advice"].ToString();
            txtFollowUpDate.Text = Util.getDateYYMMDD(dr["FollowUp"].ToString());
            lblDocID.Text = dr["DoctorID"].ToString();
            txtMisc.Text = dr["Miscellaneous"].ToString();
            lblVisitID.Text = dr["VisitID"].ToString();
            // txtVaccinationSchedule and txtDeworming are set again further down from VaccSchedule
            // and DewormingSchedule, and those later values are the ones shown.
            txtVaccinationSchedule.Text = dr["VaccinationStatus"].ToString();
            txtDeworming.Text = dr["DwormingStatus"].ToString();
            txtLitterMgmt.Text = dr["LitterMgmt"].ToString();

            if (dr["TypeOfBirds"].ToString() != "")
            {
                // Clearing first keeps the list to a single selected item, which a DropDownList
                // requires when it renders. The stored text must match an item's text, because
                // FindByText returns null when nothing matches.
                ddlBirdsType.ClearSelection();
                ddlBirdsType.Items.FindByText(dr["TypeOfBirds"].ToString()).Selected = true;
            }
            if (dr["ShadeType"].ToString() != "")
            {
                ddlSheds.ClearSelection();
                ddlSheds.Items.FindByText(dr["ShadeType"].ToString()).Selected = true;
            }
            txtLitterMaterial.Text = dr["LitterMaterial"].ToString();
            txtDebeakingTime.Text = dr["DebeakingType"].ToString();
            txtRaking.Text = dr["LitterRaking"].ToString();
            txtShedArea.Text = dr["AreaOfShade"].ToString();
            txtWaterSource.Text = dr["WaterSource"].ToString();
            txtFeed.Text = dr["FoodIntake"].ToString();
            txtFeedingTime.Text = dr["FeedingTime"].ToString();
            txtWaterTime.Text = dr["WateringTime"].ToString();
            txtShedCleaning.Text = dr["ShedCleaning"].ToString();
            txtFeedAddives.Text = dr["FeedAdditivesSuppl"].ToString();
            setSecurity(dr["Biosecurity"].ToString());
            txtSecurityOther.Text = dr["SecOther"].ToString();
            txtShedCloths.Text = dr["ShedCloths"].ToString();
            txtVaccinationSchedule.Text = dr["VaccSchedule"].ToString();
            txtDeworming.Text = dr["DewormingSchedule"].ToString();
            txtRodControl.Text = dr["RedentControl"].ToString();
            if (dr["Ventilation"].ToString() != "")
            {
                ddlVentilation.ClearSelection();
                ddlVentilation.Items.FindByText(dr["Ventilation"].ToString()).Selected = true;
            }

            txtPeriod.Text = dr["PeriodBetween"].ToString();
            txtBrooderType.Text = dr["BrooderType"].ToString();
            txtBroodingTime.Text = dr["BroodingTime"].ToString();
            txtCageArea.Text = dr["CageArea"].ToString();
            txtNoBirds.Text = dr["BirdsPerCage"].ToString();
            txtEggProd.Text = dr["AverageEggProd"].ToString();
            txtLight.Text = dr["LightExpo"].ToString();

            if (dr["Hatchery"].ToString() != "")
            {
                ddlHatchery.ClearSelection();
                ddlHatchery.Items.FindByText(dr["Hatchery"].ToString()).Selected = true;
            }
            txtEggCleaning.Text = dr["EggCleaning"].ToString();
            txtEumigation.Text = dr["Eumigation"].ToString();
            txtEggTurning.Text = dr["EggTurning"].ToString();
            txtIncTemp.Text = dr["TempInCage"].ToString();
            txtPastTreatment.Text = dr["PastTreatment"].ToString();
            txtLayerMisc.Text = dr["LayerMisc"].ToString();
            txtLayerVaccination.Text = dr["LayerVaccination"].ToString();
            // The button caption is the only insert/update flag that btnSave_Click reads.
            btnSave.Text = "Update";
        }
    }

    /// <summary>
    /// Reverses getBioSecurity: the value ",A,C" splits into "", "A" and "C", the empty piece
    /// matches no item and is skipped, and A and C are selected.
    /// </summary>
    public void setSecurity(String str)
    {
        string[] stringSeparators = new string[] { "," };
        string[] words = str.Split(stringSeparators, StringSplitOptions.None);
        ddlSecurity.ClearSelection();
        for (int j = 0; j < words.Length; j++)
        {
            if (ddlSecurity.Items.FindByText(words[j]) != null)
            {
                ddlSecurity.Items.FindByText(words[j]).Selected = true;
            }
        }
    }

    /// <summary>
    /// The str argument is ignored; the text is taken from txt itself. For text "17#Flock A", the
    /// label gets "17" and the box keeps "Flock A". Text with no "#" goes wholly into the label and
    /// leaves the box unchanged, and any pieces after the second are dropped.
    /// </summary>
    public void splitString(String str, TextBox txt, Label id)
    {
        id.Text = "";
        string[] stringSeparators = new string[] { "#" };
        string[] words = txt.Text.Split(stringSeparators, StringSplitOptions.None);
        if (words.Length != 0)
        {
            int i = 0;
            foreach (string word in words)
            {
                if (i == 0)
                {
                    id.Text = word.ToString();
                }
                if (i == 1)
                {
                    txt.Text= word.ToString();
                }
                i++;
            }
        }
    }

    protected void txtOwnerName_TextChanged(object sender, EventArgs e)
    {
        splitString(txtOwnerName.Text, txtOwnerName, lblOwnerID);
        // The parsed owner id is also kept in session, so it is available beyond this page.
        Session["OwnerID"] = lblOwnerID.Text;
    }

    protected void txtPatientName_TextChanged(object sender, EventArgs e)
    {
        splitString(txtPatientName.Text, txtPatientName, lblPatientID);
    }

    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }

    /// <summary>
    /// The first label is emptied and the message goes to the second; callers swap the labels to
    /// show either success or error text.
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
            SqlParameter[] _arrPara = new SqlParameter[53];
            String strQueryType = "Insert";
            // Insert vs. update is decided only by the caption, which getCurrentData or a prior
            // successful insert set to "Update".
            if (btnSave.Text=="Update")
            {
                strQueryType = "Update";
            }
            _arrPara[0] = new SqlParameter("@QueryType", strQueryType);
            _arrPara[1] = new SqlParameter("@PoultryConsultID", lblID.Text);
            _arrPara[2] = new SqlParameter("@PatientID", lblPatientID.Text);
            _arrPara[3] = new SqlParameter("@VisitDate", txtVisitDate.Text);
            _arrPara[4] = new SqlParameter("@Complaint", txtComplaint.Text);
            _arrPara[5] = new SqlParameter("@Assesment", txtAssesment.Text);
            _arrPara[6] = new SqlParameter("@IPAddress", Util.getIpAddress());
            _arrPara[7] = new SqlParameter("@PastTreatment", txtPastTreatment.Text);
            _arrPara[8] = new SqlParameter("@Advice", txtAdvice.Text);
            _arrPara[9] = new SqlParameter("@FollowUp", txtFollowUpDate.Text);
            // Both DoctorID and UserID are taken from the logged-in user, not from the visit's
            // lblDocID.
            _arrPara[10] = new SqlParameter("@DoctorID", lblUserID.Text);
            _arrPara[11] = new SqlParameter("@TempInCage", txtIncTemp.Text);
            _arrPara[12] = new SqlParameter("@Miscellaneous", txtMisc.Text);
            _arrPara[13] = new SqlParameter("@UserID", lblUserID.Text);
            _arrPara[14] = new SqlParameter("@VisitID", lblVisitID.Text);
            _arrPara[15] = new SqlParameter("@VaccinationStatus", txtVaccinationSchedule.Text);
            _arrPara[16] = new SqlParameter("@DwormingStatus", txtDeworming.Text);
            _arrPara[17] = new SqlParameter("@LitterMgmt", txtLitterMgmt.Text);
            _arrPara[18] = new SqlParameter("@TypeOfBirds", ddlBirdsType.SelectedItem.Text);
            _arrPara[19] = new SqlParameter("@ShadeType", ddlSheds.SelectedItem.Text);
            _arrPara[20] = new SqlParameter("@LitterMaterial", txtLitterMaterial.Text);
            _arrPara[21] = new SqlParameter("@DebeakingType", txtDebeakingTime.Text);
            _arrPara[22] = new SqlParameter("@LitterRaking", txtRaking.Text);
            _arrPara[23] = new SqlParameter("@AreaOfShade", txtShedArea.Text);
            _arrPara[24] = new SqlParameter("@WaterSource", txtWaterSource.Text);
            _arrPara[25] = new SqlParameter("@FoodIntake", txtFeed.Text);
            _arrPara[26] = new SqlParameter("@FeedingTime", txtFeedingTime.Text);
            _arrPara[27] = new SqlParameter("@WateringTime", txtWaterTime.Text);
            _arrPara[28] = new SqlParameter("@ShedCleaning", txtShedCleaning.Text);
            _arrPara[29] = new SqlParameter("@FeedAdditivesSuppl", txtFeedAddives.Text);
            // The biosecurity choices are sent as one comma-joined string built by getBioSecurity.
            _arrPara[30] = new SqlParameter("@Biosecurity", getBioSecurity());
            _arrPara[31] = new SqlParameter("@SecOther", txtSecurityOther.Text);
            _arrPara[32] = new SqlParameter("@ShedCloths", txtShedCloths.Text);
            _arrPara[33] = new SqlParameter("@VaccSchedule", txtVaccinationSchedule.Text);
            _arrPara[34] = new SqlParameter("@DewormingSchedule", txtDeworming.Text);
            _arrPara[35] = new SqlParameter("@RedentControl", txtRodControl.Text);
            _arrPara[36] = new SqlParameter("@Ventilation", ddlVentilation.SelectedItem.Text);
            _arrPara[37] = new SqlParameter("@PeriodBetween", txtPeriod.Text);
            _arrPara[38] = new SqlParameter("@BrooderType", txtBrooderType.Text);
            _arrPara[39] = new SqlParameter("@BroodingTime", txtBroodingTime.Text);
            _arrPara[40] = new SqlParameter("@CageArea", txtCageArea.Text);
            _arrPara[41] = new SqlParameter("@BirdsPerCage", txtNoBirds.Text);
            _arrPara[42] = new SqlParameter("@AverageEggProd", txtEggProd.Text);
            _arrPara[43] = new SqlParameter("@LightExpo", txtLight.Text);
            _arrPara[44] = new SqlParameter("@Hatchery", ddlHatchery.SelectedItem.Text);
            _arrPara[45] = new SqlParameter("@EggCleaning", txtEggCleaning.Text);
            _arrPara[46] = new SqlParameter("@Eumigation", txtEumigation.Text);
            _arrPara[47] = new SqlParameter("@EggTurning", txtEggTurning.Text);
            _arrPara[48] = new SqlParameter("@ShedDetails", txtShedDetails.Text);
            _arrPara[49] = new SqlParameter("@LayerMisc", txtLayerMisc.Text);
            _arrPara[50] = new SqlParameter("@LayerVaccination", txtLayerVaccination.Text);
            _arrPara[51] = new SqlParameter("@TotalBill", txtTotalBill.Text);
            _arrPara[52] = new SqlParameter("@Charges", txtCharges.Text);
         
            // The procedure's first cell in the first row is read as the consult id. If no row
            // comes back, the indexer throws and the catch shows the message.
            DataTable dt = Util.ProcedureCallForSelect("Proc_tbl_PoultryConsult", _arrPara);
            // Storing the returned id means a later Update targets this same record.
            lblID.Text = dt.Rows[0][0].ToString();
            if(lblID.Text!="")
            {
                // VisitEntry rethrows on failure, so a failed visit update skips the success
                // message and lands in the catch below.
                VisitEntry();
               if (strQueryType=="Insert")
               {
                  // The follow-up is recorded only on the first insert. The caption change makes
                  // any later click an update, so the follow-up is not inserted twice.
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
    /// Copies the consult's summary fields onto the visit record, using the department and status
    /// labels that getData filled from the visit view.
    /// </summary>
    public void VisitEntry()
    {
        try
        {
            SqlParameter[] _arrPara = new SqlParameter[15];
            _arrPara[0] = new SqlParameter("@VisitID", lblVisitID.Text);
            _arrPara[1] = new SqlParameter("@Complaints", txtComplaint.Text);
            _arrPara[2] = new SqlParameter("@Diagnosis", txtAssesment.Text);
            _arrPara[3] = new SqlParameter("@Notes", txtMisc.Text);
            // txtMisc is sent as both Notes and Treatment, and the physical examination field is
            // sent as an empty string.
            _arrPara[4] = new SqlParameter("@Treatment", txtMisc.Text);
            _arrPara[5] = new SqlParameter("@Phy_Examination", "");
            _arrPara[6] = new SqlParameter("@Advice", txtAdvice.Text);
            _arrPara[7] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            _arrPara[8] = new SqlParameter("@VisitStatus", lblVisitStatus.Text);
            _arrPara[9] = new SqlParameter("@UserID", lblUserID.Text);
            _arrPara[10] = new SqlParameter("@IPAddress", Util.getIpAddress());
            _arrPara[11] = new SqlParameter("@DepartmentName", lblDepartmentID.Text);
            _arrPara[12] = new SqlParameter("@Department", lblDepartment.Text);
            _arrPara[13] = new SqlParameter("@VisitedDepart", lblVisitedDepart.Text);
            _arrPara[14] = new SqlParameter("@DoctorID", lblDocID.Text);
            DataTable dt = Util.ProcedureCallForSelect("Proc_UpdateVisitMaster", _arrPara);
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            // Rethrows so btnSave_Click treats the whole save as failed.
            throw;
        }
    }

    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Without a VisitID in the query string, Page_Load redirects this request on to the
        // dashboard.
        Response.Redirect("PoultryForm.aspx");
    }

    protected void View_Click(object sender, EventArgs e)
    {
        // The clicked button's CommandArgument carries the PoultryConsultID, which loads that past
        // consult into the form and sets the caption to "Update".
        getCurrentData((sender as Button).CommandArgument);
    }
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // Passes the current visit id to the print page.
        Response.Redirect("Print.aspx?VisitID="+lblVisitID.Text);
    }
    protected void btnAppointmentPanelClose_Click(object sender, EventArgs e)
    {
        // Hides the appointment popup that btnAppointment_Click opens.
        ModalPopupExtender1.Hide();
    }

    protected void btnAppointment_Click(object sender, EventArgs e)
    {
        ModalPopupExtender1.Show();
    }
}
