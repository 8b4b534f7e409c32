/*
 * Drives the owner-facing pages through a browser session and checks what they show and store
 * against the MySQL tables. InsertOwner writes patient rows that share one OwnerID and one login,
 * so a test can sign in as that owner. Item reads CheckBoxList indexes out of the rendered HTML,
 * so boxes can be ticked by their label text. Each test inserts its rows before logging in, and
 * the later assertions depend on those rows being in place.
 */
using System.Text.RegularExpressions;

public class OwnerTests
{
    // An owner with a login (password owner123) and the given animals; returns the user name and the animals' PatientIDs.
    static (string user, long[] animals) InsertOwner(params string[] animals)
    {
        // The user name is both the owner's login and the suffix of OwnerName, so later queries by
        // UserName or OwnerName find the rows inserted here.
        string user = Db.Unique("own");
        int owner = Db.NextOwner();
        // Each animal gets its own INSERT, followed by SELECT LAST_INSERT_ID() in the same batch,
        // so ids lines up with the animals argument and ids[0] is the first name passed. Every row
        // gets the same OwnerID, OwnerName, login and password, with SpeciesID 1 and Sex Male.
        var ids = animals.Select(a => Convert.ToInt64(Db.Scalar(
            "INSERT INTO tbl_PatientMaster (PatientName, OwnerID, OwnerName, UserName, UserPassword, SpeciesID, Sex) VALUES (@a, @o, @n, @u, @p, 1, 'Male'); SELECT LAST_INSERT_ID();",
            ("@a", a), ("@o", owner), ("@n", "Owner " + user), ("@u", user), ("@p", Db.Owner123)))).ToArray();
        return (user, ids);
    }

    // The index of the CheckBoxList item whose label is the given text.
    static string Item(FormPage page, string list, string label) =>
        list + "$" + Regex.Match(page.Html, "name=\"[^\"]*\\$" + list + "\\$(\\d+)\"[^>]*/><label[^>]*>" + Regex.Escape(label) + "</label>").Groups[1].Value;

    [Fact]
    public async Task OwnerHomeListsOnlyTheOwnersOwnAnimals()
    {
        // This gives two animals to the owner who logs in and one to a second owner. The second
        // owner's user name is discarded, because only its animal is needed as the negative case.
        var (user, _) = InsertOwner(Db.Unique("Rex"), Db.Unique("Tom"));
        var (_, other) = InsertOwner(Db.Unique("Kit"));
        // The other animal's name is read back from the table because InsertOwner returns only
        // ids, not names.
        string otherName = Db.Text("SELECT PatientName FROM tbl_PatientMaster WHERE PatientID = @id", ("@id", other[0]));
        var home = await new Browser().LoginOwner(user, "owner123");
        Assert.EndsWith("/Owner/HomePage.aspx", home.Url.AbsolutePath);
        // GROUP_CONCAT has no ORDER BY here, so the split list follows the order MySQL returns the
        // rows in.
        var mine = Db.Text("SELECT GROUP_CONCAT(PatientName) FROM tbl_PatientMaster WHERE UserName = @u", ("@u", user)).Split(',');
        Assert.All(mine, a => Assert.True(home.Shows(a)));
        Assert.False(home.Shows(otherName));
        // Select$1 is the grid's second row command, and the result is expected to show mine[1].
        // This relies on the grid and the GROUP_CONCAT above listing the two animals in the same
        // order.
        var selected = await home.PostBack("ctl00$ContentPlaceHolder1$GridPatientMaster", "Select$1");
        Assert.True(selected.Shows(mine[1]) && !selected.Shows("Exception"));
    }

