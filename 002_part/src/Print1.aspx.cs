/*
 * Renders a printable record of one visit. With a signed-in user and a numeric VisitID, it reads
 * the visit's summary row for the doctor header and patient details. It then reads the visit's row
 * from the table named in that summary row, plus that table's column list from the SQL Server
 * catalog. Each column that is kept becomes a label and value row bound to OddColumn. A missing
 * session, ID or summary row redirects to Home.aspx.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class Print1 : System.Web.UI.Page
{
    UtilFunction.UtilFunctions util = new UtilFunction.UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (HttpContext.Current.Session["UserName"] != null && HttpContext.Current.Request.QueryString["VisitID"] != null)
            {
                string VisitID = Request.QueryString["VisitID"].ToString();
                int visitNo;
                // A VisitID that is not an integer gives a null table and the same redirect as an
                // unknown visit.
                DataTable dt = int.TryParse(VisitID, out visitNo) ? util.Select("Select * from VW_VisitPatientDetails where VisitID=" + visitNo + "") : null;
                if (dt != null && dt.Rows.Count > 0)
                {
                    lblDoctorName.Text = dt.Rows[0]["DocName"].ToString();
                    lblSepciality.Text = dt.Rows[0]["SpecialityName"].ToString();
                    lblContactNo.Text = dt.Rows[0]["DocMobileNo"].ToString();
                    lblMSVCRegistrationNumber.Text = dt.Rows[0]["MSVCRegistrationNumber"].ToString();
                    Logo.ImageUrl = "https://clinic.example/Images/VetLogoWithName.png";
                    string DocImagePath = "https://clinic.example/docimages/";
                    // The signature URL is a fixed image folder followed by the file name stored
                    // in the summary row.
                    Signature.ImageUrl = DocImagePath + dt.Rows[0]["DigiSignPath"].ToString();
                    string TableName = dt.Rows[0]["TableName"].ToString();
                    string PatientType = dt.Rows[0]["PatientType"].ToString();

                    // CONVERT style 126 gives yyyy-mm-dd text. SELECT * puts the table's own
                    // columns first and these two after them, so the loop below, which stops at
                    // the catalog column count, reads the original date values.
                    DataTable dt1 = util.Select("Select *,CONVERT(char(10), VisitDate, 126) as VisitDate,CONVERT(char(10), FollowUp, 126) as FollowUp  from " + TableName + " where VisitID=" + visitNo + "");
                    // The patient block binds to the summary row, not to the visit table.
                    PatientDetails.DataSource = dt;
                    PatientDetails.DataBind();
                    DataTable dtBasic = new DataTable();
                    dtBasic.Columns.Add("ColumnName");
                    dtBasic.Columns.Add("ColumnData");
                    // Lists the visit table's column names, each with an empty data slot.
                    string CloumnNameLbl = "select c.name as ColumnName,'' as ColumnData from sys.columns c INNER JOIN sys.types t ON t.user_type_id = c.user_type_id WHERE	[object_id] = object_id('" + TableName + "')";
                    DataTable dt2 = util.Select(CloumnNameLbl);
                    DataTable dtEQ = new DataTable();
                    dtEQ.Columns.Add("ColumnName");
                    dtEQ.Columns.Add("ColumnData");
                    // Pairs catalog names and result columns by position; a pair whose names
                    // differ is skipped.
                    for (int i = 0; i < dt2.Rows.Count; i++)
                    {
                        string ColumnName = dt2.Rows[i]["ColumnName"].ToString();
                        string DbColumnName = dt1.Columns[i].ToString();
                        string ColumnData = "";
                        // The tests match substrings, so any name containing ID, TotalBill or
                        // Charges is left out, such as PatientID.
                        if (ColumnName == DbColumnName && !ColumnName.Contains("ID") && !ColumnName.Contains("TotalBill") && !ColumnName.Contains("Charges"))
                        {
                            if (TableName == "tbl_MedicineEntry")
                            {
                                // For the medicine table, the six columns named here, from
                                // StageOfLactPreg to Rumination, are hidden when the type is Small
                                // or Equine; other types show them all.
                                if (!(PatientType == "Small" && (ColumnName == "StageOfLactPreg" || ColumnName == "ChangeInDiet" || ColumnName == "LastTimeSimilarSymptoms" || ColumnName == "MilkYeild" || ColumnName == "NoOfPreg" || ColumnName == "Rumination") || PatientType == "Equine" && (ColumnName == "ChangeInDiet"
                                    || ColumnName == "LastTimeSimilarSymptoms" || ColumnName == "StageOfLactPreg" || ColumnName == "MilkYeild" || ColumnName == "NoOfPreg" || ColumnName == "Rumination")))
                                {
                                    ColumnData = replace(dt1.Rows[0][dt1.Columns[i]].ToString());
                                    if (ColumnName.Contains("Date") || ColumnName == "FollowUp")
                                    {
                                        // Date columns are formatted from the raw value rather
                                        // than the encoded text. A value of 1900-01-01 is treated
                                        // as no date and shows NAD here but - in the other branch.
                                        ColumnData = string.Format("{0:yyyy-MM-dd}", dt1.Rows[0][dt1.Columns[i]]);
                                        if (ColumnData == "1900-01-01")
                                        {
                                            ColumnData = "NAD";
                                        }
                                    }
                                    // Lab exam columns hold comma-separated IDs, which are
                                    // replaced by the exam names.
                                    if (ColumnName.Contains("LabExam"))
                                    {
                                        ColumnData = replace(dt1.Rows[0][dt1.Columns[i]].ToString());
                                        ColumnData = LabExams(ColumnData);
                                    }
                                    if (ColumnData == "")
                                    {
                                        ColumnData = "NAD";
                                    }
                                    DataRow row = dtEQ.NewRow();
                                    // Only the label changes: the catalog spelling Dworming is
                                    // shown as Deworming.
                                    if (dt2.Rows[i]["ColumnName"].ToString() == "Dworming")
                                    {
                                        dt2.Rows[i]["ColumnName"] = "Deworming";
                                    }
                                    // AddSpace turns a column name into a label, for example
                                    // FollowUp into Follow Up.
                                    row["ColumnName"] = AddSpace(dt2.Rows[i]["ColumnName"].ToString());
                                    row["ColumnData"] = ColumnData;
                                    dtEQ.Rows.Add(row);
                                    dtEQ.AcceptChanges();
                                }
                            }
                            else
                            {
                                // Same steps as the medicine branch but without the type filter or
                                // the renaming, and an empty date shows -.
                                ColumnData = replace(dt1.Rows[0][dt1.Columns[i]].ToString());
                                if (ColumnName.Contains("Date") || ColumnName == "FollowUp")
                                {
                                    ColumnData = string.Format("{0:yyyy-MM-dd}", dt1.Rows[0][dt1.Columns[i]]);
                                    if (ColumnData == "1900-01-01")
                                    {
                                        ColumnData = "-";
                                    }
                                }
                                if (ColumnName.Contains("LabExam"))
                                {
                                    ColumnData = replace(dt1.Rows[0][dt1.Columns[i]].ToString());
                                    ColumnData = LabExams(ColumnData);
                                }
                                if (ColumnData == "")
                                {
                                    ColumnData = "NAD";
                                }
                                DataRow row = dtEQ.NewRow();
                                row["ColumnName"] = AddSpace(dt2.Rows[i]["ColumnName"].ToString());
                                row["ColumnData"] = ColumnData;
                                dtEQ.Rows.Add(row);
                                dtEQ.AcceptChanges();
                            }
                        }
                    }
                    OddColumn.DataSource = dtEQ;
                    OddColumn.DataBind();
                }
                else
                {
                    Response.Redirect("Home.aspx");
                }
            }
            else
            {
                Response.Redirect("Home.aspx");
            }
        }
    }
    /// <summary>
    /// Looks up each integer in the comma-separated list and joins the names, each preceded by
    /// &lt;br /&gt;: "3,7" gives &lt;br /&gt;name3&lt;br /&gt;name7. Parts that are not integers
    /// are skipped, and an empty input returns an empty string.
    /// </summary>
    public string LabExams(string LabExam)
    {
        string LabExamNames = "";
        if (LabExam != "")
        {
            if (LabExam.Contains(','))
            {
                string[] aStr;
                string str1 = LabExam;
                aStr = (str1.Split(new char[] { ',' }));
                foreach (string s in aStr)
                {
                    int labExamNo;
                    if (int.TryParse(s, out labExamNo))
                    {
                        LabExamNames = LabExamNames + "<br />" + util.SelectString("Select LabExamName from dbo.tbl_LabExamMaster where LabExamID=" + labExamNo + "");
                    }
                }
            }
            else
            {
                int labExamNo;
                if (int.TryParse(LabExam, out labExamNo))
                {
                    LabExamNames = LabExamNames + "<br />" + util.SelectString("Select LabExamName from dbo.tbl_LabExamMaster where LabExamID=" + labExamNo + "");
                }
            }
        }
        return LabExamNames;
    }
    /// <summary>
    /// Encodes HTML first and then inserts the break tags, so stored text shows literally while its
    /// line feeds still break; the reverse order would escape the tags too.
    /// </summary>
    public string replace(string str)
    {
        str = HttpUtility.HtmlEncode(str);
        if (str.Contains("\n"))
        {
            str = str.Replace("\n", "<br />");
        }
        return str;
    }
    /// <summary>
    /// The empty override stops the base check that throws when a server control renders outside a
    /// server form.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {

    }
    /// <summary>
    /// Inserts a space before every capital except the first character: NoOfPreg becomes No Of
    /// Preg. Each capital in a run gets its own space, so MSVC becomes M S V C.
    /// </summary>
    public string AddSpace(string fullUri)
    {
        string spaceString = "";
        char[] chars = fullUri.ToCharArray();
        for (int i = 0; i < fullUri.Length; i++)
        {
            if (Char.IsUpper(chars[i]) && i != 0)
            {
                spaceString += " ";
            }
            spaceString += chars[i].ToString();
        }
        return spaceString;
    }
}
