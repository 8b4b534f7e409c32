/*
 * Exercises a doctor's working day: the dashboard and timeline lists, the medicine consultation
 * form and the follow-up examination form, each driven through a logged-in browser over rows
 * seeded directly in MySQL. Doctor, Patient, Visit and FollowUp build the data. A doctor's
 * specialities are stored as a comma list, and a visit's DoctorID as text. Row and Pick find the
 * repeater row that shows a given visit by its visit-id label and build the posted names of its
 * controls. Lab finds a lab exam's check box by the id it posts. Image, refusal and suggestion
 * checks reuse helpers from ConsultationTwoTests and PatientTests.
 */
using System.Text.RegularExpressions;

// The doctor's day: Dashboard, TimeLine, the medicine consultation (MedicineForm) and the follow-up examination (VisitEntry).
public class DoctorDayTests
{
    /// <summary>
    /// The naming-container prefix of the visit repeater's controls; Row appends a row's ctlNN and
    /// the control's id to it.
    /// </summary>
    const string Rows = "ctl00$ContentPlaceHolder1$RepeaterPatientVisit$";
    /// <summary>
    /// Both are taken in UTC as yyyy-MM-dd, the form the date boxes and DATE_FORMAT(...,
    /// '%Y-%m-%d') give, so page and database values compare as text.
    /// </summary>
    static readonly string Today = DateTime.UtcNow.ToString("yyyy-MM-dd"), NextWeek = DateTime.UtcNow.AddDays(7).ToString("yyyy-MM-dd");

    /// <summary>
    /// Runs the insert followed by MySQL's SELECT LAST_INSERT_ID() and converts the scalar to long:
    /// the key of the row just added.
    /// </summary>
    static long Id(string sql, params (string, object)[] args) => Convert.ToInt64(Db.Scalar(sql + "; SELECT LAST_INSERT_ID()", args));

    // A doctor of the given specialities (a comma list, as DoctorMaster saves it), logged in.
    static async Task<(Browser, long, string)> Doctor(string specialities)
    {
        string name = Db.Unique("Dr");
        // The doctor's name doubles as the user name, and the same name with "doc123" is used for
        // the staff login below.
        long doctor = Id("INSERT INTO tbl_DoctorMaster (DocName, Speciality, UserName) VALUES (@n, @s, @n)", ("@n", name), ("@s", specialities));
        Db.DoctorLogin(name, doctor);
        var browser = new Browser();
        await browser.LoginStaff(name, "doc123");
        return (browser, doctor, name);
    }

    // A patient (owner "O" + name) of a new species of the given type with one breed and one body part; returns patient and species.
    static (long, long) Patient(string name, string type = "Large")
    {
        // Each patient gets its own species, so its body part and breed are the only ones of that
        // species.
        long species = Id("INSERT INTO tbl_SpeciesMaster (Species, SpeciesType) VALUES (@s, @t)", ("@s", Db.Unique("Sp")), ("@t", type));
        long breed = Id("INSERT INTO tbl_BreedMaster (Breed, SpeciesID) VALUES ('Local', @s)", ("@s", species));
        // The body part's Details 'Front,Rear' is what MedicineForm expands into "Front:-" and
        // "Rear:-" lines under "• Part" + name.
        Db.Scalar("INSERT INTO tbl_SpeciesPartDetails (SpeciesID, SpeciesPartName, Details) VALUES (@s, @n, 'Front,Rear')", ("@s", species), ("@n", "Part" + name));
        // The owner name is "O" + name, the form the patient search in the dashboard and the owner
        // suggestions look for. The tuple returns the patient key first and the species key
        // second.
        return (Id("INSERT INTO tbl_PatientMaster (PatientName, OwnerID, OwnerName, Sex, Age, Weight, SpeciesID, BreedID) VALUES (@n, @o, @w, 'Female', 4, '300', @s, @b)",
            ("@n", name), ("@o", Db.NextOwner()), ("@w", "O" + name), ("@s", species), ("@b", breed)), species);
    }

