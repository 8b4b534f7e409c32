/*
 * Looks up patients and shows one patient's profile, visits and invoices. The first GET loads the
 * breed, species and patient master tables into ViewState. Later lookups filter those cached
 * tables instead of querying again, so BindGrid must run before getData, the owner and
 * patient-name handlers or the species handler. A PatientID query value, a grid selection and a
 * patient-name match all end in getData, which fills the form from the cached row and loads the
 * visits, or firm entries when the type list says Firm. Invoice buttons in the visit list build a
 * PDF in memory and send it as a download.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using iTextSharp.text;
using iTextSharp.text.pdf;

public partial class PatientProfileView : System.Web.UI.Page
{
    UtilFunction.UtilFunctions util = new UtilFunction.UtilFunctions();
    EncryptionManager.SvEncryptionManager evm = new EncryptionManager.SvEncryptionManager();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {

                // A session with one key or fewer, or without UserName, counts as not signed in
                // and is sent to the login page.
                if (Session.Keys.Count <= 1 || HttpContext.Current.Session["UserName"] == null)
                    Response.Redirect("LoginPage.aspx");
                if (HttpContext.Current.Session["UserName"] != null)
                {
                    lblUserID.Text = Session["UserID"].ToString();
                    // The image table and the master tables must be in ViewState before getData
                    // below reads dtPatientMaster.
                    BindDataTable();
                    BindGrid();
                }
                // A PatientID in the query string opens that patient directly; sender and e are
                // passed on because getData may call the species handler.
                if (HttpContext.Current.Request.QueryString["PatientID"] != null)
                {
                    string PatientID = Request.QueryString["PatientID"].ToString();
                    getData(PatientID, sender, e);
                }

            }
            catch (Exception ex)
            {
                ClearLabel(lblMsg, lblError, ex.Message);
            }
        }
    }
    protected void txtOwnerName_TextChanged(object sender, EventArgs e)
    {
        // The text is expected as ID#Name; without a '#' nothing happens, so plain typing changes
        // no state.
        if (txtOwnerName.Text.Contains('#'))
        {
            // Example: "12#Name" leaves lblOwnerID at 12 and the box at Name, and that ID is also
            // kept in the session.
            splitString(txtOwnerName.Text, txtOwnerName, lblOwnerID);
            Session["OwnerID"] = lblOwnerID.Text;
            DataTable dt = (DataTable)ViewState["dtPatientMaster"];
            // Clone copies only the columns, so dtNew starts empty and ends up holding just this
            // owner's patients.
            DataTable dtNew = dt.Clone();
            // Each matching row overwrites the contact boxes, so when an owner has several
            // patients the last row's values stay on screen. If the owner has none, the boxes keep
            // the split name and the list binds empty.
            foreach (DataRow row in dt.Select("OwnerID=" + lblOwnerID.Text))
            {
                txtOwnerName.Text = row["OwnerName"].ToString();
                txtWaNo.Text = row["WANo"].ToString();
                txtAltNo.Text = row["AlternateNo"].ToString();
                txtEmailID.Text = row["EmailID"].ToString();
                txtAddress.Text = row["Address"].ToString();
                dtNew.ImportRow(row);
                dtNew.AcceptChanges();
            }
            // Kept for txtPatientName_TextChanged, which searches only this owner's patients.
            ViewState["dtPatientNew"] = dtNew;
            repeatList.DataSource = dtNew;
            repeatList.DataBind();
        }
    }
    protected void txtPatientName_TextChanged(object sender, EventArgs e)
    {
        // Null until an owner has been chosen on this page, so a patient name typed first is
        // ignored.
        DataTable dt = (DataTable)ViewState["dtPatientNew"];
        if (dt == null)
        {
            return;
        }
        // Doubling quotes keeps the name inside the filter's string literal: Rex's becomes
        // 'Rex''s'. If two patients share the name, getData runs for each and the last one stays
        // on the form.
        foreach (DataRow row in dt.Select("PatientName='" + txtPatientName.Text.Replace("'", "''") + "'"))
        {
            string PatientID = row["PatientID"].ToString();
            getData(PatientID, sender, e);
        }
    }
    /// <summary>
    /// Fills the whole form from the cached patient master row with this ID and reloads the visit
    /// list; an ID with no row leaves the form unchanged. PatientID goes straight into the filter
    /// expression, so text that is not a number ends in the catch, which shows the message through
    /// ClearLabel instead of throwing.
    /// </summary>
    public void getData(string PatientID, object sender, EventArgs e)
    {
        try
        {
            DataTable dt = (DataTable)ViewState["dtPatientMaster"];
            foreach (DataRow row in dt.Select("PatientID=" + PatientID))
            {
                lblID.Text = row["PatientID"].ToString();
                lblOwnerID.Text = row["OwnerID"].ToString();
                txtPatientName.Text = row["PatientName"].ToString();
                txtOwnerName.Text = row["OwnerName"].ToString();
                txtWaNo.Text = row["WANo"].ToString();
                txtAltNo.Text = row["AlternateNo"].ToString();
                txtEmailID.Text = row["EmailID"].ToString();
                txtAddress.Text = row["Address"].ToString();
                txtDOB.Text = util.getDateYYMMDD(row["DOB"].ToString());
                // An empty Sex keeps the current selection. A value that matches no item text
                // makes FindByText return null, and the error ends in the catch below, leaving the
                // later fields unfilled.
                if (row["Sex"].ToString() != "")
                {
                    ddlGender.ClearSelection();
                    ddlGender.Items.FindByText(row["Sex"].ToString()).Selected = true;
                }
                txtAge.Text = row["Age"].ToString();
                txtWeight.Text = row["Weight"].ToString();
                txtAllergies.Text = row["Allergies"].ToString();
                txtHistory.Text = row["PrevHistory"].ToString();
                txtPrevTreat.Text = row["PrevTreat"].ToString();
                txtRemark.Text = row["Remark"].ToString();
                txtNos.Text = row["nos"].ToString();
                txtUserName.Text = row["UserName"].ToString();
                txtPassword.Text = row["UserPassword"].ToString();
                // The branch follows the type list's current selection, not a value from the row.
                if (ddlPatientType.SelectedItem.Text == "Firm")
                {
                    int firmPatientNo, firmOwnerNo;
                    // Both IDs are parsed as integers before they go into the query text; if
                    // either parse fails, no firm entries are loaded.
                    if (int.TryParse(lblID.Text, out firmPatientNo) && int.TryParse(lblOwnerID.Text, out firmOwnerNo))
                    {
                        // Each row gets a constant SrNo of 0 and Stat of 'Old' beside the view's
                        // own columns.
                        DataTable dtFirmEntry = util.Select("Select  0 AS SrNo,*,'Old' as Stat from VW_FirmPatient where PatientID=" + firmPatientNo + " and OwnerID=" + firmOwnerNo + "");
                        dtFirmEntry = util.afterDelete(dtFirmEntry);
                        ViewState["dtFirmEntry"] = dtFirmEntry;
                        RepeaterPatientVisit.DataSource = dtFirmEntry;
                        RepeaterPatientVisit.DataBind();
                    }
                }

                else
                {
                    // Empty and 0 both mean no species. Selecting the species and calling its
                    // handler rebuilds the breed list first, which the breed lookup below needs. A
                    // species ID absent from the list makes FindByValue return null and ends in
                    // the catch.
                    if (row["SpeciesID"].ToString() != "" && row["SpeciesID"].ToString() != "0")
                    {
                        ddlSpeciesType.ClearSelection();
                        ddlSpeciesType.Items.FindByValue(row["SpeciesID"].ToString()).Selected = true;
                        ddlSpeciesType_SelectedIndexChanged(sender, e);
                    }
                    if (row["BreedID"].ToString() != "" && row["BreedID"].ToString() != "0")
                    {
                        ddlBreed.ClearSelection();
                        ddlBreed.Items.FindByValue(row["BreedID"].ToString()).Selected = true;
                    }
                }
                int visitPatientNo;
                // Visits load for every patient type, as long as lblID holds a numeric ID.
                if (int.TryParse(lblID.Text, out visitPatientNo))
                {
                    DataTable dtVisit = util.Select("Select * from VW_PatientVisit where PatientID=" + visitPatientNo);
                    ViewState["dtVisit"] = dtVisit;
                    PatientAppointment.DataSource = dtVisit;
                    PatientAppointment.DataBind();
                }
            }

        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }
    /// <summary>
    /// Blanks the first label and shows the text in the second; the callers here pass lblMsg then
    /// lblError, so an error clears any earlier message.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }
    protected void GridPatientMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The ID is read from the second cell of the selected row, so the grid's column order must
        // keep PatientID there.
        int index = GridPatientMaster.SelectedRow.RowIndex;
        string PatientID = GridPatientMaster.Rows[index].Cells[1].Text;
        getData(PatientID, sender, e);
    }
    protected void View_Click(object sender, EventArgs e)
    {
        // Doctors go to the speciality page of the visit's department and admins to the general
        // visit page; any other role stays on this page.
        if (Session["RoleName"].ToString() == "Doctor")
        {
            Button button = sender as Button;
            RepeaterItem item = (sender as Button).NamingContainer as RepeaterItem;
            string VisitID = button.CommandArgument;
            string Department = (item.FindControl("lblDepartment") as Label).Text;
            int departmentNo;
            // A department label that is not a number gives no redirect. A PageURL of P with visit
            // 45 gives P.aspx?VisitID=45.
            if (int.TryParse(Department, out departmentNo))
            {
                string Page = util.SelectString("Select PageURL from tbl_SpecialityMaster where SpecialityID=" + departmentNo + "");
                Page = Page + ".aspx?VisitID=" + VisitID;
                Response.Redirect(Page);
            }
        }
        else if (Session["RoleName"].ToString() == "Admin")
        {
            Button button = sender as Button;
            string VisitID = button.CommandArgument;
            Response.Redirect("PatientVIsit.aspx?VisitID=" + VisitID + "");
        }
    }
    protected void ddlSpeciesType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Rebuilds the breed list from the cached breed table, so only breeds of the chosen
        // species can be picked.
        ddlBreed.Items.Clear();
        DataTable dt = (DataTable)ViewState["dtBreedMaster"];
        DataRow[] rows = dt.Select("SpeciesID=" + ddlSpeciesType.SelectedValue);
        // CopyToDataTable throws on an empty row set, so a species with no breeds binds an empty
        // clone and the list stays empty.
        DataTable filtered = rows.Length > 0 ? rows.CopyToDataTable() : dt.Clone();
        ddlBreed.DataSource = filtered;
        ddlBreed.DataTextField = "Breed";
        ddlBreed.DataValueField = "BreedID";
        ddlBreed.DataBind();
    }
    /// <summary>
    /// Builds a one-line invoice as an A4 PDF in memory. It has a header with the logo and a
    /// bill-to block, a three-column charge table with a total row, and two fixed text lines placed
    /// by coordinates. Order serves as both the invoice number and the row number, and the returned
    /// stream is left open for the caller.
    /// </summary>
    protected MemoryStream CreatePDF(string OrderDate, string Order, decimal totalAmtStr, string Complaints)
    {
        // 70-point margins on all four sides.
        Document document = new iTextSharp.text.Document(PageSize.A4, 70, 70, 70, 70);
        MemoryStream memoryStream = new MemoryStream();
        PdfWriter writer = PdfWriter.GetInstance(document, memoryStream);
        iTextSharp.text.Font fontHeader = FontFactory.GetFont("Arial", 14, iTextSharp.text.Font.BOLD);
        iTextSharp.text.Font fontSubHeader = FontFactory.GetFont("Arial", 10, iTextSharp.text.Font.BOLD);
        iTextSharp.text.Font fontNormal = FontFactory.GetFont("Arial", 10, iTextSharp.text.Font.NORMAL);

        Rectangle rect = writer.PageSize;

        document.Open();


        PdfPTable tableHeader = new PdfPTable(3);
        tableHeader.HorizontalAlignment = Element.ALIGN_LEFT;
        tableHeader.WidthPercentage = 100;
        // Relative widths of 4:2:4 give the columns 40%, 20% and 40% of the table width.
        tableHeader.SetWidths(new float[] { 4f, 2f, 4f });
        tableHeader.DefaultCell.Border = Rectangle.NO_BORDER;
        tableHeader.SpacingAfter = 30;

        PdfPTable tableAddress = new PdfPTable(1);
        tableAddress.DefaultCell.Border = 15;


        iTextSharp.text.Image imageLogo = iTextSharp.text.Image.GetInstance(Server.MapPath("~/Images/VetLogoWithName.png"));
        tableAddress.AddCell(imageLogo);
        PdfPCell cEmpty = new PdfPCell(tableAddress);
        // The logo cell spans four rows in the first column. The cells added after it fill columns
        // two and three row by row: blank and INVOICE, No and the order, Date and the date, then
        // Bill To and the owner with the address.
        cEmpty.Rowspan = 4;
        cEmpty.Padding = 0;
        tableHeader.AddCell(cEmpty);
        tableHeader.AddCell("");

        PdfPCell cellHeader = new PdfPCell(new Phrase("INVOICE", fontHeader));
        cellHeader.HorizontalAlignment = Element.ALIGN_RIGHT;
        cellHeader.Border = Rectangle.NO_BORDER;

        tableHeader.AddCell(cellHeader);
        PdfPCell cellOr = new PdfPCell(new Phrase("No :", fontNormal));
        cellOr.HorizontalAlignment = Element.ALIGN_RIGHT;
        cellOr.Border = Rectangle.NO_BORDER;
        tableHeader.AddCell(cellOr);
        tableHeader.AddCell(new Phrase(Order, fontNormal));

        PdfPCell cellOd = new PdfPCell(new Phrase("Date :", fontNormal));
        cellOd.HorizontalAlignment = Element.ALIGN_RIGHT;
        cellOd.Border = Rectangle.NO_BORDER;
        tableHeader.AddCell(cellOd);

        tableHeader.AddCell(new Phrase(OrderDate, fontNormal));

        
        PdfPCell cellTo = new PdfPCell(new Phrase("Bill To :", fontNormal));
        cellTo.HorizontalAlignment = Element.ALIGN_RIGHT;
        cellTo.Border = Rectangle.NO_BORDER;
        tableHeader.AddCell(cellTo);
        // Name and address come from the form boxes, so the invoice shows whichever patient is
        // loaded when the button is clicked.
        tableHeader.AddCell(new Phrase(txtOwnerName.Text + "\n" + txtAddress.Text, fontNormal));
        

        document.Add(tableHeader);

        PdfPTable tableMain = new PdfPTable(3);
        tableMain.HorizontalAlignment = Element.ALIGN_LEFT;
        tableMain.WidthPercentage = 100;
        // A 10:60:30 split for the number, department and charges columns.
        tableMain.SetWidths(new float[] { 10f, 60f, 30f });
        tableMain.SpacingAfter = 40;
        tableMain.DefaultCell.Border = Rectangle.BOX;
        PdfPCell cellNo = new PdfPCell(new Phrase("NO", fontSubHeader));
        cellNo.HorizontalAlignment = Element.ALIGN_CENTER;
        tableMain.AddCell(cellNo);

        PdfPCell cellPN = new PdfPCell(new Phrase("DepartmentName", fontSubHeader));
        cellPN.HorizontalAlignment = Element.ALIGN_CENTER;
        tableMain.AddCell(cellPN);

        PdfPCell cellSP = new PdfPCell(new Phrase("Charges", fontSubHeader));
        cellSP.HorizontalAlignment = Element.ALIGN_CENTER;
        tableMain.AddCell(cellSP);
        PdfPCell cellPrice = new PdfPCell(new Phrase(Order, fontNormal));
        cellPrice.HorizontalAlignment = Element.ALIGN_LEFT;
        cellPrice.PaddingLeft = 10;
        cellPrice.Border = Rectangle.LEFT_BORDER | Rectangle.RIGHT_BORDER;
        // First data row: Order in the NO column, the complaints under DepartmentName and the
        // amount under Charges. The cells have side borders only.
        tableMain.AddCell(cellPrice);

        PdfPCell cellAmount = new PdfPCell(new Phrase(Complaints, fontNormal));
        cellAmount.HorizontalAlignment = Element.ALIGN_LEFT;
        cellAmount.PaddingLeft = 10;
        cellAmount.Border = Rectangle.LEFT_BORDER | Rectangle.RIGHT_BORDER;
        tableMain.AddCell(cellAmount);
        PdfPCell c1 = new PdfPCell(new Phrase(totalAmtStr.ToString(), fontNormal));
        c1.HorizontalAlignment = Element.ALIGN_LEFT;
        c1.PaddingLeft = 10;
        c1.Border = Rectangle.LEFT_BORDER | Rectangle.RIGHT_BORDER;
        tableMain.AddCell(c1);
        // Two blank cells with only a top border close the table before the Total Amount label and
        // figure.
        PdfPCell c2 = new PdfPCell(new Phrase(""));
        c2.Border = Rectangle.TOP_BORDER | Rectangle.LEFT_BORDER;
        tableMain.AddCell(c2);
        PdfPCell c3 = new PdfPCell(new Phrase(""));
        c3.Border = Rectangle.TOP_BORDER;
        tableMain.AddCell(c3);

        PdfPCell c4 = new PdfPCell(new Phrase("Total Amount", fontSubHeader));
        c4.Border = Rectangle.TOP_BORDER;
        c4.HorizontalAlignment = Element.ALIGN_CENTER;
        tableMain.AddCell(c4);
        PdfPCell c5 = new PdfPCell(new Phrase(totalAmtStr.ToString(), fontSubHeader));
        c5.HorizontalAlignment = Element.ALIGN_CENTER;
        tableMain.AddCell(c5);

        document.Add(tableMain);

        PdfContentByte cb0 = new PdfContentByte(writer);
        BaseFont bf0 = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1250, BaseFont.EMBEDDED);
        // Direct content draws on the current page, the last one written, at absolute coordinates
        // measured from the bottom-left corner.
        cb0 = writer.DirectContent;

        cb0.BeginText();
        cb0.SetFontAndSize(bf0, 10);
        // GetLeft(300) is 300 points right of the page's left edge; the line sits 200 points above
        // the bottom.
        cb0.SetTextMatrix(rect.GetLeft(300), 200);

        cb0.ShowText("Approved by,");
        cb0.EndText();

        PdfContentByte cb = new PdfContentByte(writer);
        BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1250, BaseFont.EMBEDDED);
        cb = writer.DirectContent;

        cb.BeginText();
        cb.SetFontAndSize(bf, 10);
        // The closing note starts 70 points from the left edge and 100 points above the bottom.
        cb.SetTextMatrix(rect.GetLeft(70), 100);
        cb.ShowText("Thank you for your business! If you have any questions about your order, please contact us at +91 90000 00000.");
        cb.EndText();

        // Without this, closing the document would also close memoryStream, and the caller could
        // no longer read it.
        writer.CloseStream = false;
        document.Close();
        return memoryStream;
    }
    public void BindDataTable()
    {
        // Creates the empty image table with its column names and keeps it in ViewState as
        // dtPatientImages.
        DataTable dt = new DataTable();
        dt.Columns.Add("SrNo");
        dt.Columns.Add("ImageID");
        dt.Columns.Add("PatientID");
        dt.Columns.Add("ImageName");
        dt.Columns.Add("ImgPath");
        dt.Columns.Add("Stat");
        ViewState["dtPatientImages"] = dt;
    }
    /// <summary>
    /// Loads the breed, species and patient masters through stored procedures, caches each in
    /// ViewState for the handlers' filters, and binds the species list and the patient grid.
    /// </summary>
    public void BindGrid()
    {
        DataTable dtBreed = util.ForStoredProcedure("ProcGetBreedMaster");
        ViewState["dtBreedMaster"] = dtBreed;
        DataTable dtSpec = util.ForStoredProcedure("ProcGetSpeciesMaster");
        ViewState["dtSpeciesMaster"] = dtSpec;
        ddlSpeciesType.DataSource = dtSpec;
        ddlSpeciesType.DataTextField = "Species";
        ddlSpeciesType.DataValueField = "SpeciesID";
        ddlSpeciesType.DataBind();

        DataTable dt = util.ForStoredProcedure("ProcGetPatientMaster");
        ViewState["dtPatientMaster"] = dt;
        GridPatientMaster.DataSource = dt;
        GridPatientMaster.DataBind();
    }
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";
    }
    /// <summary>
    /// Splits the box's current text at '#': the first part goes to the label, the second back into
    /// the box, and any further parts are dropped. "12#Name#X" gives 12 and Name. Text without '#'
    /// puts the whole text into the label and leaves the box as it was.
    /// </summary>
    public void splitString(string str, TextBox txt, Label id)
    {
        id.Text = "";
        string[] aStr;
        string str1 = txt.Text;
        aStr = (str1.Split(new char[] { '#' }));
        if (aStr.Length > 0)
        {
            int i = 0;
            foreach (string s in aStr)
            {
                if (i == 0)
                {
                    id.Text = s.ToString();
                }
                else if (i == 1)
                {
                    txt.Text = s.ToString();
                }
                i++;
            }
        }
    }
    protected void btnInvoice_Click(object sender, EventArgs e)
    {
        Button button = sender as Button;
        RepeaterItem item = (sender as Button).NamingContainer as RepeaterItem;
        string VisitID = button.CommandArgument;
        // The charges, date and complaints come from labels in the repeater row whose button was
        // clicked. Its CommandArgument is the visit ID, used as both invoice number and file name.
        string Charges = (item.FindControl("lblCharges") as Label).Text;
        string VisitDate = (item.FindControl("lblVisitDate") as Label).Text;
        string Complaints = (item.FindControl("lblComplaints") as Label).Text;

        DownloadPDF(CreatePDF(VisitDate, VisitID, util.convertToDecimal(Charges), Complaints), VisitID);
    }
    protected void DownloadPDF(MemoryStream PDFData, string orderNo)
    {
        // Clearing the output and headers first keeps page HTML out of the file.
        Response.Clear();
        Response.ClearContent();
        Response.ClearHeaders();
        Response.ContentType = "application/pdf";
        Response.Charset = "";
        Response.Cache.SetCacheability(HttpCacheability.NoCache);
        Response.AddHeader("Content-Disposition", string.Format("attachment;filename=Receipt-{0}.pdf", orderNo));
        // GetBuffer returns the whole internal array, which can be longer than the data, so the
        // write is bounded by Length; the stream's position does not matter here.
        Response.OutputStream.Write(PDFData.GetBuffer(), 0, (int)PDFData.Length);
        Response.OutputStream.Flush();
        Response.OutputStream.Close();
        // Ends the request so nothing else is rendered after the PDF bytes.
        Response.End();
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {

    }
    protected void btnReset_Click(object sender, EventArgs e)
    {

    }
}
