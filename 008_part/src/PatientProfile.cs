/*
 * Runs a patient profile page that loads patients, species and breeds into ViewState once per
 * visit and then fills the form from those tables as the user picks an owner, a patient or a grid
 * row. getData is the shared loader: it fills the owner and patient fields, picks species and
 * breed or loads firm entries, and binds the visit list. A visit row can open a role-dependent
 * visit page or stream a PDF invoice built by CreatePDF and sent by DownloadPDF. The owner box
 * expects an "id#name" entry, which splitString breaks apart.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.SqlClient;
using iTextSharp.text;
using iTextSharp.text.pdf;
using UtilFunction;
using EncryptionManager;
using System.Linq;

public partial class PatientProfile : System.Web.UI.Page
{
    UtilFunctions util = new UtilFunctions();
    EncryptionManager.SvEncryptionManager evm = new EncryptionManager.SvEncryptionManager();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            // On every postback the box's current text is copied into an attribute named "Pass".
            txtPassword.Attributes["Pass"] = txtPassword.Text;
        }
        if (!IsPostBack)
        {
            try
            {
                if (Session.Keys.Count <= 1 || System.Web.HttpContext.Current.Session["UserName"] == null)
                {
                    Response.Redirect("LoginPage.aspx");
                }
                if (System.Web.HttpContext.Current.Session["UserName"] != null)
                {

                    lblUserID.Text = Session["UserID"].ToString();
                    // BindDataTable runs before BindGrid, and both run before the query-string
                    // lookup, because getData and the species handler read the ViewState tables
                    // that BindGrid stores.
                    BindDataTable();
                    BindGrid();

                }
                // A "PatientID" in the query string opens the page with that patient already
                // loaded.
                if (System.Web.HttpContext.Current.Request.QueryString["PatientID"] != null)
                {
                    string PatientEntryID = Request.QueryString["PatientID"].ToString();
                    getData(PatientEntryID, sender, e);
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

        // Only text containing '#' is treated as a chosen owner; other typing is ignored.
        if (txtOwnerName.Text.Contains('#'))
        {
            // For "12#Name", lblOwnerID becomes "12" and the box becomes "Name"; any parts after a
            // second '#' are dropped.
            splitString(txtOwnerName.Text, txtOwnerName, lblOwnerID);
            Session["OwnerID"] = lblOwnerID.Text;
            DataTable dt = (DataTable)ViewState["dtPatientMaster"];
            DataTable result = dt.Clone();
            foreach (DataRow ownerRow in (dt.Select("OwnerID=" + lblOwnerID.Text)))
            {
                // Every row for the owner writes the owner fields again, so the last matching
                // row's values remain.
                txtOwnerName.Text = ownerRow["OwnerName"].ToString();
                txtWaNo.Text = ownerRow["WANo"].ToString();
                txtAltNo.Text = ownerRow["AlternateNo"].ToString();
                txtEmailID.Text = ownerRow["EmailID"].ToString();
                txtAddress.Text = ownerRow["Address"].ToString();
                result.ImportRow(ownerRow);
                result.AcceptChanges();
            }
            // "dtPatientNew" limits txtPatientName_TextChanged to the chosen owner's patients.
            ViewState["dtPatientNew"] = result;
            repeatList.DataSource = result;
            repeatList.DataBind();
        }
    }
    protected void txtPatientName_TextChanged(object sender, EventArgs e)
    {

        DataTable dt = (DataTable)ViewState["dtPatientNew"];
        // With no owner chosen yet there is no table to search, so the name lookup does nothing.
        if (dt == null)
        {
            return;
        }
        // Single quotes are doubled so that a name containing an apostrophe still forms a valid
        // DataTable filter literal.
        foreach (DataRow patientrow in (dt.Select("PatientName='" + txtPatientName.Text.Replace("'", "''") + "'")))
        {
            string PatientID = patientrow["PatientID"].ToString();

            getData(PatientID, sender, e);
        }
    }
    /// <summary>
    /// Fills the whole form from the "dtPatientMaster" row with this PatientID. Any exception, such
    /// as a missing dropdown item or a non-numeric id, is shown in lblError.
    /// </summary>
    public void getData(string PatientID, object sender, EventArgs e)
    {
        try
        {
            DataTable dt = (DataTable)ViewState["dtPatientMaster"];
            foreach (DataRow dr in (dt.Select("PatientID=" + PatientID)))
            {
                lblID.Text = dr["PatientID"].ToString();
                lblOwnerID.Text = dr["OwnerID"].ToString();
                txtPatientName.Text = dr["PatientName"].ToString();
                txtOwnerName.Text = dr["OwnerName"].ToString();
                txtWaNo.Text = dr["WANo"].ToString();
                txtAltNo.Text = dr["AlternateNo"].ToString();
                txtEmailID.Text = dr["EmailID"].ToString();
                txtAddress.Text = dr["Address"].ToString();
                txtDOB.Text = util.getDateYYMMDD(dr["DOB"].ToString());
                if (dr["Sex"].ToString() != "")
                {
                    ddlGender.ClearSelection();
                    // FindByText returns null when no gender item has that text, and the resulting
                    // exception goes to the catch.
                    ddlGender.Items.FindByText(dr["Sex"].ToString()).Selected = true;
                }
                txtAge.Text = dr["Age"].ToString();
                txtWeight.Text = dr["Weight"].ToString();
                txtAllergies.Text = dr["Allergies"].ToString();
                txtHistory.Text = dr["PrevHistory"].ToString();
                txtPrevTreat.Text = dr["PrevTreat"].ToString();
                txtRemark.Text = dr["Remark"].ToString();
                txtNos.Text = dr["nos"].ToString();
                txtUserName.Text = dr["UserName"].ToString();
                txtPassword.Text = dr["UserPassword"].ToString();

                int patientID = int.Parse(lblID.Text);
                // The patient type currently chosen on the form, not the patient row, decides
                // between firm entries and species/breed.
                if (ddlPatientType.SelectedItem.Text == "Firm")
                {
                    int ownerID;
                    int.TryParse(lblOwnerID.Text, out ownerID);
                    // Each firm row gets SrNo 0 and Stat 'Old' from the query, and
                    // Util.afterDelete is then applied to the result.
                    DataTable firm = util.Select("Select  0 AS SrNo,*,'Old' as Stat from VW_FirmPatient where PatientID=" + patientID + " and OwnerID=" + ownerID);
                    firm = util.afterDelete(firm);
                    ViewState["dtFirmEntry"] = firm;
                    RepeaterPatientVisit.DataSource = firm;
                    RepeaterPatientVisit.DataBind();
                }
                else
                {
                    if (dr["SpeciesID"].ToString() != "" && dr["SpeciesID"].ToString() != "0")
                    {
                        ddlSpeciesType.ClearSelection();
                        // The species must be selected and its handler run before the breed is
                        // chosen, because ddlBreed only holds the breeds of the selected species.
                        ddlSpeciesType.Items.FindByValue(dr["SpeciesID"].ToString()).Selected = true;
                        ddlSpeciesType_SelectedIndexChanged(sender, e);
                    }
                    if (dr["BreedID"].ToString() != "" && dr["BreedID"].ToString() != "0")
                    {
                        ddlBreed.ClearSelection();
                        ddlBreed.Items.FindByValue(dr["BreedID"].ToString()).Selected = true;
                    }
                }
                // Visits are loaded in both branches and kept in "dtVisit".
                DataTable dV = util.Select("Select * from VW_PatientVisit where PatientID=" + patientID);
                ViewState["dtVisit"] = dV;
                PatientAppointment.DataSource = dV;
                PatientAppointment.DataBind();


            }
        }
        catch (Exception ex)
        {
            ClearLabel(lblMsg, lblError, ex.Message);
        }
    }
    /// <summary>
    /// Clears the first label and shows the message in the second, so the argument order decides
    /// whether text appears as a message or as an error.
    /// </summary>
    public void ClearLabel(Label clear, Label msg, string msgShow)
    {
        clear.Text = "";
        msg.Text = msgShow;
    }
    protected void GridPatientMaster_SelectedIndexChanged(object sender, EventArgs e)
    {

        int index = GridPatientMaster.SelectedRow.RowIndex;
        // Cell 1 of the selected patient row holds the PatientID.
        string PatientID = GridPatientMaster.Rows[index].Cells[1].Text;
        getData(PatientID, sender, e);
    }
    protected void View_Click(object sender, EventArgs e)
    {
        // Doctors go to the page stored for the visit's department, and admins go to the general
        // visit page; any other role stays on this page.
        if (Session["RoleName"].ToString() == "Doctor")
        {
            Button button = (sender as Button);
            RepeaterItem item = ((sender as Button).NamingContainer as RepeaterItem);
            string VisitID = button.CommandArgument;
            string DepartmentID = (item.FindControl("lblDepartment") as Label).Text;
            int departmentNo = int.Parse(DepartmentID);
            string PageUrl = util.SelectString("Select PageURL from tbl_SpecialityMaster where SpecialityID=" + departmentNo);
            // A stored PageURL of "Dept" and VisitID 15 give "Dept.aspx?VisitID=15".
            PageUrl = PageUrl + ".aspx?VisitID=" + VisitID;
            Response.Redirect(PageUrl);
        }
        if (Session["RoleName"].ToString() == "Admin")
        {
            Button button = (sender as Button);
            string VisitID = button.CommandArgument;
            Response.Redirect("PatientVIsit.aspx?VisitID=" + VisitID + "");
        }
    }
    protected void ddlSpeciesType_SelectedIndexChanged(object sender, EventArgs e)
    {
        ddlBreed.Items.Clear();
        DataTable dt = (DataTable)ViewState["dtBreedMaster"];

        DataRow[] rows = dt.Select("SpeciesID=" + ddlSpeciesType.SelectedValue);
        // CopyToDataTable throws on an empty row set, so a species with no breeds binds an empty
        // clone with the same columns instead.
        DataTable filteredDt = rows.Length > 0 ? rows.CopyToDataTable() : dt.Clone();
        ddlBreed.DataSource = filteredDt;
        ddlBreed.DataTextField = "Breed";
        ddlBreed.DataValueField = "BreedID";
        ddlBreed.DataBind();
    }
    /// <summary>
    /// Builds a one-page invoice in memory with the visit id as both the invoice number and the
    /// line's first cell, and the same amount as both the charge and the total.
    /// </summary>
    protected MemoryStream CreatePDF(String OrderDate, String Order, decimal totalAmtStr, String Complaints)
    {
        Document doc = new Document(PageSize.A4, 70f, 70f, 70f, 70f);

        MemoryStream mem = new MemoryStream();
        PdfWriter writer = PdfWriter.GetInstance(doc, mem);

        // In these FontFactory calls the last argument is the style: 1 is bold and 0 is normal.
        iTextSharp.text.Font boldFont = FontFactory.GetFont("Arial", 14, 1);
        iTextSharp.text.Font boldFontNormal = FontFactory.GetFont("Arial", 10, 1);
        iTextSharp.text.Font normalFont = FontFactory.GetFont("Arial", 10, 0);
        iTextSharp.text.Rectangle page = writer.PageSize;
        doc.Open();

        //Company logo Names

        PdfPTable table2 = new PdfPTable(3);
        table2.HorizontalAlignment = Element.ALIGN_LEFT;
        table2.WidthPercentage = 100;
        // The widths are relative, so 4, 2, 4 give the columns 40%, 20% and 40% of the page width.
        table2.SetWidths(new float[] { 4, 2, 4 });
        table2.DefaultCell.Border = PdfPCell.NO_BORDER;
        table2.SpacingAfter = 30f;

        PdfPTable nestedTable = new PdfPTable(1);
        iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(Server.MapPath("~/Images/VetLogoWithName.png"));
        nestedTable.DefaultCell.Border = Rectangle.BOX;
        nestedTable.AddCell(img);
        PdfPCell cell1 = new PdfPCell(nestedTable);
        // The logo spans four rows, matching the four rows of the other two columns: blank and
        // "INVOICE", number, date, and bill-to.
        cell1.Rowspan = 4;
        cell1.Padding = 0;
        table2.AddCell(cell1);
        table2.AddCell("");
        PdfPCell pdfCell = new PdfPCell(new Phrase("INVOICE", boldFont));
        pdfCell.HorizontalAlignment = Element.ALIGN_RIGHT;
        pdfCell.Border = 0;
        table2.AddCell(pdfCell);
        PdfPCell pdfCell1 = new PdfPCell(new Phrase("No :", normalFont));
        pdfCell1.HorizontalAlignment = Element.ALIGN_RIGHT;
        pdfCell1.Border = 0;
        table2.AddCell(pdfCell1);
        table2.AddCell(new Phrase(Order, normalFont));
        PdfPCell pdfCell2 = new PdfPCell(new Phrase("Date :", normalFont));
        pdfCell2.HorizontalAlignment = Element.ALIGN_RIGHT;
        pdfCell2.Border = 0;
        table2.AddCell(pdfCell2);
        table2.AddCell(new Phrase(OrderDate, normalFont));
        PdfPCell pdfCell3 = new PdfPCell(new Phrase("Bill To :", normalFont));
        pdfCell3.HorizontalAlignment = Element.ALIGN_RIGHT;
        pdfCell3.Border = 0;
        table2.AddCell(pdfCell3);
        table2.AddCell(new Phrase(txtOwnerName.Text + "\n" + txtAddress.Text, normalFont));
        doc.Add(table2);

        PdfPTable table = new PdfPTable(3);
        table.HorizontalAlignment = Element.ALIGN_LEFT;
        table.WidthPercentage = 100;
        // The item table is split 10%, 60% and 30% for number, complaints and charges.
        table.SetWidths(new float[] { 10, 60, 30 });
        table.SpacingAfter = 40f;
        table.DefaultCell.Border = Rectangle.BOX;
        PdfPCell cell10 = new PdfPCell(new Phrase("NO", boldFontNormal));
        cell10.HorizontalAlignment = Element.ALIGN_CENTER;
        table.AddCell(cell10);
        PdfPCell cell11 = new PdfPCell(new Phrase("DepartmentName", boldFontNormal));
        cell11.HorizontalAlignment = Element.ALIGN_CENTER;
        table.AddCell(cell11);
        PdfPCell cell12 = new PdfPCell(new Phrase("Charges", boldFontNormal));
        cell12.HorizontalAlignment = Element.ALIGN_CENTER;
        table.AddCell(cell12);

        PdfPCell cell13 = new PdfPCell(new Phrase(Order, normalFont));
        cell13.HorizontalAlignment = Element.ALIGN_LEFT;
        cell13.PaddingLeft = 10;
        // Border 12 is LEFT (4) plus RIGHT (8), so the item cells have side lines only.
        cell13.Border = 12;
        table.AddCell(cell13);
        PdfPCell cell14 = new PdfPCell(new Phrase(Complaints, normalFont));
        cell14.HorizontalAlignment = Element.ALIGN_LEFT;
        cell14.PaddingLeft = 10;
        cell14.Border = 12;
        table.AddCell(cell14);
        PdfPCell cell15 = new PdfPCell(new Phrase(totalAmtStr.ToString(), normalFont));
        cell15.HorizontalAlignment = Element.ALIGN_LEFT;
        cell15.PaddingLeft = 10;
        cell15.Border = 12;
        table.AddCell(cell15);

        PdfPCell cell16 = new PdfPCell(new Phrase(""));
        // Border 5 is TOP (1) plus LEFT (4), and border 1 is TOP alone; the total amount cell
        // keeps the default box border.
        cell16.Border = 5;
        table.AddCell(cell16);
        PdfPCell cell17 = new PdfPCell(new Phrase(""));
        cell17.Border = 1;
        table.AddCell(cell17);
        PdfPCell cell18 = new PdfPCell(new Phrase("Total Amount", boldFontNormal));
        cell18.Border = 1;

        cell18.HorizontalAlignment = Element.ALIGN_CENTER;
        table.AddCell(cell18);
        PdfPCell cell19 = new PdfPCell(new Phrase(totalAmtStr.ToString(), boldFontNormal));
        cell19.HorizontalAlignment = Element.ALIGN_CENTER;
        table.AddCell(cell19);
        doc.Add(table);

        PdfContentByte cb = new PdfContentByte(writer);
        BaseFont helvetica = BaseFont.CreateFont("Helvetica", "Cp1250", true);

        // Direct content draws at absolute page positions, independent of where the tables ended.
        cb = writer.DirectContent;
        cb.BeginText();
        cb.SetFontAndSize(helvetica, 10);

        // Positions are in points from the page's left edge and from the bottom, so "Approved by,"
        // sits 300 points in and 200 up.
        cb.SetTextMatrix(page.GetLeft(300), 200);
        cb.ShowText("Approved by,");
        cb.EndText();

        cb = new PdfContentByte(writer);
        helvetica = BaseFont.CreateFont("Helvetica", "Cp1250", true);

        cb = writer.DirectContent;
        cb.BeginText();
        cb.SetFontAndSize(helvetica, 10);

        cb.SetTextMatrix(page.GetLeft(70), 100);
        cb.ShowText("Thank you for your business! If you have any questions about your order, please contact us at +91 90000 00000.");
        cb.EndText();

        // Keeping the stream open lets the caller read the finished PDF after Close writes it.
        writer.CloseStream = false;
        doc.Close();
        return mem;
    }

    /// <summary>
    /// Creates the empty "dtPatientImages" table with its columns in ViewState.
    /// </summary>
    public void BindDataTable()
    {
        DataTable dtSideEffect = new DataTable();
        dtSideEffect.Columns.Add("SrNo");
        dtSideEffect.Columns.Add("ImageID");
        dtSideEffect.Columns.Add("PatientID");

        dtSideEffect.Columns.Add("ImageName");
        dtSideEffect.Columns.Add("ImgPath");
        dtSideEffect.Columns.Add("Stat");
        ViewState["dtPatientImages"] = dtSideEffect;
    }

    public void BindGrid()
    {
        DataTable dBreed = util.ForStoredProcedure("ProcGetBreedMaster");
        ViewState["dtBreedMaster"] = dBreed;

        DataTable dSpecies = util.ForStoredProcedure("ProcGetSpeciesMaster");
        ViewState["dtSpeciesMaster"] = dSpecies;
        ddlSpeciesType.DataSource = dSpecies;
        ddlSpeciesType.DataTextField = "Species";
        ddlSpeciesType.DataValueField = "SpeciesID";
        ddlSpeciesType.DataBind();

        DataTable dPatient = util.ForStoredProcedure("ProcGetPatientMaster");
        ViewState["dtPatientMaster"] = dPatient;
        GridPatientMaster.DataSource = dPatient;
        GridPatientMaster.DataBind();
    }
    public void clearLabels()
    {
        lblError.Text = "";
        lblMsg.Text = "";

    }

    /// <summary>
    /// Splits the text box's own text on '#': the first part goes to the label and the second
    /// becomes the new text.
    /// </summary>
    public void splitString(string str, TextBox txt, Label id)
    {

        id.Text = "";
        string strCode = (txt.Text).ToString();
        string[] split;
        split = strCode.Split('#');
        if (split.Length > 0)
        {
            int i = 0;
            foreach (var val in split)
            {
                if (i == 0)
                {
                    id.Text = val.ToString();
                }
                else if (i == 1)
                {
                    txt.Text = val.ToString();
                }
                i++;
            }
        }
    }
    protected void btnInvoice_Click(object sender, EventArgs e)
    {
        // The visit id comes from the button's CommandArgument, and the date, charges and
        // complaints come from labels in the same repeater item.
        Button button = (sender as Button);
        RepeaterItem item = ((sender as Button).NamingContainer as RepeaterItem);
        string VisitID = button.CommandArgument;
        string Charges = (item.FindControl("lblCharges") as Label).Text;
        string VisitOn = (item.FindControl("lblVisitDate") as Label).Text;
        string Complaint = (item.FindControl("lblComplaints") as Label).Text;
        // The charges label text is converted with util.convertToDecimal before it is placed in
        // the invoice.
        DownloadPDF(CreatePDF(VisitOn, VisitID, util.convertToDecimal(Charges), Complaint), VisitID);
    }

    protected void DownloadPDF(MemoryStream PDFData, string orderNo)
    {
        // Clearing everything buffered so far keeps page markup out of the PDF download.
        Response.Clear();
        Response.ClearContent();
        Response.ClearHeaders();
        Response.ContentType = "application/pdf";
        Response.Charset = String.Empty;
        Response.Cache.SetCacheability(HttpCacheability.NoCache);
        // VisitID 15 gives the download name "Receipt-15.pdf".
        Response.AddHeader("Content-Disposition", string.Format("attachment;filename=Receipt-{0}.pdf", orderNo));
        // GetBuffer returns the whole internal buffer, which can be longer than the data, so only
        // Length bytes are written.
        Response.OutputStream.Write(PDFData.GetBuffer(), 0, (int)PDFData.Length);
        Response.OutputStream.Flush();
        Response.OutputStream.Close();
        // Ending the response stops the rest of the page from rendering after the file.
        Response.End();
    }


}