    /// <summary>
    /// INSERT ... SELECT copies the department from the speciality's row, so an unknown speciality
    /// inserts nothing. daysAgo moves VisitDate back from today's UTC date.
    /// </summary>
    static long Visit(long patient, long doctor, int speciality, string complaint, int daysAgo = 0) =>
        Id("INSERT INTO tbl_VisitMaster (PatientID, VisitDate, Complaints, DoctorID, Department, DepartmentName, VisitStatus) " +
           "SELECT @p, UTC_DATE() - INTERVAL @d DAY, @c, @doc, SpecialityID, SpecialityName, 'Pending' FROM tbl_SpecialityMaster WHERE SpecialityID=@sp",
           ("@p", patient), ("@d", daysAgo), ("@c", complaint), ("@doc", doctor.ToString()), ("@sp", speciality));

    /// <summary>
    /// daysFromNow may be negative, e.g. -2 for a follow-up two days past, which opens read-only.
    /// </summary>
    static long FollowUp(long visit, int daysFromNow, string status) =>
        Id("INSERT INTO tbl_FollowUp (VisitID, FollowUpDate, FollowUpStatus) VALUES (@v, UTC_DATE() + INTERVAL @d DAY, @s)", ("@v", visit), ("@d", daysFromNow), ("@s", status));

    // The posted name of a control in the repeater row that shows the given visit.
    static string Row(FormPage page, long visit, string control) =>
        Rows + Regex.Match(page.Html, "RepeaterPatientVisit_(ctl\\d+)_lblVisitID\">" + visit + "<").Groups[1].Value + "$" + control;

    // Picks a radio button of a row (AutoPostBack): posts its value and the post-back of the list.
    static Task<FormPage> Pick(FormPage page, long visit, string value) => page.Set(Row(page, visit, "View"), value).PostBack(Row(page, visit, "View") + "$0");

    // A lab exam's check box on the form, and the value it posts when ticked.
    static (string, string) Lab(FormPage page, string name)
    {
        // The id is read from the master table, so the box is found by what it posts, not by its
        // position in the list.
        string id = Db.Text("SELECT LabExamID FROM tbl_LabExamMaster WHERE LabExamName=@n", ("@n", name));
        // The regex expects the name attribute directly before the value attribute. It returns the
        // box's posted name and the value a tick sends.
        return (Regex.Match(page.Html, "name=\"([^\"]*chkLabExam\\$\\d+)\" value=\"" + id + "\"").Groups[1].Value, id);
    }

    [Fact]
    public async Task DashboardShowsEachDoctorsVisitsOfTodayAndApprovedFollowUps()
    {
        // alpha holds speciality 1 only. beta holds "4,1", a comma list as saved, and sees visits
        // of both specialities.
        var (alpha, a, aName) = await Doctor("1");
        var (beta, b, bName) = await Doctor("4,1");
        string p = Db.Unique("Pat");
        var (patient, _) = Patient(p);
        string[] c = Enumerable.Range(0, 5).Select(i => Db.Unique("c" + i)).ToArray();
        // Only c[0] fits alpha's dashboard: c[1] is three days old, c[2] is of speciality 7 and
        // c[3] and c[4] are beta's.
        long today = Visit(patient, a, 1, c[0]);
        Visit(patient, a, 1, c[1], daysAgo: 3);
        Visit(patient, a, 7, c[2]);
        Visit(patient, b, 4, c[3]);
        Visit(patient, b, 1, c[4]);
        // Both follow-ups are due today; only the Approved one is expected on the dashboard.
        long approved = FollowUp(today, 0, "Approved"), pending = FollowUp(today, 0, "Pending");

        var page = await alpha.Get("Dashboard.aspx");
        Assert.True(page.Shows(c[0]) && page.Shows(p) && page.Shows(bName), page.Text);
        Assert.False(page.Shows(c[1]) || page.Shows(c[2]) || page.Shows(c[3]) || page.Shows(c[4]));
        // Follow-ups are told apart by their id in a table cell, since they carry no complaint
        // text.
        Assert.Contains("<td>" + approved + "</td>", page.Html);
        Assert.DoesNotContain("<td>" + pending + "</td>", page.Html);

        var several = await beta.Get("Dashboard.aspx");
        Assert.True(several.Shows(c[3]) && several.Shows(c[4]), several.Text);
        // beta sees its own visits of both specialities, but not alpha's visit or alpha's
        // follow-up.
        Assert.False(several.Shows(c[0]) || several.Html.Contains("<td>" + approved + "</td>"));

        // An ASP.NET Calendar posts the chosen day as its count of days from the fixed base day in
        // the code. Three days before today is the day of c[1].
        var day = await page.PostBack("ctl00$ContentPlaceHolder1$Calender1", (DateTime.UtcNow.Date.AddDays(-3) - new DateTime(2000, 1, 1)).Days.ToString());
        Assert.True(day.Shows(c[1]) && !day.Shows(c[0]), day.Text);
        // The "name - Oname" text, as the patient suggestions give it, lists all five visits of
        // the patient whatever their doctor or day.
        var byPatient = await page.Set("txtPatientName", p + " - O" + p).PostBack("txtPatientName");
        Assert.True(c.All(byPatient.Shows), byPatient.Text);
        // Filtering by beta's name shows only beta's visits.
        var byDoctor = await page.Set("txtDoctor", bName).PostBack("txtDoctor");
        Assert.True(byDoctor.Shows(c[3]) && byDoctor.Shows(c[4]) && !byDoctor.Shows(c[0]), byDoctor.Text);
        // A bare patient name must also work: the page answers OK, lists all five visits and keeps
        // the approved follow-up.
        var nameOnly = await page.Set("txtPatientName", p).PostBack("txtPatientName");
        Assert.True(nameOnly.Status == System.Net.HttpStatusCode.OK && c.All(nameOnly.Shows) && nameOnly.Html.Contains("<td>" + approved + "</td>"), nameOnly.Text);

        var admin = new Browser();
        await admin.LoginAdmin();
        Assert.EndsWith("/LoginPage.aspx", (await admin.Get("Dashboard.aspx")).Url.AbsolutePath);
    }

