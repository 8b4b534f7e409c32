/*
 * Manages the speciality master list: a grid of all specialities and a single-field form for
 * adding, editing or deleting one. BindGrid caches the stored-procedure result in ViewState, and
 * row selection later reads that cache instead of the database. lblID holds the selected
 * speciality's ID, and btnSave's text acts as the mode flag ("Save" means insert, "Update" means
 * update). Saving and deleting both go through the same stored procedure, told apart by the
 * @QueryType parameter.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using UtilFunction;
using System.Web.UI;

public partial class SpecialityMaster : System.Web.UI.Page
{
      UtilFunctions Util = new UtilFunctions();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // Fewer than two session keys, or no UserName, redirects to login before the grid
                // is bound.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }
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
        
        DataTable dt = Util.ForStoredProcedure("ProcGetSpecialityMaster");
        // Cached so that row selection can look up full row data without another database call.
        ViewState["dtSpecialityMaster"] = dt;
        GridSpecialityMaster.DataSource = dt;
        GridSpecialityMaster.DataBind();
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

    protected void GridSpecialityMaster_SelectedIndexChanged(object sender, EventArgs e)    
    {
        // Cell 1 of the selected row is taken to hold the SpecialityID. The ID is then inserted
        // unquoted into a DataTable.Select expression, e.g. "SpecialityID=5".
        int Index = GridSpecialityMaster.SelectedRow.RowIndex;
        string SpecialityID = GridSpecialityMaster.Rows[Index].Cells[1].Text;
        DataTable dt = (DataTable)(ViewState["dtSpecialityMaster"]);
        DataRow[] dtrow = dt.Select("SpecialityID=" + SpecialityID);
        // With a unique ID one row matches. If none match, the form is left unchanged and stays in
        // its current mode.
        foreach (DataRow dr in dtrow)
        {
            lblID.Text = dr["SpecialityID"].ToString();
            txtSpecialityName.Text = dr["SpecialityName"].ToString();
            // Switching the button text puts btnSave_Click into update mode.
            btnSave.Text = "Update";
        }
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] prm = new SqlParameter[5];
            string QueryType = "Insert";
            // The button caption decides the operation. After a row is selected it reads "Update";
            // otherwise it is the default insert mode.
            if (btnSave.Text == "Update")
            {
                QueryType = "Update";
            }
            prm[0] = new SqlParameter("@QueryType", QueryType);
            // In insert mode lblID is normally empty, so the procedure receives an empty string
            // here.
            prm[1] = new SqlParameter("@SpecialityID", lblID.Text);
            prm[2] = new SqlParameter("@SpecialityName", txtSpecialityName.Text);
            prm[3] = new SqlParameter("@UserID", lblUserID.Text);
            prm[4] = new SqlParameter("@IPAddress", Util.getIpAddress());
            DataTable dt = new DataTable();
            dt = Util.ProcedureCallForSelect("Proc_tbl_SpecialityMaster", prm);
            // The first column of the first returned row is taken as the resulting ID. A result
            // with no rows throws, and the catch block shows the exception message.
            lblID.Text = dt.Rows[0][0].ToString();
            if (lblID.Text != "")
            {
                ClearLabel(lblError, lblMsg, "Speciality added successfully");
            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  adding Speciality.");
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Redirecting starts a fresh GET, which clears the form, puts the button back to insert
        // mode and rebinds the grid through Page_Load.
        Response.Redirect("SpecialityMaster.aspx");
    }
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] prm = new SqlParameter[5];
            string QueryType = "Delete";
            prm[0] = new SqlParameter("@QueryType", QueryType);
            prm[1] = new SqlParameter("@SpecialityID",lblID.Text);
            prm[2] = new SqlParameter("@SpecialityName", txtSpecialityName.Text);
            prm[3] = new SqlParameter("@UserID", lblUserID.Text);
            prm[4] = new SqlParameter("@IPAddress", Util.getIpAddress());
            // Uses the non-query call, which returns an affected-row count rather than a table. It
            // sends the same five parameters as save, with QueryType "Delete".
            int val = Util.ProcedureCall("Proc_tbl_SpecialityMaster", prm);
            if (val > 0)
            {
                ClearLabel(lblError, lblMsg, "Speciality Deleted successfully");
                // Puts the button back to insert mode so the next save does not try to update the
                // deleted row.
                btnSave.Text="Save";
            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  Deleteing Speciality.");
            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }
}
