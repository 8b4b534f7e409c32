/*
 * Drives the second group of speciality consultation forms through a browser session, seeding
 * MySQL rows directly and then checking both the rendered page and the rows written. Species,
 * Visit and Animals build a species with a breed, a patient with a visit to a logged-in doctor,
 * and a farm's animal counts. SaveThenUpdate and PopupAndPrint run the save-then-update and
 * history-popup checks shared by these forms, taking callbacks or extra SET text for each form's
 * own fields. Refusing adds a temporary trigger so the database rejects one change. Refusing and
 * ImageAndBreedlessSpecies are internal, and DoctorDayTests calls both for the medicine form.
 */
using System.Text.RegularExpressions;

// Speciality consultations, part two: DairyForm, LargeAnimalNutrition, SmallAnimalNutrition, PoultryForm, SmallRuminant.
public class ConsultationTwoTests
{
    /// <summary>
    /// Both are taken in UTC as yyyy-MM-dd, the text the date boxes hold and DATE_FORMAT(...,
    /// '%Y-%m-%d') returns, so page and database values compare as plain strings.
    /// </summary>
    static readonly string Today = DateTime.UtcNow.ToString("yyyy-MM-dd"), NextWeek = DateTime.UtcNow.AddDays(7).ToString("yyyy-MM-dd");

    /// <summary>
    /// Runs the insert followed by MySQL's SELECT LAST_INSERT_ID() and converts the scalar to long,
    /// giving each seeding helper the key of the row it just added.
    /// </summary>
    static long Id(string sql, params (string, object)[] args) => Convert.ToInt64(Db.Scalar(sql + "; SELECT LAST_INSERT_ID()", args));

    static Task<(Browser, long)> Doctor(int speciality) => Db.LoggedInDoctor(speciality, "cdoc");

    /// <summary>
    /// Returns the new species' key and hands back the key of its single breed through breed, so a
    /// test can seed a patient or farm animals of that exact pair.
    /// </summary>
    static long Species(string type, out long breed)
    {
        long species = Id("INSERT INTO tbl_SpeciesMaster (Species, SpeciesType) VALUES (@s, @t)", ("@s", Db.Unique("Sp")), ("@t", type));
        breed = Id("INSERT INTO tbl_BreedMaster (Breed, SpeciesID) VALUES (@b, @s)", ("@b", Db.Unique("Br")), ("@s", species));
        return species;
    }

    // A patient (farm when type is "Poultry/Dairy") with today's visit (or an earlier one) to the doctor; returns the visit.
    static long Visit(long doctor, int speciality, string patient, string type, long species = 0, long breed = 0, int daysAgo = 0)
    {
        long owner = Db.NextOwner();
        // The owner name is derived from the patient name, and age 3 and weight '40' are fixed;
        // SmallAnimalNutrition expects to show that weight.
        long id = Id("INSERT INTO tbl_PatientMaster (PatientName, OwnerID, OwnerName, Sex, Age, Weight, SpeciesID, BreedID, PatientType) VALUES (@n, @o, @on, 'Female', 3, '40', @s, @b, @t)",
            ("@n", patient), ("@o", owner), ("@on", "Owner of " + patient), ("@s", species), ("@b", breed), ("@t", type));
        // INSERT ... SELECT copies the department id and name from the speciality's row, so an
        // unknown speciality inserts nothing. VisitDate is today's UTC date minus daysAgo, so 3
        // makes a visit three days old.
        return Id("INSERT INTO tbl_VisitMaster (PatientID, VisitDate, Complaints, DoctorID, Department, DepartmentName, VisitStatus) " +
            "SELECT @p, UTC_DATE() - INTERVAL @d DAY, 'Not eating', @doc, SpecialityID, SpecialityName, 'Pending' FROM tbl_SpecialityMaster WHERE SpecialityID=@sp",
            ("@p", id), ("@d", daysAgo), ("@doc", doctor.ToString()), ("@sp", speciality));
    }

