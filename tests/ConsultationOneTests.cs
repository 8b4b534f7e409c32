// Speciality consultations, part one: ExoticBirds, ExoticReptile, VeterinaryHomeopathy, GynaecForm.
public class ConsultationOneTests
{
    /// <summary>
    /// Computed once in UTC, like UTC_DATE() in the inserted visits, and as yyyy-MM-dd, the text
    /// the follow-up box and DATE_FORMAT below give back.
    /// </summary>
    static readonly string NextWeek = DateTime.UtcNow.AddDays(7).ToString("yyyy-MM-dd");

    /// <summary>
    /// The INSERT returns no result set, so the scalar read is the id from LAST_INSERT_ID(), which
    /// MySQL keeps per connection; both statements go in one command for that reason.
    /// </summary>
    static long Id(string sql, params (string, object)[] args) => Convert.ToInt64(Db.Scalar(sql + "; SELECT LAST_INSERT_ID()", args));

    static Task<(Browser, long)> Doctor(int speciality) => Db.LoggedInDoctor(speciality, "odoc");

    // A patient of a new species (with one breed) of the given type, and a visit of theirs to the doctor; returns the visit.
    static long Visit(long doctor, int speciality, string patient, string type = "Small", int daysAgo = 0, bool breeds = true)
    {
        long species = Id("INSERT INTO tbl_SpeciesMaster (Species, SpeciesType) VALUES (@s, @t)", ("@s", Db.Unique("Sp")), ("@t", type));
        // Without breeds the patient gets BreedID 0 and its species has no breed row.
        long breed = breeds ? Id("INSERT INTO tbl_BreedMaster (Breed, SpeciesID) VALUES (@b, @s)", ("@b", Db.Unique("Br")), ("@s", species)) : 0;
        long id = Id("INSERT INTO tbl_PatientMaster (PatientName, OwnerID, OwnerName, Sex, Age, Weight, SpeciesID, BreedID, PatientType) VALUES (@n, @o, 'Owner', 'Female', 2, '1', @s, @b, @t)",
            ("@n", patient), ("@o", Db.NextOwner()), ("@s", species), ("@b", breed), ("@t", type));
        // The department is copied from tbl_SpecialityMaster, so an unknown speciality id inserts
        // no visit. daysAgo 0 is today; any earlier day makes the forms read-only.
        return Id("INSERT INTO tbl_VisitMaster (PatientID, VisitDate, Complaints, DoctorID, Department, DepartmentName, VisitStatus, TotalBill, Charges) " +
            "SELECT @p, UTC_DATE() - INTERVAL @d DAY, 'Unwell', @doc, SpecialityID, SpecialityName, 'Pending', 600, 600 FROM tbl_SpecialityMaster WHERE SpecialityID=@sp",
            ("@p", id), ("@d", daysAgo), ("@doc", doctor.ToString()), ("@sp", speciality));
    }

    /// <summary>
    /// Table and column are spliced into the SQL and must be fixed names. GROUP_CONCAT joins every
    /// matching row, so a duplicate row fails an equality check; no row gives the empty string the
    /// tests expect.
    /// </summary>
    static string Col(string table, string column, long visit) => Db.Text($"SELECT GROUP_CONCAT({column}) FROM {table} WHERE VisitID=@v", ("@v", visit));

