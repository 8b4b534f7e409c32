/*
 * Maintains the department list. On the first load it checks the session for a logged-in user,
 * fetches all departments through a stored procedure, shows them in a grid and keeps that table in
 * ViewState. Selecting a grid row looks the department up in the stored table, fills the edit
 * fields and switches the save button to update mode. Save and delete both call the same
 * department procedure with a query-type parameter. The button caption and the ID label carry the
 * insert/update state from one postback to the next.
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

public partial class DepartmentMaster : System.Web.UI.Page
{
    /// <summary>
    /// Helper instance used by every handler for stored-procedure calls and the client IP lookup.
    /// It is created again with each page instance.
    /// </summary>
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Data is loaded only on the first request; postbacks rely on ViewState for the grid and
        // the cached table.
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
                    // UserID is copied into a label so that the save and delete handlers can send
                    // it as @UserID on later postbacks.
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

        DataTable dt = Util.ForStoredProcedure("ProcGetDepartmentMaster");
        // The full table is kept in ViewState so that row selection can filter it on later
        // postbacks without another database call.
        this.ViewState["dtDepartmentMaster"] = dt;
        GridDepartmentMaster.DataSource = dt;
        GridDepartmentMaster.DataBind();
    }

    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }

    protected void GridDepartmentMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        int rowIndex;
        String ID;
        rowIndex = GridDepartmentMaster.SelectedRow.RowIndex;
        // Cell 1 of the selected row holds the department ID, and the filter is built from it. For
        // example, ID 3 gives "DepartmentID=3", which matches one cached row whose values fill the
        // form.
        ID = GridDepartmentMaster.Rows[rowIndex].Cells[1].Text;
        DataTable dt = (DataTable)this.ViewState["dtDepartmentMaster"];
        foreach (DataRow dataRow in dt.Select("DepartmentID=" + ID))
        {

            lblID.Text = dataRow["DepartmentID"].ToString();
            txtDepartmentName.Text = dataRow["DepartmentName"].ToString();
            // This caption is what makes btnSave_Click send QueryType Update instead of Insert.
            btnSave.Text = "Update";
        }
    }

    /// <summary>
    /// Empties the first label and shows the message in the second. Passing (lblMsg, lblError)
    /// shows an error, and passing (lblError, lblMsg) shows a success message.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, String msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] prm = new SqlParameter[5];
            string QueryType = "Insert";
            // The caption decides between Insert and Update. It is set by row selection or by a
            // previous successful save; for a new department lblID is empty.
            if (btnSave.Text == "Update")
            {
                QueryType = "Update";
            }
            prm[0] = new SqlParameter("@QueryType", QueryType);
            prm[1] = new SqlParameter("@DepartmentID", lblID.Text);
            prm[2] = new SqlParameter("@DepartmentName", txtDepartmentName.Text);
            prm[3] = new SqlParameter("@UserID", lblUserID.Text);
            prm[4] = new SqlParameter("@IPAddress", Util.getIpAddress());

            DataTable dt = Util.ProcedureCallForSelect("Proc_tbl_DepartmentMaster", prm);
            // The first cell of the procedure's result is taken as the department ID. Storing it
            // in lblID, together with the Update caption, makes the next save update this same
            // record. If the result table has no rows, this line throws and the catch shows the
            // message.
            lblID.Text = dt.Rows[0][0].ToString();
            if (lblID.Text != "")
            {
                ClearLabel(lblError, lblMsg, "Department added successfully");
                btnSave.Text = "Update";
            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  adding Department.");
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Redirecting to the page itself starts a fresh request, which resets the form fields, the
        // ID label and the button caption.
        Response.Redirect("DepartmentMaster.aspx");
    }
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] prm = new SqlParameter[5];
            string QueryType = "Delete";
            prm[0] = new SqlParameter("@QueryType", QueryType);
            prm[1] = new SqlParameter("@DepartmentID", lblID.Text);
            prm[2] = new SqlParameter("@DepartmentName", txtDepartmentName.Text);
            prm[3] = new SqlParameter("@UserID", lblUserID.Text);
            prm[4] = new SqlParameter("@IPAddress", Util.getIpAddress());

            // ProcedureCall returns a count. A value above zero counts as success, and the caption
            // goes back to Save so the next save inserts.
            int i = Util.ProcedureCall("Proc_tbl_DepartmentMaster", prm);
            if (i > 0)
            {
                ClearLabel(lblError, lblMsg, "Department Deleted successfully");
                btnSave.Text = "Save";
            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  Deleting Department.");
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }
}
