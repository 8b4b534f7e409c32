/*
 * Checks consultation prints end to end against the running site. Each test seeds a doctor, a
 * login, a patient, today's visit, a consultation row and a follow-up straight into the database,
 * then logs that doctor in through the staff login page. It then requests the two HTML print
 * layouts, the PDF and the follow-up print. Assertions read the raw HTML for exact table rows,
 * heading order and encoding of stored text, and read the inflated PDF content streams for drawn
 * strings. The same seeding helper also shows that another doctor or a non-numeric ID is sent
 * away, while an admin can still print.
 */
using System.Text.RegularExpressions;
using System.Net;

public class PrintTests
{
    /// <summary>
    /// Taken once from the UTC clock, in the yyyy-MM-dd form that the pages print their Visit Date
    /// and FollowUpDate cells in.
    /// </summary>
    static readonly string Today = DateTime.UtcNow.ToString("yyyy-MM-dd");

    // A doctor, a patient and today's visit with a saved consultation in the given table.
    static async Task<(Browser browser, long visit, long followUp)> Visit(string table, string speciality, string columns, string values)
    {
        string user = Db.Unique("pdoc");
        // The doctor row carries the name and registration number that every print must show.
        var doctor = Db.Scalar("INSERT INTO tbl_DoctorMaster (DocName, DocMobileNo, Speciality, MSVCRegistrationNumber, UserName, UserPassword) VALUES ('Dr. Rao', '9876543210', @s, 'MSVC-42', @u, @p); SELECT LAST_INSERT_ID();", ("@s", speciality), ("@u", user), ("@p", Db.Doc123));
        Db.DoctorLogin(user, doctor);
        var patient = Db.Scalar("INSERT INTO tbl_PatientMaster (PatientName, OwnerID, OwnerName, PatientType) VALUES ('Sheru', @o, 'Meena Joshi', 'Large'); SELECT LAST_INSERT_ID();", ("@o", Db.NextOwner()));
        // The complaint holds a literal '<' so the prints can be checked for writing it as &lt;
        // rather than as markup.
        var visit = Convert.ToInt64(Db.Scalar("INSERT INTO tbl_VisitMaster (PatientID, VisitDate, DoctorID, Department, VisitStatus, Complaints) VALUES (@p, CURDATE(), @d, @s, 'Attended', 'Lame for <2 days'); SELECT LAST_INSERT_ID();", ("@p", patient), ("@d", doctor), ("@s", speciality)));
        // The columns and values strings are spliced into the SQL in the same order, so they must
        // pair up one to one. FollowUp is stored empty, which the prints show as '-' or 'NAD'. SET
        // sql_mode shares this batch because Scalar opens a new connection per call, and a session
        // setting would not reach a later call.
        Db.Scalar($"SET sql_mode=''; INSERT INTO {table} (PatientID, VisitDate, FollowUp, DoctorID, VisitID, {columns}) VALUES (@p, CURDATE(), '', @d, @v, {values})", ("@p", patient), ("@d", doctor), ("@v", visit));
        var followUp = Convert.ToInt64(Db.Scalar("INSERT INTO tbl_FollowUp (VisitID, FollowUpDate, History, Treatment, FollowUpStatus) VALUES (@v, CURDATE(), 'Eating well', 'Continue tonic', 'Approved'); SELECT LAST_INSERT_ID();", ("@v", visit)));
        var browser = new Browser();
        // Logging in through the page stores the session cookie in this Browser, so every later
        // Get on it is made as this doctor.
        await browser.LoginStaff(user, "doc123");
        return (browser, visit, followUp);
    }

