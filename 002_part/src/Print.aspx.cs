/*
 * Renders a printable visit record and can show it translated. The first load checks the session,
 * takes a numeric VisitID and reads the visit view for the doctor header and the name of the
 * detail table holding this visit. It then walks that table's columns to build name/value rows:
 * filtered by patient type, HTML-encoded, with dates and lab exam IDs turned into text and names
 * spaced out, and with some rows moved toward the end by ReturnTable. The English table is kept in
 * ViewState, and a language change translates a copy of it and rebinds OddColumn.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using UtilFunction;
using ITextEventsNamespace;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Net.NetworkInformation;
using RavSoft.GoogleTranslator;


public partial class Print : System.Web.UI.Page
{
    UtilFunctions util = new UtilFunctions();

    /// <summary>
    /// A single Translator serves both the field labels and the values whenever ddlLanguage
    /// changes.
    /// </summary>
    Translator t = new Translator();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The page needs a logged-in user and a VisitID in the query string; failing either
            // check, or a failed lookup below, sends the user to the dashboard.
            if (HttpContext.Current.Session["UserName"] != null && HttpContext.Current.Request.QueryString["VisitID"] != null)
            {
                string VisitID = Request.QueryString["VisitID"].ToString();

                int visitIdValue;
                // Only integer IDs go on, and the string is rebuilt from the parsed value before
                // it is joined into the SQL text.
                if (!int.TryParse(VisitID, out visitIdValue))
                {
                    Response.Redirect("Dashboard.aspx");
                    return;
                }
                VisitID = visitIdValue.ToString();

                DataTable dtPatient = util.Select("Select * from VW_VisitPatientDetails where VisitID=" + VisitID);

                if (dtPatient != null && dtPatient.Rows.Count > 0)
                {

                    lblDoctorName.Text = dtPatient.Rows[0]["DocName"].ToString();
                    lblSepciality.Text = dtPatient.Rows[0]["SpecialityName"].ToString();
                    lblContactNo.Text = dtPatient.Rows[0]["DocMobileNo"].ToString();
                    lblMSVCRegistrationNumber.Text = dtPatient.Rows[0]["MSVCRegistrationNumber"].ToString();
                    Logo.ImageUrl = "https://clinic.vetportal.example/Images/VetLogoWithName.png";

                    string docImages = "https://clinic.vetportal.example/docimages/";
                    Signature.ImageUrl = docImages + dtPatient.Rows[0]["DigiSignPath"].ToString();

                    // TableName names the detail table that stores this visit and feeds both the
                    // row query and the catalog query. PatientType decides which fields print when
                    // that table is tbl_MedicineEntry.
                    string TableName = dtPatient.Rows[0]["TableName"].ToString();
                    string PatientType = dtPatient.Rows[0]["PatientType"].ToString();

                    // VisitDate and FollowUp also come back as ISO text, but those extra columns
                    // follow the table's own columns, which are the ones the loop reads by
                    // position.
                    DataTable dt = util.Select("Select *,CONVERT(char(10), VisitDate, 126) as VisitDate,CONVERT(char(10), FollowUp, 126) as FollowUp  from " + TableName + " where VisitID=" + VisitID);

                    PatientDetails.DataSource = dtPatient;
                    PatientDetails.DataBind();

                    // With no detail row, nothing is bound to OddColumn and the page shows only
                    // the header and the patient details.
                    if (dt.Rows.Count > 0)
                    {

                        DataTable dtOddTable = new DataTable();

                        dtOddTable.Columns.Add("ColumnName");
                        dtOddTable.Columns.Add("ColumnData");

                        // Lists the detail table's column names from the SQL Server catalog, so
                        // the loop can walk dt one column at a time.
                        string query = @"select c.name as ColumnName,'' as ColumnData from sys.columns c INNER JOIN sys.types t ON t.user_type_id = c.user_type_id WHERE
	[object_id] = object_id('" + TableName + @"')";

                        DataTable dtColumnName = util.Select(query);

                        DataTable dtEvenTable = new DataTable();


                        dtEvenTable.Columns.Add("ColumnName");
                        dtEvenTable.Columns.Add("ColumnData");

                        DataTable dtTemp = dtEvenTable.Clone();

                        // Catalog column j is paired with dt column j and printed only when the
                        // names agree at that position; every value is read from the first row of
                        // dt.
                        for (int j = 0; j < dtColumnName.Rows.Count; j++)
                        {
                            string ColumnName = dtColumnName.Rows[j]["ColumnName"].ToString();
                            string ColumnName1 = dt.Columns[j].ToString();

                            string ColumnData = "";

                            if (ColumnName == ColumnName1)
                            {
                                // Names containing ID, TotalBill or Charges (case-sensitive) never
                                // print, whatever the table or patient type.
                                if (ColumnName.Contains("ID") == false && ColumnName.Contains("TotalBill") == false && ColumnName.Contains("Charges") == false)
                                {
                                    if (TableName == "tbl_MedicineEntry")
                                    {
                                        // For Small and Equine patients, the six fields named
                                        // below fall into the empty branch and add no row.
                                        if (PatientType == "Small" || PatientType == "Equine")
                                        {
                                            if (ColumnName == "StageOfLactPreg" || ColumnName == "ChangeInDiet" || ColumnName == "LastTimeSimilarSymptoms"
                                                                   || ColumnName == "MilkYeild" || ColumnName == "NoOfPreg" || ColumnName == "Rumination")
                                            {

                                            }
                                            else
                                            {
                                                // replace HTML-encodes the stored text and turns
                                                // line feeds into <br /> tags before any further
                                                // formatting.
                                                ColumnData = replace(dt.Rows[0][dt.Columns[j]].ToString());

                                                if (ColumnName.Contains("Date") || ColumnName == "FollowUp")
                                                {
                                                    // Dates are formatted from the raw cell, not the
                                                    // encoded text. A null cell formats as empty text
                                                    // and is then left out by the check further down.
                                                    ColumnData = string.Format("{0:yyyy-MM-dd}", dt.Rows[0][dt.Columns[j]]);

                                                    // The SQL Server base date, which an empty string
                                                    // converts to, prints as '-'.
                                                    if (ColumnData == "1900-01-01")
                                                    {
                                                        ColumnData = "-";
                                                    }
                                                }
                                                else if (ColumnName.Contains("LabExam"))
                                                {

                                                    // LabExam fields hold comma-separated exam IDs,
                                                    // which are swapped for exam names here.
                                                    ColumnData = LabExams(ColumnData);

                                                }

                                                if (ColumnName.Contains("Preg"))
                                                {
                                                    // Name expansion runs before AddSpace: for example
                                                    // NoOfPreg becomes NoOfPregnancy and then 'No Of
                                                    // Pregnancy', which matches a fixed label in the
                                                    // language handler.
                                                    ColumnName = ColumnName.Replace("Preg", "Pregnancy");
                                                }

                                                if (dtColumnName.Rows[j]["ColumnName"].ToString().Contains("Diag"))
                                                {
                                                    ColumnName = ColumnName.Replace("Diag", "Diagnosis");
                                                }


                                                // Unlike the other two branches, this branch also
                                                // keeps values equal to 'Select', and it does not
                                                // expand Lact.
                                                if (ColumnData != "")
                                                {
                                                    DataRow row = dtOddTable.NewRow();
                                                    row["ColumnName"] = AddSpace(ColumnName);
                                                    row["ColumnData"] = ColumnData;

                                                    dtOddTable.Rows.Add(row);
                                                    dtOddTable.AcceptChanges();
                                                }



                                            }



                                        }
                                        else
                                        {

                                            ColumnData = replace(dt.Rows[0][dt.Columns[j]].ToString());

                                            if (ColumnName.Contains("Date") || ColumnName == "FollowUp")
                                            {
                                                ColumnData = string.Format("{0:yyyy-MM-dd}", dt.Rows[0][dt.Columns[j]]);

                                                if (ColumnData == "1900-01-01")
                                                {
                                                    ColumnData = "-";
                                                }
                                            }
                                            else if (ColumnName.Contains("LabExam"))
                                            {
                                                ColumnData = LabExams(ColumnData);
                                            }

                                            if (ColumnName.Contains("Preg"))
                                            {
                                                ColumnName = ColumnName.Replace("Preg", "Pregnancy");
                                            }

                                            if (dtColumnName.Rows[j]["ColumnName"].ToString().Contains("Diag"))
                                            {
                                                ColumnName = ColumnName.Replace("Diag", "Diagnosis");
                                            }

                                            // Lact is expanded only in this branch. Together with
                                            // the Preg step, StageOfLactPreg becomes
                                            // 'StageOfLactation /Pregnancy' and, after AddSpace,
                                            // 'Stage Of Lactation / Pregnancy'.
                                            if (dtColumnName.Rows[j]["ColumnName"].ToString().Contains("Lact"))
                                            {
                                                ColumnName = ColumnName.Replace("Lact", "Lactation /");
                                            }

                                            // Both empty values and the text 'Select' are treated
                                            // as unset and left off the printout.
                                            if (ColumnData != "" && ColumnData != "Select")
                                            {
                                                DataRow row = dtOddTable.NewRow();
                                                row["ColumnName"] = AddSpace(ColumnName);
                                                row["ColumnData"] = ColumnData;

                                                dtOddTable.Rows.Add(row);
                                                dtOddTable.AcceptChanges();
                                            }
                                        }
                                    }
                                    else
                                    {

                                        // Other detail tables get no patient-type filter and no
                                        // name expansion; the label is built straight from the
                                        // catalog name.
                                        ColumnData = replace(dt.Rows[0][dt.Columns[j]].ToString());

                                        if (ColumnName.Contains("Date") || ColumnName == "FollowUp")
                                        {
                                            ColumnData = string.Format("{0:yyyy-MM-dd}", dt.Rows[0][dt.Columns[j]]);

                                            if (ColumnData == "1900-01-01")
                                            {
                                                ColumnData = "-";
                                            }
                                        }
                                        else if (ColumnName.Contains("LabExam"))
                                        {

                                            ColumnData = LabExams(ColumnData);

                                        }
                                        if (ColumnData != "" && ColumnData != "Select")
                                        {
                                            DataRow row = dtOddTable.NewRow();
                                            row["ColumnName"] = AddSpace(dtColumnName.Rows[j]["ColumnName"].ToString());
                                            row["ColumnData"] = ColumnData;

                                            dtOddTable.Rows.Add(row);
                                            dtOddTable.AcceptChanges();
                                        }

                                    }
                                }

                            }
                        }


                        // Reordering waits until every row exists, because ReturnTable places rows
                        // relative to the end of the finished table.
                        dtOddTable = ReturnTable(dtOddTable);
                        dtOddTable.AcceptChanges();

                        // The English table is kept in ViewState, so a language-change postback
                        // can translate from it without running the queries again.
                        ViewState["dtOddTable"] = dtOddTable;

                        OddColumn.DataSource = dtOddTable;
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
    /// Translates one string from English into the language whose text is selected in ddlLanguage.
    /// </summary>
    public string LanguageTranslate(string str)
    {
        return t.Translate(str, "English", ddlLanguage.SelectedItem.Text);
    }

    /// <summary>
    /// Moves rows whose labels contain Assesment, Advice, Treatment, Lab or Tentative toward the
    /// end, and renames Dworming. Each match is copied into a new row, the original is removed, and
    /// the copy is inserted at Count, Count-1, Count-2, Count-3 or Count-4. Rows are walked over a
    /// snapshot array, so the inserted copies are never visited again. The final order still
    /// depends on the order in which the matches are met.
    /// </summary>
    public DataTable ReturnTable(DataTable dtOddTable)
    {
        DataRow[] rows = dtOddTable.Rows.Cast<DataRow>().ToArray();
        for (int k = 0; k < rows.Length; k++)
        {
            DataRow dr = rows[k];
            dr.BeginEdit();
            string ColumnName = dr["ColumnName"].ToString();
            // The checks run in order, so a label containing both Lab and Treatment is handled as
            // Treatment, and 'Lab Exam' rows match Lab.
            if (dr["ColumnName"].ToString().Contains("Assesment"))
            {
                DataRow r = dr;
                DataRow newRow = dtOddTable.NewRow();
                newRow.ItemArray = r.ItemArray;
                dtOddTable.Rows.Remove(r);
                dtOddTable.Rows.InsertAt(newRow, dtOddTable.Rows.Count);
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString().Contains("Advice"))
            {
                DataRow r = dr;
                DataRow newRow = dtOddTable.NewRow();
                newRow.ItemArray = r.ItemArray;
                dtOddTable.Rows.Remove(r);
                // For example, with 6 rows, removing one leaves 5, so the copy goes to index 4,
                // just before the current last row. Math.Max keeps the index at 0 when too few
                // rows remain.
                dtOddTable.Rows.InsertAt(newRow, Math.Max(0, dtOddTable.Rows.Count - 1));
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString().Contains("Treatment"))
            {
                DataRow r = dr;
                DataRow newRow = dtOddTable.NewRow();
                newRow.ItemArray = r.ItemArray;
                dtOddTable.Rows.Remove(r);
                dtOddTable.Rows.InsertAt(newRow, Math.Max(0, dtOddTable.Rows.Count - 2));
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString().Contains("Lab"))
            {
                DataRow r = dr;
                DataRow newRow = dtOddTable.NewRow();
                newRow.ItemArray = r.ItemArray;
                dtOddTable.Rows.Remove(r);
                dtOddTable.Rows.InsertAt(newRow, Math.Max(0, dtOddTable.Rows.Count - 3));
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString().Contains("Tentative"))
            {
                DataRow r = dr;
                DataRow newRow = dtOddTable.NewRow();
                newRow.ItemArray = r.ItemArray;
                dtOddTable.Rows.Remove(r);
                dtOddTable.Rows.InsertAt(newRow, Math.Max(0, dtOddTable.Rows.Count - 4));
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString() == "Dworming")
            {
                dr["ColumnName"] = "Deworming";
                dr.AcceptChanges();
                dtOddTable.AcceptChanges();
            }
            dr.EndEdit();
        }

        dtOddTable.AcceptChanges();

        return dtOddTable;
    }

    /// <summary>
    /// Turns a comma-separated list of exam IDs into names, each HTML-encoded and preceded by
    /// &lt;br /&gt;. For example '3,7' gives '&lt;br /&gt;' with the name for 3, then '&lt;br
    /// /&gt;' with the name for 7. Parts that are not integers are skipped, though leading or
    /// trailing spaces still parse. Empty input returns empty text, which the caller then leaves
    /// out.
    /// </summary>
    public string LabExams(string LabExam)
    {
        string returnValue = "";
        if (LabExam != "")
        {

            if (LabExam.Contains(','))
            {
                string[] ExamResult = LabExam.Split(',');

                foreach (string ExamName in ExamResult)
                {
                    int examId;
                    if (int.TryParse(ExamName, out examId))
                    {
                        returnValue += "<br />" + HttpUtility.HtmlEncode(util.SelectString("Select LabExamName from dbo.tbl_LabExamMaster where LabExamID=" + examId));
                    }
                }
            }
            else
            {
                int examId;
                if (int.TryParse(LabExam, out examId))
                {
                    returnValue += "<br />" + HttpUtility.HtmlEncode(util.SelectString("Select LabExamName from dbo.tbl_LabExamMaster where LabExamID=" + examId));
                }
            }
        }

        return returnValue;
    }


    /// <summary>
    /// HTML-encodes text, then turns each line feed into &lt;br /&gt;. A carriage return before the
    /// line feed stays in place for the language handler to split on; for example 'a\r\nb' becomes
    /// 'a\r&lt;br /&gt;b'.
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
    /// An empty override stops ASP.NET from throwing when a server control is rendered outside a
    /// server-side form.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }

    /// <summary>
    /// Puts a space before each upper-case letter except the first: 'NextFollowUp' becomes 'Next
    /// Follow Up'. Runs of capitals are split letter by letter, and empty input returns empty text.
    /// </summary>
    public string AddSpace(string fullUri)
    {
        string v = "";
        char[] chars = fullUri.ToCharArray();
        for (int i = 0; i < fullUri.Length; i++)
        {
            if (Char.IsUpper(chars[i]))
                if (i != 0)
                    v += ' ';
            v += chars[i];
        }
        return v;
    }

    /// <summary>
    /// Translates a copy of the stored English table, so repeated language changes always start
    /// from English rather than from an earlier translation. Labels matched below get fixed text;
    /// all other labels and every value go through the Translator.
    /// </summary>
    protected void ddlLanguage_SelectedIndexChanged(object sender, EventArgs e)
    {
        DataTable dtOddTable = ((DataTable)ViewState["dtOddTable"]).Copy();

        foreach (DataRow row in dtOddTable.Rows)
        {

            string translated = "";
            string GujaratiName = "";

            // Values that still hold carriage returns from replace are translated piece by piece.
            // The pieces are joined back without the CR, and the <br /> that followed each CR
            // keeps the line break.
            if (row["ColumnData"].ToString().Contains("\r"))
            {
                string[] gujarati = row["ColumnData"].ToString().Split('\r');

                for (int i = 0; i < gujarati.Length; i++)
                {
                    translated += t.Translate(gujarati[i], "English", ddlLanguage.SelectedItem.Text);
                }
            }
            else
            {
                translated = t.Translate(row["ColumnData"].ToString(), "English", ddlLanguage.SelectedItem.Text);
            }

            if (translated.Contains("\\u003cbr/\\u003e"))
            {
                translated = translated.Replace("\\u003cbr/\\u003e", "<br />");

            }

            if (translated.Contains("<br/>"))
            {
                translated = translated.Replace("<br/>", "<br />");

            }

            // Decoding and then re-encoding makes the translated text show as plain text, whatever
            // entities it came back with; only the <br /> tags are restored as markup.
            translated = HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(translated)).Replace("&lt;br /&gt;", "<br />");

            // Labels matched here, checked in order, get fixed text instead of a translation. The
            // match runs on the spaced labels built by AddSpace, so 'Rumination' needs an exact
            // match while the others only need to contain the words.
            if (row["ColumnName"].ToString().Contains("Yeild"))
            {
                GujaratiName = "दूध उत्पादन ";
            }
            else if (row["ColumnName"].ToString().Contains("No Of "))
            {
                GujaratiName = "कितव्या वेताची";
            }
            else if (row["ColumnName"].ToString().Contains("Food"))
            {
                GujaratiName = "आहार";
            }
            else if (row["ColumnName"].ToString().Contains("Deworming"))
            {
                GujaratiName = "जंतनिर्मूलन";
            }
            else if (row["ColumnName"].ToString().Contains("Other Symptoms"))
            {
                GujaratiName = "इतर लक्षणे";
            }
            else if (row["ColumnName"].ToString().Contains("Other Details"))
            {
                GujaratiName = "इतर तपशील";
            }
            else if (row["ColumnName"].ToString().Contains("Lab Exam"))
            {
                GujaratiName = "चाचण्या";
            }
            else if (row["ColumnName"].ToString().Contains("Feeding"))
            {
                GujaratiName = "खाद्य ";
            }
            else if (row["ColumnName"].ToString() == "Rumination")
            {
                GujaratiName = "रवंथ";
            }
            else if (row["ColumnName"].ToString().Contains("Stage Of "))
            {
                GujaratiName = "दुधाळ / गाभण";
            }
            else if (row["ColumnName"].ToString().Contains("Follow Up"))
            {
                GujaratiName = "फेर तपासणी";
            }
            else if (row["ColumnName"].ToString().Contains("Miscellaneous"))
            {
                GujaratiName = "इतर काही ";
            }
            else
            {
                GujaratiName = t.Translate(row["ColumnName"].ToString(), "English", ddlLanguage.SelectedItem.Text);
            }


            // Both cells change only in the copy; the ViewState table stays in English.
            row["ColumnName"] = GujaratiName;
            row["ColumnData"] = translated;
            row.AcceptChanges();
            dtOddTable.AcceptChanges();

            GujaratiName = "";
        }

        OddColumn.DataSource = dtOddTable;
        OddColumn.DataBind();
    }
}