    /// <summary>
    /// The join takes the patient and owner from the visit itself, so the animals belong to that
    /// visit's farm. A visit id with no row adds nothing.
    /// </summary>
    static void Animals(long visit, long species, long breed, int count) =>
        Db.Scalar("INSERT INTO tbl_FirmEntry (PatientID, SpeciesTypeID, BreedID, CountOfAnimal, OwnerID) SELECT v.PatientID, @s, @b, @c, p.OwnerID " +
            "FROM tbl_VisitMaster v JOIN tbl_PatientMaster p ON p.PatientID = v.PatientID WHERE v.VisitID=@v", ("@s", species), ("@b", breed), ("@c", count), ("@v", visit));

    /// <summary>
    /// GROUP_CONCAT joins the column over every row of the visit with commas: one row gives its
    /// value and two give "a,b". A single expected value therefore also proves a single row. Table
    /// and column are spliced into the SQL, so only constants belong here.
    /// </summary>
    static string Col(string table, string column, long visit) => Db.Text($"SELECT GROUP_CONCAT({column}) FROM {table} WHERE VisitID=@v", ("@v", visit));

    /// <summary>
    /// Looks for a button by its rendered markup, name ending in "$" + id followed by value="text",
    /// e.g. $btnSave" value="Update". It relies on that attribute order and on the posted name
    /// ending in the id.
    /// </summary>
    static bool Button(FormPage page, string id, string text) => page.Html.Contains("$" + id + "\" value=\"" + text + "\"");

    // Runs a page action while the database refuses the given change (UPDATE/INSERT) of the visit's rows in a table.
    internal static async Task<FormPage> Refusing(string change, string table, long visit, Func<Task<FormPage>> action)
    {
        // A fresh trigger name per call keeps concurrent or repeated refusals from clashing.
        string trigger = Db.Unique("refuse");
        // The trigger fires before each row change but signals only when the row's VisitID is this
        // visit, so writes for other visits go through. SQLSTATE '45000' raises a user-defined
        // error whose message, 'refused', is the text the tests look for on the page. change must
        // be UPDATE or INSERT, and the table must have a VisitID column.
        Db.Scalar($"CREATE TRIGGER {trigger} BEFORE {change} ON {table} FOR EACH ROW IF NEW.VisitID = {visit} THEN SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'refused'; END IF");
        // finally drops the trigger even when the action throws, so later writes to the table are
        // not refused.
        try { return await action(); }
        finally { Db.Scalar($"DROP TRIGGER {trigger}"); }
    }

    // The form of a visit opens the visit's image by its address on the site; a species without breeds leaves the breed list empty.
    internal static async Task ImageAndBreedlessSpecies(Browser browser, string page, long visit)
    {
        string species = Db.Unique("Sp");
        // This species gets no breed row, which is the breedless case checked below.
        long bare = Id("INSERT INTO tbl_SpeciesMaster (Species, SpeciesType) VALUES (@s, 'Large')", ("@s", species));
        // The image path starts with "~/", and the page must turn it into the site-rooted
        // '/PatientImages/...' address it opens.
        Db.Scalar("INSERT INTO tbl_PatientImages (PatientID, ImageName, ImgPath, VisitID) SELECT PatientID, 'x.png', '~/PatientImages/Pet/x.png', VisitID FROM tbl_VisitMaster WHERE VisitID=@v", ("@v", visit));
        var form = await browser.Get(page + "?VisitID=" + visit);
        // Finds the posted name of a link in the patient-images grid by regex; with one image for
        // the visit, that is this image's link.
        var image = await form.PostBack(Regex.Match(form.Html, "[\\w$]*GridPatientImages\\$ctl\\d+\\$lnkPath").Value);
        Assert.Contains("<script>window.open('/PatientImages/Pet/x.png','_blank');</script>", image.Html);
        // The species is picked on the page loaded before the image post-back, not on the page
        // that post-back returned.
        var breedless = await form.Select("ddlSpeciesType", species).PostBack("ddlSpeciesType");
        Assert.Equal(bare.ToString(), breedless.Value("ddlSpeciesType"));
        // A null value means the breed list has no selected option, as expected for a species
        // without breeds.
        Assert.Null(breedless.Value("ddlBreed"));
    }