    [Fact]
    public async Task DashboardOpensConsultationFollowUpAndProfile()
    {
        var (browser, doctor, _) = await Doctor("1");
        var (patient, _) = Patient(Db.Unique("Pat"));
        long visit = Visit(patient, doctor, 1, "Cough");
        long followUp = FollowUp(visit, 0, "Approved");
        var page = await browser.Get("Dashboard.aspx");

        // Singleline lets .*? cross lines up to the first book-appointment button after the
        // follow-up's id cell, i.e. that follow-up's own button.
        string open = Regex.Match(page.Html, "<td>" + followUp + "</td>.*?name=\"([^\"]*btnBookAppointment)\"", RegexOptions.Singleline).Groups[1].Value;
        Assert.EndsWith("/VisitEntry.aspx?FollowUpID=" + followUp, (await page.Click(open)).Url.PathAndQuery);
        // Each button is used on the dashboard page itself, so the three navigations do not depend
        // on one another.
        Assert.EndsWith("/PatientProfileView.aspx?PatientID=" + patient, (await page.Click(Row(page, visit, "btnProfile"))).Url.PathAndQuery);
        Assert.EndsWith("/MedicineForm.aspx?VisitID=" + visit, (await Pick(page, visit, "1")).Url.PathAndQuery);
    }

    [Fact]
    public async Task TimeLineShowsTheDoctorsVisitsOfADateAndOpensTheirForm()
    {
        var (browser, doctor, _) = await Doctor("1");
        // A second doctor of the same speciality owns visits that must stay off the first doctor's
        // timeline.
        var (_, other, _) = await Doctor("1");
        var (patient, _) = Patient(Db.Unique("Pat"));
        string now = Db.Unique("now"), before = Db.Unique("before"), others = Db.Unique("other");
        long visit = Visit(patient, doctor, 1, now);
        Visit(patient, doctor, 1, before, daysAgo: 2);
        Visit(patient, other, 1, others);
        string longer = Db.Unique("longer"), shared = Db.Unique("shared");
        // The DoctorID here is the doctor's id with a 9 in front, e.g. 42 becomes 942. Its text
        // contains the id, yet the visit must not be listed, so matching is not by substring.
        Visit(patient, long.Parse("9" + doctor), 1, longer);
        // This visit's DoctorID becomes the list "other,doctor", e.g. "17,42", and it must appear
        // for the doctor named second.
        Db.Scalar("UPDATE tbl_VisitMaster SET DoctorID=@d WHERE VisitID=@v", ("@d", other + "," + doctor), ("@v", Visit(patient, other, 1, shared)));

        var page = await (await browser.Get("TimeLine.aspx")).Set("txtDate", Today).Click("btnSearch");
        Assert.True(page.Shows(now) && !page.Shows(before), page.Text);
        Assert.True(page.Shows(shared) && !page.Shows(longer) && !page.Shows(others), page.Text);
        // Searching two days back lists the earlier visit and not today's.
        var earlier = await page.Set("txtDate", DateTime.UtcNow.AddDays(-2).ToString("yyyy-MM-dd")).Click("btnSearch");
        Assert.True(earlier.Shows(before) && !earlier.Shows(now), earlier.Text);
        // Picks on the today's-date result page, which still holds the visit's row.
        Assert.EndsWith("/MedicineForm.aspx?VisitID=" + visit, (await Pick(page, visit, "1")).Url.PathAndQuery);
        Assert.EndsWith("/LoginPage.aspx", (await (await new Browser().LoginAdmin()).Browser.Get("TimeLine.aspx")).Url.AbsolutePath);
    }

