/*
 * Exercises the admin pages for patient registration, visit entry, home, patient profiles and the
 * AutoComplete.asmx service. It uses an admin browser session and checks both the rendered HTML
 * and the stored rows. Fixture helpers write straight into the MySQL tables: Species adds a
 * species with one breed, Doctor copies a seeded speciality into a doctor row, and Owner adds an
 * owner with one patient. Suggest posts JSON to the service methods, and InRow and the grid
 * regexes pull ASP.NET post-back names out of the HTML so a control in a given table row can be
 * clicked. Owner logins are rebuilt in the tests as the first five letters of the owner name plus
 * the phone from its sixth character.
 */
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

// Owners, patients and visits: PatientMaster, PatientVIsit, Home, PatientProfile(View), AutoComplete.asmx.
public class PatientTests
{
    /// <summary>
    /// These bytes are uploaded under .png names, and the pages must accept them as an image. Files
    /// named notes.txt or leg.aspx are expected to be refused.
    /// </summary>
    static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

    /// <summary>
    /// Each call creates its own Browser and logs it in as admin before returning it.
    /// </summary>
    static async Task<Browser> Admin()
    {
        var browser = new Browser();
        await browser.LoginAdmin();
        return browser;
    }

    // A species of this type with one breed.
    static (string species, string breed, object id, object breedId) Species(string type)
    {
        string s = Db.Unique("Sp"), b = Db.Unique("Br");
        // LAST_INSERT_ID in the same batch returns the new species key, which the breed row then
        // references, so the one breed belongs to this species.
        var id = Db.Scalar("INSERT INTO tbl_SpeciesMaster (Species, SpeciesType) VALUES (@s, @t); SELECT LAST_INSERT_ID()", ("@s", s), ("@t", type));
        var breedId = Db.Scalar("INSERT INTO tbl_BreedMaster (Breed, SpeciesID) VALUES (@b, @id); SELECT LAST_INSERT_ID()", ("@b", b), ("@id", id));
        return (s, b, id, breedId);
    }

    // A doctor of one seeded speciality.
    static (string name, object id) Doctor(int speciality)
    {
        string name = Db.Unique("Dr");
        // INSERT … SELECT copies the speciality's id and name from tbl_SpecialityMaster. If no row
        // has the given SpecialityID, no doctor row is inserted.
        var id = Db.Scalar("INSERT INTO tbl_DoctorMaster (DocName, Speciality, Spnames) SELECT @n, SpecialityID, SpecialityName FROM tbl_SpecialityMaster WHERE SpecialityID = @s; SELECT LAST_INSERT_ID()", ("@n", name), ("@s", speciality));
        return (name, id);
    }

    /// <summary>
    /// This is '98' followed by an eight-digit random number, a ten-digit phone: for example 98 +
    /// 12345678 gives 9812345678. The upper bound of Next is exclusive, so the suffix runs from
    /// 10000000 to 99999998.
    /// </summary>
    static string Phone() => "98" + Random.Shared.Next(10000000, 99999999);

    // An owner with one patient, as an earlier registration left them: (ownerID, owner, patientID, patient, phone).
    static (object ownerId, string owner, object patientId, string patient, string phone) Owner()
    {
        var sp = Species("Large");
        string owner = Db.Unique("Ow"), pet = Db.Unique("Tom"), phone = Phone();
        // The OwnerID is one more than the current maximum, or 1 on an empty table. The user name
        // is the owner's first five characters plus the phone from index 5. For example, owner
        // 'Ownerx' with phone 9812345678 gives Owner45678.
        var pid = Db.Scalar(@"INSERT INTO tbl_PatientMaster (PatientName, OwnerID, OwnerName, WANo, Sex, UserName, UserPassword, SpeciesID, BreedID)
            SELECT @p, COALESCE(MAX(OwnerID), 0) + 1, @o, @w, 'Female', @u, @pw, @s, @b FROM tbl_PatientMaster; SELECT LAST_INSERT_ID()",
            ("@p", pet), ("@o", owner), ("@w", phone), ("@u", owner.Substring(0, 5) + phone.Substring(5)), ("@pw", Db.Owner123), ("@s", sp.id), ("@b", sp.breedId));
        // The OwnerID is read back from the inserted row, because its MAX+1 value was computed
        // inside SQL and is not known to the test.
        return (Db.Scalar("SELECT OwnerID FROM tbl_PatientMaster WHERE PatientID = @p", ("@p", pid)), owner, pid, pet, phone);
    }

