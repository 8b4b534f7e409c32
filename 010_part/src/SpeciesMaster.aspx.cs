/*
 * Maintains species records and the parts listed under each species. The first load checks the
 * session, puts an empty part table in ViewState and binds the species grid. Selecting a species
 * fills the form and replaces that part table with the species' stored parts. Part rows are added
 * or edited only in memory through btnAdd. btnSave writes the species first and then sends every
 * part row with the returned species ID. The captions of btnSave and btnAdd ("Save" or "Update")
 * decide whether each handler inserts or updates.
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

public partial class SpeciesMaster : System.Web.UI.Page
{
    /// <summary>
    /// Every database call on the page goes through this helper.
    /// </summary>
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {

            try
            {
                // The session must hold more than one key and a UserName, so the binding below
                // runs only for a logged-in user.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }

                if (HttpContext.Current.Session["UserName"] != null)
                {
                    // UserID is kept in a label so later postbacks can send it without reading the
                    // session; a missing UserID throws and the message lands in lblError.
                    lblUserID.Text = Session["UserID"].ToString();
                    // BindDataTable must run first so btnAdd_Click finds a table in ViewState even
                    // before any species is selected.
                    BindDataTable();
                    BindGrid();
                }
            }
            catch (Exception ex)
            {
                ClearLabel(lblMsg, lblError, ex.Message);
            }

        }
    }
    #region method
    public void BindGrid()
    {
        DataTable dt = Util.ForStoredProcedure("ProcGetSpeciesMaster");
        // Cached so the selection handler can find the chosen row without querying again.
        ViewState["dtSpeciesMaster"] = dt;
        GridSpeciesMaster.DataSource = dt;
        GridSpeciesMaster.DataBind();

    }
    protected void GridSpeciesMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        int rowIndex = GridSpeciesMaster.SelectedRow.RowIndex;
        // The ID is read from the second cell and used unquoted in a numeric filter, e.g.
        // "SpeciesID=7".
        string SpeciesID = GridSpeciesMaster.Rows[rowIndex].Cells[1].Text;
        DataTable dt = (DataTable)ViewState["dtSpeciesMaster"];
        foreach (DataRow rdr in dt.Select("SpeciesID=" + SpeciesID + ""))
        {
            lblID.Text = rdr["SpeciesID"].ToString();
            txtSpeciesName.Text = rdr["Species"].ToString();
            ddlSpeciesType.ClearSelection();
            // A blank type leaves the dropdown with nothing selected; any other stored type must
            // match an item's text exactly.
            if (rdr["SpeciesType"].ToString() != "")
            {
                ddlSpeciesType.Items.FindByText(rdr["SpeciesType"].ToString()).Selected = true;
            }

            System.Data.SqlClient.SqlParameter[] par = new System.Data.SqlClient.SqlParameter[1];
            par[0] = new System.Data.SqlClient.SqlParameter("@SpeciesID", System.Data.SqlDbType.VarChar);
            par[0].Value = lblID.Text;
          DataTable dts = Util.ProcedureCallForSelect("ProcGetSpeciesPartDetails", par);
           // The loaded parts replace the in-memory table, so later adds and saves work on this
           // species' rows.
           dts = Util.afterDelete(dts);
            ViewState["dtSpeciesPartDetails"] = dts;
            GridSpeciesPartDetails.DataSource = dts;
            GridSpeciesPartDetails.DataBind();

            // Switches btnSave_Click to send "Update" for this species.
            btnSave.Text = "Update";

        }
    }
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }
    /// <summary>
    /// Callers pass (lblMsg, lblError) for errors and (lblError, lblMsg) for success, so only one
    /// of the two labels shows text.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }
    protected void GridSpeciesPartDetails_SelectedIndexChanged(object sender, EventArgs e)
    {
        int rowIndex = GridSpeciesPartDetails.SelectedRow.RowIndex;
        // SrNo comes from the second cell and is matched unquoted, e.g. "SrNo=2".
        string SrNo = GridSpeciesPartDetails.Rows[rowIndex].Cells[1].Text;
        DataTable dt = (DataTable)ViewState["dtSpeciesPartDetails"];
        foreach (DataRow rdr in dt.Select("SrNo=" + SrNo + ""))
        {
            lblSrNo.Text = rdr["SrNo"].ToString();
            txtPartName.Text = rdr["SpeciesPartName"].ToString();
            txtPartDetails.Text = rdr["Details"].ToString();
       
            // Puts btnAdd_Click into edit mode so it rewrites this row instead of adding a new
            // one.
            btnAdd.Text = "Update";

        }
    }
    #endregion

    #region Events
    protected void btnSave_Click(object sender, EventArgs e)
    {

        try
        {
            System.Data.SqlClient.SqlParameter[] par = new System.Data.SqlClient.SqlParameter[6];


            string query = "Insert";
            // The caption set by a grid selection or an earlier save picks the query type.
            if (btnSave.Text == "Update")
            {
                query = "Update";
            }

            par[0] = new System.Data.SqlClient.SqlParameter("@QueryType", query);
            par[1] = new System.Data.SqlClient.SqlParameter("@SpeciesID", lblID.Text);
            par[2] = new System.Data.SqlClient.SqlParameter("@Species", txtSpeciesName.Text);
            par[3] = new System.Data.SqlClient.SqlParameter("@IPAddress",Util.getIpAddress());
            par[4] = new System.Data.SqlClient.SqlParameter("@UserID", lblUserID.Text);
            par[5] = new System.Data.SqlClient.SqlParameter("@SpeciesType", ddlSpeciesType.SelectedItem.Text);
            DataTable dtData = Util.ProcedureCallForSelect("Proc_tbl_SpeciesMaster", par);
           
            // The procedure's first cell is taken as the species ID; an empty result table throws,
            // and the catch shows the message.
            lblID.Text = dtData.Rows[0][0].ToString();
            if (lblID.Text != "")
            {              
                // Parts are saved only after the species ID is known, because each part row is
                // sent with lblID.
                AddPartDetails();
                ClearLabel(lblError, lblMsg, "Species added successfully");
                btnSave.Text = "Update";
            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  adding Species.");
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }
    /// <summary>
    /// Every column is added without a type and so holds strings. Stat marks rows as "New" or "Old"
    /// for AddPartDetails.
    /// </summary>
    public void BindDataTable()
    {
        DataTable dataTable = new DataTable();
        dataTable.Columns.Add("SrNo");
        dataTable.Columns.Add("SpeciesPartDetailsID");
        dataTable.Columns.Add("SpeciesID");
        dataTable.Columns.Add("Details");
        dataTable.Columns.Add("Stat");

        dataTable.Columns.Add("SpeciesPartName");

        ViewState["dtSpeciesPartDetails"] = dataTable;
    }
    public void AddPartDetails()
    {
        try
        {
            DataTable dt = (DataTable)ViewState["dtSpeciesPartDetails"];
            // One array is reused for all rows; each slot is overwritten before every call.
            System.Data.SqlClient.SqlParameter[] partPar = new System.Data.SqlClient.SqlParameter[7];

            int i = 0;
            while (i < dt.Rows.Count)
            {
                DataRow dr1 = dt.Rows[i];
                string query = "Insert";
                // Rows added on this page carry "New" and are inserted once; saving marks them "Old".
                if (dr1["Stat"].ToString() == "Old")
                {
                    query = "Update";
                }
                partPar[0] = new System.Data.SqlClient.SqlParameter("@QueryType", query);
                // Rows added on this page have no ID yet and send an empty value.
                partPar[1] = new System.Data.SqlClient.SqlParameter("@SpeciesPartDetailsID", dr1["SpeciesPartDetailsID"].ToString());
                partPar[2] = new System.Data.SqlClient.SqlParameter("@SpeciesID", lblID.Text);
                partPar[3] = new System.Data.SqlClient.SqlParameter("@Details", dr1["Details"].ToString());
                partPar[4] = new System.Data.SqlClient.SqlParameter("@SpeciesPartName", dr1["SpeciesPartName"].ToString());
                partPar[5] = new System.Data.SqlClient.SqlParameter("@UserID", lblUserID.Text);
                partPar[6] = new System.Data.SqlClient.SqlParameter("@IPAddress", Util.getIpAddress());

                DataTable dtadd = Util.ProcedureCallForSelect("Proc_tbl_SpeciesPartDetails", partPar);
                // dt is the object stored in ViewState, so the returned ID and the "Old" mark
                // persist, and a second save updates these rows.
                dr1["SpeciesPartDetailsID"] = dtadd.Rows[0][0].ToString();
                dr1["Stat"] = "Old";

                i = i + 1;
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            // Rethrowing stops btnSave_Click before its success message, and its catch shows the
            // error.
            throw;
        }
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Reloading the page without a postback clears every field, both captions and the
        // ViewState tables.
        Response.Redirect("SpeciesMaster.aspx");
    }
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        DataTable dt = (DataTable)ViewState["dtSpeciesPartDetails"];
        if (btnAdd.Text == "Update")
        {
            // Here SrNo is quoted as text, e.g. "SrNo='3'", which matches the string column built
            // by BindDataTable.
            foreach (DataRow dr in dt.Select("SrNo='" + lblSrNo.Text + "'"))
            {
                dr["SrNo"] = lblSrNo.Text;
                dr["Details"] = txtPartDetails.Text;
                dr["SpeciesPartName"] = txtPartName.Text;
                // Stat is left untouched, so an edited "New" row is still inserted and an "Old"
                // row is still updated on save.
                dr.AcceptChanges();
                dt.AcceptChanges();
                ViewState["dtSpeciesPartDetails"] = dt;
            }

        }
        else
        {
            DataRow newRow = dt.NewRow();
            // Numbers follow the row count: with 3 rows the new row gets SrNo 4.
            newRow["SrNo"] = dt.Rows.Count + 1;
            newRow["Details"] = txtPartDetails.Text;
            newRow["SpeciesPartName"] = txtPartName.Text;
            newRow["Stat"] = "New";
            dt.Rows.Add(newRow);
            dt.AcceptChanges();
            ViewState["dtSpeciesPartDetails"] = dt;
        }
        GridSpeciesPartDetails.DataSource = dt;
        GridSpeciesPartDetails.DataBind();

        //clear
        txtPartName.Text = "";
        txtPartDetails.Text = "";

        // Returns btnAdd to add mode for the next entry.
        btnAdd.Text = "Save";
    }
    #endregion
}