    // Loads the visit, the species' body parts, the animal type's lab exams and the patient's earlier consultation; the exam
    // popup fills the examination; Save inserts (visit attended, next follow-up created), a second Save updates the same row.
    [Fact]
    public async Task MedicineConsultationIsSavedThenUpdated()
    {
        var (browser, doctor, _) = await Doctor("1");
        string p = Db.Unique("Cow"), complaint = Db.Unique("milk"), earlier = Db.Unique("old");
        var (patient, species) = Patient(p);
        // A Small-type patient of another species exists alongside, while the visit's form must
        // still show Large with the cow's species.
        Patient(Db.Unique("Dog"), "Small");
        // The 30-day-old visit carries the earlier consultation that the history popup must list.
        long visit = Visit(patient, doctor, 1, complaint), past = Visit(patient, doctor, 1, "earlier", daysAgo: 30);
        Db.Scalar("INSERT INTO tbl_MedicineEntry (PatientID, VisitID, VisitDate, Treatment, WaterIntake, Rumination, Defecation, Urination, Vaccination, Dworming) " +
            "VALUES (@p, @v, UTC_DATE() - INTERVAL 30 DAY, @t, 'Normal', 'Normal', 'Normal', 'Normal', 'Done', 'Done')", ("@p", patient), ("@v", past), ("@t", earlier));

        var form = await browser.Get("MedicineForm.aspx?VisitID=" + visit);
        Assert.Equal(p, form.Value("txtPatientName"));
        Assert.Equal(complaint, form.Value("txtComplaint"));
        Assert.Equal("Large", form.Value("ddlAnimalType"));
        Assert.Equal(species.ToString(), form.Value("ddlSpeciesType"));
        // The lab exams shown are limited by the animal type: two expected exams appear and Skin
        // Scraping does not.
        Assert.True(form.Shows("Milk yield") && form.Shows("California Mastitis Test") && form.Shows("Complete Blood Count") && !form.Shows("Skin Scraping"), form.Text);
        Assert.Contains("• Part" + p + "\nFront:-\nRear:-\n", form.Value("txtBodyPartDetails"));

        var history = await form.Click("btnAppointment");
        Assert.True(history.Shows(earlier), history.Text);
        // Takes the first View button of the history repeater, which leads to the seeded earlier
        // consultation.
        var viewed = await history.Click(Regex.Match(history.Html, "name=\"([^\"]*RepeaterPatientVisit\\$ctl\\d+\\$View)\"").Groups[1].Value);
        Assert.Equal(earlier, viewed.Value("txtTreatment"));
        // After closing, the popup's close button is no longer rendered.
        Assert.DoesNotContain("btnAppointmentPanelClose", (await viewed.Click("btnAppointmentPanelClose")).Html);

        // The examination popup is opened on a fresh load, so the history view above leaves
        // nothing behind.
        var exam = await (await browser.Get("MedicineForm.aspx?VisitID=" + visit)).Click("btnShow");
        // Finds the repeater row labelled Rumen Motility, so its details list can be chosen by
        // posted name.
        string rumen = Regex.Match(exam.Html, "RepeaterPhyExam_(ctl\\d+)_lblPhyExamination\">Rumen Motility<").Groups[1].Value;
        var examined = await exam.Select("ctl00$ContentPlaceHolder1$RepeaterPhyExam$" + rumen + "$ddlDetails", "Reduced").Click("btnClose");
        Assert.Contains("Rumen Motility:- Reduced\n", examined.Value("txtPhyExamination"));
        Assert.DoesNotContain("btnClose", examined.Html);

        // Ticking a box means posting its name with its value, which is what the later Set calls
        // do.
        var (cmt, cmtId) = Lab(examined, "California Mastitis Test");
        var (cbc, cbcId) = Lab(examined, "Complete Blood Count");
        var saved = await examined.Set(cmt, cmtId).Set(cbc, cbcId).Set("txtTentativeDiag", "Mastitis").Set("txtTreatment", "Antibiotic").Set("txtFollowUpDate", NextWeek).Click("btnSave");
        Assert.True(saved.Shows("added successfully"), saved.Text);
        // The second save goes from the page the first save returned, not a reload, and must still
        // update the same row.
        var again = await saved.Set("txtTreatment", "Antibiotic 5 days").Click("btnSave");
        Assert.True(again.Shows("added successfully"), again.Text);

        // A single Treatment value proves one medicine row for the visit; a second insert would
        // add a comma-joined value.
        Assert.Equal("Antibiotic 5 days", Db.Text("SELECT GROUP_CONCAT(Treatment) FROM tbl_MedicineEntry WHERE VisitID=@v", ("@v", visit)));
        Assert.Contains("Rumen Motility:- Reduced", Db.Text("SELECT Phy_Examination FROM tbl_MedicineEntry WHERE VisitID=@v", ("@v", visit)));
        // Saving marks the visit Attended and copies the tentative diagnosis into the visit's
        // Diagnosis.
        Assert.Equal("Attended|Mastitis", Db.Text("SELECT CONCAT(VisitStatus, '|', Diagnosis) FROM tbl_VisitMaster WHERE VisitID=@v", ("@v", visit)));
        // One follow-up, for next week and Pending, after two saves.
        Assert.Equal(NextWeek + " Pending", Db.Text("SELECT GROUP_CONCAT(DATE_FORMAT(FollowUpDate, '%Y-%m-%d'), ' ', FollowUpStatus) FROM tbl_FollowUp WHERE VisitID=@v", ("@v", visit)));

        var reopened = await browser.Get("MedicineForm.aspx?VisitID=" + visit);
        Assert.Contains("$btnSave\" value=\"Update\"", reopened.Html);
        Assert.Equal("Antibiotic 5 days", reopened.Value("txtTreatment"));
        Assert.Equal(NextWeek, reopened.Value("txtFollowUpDate"));
        // Exactly the two ticked lab exams come back checked on reload.
        Assert.Equal(2, Regex.Matches(reopened.Html, "chkLabExam\\$\\d+\" checked=\"checked\"").Count);
        string department = Db.Text("SELECT SpecialityName FROM tbl_SpecialityMaster WHERE SpecialityID=1");
        // The dashboard row shows the complaint, the department read from the speciality master
        // and the status in that order, separated only by whitespace.
        Assert.Matches(Regex.Escape(complaint) + "\\s+" + Regex.Escape(department) + "\\s+Attended", (await browser.Get("Dashboard.aspx")).Text);
        Assert.EndsWith("/Print.aspx?VisitID=" + visit, (await reopened.Click("btnPrint")).Url.PathAndQuery);
        var popup = await reopened.Click("btnAppointment");
        var pastViewed = await popup.Click(Regex.Match(popup.Html, "name=\"([^\"]*RepeaterPatientVisit\\$ctl\\d+\\$View)\"").Groups[1].Value);
        Assert.Equal(earlier, pastViewed.Value("txtTreatment"));
        // Viewing the earlier consultation clears today's lab exam ticks.
        Assert.DoesNotMatch("chkLabExam\\$\\d+\" checked", pastViewed.Html);
    }

