/*
 * Maintains the breeds of each species. The first load caches every breed and species in
 * ViewState, fills the species dropdown and grid, and starts an empty working table under
 * "dtBreedMaster". Picking a species from either control copies its breeds into that table and
 * shows them in GridBreeds. Add and Update change the table only in memory, and Save sends each
 * row to Proc_tbl_BreedMaster. Deleting a grid row removes the breed from the database at once.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using UtilFunction;
using System.Web;


public partial class BreedMaster : System.Web.UI.Page
{
    UtilFunctions Util = new UtilFunctions();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // A visitor with fewer than two session keys or no UserName goes to login. Data
                // loads only on the first request, and postbacks use the tables kept in ViewState.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }

                if (HttpContext.Current.Session["UserName"] != null)
                {
                    lblUserID.Text = Session["UserID"].ToString();
                    BindGrid();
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
        DataTable dt = new DataTable();
        dt = Util.ForStoredProcedure("ProcGetBreedMaster");
        // The full breed list is kept so getData can filter it by species on later postbacks
        // without another query.
        ViewState["dtBreedMasterMain"] = dt;

        DataTable dtspeciestype = new DataTable();
        dtspeciestype = Util.ForStoredProcedure("ProcGetSpeciesMaster");
        ViewState["dtSpeciesMaster"] = dtspeciestype;

        ddlSpeciesType.DataSource = dtspeciestype;
        ddlSpeciesType.DataTextField = "Species";
        ddlSpeciesType.DataValueField = "SpeciesID";
        ddlSpeciesType.DataBind();

        GridSpecies.DataSource = dtspeciestype;
        GridSpecies.DataBind();
    }

    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }

    /// <summary>
    /// Empties the first label and writes the text into the second. Success calls pass lblError
    /// first and errors pass lblMsg first, so only one of the two shows text.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }

    protected void GridBreedMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        int SelectedRow = GridSpecies.SelectedRow.RowIndex;
        // The second cell of the chosen species row is read as its SpeciesID and put into a
        // numeric filter expression.
        string SpeciesID = GridSpecies.Rows[SelectedRow].Cells[1].Text;
        DataTable dtspeciestype = (DataTable)ViewState["dtSpeciesMaster"];
        foreach (DataRow dr in dtspeciestype.Select("SpeciesID=" + SpeciesID))
        {
            // A DropDownList throws if more than one item is selected, so the old selection is
            // cleared before the match is set.
            ddlSpeciesType.ClearSelection();
            if (dr["SpeciesID"].ToString() != "")
            {
                int n = Util.convertToInt(dr["SpeciesID"].ToString());
                ddlSpeciesType.Items.FindByValue((n).ToString()).Selected = true;
                // Calling the dropdown handler directly reloads the working table with this
                // species' breeds, as if the user had picked it there.
                ddlSpeciesType_SelectedIndexChanged(sender, e);
            }
            btnSave.Text = "Update";
        }
    }


    protected void OnRowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        int RowIndex = Convert.ToInt32(e.RowIndex);
        System.Data.DataTable dt = ViewState["dtBreedMaster"] as System.Data.DataTable;
        // The id is read before Delete because a deleted row's fields can no longer be read. The
        // name "breedid" still finds the column because DataTable column lookup ignores case.
        string Id = dt.Rows[RowIndex]["breedid"].ToString();
        dt.Rows[RowIndex].Delete();
        Util.Delete("delete from tbl_BreedMaster where breedid=" + Id);
        // AcceptChanges removes the marked row, so row positions in the stored table stay aligned
        // with the rebound grid's RowIndex values.
        dt.AcceptChanges();
        ViewState["dtBreedMaster"] = dt;
        GridBreeds.DataSource = dt;
        GridBreeds.DataBind();
    }

    public void DataBindTable()
    {
        DataTable dt = new DataTable();
        // Columns added by name alone hold strings. Stat is "New" or "Old" and decides between
        // Insert and Update on Save.
        dt.Columns.Add("SrNo");
        dt.Columns.Add("BreedID");
        dt.Columns.Add("Breed");
        dt.Columns.Add("Stat");
        ViewState["dtBreedMaster"] = dt;
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            DataTable dt = (DataTable)ViewState["dtBreedMaster"];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                SqlParameter[] param = new SqlParameter[6];
                string BreedID = "Insert";
                // Any Stat other than "Old", including "New" from btnAdd, becomes an Insert. Every
                // row takes the species currently selected in the dropdown.
                if (dr["Stat"].ToString() == "Old")
                {
                    BreedID = "Update";
                }
                param[0] = new SqlParameter("@QueryType", BreedID);
                param[1] = new SqlParameter("@BreedID", dr["BreedID"].ToString());
                param[2] = new SqlParameter("@Breed", dr["Breed"].ToString());
                param[3] = new SqlParameter("@SpeciesID", ddlSpeciesType.SelectedValue);
                param[4] = new SqlParameter("@UserID", lblUserID.Text);
                param[5] = new SqlParameter("@IPAddress", Util.getIpAddress());
                DataTable dtResponce = Util.ProcedureCallForSelect("Proc_tbl_BreedMaster", param);
                // Each call overwrites lblID with the reply's first cell, so the check after the
                // loop reflects only the last row. With no rows, lblID keeps its earlier value. An
                // empty reply raises an exception that is shown in lblError.
                lblID.Text = dtResponce.Rows[0][0].ToString();
            }
            if (lblID.Text != "")
            {
                ClearLabel(lblError, lblMsg, "Breed added/updated successfully");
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
        if (btnAdd.Text == "Update")
        {
            // Rows are matched by their SrNo text, and Stat is left unchanged, so a loaded "Old"
            // row is still saved as an Update.
            foreach (DataRow dr in dt.Select("SrNo='" + lblSrNo.Text + "'"))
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
            DataRow ndr = dt.NewRow();
            // Numbering follows the row count: three rows give the new row SrNo 4. BreedID stays
            // empty, and Stat "New" makes Save insert it.
            ndr["SrNo"] = dt.Rows.Count + 1;
            ndr["Breed"] = txtBreedName.Text;
            ndr["Stat"] = "New";
            dt.Rows.Add(ndr);
            dt.AcceptChanges();
            ViewState["dtBreedMaster"] = dt;
        }
        GridBreeds.DataSource = dt;
        GridBreeds.DataBind();

        txtBreedName.Text = "";
        lblID.Text = "";
        btnAdd.Text = "Save";

    }

    protected void ddlSpeciesType_SelectedIndexChanged(object sender, EventArgs e)
    {
        getData(ddlSpeciesType.SelectedValue);
    }

    public void getData(String SpeciesID)
    {
        DataTable dt = (DataTable)ViewState["dtBreedMasterMain"];
        // Clone copies only the schema and ImportRow copies each matching row with its values, so
        // the cached main table is left intact.
        DataTable dt2 = dt.Clone();
        foreach (DataRow dr in dt.Select("SpeciesID=" + SpeciesID))
        {
            dt2.ImportRow(dr);
            dt2.AcceptChanges();
        }

        dt2 = Util.afterDelete(dt2);
        ViewState["dtBreedMaster"] = dt2;
        GridBreeds.DataSource = dt2;
        GridBreeds.DataBind();

    }

    protected void GridBreeds_SelectedIndexChanged(object sender, EventArgs e)
    {
        ClearLabel(lblMsg, lblError, "");
        // Cells are read by position: cell 2 is the breed name, cell 3 is the SrNo that Update
        // uses to find the row, and cell 1 is the id.
        int SelectedRow = GridBreeds.SelectedRow.RowIndex;
        txtBreedName.Text = GridBreeds.Rows[SelectedRow].Cells[2].Text;
        lblSrNo.Text = GridBreeds.Rows[SelectedRow].Cells[3].Text;
        lblID.Text = GridBreeds.Rows[SelectedRow].Cells[1].Text;
        btnAdd.Text = "Update";
    }

}
