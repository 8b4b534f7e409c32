/*
 * Lists departments in a grid and lets the user insert, update or delete one department through a
 * single stored procedure. On the first request it checks the session and sends the user to the
 * login page if the session has ended. Otherwise it stores the user ID and fills the grid from
 * ProcGetDepartmentMaster, keeping the table in ViewState. Selecting a row loads that department
 * into the form and sets the save button to "Update", and btnSave_Click reads that text to choose
 * the query type. Save and delete send the same five parameters to Proc_tbl_DepartmentMaster and
 * report the outcome through the two message labels.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

public partial class DepartmentMaster : System.Web.UI.Page
{
    /// <summary>
    /// Helper instance used for every database call and for the client IP lookup on this page.
    /// </summary>
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first request checks the session and queries the grid, so postbacks do not run
        // the query again.
        if (!IsPostBack)
        {
            try
            {
                // The session counts as ended when it holds at most one key or has no UserName.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    //Session has ended"
                    Response.Redirect("LoginPage.aspx");
                }
                else if (HttpContext.Current.Session["UserName"] != null)
                {
                    if (HttpContext.Current.Session["UserName"] != null)
                    {
                        // Kept in a label so the save and delete handlers can send it as @UserID.
                        lblUserID.Text = Session["UserID"].ToString();
                        BindGrid();
                    }
                }
            }
            catch (Exception xe)
            {
                ClearLabel(lblMsg, lblError, xe.Message);
            }
        }
    }
    public void BindGrid()
    {
        DataTable dtDepartMaster = Util.ForStoredProcedure("ProcGetDepartmentMaster");
        // Saved so the selection handler can find a row without querying the database again.
        this.ViewState["dtDepartmentMaster"] = dtDepartMaster;
        GridDepartmentMaster.DataSource = dtDepartMaster;
        GridDepartmentMaster.DataBind();
    }
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }
    /// <summary>
    /// Blanks the first label and writes msgShow into the second. Callers pass (lblError, lblMsg)
    /// for success and (lblMsg, lblError) for failure.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }
    protected void GridDepartmentMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        int selectedRow = GridDepartmentMaster.SelectedRow.RowIndex;
        // Cell 1 is read as the department ID. For example, "7" produces the filter
        // "DepartmentID=7" on the ViewState table.
        string departmentID = GridDepartmentMaster.Rows[selectedRow].Cells[1].Text;
        DataTable departMasterDT = (DataTable)ViewState["dtDepartmentMaster"];
        DataRow[] departMasterFilteredDT = departMasterDT.Select("DepartmentID=" + departmentID + "");
        foreach (DataRow d in departMasterFilteredDT)
        {
            lblID.Text = d["DepartmentID"].ToString();
            txtDepartmentName.Text = d["DepartmentName"].ToString();
            // The button text is the mode flag that btnSave_Click checks.
            btnSave.Text = "Update";
        }

    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] param = new SqlParameter[5];
            String Query_Type = "Insert";
            // Only the text "Update", set by a grid selection, leads to an update. Any other text
            // leads to an insert.
            if (btnSave.Text == "Update")
            {
                Query_Type = "Update";
            }
            param[0] = new SqlParameter("@QueryType", Query_Type);
            param[1] = new SqlParameter("@DepartmentID", lblID.Text);
            param[2] = new SqlParameter("@DepartmentName", txtDepartmentName.Text);
            param[3] = new SqlParameter("@UserID", lblUserID.Text);
            param[4] = new SqlParameter("@IPAddress", Util.getIpAddress());

            DataTable departmentDT = Util.ProcedureCallForSelect("Proc_tbl_DepartmentMaster", param);
            // The first cell of the first result row becomes the department ID. A non-empty value
            // counts as success, and the same success message is shown for an update. A result
            // with no rows throws, and the catch below reports it.
            lblID.Text = departmentDT.Rows[0][0].ToString();
            if (lblID.Text != "")
            {
                ClearLabel(lblError, lblMsg, "Department added successfully");
            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  adding Department.");
            }

        }
        catch (Exception xe)
        {
            ClearLabel(lblMsg, lblError, xe.Message);
        }
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Redirects to the page itself, so a fresh request clears the form, the ID label and the
        // button mode.
        Response.Redirect("DepartmentMaster.aspx");
    }
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] param = new SqlParameter[5];
            String Query_Type = "Delete";
            param[0] = new SqlParameter("@QueryType", Query_Type);
            param[1] = new SqlParameter("@DepartmentID", lblID.Text);
            param[2] = new SqlParameter("@DepartmentName", txtDepartmentName.Text);
            param[3] = new SqlParameter("@UserID", lblUserID.Text);
            param[4] = new SqlParameter("@IPAddress", Util.getIpAddress());

            // A positive return value counts as a successful delete.
            int departmentrow = Util.ProcedureCall("Proc_tbl_DepartmentMaster", param);
            if (departmentrow > 0)
            {
                ClearLabel(lblError, lblMsg, "Department Deleted successfully");
                // Puts the page back into insert mode.
                btnSave.Text = "Save";
            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  Deleting Department.");
            }

        }
        catch (Exception xe)
        {
            ClearLabel(lblMsg, lblError, xe.Message);
        }
    }
}