    /// <summary>
    /// Serializes { prefixText } as the JSON body, posts it to the named method and returns the
    /// strings in the response's 'd' property. A JSON null in d becomes a null array instead of an
    /// empty one.
    /// </summary>
    internal static async Task<string[]> Suggest(Browser browser, string method, string prefix)
    {
        var body = new StringContent(JsonSerializer.Serialize(new { prefixText = prefix }), Encoding.UTF8, "application/json");
        var d = JsonDocument.Parse((await browser.Post(new Uri(Browser.Root + "AutoComplete.asmx/" + method), body)).Html).RootElement.GetProperty("d");
        return d.ValueKind == JsonValueKind.Null ? null : d.EnumerateArray().Select(e => e.GetString()).ToArray();
    }

    // The posted name of a control in the table row that shows this text.
    static string InRow(FormPage page, string text, string id) =>
        Regex.Matches(page.Html, "<tr>(.*?)</tr>", RegexOptions.Singleline).Select(m => m.Value).Where(r => r.Contains(text))
            .Select(r => Regex.Match(r, "name=\"([^\"]*\\$" + id + ")\"").Groups[1].Value).First(n => n != "");

    /// <summary>
    /// A login counts as accepted only when it lands on the owner home page.
    /// </summary>
    static async Task<bool> OwnerLogsIn(string user, string password) =>
        (await new Browser().LoginOwner(user, password)).Url.AbsolutePath.EndsWith("/Owner/HomePage.aspx");

    [Fact]
    public async Task AnOwnerAndPatientAreRegisteredWithAnImageAndTheOwnerLogsIn()
    {
        var browser = await Admin();
        var sp = Species("Small");
        string owner = Db.Unique("Ow"), pet = Db.Unique("Rex"), phone = Phone();
        // The breed is picked only after the species-type post-back returns, since the breed to
        // select has to be in the page that is submitted.
        var page = await (await browser.Get("PatientMaster.aspx")).Select("ddlSpeciesType", sp.species).PostBack("ddlSpeciesType");
        page.Set("txtOwnerName", owner + " Patil").Set("txtPatientName", pet).Set("txtWaNo", phone).Select("ddlBreed", sp.breed)
            .Set("txtWeight", "8").Set("txtPassword", "secret1");
        // A non-image file is tried first and must be refused. The upload that follows must still
        // succeed with the fields set above.
        page = await page.File("ImageUpload", "notes.txt", Encoding.UTF8.GetBytes("x")).Click("btnImageUpload");
        Assert.True(page.Shows("Please upload image files only"));
        page = await page.File("ImageUpload", "rex.png", Png).Click("btnImageUpload");
        Assert.True(page.Shows("Image uploaded Successfully.") && page.Shows("rex.png"));
        Assert.True((await page.Click("btnSave")).Shows("Patient added successfully"));

        // The query also requires UserPassword to differ from 'secret1', so the typed password is
        // not stored as entered. Logging in with secret1 must still work, and secret2 must not.
        string user = owner.Substring(0, 5) + phone.Substring(5);
        var id = Db.Scalar("SELECT PatientID FROM tbl_PatientMaster WHERE PatientName = @p AND UserName = @u AND SpeciesID = @s AND UserPassword <> 'secret1'", ("@p", pet), ("@u", user), ("@s", sp.id));
        Assert.Equal("rex.png", Db.Text("SELECT GROUP_CONCAT(ImageName) FROM tbl_PatientImages WHERE PatientID = @p", ("@p", id)));
        Assert.False(await OwnerLogsIn(user, "secret2"));
        Assert.True(await OwnerLogsIn(user, "secret1"));

        // This second registration leaves the password box empty. After the save, the page shows
        // the user name as the password, and that pair logs in.
        string owner2 = Db.Unique("Ow"), phone2 = Phone(), user2 = owner2.Substring(0, 5) + phone2.Substring(5);
        page = await (await browser.Get("PatientMaster.aspx")).Select("ddlSpeciesType", sp.species).PostBack("ddlSpeciesType");
        page = await page.Set("txtOwnerName", owner2).Set("txtPatientName", Db.Unique("Rex")).Set("txtWaNo", phone2).Select("ddlBreed", sp.breed).Click("btnSave");
        Assert.True(page.Shows("Patient added successfully") && page.Value("txtPassword") == user2);
        Assert.True(await OwnerLogsIn(user2, user2));
        // An image is added after the save and btnSave is then clicked twice more. The owner must
        // still end up with one patient and one image.
        page = await page.File("ImageUpload", "rex.png", Png).Click("btnImageUpload");
        Assert.True((await (await page.Click("btnSave")).Click("btnSave")).Shows("Patient added successfully"));
        // COUNT(DISTINCT PatientID) counts patients, while COUNT(ImageID) counts only the image
        // rows that joined. '1 1' therefore rules out a duplicate patient and also a duplicate or
        // missing image.
        Assert.Equal("1 1", Db.Text("SELECT CONCAT(COUNT(DISTINCT p.PatientID), ' ', COUNT(i.ImageID)) FROM tbl_PatientMaster p LEFT JOIN tbl_PatientImages i ON i.PatientID = p.PatientID WHERE p.OwnerName = @o", ("@o", owner2)));
    }