    // An image opens by its address on the site; a species without breeds leaves the breed list empty; a visit update
    // or follow-up that the database refuses is reported, not shown as saved.
    [Fact]
    public async Task MedicineFormOpensImagesTakesABreedlessSpeciesAndReportsWhatItCouldNotSave()
    {
        var (browser, doctor, _) = await Doctor("1");
        // Item1 is the patient's key from the (patient, species) tuple.
        await ConsultationTwoTests.ImageAndBreedlessSpecies(browser, "MedicineForm.aspx", Visit(Patient(Db.Unique("Pat")).Item1, doctor, 1, "Cough"));
        foreach (var (change, table) in new[] { ("UPDATE", "tbl_VisitMaster"), ("INSERT", "tbl_FollowUp") })
        {
            // Every refusal uses a fresh patient and visit, so no earlier save turns Save into
            // Update.
            long refused = Visit(Patient(Db.Unique("Pat")).Item1, doctor, 1, "Cough");
            var page = (await browser.Get("MedicineForm.aspx?VisitID=" + refused)).Set("txtFollowUpDate", NextWeek);
            var saved = await ConsultationTwoTests.Refusing(change, table, refused, () => page.Click("btnSave"));
            // The trigger's message must reach the page, and the success text must not.
            Assert.True(saved.Shows("refused") && !saved.Shows("added successfully"), table + ": " + saved.Text);
        }
    }

