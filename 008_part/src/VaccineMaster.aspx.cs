/*
 * Lists vaccines and lets a signed-in user add or edit one, linked to a species chosen from a
 * dropdown. BindGrid loads both lists on the first request and keeps the vaccine table in
 * ViewState. Selecting a grid row fills the form from that copy and turns Save into Update.
 * btnSave_Click sends Insert or Update to one procedure based on the button text. Reset reloads
 * the page to clear the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Collections;

public partial class VaccineMaster : System.Web.UI.Page
{
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // Same session check as the other pages; there is no role check after it, so any
                // signed-in user reaches BindGrid.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                { Response.Redirect("LoginPage.aspx"); }
                if (HttpContext.Current.Session["UserName"] != null)
                {
                    lblUserID.Text = Session["UserID"].ToString();
                  
                    BindGrid();
                }
            }
            catch (Exception ex)
            {
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }
    }
   
    public void BindGrid()
    {
        // Vaccine Details
        DataTable dt = Util.ForStoredProcedure("ProcGetVaccinationMaster");
        ViewState["dtVaccineMaster"] = dt;
        GridVaccineMaster.DataSource = dt;
        GridVaccineMaster.DataBind();

        //SpeciesType Details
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

    public void ClearLabel(Label clear, Label msg, String msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }

    protected void GridVaccineMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        int rowIndex = GridVaccineMaster.SelectedRow.RowIndex;
        // Takes the ID from the rendered text of cell 1 and puts it unquoted into the filter, so
        // that cell must hold the numeric VaccineID.
        string VaccineID = GridVaccineMaster.Rows[rowIndex].Cells[1].Text;
        DataTable dt = (DataTable)ViewState["dtVaccineMaster"];
        IEnumerable<DataRow> rows = dt.Select("VaccineID=" + VaccineID + "");

        foreach (DataRow row in rows)
        {
            lblID.Text = row["VaccineID"].ToString();
            txtVaccineName.Text = row["VaccineName"].ToString();
      
            ddlSpeciesType.ClearSelection();

            if (row["SpeciesID"].ToString() != "")
            {
                // The ID goes through int and back to text, so FindByValue matches the integer
                // form; for example, "7" becomes 7, then "7". A value missing from the list leaves
                // FindByValue returning null before Selected is set.
                int Species = Util.convertToInt(row["SpeciesID"].ToString());

                ddlSpeciesType.Items.FindByValue(Species.ToString()).Selected = true;
            }

            btnSave.Text = "Update";
        }
    }

    /// <summary>
    /// lblID is empty until a row is selected or a save returns an ID; the first cell of the
    /// procedure's result becomes lblID, and a non-empty value is reported as success.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] param = new SqlParameter[6];
            String Type = "Insert";
            if (btnSave.Text == "Update")
            {
                Type = "Update";
            }
            param[0] = new SqlParameter("@QueryType", Type);
            param[1] = new SqlParameter("@VaccineID", lblID.Text);
            param[2] = new SqlParameter("@VaccineName", txtVaccineName.Text);
            param[3] = new SqlParameter("@SpeciesID", ddlSpeciesType.SelectedValue);
            
            param[4] = new SqlParameter("@UserID", lblUserID.Text);
            param[5] = new SqlParameter("@IPAddress", Util.getIpAddress());

         
            DataTable DT = Util.ProcedureCallForSelect("Proc_tbl_VaccinationMaster", param);
            lblID.Text = DT.Rows[0][0].ToString();
            if (lblID.Text != "")
            {
                ClearLabel(lblError, lblMsg, "Vaccine added successfully");
            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  adding Vaccine.");
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }


    }

    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Reloading the page without a postback resets every field and sets the button text back
        // to its markup value.
        Response.Redirect("VaccineMaster.aspx");
    }
}
