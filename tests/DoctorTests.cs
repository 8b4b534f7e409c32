/*
 * Drives the doctor pages over HTTP, as the admin or as a doctor, and checks each outcome both in
 * the returned HTML and in the database through Db. AddDoctor fills DoctorMaster the way the admin
 * does. InsertDoctor writes a doctor row and its login straight into the tables, so a test can
 * start from a state the page would leave. Grid rows are found by the doctor id in a cell, and
 * that row's __doPostBack Select link is then replayed with the same target and argument. Names
 * come from Db.Unique and mobiles are random, and rows are later looked up by those names.
 */
using System.Text.RegularExpressions;

public class DoctorTests
{
    /// <summary>
    /// Bytes of a small PNG image, used for every photo and signature upload; the signature test
    /// reads the stored file back and expects exactly these bytes.
    /// </summary>
    static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");
    /// <summary>
    /// A ten-digit mobile: "98" then eight random digits from 10000000 to 99999998, since Next's
    /// upper bound is exclusive. Substring(6, 4) is therefore the last four digits and Substring(5,
    /// 5) the last five.
    /// </summary>
    static string Mobile() => "98" + Random.Shared.Next(10000000, 99999999);

    // DoctorMaster as the admin fills it: name, address, mobile, specialities (item indexes), MSVC number, then Save.
    static async Task<FormPage> AddDoctor(Browser admin, string name, string mobile, params int[] specialities)
    {
        var page = (await admin.Get("DoctorMaster.aspx")).Set("txtDoctorName", name).Set("txtDocAddress", "Pune").Set("txtMobNum", mobile).Set("txtMSVCRegistrationNumber", "MSVC-" + mobile);
        // Each speciality is a checkbox index turned into a field name such as ddlspeciality$0.
        // The page returned is the one after Save, which callers may click again.
        foreach (int i in specialities) page.Check("ddlspeciality$" + i);
        return await page.Click("btnSave");
    }

    /// <summary>
    /// Finds the doctor by exact name, so each test's names must not repeat an existing doctor's.
    /// </summary>
    static long DoctorId(string name) => Convert.ToInt64(Db.Scalar("SELECT DoctorID FROM tbl_DoctorMaster WHERE DocName = @n", ("@n", name)));

    // A doctor with a login, as DoctorMaster leaves one, whose password is doc123.
    static (string user, long id) InsertDoctor(string name, string mobile = "")
    {
        string user = Db.Unique("dr");
        // Writes the doctor with the fixed speciality '1'/'Medicine' and the stored password
        // Db.Doc123. LAST_INSERT_ID() runs in the same command text and so returns this insert's
        // id.
        long id = Convert.ToInt64(Db.Scalar("INSERT INTO tbl_DoctorMaster (DocName, DocMobileNo, Speciality, Spnames, UserName, UserPassword) VALUES (@n, @m, '1', 'Medicine', @u, @p); SELECT LAST_INSERT_ID();",
            ("@n", name), ("@m", mobile), ("@u", user), ("@p", Db.Doc123)));
        // Adds the login row that belongs to the new id, so LoginStaff with doc123 can open it.
        Db.DoctorLogin(user, id);
        return (user, id);
    }

