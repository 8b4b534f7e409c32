/*
 * Maintains the medicine list. On first load, users with no session user name are sent to the
 * login page; otherwise the page stores the user ID in lblUserID and binds a grid from
 * ProcGetMedicineMaster. Selecting a row copies that medicine into the edit fields and changes
 * btnSave's caption to Update. btnSave's caption then decides whether Proc_tbl_MedicineMaster is
 * called with Insert or Update. Delete sends the same parameters with Delete, and reset reloads
 * the page to clear the form. lblID carries the selected medicine ID across postbacks.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using UtilFunction;

public partial class MedicineMaster : System.Web.UI.Page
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
                    BindGrid();

                }
            }
            catch (Exception ex)
            {
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }
    }
    /// <summary>
    /// The table is kept in view state so that a row selection can find the full record without
    /// another query.
    /// </summary>
    public void BindGrid()
    {
        DataTable dtMedicineMaster = Util.ForStoredProcedure("ProcGetMedicineMaster");
        this.ViewState["dtMedicineMaster"] = dtMedicineMaster;
        GridMedicineMaster.DataSource = dtMedicineMaster;
        GridMedicineMaster.DataBind();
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
    /// Takes the ID from the selected row's second cell and filters the view-state table with it. A
    /// cell text of 14 gives MedicineID=14, so the cell must hold a number.
    /// </summary>
    protected void GridMedicineMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        int i = GridMedicineMaster.SelectedRow.RowIndex;
        string ID = GridMedicineMaster.Rows[i].Cells[1].Text;
        DataTable dt = (DataTable)this.ViewState["dtMedicineMaster"];
        foreach (DataRow dr in dt.Select("MedicineID=" + ID))
        {
            lblID.Text = dr["MedicineID"].ToString();
            txtMedicineName.Text = dr["MedicineName"].ToString();
            txtDose.Text = dr["MedicineDose"].ToString();          
            btnSave.Text = "Update";
        }
    }
   

   
    /// <summary>
    /// The caption set by row selection picks Insert or Update. The procedure's first row and first
    /// column are written into lblID, and an empty value counts as a failed save.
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
            arrPara[1] = new SqlParameter("@MedicineID", lblID.Text);
            arrPara[2] = new SqlParameter("@MedicineName", txtMedicineName.Text);
            arrPara[3] = new SqlParameter("@MedicineDose", txtDose.Text);
            arrPara[4] = new SqlParameter("@UserID", lblUserID.Text);
            arrPara[5] = new SqlParameter("@IPAddress", Util.getIpAddress());
            DataTable dt = Util.ProcedureCallForSelect("Proc_tbl_MedicineMaster", arrPara);
            // If the procedure returns no rows, Rows[0] throws and the catch shows the message in
            // lblError.
            lblID.Text = dt.Rows[0][0].ToString();
            if (lblID.Text != "")
            {
                // Passing lblError first clears it and puts the success text in lblMsg.
                ClearLabel(lblError, lblMsg, "Medicine added successfully");            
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

    /// <summary>
    /// Redirecting to the same page starts a new first request, which empties lblID and restores
    /// the Save caption.
    /// </summary>
    protected void btnReset_Click(object sender, EventArgs e)
    {
        Response.Redirect("MedicineMaster.aspx");
    }
    /// <summary>
    /// Sends the current form values with QueryType Delete. A result above zero counts as success
    /// and returns the save button to Save mode.
    /// </summary>
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] arrPara = new SqlParameter[6];
            string EventType = "Delete";
          
            arrPara[0] = new SqlParameter("@QueryType", EventType);
            arrPara[1] = new SqlParameter("@MedicineID", lblID.Text);
            arrPara[2] = new SqlParameter("@MedicineName", txtMedicineName.Text);
            arrPara[3] = new SqlParameter("@MedicineDose", txtDose.Text);
            arrPara[4] = new SqlParameter("@UserID", lblUserID.Text);
            arrPara[5] = new SqlParameter("@IPAddress", Util.getIpAddress());
            int i = Util.ProcedureCall("Proc_tbl_MedicineMaster", arrPara);
            if (i > 0)
            {
                ClearLabel(lblError, lblMsg, "Medicine Deleted successfully");
                btnSave.Text = "Save";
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