    [Fact]
    public async Task MedicinePrescriptionListsFilledFieldsAndSwitchesToMarathiAndBack()
    {
        // Speciality "1" saves to tbl_MedicineEntry. MilkYeild is left empty, and LabExam holds a
        // comma list of IDs that the print has to turn into exam names.
        var (browser, visit, _) = await Visit("tbl_MedicineEntry", "1", "Complaint, FoodIntake, TentativeDiag, LabExam, MilkYeild, Treatment",
            "'Limping', 'Reduced', 'Sprain', '1,6', '', 'Rest'");
        var print = await browser.Get("Print.aspx?VisitID=" + visit);
        Assert.True(print.Shows("Dr. Rao") && print.Shows("MSVC-42") && print.Shows("Sheru"));
        Assert.Contains("<th>Food Intake</th><td>Reduced</td>", print.Html);
        Assert.DoesNotContain("Milk Yeild", print.Html); // empty fields are left out
        // Internal columns of the row are not printed as rows.
        Assert.DoesNotContain("Doctor ID", print.Html);
        Assert.Contains("Complete Blood Count", print.Html); // lab exams by name
        // The Lab Exam row must come before Treatment, even though the insert lists Treatment
        // last.
        Assert.True(print.Html.IndexOf("Lab Exam") < print.Html.IndexOf("<th>Treatment"));
        Assert.Contains($"<th>Visit Date</th><td>{Today}</td>", print.Html);
        Assert.Contains("<th>Follow Up</th><td>-</td>", print.Html); // no follow-up date
        // Print1.aspx is the other layout: it prints every field and fills blanks with NAD, where
        // Print.aspx drops them.
        var print1 = await browser.Get("Print1.aspx?VisitID=" + visit);
        Assert.Contains($"<th>Visit Date</th><td>{Today}</td>", print1.Html);
        Assert.Contains("<th>Follow Up</th><td>NAD</td>", print1.Html);
        Assert.Contains("<th>Milk Yeild</th><td>NAD</td>", print1.Html); // a large animal's fields
        // Changing the language drop-down posts back with __EVENTTARGET set to it. Headings come
        // back in Marathi, while stored values stay as entered.
        var marathi = await print.Set("ddlLanguage", "mr").PostBack("ddlLanguage");
        Assert.Contains("<th>आहार</th><td>Reduced</td>", marathi.Html);
        // Posting back from the Marathi page restores the English headings, so the switch works
        // both ways.
        var english = await marathi.Set("ddlLanguage", "en").PostBack("ddlLanguage");
        Assert.Contains("<th>Food Intake</th>", english.Html);
        var (shortBrowser, shortVisit, _) = await Visit("tbl_MedicineEntry", "1", "TentativeDiag", "'Sprain'");
        Assert.Contains("<th>Tentative Diag</th><td>Sprain</td>", (await shortBrowser.Get("Print.aspx?VisitID=" + shortVisit)).Html); // fewer rows than places to move
    }

    // The text drawn in a PDF: its content streams inflated.
    static string PdfText(byte[] pdf)
    {
        string raw = System.Text.Encoding.Latin1.GetString(pdf), text = "";
        // A lazy, single-line match takes each stream body up to the next endstream, with LF or
        // CRLF line ends.
        foreach (Match m in Regex.Matches(raw, "stream\r?\n(.*?)\r?\nendstream", RegexOptions.Singleline))
        {
            // Latin-1 maps each byte to one char and back, so the compressed bytes survive the
            // trip through a string. ZLibStream reads the zlib format that Flate-encoded PDF
            // streams use.
            using var inflated = new System.IO.Compression.ZLibStream(new MemoryStream(System.Text.Encoding.Latin1.GetBytes(m.Groups[1].Value)), System.IO.Compression.CompressionMode.Decompress);
            // Streams that are not zlib data fail only when read, so they are skipped here, and
            // the readable ones are appended in file order.
            try { text += new StreamReader(inflated, System.Text.Encoding.Latin1).ReadToEnd(); } catch (InvalidDataException) { } // an image
        }
        return text;
    }

