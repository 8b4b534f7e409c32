/*
 * Renders a printable visit record for an Admin or for a doctor assigned to the visit. A view row
 * supplies the doctor header, the signature and the name of the table that holds the visit's
 * details. That table's row becomes name/value pairs: values are HTML-encoded, lab exam IDs are
 * expanded to names, field names are spaced out and relabelled, and certain sections are moved to
 * the end. The finished table is kept in ViewState, so the language dropdown can show a translated
 * copy or restore the English one without querying again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using UtilFunction;
using ITextEventsNamespace;
using RavSoft.GoogleTranslator;
using Microsoft.CSharp;
using System.CodeDom.Compiler;



public partial class Print : System.Web.UI.Page
{
    UtilFunctions util = new UtilFunctions();
    /// <summary>
    /// Translator used by both LanguageTranslate and the language dropdown handler to turn labels
    /// and values from English into the chosen language.
    /// </summary>
    Translator t = new Translator();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // A missing session user name or VisitID falls through to the outer else and
            // redirects.
            if (HttpContext.Current.Session["UserName"] != null && Request.QueryString["VisitID"] != null)
            {
                string VisitID = Request.QueryString["VisitID"].ToString();
                long visitNumber;
                // The ID goes straight into the view query, so only whole numbers are accepted;
                // "7" passes and "7x" redirects.
                if (!long.TryParse(VisitID, out visitNumber))
                {
                    Response.Redirect("Dashboard.aspx");
                    return;
                }
             
                //This will be used to bind Doctor Details
                DataTable dt = util.Select("Select * from VW_VisitPatientDetails where VisitID=" + VisitID);
                // && binds tighter than ||, so an Admin passes for any existing visit, while a
                // Doctor must appear as a whole item in the comma-separated DoctorID list.
                if (dt != null && dt.Rows.Count > 0 && (Convert.ToString(Session["RoleName"]) == "Admin"
                    || Convert.ToString(Session["RoleName"]) == "Doctor" && dt.Rows[0]["DoctorID"].ToString().Split(',').Contains(Convert.ToString(Session["UserID"]))))
                {                  
                    // Header labels and the signature come from the first view row; the signature
                    // file name is appended to a fixed image folder.
                    lblDoctorName.Text = dt.Rows[0]["DocName"].ToString();
                    lblSepciality.Text = dt.Rows[0]["SpecialityName"].ToString();
                    lblContactNo.Text = dt.Rows[0]["DocMobileNo"].ToString();
                    lblMSVCRegistrationNumber.Text = dt.Rows[0]["MSVCRegistrationNumber"].ToString();
                    Logo.ImageUrl = $"https://records.example/Images/VetLogoWithName.png";
                    string f = $"https://records.example/docimages/";
                    Signature.ImageUrl = f + dt.Rows[0]["DigiSignPath"].ToString();
                    
                    // The view says which table holds this visit's details; that name drives both
                    // the data query and the catalog query, and is shown in lblTable.
                    string TableName = dt.Rows[0]["TableName"].ToString();
                    lblTable.Text = TableName;
                    // PatientType decides below which fields of tbl_MedicineEntry are printed.
                    string patientType = dt.Rows[0]["PatientType"].ToString();

                    //This will be used for Odd column values
                    DataTable dtOdd = util.Select($"Select *,CONVERT(char(10), VisitDate, 126) as VisitDate,CONVERT(char(10), FollowUp, 126) as FollowUp  from {TableName} where VisitID=" + VisitID);

                    //This will be used to bind PatientDetails
                    PatientDetails.DataSource = dt;
                    PatientDetails.DataBind();

                    //To bind the OddColumn with Odd Values
                    if (dtOdd.Rows.Count > 0)
                    {

                        DataTable dt1 = new DataTable();
                        dt1.Columns.Add("ColumnName");
                        dt1.Columns.Add("ColumnData");
                        // Returns one row per column of the chosen table, in catalog order.
                        string query2 = $"select c.name as ColumnName,'' as ColumnData from sys.columns c INNER JOIN sys.types t ON t.user_type_id = c.user_type_id WHERE\t[object_id] = object_id('{TableName}')";
                        DataTable dt3 = util.Select(query2);
                        DataTable dt4 = new DataTable();
                        DataTable dt5 = new DataTable();
                        dt4.Columns.Add("ColumnName");
                        dt4.Columns.Add("ColumnData");
                        // dt5 takes the same two text columns as dt4, and every output row is
                        // added to dt5.
                        dt5 = dt4.Clone();                       

                        // SELECT * places the table's own columns first, so position k in dtOdd is
                        // compared with the k-th catalog name. The loop stops at the catalog
                        // count, so the appended converted date columns are not visited.
                        for (int k = 0; k < dt3.Rows.Count; k++)
                        {
                            string columnName = dt3.Rows[k]["ColumnName"].ToString();
                            string columnData = dtOdd.Columns[k].ToString();
                            string ColData = "";
                           
                                // A field is kept only if its names match at this position and it
                                // does not contain "ID", "TotalBill" or "Charges".
                                if (columnName == columnData && !columnName.Contains("ID") && !columnName.Contains("TotalBill") && !columnName.Contains("Charges"))
                                {
                                    if (TableName == "tbl_MedicineEntry")
                                    {
                                        // For Small and Equine patients the six listed fields are
                                        // dropped, and only empty values are filtered out. The
                                        // other branches also drop values equal to "Select".
                                        if (patientType == "Small" || patientType == "Equine")
                                        {
                                            if (!(columnName == "StageOfLactPreg" || columnName == "ChangeInDiet" || columnName == "LastTimeSimilarSymptoms" || columnName == "MilkYeild" || columnName == "NoOfPreg" || columnName == "Rumination"))
                                            {
                                                // replace encodes the value and turns newlines into
                                                // <br /> before any special case, so plain fields
                                                // reach the table ready for HTML.
                                                ColData = replace(dtOdd.Rows[0][dtOdd.Columns[k].ColumnName].ToString());
                                                // Date fields and FollowUp are formatted again from
                                                // the raw cell as year-month-day. The sentinel value
                                                // tested below prints as "-", and a null cell
                                                // formats to an empty string, so the row is skipped.
                                                if (columnName.Contains("Date") || columnName == "FollowUp")
                                                {
                                                    ColData = string.Format("{0:yyyy-MM-dd}", dtOdd.Rows[0][dtOdd.Columns[k].ColumnName]);
                                                    if (ColData == "1900-01-01")
                                                    {
                                                        ColData = "-";
                                                    }
                                                }
                                                else if (columnName.Contains("LabExam"))
                                                {
                                                    // LabExam fields hold lab exam IDs, and these are
                                                    // replaced by the looked-up exam names.
                                                    ColData = LabExams(ColData);
                                                }
                                                if (ColData != "")
                                                {
                                                    DataRow dr1 = dt5.NewRow();
                                                    // AddSpace turns the column name into words, for
                                                    // example "PrimComplaint" becomes "Prim Complaint";
                                                    // ReturnTable later matches these spaced forms.
                                                    dr1["ColumnName"] = AddSpace(columnName);
                                                    dr1["ColumnData"] = ColData;
                                                    dt5.Rows.Add(dr1);
                                                    dt5.AcceptChanges();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Other patient types keep every tbl_MedicineEntry
                                            // field that passed the filters above.
                                            ColData = replace(dtOdd.Rows[0][dtOdd.Columns[k].ColumnName].ToString());
                                            if (columnName.Contains("Date") || columnName == "FollowUp")
                                            {
                                                ColData = string.Format("{0:yyyy-MM-dd}", dtOdd.Rows[0][dtOdd.Columns[k].ColumnName]);
                                                if (ColData == "1900-01-01")
                                                {
                                                    ColData = "-";
                                                }
                                            }
                                            else if (columnName.Contains("LabExam"))
                                            {
                                                ColData = LabExams(ColData);
                                            }
                                            // Besides empty values, a value equal to "Select" is
                                            // left out of the report.
                                            if (ColData != "" && ColData != "Select")
                                            {
                                                DataRow dr1 = dt5.NewRow();
                                                dr1["ColumnName"] = AddSpace(columnName);
                                                dr1["ColumnData"] = ColData;
                                                dt5.Rows.Add(dr1);
                                                dt5.AcceptChanges();
                                            }
                                        }

                                    }
                                    else
                                    {                                      
                                            // Tables other than tbl_MedicineEntry take the same
                                            // steps with no per-field exclusions.
                                            ColData = replace(dtOdd.Rows[0][dtOdd.Columns[k].ColumnName].ToString());
                                            if (columnName.Contains("Date") || columnName == "FollowUp")
                                            {
                                                ColData = string.Format("{0:yyyy-MM-dd}", dtOdd.Rows[0][dtOdd.Columns[k].ColumnName]);
                                                if (ColData == "1900-01-01")
                                                {
                                                    ColData = "-";
                                                }
                                            }
                                            else if (columnName.Contains("LabExam"))
                                            {
                                                ColData = LabExams(ColData);
                                            }
                                            if (ColData != "" && ColData != "Select")
                                            {
                                                DataRow dr1 = dt5.NewRow();
                                                dr1["ColumnName"] = AddSpace(dt3.Rows[k]["ColumnName"].ToString());
                                                dr1["ColumnData"] = ColData;
                                                dt5.Rows.Add(dr1);
                                                dt5.AcceptChanges();
                                            }
                                        
                                    }
                                }
                            
                        }
                        // Reorders the report sections and rewrites short labels; the work happens
                        // on dt5 itself, which is then returned.
                        dt5 = ReturnTable(dt5);

                        dt5.AcceptChanges();
                        //dtOddTable represents dt5 datatable
                        this.ViewState["dtOddTable"] = dt5;
                        OddColumn.DataSource = dt5;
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
    /// Translates text from English into the language named by the dropdown's selected text.
    /// </summary>
    public string LanguageTranslate(string str)
    {
        string TranslatedString = t.Translate(str, "English", ddlLanguage.SelectedItem.Text);
        return TranslatedString;
    }

    /// <summary>
    /// Moves section rows toward the bottom and replaces known short labels with fuller ones,
    /// working in place on the given table. Each row takes only the first branch that matches, in
    /// the order written, so a name containing both "Lab" and "Preg" is moved but not relabelled.
    /// </summary>
    public DataTable ReturnTable(DataTable dtOddTable)
    {
        // A moved row is replaced by a new copy further down, and the snapshot keeps the loop from
        // reaching that copy again.
        DataRow[] rows = dtOddTable.Rows.Cast<DataRow>().ToArray();//each row once, in its order before any is moved
        for (int i = 0; i < rows.Length; i++)
        {
            DataRow dr = rows[i];
            dr.BeginEdit();
            string a = dr["ColumnName"].ToString();
            if (dr["ColumnName"].ToString().Contains("Assesment"))//to move Assesment Details at the bottom of the report
            {
                DataRow removeRow = dr;
                DataRow newRow = dtOddTable.NewRow();//To insert at the end
                newRow.ItemArray = removeRow.ItemArray;//NewRow and OldRow should have same itemarray
                dtOddTable.Rows.Remove(removeRow);
                // Positions are counted after the removal. With rows [Name, Treatment, Advice,
                // Assesment], Treatment goes back in at 3-2=1, Advice at 3-1=2 and Assesment at 3,
                // so the order holds.
                dtOddTable.Rows.InsertAt(newRow, dtOddTable.Rows.Count);
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString().Contains("Advice"))//to move Advice details at the second place from the bottom of the report
            {
                DataRow removeRow = dr;
                DataRow newRow = dtOddTable.NewRow();//To insert at the end
                newRow.ItemArray = removeRow.ItemArray;//NewRow and OldRow should have same itemarray
                dtOddTable.Rows.Remove(removeRow);
                // Math.Max keeps the index at zero or above when few rows remain; for a Lab row in
                // a two-row table, the count after removal is 1, and 1-3 = -2 becomes 0.
                dtOddTable.Rows.InsertAt(newRow, Math.Max(0, dtOddTable.Rows.Count - 1));
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString().Contains("Treatment"))//to move Treatment details at the thrid place from the bottom of the report
            {
                DataRow removeRow = dr;
                DataRow newRow = dtOddTable.NewRow();//To insert at the end
                newRow.ItemArray = removeRow.ItemArray;//NewRow and OldRow should have same itemarray
                dtOddTable.Rows.Remove(removeRow);
                dtOddTable.Rows.InsertAt(newRow, Math.Max(0, dtOddTable.Rows.Count - 2));
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString().Contains("Lab"))//to move Lab details at the fourth place from the bottom of the report
            {
                DataRow removeRow = dr;
                DataRow newRow = dtOddTable.NewRow();//To insert at the end
                newRow.ItemArray = removeRow.ItemArray;//NewRow and OldRow should have same itemarray
                dtOddTable.Rows.Remove(removeRow);
                dtOddTable.Rows.InsertAt(newRow, Math.Max(0, dtOddTable.Rows.Count - 3));
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString().Contains("Tentative"))//to move Tentative Diagnosis details at the fifth place from the bottom of the report
            {
                DataRow removeRow = dr;
                DataRow newRow = dtOddTable.NewRow();//To insert at the end
                newRow.ItemArray = removeRow.ItemArray;//NewRow and OldRow should have same itemarray
                dtOddTable.Rows.Remove(removeRow);
                dtOddTable.Rows.InsertAt(newRow, Math.Max(0, dtOddTable.Rows.Count - 4));
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString() == "Dworming")
            {
                dr["ColumnName"] = "Deworming";
                dr.AcceptChanges();
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString().Contains("Prim Complaint"))
            {
                dr["ColumnName"] = "Primary Complaint";
                dr.AcceptChanges();
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString().Contains("Prev Preg Count"))
            {
                dr["ColumnName"] = "Previous Pregnancy Count";
                dr.AcceptChanges();
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString().Contains("Durtaion Last Part"))
            {
                dr["ColumnName"] = "Durtaion Since Last Parturition";
                dr.AcceptChanges();
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString().Contains("No Of Preg"))
            {
                dr["ColumnName"] = "No Of Pregnancy";
                dr.AcceptChanges();
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString().Contains("Reproductive Hist"))
            {
                dr["ColumnName"] = "Reproductive History";
                dr.AcceptChanges();
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString().Contains("Prepn Store Method"))
            {
                dr["ColumnName"] = "Food preparation and store method";
                dr.AcceptChanges();
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString().Contains("Preg"))
            {
                dr["ColumnName"] = dr["ColumnName"].ToString().Replace("Preg", "Pregnancy");
                dr.AcceptChanges();
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString().Contains("Diag"))
            {
                dr["ColumnName"] = dr["ColumnName"].ToString().Replace("Diag", "Diagnosis");
                dr.AcceptChanges();
                dtOddTable.AcceptChanges();
                // After "Diag" is expanded, "Tent Diagnosis" becomes "Tentative Diagnosis". This
                // happens after the move checks, so that row stays in place during this pass.
                if (dr["ColumnName"].ToString().Contains("Tent "))
                {
                    dr["ColumnName"] = dr["ColumnName"].ToString().Replace("Tent ", "Tentative ");
                    dr.AcceptChanges();
                    dtOddTable.AcceptChanges();
                }
            }
            else if (dr["ColumnName"].ToString().Contains("Lact"))
            {
                dr["ColumnName"] = dr["ColumnName"].ToString().Replace("Lact", "Lactation /");
                dr.AcceptChanges();
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString().Contains("Length Of Owner"))
            {
                dr["ColumnName"] = "Length Of Ownership";
                dr.AcceptChanges();
                dtOddTable.AcceptChanges();
            }
            else if (dr["ColumnName"].ToString().Contains("Dyspned"))
            {
                dr["ColumnName"] = "Dyspnea";
                dr.AcceptChanges();
                dtOddTable.AcceptChanges();
            }

            // Closes the edit opened at the top of this iteration.
            dr.EndEdit();
        }
        dtOddTable.AcceptChanges();

        return dtOddTable;
    }

    /// <summary>
    /// Turns a comma-separated list of lab exam IDs into their names, each HTML-encoded and
    /// preceded by "&lt;br /&gt;"; "2,5" gives "&lt;br /&gt;" plus the name for 2, then "&lt;br
    /// /&gt;" plus the name for 5. An empty input returns an empty string, and the caller then
    /// skips the row.
    /// </summary>
    public string LabExams(string LabExam)
    {
        string ColData = "";
        if (LabExam != "")
        {
            if (LabExam.Contains(","))
            {
                foreach (string LabExamID in LabExam.Split(','))
                {
                    ColData = ColData + "<br />" + HttpUtility.HtmlEncode(util.SelectString("Select LabExamName from dbo.tbl_LabExamMaster where LabExamID=" + LabExamID));
                }
            }
            else
            {
                // A single ID with no comma gets the same lookup once.
                ColData = ColData + "<br />" + HttpUtility.HtmlEncode(util.SelectString("Select LabExamName from dbo.tbl_LabExamMaster where LabExamID=" + LabExam));
            }
        }
        return ColData;
    }

    /// <summary>
    /// Encodes the text for HTML first and only then inserts the &lt;br /&gt; tags, so the tags are
    /// not escaped themselves; "a&lt;b\nc" becomes "a&amp;lt;b&lt;br /&gt;c".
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
    /// The empty override skips the base check that a server control being rendered sits inside a
    /// server form.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {

    }

    /// <summary>
    /// Puts a space before every upper-case letter except the first character; "FollowUp" gives
    /// "Follow Up" and "MSVC" gives "M S V C". An empty string returns empty.
    /// </summary>
    public string AddSpace(string fullUri)
    {
        var outUri = "";
        char[] uri = fullUri.ToCharArray();
        for (int i = 0; i < fullUri.Length; ++i)
        {
            if (Char.IsUpper(uri[i]) && i != 0)
                outUri += " ";
            outUri += uri[i].ToString();
        }
        return outUri;
    }

    /// <summary>
    /// Rebuilds the field list in the chosen language from the English rows kept in ViewState. The
    /// stored table itself is never translated, so choosing "en" afterwards brings back the English
    /// text.
    /// </summary>
    protected void ddlLanguage_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlLanguage.SelectedValue == "mr")
        {
            DataTable dt = (DataTable)ViewState["dtOddTable"];
            // Clone copies only the column layout, and the translated rows go into this copy.
            DataTable dtCopy = dt.Clone();
            foreach (DataRow dr in dt.Rows)
            {
                DataRow drNew = dtCopy.NewRow();
                string lStringToTranslate = "";
                string columnName = "";
                // A value containing carriage returns is translated piece by piece and the pieces
                // are joined; the "\r" characters are not put back.
                if (dr["ColumnData"].ToString().Contains("\r"))
                {
                    foreach (var item in dr["ColumnData"].ToString().Split('\r'))
                    {
                        lStringToTranslate += t.Translate(item, "English", ddlLanguage.SelectedItem.Text);
                    }
                }
                else
                {
                    lStringToTranslate = t.Translate(dr["ColumnData"].ToString(), "English", ddlLanguage.SelectedItem.Text);
                }                
               
                // Both spellings of the line break that may come back from the translator are
                // rewritten as "<br />", so breaks match the English rows.
                if (lStringToTranslate.Contains(@"\u003cbr/\u003e"))
                {
                    lStringToTranslate = lStringToTranslate.Replace(@"\u003cbr/\u003e", "<br />");
                }
                if (lStringToTranslate.Contains(@"<br/>"))
                {
                    lStringToTranslate = lStringToTranslate.Replace(@"<br/>", "<br />");
                }
                // Known labels get fixed wording, and any other label falls through to the
                // translator; the checks run in order and the first hit wins.
                if (dr["ColumnName"].ToString().Contains("Yeild"))
                {
                    columnName = "दूध उत्पादन ";
                }
                else if (dr["ColumnName"].ToString().Contains("No Of "))
                {
                    columnName = "कितव्या वेताची";
                }
                else if (dr["ColumnName"].ToString().Contains("Food"))
                {
                    columnName = "आहार";
                }
                else if (dr["ColumnName"].ToString().Contains("Deworming"))
                {
                    columnName = "जंतनिर्मूलन";
                }
                else if (dr["ColumnName"].ToString().Contains("Other Symptoms"))
                {
                    columnName = "इतर लक्षणे";
                }
                else if (dr["ColumnName"].ToString().Contains("Other Details"))
                {
                    columnName = "इतर तपशील";
                }
                else if (dr["ColumnName"].ToString().Contains("Lab Exam"))
                {
                    columnName = "चाचण्या";
                }
                else if (dr["ColumnName"].ToString().Contains("Feeding"))
                {
                    columnName = "खाद्य ";
                }
                else if (dr["ColumnName"].ToString() == "Rumination")
                {
                    columnName = "रवंथ";
                }
                else if (dr["ColumnName"].ToString().Contains("Stage Of "))
                {
                    columnName = "दुधाळ / गाभण";
                }
                else if (dr["ColumnName"].ToString().Contains("Follow Up"))
                {
                    columnName = "फेर तपासणी";
                }
                else if (dr["ColumnName"].ToString().Contains("Miscellaneous"))
                {
                    columnName = "इतर काही ";
                }

                else if (dr["ColumnName"].ToString().Contains("Last Heat"))
                {
                    columnName = "शेवटचा माज";
                }
                else if (dr["ColumnName"].ToString().Contains("Mating History"))
                {
                    columnName = "मेटिंग ची माहिती";
                }
                else if (dr["ColumnName"].ToString().Contains("Prev Preg Count"))
                {
                    columnName = "कितीवेळा वेतन झाले";
                }
                else if (dr["ColumnName"].ToString().Contains("DurtaionLastPart"))
                {
                    columnName = "शेवटचे वेतन कधी झाले";
                }
                else if (dr["ColumnName"].ToString().Contains("PrimComplaint"))
                {
                    columnName = "प्राथमिक तक्रार";
                }
                else if (dr["ColumnName"].ToString().Contains("Heat Cycle Interval"))
                {
                    columnName = "माज मध्ये अंतर";
                }
                else if (dr["ColumnName"].ToString().Contains("Species"))
                {
                    columnName = "जाती";
                }
                else if (dr["ColumnName"].ToString().Contains("Source"))
                {
                    columnName = "स्रोत";
                }
                else if (dr["ColumnName"].ToString().Contains("Setup"))
                {
                    columnName = "स्थापना";
                }
                else if (dr["ColumnName"].ToString() == "LengthOfOwner")
                {
                    columnName = "मालकी बद्दल माहिती ";
                }
                else if (dr["ColumnName"].ToString() == "Reproductive History")
                {
                    columnName = "प्रजनन माहिती";
                }
                else
                {
                    columnName = t.Translate(dr["ColumnName"].ToString(), "English", ddlLanguage.SelectedItem.Text);
                }
                drNew["ColumnName"] = columnName;
                drNew["ColumnData"] = lStringToTranslate;
                dtCopy.Rows.Add(drNew);
                drNew.AcceptChanges();
                columnName = "";
                dr.AcceptChanges();
                dt.AcceptChanges();
                // Writing the unchanged English table back keeps it available for the next
                // language switch.
                ViewState["dtOddTable"] = dt;
            }
            
            OddColumn.DataSource = dtCopy;
            OddColumn.DataBind();
            
        }
        else if (ddlLanguage.SelectedValue == "en")
        {
            // Rebinds the stored English rows unchanged.
            DataTable dtEnglish = (DataTable)ViewState["dtOddTable"];
            OddColumn.DataSource = dtEnglish;
            OddColumn.DataBind();
        }
    }
}