    // Fill (the form's own fields), save (insert), reopen and save again (update): one row, changed; the visit attended
    // and the follow-up created once where the form does it.
    static async Task SaveThenUpdate(Browser browser, string page, long visit, string table, string textBox, string column,
        Func<FormPage, Task<FormPage>> fill = null, bool attends = true, bool followUp = true)
    {
        // Every call starts from a freshly loaded form, so the caller's earlier pages do not carry
        // over.
        var form = await browser.Get(page + "?VisitID=" + visit);
        // fill sets the fields peculiar to one form and may post back first, e.g. to reveal fields
        // that only appear after a list choice.
        if (fill != null) form = await fill(form);
        var saved = await form.Set(textBox, "first note").Set("txtFollowUpDate", NextWeek).Click("btnSave");
        // Right after the insert the same page already labels its button Update.
        Assert.True(saved.Shows("added successfully") && Button(saved, "btnSave", "Update"), saved.Text);
        var again = await browser.Get(page + "?VisitID=" + visit);
        // Reloading must again show Update: the form finds the saved row on its own.
        Assert.True(Button(again, "btnSave", "Update"), again.Text);
        Assert.Equal("first note", again.Value(textBox));
        Assert.Equal(NextWeek, again.Value("txtFollowUpDate"));
        Assert.True((await again.Set(textBox, "second note").Click("btnSave")).Shows("added successfully"));
        // One value here means the second save updated the first row. An insert would read "first
        // note,second note".
        Assert.Equal("second note", Col(table, column, visit));
        // Each of these forms keeps the follow-up date in its own FollowUp column too. Db.Text
        // reads one value, so that value must equal next week's date.
        Assert.Equal(NextWeek, Db.Text($"SELECT DATE_FORMAT(FollowUp, '%Y-%m-%d') FROM {table} WHERE VisitID=@v", ("@v", visit)));
        // attends false is for forms that leave the visit Pending, as SmallAnimalNutrition and
        // SmallRuminant do.
        Assert.Equal(attends ? "Attended" : "Pending", Col("tbl_VisitMaster", "VisitStatus", visit));
        // With followUp true, two saves still yield one date, since a second row would add
        // ",date". With followUp false no row may exist and the text must be empty.
        Assert.Equal(followUp ? NextWeek : "", Db.Text("SELECT GROUP_CONCAT(DATE_FORMAT(FollowUpDate, '%Y-%m-%d')) FROM tbl_FollowUp WHERE VisitID=@v", ("@v", visit)));
    }

    // Print goes to the print page; the history popup lists today's and an earlier consultation of the patient (its
    // column and the further SET values given), View loads the earlier one into the form and the popup closes.
    static async Task<FormPage> PopupAndPrint(Browser browser, string page, long visit, string show, string table, string textBox, string column, string set = "")
    {
        // set is appended after the column assignment. For example, ",
        // GivenAlongConcentrates='No'" makes the fragment "TentDiagnosis='earlier note',
        // GivenAlongConcentrates='No'".
        Db.EarlierConsultation(table, visit, column + "='earlier note'" + set);
        var form = await browser.Get(page + "?VisitID=" + visit);
        Assert.EndsWith("/Print.aspx?VisitID=" + visit, (await form.Click("btnPrint")).Url.PathAndQuery);
        // Before show is pressed the popup, and so its close button, is not rendered.
        Assert.DoesNotContain("btnAppointmentPanelClose", form.Html);
        // show is the button name that opens this form's popup: btnShow on most forms,
        // btnAppointment on PoultryForm.
        var popup = await form.Click(show);
        Assert.True(popup.Shows(Today), popup.Text);
        // The earlier consultation is expected behind the last View entry of the popup's list.
        var viewed = await popup.Click(popup.LastName("View"));
        Assert.Equal("earlier note", viewed.Value(textBox));
        var closed = await viewed.Click("btnAppointmentPanelClose");
        Assert.DoesNotContain("btnAppointmentPanelClose", closed.Html);
        Assert.Equal("earlier note", closed.Value(textBox));
        // The returned page holds the earlier consultation, so callers can check that the
        // form-specific fields follow it.
        return closed;
    }

