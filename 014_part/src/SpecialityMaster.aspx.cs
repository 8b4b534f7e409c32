/*
 * Maintains speciality records through the Proc_tbl_SpecialityMaster procedure. The first load
 * checks the session and caches the speciality table in ViewState. Selecting a grid row copies
 * that row from the cache into the form and switches the save button to Update. Save inserts or
 * updates according to the button text and keeps the returned ID in lblID, and Delete sends the
 * same parameters with QueryType Delete.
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
using System.Data.SqlClient;

public partial class SpecialityMaster : System.Web.UI.Page
{
    #region Global Variables
    private UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    #endregion

    #region Page Related Events

    /// <summary>
    /// Definition: Page Load Event, page loads for every request and post back
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // A session with at most one key, or with no UserName, goes to the login page;
                // UserID must also be present, since it is read below.
                if ((Session.Keys.Count <= 1) || (HttpContext.Current.Session["UserName"] == null))
                {
                    Response.Redirect("LoginPage.aspx");
                }

                // Opend for only authenticated user
                if (HttpContext.Current.Session["UserName"] != null)
                {
                    lblUserID.Text = Session["UserID"].ToString();
                    BindGrid();
                }
            }
            catch (Exception ex)
            {
                // Load errors blank lblMsg and show their message in lblError.
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Reads all specialities, caches them under dtSpecialityMaster for grid selection and binds
    /// the grid.
    /// </summary>
    public void BindGrid()
    {
        DataTable dt = new DataTable();
        dt = Util.ForStoredProcedure("ProcGetSpecialityMaster");
        ViewState["dtSpecialityMaster"] = dt;
        GridSpecialityMaster.DataSource = dt;
        GridSpecialityMaster.DataBind();
    }

    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }

    /// <summary>
    /// Definition: Clearing labels with text
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }

    #endregion Methods

    #region GridViewEvents

    protected void GridSpecialityMaster_SelectedIndexChanged(object sender, EventArgs e)
    {

        // Cell 1 must show SpecialityID; the ID is then looked up in the cached table, not in the
        // database.
        int selectedRow = GridSpecialityMaster.SelectedRow.RowIndex;
        string SpecialityID = GridSpecialityMaster.Rows[selectedRow].Cells[1].Text.ToString();
        DataTable dt = (DataTable)ViewState["dtSpecialityMaster"];

        foreach (DataRow dataRow in dt.Select("SpecialityID=" + SpecialityID))
        {
            lblID.Text = dataRow["SpecialityID"].ToString();
            txtSpecialityName.Text = dataRow["SpecialityName"].ToString();
            btnSave.Text = "Update";
        }

    }

    #endregion

    #region ButtonEvents

    /// <summary>
    /// The button text decides between Insert and Update; the first cell of the procedure's first
    /// row is taken as the saved ID, and an empty result throws into the catch.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] _arrPara = new SqlParameter[5];
            string QueryType = "Insert";
            if (btnSave.Text == "Update")
            {
                QueryType = "Update";
            }
            _arrPara[0] = new SqlParameter("@QueryType", QueryType);
            _arrPara[1] = new SqlParameter("@SpecialityID", (lblID.Text));
            _arrPara[2] = new SqlParameter("@SpecialityName", txtSpecialityName.Text);
            _arrPara[3] = new SqlParameter("@UserID", lblUserID.Text);
            _arrPara[4] = new SqlParameter("@IPAddress", Util.getIpAddress());
            DataTable dt = new DataTable();
            dt = Util.ProcedureCallForSelect("Proc_tbl_SpecialityMaster", _arrPara);

            lblID.Text = dt.Rows[0][0].ToString();
            if (lblID.Text != "")
            {
                ClearLabel(lblError, lblMsg, "Speciality added successfully");
                // Switching to Update makes a second click update the same record instead of
                // inserting it again.
                btnSave.Text = "Update";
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
        // Redirecting to the page itself gives a fresh first load with empty fields and Save mode.
        Response.Redirect("SpecialityMaster.aspx");
    }
   
    /// <summary>
    /// Deletes the speciality whose ID is in lblID, so a row must have been selected or saved
    /// first; success is judged by the count from Util.ProcedureCall being above zero.
    /// </summary>
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        try
        {
            SqlParameter[] _arrPara = new SqlParameter[5];
            string QueryType = "Delete";
            _arrPara[0] = new SqlParameter("@QueryType", QueryType);
            _arrPara[1] = new SqlParameter("@SpecialityID", (lblID.Text));
            _arrPara[2] = new SqlParameter("@SpecialityName", txtSpecialityName.Text);
            _arrPara[3] = new SqlParameter("@UserID", lblUserID.Text);
            _arrPara[4] = new SqlParameter("@IPAddress", Util.getIpAddress());
            int result = Util.ProcedureCall("Proc_tbl_SpecialityMaster", _arrPara);

            if (result > 0)
            {
                ClearLabel(lblError, lblMsg, "Speciality Deleted successfully");
                // Back in Save mode, so the next click inserts a new record.
                btnSave.Text = "Save";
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

    #endregion
}
