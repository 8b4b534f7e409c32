/*
 * Runs a breed master page where an authenticated user picks a species, edits that species' breeds
 * in a grid held in ViewState, and saves them in one batch. The first load fills
 * "dtBreedMasterMain" with every breed and "dtSpeciesMaster" with every species, and sets up an
 * empty "dtBreedMaster" working table. Choosing a species copies its breeds from
 * "dtBreedMasterMain" into "dtBreedMaster". btnAdd_Click changes only this in-memory table, and
 * btnSave_Click sends each of its rows to Proc_tbl_BreedMaster. Row deletion writes to the
 * database at once.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using UtilFunction;
using EncryptionManager;

public partial class BreedMaster : System.Web.UI.Page
{
    private UtilFunctions Util = new UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {

        // Loading and binding happen only on the first request, so later postbacks keep the
        // ViewState tables and the edits made in them.
        if (!IsPostBack)
        {
            try
            {
                // A session with one key or fewer, or with no "UserName", is sent to the login
                // page.
                if (Session.Keys.Count <= 1 || System.Web.HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }
                if (System.Web.HttpContext.Current.Session["UserName"] != null)
                {

                    // The user id is kept in a label because btnSave_Click reads it from there as
                    // @UserID.
                    lblUserID.Text = Session["UserID"].ToString();
                    BindGrid();
                    // This runs after BindGrid so that "dtBreedMaster" exists as an empty table
                    // before any species is chosen, letting btnAdd_Click add rows straight away.
                    DataBindTable();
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
        // "dtBreedMasterMain" holds every breed and is never changed here; getData filters it per
        // species.
        DataTable dBreed = Util.ForStoredProcedure("ProcGetBreedMaster");
        ViewState["dtBreedMasterMain"] = dBreed;

        DataTable dSpecies = Util.ForStoredProcedure("ProcGetSpeciesMaster");
        ViewState["dtSpeciesMaster"] = dSpecies;
        ddlSpeciesType.DataSource = dSpecies;
        ddlSpeciesType.DataTextField = "Species";
        ddlSpeciesType.DataValueField = "SpeciesID";
        ddlSpeciesType.DataBind();
        GridSpecies.DataSource = dSpecies;
        GridSpecies.DataBind();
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
    protected void GridBreedMaster_SelectedIndexChanged(object sender, EventArgs e)
    {

        // Cell 1 of the selected GridSpecies row is used as the SpeciesID in the filter below.
        int index = GridSpecies.SelectedRow.RowIndex;
        string UserID = GridSpecies.Rows[index].Cells[1].Text;
        DataTable ds = (DataTable)ViewState["dtSpeciesMaster"];
        foreach (DataRow dr in (ds.Select("SpeciesID=" + UserID)))
        {
            ddlSpeciesType.ClearSelection();
            if (dr["SpeciesID"].ToString() != "")
            {
                int DocID = Util.convertToInt(dr["SpeciesID"].ToString());
                ddlSpeciesType.Items.FindByValue(DocID.ToString()).Selected = true;
                // Calling the dropdown handler directly reloads GridBreeds for the species that
                // was just selected.
                ddlSpeciesType_SelectedIndexChanged(sender, e);
            }
            btnSave.Text = "Update";
        }
    }

    protected void OnRowDeleting(object sender, GridViewDeleteEventArgs e)
    {

        // The grid row index is used as a row index into "dtBreedMaster", so it assumes the grid
        // shows that table in the same order.
        int index = Convert.ToInt32(e.RowIndex);
        DataTable dtMedicine = ViewState["dtBreedMaster"] as DataTable;
        string breedID = dtMedicine.Rows[index]["breedid"].ToString();
        int breedNo = Util.convertToInt(breedID);
        dtMedicine.Rows[index].Delete();
        // The database delete happens here, without waiting for Save; Delete followed by
        // AcceptChanges then drops the row from the in-memory table.
        Util.Delete("delete from tbl_BreedMaster where breedid=" + breedNo);
        dtMedicine.AcceptChanges();
        dtMedicine = Util.afterDelete(dtMedicine);
        ViewState["dtBreedMaster"] = dtMedicine;
        GridBreeds.DataSource = dtMedicine;
        GridBreeds.DataBind();
    }

    /// <summary>
    /// Builds the empty working table; a "Stat" of "Old" later makes Save call Update, and any
    /// other value makes it call Insert.
    /// </summary>
    public void DataBindTable()
    {
        DataTable dtSideEffect = new DataTable();
        dtSideEffect.Columns.Add("SrNo");
        dtSideEffect.Columns.Add("BreedID");
        dtSideEffect.Columns.Add("Breed");
        dtSideEffect.Columns.Add("Stat");
        ViewState["dtBreedMaster"] = dtSideEffect;
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {

        try
        {
            DataTable dt = (DataTable)ViewState["dtBreedMaster"];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = (DataRow)dt.Rows[i];
                SqlParameter[] SqlParam = new SqlParameter[6];

                string Loc = "Insert";
                // For example, a row added by btnAdd_Click has "Stat" "New" and is inserted, and
                // only a row whose "Stat" is exactly "Old" is updated.
                if (dr["Stat"].ToString() == "Old")
                {
                    Loc = "Update";
                }
                SqlParam[0] = new SqlParameter("@QueryType", Loc);
                SqlParam[1] = new SqlParameter("@BreedID", dr["BreedID"].ToString());
                SqlParam[2] = new SqlParameter("@Breed", dr["Breed"].ToString());
                // Every row is saved under the species currently selected in the dropdown.
                SqlParam[3] = new SqlParameter("@SpeciesID", ddlSpeciesType.SelectedValue);
                SqlParam[4] = new SqlParameter("@UserID", lblUserID.Text);
                SqlParam[5] = new SqlParameter("@IPAddress", Util.getIpAddress());

                DataTable pid = Util.ProcedureCallForSelect("Proc_tbl_BreedMaster", SqlParam);

                // Each call overwrites lblID, so only the last row's result decides the message
                // below. With no rows the loop does not run and lblID keeps its earlier text,
                // which btnAdd_Click leaves empty.
                lblID.Text = pid.Rows[0][0].ToString();
            }

            if (lblID.Text != "")
            {
                ClearLabel(lblError, lblMsg, "Breed added/updated successfully");
                // The reset redirects back to this page, which loads everything again from the
                // database.
                btnReset_Click(null, null);

            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  adding Breed.");
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        Response.Redirect("BreedMaster.aspx");
    }
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        DataTable dt = (DataTable)ViewState["dtBreedMaster"];
        // The button caption, set by GridBreeds_SelectedIndexChanged, decides between editing a
        // row and adding one.
        if (btnAdd.Text == "Update")
        {
            // Rows are matched on "SrNo" taken from lblSrNo, and only "Breed" is changed, so
            // "BreedID" and "Stat" stay as they were.
            foreach (DataRow dr in (dt.Select("SrNo='" + lblSrNo.Text + "'")))
            {
                dr["SrNo"] = lblSrNo.Text;
                dr["Breed"] = txtBreedName.Text;
                dr.AcceptChanges();
                dt.AcceptChanges();
                ViewState["dtBreedMaster"] = dt;
            }
        }
        else
        {
            DataRow dr = dt.NewRow();
            // With 3 rows already in the table the new row gets SrNo 4; "BreedID" stays empty
            // until the save procedure assigns one.
            dr["SrNo"] = dt.Rows.Count + 1; ;
            dr["Breed"] = txtBreedName.Text;
            dr["Stat"] = "New";
            dt.Rows.Add(dr);
            dt.AcceptChanges();
            ViewState["dtBreedMaster"] = dt;
        }
        GridBreeds.DataSource = dt;
        GridBreeds.DataBind();
        txtBreedName.Text = "";
        lblID.Text = "";
        // Resetting the caption makes the next click add a new row.
        btnAdd.Text = "Save";
    }
    protected void ddlSpeciesType_SelectedIndexChanged(object sender, EventArgs e)
    {
        getData(ddlSpeciesType.SelectedValue);
    }
    public void getData(string SpeciesID)
    {
        DataTable dt = (DataTable)ViewState["dtBreedMasterMain"];
        DataTable result = dt.Clone();
        foreach (DataRow dr in (dt.Select("SpeciesID=" + SpeciesID + "")))
        {
            result.ImportRow(dr);
            result.AcceptChanges();
        }
        // The filtered copy goes through Util.afterDelete before it replaces "dtBreedMaster", the
        // same step OnRowDeleting uses.
        result = Util.afterDelete(result);
        ViewState["dtBreedMaster"] = result;
        GridBreeds.DataSource = result;
        GridBreeds.DataBind();
    }
    protected void GridBreeds_SelectedIndexChanged(object sender, EventArgs e)
    {
        ClearLabel(lblMsg, lblError, "");

        int index = GridBreeds.SelectedRow.RowIndex;
        // Cell 2 holds the breed name, cell 3 the SrNo used by btnAdd_Click to find the row, and
        // cell 1 the id.
        txtBreedName.Text = GridBreeds.Rows[index].Cells[2].Text;
        lblSrNo.Text = GridBreeds.Rows[index].Cells[3].Text;
        lblID.Text = GridBreeds.Rows[index].Cells[1].Text;
        btnAdd.Text = "Update";
    }
}