    [Fact]
    public async Task DairyFormShowsTheFarmsAnimalsAndSavesTheConsultation()
    {
        var (browser, doctor) = await Doctor(5);
        // The species type 'Poultry/Dairy' matches the farm patients created below.
        long cow = Species("Poultry/Dairy", out long hf);
        string farm = Db.Unique("Dairy");
        long visit = Visit(doctor, 5, farm, "Poultry/Dairy"), other = Visit(doctor, 5, Db.Unique("Dairy"), "Poultry/Dairy");
        // Each farm gets its own animal count. 777 belongs only to the other farm and must not
        // leak into this one's page.
        Animals(visit, cow, hf, 12);
        Animals(other, cow, hf, 777);
        var form = await browser.Get("DairyForm.aspx?VisitID=" + visit);
        Assert.Equal(farm, form.Value("txtPatientName"));
        // The spaces around 12 keep the check from matching 12 inside longer numbers.
        Assert.True(form.Shows(" 12 ") && !form.Shows("777"), form.Text);
        await SaveThenUpdate(browser, "DairyForm.aspx", visit, "tbl_DairyConsult", "txtAssesment", "Assesment");
        await PopupAndPrint(browser, "DairyForm.aspx", visit, "btnShow", "tbl_DairyConsult", "txtAssesment", "Assesment");
    }

    [Fact]
    public async Task LargeAnimalNutritionSavesTheConsultationWithItsConcentrates()
    {
        var (browser, doctor) = await Doctor(7);
        long visit = Visit(doctor, 7, Db.Unique("Cow"), "Large");
        // Choosing Yes posts back before the concentrate boxes and mineral mix name are set; boxes
        // 1 and 3 are the ticks checked below.
        await SaveThenUpdate(browser, "LargeAnimalNutrition.aspx", visit, "tbl_AnimalNutrition", "txtTentDiagnosis", "TentDiagnosis", async f =>
            (await f.Select("ddlGivenAlongConcentrates", "Yes").PostBack("ddlGivenAlongConcentrates"))
                .Check("chkConcentrateName$1").Check("chkConcentrateName$3").Set("txtMineralMixName", "Agrimin"));
        // This form also copies its tentative diagnosis into the visit's Diagnosis, so the
        // update's text appears there.
        Assert.Equal("second note", Col("tbl_VisitMaster", "Diagnosis", visit)); // the visit's diagnosis is the tentative one
        // The two ticked concentrates are saved as one comma-joined ConcentrateName, and CONCAT_WS
        // with '|' puts the three columns in one string.
        Assert.Equal("Groundnut Cake,Wheat Bran|Yes|Agrimin", Db.Text("SELECT CONCAT_WS('|', ConcentrateName, GivenAlongConcentrates, MineralMixName) FROM tbl_AnimalNutrition WHERE VisitID=@v", ("@v", visit)));
        Assert.Equal("Agrimin", (await browser.Get("LargeAnimalNutrition.aspx?VisitID=" + visit)).Value("txtMineralMixName"));
        // The earlier consultation is seeded with GivenAlongConcentrates='No'.
        var earlier = await PopupAndPrint(browser, "LargeAnimalNutrition.aspx", visit, "btnShow", "tbl_AnimalNutrition", "txtTentDiagnosis", "TentDiagnosis", ", GivenAlongConcentrates='No'");
        // Viewing that 'No' consultation hides the mineral mix box and leaves no concentrate
        // ticked, so View resets fields rather than keeping today's.
        Assert.DoesNotContain("txtMineralMixName", earlier.Html);
        Assert.DoesNotMatch("chkConcentrateName\\$\\d+\" checked", earlier.Html);
    }

    [Fact]
    public async Task SmallAnimalNutritionLoadsThePetAndSavesTheConsultation()
    {
        var (browser, doctor) = await Doctor(8);
        string pet = Db.Unique("Dog");
        long visit = Visit(doctor, 8, pet, "Small");
        var form = await browser.Get("SmallAnimalNutrition.aspx?VisitID=" + visit);
        Assert.Equal(pet, form.Value("txtPatientName"));
        Assert.Equal("40", form.Value("txtWeight"));
        // This form leaves the visit Pending but still creates the follow-up.
        await SaveThenUpdate(browser, "SmallAnimalNutrition.aspx", visit, "tbl_SmallAnimalNutrition", "txtCurrentDietPlan", "CurrentDietPlan", attends: false);
        var print = await (await browser.Get("SmallAnimalNutrition.aspx?VisitID=" + visit)).Click("btnPrint");
        // Only Print is checked here, with no history popup.
        Assert.EndsWith("/Print.aspx?VisitID=" + visit, print.Url.PathAndQuery);
    }