    [Fact]
    public async Task AnOwnerPickedByAutocompleteGetsASecondPatientAndAnUpdateKeepsTheirLogin()
    {
        var browser = await Admin();
        var known = Owner();
        var sp = Species("Small");
        var page = await browser.Get("PatientMaster.aspx");
        // The search uses the owner name from index 2 and must return one suggestion of the form
        // OwnerID#OwnerName; Single throws on zero or several.
        string pick = (await Suggest(browser, "GetOwnerName", known.owner.Substring(2))).Single();
        Assert.Equal(known.ownerId + "#" + known.owner, pick);
        // Posting the picked 'id#name' text back fills the owner's phone and shows 'owner123' in
        // the password box.
        page = await page.Set("txtOwnerName", pick).PostBack("txtOwnerName");
        Assert.Equal(known.phone, page.Value("txtWaNo"));
        Assert.Equal("owner123", page.Value("txtPassword"));
        // After the owner is picked, the 'Tom' prefix must yield exactly this owner's one patient
        // as PatientID#PatientName.
        Assert.Equal(new[] { known.patientId + "#" + known.patient }, await Suggest(browser, "GetPatientName", "Tom"));

        page = await page.Select("ddlSpeciesType", sp.species).PostBack("ddlSpeciesType");
        Assert.True((await page.Set("txtPatientName", "Second").Select("ddlBreed", sp.breed).Click("btnSave")).Shows("Patient added successfully"));
        // Both patients carry the fixture's OwnerID, so the save attached the second patient to
        // the existing owner rather than creating a new one.
        Assert.Equal("2", Db.Text("SELECT COUNT(*) FROM tbl_PatientMaster WHERE OwnerID = @o", ("@o", known.ownerId)));

        page = await (await browser.Get("PatientMaster.aspx")).Set("txtOwnerName", pick).PostBack("txtOwnerName");
        // Selecting an existing patient turns the save button into Update and loads its stored
        // sex, Female.
        page = await page.Set("txtPatientName", known.patientId + "#" + known.patient).PostBack("txtPatientName");
        Assert.Contains("value=\"Update\"", page.Html);
        Assert.Equal("Female", page.Value("ddlGender"));
        Assert.True((await page.Set("txtWeight", "14").Click("btnSave")).Shows("Patient added successfully"));
        // The weight changes but the stored password stays the fixture's value, and the original
        // user name still logs in with owner123.
        Assert.Equal("14 " + Db.Owner123, Db.Text("SELECT CONCAT(Weight, ' ', UserPassword) FROM tbl_PatientMaster WHERE PatientID = @p", ("@p", known.patientId)));
        Assert.True(await OwnerLogsIn(known.owner.Substring(0, 5) + known.phone.Substring(5), "owner123"));
    }

