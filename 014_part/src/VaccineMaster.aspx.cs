/*
 * Maintains vaccine records, each tied to a species, through the Proc_tbl_VaccinationMaster
 * procedure. The first load checks the session, then caches the vaccine table and the species list
 * in ViewState and binds both. Selecting a grid row fills the name and species from the cache and
 * switches to Update mode. Save inserts or updates according to the button text and binds
 * everything again when it succeeds.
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
public partial class VaccineMaster : System.Web.UI.Page
{

    #region Global Variables
    private UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    #endregion Global Variables

    #region Page Events

    /// <summary>
    /// Definition: Page Load Event, page loads for every request and post back
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // A session with at most one key, or with no UserName, goes to the login page;
                // UserID must also be present, since it is read below.
                if ((Session.Keys.Count <= 1) || (HttpContext.Current.Session["UserName"] == null))
                {
                    Response.Redirect("LoginPage.aspx");
                }

                // Opend for only authenticated user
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
    #endregion

    #region Methods
    /// <summary>
    /// Binds the vaccine grid first and then the species list; the local table variable is reused
    /// for both, while each result keeps its own ViewState key.
    /// </summary>
    public void BindGrid()
    {
        DataTable dt = new DataTable();
        dt = Util.ForStoredProcedure("ProcGetVaccinationMaster");
        ViewState["dtVaccineMaster"] = dt;
        GridVaccineMaster.DataSource = dt;
        GridVaccineMaster.DataBind();

        dt = Util.ForStoredProcedure("ProcGetSpeciesMaster");
        ViewState["dtSpeciesMaster"] = dt;
        ddlSpeciesType.DataSource = dt;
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
    /// Definition: Clearing labels with text
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }
  
    #endregion

    #region GridViewEvents

    protected void GridVaccineMaster_SelectedIndexChanged(object sender, EventArgs e)
    {

        // Cell 1 of the selected row must show VaccineID.
        int selectedRow = GridVaccineMaster.SelectedRow.RowIndex;
        string VaccineID = GridVaccineMaster.Rows[selectedRow].Cells[1].Text.ToString();
        DataTable dt = (DataTable)ViewState["dtVaccineMaster"];

        foreach (DataRow dataRow in dt.Select("VaccineID=" + VaccineID))
        {
            lblID.Text = dataRow["VaccineID"].ToString();
            txtVaccineName.Text = dataRow["VaccineName"].ToString();
            ddlSpeciesType.ClearSelection();
            if (dataRow["SpeciesID"].ToString() != "")
            {
                // The stored ID goes through Util.convertToInt and back to text before it is
                // matched against the list values; a value that is not in the list makes
                // FindByValue return null and the selection throws.
                int speciesid = Util.convertToInt(dataRow["SpeciesID"].ToString());
                ddlSpeciesType.Items.FindByValue(speciesid.ToString()).Selected = true;
            }
            btnSave.Text = "Update";
        }

    }

    #endregion

    #region ButtonEvents

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // Six parameters: the mode, ID, name, species, user and client IP.
            SqlParameter[] _arrPara = new SqlParameter[6];
            string QueryType = "Insert";
            if (btnSave.Text == "Update")
            {
                QueryType = "Update";
            }
            _arrPara[0] = new SqlParameter("@QueryType", QueryType);
            _arrPara[1] = new SqlParameter("@VaccineID", (lblID.Text));
            _arrPara[2] = new SqlParameter("@VaccineName", txtVaccineName.Text);
            _arrPara[3] = new SqlParameter("@SpeciesID", ddlSpeciesType.SelectedValue);
            _arrPara[4] = new SqlParameter("@UserID", lblUserID.Text);
            _arrPara[5] = new SqlParameter("@IPAddress", Util.getIpAddress());
            DataTable dt = new DataTable();
            dt = Util.ProcedureCallForSelect("Proc_tbl_VaccinationMaster", _arrPara);

            // The first cell of the procedure's first row is taken as the vaccine ID; an empty
            // result throws into the catch.
            lblID.Text = dt.Rows[0][0].ToString();
            if (lblID.Text != "")
            {
                ClearLabel(lblError, lblMsg, "Vaccine added successfully");
                btnSave.Text = "Update";
                // BindGrid binds the species list again, which drops its selection, so the next
                // line selects the saved species again from the parameter value.
                BindGrid();
                ddlSpeciesType.SelectedValue = _arrPara[3].Value.ToString();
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
        // Redirecting to the page itself gives a fresh first load with empty fields and Save mode.
        Response.Redirect("VaccineMaster.aspx");
    }
    #endregion

}
