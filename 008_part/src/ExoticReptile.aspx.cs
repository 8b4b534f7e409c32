/*
 * Runs a doctor's reptile examination form for one patient visit, identified by the VisitID query
 * string. On first load it checks the session, fills the species list and loads the visit row. It
 * then caches all earlier reptile entries for the patient in ViewState and, if one matches the
 * visit date, fills the form from it and switches the save button to update mode. Saving sends
 * every field to a stored procedure, then updates the visit record and, on a first insert only,
 * records a follow-up. The button caption and the ViewState tables carry state between postbacks.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Cryptography;
using System.Data;
using System.Data.SqlClient;
using UtilFunction;

public partial class ExoticReptile : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper for every database call, date conversion and client IP lookup; a new instance
    /// is created with each page request.
    /// </summary>
    UtilFunctions Util = new UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
       
            // Setup runs only on the first request; on postbacks the controls keep their
            // view-state values, so rebinding here would overwrite what the doctor entered.
            if (!IsPostBack)
            {
                try
                {
                    // A session holding at most one key, or no UserName, counts as not logged in.
                    if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                    {
                        Response.Redirect("LoginPage.aspx");

                    }
                    // Only a logged-in user whose role is exactly "Doctor" and who supplies a
                    // VisitID reaches the form; any other case goes to the dashboard.
                    if ((HttpContext.Current.Session["UserName"] != null) && ((HttpContext.Current.Request.QueryString["VisitID"]) != null) && (Session["RoleName"].ToString() == "Doctor"))
                    {
                        lblUserID.Text = Session["UserID"].ToString();
                        // BindGrid must run before getData, because getData selects a species by
                        // value and then reads the breed table that BindGrid puts into ViewState.
                        BindGrid();
                        // Today's UTC date in yyyy-MM-dd is only a default; getData replaces it
                        // with the stored visit date.
                        txtVisitDate.Text = System.DateTime.UtcNow.ToString("yyyy-MM-dd");
                        // getData later parses this label with long.Parse, so a non-numeric
                        // VisitID raises a FormatException that getData catches and shows in
                        // lblError.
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
                    // Any setup failure puts the exception text in lblError and empties lblMsg.
                    ClearLabel(lblMsg, lblError, ex.Message.ToString());
                }
            



        }
    }

    /// <summary>
    /// Copies the visit row into the form, then loads the patient's reptile entries and overlays
    /// the one for the visit date. With zero visit rows the loop body never runs and the form stays
    /// empty. Errors end up in lblError.
    /// </summary>
    public void getData(Object sender, EventArgs e)
    {
        try
        {
            DataTable dt = Util.Select("Select * from VW_PatientVisit where VisitID=" + long.Parse(lblVisitID.Text) + "");
            ViewState["dtVisit"] = dt;

            foreach (DataRow dr in dt.Rows)
            {
                lblDocID.Text = dr["DoctorID"].ToString();
                lblPatientID.Text = dr["PatientID"].ToString();
                txtPatientName.Text = dr["PatientName"].ToString();
                txtOwnerName.Text = dr["OwnerName"].ToString();
                lblOwnerID.Text = dr["OwnerID"].ToString();
                txtComplaint.Text = dr["Complaints"].ToString();
                // This stored date replaces the default from Page_Load, and both the entry lookup
                // and the read-only check below compare against it.
                txtVisitDate.Text = Util.getDateYYMMDD(dr["VisitDate"].ToString());               
                lblDepartment.Text = dr["DepartmentName"].ToString();
                lblVisitedDepart.Text = dr["VisitedDepart"].ToString();
                // An empty Sex keeps the default selection; a value missing from the list makes
                // FindByText return null, and the resulting exception lands in the catch below.
                if (dr["Sex"].ToString() != "")
                {
                    ddlGender.ClearSelection();
                    ddlGender.Items.FindByText(dr["Sex"].ToString()).Selected = true;
                }
                if (dr["SpeciesID"].ToString() != "")
                {
                    ddlSpeciesType.ClearSelection();
                    ddlSpeciesType.Items.FindByValue(dr["SpeciesID"].ToString()).Selected = true;
                    // Called directly so that ddlBreed is refilled with this species' breeds
                    // before BreedID is selected from it.
                    ddlSpeciesType_SelectedIndexChanged(sender, e);
                }
                if (dr["BreedID"].ToString() != "")
                {
                    ddlBreed.ClearSelection();
                    ddlBreed.Items.FindByValue(dr["BreedID"].ToString()).Selected = true;
                }              
                txtTotalBill.Text = dr["TotalBill"].ToString();
                txtCharges.Text = dr["Charges"].ToString();
                txtAge.Text = dr["Age"].ToString();
                txtWeight.Text = dr["Weight"].ToString();
                txtAllergies.Text = dr["Allergies"].ToString();
                lblVisitStatus.Text = dr["VisitStatus"].ToString();
                // lblDepartment ends up holding Department, while lblDepartmentID holds
                // DepartmentName; VisitEntry sends them as @Department and @DepartmentName
                // respectively.
                lblDepartment.Text = dr["Department"].ToString();
                lblDepartmentID.Text = dr["DepartmentName"].ToString();
                // Style 126 with char(10) keeps only the yyyy-MM-dd part of each date. The table
                // is cached so that getCurrentData and View_Click can filter it without another
                // query, and it is bound to the repeater as the patient's history.
                DataTable dtExoticReptile = Util.Select("Select *,CONVERT(char(10), VisitDate, 126) as VisitDates,CONVERT(char(10), FollowUp, 126) as FollowUps from tbl_ExoticReptile where PatientID=" + lblPatientID.Text + "");
                ViewState["dtExoticReptile"] = dtExoticReptile;
                RepeaterPatientVisit.DataSource = dtExoticReptile;
                RepeaterPatientVisit.DataBind();
                string ReptileEntryID = Util.SelectFromDataTable("ReptileEntryID", dtExoticReptile, "PatientID=" + lblPatientID.Text + " and VisitDate='" + txtVisitDate.Text + "'");
                // An empty result means no entry exists yet for this visit date, so the button
                // keeps its Insert caption.
                if (ReptileEntryID != "")
                {
                    getCurrentData(ReptileEntryID, sender, e);
                }
                // Entries whose visit date is not the current date are read-only, so the save
                // button is hidden.
                if (txtVisitDate.Text != Util.getCurrentDateYYMMDD())
                {
                    btnSave.Visible = false;
                }

            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message.ToString());
        }
    }


    /// <summary>
    /// Selects an item by display text only when one matches; otherwise the current selection
    /// stays, so empty or unknown stored values cause no exception.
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
    /// Falls back to an "Other" item and shows the raw text in the companion box. The list must
    /// contain "Other", or FindByText returns null and a NullReferenceException follows.
    /// </summary>
    public void bindDropdownList(DropDownList ddl, string text,TextBox txt)
    {
        if (ddl.Items.FindByText(text) != null)
        {
            ddl.ClearSelection();
            ddl.Items.FindByText(text).Selected = true;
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
    /// Fills the form from the cached row with this ID. It needs ViewState["dtExoticReptile"] to
    /// have been set by getData. The ID is placed unquoted into the filter expression, so it must
    /// be numeric text, and an ID with no match leaves the form unchanged.
    /// </summary>
    public void getCurrentData(string ReptileEntryID, Object sender, EventArgs e)
    {
        DataTable dtExoticReptile = (DataTable)ViewState["dtExoticReptile"];
        foreach (DataRow dr in dtExoticReptile.Select("ReptileEntryID=" + ReptileEntryID))
        {
            lblID.Text = dr["ReptileEntryID"].ToString();
            lblPatientID.Text = dr["PatientID"].ToString();
            txtVisitDate.Text = Util.getDateYYMMDD(dr["VisitDate"].ToString());
            txtComplaint.Text = dr["Complaint"].ToString();
            txtAssesment.Text = dr["Assesment"].ToString();
            txtAdvice.Text = dr["Advice"].ToString();
            txtFollowUpDate.Text = Util.getDateYYMMDD(dr["FollowUp"].ToString());
            lblDocID.Text = dr["DoctorID"].ToString();
            lblUserID.Text = dr["UserID"].ToString();
            // After a past entry is viewed, lblVisitID holds that entry's VisitID rather than the
            // query-string value, and later saves and printing use it.
            lblVisitID.Text = dr["VisitID"].ToString();
            txtAllergies.Text = dr["Allergies"].ToString();
            txtPrimSigns.Text = dr["PriObservation"].ToString();
            bindddl(ddlChangesInApetite, dr["ApetiteChanges"].ToString());
            // Setting ListControl.Text selects the item with that value; a stored value not in the
            // list raises ArgumentOutOfRangeException, which propagates to the caller.
            ddlDischarge.Text = dr["Discharge"].ToString();
            ddlEyes.Text = dr["Eyes"].ToString();           
            ddlBreathing.Text = dr["Breathing"].ToString();
            ddlFaces.Text = dr["Faces"].ToString();       
            ddlShell.Text = dr["Shell"].ToString();
            ddlHousing.Text = dr["Housing"].ToString();
            ddlBottomSubstrate.Text = dr["BottomSubstrate"].ToString();
            ddlFoodType.Text = dr["FoodOffered"].ToString();
            ddlBoxes.Text = dr["HidingBoxes"].ToString();
            bindddl(ddlHeatSource, dr["HeatSource"].ToString()); 
            ddlWaterContainer.Text = dr["ShallowWaterContainer"].ToString();
            txtTrauma.Text = dr["Trauma"].ToString();
            txtTankSetup.Text = dr["TankSetup"].ToString();
            txtPastTreatment.Text=dr["PrevTreatment"].ToString();
            txtTankCleaning.Text = dr["FreqCleaingTank"].ToString();
            bindddl(ddlFoodIntake, dr["FoodIntake"].ToString());
            txtFeedFreq.Text = dr["FeedingFreq"].ToString();
            bindddl(ddlChangeInFood, dr["ChangesInFood"].ToString());
            txtTentDiag.Text = dr["TentDiag"].ToString();
            txtTreatment.Text = dr["Treatment"].ToString();
            txtExposureTime.Text = dr["ExposureTime"].ToString();
            // The caption is the mode flag that btnSave_Click reads.
            btnSave.Text = "Update";
        }

    }

    /// <summary>
    /// Breeds are cached whole so that ddlSpeciesType_SelectedIndexChanged can filter them per
    /// species; species are bound with SpeciesID as the item value.
    /// </summary>
    public void BindGrid()
    {
        DataTable dtBreedMaster = Util.ForStoredProcedure("ProcGetBreedMaster");
        ViewState["dtBreedMasterMain"] = dtBreedMaster;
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
    /// Empties the first label and writes the message into the second; errors pass (lblMsg,
    /// lblError) and success passes (lblError, lblMsg).
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }

    /// <summary>
    /// Records the follow-up date for the visit. The rethrow lets btnSave_Click's catch see the
    /// failure after the message is shown.
    /// </summary>
    public void FollowUp()
    {
        try
        {
            SqlParameter[] _arrPara = new SqlParameter[5];
            string queryType = "Insert";
            _arrPara[0] = new SqlParameter("@QueryType", queryType);
            _arrPara[1] = new SqlParameter("@VisitID", lblVisitID.Text);
            _arrPara[2] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            _arrPara[3] = new SqlParameter("@UserID", lblUserID.Text);
            _arrPara[4] = new SqlParameter("@IPAddress", Util.getIpAddress());
            Util.ProcedureCallForSelect("Proc_tbl_FollowUpInsert", _arrPara);
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message.ToString());
            throw;
        }

    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // The array length must equal the slots filled below, indexes 0 to 37; every value
            // goes as string text and the procedure does any conversion.
            SqlParameter[] _arrPara = new SqlParameter[38];
            string queryType = "Insert";
            // The mode comes from the caption, which getCurrentData or an earlier successful
            // insert sets to "Update".
            if (btnSave.Text == "Update")
            {
                queryType = "Update";
            }
            _arrPara[0] = new SqlParameter("@QueryType", queryType);
            _arrPara[1] = new SqlParameter("@ReptileEntryID", lblID.Text);
            _arrPara[2] = new SqlParameter("@PatientID", lblPatientID.Text);
            _arrPara[3] = new SqlParameter("@VisitDate", txtVisitDate.Text);
            _arrPara[4] = new SqlParameter("@Complaint", txtComplaint.Text);
            _arrPara[5] = new SqlParameter("@Assesment", txtAssesment.Text);
            _arrPara[6] = new SqlParameter("@Advice", txtAdvice.Text);
            _arrPara[7] = new SqlParameter("@FollowUp", txtFollowUpDate.Text);
            _arrPara[8] = new SqlParameter("@DoctorID", lblDocID.Text);
            _arrPara[9] = new SqlParameter("@UserID", lblUserID.Text);
            _arrPara[10] = new SqlParameter("@VisitID", lblVisitID.Text);
            _arrPara[11] = new SqlParameter("@Allergies", txtAllergies.Text);
            _arrPara[12] = new SqlParameter("@PriObservation", txtPrimSigns.Text);
            // These four lists send their display text and are restored by text through bindddl,
            // while the others send and restore the selected value; the saved form has to match
            // how each list is read back.
            _arrPara[13] = new SqlParameter("@ApetiteChanges", ddlChangesInApetite.SelectedItem.Text);
            _arrPara[14] = new SqlParameter("@Discharge", ddlDischarge.Text);
            _arrPara[15] = new SqlParameter("@Eyes", ddlEyes.Text);
            _arrPara[16] = new SqlParameter("@Breathing", ddlBreathing.Text);
            _arrPara[17] = new SqlParameter("@Faces", ddlFaces.Text);
            _arrPara[18] = new SqlParameter("@Shell", ddlShell.Text);
            _arrPara[19] = new SqlParameter("@Trauma", txtTrauma.Text);
            _arrPara[20] = new SqlParameter("@PrevTreatment", txtPastTreatment.Text);
            _arrPara[21] = new SqlParameter("@Housing", ddlHousing.Text);
            _arrPara[22] = new SqlParameter("@TankSetup", txtTankSetup.Text);
            _arrPara[23] = new SqlParameter("@BottomSubstrate", ddlBottomSubstrate.Text);
            _arrPara[24] = new SqlParameter("@HidingBoxes",ddlBoxes.Text);
            _arrPara[25] = new SqlParameter("@HeatSource", ddlHeatSource.SelectedItem.Text);
            _arrPara[26] = new SqlParameter("@ShallowWaterContainer", ddlWaterContainer.Text);
            _arrPara[27] = new SqlParameter("@FreqCleaingTank", txtTankCleaning.Text);
            _arrPara[28] = new SqlParameter("@FoodIntake", ddlFoodIntake.SelectedItem.Text);
            _arrPara[29] = new SqlParameter("@FeedingFreq", txtFeedFreq.Text);
            _arrPara[30] = new SqlParameter("@FoodOffered", ddlFoodType.Text);
            _arrPara[31] = new SqlParameter("@ChangesInFood", ddlChangeInFood.SelectedItem.Text);
            _arrPara[32] = new SqlParameter("@TentDiag", txtTentDiag.Text);
            _arrPara[33] = new SqlParameter("@Treatment", txtTreatment.Text);
            _arrPara[34] = new SqlParameter("@IPAddress", Util.getIpAddress());
            _arrPara[35] = new SqlParameter("@ExposureTime",txtExposureTime.Text);
            _arrPara[36] = new SqlParameter("@TotalBill", txtTotalBill.Text);
            _arrPara[37] = new SqlParameter("@Charges", txtCharges.Text);
            DataTable dt = Util.ProcedureCallForSelect("Proc_tbl_ExoticReptile", _arrPara);

            // The first column of the first returned row is taken as the entry ID; an empty result
            // raises an exception handled below. Keeping the ID in lblID makes the next save
            // update this entry.
            lblID.Text = dt.Rows[0][0].ToString();

            if (lblID.Text != "")
            {
                // The visit record is updated on both insert and update, but the follow-up and the
                // caption change happen only on insert, so saving the same entry again adds no
                // second follow-up.
                VisitEntry();
                if (queryType == "Insert")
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
            ClearLabel(lblMsg, lblError, ex.Message.ToString());
        }

    }


    public void VisitEntry()
    {
        try
        {
            SqlParameter[] _arrPara = new SqlParameter[15];
            _arrPara[0] = new SqlParameter("@VisitID", lblVisitID.Text);
            _arrPara[1] = new SqlParameter("@Complaints", txtComplaint.Text);
            _arrPara[2] = new SqlParameter("@Diagnosis", txtTentDiag.Text);
            _arrPara[3] = new SqlParameter("@Notes", txtAllergies.Text);
            _arrPara[4] = new SqlParameter("@Treatment", txtTreatment.Text);
            _arrPara[5] = new SqlParameter("@Phy_Examination", txtAssesment.Text);
            _arrPara[6] = new SqlParameter("@Advice", txtAdvice.Text);
            _arrPara[7] = new SqlParameter("@FollowUpDate", txtFollowUpDate.Text);
            _arrPara[8] = new SqlParameter("@VisitStatus", lblVisitStatus.Text);
            _arrPara[9] = new SqlParameter("@UserID", lblUserID.Text);
            _arrPara[10] = new SqlParameter("@IPAddress", Util.getIpAddress());
            _arrPara[11] = new SqlParameter("@DepartmentName", lblDepartmentID.Text);
            _arrPara[12] = new SqlParameter("@Department", lblDepartment.Text);
            _arrPara[13] = new SqlParameter("@VisitedDepart", lblVisitedDepart.Text);
            _arrPara[14] = new SqlParameter("@DoctorID", lblDocID.Text);
            Util.ProcedureCallForSelect("Proc_UpdateVisitMaster", _arrPara);
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message.ToString());
            throw;
        }

    }

    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Without a VisitID in the query string, Page_Load sends the user on to the dashboard.
        Response.Redirect("ExoticReptile.aspx");
    }

    protected void btnShow_Click(object sender, EventArgs e)
    {
        ModalPopupExtender1.Show();
    }

    protected void btnAppointmentPanelClose_Click(object sender, EventArgs e)
    {
        ModalPopupExtender1.Hide();
    }

    protected void View_Click(object sender, EventArgs e)
    {
        // The clicked repeater button's CommandArgument is the entry ID, which is loaded from the
        // cached table without a new query.
        string ReptileEntryID = (sender as Button).CommandArgument;
        RepeaterItem item = (sender as Button).NamingContainer as RepeaterItem;
        getCurrentData(ReptileEntryID, sender, e);
    }

    protected void btnPrint_Click(object sender, EventArgs e)
    {
        {
            // Passes whatever VisitID the label holds at this moment, including one taken from a
            // viewed past entry.
            Response.Redirect("Print.aspx?VisitID=" + lblVisitID.Text);
        }
    }

    protected void ddlSpeciesType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Filters the cached breed table by the selected species ID. CopyToDataTable throws on an
        // empty array, so no match binds an empty Clone that still has the Breed and BreedID
        // columns.
        DataTable dtBreedMaster = (DataTable)ViewState["dtBreedMasterMain"];
        DataRow[] rows = dtBreedMaster.Select("SpeciesID=" + ddlSpeciesType.SelectedValue);
        DataTable dtBreedMaster1 = rows.Length > 0 ? rows.CopyToDataTable() : dtBreedMaster.Clone();
        ddlBreed.DataSource = dtBreedMaster1;
        ddlBreed.DataTextField = "Breed";
        ddlBreed.DataValueField = "BreedID";
        ddlBreed.DataBind();
    }





}
