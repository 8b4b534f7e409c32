/*
 * Builds the same per-visit name/value data as the printable page, but returns it as a PDF
 * download made with iTextSharp. Page_Load repeats the query-string, role and assigned-doctor
 * checks and collects the visit's answer columns into dtNews. It then passes the view row, the
 * answers and dtNews to CreatePDF. DownloadPDF replaces the page output with the PDF bytes and
 * ends the response. Dates and lab exams are not reformatted here, and empty values are not
 * replaced with a dash.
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
    public partial class PrintNew : System.Web.UI.Page
{
    UtilFunction.UtilFunctions util = new UtilFunction.UtilFunctions();
    ITextEvents itEVens = new ITextEvents();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (HttpContext.Current.Session["UserName"] != null && HttpContext.Current.Request.QueryString["VisitID"] != null)
            {
                if (Session["RoleName"].ToString() == "Doctor")
                {
                    string VisitID = Request.QueryString["VisitID"].ToString();
                    long visitNumber;
                    // A non-numeric ID ends the load; otherwise only the parsed number is placed
                    // in the query text.
                    if (!long.TryParse(VisitID, out visitNumber))
                    {
                        return;
                    }
                    VisitID = visitNumber.ToString();
                    DataTable PatientData = util.Select("Select * from VW_VisitPatientDetails where VisitID=" + VisitID);
                    // The comma-separated DoctorID list must contain the session UserID as a whole
                    // item; otherwise no PDF is sent.
                    if (PatientData.Rows.Count == 0 || !PatientData.Rows[0]["DoctorID"].ToString().Split(',').Contains(Session["UserID"].ToString()))
                    {
                        return;
                    }

                    string Tablename = PatientData.Rows[0]["TableName"].ToString();
                    DataTable dtQuestions = util.Select("Select *,CONVERT(char(10), VisitDate, 126) as VisitDate,CONVERT(char(10), FollowUp, 126) as FollowUp " +
                        " from " + Tablename + " where VisitID=" + VisitID);

                    DataTable dtClone = new DataTable();
                    dtClone.Columns.Add("ColumnName");
                    dtClone.Columns.Add("ColumnData");
                    string ColumnsSelected = @"select c.name as ColumnName,'' as ColumnData from sys.columns c INNER JOIN sys.types t ON t.user_type_id = c.user_type_id WHERE	[object_id] = object_id('" + Tablename + "')";
                    DataTable dtTitle = util.Select(ColumnsSelected);
                    DataTable dtNews = new DataTable();
                    dtNews.Columns.Add("ColumnName");
                    dtNews.Columns.Add("ColumnData");
                    // Catalog names and result columns are paired by index. A row is kept only
                    // when the two names agree and the name contains none of ID, TotalBill or
                    // Charges.
                    for (int j = 0; j < dtTitle.Rows.Count; j++)
                    {
                        string a = dtTitle.Rows[j]["ColumnName"].ToString();
                        string b = dtQuestions.Columns[j].ToString();
                        if (a == b)
                        {
                            if (!a.Contains("ID") && !a.Contains("TotalBill") && !a.Contains("Charges"))
                            {
                                DataRow dr = dtNews.NewRow();
                                dr["ColumnName"] = AddSpace(dtTitle.Rows[j]["ColumnName"].ToString());

                                dr["ColumnData"] = replace(dtQuestions.Rows[0][dtQuestions.Columns[j]].ToString());

                                dtNews.Rows.Add(dr);
                                dtNews.AcceptChanges();
                            }
                        }
                    }
                    // The argument order maps the view row to DoctorData, the answer row to
                    // PatientData and the filtered rows to MainData.
                    DownloadPDF(CreatePDF(PatientData, dtQuestions, dtNews));
                }
            }
        }
    }

    protected void DownloadPDF(MemoryStream PDFData)
    {
        // Clearing first discards any markup and headers already buffered, so the response holds
        // only PDF bytes.
        Response.Clear();
        Response.ClearContent();
        Response.ClearHeaders();
        Response.ContentType = "application/pdf";
        Response.Charset = string.Empty;
        Response.Cache.SetCacheability(HttpCacheability.NoCache);
        // GetBuffer can be longer than the data written, so the byte count is capped at Length.
        Response.OutputStream.Write(PDFData.GetBuffer(), 0, (int)PDFData.Length);
        Response.OutputStream.Flush();
        Response.OutputStream.Close();
        // Ending here stops the page from rendering its own markup after the PDF.
        Response.End();
    }

    /// <summary>
    /// Lays out the PDF in two blocks. The first is a one-column block holding the logo from
    /// ~/Images/vetlogo.png and one DocName cell per doctor row. The second is a three-column table
    /// with the name, a colon and the value for each MainData row.
    /// </summary>
    protected MemoryStream CreatePDF(DataTable DoctorData, DataTable PatientData, DataTable MainData)
    {
        Document document = new Document(PageSize.A4, 70, 70, 70, 70); // Document object
       
        MemoryStream PDF = new MemoryStream(); // convert the pdf file into a byte array
        iTextSharp.text.pdf.PdfWriter writter = iTextSharp.text.pdf.PdfWriter.GetInstance(document, PDF); // a pdfwriter -- something that writes the stream of bytes to our memory stream
        // create some fonts for text styling
        Font TitleFont = FontFactory.GetFont("Arial", 14, Font.BOLD);
        Font HeadingsFont = FontFactory.GetFont("Arial", 10, Font.BOLD);
        Font TableFont = FontFactory.GetFont("Arial", 10, Font.NORMAL);
        Rectangle pageSize = writter.PageSize;
        document.Open();  // open the document for writing

        PdfPTable table = new PdfPTable(3); // create a table
        table.HorizontalAlignment = 0;
        table.WidthPercentage = 100;
        // Relative widths of 4:2:4 give the name and value columns 40% each of the full width and
        // the colon column 20%.
        table.SetWidths(new float[3] { 4, 2, 4 });
        table.DefaultCell.Border = Rectangle.BOX;
        table.SpacingAfter = 30;
        PdfPTable SubInfo = new PdfPTable(1);
        SubInfo.DefaultCell.Border = Rectangle.BOX;
        iTextSharp.text.Image imgHeader = iTextSharp.text.Image.GetInstance(Server.MapPath("~/Images/vetlogo.png"));
        SubInfo.AddCell(imgHeader);
        foreach (DataRow item in DoctorData.Rows)
        {
            PdfPCell cell = new PdfPCell(new Phrase(item["DocName"].ToString(), TableFont));
            cell = new PdfPCell(new Phrase(item["DocName"].ToString(), TableFont));
            cell.Border = Rectangle.LEFT_BORDER | Rectangle.RIGHT_BORDER;
            SubInfo.AddCell(cell);
        }
        foreach (DataRow item in MainData.Rows)
        {
            table.AddCell(new Phrase(item["ColumnName"].ToString(), HeadingsFont));
            table.AddCell(new Phrase(":", TableFont));
            table.AddCell(new Phrase(item["ColumnData"].ToString(), TableFont));
        }
        // Keeps the MemoryStream open after document.Close, so DownloadPDF can still read it.
        writter.CloseStream = false;
        document.Add(SubInfo);
        document.Add(table);
        document.Close();
        return PDF;
    }

    public string replace(string str)
    {
        if (str.Contains("\n"))
        {
            str = str.Replace("\n", "<br />");
        }
        return str;
    }

    public override void VerifyRenderingInServerForm(Control control)
    {
    }

    /// <summary>
    /// Puts a space before each capital after the first character, so VisitDate becomes Visit Date.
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
}
