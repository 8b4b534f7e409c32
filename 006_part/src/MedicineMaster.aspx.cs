/*
 * Lists medicines in a grid and edits them through one form. On first load it checks the login
 * session and caches the medicine table in ViewState, and selecting a row loads that medicine into
 * the form. The save and delete buttons send the same six parameters to Proc_tbl_MedicineMaster,
 * with "Insert", "Update" or "Delete" as @QueryType. The save button caption carries the mode
 * between postbacks, and the grid is rebound after each successful write.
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

public partial class MedicineMaster : System.Web.UI.Page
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
                    // saves and deletes.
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
        DataTable dtMedicineMaster = Util.ForStoredProcedure("ProcGetMedicineMaster");
        // Cached so the selection handler can filter rows on postback without fetching again.
        ViewState["dtMedicineMaster"] = dtMedicineMaster;
        GridMedicineMaster.DataSource = dtMedicineMaster;
        GridMedicineMaster.DataBind();

    }
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }

    /// <summary>
    /// Empties the first label and writes the message into the second; the argument order decides
    /// whether it shows as an error or a success.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;

    }

    protected void GridMedicineMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        int index = GridMedicineMaster.SelectedRow.RowIndex;
        // The second cell of the selected row holds the medicine id, which is used unquoted in a
        // numeric filter.
        string id = GridMedicineMaster.Rows[index].Cells[1].Text;
        DataTable dtMedicineMaster = (DataTable)ViewState["dtMedicineMaster"];
        foreach (DataRow dr in dtMedicineMaster.Select("MedicineID=" + id))
        {
            lblID.Text = dr["MedicineID"].ToString();
            txtMedicineName.Text = dr["MedicineName"].ToString();
            txtDose.Text = dr["MedicineDose"].ToString();
            btnSave.Text = "Update";
        }
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] param = new SqlParameter[6];
            String strType = "Insert";
            // The caption "Update", set by a row selection or an earlier save, selects update; any
            // other caption inserts.
            if (btnSave.Text == "Update")
            {
                strType = "Update";
            }
            param[0] = new SqlParameter("@QueryType", strType);
            param[1] = new SqlParameter("@MedicineID", lblID.Text);
            param[2] = new SqlParameter("@MedicineName", txtMedicineName.Text);
            param[3] = new SqlParameter("@MedicineDose", txtDose.Text);
            param[4] = new SqlParameter("@UserID", lblUserID.Text);
            param[5] = new SqlParameter("@IPAddress", Util.getIpAddress());
            DataTable dt = Util.ProcedureCallForSelect("Proc_tbl_MedicineMaster", param);
            // The first cell of the first returned row is the medicine id. A result with no rows
            // throws, and the catch shows the message.
            lblID.Text = dt.Rows[0][0].ToString();
            if(lblID.Text!="")
            {
                ClearLabel(lblError, lblMsg, "Medicine added successfully");
                btnSave.Text = "Update";
                // Rebinding refreshes both the grid and the cached table, so a later selection
                // sees this change.
                BindGrid();
            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  adding Medicine.");

            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        Response.Redirect("MedicineMaster.aspx");
    }
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] param = new SqlParameter[6];
            String strType = "Delete";
            param[0] = new SqlParameter("@QueryType", strType);
            param[1] = new SqlParameter("@MedicineID", lblID.Text);
            param[2] = new SqlParameter("@MedicineName", txtMedicineName.Text);
            param[3] = new SqlParameter("@MedicineDose", txtDose.Text);
            param[4] = new SqlParameter("@UserID", lblUserID.Text);
            param[5] = new SqlParameter("@IPAddress", Util.getIpAddress());
            // Unlike save, this uses ProcedureCall and treats a returned count above zero as
            // success.
            int intReturnValue = Util.ProcedureCall("Proc_tbl_MedicineMaster", param);
            if (intReturnValue > 0) {
                
                
                ClearLabel(lblError, lblMsg, "Medicine Deleted successfully");
                // The caption goes back to "Save" so the next click inserts.
                btnSave.Text = "Save";
                BindGrid();
            }
            else
            {
                ClearLabel(lblMsg, lblError, "Error while  Deleteing Medicine.");

            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }
}
