/*
 * Checks the login pages and the redirects that turn away requests without a session. It then
 * checks that the seeded admin, a doctor and an owner each reach their own home page and that a
 * wrong password is refused. The doctor and owner rows are written straight into the database
 * before each login.
 */
using System.Net;
public class LoginTests
{
    [Fact]
    public async Task LoginPagesShowTheirFormsAndResetReloads()
    {
        var browser = new Browser();
        // Three addresses, one without the .aspx extension, must each serve a page with both
        // credential fields.
        foreach (var path in new[] { "LoginPage.aspx", "Login.aspx", "LoginPage" })
        {
            var page = await browser.Get(path);
            Assert.Equal(HttpStatusCode.OK, page.Status);
            page.Name("txtUserName");
            page.Name("txtPassword");
        }
        // Reset sends the browser back to Login.aspx with the typed name gone; the ?? "" accepts
        // an empty or absent value.
        var reset = await (await browser.Get("Login.aspx")).Set("txtUserName", "x").Click("btnReset");
        Assert.EndsWith("/Login.aspx", reset.Url.AbsolutePath);
        Assert.Equal("", reset.Value("txtUserName") ?? "");
    }

    [Fact]
    public async Task PagesBehindTheMasterPagesSendStrangersToTheLoginPage()
    {
        foreach (var path in new[] { "SymptomsMaster.aspx", "DwormingEntry.aspx" })
        {
            var page = await new Browser().Get(path);
            Assert.EndsWith("/LoginPage.aspx", page.Url.AbsolutePath);
        }
        // A doctor's page posted back after the session has gone (without its cookie) changes nothing.
        var (doctor, id) = await Db.LoggedInDoctor(1, "doc");
        var form = (await doctor.Get("ProfileSettings.aspx")).Set("txtPassword", "stranger1");
        // The new Browser posts the filled form without the doctor's session cookie.
        form.Browser = new Browser();
        Assert.EndsWith("/LoginPage.aspx", (await form.Click("btnSave")).Url.AbsolutePath);
        // The password is left as it was before the post-back.
        Assert.Equal(Db.Doc123, Db.Text("SELECT UserPass FROM tbl_UserMaster WHERE EmpID = @id AND UserRoll = 'Doctor'", ("@id", id)));
    }
}

public class DatabaseLoginTests
{
    [Fact]
    public async Task SeededAdminReachesHomeAndWrongPasswordIsRefused()
    {
        var wrong = await new Browser().LoginStaff("admin", "wrong");
        Assert.True(wrong.Shows("Check User Name and Password"));
        var home = await new Browser().LoginAdmin();
        Assert.EndsWith("/Home.aspx", home.Url.AbsolutePath);
    }

    [Fact]
    public async Task DoctorReachesDashboardWithSpeciality()
    {
        string user = Db.Unique("doc");
        // UserName equals DocName here, and Db.DoctorLogin then writes the login row for the new
        // id.
        var id = Db.Scalar("INSERT INTO tbl_DoctorMaster (DocName, Speciality, UserName, UserPassword) VALUES (@n, '2', @n, @p); SELECT LAST_INSERT_ID();", ("@n", user), ("@p", Db.Doc123));
        Db.DoctorLogin(user, id);
        var browser = new Browser();
        // The wrong password is refused first, and the same browser still logs in with the right
        // one afterwards.
        Assert.True((await browser.LoginStaff(user, "doc124")).Shows("Check User Name and Password"));
        var dashboard = await browser.LoginStaff(user, "doc123");
        Assert.EndsWith("/Dashboard.aspx", dashboard.Url.AbsolutePath);
    }

    [Fact]
    public async Task OwnerReachesOwnerHomeAndWrongPasswordIsRefused()
    {
        string user = Db.Unique("own");
        // Owners log in through a row in tbl_PatientMaster with an owner id from Db.NextOwner, and
        // use LoginOwner rather than LoginStaff.
        Db.Scalar("INSERT INTO tbl_PatientMaster (PatientName, OwnerID, OwnerName, UserName, UserPassword) VALUES ('Tommy', @o, @n, @n, @p)", ("@o", Db.NextOwner()), ("@n", user), ("@p", Db.Owner123));
        var browser = new Browser();
        Assert.True((await browser.LoginOwner(user, "owner")).Shows("Check User Name and Password"));
        var home = await browser.LoginOwner(user, "owner123");
        Assert.EndsWith("/Owner/HomePage.aspx", home.Url.AbsolutePath);
    }
}
