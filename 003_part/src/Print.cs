/*
 * Renders a printable visit record. After checking the session, the VisitID query value and the
 * role, it reads the visit's row from VW_VisitPatientDetails, which also names the table holding
 * the visit's clinical fields. Those fields are paired by position with their sys.columns names
 * and filtered by name and, for tbl_MedicineEntry, by animal type. They are then shaped for print:
 * newlines become <br />, dates become yyyy-MM-dd, lab exam IDs become names, and blanks become
 * "NAD". AddSpace makes spaced labels, ReturnTable lifts chosen rows to the top, and the result
 * binds to OddColumn.
 */
using System.Linq;
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Text.RegularExpressions;

public partial class Print : System.Web.UI.Page
{
    UtilFunction.UtilFunctions util = new UtilFunction.UtilFunctions();
    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            long VisitNo;
            if (HttpContext.Current.Session["UserName"] != null && HttpContext.Current.Request.QueryString["VisitID"] != null && long.TryParse(Request.QueryString["VisitID"], out VisitNo))
            {
                string VisitID = VisitNo.ToString();
                
                DataTable dtPatientDetails = util.Select("Select * from VW_VisitPatientDetails where VisitID=" + VisitID);
                
                // && binds tighter than ||, so this reads as Admin, or a Doctor whose UserID is in
                // the comma-separated DoctorID list; an Admin needs no list match. The null and
                // row-count tests come first, so Rows[0] is only read when a row exists.
                if (dtPatientDetails != null && dtPatientDetails.Rows.Count > 0 && (Convert.ToString(Session["RoleName"]) == "Admin"
                    || Convert.ToString(Session["RoleName"]) == "Doctor" && dtPatientDetails.Rows[0]["DoctorID"].ToString().Split(',').Contains(Convert.ToString(Session["UserID"]))))
                {
                    lblDoctorName.Text = dtPatientDetails.Rows[0]["DocName"].ToString();
                    lblSepciality.Text = dtPatientDetails.Rows[0]["SpecialityName"].ToString();
                    lblContactNo.Text = dtPatientDetails.Rows[0]["DocMobileNo"].ToString();
                    lblMSVCRegistrationNumber.Text = dtPatientDetails.Rows[0]["MSVCRegistrationNumber"].ToString();
                	Logo.ImageUrl = "https://clinic.example/Images/VetLogoWithName.png";
                    
                    string Path = "https://clinic.example/docimages/";
                    Signature.ImageUrl = Path+dtPatientDetails.Rows[0]["DigiSignPath"].ToString();
                    
                    string TableName=dtPatientDetails.Rows[0]["TableName"].ToString();
                    string AnimalType=dtPatientDetails.Rows[0]["PatientType"].ToString();
                    // Only letters, digits, underscores and dots pass, because the name is written
                    // as text into the FROM clause and into the object_id literal.
                    if (!Regex.IsMatch(TableName, @"^[\w.]+$"))
                    {
                        Response.Redirect("Dashboard.aspx");
                        return;
                    }
                    DataTable dtData = util.Select("Select *,CONVERT(char(10), VisitDate, 126) as VisitDate,CONVERT(char(10), FollowUp, 126) as FollowUp  from "+TableName+" where VisitID=" + VisitID);
                    PatientDetails.DataSource = dtPatientDetails;
                    PatientDetails.DataBind();
            
                    // With no data row there is nothing to list and Rows[0] below could not be
                    // read, so OddColumn is then left unbound.
                    if(dtData.Rows.Count>0)
                    {
                        DataTable dtOddTable = new DataTable();
                        dtOddTable.Columns.Add("ColumnName");
                        dtOddTable.Columns.Add("ColumnData");
                        
                        string SP = "select c.name as ColumnName,'' as ColumnData from sys.columns c INNER JOIN sys.types t ON t.user_type_id = c.user_type_id WHERE	[object_id] = object_id('" + TableName + "')";
                    
                        DataTable dtColumns = util.Select(SP);
                        DataTable dtOdd = new DataTable();
                        dtOdd.Columns.Add("ColumnName");
                        dtOdd.Columns.Add("ColumnData");
                        dtOdd.Clone();
                        // Index i walks sys.columns and dtData.Columns in step, depending on
                        // Select * returning the table's columns first and in order; where the
                        // names differ at an index, that field is skipped.
                        for (int i = 0; i < dtColumns.Rows.Count; i++)
                        {
                            string ColName = dtColumns.Rows[i]["ColumnName"].ToString();
                            string Cname=dtData.Columns[i].ToString();
                            string ColVal = "";
                            
                            // Names containing "ID" (case-sensitive, e.g. VisitID), "TotalBill" or
                            // "Charges" are never printed.
                            if (ColName == Cname && !ColName.Contains("ID")&&!ColName.Contains("TotalBill")&&!ColName.Contains("Charges"))
                            {
                                if(TableName == "tbl_MedicineEntry"){
                                    // For tbl_MedicineEntry, Small and Equine animals hide the
                                    // same six fields: StageOfLactPreg, ChangeInDiet,
                                    // LastTimeSimilarSymptoms, MilkYeild, NoOfPreg and Rumination.
                                    // Any other PatientType shows them all.
                                    if(!((AnimalType == "Small" && (ColName == "StageOfLactPreg"
                                       ||ColName == "ChangeInDiet" ||ColName == "LastTimeSimilarSymptoms" ||ColName == "MilkYeild" ||ColName == "NoOfPreg" || ColName == "Rumination"))
                                       || (AnimalType == "Equine"  && (ColName == "ChangeInDiet"
                                       || ColName == "LastTimeSimilarSymptoms" ||ColName == "StageOfLactPreg" ||ColName == "MilkYeild" ||ColName == "NoOfPreg" || ColName == "Rumination"))))
                                    {
                                        ColVal = replace(dtData.Rows[0][dtData.Columns[i]].ToString());
                                        // Date columns and FollowUp are formatted as yyyy-MM-dd
                                        // from the raw cell, replacing the newline-converted text;
                                        // a cell equal to the day compared next prints as "-".
                                        if (ColName.Contains("Date") || ColName == "FollowUp")
                                        {
                                            ColVal = string.Format("{0:yyyy-MM-dd}", dtData.Rows[0][dtData.Columns[i]]);
                                            if(ColVal == "1900-01-01")
                                            {
                                                ColVal = "-";
                                            }
                                        }
                                        else if (ColName.Contains("LabExam"))
                                        {
                                            ColVal = LabExams(ColVal);
                                        }
                                        
                                        // In this branch, an empty result from any path, dates and
                                        // lab exams included, becomes "NAD".
                                        if(ColVal=="")
                                        {
                                            ColVal="NAD";
                                        }                                            
                                        DataRow dr = dtOdd.NewRow();
                                        // The stored name Dworming is rewritten in dtColumns
                                        // before AddSpace, so the label reads "Deworming".
                                        if(dtColumns.Rows[i]["ColumnName"].ToString()=="Dworming")
                                        {
                                            dtColumns.Rows[i]["ColumnName"]="Deworming";
                                        }
                                        // AddSpace turns the column name into a label, e.g.
                                        // ChangeInDiet becomes "Change In Diet".
                                        dr["ColumnName"] = AddSpace(dtColumns.Rows[i]["ColumnName"].ToString());
                                        dr["ColumnData"] = ColVal;  
                                        dtOdd.Rows.Add(dr);
                                        dtOdd.AcceptChanges();
                                    }
                                }
                                else
                                {
                                    ColVal = replace(dtData.Rows[0][dtData.Columns[i]].ToString());
                                    if (ColName.Contains("Date") || ColName == "FollowUp")
                                    {
                                        ColVal = string.Format("{0:yyyy-MM-dd}", dtData.Rows[0][dtData.Columns[i]]);
                                        if(ColVal == "1900-01-01")
                                            {
                                                ColVal = "-";
                                            }
                                    }
                                    else if (ColName.Contains("LabExam"))
                                    {
                                        ColVal = LabExams(ColVal);
                                    }
                                    else if(ColVal == "" || ColVal == "Select")
                                    {
                                        ColVal="NAD";
                                    }
                                    
                                    DataRow dr = dtOdd.NewRow();
                                    dr["ColumnName"] = AddSpace(dtColumns.Rows[i]["ColumnName"].ToString());
                                    dr["ColumnData"] = ColVal;  
                                    dtOdd.Rows.Add(dr);
                                    dtOdd.AcceptChanges();
                                }
                            }
                        }
                        // Reordering runs once all rows exist, so the target positions count
                        // within the finished list.
                        dtOdd = ReturnTable(dtOdd);
                        dtOdd.AcceptChanges();
                        OddColumn.DataSource = dtOdd;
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
    /// Moves rows to fixed places by label: any label containing Tentative goes to index 0, a label
    /// equal to "LabExam" to 1, Treatment to 2, Advice to 3, and any label containing Assesment to
    /// 4. A row is moved by copying its ItemArray into a new row, removing the old one and
    /// inserting the copy. For example, a Treatment row at index 7 ends up at index 2, and rows 2
    /// to 6 shift down by one. Labels are compared after AddSpace, so one-word names such as
    /// Treatment match as written.
    /// </summary>
    public DataTable ReturnTable(DataTable dtOddTable)
    {
        for(int i=0;i<dtOddTable.Rows.Count;i++)
        {
            DataRow Row = dtOddTable.Rows[i];
            string Column=Row["ColumnName"].ToString();
            if(Row["ColumnName"].ToString().Contains("Tentative"))
            {
                DataRow currRow = Row;
                DataRow newRow = dtOddTable.NewRow();
                newRow.ItemArray = currRow.ItemArray;
                dtOddTable.Rows.Remove(currRow);
                // DataRowCollection.InsertAt appends the row when the position is past the row
                // count, so a list shorter than the target index does not throw.
                dtOddTable.Rows.InsertAt(newRow, 0);
                dtOddTable.AcceptChanges();
            }
            else if(Row["ColumnName"].ToString()=="LabExam")
            {
                DataRow currRow = Row;
                DataRow newRow = dtOddTable.NewRow();
                newRow.ItemArray = currRow.ItemArray;
                dtOddTable.Rows.Remove(currRow);
                dtOddTable.Rows.InsertAt(newRow, 1);
                dtOddTable.AcceptChanges();
            }
            else if(Row["ColumnName"].ToString()=="Treatment")
            {
                DataRow currRow = Row;
                DataRow newRow = dtOddTable.NewRow();
                newRow.ItemArray = currRow.ItemArray;
                dtOddTable.Rows.Remove(currRow);
                dtOddTable.Rows.InsertAt(newRow, 2);
                dtOddTable.AcceptChanges();
            }
            else if(Row["ColumnName"].ToString()=="Advice")
            {
                DataRow currRow = Row;
                DataRow newRow = dtOddTable.NewRow();
                newRow.ItemArray = currRow.ItemArray;
                dtOddTable.Rows.Remove(currRow);
                dtOddTable.Rows.InsertAt(newRow, 3);
                dtOddTable.AcceptChanges();
            }
            else if(Row["ColumnName"].ToString().Contains("Assesment"))
            {
                DataRow currRow = Row;
                DataRow newRow = dtOddTable.NewRow();
                newRow.ItemArray = currRow.ItemArray;
                dtOddTable.Rows.Remove(currRow);
                dtOddTable.Rows.InsertAt(newRow, 4);
                dtOddTable.AcceptChanges();
            }            
        }
        dtOddTable.AcceptChanges();
        return dtOddTable;
    }
    /// <summary>
    /// Turns a comma-separated list of lab exam IDs into names, each prefixed with &lt;br /&gt; so
    /// that every name starts a new line. For example, "3,7" gives "&lt;br /&gt;" plus the name for
    /// 3, then "&lt;br /&gt;" plus the name for 7. Parts that do not parse as long, including the
    /// empty part in "3,,7", are skipped, and empty input returns an empty string.
    /// </summary>
    public string LabExams(string LabExam)
    {
        string ExamName = "";
        if (LabExam != "")
        {
            if (LabExam.Contains(','))
            {
                string[] ExamID = LabExam.Split(',');
                foreach (var myId in ExamID)
                {
                    long ExamNo;
                    if (long.TryParse(myId, out ExamNo))
                    {
                        // Only the parsed number goes into the query text, which looks the name up
                        // in tbl_LabExamMaster by ID.
                        ExamName=ExamName+"<br />"+util.SelectString("Select LabExamName from dbo.tbl_LabExamMaster where LabExamID="+ExamNo);
                    }
                }
            }
            else
            {
                long ExamNo;
                if (long.TryParse(LabExam, out ExamNo))
                {
                    ExamName = ExamName+"<br />"+util.SelectString("Select LabExamName from dbo.tbl_LabExamMaster where LabExamID="+ExamNo);
                }
            }
        }
        return ExamName;
    }
    /// <summary>
    /// Changes each "\n" to &lt;br /&gt; so multi-line text keeps its breaks in HTML; a "\r" in
    /// front of it is left in place.
    /// </summary>
    public string replace(string str){
                                            
                                            if (str.Contains("\n"))
                                            {
                                                str = str.Replace("\n", "<br />");
                                            }
                                            return str;
                                    }
    /// <summary>
    /// The empty override skips the base check that throws when a server control is rendered
    /// outside a form with runat=server.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    
    }
    /// <summary>
    /// Adds a space before every uppercase letter except the first, so NoOfPreg becomes "No Of
    /// Preg". A run of capitals splits letter by letter, so ABC becomes "A B C".
    /// </summary>
    public string AddSpace(string fullUri)
    {
        string s = "";
        char[] ArrChar = fullUri.ToCharArray();
        for (int i = 0; i < fullUri.Length; i++)
        {
            if (char.IsUpper(ArrChar[i]) && i != 0)
                s += " ";  // adding space
            s += ArrChar[i].ToString();
        }
        return s;
    }
}