    [Fact]
    public async Task APatientSelectedInTheGridIsUpdatedUnderItsOwnersUserName()
    {
        var browser = await Admin();
        var known = Owner();
        string user = Db.Text("SELECT UserName FROM tbl_PatientMaster WHERE PatientID = @p", ("@p", known.patientId));
        var page = await browser.Get("PatientMaster.aspx");
        // HtmlDecode restores the quotes inside __doPostBack so the regex can capture the grid's
        // event target and its Select$n argument. The tempered token stops at </tr>, so the match
        // must find a cell holding this PatientID in the same row.
        var select = Regex.Match(WebUtility.HtmlDecode(page.Html), "__doPostBack\\('([^']*GridPatientMaster)','(Select\\$\\d+)'\\)(?:(?!</tr>).)*<td>" + known.patientId + "</td>", RegexOptions.Singleline);
        page = await page.PostBack(select.Groups[1].Value, select.Groups[2].Value);
        Assert.Equal(known.patient, page.Value("txtPatientName"));
        Assert.True((await page.Set("txtWeight", "9").Click("btnSave")).Shows("Patient added successfully"));
        // The grid update must keep the patient's earlier UserName while storing the new weight.
        Assert.Equal("9 " + user, Db.Text("SELECT CONCAT(Weight, ' ', UserName) FROM tbl_PatientMaster WHERE PatientID = @p", ("@p", known.patientId)));
        Assert.True(await OwnerLogsIn(user, "owner123"));
    }

    [Fact]
    public async Task AVisitForANewOwnerIsChargedAtTheSpecialityPriceAndShowsOnHomeAndInTheProfile()
    {
        var browser = await Admin();
        var sp = Species("Small");
        var doctor = Doctor(1);
        string owner = Db.Unique("Ow"), pet = Db.Unique("Max");
        var page = await (await browser.Get("PatientVIsit.aspx")).Select("ddlSpeciesType", sp.species).PostBack("ddlSpeciesType");
        page.Set("txtOwnerName", owner).Set("txtWaNo", Phone()).Set("txtPatientName", pet).Select("ddlBreed", sp.breed);
        // Ticking the first department posts back and fills the charge, which is expected to be
        // 500.
        page = await page.Check("ChkDepartment$0").PostBack("ChkDepartment$0");
        Assert.Equal("500", page.Value("txtCharges"));
        // A file with an .aspx name is refused, like any other non-image.
        Assert.True((await page.File("ImageUpload", "leg.aspx", Encoding.UTF8.GetBytes("x")).Click("btnImageUpload")).Shows("Please upload image files only"));
        page = await page.Select("ddlDoctor", doctor.name).Set("txtComplaint", "Limping").File("ImageUpload", "leg.png", Png).Click("btnImageUpload");
        var saved = await page.Click("btnSave");
        // The second btnSave click on the result page must also report success.
        Assert.True(saved.Shows("Visit added successfully") && (await saved.Click("btnSave")).Shows("Visit added successfully"));
        // The visit is located by every value the form set: department '1', this doctor, a charge
        // of 500, status Pending and today's date.
        var visit = Db.Scalar("SELECT v.VisitID FROM tbl_VisitMaster v JOIN tbl_PatientMaster p ON p.PatientID = v.PatientID WHERE p.PatientName = @p AND p.OwnerName = @o AND v.Department = '1' AND v.DoctorID = @d AND v.Charges = 500 AND v.VisitStatus = 'Pending' AND v.VisitDate = CURDATE()", ("@p", pet), ("@o", owner), ("@d", doctor.id));
        Assert.Equal("leg.png", Db.Text("SELECT GROUP_CONCAT(ImageName) FROM tbl_PatientImages WHERE VisitID = @v", ("@v", visit)));

        var home = await browser.Get("Home.aspx");
        Assert.True(home.Shows(pet) && home.Shows("Limping"));
        // The home search takes 'patient - owner'. btnProfile then opens a URL whose query holds
        // the PatientID, which is read by splitting on '=' and so assumes a single parameter.
        var fromHome = await (await home.Set("txtPatientName", pet + " - " + owner).PostBack("txtPatientName")).Click("btnProfile");
        string patient = fromHome.Url.Query.Split('=')[1];
        // The profile reached from home and the same profile opened by URL are put through the
        // same checks.
        foreach (var profile in new[] { fromHome, await browser.Get("PatientProfile.aspx?PatientID=" + patient) })
        {
            Assert.Equal(owner, profile.Value("txtOwnerName"));
            Assert.True(profile.Shows("Medicine - Small / Large / Equine") && profile.Shows(doctor.name) && profile.Shows("Limping"));
            var pdf = await profile.Click("btnInvoice");
            Assert.Equal("application/pdf", pdf.ContentType);
            // The '%PDF' header and the trailing '%%EOF\n' show the response is a complete PDF
            // rather than an HTML error page.
            Assert.StartsWith("%PDF", Encoding.ASCII.GetString(pdf.Bytes, 0, 4));
            Assert.EndsWith("%%EOF\n", Encoding.ASCII.GetString(pdf.Bytes));
            Assert.False(pdf.Headers.CacheControl?.Public ?? false); // a patient's receipt is kept by no shared cache
            var reopened = await profile.Click("btnView");
            // On the admin profile, btnView reopens the visit in the visit form with its complaint
            // and image.
            Assert.Equal("/PatientVIsit.aspx?VisitID=" + visit, reopened.Url.PathAndQuery);
            Assert.True(reopened.Value("txtComplaint") == "Limping" && reopened.Shows("leg.png"));
        }
        // Delete$0 removes the first row of the visit's image grid, which must leave no image rows
        // for the visit.
        await (await browser.Get("PatientVIsit.aspx?VisitID=" + visit)).PostBack("ctl00$ContentPlaceHolder1$GridPatientImages", "Delete$0");
        Assert.Equal("0", Db.Text("SELECT COUNT(*) FROM tbl_PatientImages WHERE VisitID = @v", ("@v", visit)));
        var asDoctor = new Browser();
        Db.DoctorLogin(doctor.name, doctor.id);
        await asDoctor.LoginStaff(doctor.name, "doc123");
        // For a doctor, the same btnView on PatientProfileView leads to MedicineForm for that
        // visit instead.
        var consult = await (await asDoctor.Get("PatientProfileView.aspx?PatientID=" + patient)).Click("btnView");
        Assert.Equal("/MedicineForm.aspx?VisitID=" + visit, consult.Url.PathAndQuery);
    }