    // Two patients: each consultation saved (insert) with its follow-up, the visit attended; the first reopened, changed and
    // saved again (update); Print goes to the print page; its history popup lists its own consultations only, View loads the
    // earlier one into the form, and the popup closes.
    static async Task Consult(string page, int speciality, string table, string diagBox, string diagColumn, string close, string type = "Small")
    {
        var (browser, doctor) = await Doctor(speciality);
        string first = Db.Unique("Pat"), second = Db.Unique("Pat"), secondDiag = Db.Unique("diag");
        long visit = Visit(doctor, speciality, first, type), other = Visit(doctor, speciality, second, type);
        var form = await browser.Get(page + "?VisitID=" + visit);
        Assert.Equal(first, form.Value("txtPatientName"));
        var saved = await form.Set(diagBox, "first diagnosis").Set("txtTreatment", "rest").Set("txtFollowUpDate", NextWeek).Click("btnSave");
        // A second Save on the returned page must also succeed; the single value checked after the
        // update shows it added no row.
        Assert.True(saved.Shows("added successfully") && (await saved.Click("btnSave")).Shows("added successfully"), saved.Text);
        Assert.Equal("first diagnosis", Col("tbl_VisitMaster", "Diagnosis", visit));
        var form2 = await browser.Get(page + "?VisitID=" + other);
        Assert.Equal(second, form2.Value("txtPatientName"));
        // The second patient's diagnosis must stay out of the first patient's history popup.
        Assert.True((await form2.Set(diagBox, secondDiag).Click("btnSave")).Shows("added successfully"));

        // The earlier row's diagnosis is what View must load; since the table check below still
        // sees one value for this visit, it is not stored under this visit.
        Db.EarlierConsultation(table, visit, diagColumn + "='earlier diagnosis'");
        var again = await browser.Get(page + "?VisitID=" + visit);
        // Once a row exists the Save button reads Update.
        Assert.Contains("$btnSave\" value=\"Update\"", again.Html);
        Assert.Equal("first diagnosis", again.Value(diagBox));
        Assert.Equal(NextWeek, again.Value("txtFollowUpDate"));
        var updated = await again.Set("txtTreatment", "fluids").Click("btnSave");
        Assert.True(updated.Shows("added successfully"), updated.Text);
        Assert.Equal("first diagnosis", Col(table, diagColumn, visit));
        Assert.Equal("fluids", Col(table, "Treatment", visit));
        Assert.Equal("Attended", Col("tbl_VisitMaster", "VisitStatus", visit));
        Assert.Equal(NextWeek, Db.Text("SELECT GROUP_CONCAT(DATE_FORMAT(FollowUpDate, '%Y-%m-%d')) FROM tbl_FollowUp WHERE VisitID=@v", ("@v", visit)));
        // The second patient was saved without a follow-up date, so no follow-up row may exist for
        // that visit.
        Assert.Equal("", Col("tbl_FollowUp", "FollowUpID", other));

        Assert.EndsWith("/Print.aspx?VisitID=" + visit, (await updated.Click("btnPrint")).Url.PathAndQuery);
        Assert.False(updated.Shows("Previous Consultations"));
        var popup = await updated.Click("btnShow");
        Assert.True(popup.Shows("Previous Consultations") && popup.Shows("fluids") && popup.Shows("earlier diagnosis"), popup.Text);
        Assert.False(popup.Shows(secondDiag));
        // The earlier consultation is expected on the last row of the popup.
        var viewed = await popup.Click(popup.LastName("btnView"));
        Assert.Equal("earlier diagnosis", viewed.Value(diagBox));
        var closed = await viewed.Click(close);
        Assert.False(closed.Shows("Previous Consultations"));
        // Closing the popup keeps the viewed consultation in the form.
        Assert.Equal("earlier diagnosis", closed.Value(diagBox));
    }

    [Fact]
    public Task ExoticBirdsConsultation() => Consult("ExoticBirds.aspx", 2, "tbl_ExoticBirds", "txtTentDiag", "TentDiag", "btnAppointmentPanelClose");

    [Fact]
    public Task ExoticReptileConsultation() => Consult("ExoticReptile.aspx", 3, "tbl_ExoticReptile", "txtTentDiag", "TentDiag", "btnAppointmentPanelClose");

    [Fact]
    public Task HomeopathyConsultation() => Consult("VeterinaryHomeopathy.aspx", 4, "tbl_HomeopathicConsult", "txtTentDiag", "TentDiag", "btnClose");

    /// <summary>
    /// Gynaec names its diagnosis box and column differently, and its patient is Large so the
    /// large-animal section shows.
    /// </summary>
    [Fact]
    public Task GynaecConsultation() => Consult("GynaecForm.aspx", 6, "tbl_GynacEntry", "txtTentativeDiag", "TentativeDiag", "btnClose", "Large");

