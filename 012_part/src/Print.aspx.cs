/*
 * Renders a printable visit record for a doctor assigned to that visit. Page_Load reads VisitID
 * from the query string, loads the visit's row from VW_VisitPatientDetails and checks that the
 * signed-in doctor is listed on it. It then fills the header labels and images and reads the
 * visit's answers from the table named in the TableName column. Each answer column becomes a
 * name/value row bound to OddColumn: AddSpace spaces the names, replace turns line breaks into
 * HTML, and LabExams turns lab exam IDs into names.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html.simpleparser;
using ITextEventsNamespace;


    public partial class Print : System.Web.UI.Page
{
    UtilFunction.UtilFunctions util = new UtilFunction.UtilFunctions();
    ITextEvents itEVens = new ITextEvents();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (HttpContext.Current.Session["UserName"] != null && HttpContext.Current.Request.QueryString["VisitID"] != null)
            {
                // Only doctors get a filled page; any other role leaves the controls empty.
                if (Session["RoleName"].ToString() == "Doctor")
                {
                    string VisitID = Request.QueryString["VisitID"].ToString();
                    long visitNumber;
                    // Parsing and re-formatting the ID means only the digits of a long reach the
                    // query text. A non-number ends the load with an empty page.
                    if (!long.TryParse(VisitID, out visitNumber))
                    {
                        return;
                    }
                    VisitID = visitNumber.ToString();
                    DataTable dt = util.Select("Select * from VW_VisitPatientDetails where VisitID=" + VisitID);
                    // DoctorID holds a comma-separated list, and each item is compared whole with
                    // the session UserID, which is the EmpID for doctors. With DoctorID "3,17",
                    // user 17 passes, but user 7 does not, because whole items are compared and
                    // not substrings.
                    if (dt.Rows.Count == 0 || !dt.Rows[0]["DoctorID"].ToString().Split(',').Contains(Session["UserID"].ToString()))
                    {
                        return;
                    }
                    lblDoctorName.Text = dt.Rows[0]["DocName"].ToString();
                    lblSepciality.Text = dt.Rows[0]["SpecialityName"].ToString();
                    lblContactNo.Text = dt.Rows[0]["DocMobileNo"].ToString();
                    lblMSVCRegistrationNumber.Text = dt.Rows[0]["MSVCRegistrationNumber"].ToString();
                    Logo.ImageUrl = "https://clinic.example/Images/vetlogo.png";
                    string url = "https://clinic.example/docimages/";
                    Signature.ImageUrl = url + dt.Rows[0]["DigiSignPath"].ToString();
                    string Tablename = dt.Rows[0]["TableName"].ToString();
                    // Besides every column of the visit's table, VisitDate and FollowUp are
                    // selected again as yyyy-mm-dd text. Only row 0 of the result is read below.
                    DataTable dtQuestions = util.Select("Select *,CONVERT(char(10), VisitDate, 126) as VisitDate,CONVERT(char(10), FollowUp, 126) as FollowUp " +
                        " from " + Tablename + " where VisitID=" + VisitID);
                    PatientDetails.DataSource = dt;
                    PatientDetails.DataBind();
                    DataTable dtClone = new DataTable();
                    dtClone.Columns.Add("ColumnName");
                    dtClone.Columns.Add("ColumnData");
                    string ColumnsSelected = @"select c.name as ColumnName,'' as ColumnData from sys.columns c INNER JOIN sys.types t ON t.user_type_id = c.user_type_id WHERE	[object_id] = object_id('"+ Tablename + "')";
                    DataTable dtTitle = util.Select(ColumnsSelected);                    
                    DataTable dtNews = new DataTable();
                    dtNews.Columns.Add("ColumnName");
                    dtNews.Columns.Add("ColumnData");
                    // Pairing is by position: the j-th name from the catalog query is compared
                    // with the j-th column of dtQuestions, and a row is kept only when the two
                    // names match.
                    for (int j = 0; j < dtTitle.Rows.Count; j++)
                    {
                        string a = dtTitle.Rows[j]["ColumnName"].ToString();
                        string b = dtQuestions.Columns[j].ToString();
                        string Notes = "";
                        if (a==b)
                        {                           
                            // Line breaks become <br /> first; the date and lab exam branches
                            // below replace this text when they apply.
                            Notes = replace(dtQuestions.Rows[0][dtQuestions.Columns[j]].ToString());

                            // Columns whose names contain ID, TotalBill or Charges are left off
                            // the printout, so VisitID, for example, never shows.
                            if (!a.Contains("ID") && !a.Contains("TotalBill") && !a.Contains("Charges"))
                            {
                                // Date-like columns are formatted from the raw cell value, which
                                // replaces the text set above.
                                if (a.Contains("Date")|| a=="FollowUp")
                                {
                                    Notes = string.Format("{0:yyyy-MM-dd}", dtQuestions.Rows[0][dtQuestions.Columns[j]]);
                                }
                                if (a.Contains("LabExam"))
                                {
                                    Notes = LabExams(Notes);
                                }
                                // An empty value prints as a dash so the row still shows. This
                                // also catches a lab exam list with no valid IDs, for which
                                // LabExams returns an empty string.
                                if (Notes == "")
                                {
                                    Notes = "-";
                                }
                                DataRow dr = dtNews.NewRow();
                                // The label is the column name spaced at capitals, so FollowUp
                                // becomes Follow Up.
                                dr["ColumnName"] = AddSpace(dtTitle.Rows[j]["ColumnName"].ToString());

                                dr["ColumnData"] = Notes;

                                dtNews.Rows.Add(dr);
                                dtNews.AcceptChanges();
                            }
                        }
                    }
                    OddColumn.DataSource = dtNews;
                    OddColumn.DataBind();
                }
            }
        }
    }

    /// <summary>
    /// Turns a comma-separated list of lab exam IDs into names, one lookup per ID, with each name
    /// preceded by &lt;br /&gt;. Pieces that are not whole numbers are skipped. An empty input, or
    /// a list with no valid IDs, returns an empty string. For "2,x,5" the result is &lt;br /&gt;
    /// plus the name of exam 2, then &lt;br /&gt; plus the name of exam 5.
    /// </summary>
    public string LabExams(string LabExam)
    {
        string LabExamName="";
        long labExamID;
        if (LabExam!="")
        {
            if (LabExam.Contains(','))
            {
                string[] words = LabExam.Split(',');
                foreach (string word in words)
                {
                    if (long.TryParse(word, out labExamID))
                    {
                        LabExamName =LabExamName + "<br />" + util.SelectString("Select LabExamName from dbo.tbl_LabExamMaster where LabExamID=" + labExamID);
                    }
                }
            }
            else
            {
                if (long.TryParse(LabExam, out labExamID))
                {
                    LabExamName = LabExamName + "<br />" + util.SelectString("Select LabExamName from dbo.tbl_LabExamMaster where LabExamID=" + labExamID);
                }
            }
        }
       
        return LabExamName;
    }

    /// <summary>
    /// An empty override turns off the ASP.NET check that a control being rendered sits inside a
    /// runat=server form; that check otherwise throws when a control is rendered on its own.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }

    void ExportGridToPDF()
    {

        try
        {
            Response.ContentType = "application/pdf";
            Response.AddHeader("content-disposition", "attachment;filename=" + DateTime.Now + ".pdf");
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            StringWriter sw = new StringWriter();
            HtmlTextWriter hw = new HtmlTextWriter(sw);
            StringReader sr = new StringReader(sw.ToString());
            Document pdfDoc = new Document(PageSize.A4, 10f, 10f, 2f, 2f);
            HTMLWorker htmlparser = new HTMLWorker(pdfDoc);
            PdfWriter.GetInstance(pdfDoc, Response.OutputStream);
            pdfDoc.Open();
            htmlparser.Parse(sr);
            pdfDoc.Close();
            Response.Write(pdfDoc);
            Response.End();
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Swaps each \n for &lt;br /&gt; so multi-line text keeps its breaks in HTML. A \r before the
    /// \n is left in place.
    /// </summary>
    public string replace(string str)
    {
        if (str.Contains("\n"))
        {
            str = str.Replace("\n", "<br />");
        }
        return str;
    }
    /// <summary>
    /// Inserts a space before every uppercase letter except the first character. VisitDate becomes
    /// Visit Date, and a run of capitals such as MSVC becomes M S V C. An empty string returns
    /// empty.
    /// </summary>
    public string AddSpace(string fullUri)
    {
        string str = "";
        char[] charArray = fullUri.ToCharArray();
        for (int i = 0; i < fullUri.Length; i++)
        {
            if (Char.IsUpper(charArray[i]) && i != 0)
                str += @" ";
            str += charArray[i].ToString();
        }
        return str;
    }

    private void CreatePDF()
    {
        string outputPdfPath = string.Empty;
        DateTime currentTime = DateTime.Now;
        outputPdfPath = string.Format("{0}.pdf", currentTime.ToString("yyyyMMdd") + "_" + currentTime.ToString("HHmmss"));
        string outputFilename = Server.MapPath("~\\PDFs\\") + outputPdfPath;

        using (FileStream fs = new FileStream(outputFilename, FileMode.Create))
        {

            BaseFont bf = BaseFont.CreateFont(BaseFont.TIMES_ROMAN, BaseFont.CP1252, false);
            Font NormalFont = new Font(bf, 12, Font.NORMAL);
            StringWriter sw = new StringWriter();
            HtmlTextWriter hw = new HtmlTextWriter(sw);
            StringReader sr = new StringReader(sw.ToString());
            Document pdfDoc = new Document(PageSize.A4, 10f, 10f, 100f, 20f);
            HTMLWorker htmlparser = new HTMLWorker(pdfDoc);
            try
            {
                PdfWriter writer = PdfWriter.GetInstance(pdfDoc, fs);

                writer.PageEvent = new ITextEvents();
                pdfDoc.Open();

                htmlparser.Parse(sr);

                pdfDoc.Close();
                Response.Redirect(("pdfs\\" + outputPdfPath));
            }
            catch (Exception)
            {
            }

        }
    }
}