    [Fact]
    public async Task AnExistingPatientGetsASecondVisitAndAFirmIsSavedWithItsAnimalCounts()
    {
        var browser = await Admin();
        var known = Owner();
        // Only the id before '#' matters: the text after it is 'x', yet the page fills in the
        // stored owner name.
        var page = await (await browser.Get("PatientVIsit.aspx")).Set("txtOwnerName", known.ownerId + "#x").PostBack("txtOwnerName");
        Assert.Equal(known.owner, page.Value("txtOwnerName"));
        page = await page.Set("txtPatientName", known.patient).PostBack("txtPatientName");
        // For this existing patient the page is expected to set ddlPatientType to '2'.
        Assert.Equal("2", page.Value("ddlPatientType"));
        page = await page.Check("ChkDepartment$0").PostBack("ChkDepartment$0");
        Assert.True((await page.Click("btnSave")).Shows("Visit added successfully"));
        Assert.Equal("1", Db.Text("SELECT COUNT(*) FROM tbl_VisitMaster WHERE PatientID = @p", ("@p", known.patientId)));

        page = await (await browser.Get("PatientVIsit.aspx")).Set("txtOwnerName", known.ownerId + "#x").PostBack("txtOwnerName");
        page = await (await page.Set("txtPatientName", known.patient).PostBack("txtPatientName")).Check("ChkDepartment$0").Check("ChkDepartment$1").PostBack("ChkDepartment$1");
        // With both departments ticked the total is 900. Unticking the second brings it back to
        // 500, so the second department adds 400.
        Assert.Equal("900", page.Value("txtTotalBill"));
        Assert.True((await page.Click("btnSave")).Shows("Visit added successfully"));
        // The first visit stored department 1. The second, with two boxes ticked, stored two rows,
        // 1 and 4, so each ticked department becomes its own visit row.
        Assert.Equal("1,1,4", Db.Text("SELECT GROUP_CONCAT(Department ORDER BY VisitID) FROM tbl_VisitMaster WHERE PatientID = @p", ("@p", known.patientId)));
        Assert.Equal("500", (await page.Check("ChkDepartment$1", false).PostBack("ChkDepartment$1")).Value("txtTotalBill"));

        var hens = Species("Poultry/Dairy");
        var cows = Species("Poultry/Dairy");
        string firm = Db.Unique("Farm");
        // Choosing Poultry/Dairy as the patient type lets breed lines with animal counts be added
        // before the firm is saved.
        page = await (await browser.Get("PatientVIsit.aspx")).Select("ddlPatientType", "Poultry/Dairy").PostBack("ddlPatientType");
        foreach (var (s, count) in new[] { (hens, "300"), (cows, "12") })
        {
            page = await page.Select("ddlSpeciesType", s.species).PostBack("ddlSpeciesType");
            page = await page.Select("ddlBreed", s.breed).Set("txtNos", count).Click("btnAdd");
        }
        Assert.True(page.Shows(hens.breed) && page.Shows(cows.breed));
        // btnView in the hens row reloads that line, and adding it with 250 replaces the 300. The
        // stored counts 12,250 show there is no third line.
        page = await (await page.Click(InRow(page, hens.breed, "btnView"))).Set("txtNos", "250").Click("btnAdd");
        page.Set("txtOwnerName", Db.Unique("Ow")).Set("txtWaNo", Phone()).Set("txtPatientName", firm).Check("ChkDepartment$0");
        // The firm is saved first with btnAddPatient, and the department is ticked again before
        // the visit is saved.
        page = await page.Click("btnAddPatient");
        Assert.True(page.Shows("Patient added successfully") && (await page.Check("ChkDepartment$0").Click("btnSave")).Shows("Visit added successfully"));
        // The join also matches OwnerID, so each counted row has to belong to the firm's own
        // owner.
        Assert.Equal("12,250", Db.Text("SELECT GROUP_CONCAT(f.CountOfAnimal ORDER BY f.CountOfAnimal) FROM tbl_FirmEntry f JOIN tbl_PatientMaster p ON p.PatientID = f.PatientID AND p.OwnerID = f.OwnerID WHERE p.PatientName = @f AND p.PatientType = 'Poultry/Dairy'", ("@f", firm)));
        // For a firm, the first department is stored as 5, where a single animal's visit stored 1.
        Assert.Equal("5", Db.Text("SELECT v.Department FROM tbl_VisitMaster v JOIN tbl_PatientMaster p ON p.PatientID = v.PatientID WHERE p.PatientName = @f", ("@f", firm)));

        var farmOwner = Db.Text("SELECT OwnerID FROM tbl_PatientMaster WHERE PatientName = @f", ("@f", firm));
        page = await (await browser.Get("PatientVIsit.aspx")).Set("txtOwnerName", farmOwner + "#x").PostBack("txtOwnerName");
        page = await page.Set("txtPatientName", firm).PostBack("txtPatientName");
        // Reopening the firm by owner and name loads its saved breed lines with their counts.
        Assert.True(page.Shows(hens.breed) && page.Shows("250"));
        Assert.True((await page.Check("ChkDepartment$1").Click("btnSave")).Shows("Visit added successfully"));
        // The second department is stored as 9 for a firm, where it was 4 for an animal. The
        // animal counts stay 12,250 after the extra visit.
        Assert.Equal("5,9", Db.Text("SELECT GROUP_CONCAT(v.Department ORDER BY v.VisitID) FROM tbl_VisitMaster v JOIN tbl_PatientMaster p ON p.PatientID = v.PatientID WHERE p.PatientName = @f", ("@f", firm)));
        Assert.Equal("12,250", Db.Text("SELECT GROUP_CONCAT(f.CountOfAnimal ORDER BY f.CountOfAnimal) FROM tbl_FirmEntry f JOIN tbl_PatientMaster p ON p.PatientID = f.PatientID WHERE p.PatientName = @f", ("@f", firm)));
    }

