/*
 * Maintains species records and, for each species, a list of named parts with details. The part
 * list lives in a view-state table: BindDataTable creates it empty on first load, selecting a
 * species replaces it with rows from ProcGetSpeciesPartDetails, and btnAdd adds or edits rows in
 * memory only. Saving a species calls Proc_tbl_SpeciesMaster with Insert or Update according to
 * btnSave's caption. AddPartDetails then writes every in-memory part row using the species ID that
 * the save returned. The Stat column marks each row New or Old, and this picks Insert or Update
 * for that part.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using UtilFunction;

public partial class SpeciesMaster : System.Web.UI.Page
{
    UtilFunctions Util = new UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                if ((Session.Keys.Count <= 1) || (Context.Session["UserName"] == null))
                {
                    Response.Redirect("LoginPage.aspx");
                }
                if (Context.Session["UserName"] != null)
                {
                    lblUserID.Text = Session["UserID"].ToString();
                    // BindDataTable has to run first so that btnAdd and AddPartDetails find a
                    // table in view state before any species is selected.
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
    public void BindGrid()
    {
        DataTable dtSpeciesMaster = Util.ForStoredProcedure("ProcGetSpeciesMaster");
        this.ViewState["dtSpeciesMaster"] = dtSpeciesMaster;
        GridSpeciesMaster.DataSource = dtSpeciesMaster;
        GridSpeciesMaster.DataBind();
    }
    /// <summary>
    /// Loads the selected species into the form and its parts into the part grid; a second cell of
    /// 5 filters the table with SpeciesID=5.
    /// </summary>
    protected void GridSpeciesMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        int i = GridSpeciesMaster.SelectedRow.RowIndex;
        string ID = GridSpeciesMaster.Rows[i].Cells[1].Text;
        DataTable dt = (DataTable)this.ViewState["dtSpeciesMaster"];
        foreach (DataRow dr in dt.Select("SpeciesID=" + ID))
        {
            lblID.Text = dr["SpeciesID"].ToString();          
            txtSpeciesName.Text = dr["Species"].ToString();
            ddlSpeciesType.ClearSelection();
            if (!dr["SpeciesType"].ToString().Equals(""))
            {
                // An empty species type leaves the list with no selection; a type text that no
                // item has makes FindByText return null, and this line then throws.
                ddlSpeciesType.Items.FindByText(dr["SpeciesType"].ToString()).Selected = true;
            }
            // Builds a one-element parameter array that holds the species ID as VarChar; arrPara
            // and _arrPara refer to the same array.
            SqlParameter[] _arrPara = new SqlParameter[1];
            SqlParameter[] arrPara = _arrPara;
            int paraIndex = 0;
            SqlParameter oParam = null;
            oParam = new SqlParameter("@SpeciesID", SqlDbType.VarChar);
            oParam.Value = lblID.Text;
            arrPara[paraIndex] = oParam;
            _arrPara = arrPara;

            DataTable dtSpeciesPartDetails = Util.ProcedureCallForSelect("ProcGetSpeciesPartDetails", _arrPara);

            // The table returned by Util.afterDelete is the one stored in view state and bound to
            // the grid.
            dtSpeciesPartDetails = Util.afterDelete(dtSpeciesPartDetails);
            this.ViewState["dtSpeciesPartDetails"] = dtSpeciesPartDetails;
            GridSpeciesPartDetails.DataSource = dtSpeciesPartDetails;
            GridSpeciesPartDetails.DataBind();

            btnSave.Text = "Update";           
        }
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
    /// <summary>
    /// Copies the selected part into the part fields and lblSrNo, and changes btnAdd to Update so
    /// the next add edits that row instead of appending one.
    /// </summary>
    protected void GridSpeciesPartDetails_SelectedIndexChanged(object sender, EventArgs e)
    {
        int i = GridSpeciesPartDetails.SelectedRow.RowIndex;
        string SrNo = GridSpeciesPartDetails.Rows[i].Cells[1].Text;
        DataTable dt = (DataTable)this.ViewState["dtSpeciesPartDetails"];
        foreach (DataRow dr in dt.Select("SrNo=" + SrNo))
        {
            lblSrNo.Text = dr["SrNo"].ToString();
            txtPartName.Text = dr["SpeciesPartName"].ToString();
            txtPartDetails.Text = dr["Details"].ToString();
            btnAdd.Text = "Update";
        }
    }
    /// <summary>
    /// On success, AddPartDetails runs with lblID already holding the species ID. btnSave then
    /// becomes Update, so a later save updates the same species.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] arrPara = new SqlParameter[6];
            string EventType = "Insert";
            if (btnSave.Text == "Update")
            {
                EventType = "Update";
            }
            arrPara[0] = new SqlParameter("@QueryType", EventType);
            arrPara[1] = new SqlParameter("@SpeciesID", lblID.Text);
            arrPara[2] = new SqlParameter("@Species", txtSpeciesName.Text);
            arrPara[3] = new SqlParameter("@IPAddress", Util.getIpAddress());
            arrPara[4] = new SqlParameter("@UserID", lblUserID.Text);
            arrPara[5] = new SqlParameter("@SpeciesType", ddlSpeciesType.SelectedItem.Text);
            DataTable dt = Util.ProcedureCallForSelect("Proc_tbl_SpeciesMaster", arrPara);
            // If the procedure returns no rows, Rows[0] throws and the catch shows the message.
            lblID.Text = dt.Rows[0][0].ToString();
            if (lblID.Text != "")
            {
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
    /// Columns.Add(name) creates string columns, so every value here is text; SrNo is a running
    /// number within the page, not a database key.
    /// </summary>
    public void BindDataTable()
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("SrNo");
        dt.Columns.Add("SpeciesPartDetailsID");
        dt.Columns.Add("SpeciesID");
        dt.Columns.Add("Details");
        dt.Columns.Add("Stat");
        dt.Columns.Add("SpeciesPartName");

        this.ViewState["dtSpeciesPartDetails"] = dt;
    }
    /// <summary>
    /// Sends each part row to Proc_tbl_SpeciesPartDetails in table order, filling the same
    /// seven-slot array with new parameters each time. Each row then takes the returned ID and the
    /// Old mark, so a later save updates the row instead of inserting it again.
    /// </summary>
    public void AddPartDetails()
    {
        try
        {
            DataTable dt = (DataTable)this.ViewState["dtSpeciesPartDetails"];
            SqlParameter[] arrPara = new SqlParameter[7];
            int i = 0;
            while (i < dt.Rows.Count)
            {
                DataRow dr = dt.Rows[i];
                string EventType = "Insert";
                if (dr["Stat"].ToString() == "Old")
                {
                    EventType = "Update";
                }
                arrPara[0] = new SqlParameter("@QueryType", EventType);
                arrPara[1] = new SqlParameter("@SpeciesPartDetailsID", dr["SpeciesPartDetailsID"].ToString());
                arrPara[2] = new SqlParameter("@SpeciesID", lblID.Text);
                arrPara[3] = new SqlParameter("@Details", dr["Details"].ToString());
                arrPara[4] = new SqlParameter("@SpeciesPartName", dr["SpeciesPartName"].ToString());
                arrPara[5] = new SqlParameter("@UserID", lblUserID.Text);
                arrPara[6] = new SqlParameter("@IPAddress", Util.getIpAddress());
                DataTable dt1 = Util.ProcedureCallForSelect("Proc_tbl_SpeciesPartDetails", arrPara);
                dr["SpeciesPartDetailsID"] = dt1.Rows[0][0].ToString();
                dr["Stat"] = "Old";
                i = i + 1;
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            // The exception is shown and then rethrown, so btnSave_Click's catch writes the same
            // message again and skips its success text.
            throw;
        }
    }

    protected void btnReset_Click(object sender, EventArgs e)
    {
        Response.Redirect("SpeciesMaster.aspx");
    }
    /// <summary>
    /// Changes only the view-state table; nothing reaches the database until btnSave is clicked. In
    /// either mode the grid is rebound and the part form goes back to Save mode.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        DataTable dt = (DataTable)this.ViewState["dtSpeciesPartDetails"];
        if (btnAdd.Text == "Update")
        {
            // SrNo is a string column, so the row is matched on its text in quotes.
            foreach (DataRow dr in dt.Select("SrNo='" + lblSrNo.Text + "'"))
            {
                dr["SrNo"] = lblSrNo.Text;
                dr["Details"] = txtPartDetails.Text;
                dr["SpeciesPartName"] = txtPartName.Text;
                dr.AcceptChanges();
                dt.AcceptChanges();
                this.ViewState["dtSpeciesPartDetails"] = dt;
            }
        }
        else
        {
            DataRow dr = dt.NewRow();
            // The new row's SrNo is one more than the current row count, so a table with three
            // rows gives the new row SrNo 4.
            dr["SrNo"] = dt.Rows.Count + 1;
            dr["Details"] = txtPartDetails.Text;
            dr["SpeciesPartName"] = txtPartName.Text;
            dr["Stat"] = "New";
            dt.Rows.Add(dr);
            dt.AcceptChanges();
            this.ViewState["dtSpeciesPartDetails"] = dt;
        }

        GridSpeciesPartDetails.DataSource = dt;
        GridSpeciesPartDetails.DataBind();

        txtPartName.Text = "";
        txtPartDetails.Text = "";
        btnAdd.Text = "Save";
    }
}
