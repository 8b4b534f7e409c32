/*
 * Lists one doctor's visits for a chosen date. Each visit gets a radio list of department pages,
 * and choosing one opens that page for the visit. Page_Load lets only a Doctor through, then
 * BindGrid queries the visit view by date and doctor id and binds the repeater. For each row,
 * RepeaterPatientVisit_ItemDataBound turns the comma-separated department ids into radio items,
 * and View_SelectedIndexChanged redirects to the chosen page with the VisitID, storing the
 * department id in the session.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class TimeLine : System.Web.UI.Page
{
    UtilFunction.UtilFunctions Util = new UtilFunction.UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            try
            {
                // Any role other than Doctor is sent to the login page; this check runs only on
                // the first request.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null || Session["RoleName"].ToString() != "Doctor")
                {
                    Response.Redirect("LoginPage.aspx");
                }
                if (HttpContext.Current.Session["UserName"] != null && Session["RoleName"].ToString() == "Doctor")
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
    /// Doubles single quotes so the date text stays inside its quoted SQL literal; for example,
    /// "a'b" becomes "a''b". Null gives "".
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }
    public void BindGrid()
    {
        try
        {
            // DoctorID holds one doctor's id or a comma list of ids: match the doctor's id as a whole item of it.
            SqlCommand cmd = new SqlCommand("Select VisitID,PatientName,OwnerName,Complaints,CONVERT(char(10), VisitDate, 126) as VisitDate,DepartmentName,Department,VisitStatus from VW_PatientVisit where VisitDate='" + SqlText(txtDate.Text) + "' and (DoctorID = @DoctorID or DoctorID like @DoctorID + ',%' or DoctorID like '%,' + @DoctorID or DoctorID like '%,' + @DoctorID + ',%')", new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString));
            // The doctor's id comes from the session user id. For example, id "5" matches "5",
            // "5,9", "3,5" and "3,5,9", but not "15".
            cmd.Parameters.AddWithValue("@DoctorID", lblUserID.Text);
            DataTable dt = new DataTable();
            // Fill opens and closes the connection itself when it is not already open.
            new SqlDataAdapter(cmd).Fill(dt);
            ViewState["dt"] = dt;

            RepeaterPatientVisit.DataSource = dt;
            RepeaterPatientVisit.DataBind();
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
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
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        BindGrid();
    }

    /// <summary>
    /// The chosen item's text names a page. For example, text "ExoticBirds" with VisitID 42
    /// redirects to "ExoticBirds.aspx?VisitID=42", and the item's value, a department id, is kept
    /// in Session["VisitedDepart"].
    /// </summary>
    protected void View_SelectedIndexChanged(object sender, EventArgs e)
    {
        RadioButtonList radio = sender as RadioButtonList;
        RepeaterItem uxRepeaterRow = (sender as RadioButtonList).NamingContainer as RepeaterItem;
        string text = ((RadioButtonList)sender).SelectedItem.Text;
        String VisitID = (uxRepeaterRow.FindControl("lblVisitID") as Label).Text;
        text = text + ".aspx?VisitID=" + VisitID;
        Session["VisitedDepart"] = ((RadioButtonList)sender).SelectedValue;
        Response.Redirect(text);

    }

    protected void RepeaterPatientVisit_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {

        Label lblDepartment = (Label)e.Item.FindControl("lblDepartmentName");
        string text = lblDepartment.Text;
        Label lblVisitID = (Label)e.Item.FindControl("lblVisitID");
        string VisitID = lblVisitID.Text;

        // A department text of "2,5" gives two entries, and each entry becomes one radio item.
        string[] department = text.Split(',');

        Panel panelBtnGroup = (Panel)e.Item.FindControl("btnGroup");
        System.Web.UI.WebControls.RadioButtonList View = (System.Web.UI.WebControls.RadioButtonList)e.Item.FindControl("View");

        // Radio items are built only for data rows, not for the header or footer.
        if (e.Item.ItemType == ListItemType.AlternatingItem
           || e.Item.ItemType == ListItemType.Item)
        {
            for (int i = 0; i < department.Length; i++)
            {
                ListItem li = new ListItem();
                li.Value = department[i];
                // Makes one lookup query per department id; the page name it returns becomes the
                // item text, and the id stays as the value.
                li.Text = Util.SelectString("Select PageURL from tbl_SpecialityMaster where SpecialityID=" + department[i] + "");
                View.Items.Add(li);
            }
        }
    }
}