    [Fact]
    public async Task TheProfilesShowAFirmsAnimalsFromTheGridAndBearANameBeforeAnOwnerAndASpeciesWithoutBreeds()
    {
        var browser = await Admin();
        var hens = Species("Poultry/Dairy");
        string firm = Db.Unique("Farm"), bare = Db.Unique("Sp");
        // This species has no breed row, so the species post-back on the profile pages meets an
        // empty breed list.
        Db.Scalar("INSERT INTO tbl_SpeciesMaster (Species, SpeciesType) VALUES (@s, 'Small')", ("@s", bare));
        // The firm is inserted directly with its own name as owner name, and a login of that name
        // plus 'login'. It has no species or breed; its single tbl_FirmEntry row gives it 75
        // animals of the hens breed.
        var pid = Db.Scalar("INSERT INTO tbl_PatientMaster (PatientName, OwnerID, OwnerName, PatientType, UserName) SELECT @f, COALESCE(MAX(OwnerID), 0) + 1, @f, 'Poultry/Dairy', CONCAT(@f, 'login') FROM tbl_PatientMaster; SELECT LAST_INSERT_ID()", ("@f", firm));
        Db.Scalar("INSERT INTO tbl_FirmEntry (PatientID, OwnerID, SpeciesTypeID, BreedID, CountOfAnimal) SELECT PatientID, OwnerID, @s, @b, 75 FROM tbl_PatientMaster WHERE PatientID = @p", ("@s", hens.id), ("@b", hens.breedId), ("@p", pid));
        foreach (var url in new[] { "PatientProfileView.aspx", "PatientProfile.aspx" })
        {
            // Each post-back only has to answer 200 OK: searching by the firm name alone, and
            // picking the species with no breeds.
            Assert.Equal(HttpStatusCode.OK, (await (await browser.Get(url)).Set("txtPatientName", firm).PostBack("txtPatientName")).Status);
            Assert.Equal(HttpStatusCode.OK, (await (await browser.Get(url)).Select("ddlSpeciesType", bare).PostBack("ddlSpeciesType")).Status);
            var page = await browser.Get(url);
            Assert.DoesNotContain(firm + "login", System.Text.Encoding.Latin1.GetString(Convert.FromBase64String(page.Value("__VIEWSTATE")))); // owners' logins stay unreadable
            var select = Regex.Match(WebUtility.HtmlDecode(page.Html), "__doPostBack\\('([^']*GridPatientMaster)','(Select\\$\\d+)'\\)(?:(?!</tr>).)*<td>" + pid + "</td>", RegexOptions.Singleline);
            // With the patient type set to Firm, selecting the firm's grid row must list its breed
            // from tbl_FirmEntry.
            Assert.True((await page.Select("ddlPatientType", "Firm").PostBack(select.Groups[1].Value, select.Groups[2].Value)).Shows(hens.breed));
        }
    }

