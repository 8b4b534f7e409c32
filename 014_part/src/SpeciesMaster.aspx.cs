/*
 * Maintains species and their part details on one page: a species grid, an edit form, and a child
 * grid of parts. Parts are added or edited only in a ViewState DataTable until Save, which first
 * writes the species row and then sends every cached part row, inserting or updating each by its
 * Stat column. Selecting a species replaces that cached table with the rows from the database. The
 * add button's caption switches between adding a new part row and updating the selected one.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using UtilFunction;
using System.Data;
using System.Data.SqlClient;


public partial class SpeciesMaster : System.Web.UI.Page
{
    UtilFunctions Util = new UtilFunctions();
    /// <summary>
    /// Runs setup only on first load; part edits on later postbacks depend on the ViewState table
    /// built here.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }
                if (HttpContext.Current.Session["UserName"] != null)
                {
                    lblUserID.Text = Session["UserID"].ToString();
                    // Creates the empty parts table before any species is selected, so
                    // btnAdd_Click can add parts to a new species.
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

    // to bind grid
    public void BindGrid()
    {
        DataTable dt = Util.ForStoredProcedure("ProcGetSpeciesMaster");
        ViewState["dtSpeciesMaster"] = dt;
        GridSpeciesMaster.DataSource = dt;
        GridSpeciesMaster.DataBind();
    }

    // gridview selectedIndexChanged event is used to get the selected row gridview data to controls
    protected void GridSpeciesMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        // get the gridview selected row index
        int index = GridSpeciesMaster.SelectedRow.RowIndex;
        string id = GridSpeciesMaster.Rows[index].Cells[1].Text;

        DataTable dt = (DataTable)ViewState["dtSpeciesMaster"];
        // The grid's cell 1 is used as the SpeciesID to find the full row in the cached table.
        foreach (DataRow dr in dt.Select("SpeciesID=" + id + ""))
        {
            lblID.Text = dr["SpeciesID"].ToString();
            txtSpeciesName.Text = dr["Species"].ToString();

            

            ddlSpeciesType.ClearSelection();
            if (dr["SpeciesType"].ToString() != "")
            {
                // Matched by display text because the species type is stored and saved as the
                // item's text, not its value.
                ddlSpeciesType.Items.FindByText(dr["SpeciesType"].ToString()).Selected=true;
                
            }

            SqlParameter[] SpeciesPartDetail = new SqlParameter[1];
            SpeciesPartDetail[0] = new SqlParameter("@SpeciesID", SqlDbType.VarChar);
            SpeciesPartDetail[0].Value = lblID.Text;
            SqlParameter[] Speciespartparam = SpeciesPartDetail;
            // Loads this species' parts; after afterDelete the result replaces the cached parts
            // table, so later Add/Update edits act on these rows.
            DataTable SpeciesDetail = Util.ProcedureCallForSelect("ProcGetSpeciesPartDetails", Speciespartparam);
            SpeciesDetail = Util.afterDelete(SpeciesDetail);
            ViewState["dtSpeciesPartDetails"] = SpeciesDetail;
            GridSpeciesPartDetails.DataSource = SpeciesDetail;
            GridSpeciesPartDetails.DataBind();

            // Makes the next save an update of the selected species.
            btnSave.Text = "Update";
        }
    }

    public void clearLabels()
    {
        // to clear the label
        lblError.Text = "";
        lblMsg.Text = "";
    }

    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }

    // gridview selectedIndexChanged event is used to get the selected row gridview data to controls
    protected void GridSpeciesPartDetails_SelectedIndexChanged(object sender, EventArgs e)
    {
        // get the gridview selected row index
        int index = GridSpeciesPartDetails.SelectedRow.RowIndex;
        // Cell 1 holds SrNo, which is the key btnAdd_Click uses to find the row again.
        string id = GridSpeciesPartDetails.Rows[index].Cells[1].Text;
        DataTable dt = (DataTable)ViewState["dtSpeciesPartDetails"];
        foreach (DataRow dr in dt.Select("SrNo=" + id + ""))
        {
            lblSrNo.Text = dr["SrNo"].ToString();
            txtPartName.Text = dr["SpeciesPartName"].ToString();
            txtPartDetails.Text = dr["Details"].ToString();

            // Switches btnAdd_Click into edit mode for the row in lblSrNo.
            btnAdd.Text = "Update";
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] param = new SqlParameter[6];
            String query_type = "Insert";

            if (btnSave.Text == "Update")
            {
                query_type = "Update";
            }

            param[0] = new SqlParameter("@QueryType", query_type);
            param[1] = new SqlParameter("@SpeciesID", lblID.Text);
            param[2] = new SqlParameter("@Species", txtSpeciesName.Text);
            param[3] = new SqlParameter("@IPAddress", Util.getIpAddress());
            param[4] = new SqlParameter("@UserID", lblUserID.Text);
            // Sends the selected item's text, matching how the grid handler selects it by text.
            param[5] = new SqlParameter("@SpeciesType", ddlSpeciesType.SelectedItem.Text);

            DataTable dt = Util.ProcedureCallForSelect("Proc_tbl_SpeciesMaster", param);
            // The procedure returns the species id in the first cell; the part rows are then saved
            // under this id.
            lblID.Text = dt.Rows[0][0].ToString();

            if (lblID.Text != "")
            {

                // Runs only after the species id is known; its rethrown errors end in this
                // method's catch.
                AddPartDetails();
                ClearLabel(lblError, lblMsg, "Species added successfully");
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
    /// Defines the parts schema; the column names must match those read by AddPartDetails and the
    /// grid handlers.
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
        ViewState["dtSpeciesPartDetails"] = dt;

    }

    /// <summary>
    /// Sends every cached part row to the database on each save, including unchanged ones. Rows
    /// marked "Old" are updated by their SpeciesPartDetailsID, and all others are inserted under
    /// the current species id.
    /// </summary>
    public void AddPartDetails()
    {
        try
        {
            DataTable dt = (DataTable)ViewState["dtSpeciesPartDetails"];
            SqlParameter[] param = new SqlParameter[7];
            int j = 0;
            while (j < dt.Rows.Count)
            {
                DataRow dr = dt.Rows[j];
                string query_type = "Insert";
                if (dr["Stat"].ToString() == "Old")
                {
                    query_type = "Update";
                }
                // New SqlParameter objects are created for each row, so reusing the array does not
                // carry values from one call into the next.
                param[0] = new SqlParameter("@QueryType", query_type);
                param[1] = new SqlParameter("@SpeciesPartDetailsID", dr["SpeciesPartDetailsID"].ToString());
                param[2] = new SqlParameter("@SpeciesID", lblID.Text);
                param[3] = new SqlParameter("@Details", dr["Details"].ToString());
                param[4] = new SqlParameter("@SpeciesPartName", dr["SpeciesPartName"].ToString());
                param[5] = new SqlParameter("@UserID", lblUserID.Text);
                param[6] = new SqlParameter("@IPAddress", Util.getIpAddress());
              
                Util.ProcedureCallForSelect("Proc_tbl_SpeciesPartDetails", param);
                
                j++;
            }
        }
        
        catch(Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
            // Rethrown so btnSave_Click stops and shows the error instead of the success message.
            throw;
        }
    }

    protected void btnReset_Click(object sender, EventArgs e)
    {
        Response.Redirect("SpeciesMaster.aspx");
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        DataTable dt = (DataTable)ViewState["dtSpeciesPartDetails"];

        if (btnAdd.Text == "Update")
        {
            // SrNo is compared as text, which matches because all the table's columns are created
            // as strings.
            foreach (DataRow dr in dt.Select("SrNo='" + lblSrNo.Text + "'"))
            {
                dr["SrNo"] = lblSrNo.Text;
                dr["Details"] = txtPartDetails.Text;
                dr["SpeciesPartName"] = txtPartName.Text;
                // Accepting changes on every edit means the row states carry nothing to the save
                // step; Stat alone marks new versus stored rows.
                dr.AcceptChanges();
                dt.AcceptChanges();
                ViewState["dtSpeciesPartDetails"] = dt;
            }
        }
        else
        {
            DataRow dr1;
           
            dr1 = dt.NewRow();
            // Numbers the new row after the current count; with two rows it gets 3.
            dr1["SrNo"] = dt.Rows.Count + 1;
            dr1["Details"] = txtPartDetails.Text;
            dr1["SpeciesPartName"] = txtPartName.Text;
            // "New" makes AddPartDetails insert this row rather than update it.
            dr1["Stat"] = "New";
            dt.Rows.Add(dr1);

            dt.AcceptChanges();
            ViewState["dtSpeciesPartDetails"] = dt;
           
        }

        GridSpeciesPartDetails.DataSource = dt;
        GridSpeciesPartDetails.DataBind();

        txtPartName.Text = "";
        txtPartDetails.Text = "";
        // Resets the form to add mode whichever branch ran.
        btnAdd.Text = "Save";
    }
}
