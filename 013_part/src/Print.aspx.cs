/*
 * Builds a printable page for one visit. After checking the session and a numeric VisitID query
 * value, it reads the visit's patient and doctor row from VW_VisitPatientDetails, fills the doctor
 * labels and images, and binds that row to PatientDetails. The same row names the entry table that
 * holds the visit's clinical record. That table's single row is read and turned, column by column,
 * into label/value pairs bound to OddColumn. The helpers replace, LabExams and AddSpace shape each
 * pair by HTML-encoding with line breaks, mapping lab exam IDs to names and splitting camel-case
 * column names into words, while ReturnTable reorders such a pair table but is not called from
 * Page_Load.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Xml.Serialization;

using iTextSharp.text;
using iTextSharp.text.pdf;

public partial class Print : System.Web.UI.Page
{
    /// <summary>
    /// Query helper shared by Page_Load and LabExams; Select returns a DataTable and SelectString a
    /// single text value.
    /// </summary>
    UtilFunction.UtilFunctions util = new UtilFunction.UtilFunctions();
    protected void Page_Load(object sender, EventArgs e)
    {
        // All loading happens on the initial request; a postback runs none of it.
        if (!IsPostBack)
        {
            // Both a session UserName and a VisitID are required; otherwise the user is sent to
            // Dashboard.aspx.
            if ((HttpContext.Current.Session["UserName"] != null) && (Request.QueryString["VisitID"] != null))
            {
                string VisitId = Request.QueryString["VisitID"].ToString();
                long visitIdNumber;
                if (!long.TryParse(VisitId, out visitIdNumber))
                {
                    // A VisitID that is not a whole number is redirected before any query runs.
                    Response.Redirect("Dashboard.aspx");
                    return;
                }
                // Re-formatting the parsed value means only the number's own text is appended to
                // the SQL below, e.g. " 007" becomes "7".
                VisitId = visitIdNumber.ToString();

                DataTable dt = util.Select("Select * from VW_VisitPatientDetails where VisitID=" + VisitId);
                // A null or empty visit result redirects to Dashboard.aspx in the else branch
                // below.
                if (dt != null && dt.Rows.Count > 0)
                {
                    lblDoctorName.Text = HttpUtility.HtmlEncode(dt.Rows[0]["DocName"].ToString());
                    lblSepciality.Text = HttpUtility.HtmlEncode(dt.Rows[0]["SpecialityName"].ToString());
                    lblContactNo.Text = HttpUtility.HtmlEncode(dt.Rows[0]["DocMobileNo"].ToString());
                    lblMSVCRegistrationNumber.Text = HttpUtility.HtmlEncode(dt.Rows[0]["MSVCRegistrationNumber"].ToString());
                    Logo.ImageUrl = "https://clinic-portal.example/Images/VetLogoWithName.png";
                    string path = "https://clinic-portal.example/docimages/";
                    // The signature image is the file named by DigiSignPath under the fixed image
                    // folder.
                    Signature.ImageUrl = path + dt.Rows[0]["DigiSignPath"].ToString();


                    // TableName picks the entry table holding this visit's clinical record; the
                    // same name drives the column listing below.
                    string Entry_Type = dt.Rows[0]["TableName"].ToString();

                    string ptype = dt.Rows[0]["PatientType"].ToString();
                    // Style 126 cut to char(10) gives yyyy-mm-dd text, but these aliased columns
                    // come after the * columns, beyond the positions the loop below visits, so
                    // dates are formatted in C# instead.
                    DataTable dt1 = util.Select("Select *,CONVERT(char(10), VisitDate, 126) as VisitDate,CONVERT(char(10), FollowUp, 126) as FollowUp  from " + Entry_Type + " where VisitID=" + VisitId);
                    PatientDetails.DataSource = dt;
                    PatientDetails.DataBind();

                    // With no entry row, OddColumn is left unbound.
                    if (dt1.Rows.Count > 0)
                    {
                        DataTable dtWithValues = new DataTable();
                        dtWithValues.Columns.Add("ColumnName");
                        dtWithValues.Columns.Add("ColumnData");
                        // Lists the entry table's column names, one row each with an empty
                        // ColumnData; the loop pairs row i with column i of dt1 purely by
                        // position.
                        string cmd = "select c.name as ColumnName,'' as ColumnData from sys.columns c INNER JOIN sys.types t ON t.user_type_id = c.user_type_id WHERE\t[object_id] = object_id('" + Entry_Type + "')";
                        DataTable dtWithoutValues = util.Select(cmd);
                        DataTable dtBase = new DataTable();
                        dtBase.Columns.Add("ColumnName");
                        dtBase.Columns.Add("ColumnData");
                        dtBase.Clone();

                        // A display pair is added only when the names line up at the same position
                        // and the name is not an excluded kind.
                        for (int i = 0; i < dtWithoutValues.Rows.Count; i++)
                        {

                            string columnfromDTWithoutValue = dtWithoutValues.Rows[i]["ColumnName"].ToString();
                            string columnfromDTWithValue = dt1.Columns[i].ToString();
                            string data = "";

                            // Contains is case-sensitive, so any name containing "ID" (e.g.
                            // VisitID) is hidden, as is any containing "TotalBill" or "Charges".
                            if (columnfromDTWithoutValue == columnfromDTWithValue && !columnfromDTWithoutValue.Contains("ID") && !columnfromDTWithoutValue.Contains("TotalBill") && !columnfromDTWithoutValue.Contains("Charges"))
                            {
                                if (Entry_Type == "tbl_MedicineEntry")
                                {
                                    // For medicine entries of Small or Equine patients these six
                                    // columns are dropped: the empty block adds no pair.
                                    if ((ptype == "Small" && (columnfromDTWithoutValue == "StageOfLactPreg" || columnfromDTWithoutValue == "ChangeInDiet" || columnfromDTWithoutValue == "LastTimeSimilarSymptoms" || columnfromDTWithoutValue == "MilkYeild" || columnfromDTWithoutValue == "NoOfPreg" || columnfromDTWithoutValue == "Rumination")) || ptype == "Equine" && (columnfromDTWithoutValue == "ChangeInDiet" || columnfromDTWithoutValue == "LastTimeSimilarSymptoms" || columnfromDTWithoutValue == "StageOfLactPreg" || columnfromDTWithoutValue == "MilkYeild" || columnfromDTWithoutValue == "NoOfPreg" || columnfromDTWithoutValue == "Rumination"))
                                    { }
                                    else
                                    {
                                        // The value is HTML-encoded with newlines turned into <br
                                        // />; DBNull becomes "".
                                        data = replace(dt1.Rows[0][dt1.Columns[i]].ToString());
                                        if (columnfromDTWithoutValue.Contains("Date") || columnfromDTWithoutValue == "FollowUp")
                                        {
                                            // Re-reads the raw value so a DateTime prints in
                                            // yyyy-MM-dd form; DBNull formats to "" and later
                                            // becomes "NAD".
                                            data = string.Format("{0:yyyy-MM-dd}", dt1.Rows[0][dt1.Columns[i]]);
                                            // A stored 1900-01-01 is shown as "-".
                                            if (data == "1900-01-01")
                                            {
                                                data = "-";
                                            }
                                        }
                                        else if (columnfromDTWithoutValue.Contains("LabExam"))
                                        {
                                            // Turns the comma-separated exam IDs into names; if
                                            // none resolve, the result is "" and becomes "NAD".
                                            data = LabExams(data);
                                        }
                                        if (data == "")
                                        {
                                            // Every listed field gets text, so an empty value
                                            // prints as "NAD".
                                            data = "NAD";
                                        }
                                        DataRow dr = dtBase.NewRow();
                                        // The rename is written into dtWithoutValues row i, which
                                        // is read again just below for the label.
                                        if (dtWithoutValues.Rows[i]["ColumnName"].ToString() == "Dworming")
                                        {
                                            dtWithoutValues.Rows[i]["ColumnName"] = "Deworming";
                                        }
                                        // AddSpace turns e.g. "LastTimeSimilarSymptoms" into "Last
                                        // Time Similar Symptoms".
                                        dr["ColumnName"] = AddSpace(dtWithoutValues.Rows[i]["ColumnName"].ToString());
                                        dr["ColumnData"] = data;
                                        dtBase.Rows.Add(dr);
                                        dtBase.AcceptChanges();
                                    }
                                }
                                else
                                {
                                    // Other entry tables get the same formatting with no
                                    // patient-type exclusions and no Deworming rename.
                                    data = replace(dt1.Rows[0][dt1.Columns[i]].ToString());
                                    if (columnfromDTWithoutValue.Contains("Date") || columnfromDTWithoutValue == "FollowUp")
                                    {
                                        data = string.Format("{0:yyyy-MM-dd}", dt1.Rows[0][dt1.Columns[i]]);
                                        if (data == "1900-01-01")
                                        {
                                            data = "-";
                                        }
                                    }
                                    else if (columnfromDTWithoutValue.Contains("LabExam"))
                                    {
                                        data = LabExams(data);
                                    }
                                    if(data=="")
                                    {
                                        data = "NAD";
                                    }
                                    DataRow dr = dtBase.NewRow();
                                    dr["ColumnName"] = AddSpace(dtWithoutValues.Rows[i]["ColumnName"].ToString());
                                    dr["ColumnData"] = data;
                                    dtBase.Rows.Add(dr);
                                    dtBase.AcceptChanges();
                                }
                            }
                        }
                        dtBase.AcceptChanges();
                        // Pairs appear in the order the entry table's columns were listed.
                        OddColumn.DataSource = dtBase;
                        OddColumn.DataBind();
                    }
                }
                else
                {
                    Response.Redirect("Dashboard.aspx");
                }
            }
            else
            {
                Response.Redirect("Dashboard.aspx");
            }

        }
    }
    /// <summary>
    /// Moves at most one row per call: it finds the first row whose ColumnName contains "Tentative"
    /// or equals "LabExam", "Treatment" or "Advice", copies it into a clone at position 0, 1, 2 or
    /// 3, deletes it from dtOddTable, then merges the clone back.
    /// </summary>
    public DataTable ReturnTable(DataTable dtOddTable)

    {

        // Clone copies the schema only, so dtn starts with no rows.
        DataTable dtn = dtOddTable.Clone();

        // MinimumCapacity only pre-sizes storage; it adds no rows.
        dtn.MinimumCapacity = 4;

        for (int i = 0; i < dtOddTable.Rows.Count; i++)

        {

            DataRow dr = dtOddTable.Rows[i];

            string d = dr["ColumnName"].ToString();



            if (dr["ColumnName"].ToString().Contains("Tentative"))

            {

                DataRow dr1 = dtn.NewRow();

                dr1["ColumnName"] = dr["ColumnName"].ToString();

                dr1["ColumnData"] = dr["ColumnData"].ToString();

                // dtn is still empty here, so the copy becomes its only row.
                dtn.Rows.InsertAt(dr1, 0);

                dtn.AcceptChanges();

                // Delete followed by AcceptChanges removes the row from dtOddTable; the break then
                // ends the scan after the collection has changed.
                dr.Delete();

                dtOddTable.AcceptChanges();

                break;

            }

            if (dr["ColumnName"].ToString() == "LabExam")

            {

                DataRow dr1 = dtn.NewRow();

                dr1["ColumnName"] = dr["ColumnName"].ToString();

                dr1["ColumnData"] = dr["ColumnData"].ToString();

                // InsertAt with a position past the end appends, so on the empty dtn this is
                // simply its only row.
                dtn.Rows.InsertAt(dr1, 1);

                dtn.AcceptChanges();

                dr.Delete();

                dtOddTable.AcceptChanges();

                break;

            }

            if (dr["ColumnName"].ToString() == "Treatment")

            {

                DataRow dr1 = dtn.NewRow();

                dr1 = dtn.Rows[2];

                dr1["ColumnName"] = dr["ColumnName"].ToString();

                dr1["ColumnData"] = dr["ColumnData"].ToString();

                dtn.Rows.InsertAt(dr1, 2);

                dtn.AcceptChanges();

                dr.Delete();

                dtOddTable.AcceptChanges();

                break;

            }


            if (dr["ColumnName"].ToString() == "Advice")

            {

                DataRow dr1 = dtn.NewRow();

                dr1 = dtn.Rows[3];

                dr1["ColumnName"] = dr["ColumnName"].ToString();

                dr1["ColumnData"] = dr["ColumnData"].ToString();

                dtn.Rows.InsertAt(dr1, 3);

                dtn.AcceptChanges();

                dr.Delete();

                dtOddTable.AcceptChanges();

                break;

            }

        }
        // When no primary key is defined, Merge appends dtn's rows, so the moved row ends up after
        // the remaining rows.
        dtOddTable.Merge(dtn);

        dtOddTable.AcceptChanges();
        return dtOddTable;
    }
    /// <summary>
    /// Maps a comma-separated list of lab exam IDs to names, each HTML-encoded and prefixed by
    /// "&lt;br /&gt;": "3,7" gives "&lt;br /&gt;" plus the name for 3, then "&lt;br /&gt;" plus the
    /// name for 7. Pieces that do not parse as a whole number are skipped, and empty input returns
    /// "".
    /// </summary>
    public string LabExams(string LabExam)
    {
        string Data = "";

        if (LabExam != "")
        {
            if (LabExam.Contains(','))
            {
                string[] Examval = LabExam.Split(',');
                foreach (string ds in Examval)
                {
                    long examId;
                    // long.TryParse accepts surrounding spaces, so "3, 7" still resolves both IDs;
                    // the parsed number, not the raw text, goes into the query.
                    if (long.TryParse(ds, out examId))
                    {
                        Data += "<br />" + HttpUtility.HtmlEncode(util.SelectString("Select LabExamName from dbo.tbl_LabExamMaster where LabExamID=" + examId));
                    }
                }
            }
            else
            {
                // A single ID takes the same lookup without splitting.
                long examId;
                if (long.TryParse(LabExam, out examId))
                {
                    Data += "<br />" + HttpUtility.HtmlEncode(util.SelectString("Select LabExamName from dbo.tbl_LabExamMaster where LabExamID=" + examId));
                }
            }
        }
        return Data;
    }
    /// <summary>
    /// Encodes first and only then inserts &lt;br /&gt;, so the breaks are the only markup added; a
    /// "\r\n" keeps its "\r" before the &lt;br /&gt;.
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
    /// The empty override skips the base check that server controls sit inside a runat="server"
    /// form, so rendering them elsewhere does not throw.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {

    }
    /// <summary>
    /// Puts a space before every uppercase letter except the first character: "FollowUp" gives
    /// "Follow Up", consecutive capitals each get one so "ABC" gives "A B C", and "" returns "".
    /// </summary>
    public string AddSpace(string fullUri)
    {
        string s = "";
        char[] chArray = fullUri.ToCharArray();
        for (int i = 0; i <= (fullUri.Length - 1); i++)
        {
            if (Char.IsUpper(chArray[i]) && (i != 0))
            {
                s += " ";
            }
            s += chArray[i].ToString();
        }
        return s;
    }
}