    [Fact]
    public async Task AVisitFormWithoutSpeciesOrNamesIsRefused()
    {
        var browser = await Admin();
        var page = await browser.Get("PatientVIsit.aspx");
        // Adding a patient with an empty form is refused with a message.
        Assert.True((await page.Click("btnAddPatient")).Shows("Please Add Patient or Owner Name."));
        string pet = Db.Unique("NoSp");
        // The names, phone and a department are filled in but no species is chosen. The save is
        // refused, and no visit exists for that patient name.
        page = await page.Set("txtOwnerName", Db.Unique("Ow")).Set("txtWaNo", Phone()).Set("txtPatientName", pet).Check("ChkDepartment$0").PostBack("ChkDepartment$0");
        page = await page.Click("btnSave");
        Assert.True(page.Shows("Please add patient details") && !page.Shows("Visit added successfully"));
        Assert.Equal("0", Db.Text("SELECT COUNT(*) FROM tbl_VisitMaster v JOIN tbl_PatientMaster p ON p.PatientID = v.PatientID WHERE p.PatientName = @p", ("@p", pet)));
    }

    [Fact]
    public async Task HomeSearchesVisitsApprovesAFollowUpPrintsOnlyAttendedVisitsAndCancels()
    {
        var browser = await Admin();
        var known = Owner();
        var doctor = Doctor(1);
        // Inserts a visit for the fixture patient and doctor, with department '1'. The date
        // argument is SQL spliced into the statement, such as CURDATE() + INTERVAL 3 DAY, while
        // the complaint is a bound parameter.
        object Visit(string date, string complaint) => Db.Scalar("INSERT INTO tbl_VisitMaster (PatientID, VisitDate, Complaints, DoctorID, Department, DepartmentName) VALUES (@p, " + date + ", @c, @d, '1', 'Medicine'); SELECT LAST_INSERT_ID()", ("@p", known.patientId), ("@c", complaint), ("@d", doctor.id));
        string cough = Db.Unique("Cough");
        var today = Visit("CURDATE()", cough);
        Visit("CURDATE() + INTERVAL 3 DAY", "Booked ahead");
        // A follow-up dated today is attached to today's visit, so home lists it under Today's
        // Followup.
        var followUp = Db.Scalar("INSERT INTO tbl_FollowUp (VisitID, FollowUpDate) VALUES (@v, CURDATE()); SELECT LAST_INSERT_ID()", ("@v", today));

        var home = await browser.Get("Home.aspx");
        Assert.True(home.Shows(known.patient) && home.Shows("Today's Followup"));
        var byDoctor = await home.Set("txtDoctor", doctor.name).PostBack("txtDoctor");
        // Filtering by doctor shows both today's visit and the one booked three days ahead.
        Assert.True(byDoctor.Shows(cough) && byDoctor.Shows("Booked ahead"));
        // An ASP.NET Calendar post-back argument is the number of days since 1 January 2000. For
        // example, 4 January 2000 is '3'.
        var day = (DateTime.UtcNow.Date.AddDays(3) - new DateTime(2000, 1, 1)).Days.ToString();
        // The calendar's posted name is derived from txtDoctor's by swapping the id, which assumes
        // both share the same naming-container prefix.
        var byDate = await home.PostBack(home.Name("txtDoctor").Replace("txtDoctor", "Calender1"), day);
        Assert.True(byDate.Shows("Booked ahead") && !byDate.Shows(cough));

        var byName = await home.Set("txtPatientName", known.patient).PostBack("txtPatientName");
        Assert.True(byName.Status == HttpStatusCode.OK && byName.Shows(cough), byName.Text); // a name without its owner
        var mine = await home.Set("txtPatientName", known.patient + " - " + known.owner).PostBack("txtPatientName");
        // btnBookAppointment in the patient's row approves today's follow-up, which the next line
        // confirms in tbl_FollowUp.
        Assert.True((await mine.Click(InRow(mine, known.patient, "btnBookAppointment"))).Shows("Followup approved"));
        Assert.Equal("Approved", Db.Text("SELECT FollowUpStatus FROM tbl_FollowUp WHERE FollowUpID = @f", ("@f", followUp)));

        string print = InRow(mine, cough, "btnPrint");
        // Printing is refused while the visit has no tbl_MedicineEntry row. After one is inserted,
        // the same button leads to Print.aspx for that visit.
        Assert.True((await mine.Click(print)).Shows("Patient not attended yet"));
        Db.Scalar("INSERT INTO tbl_MedicineEntry (VisitID, PatientID) VALUES (@v, @p)", ("@v", today), ("@p", known.patientId));
        Assert.EndsWith("Print.aspx?VisitID=" + today, (await mine.Click(print)).Url.PathAndQuery);

        string cancel = InRow(mine, cough, "ddlButtons");
        // Setting the row's ddlButtons to '4' and posting it back cancels the visit. Home then no
        // longer lists the patient.
        await mine.Set(cancel, "4").PostBack(cancel);
        Assert.Equal("Canceled", Db.Text("SELECT VisitStatus FROM tbl_VisitMaster WHERE VisitID = @v", ("@v", today)));
        Assert.False((await browser.Get("Home.aspx")).Shows(known.patient));
    }