    [Fact]
    public async Task AdminAddsDoctorWithPhotoAndSignatureThenUpdatesAndTheDoctorLogsIn()
    {
        var admin = new Browser();
        await admin.LoginAdmin();
        // file is the name without its spaces, the base name the uploads are expected under: first
        // = X makes name "Dr. X Patil" and file "Dr.XPatil".
        string first = Db.Unique("Ab"), name = "Dr. " + first + " Patil", mobile = Mobile(), file = "Dr." + first + "Patil";
        var page = (await admin.Get("DoctorMaster.aspx")).Set("txtDoctorName", name);
        // The photo is uploaded before Save, with only the name filled in; the upper-case .PNG is
        // expected back as a lower-case .png.
        page = await page.File("ImageUpload", "face.PNG", Png).Click("btnImageUpload");
        Assert.Contains("src=\"/DocImages/" + file + ".png\"", page.Html);
        page = await page.File("UploadDigiSignPath", "sign.png", Png).Click("btnSigUpload");
        Assert.Contains("src=\"/DocImages/" + file + "_Sign.png\"", page.Html);
        // Fetches the stored signature over HTTP and requires the uploaded bytes unchanged.
        Assert.Equal(Png, await admin.GetBytes("DocImages/" + file + "_Sign.png"));
        page = await page.Set("txtDocAddress", "Pune").Set("txtMobNum", mobile).Set("txtMSVCRegistrationNumber", "MSVC-1").Check("ddlspeciality$0").Check("ddlspeciality$1").Click("btnSave");

        Assert.True(page.Shows("Doctor added successfully"));
        // The expected user name is the first five characters of first plus the mobile's last four
        // digits. For example, first "Abcde9" and mobile 9812345678 give "Abcde5678".
        string user = first.Substring(0, 5) + mobile.Substring(6, 4);
        Assert.Equal(user, page.Value("txtUserName"));
        string password = page.Value("txtPassword");
        Assert.NotEqual(user, password);
        long id = DoctorId(name);
        // Checkbox indexes 0 and 1 are stored as ids "1,2" with their names. The photo and
        // signature file names follow, all joined with | by CONCAT_WS.
        Assert.Equal("1,2|Medicine - Small / Large / Equine,Exotic Birds - Small|" + file + ".png|" + file + "_Sign.png",
            Db.Text("SELECT CONCAT_WS('|', Speciality, Spnames, DocImage, DigiSignPath) FROM tbl_DoctorMaster WHERE DoctorID = @id", ("@id", id)));
        // The login is in tbl_UserMaster, with the password the page shows, stored as Encrypt gives it (the login procedure compares that).
        Assert.Equal("1", Db.Text("SELECT COUNT(*) FROM tbl_UserMaster WHERE UserName = @u AND UserRoll = 'Doctor' AND EmpID = @id AND UserPass <> @p", ("@u", user), ("@id", id), ("@p", password)));
        // A fresh Browser has no admin cookie, so this login rests only on the new credentials.
        Assert.EndsWith("/Dashboard.aspx", (await new Browser().LoginStaff(user, password)).Url.AbsolutePath);

        // The grid lists the doctor once the page is opened again; select and update the mobile and the password.
        var list = await admin.Get("DoctorMaster.aspx");
        // Takes the single row with a cell holding exactly this id. The ">" and "<" around the id
        // keep id 12 from matching 112, and Single throws if no row or several rows match.
        string row = Regex.Matches(list.Html, "<tr[^>]*>.*?</tr>", RegexOptions.Singleline).Select(m => m.Value).Single(r => r.Contains(">" + id + "<"));
        Assert.Contains(user, row);
        // In the raw HTML the link's quotes are &#39;. Group 1 is the post-back target and group 2
        // the Select$n argument.
        var link = Regex.Match(row, "__doPostBack\\(&#39;(.*?)&#39;,&#39;(Select\\$\\d+)&#39;\\)");
        var selected = await list.PostBack(link.Groups[1].Value, link.Groups[2].Value);
        Assert.Equal(name, selected.Value("txtDoctorName"));
        Assert.Contains("src=\"/DocImages/" + file + "_Sign.png\"", selected.Html);
        // Saving a selected doctor updates that doctor, yet the page still shows the "added"
        // message.
        var updated = await selected.Set("txtMobNum", "9811122233").Set("txtPassword", "secret7").Click("btnSave");
        Assert.True(updated.Shows("Doctor added successfully"));
        // The signature file name survives an update that uploads nothing new.
        Assert.Equal("9811122233|" + file + "_Sign.png", Db.Text("SELECT CONCAT_WS('|', DocMobileNo, DigiSignPath) FROM tbl_DoctorMaster WHERE DoctorID = @id", ("@id", id)));

        var dashboard = await new Browser().LoginStaff(user, "secret7");
        Assert.EndsWith("/Dashboard.aspx", dashboard.Url.AbsolutePath);
    }

    [Fact]
    public async Task SecondDoctorWithTheSameGeneratedUserNameGetsTheAtForm()
    {
        var admin = new Browser();
        await admin.LoginAdmin();
        string first = Db.Unique("Cd"), mobile = Mobile(), user = first.Substring(0, 5) + mobile.Substring(6, 4);
        // Save is clicked again on the page AddDoctor returns, and the count below still expects a
        // single row for this name.
        Assert.True((await (await AddDoctor(admin, first + " One", mobile, 0)).Click("btnSave")).Shows("Doctor added successfully"));
        Assert.Equal("1", Db.Text("SELECT COUNT(*) FROM tbl_DoctorMaster WHERE DocName = @n", ("@n", first + " One")));
        // The same last eight digits behind another prefix: 9812345678 becomes 9712345678, so both
        // doctors produce the same generated user name.
        var second = await AddDoctor(admin, first + " Two", "97" + mobile.Substring(2), 2);
        // The clash puts @ between the name part and the digits, e.g. "Cdxyz@5678".
        Assert.Equal(first.Substring(0, 5) + "@" + mobile.Substring(6, 4), second.Value("txtUserName"));
        // The first doctor's login keeps the plain form without @.
        Assert.Equal(user, Db.Text("SELECT UserName FROM tbl_UserMaster WHERE EmpID = @id AND UserRoll = 'Doctor'", ("@id", DoctorId(first + " One"))));
        var login = await new Browser().LoginStaff(first.Substring(0, 5) + "@" + mobile.Substring(6, 4), second.Value("txtPassword"));
        Assert.EndsWith("/Dashboard.aspx", login.Url.AbsolutePath);
    }