    [Fact]
    public async Task ExoticBirdsKeepsTheSavedEnvironmentDetails()
    {
        var (browser, doctor) = await Doctor(2);
        long visit = Visit(doctor, 2, Db.Unique("Bird"));
        // The save result is not checked; reloading proves the value came back from the database.
        await (await browser.Get("ExoticBirds.aspx?VisitID=" + visit)).Set("txtEnvironmentDetails", "wire cage").Click("btnSave");
        Assert.Equal("wire cage", (await browser.Get("ExoticBirds.aspx?VisitID=" + visit)).Value("txtEnvironmentDetails"));
    }

    /// <summary>
    /// ExoticBirds must stay first: the breedless-species test skips the first page.
    /// </summary>
    static readonly string[] Pages = { "ExoticBirds.aspx", "ExoticReptile.aspx", "VeterinaryHomeopathy.aspx", "GynaecForm.aspx" };

    [Fact]
    public async Task AVisitIdThatIsNotANumberLoadsNoPatient()
    {
        var (browser, _) = await Doctor(2);
        foreach (var page in Pages)
        {
            // A VisitID that is not a number keeps the page, without redirect, and loads no
            // patient.
            var form = await browser.Get(page + "?VisitID=12x");
            Assert.EndsWith("/" + page, form.Url.AbsolutePath);
            Assert.Equal("", form.Value("txtPatientName"));
        }
        Assert.True((await browser.Get("VeterinaryHomeopathy.aspx?VisitID=12x")).Shows("Invalid visit."));
    }

    [Fact]
    public async Task ASpeciesWithoutBreedsLoadsTheVisitAndCanBePicked()
    {
        var (browser, doctor) = await Doctor(2);
        foreach (var page in Pages.Skip(1))
        {
            var form = await browser.Get(page + "?VisitID=" + Visit(doctor, 2, Db.Unique("Nob"), "Large", breeds: false));
            Assert.Equal("2", form.Value("txtAge"));
            // Posting the species list back for a species with no breeds must not fail and must
            // keep the loaded age.
            var picked = await form.PostBack("ddlSpeciesType");
            Assert.True(picked.Status == System.Net.HttpStatusCode.OK && picked.Value("txtAge") == "2", picked.Text);
        }
    }

    [Fact]
    public async Task AnEarlierVisitIsReadOnly()
    {
        var (browser, doctor) = await Doctor(2);
        foreach (var page in Pages)
        {
            // A visit three days old opens read-only: Print stays, Save goes.
            var form = await browser.Get(page + "?VisitID=" + Visit(doctor, 2, Db.Unique("Old"), "Large", daysAgo: 3));
            Assert.DoesNotContain("btnSave", form.Html);
            Assert.Contains("btnPrint", form.Html);
        }
    }

    [Fact]
    public async Task OnlyALoggedInDoctorWithAVisitOpensTheForms()
    {
        var (doctor, _) = await Doctor(2);
        var admin = new Browser();
        await admin.LoginAdmin();
        foreach (var page in Pages)
        {
            Assert.EndsWith("/LoginPage.aspx", (await new Browser().Get(page + "?VisitID=1")).Url.AbsolutePath);
            Assert.EndsWith("/LoginPage.aspx", (await admin.Get(page + "?VisitID=1")).Url.AbsolutePath); // via Dashboard, which is for doctors only
            // Without a VisitID a logged-in doctor is sent back to the Dashboard.
            Assert.EndsWith("/Dashboard.aspx", (await doctor.Get(page)).Url.AbsolutePath);
        }
    }

    [Fact]
    public async Task GynaecShowsTheSectionOfTheAnimalType()
    {
        var (browser, doctor) = await Doctor(6);
        var large = await browser.Get("GynaecForm.aspx?VisitID=" + Visit(doctor, 6, Db.Unique("Cow"), "Large"));
        Assert.Contains("ddlCurStatus", large.Html);
        Assert.DoesNotContain("txtMatingHist", large.Html);
        // Switching the animal type swaps the large-animal status list for the small-animal mating
        // section.
        var small = await large.Select("ddlAnimalType", "Small").PostBack("ddlAnimalType");
        Assert.Contains("txtMatingHist", small.Html);
        Assert.DoesNotContain("ddlCurStatus", small.Html);
    }
}