    // The owner and patient boxes suggest "id#name" from AutoComplete.asmx; the ids picked there are the ones saved.
    [Fact]
    public async Task MedicineFormTakesTheOwnerAndPatientPickedFromTheirSuggestions()
    {
        var (browser, doctor, _) = await Doctor("1");
        string p = Db.Unique("Pat"), treatment = Db.Unique("typed");
        var (other, _) = Patient(Db.Unique("Pat"));
        var (patient, _) = Patient(p);
        // The visit belongs to another patient, so the ids picked from the suggestions decide what
        // is saved.
        var form = await browser.Get("MedicineForm.aspx?VisitID=" + Visit(other, doctor, 1, "Cough"));
        Assert.True(form.Html.Contains("/AutoComplete.asmx/GetOwnerName") && form.Html.Contains("/AutoComplete.asmx/GetPatientName"), form.Html);
        // Single requires exactly one suggestion for the owner's name, given as "ownerId#name".
        string owner = (await PatientTests.Suggest(browser, "GetOwnerName", "O" + p)).Single();
        Assert.Equal(Db.Text("SELECT OwnerID FROM tbl_PatientMaster WHERE PatientID=@p", ("@p", patient)) + "#O" + p, owner);
        // Posting the owner back is done before the patient suggestion is applied.
        form = await form.Set("txtOwnerName", owner).PostBack("txtOwnerName");
        form = await form.Set("txtPatientName", (await PatientTests.Suggest(browser, "GetPatientName", p)).Single()).PostBack("txtPatientName");
        Assert.Equal(p, form.Value("txtPatientName"));
        var saved = await form.Set("txtTreatment", treatment).Click("btnSave");
        Assert.True(saved.Shows("added successfully"), saved.Text);
        // The medicine row is saved for the picked patient rather than the visit's own patient.
        Assert.Equal(patient.ToString(), Db.Text("SELECT GROUP_CONCAT(PatientID) FROM tbl_MedicineEntry WHERE Treatment=@t", ("@t", treatment)));
    }

    [Fact]
    public async Task MedicineFormIsReadOnlyForAnotherDayAndEmptyForABadVisitID()
    {
        var (browser, doctor, _) = await Doctor("1");
        var (patient, _) = Patient(Db.Unique("Pat"));
        // The day count is measured back from today's UTC date to the fixed day in the code, so
        // the visit falls on exactly that day.
        int daysAgo = (DateTime.UtcNow.Date - new DateTime(2025, 3, 4)).Days;  // a day that reads differently as dd/MM
        long past = Visit(patient, doctor, 1, "old", daysAgo);
        Db.Scalar("INSERT INTO tbl_MedicineEntry (PatientID, VisitID, VisitDate, Treatment, WaterIntake, Rumination, Defecation, Urination, Vaccination, Dworming) " +
            "VALUES (@p, @v, '2025-03-04', 'Fluids', 'Nil', 'Absent', 'Normal', 'Normal', 'Done', 'Done')", ("@p", patient), ("@v", past));

        var old = await browser.Get("MedicineForm.aspx?VisitID=" + past);
        // The date is shown as yyyy-MM-dd, and the saved water intake 'Nil' is selected in its
        // list.
        Assert.Equal("2025-03-04", old.Value("txtVisitDate"));
        Assert.Equal("Fluids", old.Value("txtTreatment"));
        Assert.Equal("Nil", old.Value("ddlWaterIntake"));
        Assert.DoesNotContain("btnSave", old.Html);

        // A non-numeric VisitID loads no patient yet leaves an empty form whose button still reads
        // Save.
        var bad = await browser.Get("MedicineForm.aspx?VisitID=12x");
        Assert.Equal("", bad.Value("txtPatientName"));
        Assert.Contains("$btnSave\" value=\"Save\"", bad.Html);
        Assert.EndsWith("/LoginPage.aspx", (await (await new Browser().LoginAdmin()).Browser.Get("MedicineForm.aspx?VisitID=" + past)).Url.AbsolutePath); // via Dashboard, which is for doctors only
    }

