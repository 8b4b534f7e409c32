/*
 * Builds a printable follow-up record for a doctor. On the first load it checks the session and
 * role, takes a numeric follow-up ID from the query string and fills the doctor header and
 * signature image from the follow-up view. It then turns the single tbl_FollowUp row into a
 * two-column name/value table bound to OddColumn. Any failed check sends the user to the
 * dashboard.
 */
using iTextSharp.text.pdf;
using System;
using UtilFunction;
using ITextEventsNamespace;
using System.Data;
using System.Web;
using System.Web.UI;

public partial class FollowUpPrint : System.Web.UI.Page
{
    UtilFunctions util = new UtilFunctions();

    ITextEvents itEVens = new ITextEvents();


    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Printing needs a logged-in user whose RoleName, set in session by the login page, is
            // Doctor, plus a FollowUpID in the query string.
            if (HttpContext.Current.Session["UserName"] != null && HttpContext.Current.Request.QueryString["FollowUpID"] != null && Session["RoleName"].ToString() == "Doctor")
            {
                string FollowUpID = Request.QueryString["FollowUpID"].ToString();

                int followUpIdValue;
                // Only an integer ID goes on, and FollowUpID is rebuilt from the parsed number, so
                // the SQL text below gets a plain integer; for example ' 42' becomes '42'.
                if (!int.TryParse(FollowUpID, out followUpIdValue))
                {
                    Response.Redirect("Dashboard.aspx");
                    return;
                }
                FollowUpID = followUpIdValue.ToString();

                DataTable dtPatient = util.Select("Select * from VW_FollowUP where FollowUpID=" + FollowUpID);
                // An ID with no row in the follow-up view sends the user back to the dashboard
                // instead of printing an empty form.
                if (dtPatient.Rows.Count == 0)
                {
                    Response.Redirect("Dashboard.aspx");
                    return;
                }

                lblDoctorName.Text = dtPatient.Rows[0]["DocName"].ToString();
                lblSepciality.Text = dtPatient.Rows[0]["SpecialityName"].ToString();
                lblContactNo.Text = dtPatient.Rows[0]["DocMobileNo"].ToString();
                lblMSVCRegistrationNumber.Text = dtPatient.Rows[0]["MSVCRegistrationNumber"].ToString();
                Logo.ImageUrl = "https://clinic.vetportal.example/Images/VetLogoWithName.png";

                string docImages = "https://clinic.vetportal.example/docimages/";
                // The DigiSignPath value from the view is appended to the image folder base to
                // form the signature image address.
                Signature.ImageUrl = docImages + dtPatient.Rows[0]["DigiSignPath"].ToString();

                // The two CONVERT columns come after the table's own columns from *, and the loop
                // below reads only the first positions, so it works on the original date columns
                // and trims them itself.
                DataTable dt = util.Select("Select *,CONVERT(char(10), FollowUpDate, 126) as FollowUpDate,CONVERT(char(10), NextFollowUp, 126) as NextFollowUp  from tbl_FollowUp where FollowUpID=" + FollowUpID);

                PatientDetails.DataSource = dtPatient;
                PatientDetails.DataBind();

                DataTable dtOddTable = new DataTable();

                dtOddTable.Columns.Add("ColumnName");
                dtOddTable.Columns.Add("ColumnData");


                // Reads tbl_FollowUp's column names from the SQL Server catalog; ColumnData is
                // only an empty placeholder column.
                string query = @"select c.name as ColumnName,'' as ColumnData from sys.columns c INNER JOIN sys.types t ON t.user_type_id = c.user_type_id WHERE
	[object_id] = object_id('tbl_FollowUp')";

                DataTable dtColumnName = util.Select(query);

                DataTable dtEvenTable = new DataTable();

                dtEvenTable.Columns.Add("ColumnName");
                dtEvenTable.Columns.Add("ColumnData");

                // Pairs catalog column j with dt column j. A field is shown only when the two
                // names agree at the same position, and its value always comes from the first, and
                // only, follow-up row.
                for (int j = 0; j < dtColumnName.Rows.Count; j++)
                {
                    string ColumnName = dtColumnName.Rows[j]["ColumnName"].ToString();
                    string ColumnName1 = dt.Columns[j].ToString();

                    string ColumnData = "";

                    if (ColumnName == ColumnName1)
                    {

                        ColumnData = dt.Rows[0][dt.Columns[j]].ToString();

                        // Names containing ID, TotalBill or Charges never print; the test is
                        // case-sensitive, so FollowUpID is dropped.
                        if (ColumnName.Contains("ID") == false && ColumnName.Contains("TotalBill") == false && ColumnName.Contains("Charges") == false)
                        {
                            if (ColumnName == "FollowUpDate" || ColumnName == "NextFollowUp")
                            {
                                // Date text longer than 10 characters keeps only its first 10,
                                // which cuts off any time part.
                                if (dt.Rows[0][dt.Columns[j]].ToString().Length > 10)
                                {
                                    ColumnData = dt.Rows[0][dt.Columns[j]].ToString().Substring(0, 10);
                                }
                            }
                            // Empty values print as '-' so every listed field has a visible value.
                            if (ColumnData == "")
                            {
                                ColumnData = "-";
                            }

                            DataRow row = dtOddTable.NewRow();
                            row["ColumnName"] = dtColumnName.Rows[j]["ColumnName"].ToString();
                            row["ColumnData"] = ColumnData;

                            dtOddTable.Rows.Add(row);
                            dtOddTable.AcceptChanges();

                        }
                    }
                }

                // Rows appear in the order the catalog query returned the columns.
                OddColumn.DataSource = dtOddTable;
                OddColumn.DataBind();

            }
            else
            {
                Response.Redirect("Dashboard.aspx");
            }
        }


    }

}