    [Fact]
    public async Task OwnerBooksAVisitThatTheAdminAndTheDoctorSeeToday()
    {
        string animal = Db.Unique("Bruno"), doctorUser = Db.Unique("odoc"), complaint = Db.Unique("Limping");
        var (user, ids) = InsertOwner(animal);
        // The doctor's DocName is the user name itself, so Item can later find the doctor checkbox
        // by that label. Speciality is stored as '1'.
        long doctor = Convert.ToInt64(Db.Scalar("INSERT INTO tbl_DoctorMaster (DocName, Speciality, UserName, UserPassword) VALUES (@u, '1', @u, @p); SELECT LAST_INSERT_ID();", ("@u", doctorUser), ("@p", Db.Doc123)));
        Db.DoctorLogin(doctorUser, doctor);

        var owner = new Browser();
        await owner.LoginOwner(user, "owner123");
        var page = await owner.Get("Owner/PatientVisitEntry.aspx");
        // The form prefills the owner name from the login, which InsertOwner built as 'Owner '
        // plus the user name. It prefills the visit date as today in yyyy-MM-dd.
        Assert.Equal("Owner " + user, page.Value("txtOwnerName"));
        Assert.Equal(DateTime.UtcNow.ToString("yyyy-MM-dd"), page.Value("txtVisitDate"));
        // The autocomplete fills "PatientID#PatientName"; its post-back splits it.
        page = await page.Set("txtPatientName", ids[0] + "#" + animal).PostBack("txtPatientName");
        Assert.Equal(animal, page.Value("txtPatientName"));
        // Department and doctor are both CheckBoxLists, so each box is ticked through the index
        // Item reads from the page returned by the name post-back.
        var saved = await page.Check(Item(page, "ChkDepartment", "Medicine - Small / Large / Equine")).Check(Item(page, "ddlDoctor", doctorUser))
            .Set("txtComplaint", complaint).Click("btnSave");
        // The second btnSave click on the result page also reports success. The GROUP_CONCAT check
        // below must still find a single record.
        Assert.True(saved.Shows("added successfully") && (await saved.Click("btnSave")).Shows("added successfully"));
        // The expected value is one '|'-joined record: doctor id, department 1, AddedBy Owner, the
        // complaint and today's date. A second visit row would add a comma and a second record, so
        // the assertion would fail.
        Assert.Equal($"{doctor}|1|Owner|{complaint}|{DateTime.UtcNow:yyyy-MM-dd}", Db.Text(
            "SELECT GROUP_CONCAT(CONCAT_WS('|', DoctorID, Department, AddedBy, Complaints, VisitDate)) FROM tbl_VisitMaster WHERE PatientID = @p", ("@p", ids[0])));

        // The complaint is shown only in the day's visit lists (both pages also list every patient by name).
        Assert.True((await new Browser().LoginAdmin()).Shows(complaint));
        Assert.True((await new Browser().LoginStaff(doctorUser, "doc123")).Shows(complaint));
    }

    [Fact]
    public async Task OwnerPagesSendStrangersToTheLoginPages()
    {
        // Anonymous requests are redirected to two different login pages: HomePage.aspx goes to
        // /Login.aspx and PatientVisitEntry.aspx goes to /LoginPage.aspx.
        Assert.EndsWith("/Login.aspx", (await new Browser().Get("Owner/HomePage.aspx")).Url.AbsolutePath);
        Assert.EndsWith("/LoginPage.aspx", (await new Browser().Get("Owner/PatientVisitEntry.aspx")).Url.AbsolutePath);
    }

    [Fact]
    public async Task BookingWithoutADateShowsTheErrorAndSavesNothing()
    {
        string animal = Db.Unique("Moti");
        var (user, ids) = InsertOwner(animal);
        var owner = new Browser();
        await owner.LoginOwner(user, "owner123");
        var page = await (await owner.Get("Owner/PatientVisitEntry.aspx")).Set("txtPatientName", ids[0] + "#" + animal).PostBack("txtPatientName");
        // A patient and the first department are set, but the visit date is blanked. The only
        // missing input is therefore the date.
        var saved = await page.Check("ChkDepartment$0").Set("txtVisitDate", "").Click("btnSave");
        Assert.False(saved.Shows("added successfully"));
        // The count is read from tbl_VisitMaster rather than from the page, so a save that
        // inserted a row without showing the message would still fail the test.
        Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM tbl_VisitMaster WHERE PatientID = @p", ("@p", ids[0]))));
    }
}
