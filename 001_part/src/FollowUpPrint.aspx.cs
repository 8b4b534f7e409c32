/*
 * Builds a printable follow-up record for a signed-in doctor. It checks the query-string ID and
 * that the follow-up belongs to the caller, then fills the doctor header and signature from a view
 * row and binds the patient details. It then lists the follow-up table's other fields as
 * name/value rows. That list comes from walking the table's catalog column names alongside a
 * SELECT * of the same row, keeping only fields that pass the name filters. Every failed check
 * sends the user back to the dashboard.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using UtilFunction;
using ITextEventsNamespace;
using System.Data;
using System.Web.UI.HtmlControls;

public partial class FollowUpPrint : System.Web.UI.Page
{
    UtilFunctions util = new UtilFunctions();
    ITextEvents itEVens = new ITextEvents();

    protected void Page_Load(object sender, EventArgs e)
    {
        // The page is built only on the first request; postbacks rebuild nothing here.
        if (!IsPostBack)
        {
            if (HttpContext.Current.Session["UserName"] != null && Request.QueryString["FollowUpID"] != null && Session["RoleName"].ToString() == "Doctor")
            {
                string FollowUpID = Request.QueryString["FollowUpID"].ToString();
                long followUpNumber;
                // The ID is placed directly into the queries below, so anything that is not a
                // whole number is sent away here; for example "12" passes and "12a" redirects.
                if (!long.TryParse(FollowUpID, out followUpNumber))
                {
                    Response.Redirect("Dashboard.aspx");
                    return;
                }
              
                DataTable dt = util.Select("Select * from VW_FollowUP where FollowUpID=" + FollowUpID);
                // DoctorID may hold several IDs separated by commas, and the caller passes only if
                // one whole item equals their UserID; with "3,17", user 17 passes and user 7 does
                // not.
                if (dt.Rows.Count == 0 || !dt.Rows[0]["DoctorID"].ToString().Split(',').Contains(Convert.ToString(Session["UserID"])))
                {
                    Response.Redirect("Dashboard.aspx");
                    return;
                }
                lblDoctorName.Text = dt.Rows[0]["DocName"].ToString();
                lblSepciality.Text = dt.Rows[0]["SpecialityName"].ToString();
                lblContactNo.Text = dt.Rows[0]["DocMobileNo"].ToString();
                lblMSVCRegistrationNumber.Text = dt.Rows[0]["MSVCRegistrationNumber"].ToString();
                Logo.ImageUrl = $"https://records.example/Images/VetLogoWithName.png";
                string f = $"https://records.example/docimages/";
                Signature.ImageUrl = f + dt.Rows[0]["DigiSignPath"].ToString();

                //This will be used for Odd column values    
                DataTable dtOdd = util.Select($"Select *,CONVERT(char(10), FollowUpDate, 126) as FollowUpDate,CONVERT(char(10), NextFollowUp, 126) as NextFollowUp  from tbl_FollowUp where FollowUpID=" + FollowUpID);

                //This will be used to bind PatientDetails
                PatientDetails.DataSource = dt;
                PatientDetails.DataBind();

                //To bind the OddColumn with Odd Values                
                DataTable dt1 = new DataTable();
                dt1.Columns.Add("ColumnName");
                dt1.Columns.Add("ColumnData");
                // Lists this table's columns from the SQL Server catalog; each column has exactly
                // one type, so the join yields one row per column.
                string query2 = $"select c.name as ColumnName,'' as ColumnData from sys.columns c INNER JOIN sys.types t ON t.user_type_id = c.user_type_id WHERE\t[object_id] = object_id('tbl_FollowUp')";
                DataTable dt3 = util.Select(query2);
                
                DataTable dt4 = new DataTable();
                dt4.Columns.Add("ColumnName");
                dt4.Columns.Add("ColumnData");
                // SELECT * returns the table's own columns first, so position k in dtOdd lines up
                // with the k-th catalog name. The two extra converted date columns come after them
                // and are never reached, because the loop stops at the catalog count.
                for (int k = 0; k < dt3.Rows.Count; k++)
                {
                    string columnName = dt3.Rows[k]["ColumnName"].ToString();
                    string columnData = dtOdd.Columns[k].ToString();
                    string ColData = "";
                    // A field is used only when the catalog name and the result column name at the
                    // same position agree.
                    if (columnName == columnData)
                    {
                        ColData = ((dtOdd.Rows[0][dtOdd.Columns[k].ColumnName]).ToString());
                        // Names containing "ID", "TotalBill" or "Charges" are left off the
                        // printout, for example "FollowUpID"; the test is case-sensitive.
                        if (!columnName.Contains("ID") && !columnName.Contains("TotalBill") && !columnName.Contains("Charges"))
                        {
                            if (columnName == "FollowUpDate" || columnName == "NextFollowUp")
                            {
                                // A stored date read as text is longer than ten characters when it
                                // carries a time part; formatting the cell itself shortens it to a
                                // ten-character year-month-day form.
                                if ((dtOdd.Rows[0][dtOdd.Columns[k].ColumnName]).ToString().Length > 10)
                                {
                                    ColData = string.Format("{0:yyyy-MM-dd}", dtOdd.Rows[0][dtOdd.Columns[k].ColumnName]);
                                }
                            }
                            // Empty values print as "-" so the field still gets its row.
                            if (ColData == "")
                            {
                                ColData = "-";
                            }
                            DataRow dr1 = dt4.NewRow();
                            dr1["ColumnName"] = dt3.Rows[k]["ColumnName"].ToString();
                            dr1["ColumnData"] = ColData;
                            dt4.Rows.Add(dr1);
                            dt4.AcceptChanges();
                        }
                    }
                }
                OddColumn.DataSource = dt4;
                OddColumn.DataBind();
            }
            else
            {
                // Reached when there is no session user name, no FollowUpID, or a role other than
                // Doctor.
                Response.Redirect("Dashboard.aspx");
            }
        }
    }
}