    [Fact]
    public async Task DoctorMasterRefusesNonImageUploadsAndSavesShortMobileNumbers()
    {
        var admin = new Browser();
        await admin.LoginAdmin();
        string name = Db.Unique("Ef");
        // A .txt file name is refused even though its bytes are a PNG.
        var page = await (await admin.Get("DoctorMaster.aspx")).Set("txtDoctorName", name).File("ImageUpload", "cv.txt", Png).Click("btnImageUpload");
        Assert.True(page.Shows("Please upload image files only"));
        Assert.DoesNotContain("/DocImages/" + name, page.Html);
        // A five-digit mobile still saves. The count then expects exactly one row for the name,
        // since the refused upload created none.
        var shortNumber = await AddDoctor(admin, name, "12345", 0);
        Assert.True(shortNumber.Shows("Doctor added successfully"));
        Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM tbl_DoctorMaster WHERE DocName = @n", ("@n", name))));
    }

    [Fact]
    public async Task SelectingDoctorsInTurnShowsEachOnesOwnSpecialities()
    {
        var admin = new Browser();
        await admin.LoginAdmin();
        string first = Db.Unique("Sp");
        // Three doctors: One with boxes 0 and 1, Two with box 2, and None inserted straight into
        // the table with an empty Speciality and no login.
        await AddDoctor(admin, first + " One", Mobile(), 0, 1);
        var two = await AddDoctor(admin, first + " Two", Mobile(), 2);
        long none = Convert.ToInt64(Db.Scalar("INSERT INTO tbl_DoctorMaster (DocName, Speciality) VALUES (@n, ''); SELECT LAST_INSERT_ID();", ("@n", first + " None")));
        // Does the same row lookup and Select post-back as the first test, starting from any page
        // that shows the grid.
        async Task<FormPage> Select(FormPage list, long id)
        {
            string row = Regex.Matches(list.Html, "<tr[^>]*>.*?</tr>", RegexOptions.Singleline).Select(m => m.Value).Single(r => r.Contains(">" + id + "<"));
            var link = Regex.Match(row, "__doPostBack\\(&#39;(.*?)&#39;,&#39;(Select\\$\\d+)&#39;\\)");
            return await list.PostBack(link.Groups[1].Value, link.Groups[2].Value);
        }

        // One is selected and then Two, from the page One's selection returned, so Two's boxes
        // must replace One's rather than add to them. An unchecked box reads as a null Value.
        var page = await Select(await Select(await admin.Get("DoctorMaster.aspx"), DoctorId(first + " One")), DoctorId(first + " Two"));
        Assert.Null(page.Value("ddlspeciality$0"));
        Assert.Null(page.Value("ddlspeciality$1"));
        Assert.NotNull(page.Value("ddlspeciality$2"));
        // An empty Speciality must clear box 2, which was left checked by Two.
        page = await Select(page, none);
        Assert.Equal(first + " None", page.Value("txtDoctorName"));
        Assert.Null(page.Value("ddlspeciality$2"));

        // Updating a doctor selected right after another was added keeps the selected doctor's own password.
        string OnePass() => Db.Text("SELECT UserPass FROM tbl_UserMaster WHERE EmpID = @id AND UserRoll = 'Doctor'", ("@id", DoctorId(first + " One")));
        // Snapshot of One's stored login password. Selecting One from the page returned by adding
        // Two, then saving, must leave it unchanged.
        string before = OnePass();
        Assert.True((await (await Select(two, DoctorId(first + " One"))).Click("btnSave")).Shows("Doctor added successfully"));
        Assert.Equal(before, OnePass());
    }