    [Fact]
    public async Task PoultryFormShowsTheFarmsBirdsAndSavesTheConsultation()
    {
        var (browser, doctor) = await Doctor(9);
        // The farm's species type matches the 'Poultry/Dairy' patient created below.
        long hen = Species("Poultry/Dairy", out long leghorn);
        long visit = Visit(doctor, 9, Db.Unique("Poultry"), "Poultry/Dairy");
        Animals(visit, hen, leghorn, 3400);
        var form = await browser.Get("PoultryForm.aspx?VisitID=" + visit);
        Assert.True(form.Shows("3400"), form.Text);
        await SaveThenUpdate(browser, "PoultryForm.aspx", visit, "tbl_PoultryConsult", "txtShedDetails", "ShedDetails",
            f => Task.FromResult(f.Select("ddlBirdsType", "Layer").Check("ddlSecurity$0").Check("ddlSecurity$3").Set("txtLayerVaccination", "Marek")));
        // The two ticked biosecurity items, at indexes 0 and 3, are saved as one comma-joined
        // column.
        Assert.Equal("Layer|Foot Dip,Disinfection|Marek", Db.Text("SELECT CONCAT_WS('|', TypeOfBirds, Biosecurity, LayerVaccination) FROM tbl_PoultryConsult WHERE VisitID=@v", ("@v", visit)));
        var earlier = await PopupAndPrint(browser, "PoultryForm.aspx", visit, "btnAppointment", "tbl_PoultryConsult", "txtShedDetails", "ShedDetails");
        // After viewing the earlier consultation, none of today's biosecurity ticks may remain.
        Assert.DoesNotMatch("ddlSecurity\\$\\d+\" checked", earlier.Html);
    }

    [Fact]
    public async Task SmallRuminantSavesTheConsultationWithItsExaminations()
    {
        var (browser, doctor) = await Doctor(10);
        long goat = Species("Large", out long breed);
        long visit = Visit(doctor, 10, Db.Unique("Goat"), "Large", goat, breed);
        var form = await browser.Get("SmallRuminant.aspx?VisitID=" + visit);
        // The patient's species and breed are pre-selected in the form's lists.
        Assert.Equal(goat.ToString(), form.Value("ddlSpeciesType"));
        Assert.Equal(breed.ToString(), form.Value("ddlBreed"));
        // The form leaves the visit and its follow-ups alone.
        await SaveThenUpdate(browser, "SmallRuminant.aspx", visit, "tbl_Ruminant", "txtTentativeDiag", "TentativeDiag", async f =>
        {
            // btnShow opens the physical-examination popup here rather than the history.
            var exam = await f.Click("btnShow");
            Assert.True(exam.Shows("Rumen Motility"), exam.Text);
            var done = await exam.Select("ddlDetails", "Elevated").Click("btnClose");
            // Closing the popup writes the chosen values into the examination text, with
            // "Temperature:- Elevated" first.
            Assert.StartsWith("Temperature:- Elevated", done.Value("txtPhyExamination"));
            // The first lab exam is ticked, so the saved LabExam is not empty.
            return done.Check("chkLabExam$0");
        }, attends: false, followUp: false);
        // COUNT(*) = 1 shows that the two saves left one row, and that it kept both the
        // examination text and a lab exam.
        Assert.Equal("1", Db.Text("SELECT COUNT(*) FROM tbl_Ruminant WHERE VisitID=@v AND Phy_Examination LIKE 'Temperature:- Elevated%' AND LabExam <> ''", ("@v", visit)));
        // Lab exams of an animal type (the form's Large, and Small) reopen without error and both stay ticked.
        Db.Scalar("UPDATE tbl_Ruminant SET LabExam=(SELECT GROUP_CONCAT(LabExamID ORDER BY LabExamFor DESC) FROM tbl_LabExamMaster WHERE LabExamName IN ('Skin Scraping', 'California Mastitis Test')) WHERE VisitID=@v", ("@v", visit));
        var exams = await browser.Get("SmallRuminant.aspx?VisitID=" + visit);
        // The form must tick each stored id's box: the regex ties checked="checked" to the box
        // whose value is that exam's id.
        foreach (var name in new[] { "California Mastitis Test", "Skin Scraping" })
            Assert.Matches("chkLabExam\\$\\d+\" checked=\"checked\" value=\"" + Db.Text("SELECT LabExamID FROM tbl_LabExamMaster WHERE LabExamName=@n", ("@n", name)) + "\"", exams.Html);
        // The image and breedless-species checks reuse the visit created above.
        await ImageAndBreedlessSpecies(browser, "SmallRuminant.aspx", visit);
        var print = await (await browser.Get("SmallRuminant.aspx?VisitID=" + visit)).Click("btnPrint");
        Assert.EndsWith("/Print.aspx?VisitID=" + visit, print.Url.PathAndQuery);
    }

