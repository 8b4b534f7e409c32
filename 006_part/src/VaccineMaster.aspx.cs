/*
 * Maintains vaccine records, each tied to a species. On first load it checks the login session,
 * binds the vaccine grid and species drop-down, and caches both tables in ViewState. Selecting a
 * row fills the name and species into the form. Saving sends them to Proc_tbl_VaccinationMaster as
 * an insert or an update, chosen by the save button caption.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class VaccineMaster : System.Web.UI.Page
{
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        
       
        if (!IsPostBack)
        {
            try
            {
                // Fewer than two session keys, or no UserName, sends the visitor to the login
                // page.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                   
                }
                if (HttpContext.Current.Session["UserName"] != null)
                {
                    // lblUserID keeps the signed-in user id for the @UserID parameter of later
                    // saves.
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
        DataTable dtVaccineMaster = Util.ForStoredProcedure("ProcGetVaccinationMaster");
        // Cached so the selection handler can look up the picked vaccine on postback.
        ViewState["dtVaccineMaster"] = dtVaccineMaster;
        GridVaccineMaster.DataSource = dtVaccineMaster;
        GridVaccineMaster.DataBind();

        DataTable dtSpeciesMaster = Util.ForStoredProcedure("ProcGetSpeciesMaster");
        ViewState["dtSpeciesMaster"] = dtSpeciesMaster;
        // Items show Species and carry SpeciesID, which is the value saved as @SpeciesID.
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

    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;

    }
    protected void GridVaccineMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        int index = GridVaccineMaster.SelectedRow.RowIndex;
        string id = GridVaccineMaster.Rows[index].Cells[1].Text;
        DataTable dtVaccineMaster = (DataTable)ViewState["dtVaccineMaster"];
        // The vaccine id comes from the second cell of the selected row and is used unquoted in a
        // numeric filter.
        foreach (DataRow dr in dtVaccineMaster.Select("VaccineID=" + id))
        {
            lblID.Text = dr["VaccineID"].ToString();
            txtVaccineName.Text = dr["VaccineName"].ToString();
            ddlSpeciesType.ClearSelection();
            // An empty SpeciesID leaves the drop-down with no selection made here. Otherwise the
            // id is passed through Util.convertToInt and back to text before FindByValue matches
            // it against the item values.
            if (dr["SpeciesID"].ToString() != "")
            {
                var ivalue = Util.convertToInt(dr["SpeciesID"].ToString());
                ddlSpeciesType.Items.FindByValue(ivalue.ToString()).Selected = true;
            }
            btnSave.Text = "Update";
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] param = new SqlParameter[6];
            String strType = "Insert";
            if (btnSave.Text == "Update")
            {
                strType = "Update";
            }
            param[0] = new SqlParameter("@QueryType", strType);
            param[1] = new SqlParameter("@VaccineID", lblID.Text);
            param[2] = new SqlParameter("@VaccineName", txtVaccineName.Text);
            param[3] = new SqlParameter("@SpeciesID", ddlSpeciesType.SelectedValue);
            param[4] = new SqlParameter("@UserID", lblUserID.Text);
            param[5] = new SqlParameter("@IPAddress", Util.getIpAddress());
            DataTable dt = Util.ProcedureCallForSelect("Proc_tbl_VaccinationMaster", param);
            // The first cell of the first returned row is the vaccine id; a result with no rows
            // throws into the catch.
            lblID.Text = dt.Rows[0][0].ToString();
            if(lblID.Text!="")
            {
                ClearLabel(lblError, lblMsg, "Vaccine added successfully");
                btnSave.Text = "Update";
                BindGrid();
                // BindGrid rebinds the drop-down, which drops the current selection, so the saved
                // species is restored from the value sent as @SpeciesID.
                ddlSpeciesType.SelectedValue = param[3].Value.ToString();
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
        Response.Redirect("VaccineMaster.aspx");
    }
}