    [Fact]
    public async Task FollowUpExaminationIsRecordedAndKeepsTheNextDateOnASecondSave()
    {
        var (browser, doctor, _) = await Doctor("1");
        string p = Db.Unique("Pat");
        var (patient, _) = Patient(p);
        long visit = Visit(patient, doctor, 1, "Cough", daysAgo: 5);
        long followUp = FollowUp(visit, 0, "Approved");

        // The follow-up is due today for a visit five days old, so the form is editable and shows
        // both dates.
        var form = await browser.Get("VisitEntry.aspx?FollowUpID=" + followUp);
        Assert.Equal(p, form.Value("txtPatientName"));
        Assert.Equal(DateTime.UtcNow.AddDays(-5).ToString("yyyy-MM-dd"), form.Value("txtVisitDate"));
        Assert.Equal(Today, form.Value("txtFollowUpDate"));
        var saved = await form.Set("txtHistory", "Better").Set("txtPhyExam", "Chest clear").Set("txtNotes", "Owner happy")
            .Set("txtTreatment", "Syrup").Set("txtAdvice", "Rest").Set("txtNextFollowUp", NextWeek).Click("btnSave");
        Assert.True(saved.Shows("added successfully"), saved.Text);

        var again = await browser.Get("VisitEntry.aspx?FollowUpID=" + followUp);
        // The next follow-up date saved the first time is loaded again.
        Assert.Equal(NextWeek, again.Value("txtNextFollowUp"));
        Assert.True((await again.Set("txtAdvice", "Rest, warm water").Click("btnSave")).Shows("added successfully"));
        // CONCAT_WS joins the row's columns with '|'. The notes box is stored as Discussion, and
        // FollowUpDate stays today while NextFollowUp holds next week.
        Assert.Equal($"Better|Chest clear|Owner happy|Syrup|Rest, warm water|{NextWeek}|{Today}", Db.Text("SELECT CONCAT_WS('|', History, PhyExamination, Discussion, " +
            "Treatment, Advice, DATE_FORMAT(NextFollowUp, '%Y-%m-%d'), DATE_FORMAT(FollowUpDate, '%Y-%m-%d')) FROM tbl_FollowUp WHERE FollowUpID=@f", ("@f", followUp)));
        // Print of a follow-up leads to its own print page, keyed by the follow-up id.
        Assert.EndsWith("/FollowUpPrint.aspx?FollowUpID=" + followUp, (await again.Click("btnPrint")).Url.PathAndQuery);
    }

    [Fact]
    public async Task FollowUpOfAnotherDayIsReadOnlyAndABadIDIsRefused()
    {
        var (browser, doctor, _) = await Doctor("1");
        var (patient, _) = Patient(Db.Unique("Pat"));
        // A follow-up two days past on a visit nine days old.
        long followUp = FollowUp(Visit(patient, doctor, 1, "Cough", daysAgo: 9), -2, "Approved");

        var old = await browser.Get("VisitEntry.aspx?FollowUpID=" + followUp);
        Assert.Equal(DateTime.UtcNow.AddDays(-2).ToString("yyyy-MM-dd"), old.Value("txtFollowUpDate"));
        Assert.DoesNotContain("btnSave", old.Html);
        // A non-numeric FollowUpID is answered with a message.
        Assert.True((await browser.Get("VisitEntry.aspx?FollowUpID=7a")).Shows("Invalid FollowUpID."));
        // Without a FollowUpID the doctor is sent to the dashboard.
        Assert.EndsWith("/Dashboard.aspx", (await browser.Get("VisitEntry.aspx")).Url.AbsolutePath);
    }
}