    // A visit update or follow-up that the database refuses is reported, not shown as saved.
    [Fact]
    public async Task FormsReportAVisitOrFollowUpTheyCouldNotSave()
    {
        // visitUpdated marks the forms that change the visit on save. SmallAnimalNutrition leaves
        // the visit Pending, so only its follow-up insert can be refused.
        foreach (var (page, speciality, type, visitUpdated) in new[] { ("DairyForm.aspx", 5, "Poultry/Dairy", true), ("LargeAnimalNutrition.aspx", 7, "Large", true),
            ("SmallAnimalNutrition.aspx", 8, "Small", false), ("PoultryForm.aspx", 9, "Poultry/Dairy", true) })
        {
            var (browser, doctor) = await Doctor(speciality);
            // Each form is tried against each refusable change: the visit update and the follow-up
            // insert.
            foreach (var (change, table) in visitUpdated ? new[] { ("UPDATE", "tbl_VisitMaster"), ("INSERT", "tbl_FollowUp") } : new[] { ("INSERT", "tbl_FollowUp") })
            {
                // Every refusal uses a new visit, so a row saved in an earlier round cannot turn
                // Save into Update.
                long visit = Visit(doctor, speciality, Db.Unique("Pat"), type);
                // A follow-up date is filled in, so saving does attempt the follow-up insert.
                var form = (await browser.Get(page + "?VisitID=" + visit)).Set("txtFollowUpDate", NextWeek);
                var saved = await Refusing(change, table, visit, () => form.Click("btnSave"));
                // The trigger's message must reach the page and the success text must not. The
                // assertion message names the page and table that failed.
                Assert.True(saved.Shows("refused") && !saved.Shows("added successfully"), page + " " + table + ": " + saved.Text);
            }
        }
    }

    [Fact]
    public async Task AConsultationOfAnEarlierDayIsShownButCannotBeSavedAgain()
    {
        var (browser, doctor) = await Doctor(5);
        // The visit is three days old, so the form should show it without a way to save.
        long visit = Visit(doctor, 5, Db.Unique("Dairy"), "Poultry/Dairy", daysAgo: 3);
        // The consultation row is seeded directly, since the form itself cannot save an earlier
        // day.
        Db.Scalar("INSERT INTO tbl_DairyConsult (PatientID, VisitDate, VisitID, Assesment, FollowUp) SELECT PatientID, VisitDate, VisitID, 'old case', '1900-01-01' FROM tbl_VisitMaster WHERE VisitID=@v", ("@v", visit));
        var form = await browser.Get("DairyForm.aspx?VisitID=" + visit);
        Assert.Equal("old case", form.Value("txtAssesment"));
        Assert.DoesNotContain("btnSave", form.Html);
    }

    [Fact]
    public async Task FormsTurnAwayStrangersAndVisitsThatAreMissingOrMalformed()
    {
        // Without a login the form redirects to the login page.
        Assert.EndsWith("/LoginPage.aspx", (await new Browser().Get("PoultryForm.aspx?VisitID=1")).Url.AbsolutePath);
        var (browser, _) = await Doctor(7);
        foreach (var page in new[] { "DairyForm.aspx", "LargeAnimalNutrition.aspx", "SmallAnimalNutrition.aspx", "PoultryForm.aspx" })
            Assert.EndsWith("/Dashboard.aspx", (await browser.Get(page)).Url.AbsolutePath);
        // The two pages answer a non-numeric VisitID with different texts, and each is pinned as
        // it stands.
        Assert.True((await browser.Get("LargeAnimalNutrition.aspx?VisitID=abc")).Shows("Invalid visit."));
        Assert.True((await browser.Get("DairyForm.aspx?VisitID=abc")).Shows("Input string was not in a correct format"));
    }
}