    [Fact]
    public async Task DoctorChangesPasswordAndSignatureOnProfileSettings()
    {
        string name = Db.Unique("Gh");
        var (user, id) = InsertDoctor(name, Mobile());
        var doctor = new Browser();
        await doctor.LoginStaff(user, "doc123");
        var page = await doctor.Get("ProfileSettings.aspx");
        Assert.Equal(name, page.Value("txtDoctorName"));
        Assert.Equal(user, page.Value("txtUserName"));
        // The signature is uploaded from the profile page, then the same form is saved with a new
        // password.
        page = await page.File("UploadDigiSignPath", "s.PNG", Png).Click("btnSigUpload");
        var saved = await page.Set("txtPassword", "newpass9").Click("btnSave");
        Assert.True(saved.Shows("Doctor added successfully"));
        // The stored signature name is the doctor name plus _Sign.png, with the .PNG upload ending
        // in lower-case .png.
        Assert.Equal(name + "_Sign.png", Db.Text("SELECT DigiSignPath FROM tbl_DoctorMaster WHERE DoctorID = @id", ("@id", id)));

        // After the change the old password is refused and only the new one logs in.
        Assert.True((await new Browser().LoginStaff(user, "doc123")).Shows("Check User Name and Password"));
        Assert.EndsWith("/Dashboard.aspx", (await new Browser().LoginStaff(user, "newpass9")).Url.AbsolutePath);
        // The doctor's own browser is still signed in after saving and sees the new signature.
        Assert.Contains("src=\"/DocImages/" + name + "_Sign.png\"", (await doctor.Get("ProfileSettings.aspx")).Html);

        // A doctor with no speciality stored gets the profile loaded for updating.
        var (bare, bareId) = InsertDoctor(Db.Unique("Ij"));
        // Blanks the '1' that InsertDoctor stored, giving the empty value the profile page must
        // still load.
        Db.Scalar("UPDATE tbl_DoctorMaster SET Speciality = '' WHERE DoctorID = @id", ("@id", bareId));
        var other = new Browser();
        await other.LoginStaff(bare, "doc123");
        Assert.Equal(bare, (await other.Get("ProfileSettings.aspx")).Value("txtUserName"));
    }

    [Fact]
    public async Task UpdateDoctorRegeneratesUserNamesAndGivesAClashTheAtForm()
    {
        // Five characters from Db.Unique form the name part, and user adds the mobile's last five
        // digits. For example, "Qabcd" with 9812345678 gives "Qabcd45678".
        string first = Db.Unique("Q").Substring(0, 5), mobile = Mobile(), user = first + mobile.Substring(5, 5);
        var (_, one) = InsertDoctor("Dr. " + first + " One", mobile);
        // One holds that name in advance; as in the first test, the "Dr. " prefix plays no part in
        // the expected name. Two, with the same mobile, must then clash.
        Db.Scalar("UPDATE tbl_DoctorMaster SET UserName = @u WHERE DoctorID = @id", ("@u", user), ("@id", one));
        var (_, two) = InsertDoctor(first + " Two", mobile);
        // Three has no mobile and Four a five-digit one. For both the expected name is the @ form
        // with the doctor's id in place of digits.
        var (_, three) = InsertDoctor(first + " Three");
        var (_, four) = InsertDoctor(first + " Four", "12345");

        Assert.EndsWith("/LoginPage.aspx", (await new Browser().Get("UpdateDoctor.aspx")).Url.AbsolutePath);
        // One still has the InsertDoctor password here, before the admin opens the page.
        Assert.Equal(Db.Doc123, Db.Text("SELECT UserPassword FROM tbl_DoctorMaster WHERE DoctorID = @id", ("@id", one)));
        var admin = new Browser();
        await admin.LoginAdmin();
        // Only opening the page as admin is done; the checks below expect the user names
        // regenerated by then.
        var page = await admin.Get("UpdateDoctor.aspx");
        Assert.Equal(System.Net.HttpStatusCode.OK, page.Status);
        string Stored(long id) => Db.Text("SELECT UserName FROM tbl_DoctorMaster WHERE DoctorID = @id", ("@id", id));
        Assert.Equal(user, Stored(one));
        Assert.Equal(first + "@" + mobile.Substring(5, 5), Stored(two));
        Assert.Equal(first + "@" + three, Stored(three));
        Assert.Equal(first + "@" + four, Stored(four));
        // The password is random, shown beside the user name and stored encrypted: a login given that stored value opens with it.
        string password = Regex.Match(page.Text, Regex.Escape(Stored(two)) + " / (\\w+)").Groups[1].Value;
        Assert.NotEqual(Stored(two), password);
        // Copies Two's regenerated name and stored password into its login row. The login below
        // then succeeds only if the stored value is the encrypted form of the printed password.
        Db.Scalar("UPDATE tbl_UserMaster u JOIN tbl_DoctorMaster d ON d.DoctorID = u.EmpID SET u.UserName = d.UserName, u.UserPass = d.UserPassword WHERE d.DoctorID = @id", ("@id", two));
        Assert.EndsWith("/Dashboard.aspx", (await new Browser().LoginStaff(Stored(two), password)).Url.AbsolutePath);
    }
}