    [Fact]
    public async Task OtherSpecialityPrintsInBothLayoutsAndAsPdf()
    {
        // Speciality "2" saves to tbl_ExoticBirds. Feeding holds '<' to check its encoding in
        // Print1.aspx.
        var (browser, visit, followUp) = await Visit("tbl_ExoticBirds", "2", "Complaint, ReproductiveHist, Dyspned, Assesment, Advice, Feeding",
            "'Feather loss', 'Laid eggs', 'Mild', 'Thin', 'Warm cage', 'Seeds < 5 g a day'");
        var print = await browser.Get("Print.aspx?VisitID=" + visit);
        Assert.Contains("<th>Reproductive History</th><td>Laid eggs</td>", print.Html);
        Assert.Contains("<th>Dyspnea</th>", print.Html);
        // This layout orders the headings Follow Up, then Advice, then Assesment.
        Assert.True(print.Html.IndexOf("<th>Follow Up") < print.Html.IndexOf("<th>Advice") && print.Html.IndexOf("<th>Advice") < print.Html.IndexOf("<th>Assesment"));
        var print1 = await browser.Get("Print1.aspx?VisitID=" + visit);
        Assert.True(print1.Shows("Feather loss") && print1.Shows("Dr. Rao"));
        Assert.Contains($"<th>Visit Date</th><td>{Today}</td>", print1.Html);
        Assert.Contains("<th>Feeding</th><td>Seeds &lt; 5 g a day</td>", print1.Html);
        var pdf = await browser.Get("PrintNew.aspx?VisitID=" + visit);
        Assert.Equal("application/pdf", pdf.ContentType);
        // The body must be a whole PDF: the header at the start and %%EOF with a newline at the
        // very end.
        Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(pdf.Bytes, 0, 4));
        Assert.EndsWith("%%EOF\n", System.Text.Encoding.ASCII.GetString(pdf.Bytes));
        Assert.False(pdf.Headers.CacheControl?.Public ?? false); // a patient's PDF is kept by no shared cache
        string text = PdfText(pdf.Bytes);
        // The PDF writes its label as "Reproductive Hist", unlike the HTML heading, and draws
        // strings as parenthesised literals. The whole text is the failure message.
        Assert.True(text.Contains("(Dr. Rao)") && text.Contains("(Reproductive Hist)") && text.Contains("(Laid eggs)"), text);
        var followUpPrint = await browser.Get("FollowUpPrint.aspx?FollowUpID=" + followUp);
        Assert.True(followUpPrint.Shows("Eating well") && followUpPrint.Shows("Continue tonic") && followUpPrint.Shows("Dr. Rao"));
        // The follow-up print labels its date heading FollowUpDate.
        Assert.Contains($"<th>FollowUpDate</th><td>{Today}</td>", followUpPrint.Html);
        Assert.True(new[] { print, print1 }.All(p => p.Html.Contains("Lame for &lt;2 days")), print.Text); // the owner's words as text
    }

    [Fact]
    public async Task OnlyTheVisitsDoctorOrAnAdminPrintsIt()
    {
        var (_, visit, followUp) = await Visit("tbl_MedicineEntry", "1", "Complaint", "'Cough'");
        var (other, _) = await Db.LoggedInDoctor(1, "pother");
        // Another doctor of the same speciality is redirected. HttpClient follows the redirect, so
        // Url is the page it ended on.
        Assert.EndsWith("/Dashboard.aspx", (await other.Get("Print.aspx?VisitID=" + visit)).Url.AbsolutePath);
        // Print1 sends the request elsewhere, so the test checks only that it does not land on
        // Print1.
        Assert.DoesNotContain("Print1", (await other.Get("Print1.aspx?VisitID=" + visit)).Url.AbsolutePath);
        // The PDF page answers with something other than a PDF.
        Assert.NotEqual("application/pdf", (await other.Get("PrintNew.aspx?VisitID=" + visit)).ContentType);
        Assert.EndsWith("/Dashboard.aspx", (await other.Get("FollowUpPrint.aspx?FollowUpID=" + followUp)).Url.AbsolutePath);
        Assert.EndsWith("/Dashboard.aspx", (await other.Get("FollowUpPrint.aspx?FollowUpID=999999999")).Url.AbsolutePath); // no such follow-up
        var admin = new Browser();
        await admin.LoginAdmin();
        // An admin login passes the same check that turned the other doctor away.
        Assert.True((await admin.Get("Print.aspx?VisitID=" + visit)).Shows("Sheru"));
    }

    [Fact]
    public async Task VisitIdThatIsNotANumberGoesWhereTheCodeSendsIt()
    {
        var (browser, _, _) = await Visit("tbl_MedicineEntry", "1", "Complaint", "'Cough'");
        // A VisitID that cannot be read as a number is redirected, not shown as an error page.
        Assert.EndsWith("/Dashboard.aspx", (await browser.Get("Print.aspx?VisitID=abc")).Url.AbsolutePath);
        Assert.DoesNotContain("Print1", (await browser.Get("Print1.aspx?VisitID=abc")).Url.AbsolutePath); // sent to Home.aspx
        Assert.EndsWith("/Dashboard.aspx", (await browser.Get("FollowUpPrint.aspx?FollowUpID=abc")).Url.AbsolutePath);
    }
}
