/*
 * Shows the logged-in user today's visits whose DoctorID list includes that user's id in one
 * repeater, and the 'Attended' ones in a second. Each visit in the first repeater gets one radio
 * button per department id listed on it, labelled with that department's PageURL. Choosing a
 * button stores the department in the session and redirects to that page with the visit id.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using UtilFunction;

public partial class Dashboard : System.Web.UI.Page
{
    UtilFunctions Util = new UtilFunctions();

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
                    // The UserID placed in this label is the value BindGrid matches against
                    // DoctorID.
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
        try
        {
            // DoctorID holds one doctor's id or a comma list of ids: match the doctor's id as a whole item of it.
            SqlCommand cmd = new SqlCommand("Select VisitID,PatientName,OwnerName,Complaints,CONVERT(char(10), VisitDate, 126) as VisitDate,DepartmentName,Department,VisitStatus from VW_PatientVisit where VisitDate='" + DateTime.Now.ToString("yyyy-MM-dd") + "' and (DoctorID = @DoctorID or DoctorID like @DoctorID + ',%' or DoctorID like '%,' + @DoctorID or DoctorID like '%,' + @DoctorID + ',%')", new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString));
            // The date compared is the server's current day as yyyy-MM-dd, and CONVERT style 126
            // into char(10) returns VisitDate in the same form. For user id 7 the filter accepts
            // "7", "7,12", "3,7" and "3,7,9" but not "17" or "70".
            cmd.Parameters.AddWithValue("@DoctorID", lblUserID.Text);
            DataTable dt = new DataTable();
            // Fill opens and closes the connection itself.
            new SqlDataAdapter(cmd).Fill(dt);
            ViewState["dt"] = dt;
            RepeaterPatientVisit.DataSource = dt;
            RepeaterPatientVisit.DataBind();

            DataTable dtpendingvisits = dt.Clone();
            // Attended rows are copied into a table with the same schema, built through Clone and
            // ImportRow.
            foreach (DataRow dr in dt.Select("VisitStatus='Attended'"))
            {
                dtpendingvisits.ImportRow(dr);
                dtpendingvisits.AcceptChanges();
            }

            AttendedVisit.DataSource = dtpendingvisits;
            AttendedVisit.DataBind();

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

    protected void RepeaterPatientVisit_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        Label department = (Label)e.Item.FindControl("lblDepartmentName");
        if (department == null) return; // header and footer items have no labels
        string url = department.Text;
        Label radiolitvisit = (Label)e.Item.FindControl("lblVisitID");
        string vid = radiolitvisit.Text;

        // The department label holds a comma list of ids. For example, "2,5" yields two radio
        // items with values 2 and 5, each labelled with the PageURL stored for that id.
        string[] DeptIDArray = url.Split(',');
        Panel btn = (Panel)e.Item.FindControl("btnGroup");
        RadioButtonList lstButtons = (RadioButtonList)e.Item.FindControl("View");
        if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
        {
            for (int i = 0; i < DeptIDArray.Length; i++)
            {
                ListItem item = new ListItem();
                item.Value = DeptIDArray[i];
                item.Text = Util.SelectString("Select PageURL from tbl_DepartmentMaster where DepartmentID=" + DeptIDArray[i]);
                lstButtons.Items.Add(item);
            }
        }
    }

    protected void View_SelectedIndexChanged(object sender, EventArgs e)
    {
        RadioButtonList rbl = sender as RadioButtonList;
        // The list's NamingContainer is its repeater item, which supplies the visit id of the row
        // that was clicked.
        RepeaterItem item = rbl.NamingContainer as RepeaterItem;
        string url = rbl.SelectedItem.Text;
        string vid = (item.FindControl("lblVisitID") as Label).Text;
        // A PageURL of "Lab" with visit 41 gives "Lab.aspx?VisitID=41".
        url = url + ".aspx?VisitID=" + vid;
        // The department id is saved before the redirect so the target page can read which
        // department was chosen.
        Session["VisitedDepart"] = rbl.SelectedValue;
        Response.Redirect(url);
    }
    protected void AttendedVisit_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        
    }
}
