using System.Net;
public class LoginTests
{
    [Fact]
    public async Task LoginPagesShowTheirFormsAndResetReloads()
    {
        var browser = new Browser();
        foreach (var path in new[] { "LoginPage.aspx", "Login.aspx", "LoginPage" })
        {
            var page = await browser.Get(path);
            Assert.Equal(HttpStatusCode.OK, page.Status);
            page.Name("txtUserName");
            page.Name("txtPassword");
        }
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
    }
}