    [Fact]
    public async Task TheAutoCompleteServiceAnswersFromItsTables()
    {
        var browser = await Admin();
        var known = Owner();
        // AlternateNo is set to the phone with '77' in front, and the owner lookup must match on
        // that number.
        Db.Scalar("UPDATE tbl_PatientMaster SET AlternateNo = @a WHERE PatientID = @p", ("@a", "77" + known.phone), ("@p", known.patientId));
        Assert.Contains(known.ownerId + "#" + known.owner, await Suggest(browser, "GetOwnerName", "77" + known.phone));
        // GetPatientName is called here without an owner picked first and must answer JSON null.
        Assert.Null(await Suggest(browser, "GetPatientName", "Tom"));

        string code = Db.Unique("X");
        // A single batch seeds one row in each of four lookup tables, all tagged with the same
        // unique text, so every suggestion below can match by it.
        Db.Scalar("INSERT INTO tbl_UnitNames (UnitName) VALUES (@c); INSERT INTO tbl_ItemMaster_Raw (Item_Code, ItemName) VALUES ('R1', @c); INSERT INTO tbl_PartyMaster (PartyName, PartyCode) VALUES (@c, 'P1'); INSERT INTO tbl_PatReg (PAT_OPD_NO, PAT_MOBILE, PAT_NAME) VALUES ('OPD1', '9000', @c)", ("@c", code));
        // Unit suggestions end with the unit's generated id after '#', so a pattern is matched
        // rather than a fixed string.
        Assert.Matches("^" + code + "#\\d+$", (await Suggest(browser, "GetUnitByNameID", code)).Single());
        Assert.Equal(code + "#R1", (await Suggest(browser, "GetRawItem", code)).Single());
        Assert.Equal(code + "#P1", (await Suggest(browser, "GetPartyName", code)).Single());
        // Both lookups go by the patient's name: GetPatient answers mobile#OPD number, and
        // GetPatientNew also appends the name.
        Assert.Equal("9000#OPD1", (await Suggest(browser, "GetPatient", code)).Single());
        Assert.Equal("9000#OPD1#" + code, (await Suggest(browser, "GetPatientNew", code)).Single());
    }
}
