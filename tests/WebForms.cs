/*
 * Helpers that drive the running Web Forms site and its MariaDB database for tests. A Browser
 * holds one cookie-carrying HttpClient, so a login made through it applies to every later request.
 * Each response becomes a FormPage, which parses its form's inputs, textareas and selects into the
 * name/value list a browser would post. Set, Check, Select and File edit that list, and Click or
 * PostBack send it to the form's action and return the next FormPage. Db opens a fresh connection
 * per statement to seed rows and read back what pages saved.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using MySqlConnector;

// Drives the started site as a browser would: GET a page, post its form back with the
// hidden __VIEWSTATE/__EVENTVALIDATION fields and the button or __EVENTTARGET.
public class Browser
{
    /// <summary>
    /// SITE_URL takes precedence; otherwise a local address on WEB_PORT, default 8080. The trailing
    /// slash makes relative paths such as "Print.aspx?VisitID=1" resolve under the root.
    /// </summary>
    public static readonly string Root = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("WEB_PORT") ?? "8080") + "/";
    /// <summary>
    /// One cookie container per Browser keeps its session. The default handler follows redirects.
    /// </summary>
    readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Root) };

    public async Task<FormPage> Get(string path)
    {
        var response = await client.GetAsync(path);
        return await FormPage.Read(this, response);
    }

    /// <summary>
    /// Unlike Get, this throws on a non-success status.
    /// </summary>
    public async Task<byte[]> GetBytes(string path) => await client.GetByteArrayAsync(path);

    internal async Task<FormPage> Post(Uri url, HttpContent content) => await FormPage.Read(this, await client.PostAsync(url, content));

    public async Task<FormPage> LoginStaff(string user, string password)
    {
        // Staff sign in on LoginPage.aspx, and owners on Login.aspx below; both use the same
        // control IDs.
        var page = await Get("LoginPage.aspx");
        return await page.Set("txtUserName", user).Set("txtPassword", password).Click("btnSubmit");
    }

    public Task<FormPage> LoginAdmin() => LoginStaff("admin", "admin123");

    public async Task<FormPage> LoginOwner(string user, string password)
    {
        var page = await Get("Login.aspx");
        return await page.Set("txtUserName", user).Set("txtPassword", password).Click("btnSubmit");
    }
}

/// <summary>
/// One response seen as a page. Its field list belongs to this page alone, and the editing methods
/// return the same page so calls can chain before a post.
/// </summary>
public class FormPage
{
    public Browser Browser;
    public Uri Url;
    public string Html;
    public HttpStatusCode Status;
    public string ContentType;
    public HttpResponseHeaders Headers;
    public byte[] Bytes;
    /// <summary>
    /// A list rather than a dictionary, because a name can repeat, such as several ticked boxes
    /// that share one name. Set and Check reduce a name to one entry.
    /// </summary>
    readonly List<KeyValuePair<string, string>> fields = new();
    /// <summary>
    /// Files to upload, keyed by posted name. Any entry switches the post to multipart.
    /// </summary>
    readonly Dictionary<string, (string file, byte[] data)> files = new();

    internal static async Task<FormPage> Read(Browser browser, HttpResponseMessage response)
    {
        // RequestMessage.RequestUri is the last URI after any redirects.
        var page = new FormPage { Browser = browser, Url = response.RequestMessage.RequestUri, Status = response.StatusCode, Headers = response.Headers };
        page.Bytes = await response.Content.ReadAsByteArrayAsync();
        page.ContentType = response.Content.Headers.ContentType?.MediaType ?? "";
        // A PDF is kept only as Bytes. With Html empty, ParseFields finds no form and Text is
        // empty.
        page.Html = page.ContentType.Contains("pdf") ? "" : System.Text.Encoding.UTF8.GetString(page.Bytes);
        page.ParseFields();
        return page;
    }

    static string Attr(string tag, string name)
    {
        // Needs whitespace before the attribute and double quotes around its value. Returns the
        // entity-decoded value, or null when the attribute is absent.
        var m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    void ParseFields()
    {
        // The greedy match spans from the first <form to the last </form>; a page without a form
        // yields no fields.
        var form = Regex.Match(Html, "<form[^>]*>(.*)</form>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
        string body = form.Success ? form.Groups[1].Value : "";
        foreach (Match m in Regex.Matches(body, "<input[^>]*>", RegexOptions.IgnoreCase))
        {
            string tag = m.Value, name = Attr(tag, "name"), type = (Attr(tag, "type") ?? "text").ToLower();
            // Skips what a browser would not post: unnamed, button-like, file and disabled inputs.
            if (name == null || type is "submit" or "button" or "image" or "file" || Regex.IsMatch(tag, "\\sdisabled", RegexOptions.IgnoreCase)) continue;
            // Unticked check boxes and radios are left out, as a browser leaves them out.
            if (type is "checkbox" or "radio" && !Regex.IsMatch(tag, "\\schecked", RegexOptions.IgnoreCase)) continue;
            // A ticked box or radio without a value posts "on"; other inputs without a value post
            // an empty string.
            fields.Add(new(name, Attr(tag, "value") ?? (type is "checkbox" or "radio" ? "on" : "")));
        }
        foreach (Match m in Regex.Matches(body, "<textarea([^>]*)>(.*?)</textarea>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            if (Attr(m.Groups[1].Value, "name") is string name)
                fields.Add(new(name, WebUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'))));
        foreach (Match m in Regex.Matches(body, "<select([^>]*)>(.*?)</select>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
        {
            if (Attr(m.Groups[1].Value, "name") is not string name || Regex.IsMatch(m.Groups[1].Value, "\\sdisabled")) continue;
            var options = Regex.Matches(m.Groups[2].Value, "<option[^>]*>", RegexOptions.IgnoreCase).Select(o => o.Value).ToList();
            // Takes the first option marked selected, or else the first option, as a browser
            // would.
            var selected = options.FirstOrDefault(o => Regex.IsMatch(o, "\\sselected", RegexOptions.IgnoreCase)) ?? options.FirstOrDefault();
            // A select with no options adds nothing. An option without a value attribute adds a
            // null value.
            if (selected != null) fields.Add(new(name, Attr(selected, "value")));
        }
    }

    // A control's posted name from its ID: "txtName" finds "ctl00$ContentPlaceHolder1$txtName".
    public string Name(string id)
    {
        // Scans every name attribute on the page in order, so when two controls match, the earlier
        // one wins.
        foreach (Match m in Regex.Matches(Html, "\\sname=\"([^\"]*)\"", RegexOptions.IgnoreCase))
        {
            string name = WebUtility.HtmlDecode(m.Groups[1].Value);
            if (name == id || name.EndsWith("$" + id)) return name;
        }
        throw new InvalidOperationException("no control " + id + " on " + Url);
    }

    // The posted name of the last control with this ID (a repeater's last row).
    public string LastName(string id) => Regex.Matches(Html, "\\sname=\"([^\"]*\\$" + id + ")\"").Last().Groups[1].Value;

    /// <summary>
    /// Resolves the posted name first, so an unknown ID throws. A known control with no field gives
    /// null.
    /// </summary>
    public string Value(string id) => fields.LastOrDefault(f => f.Key == Name(id)).Value;

    public FormPage Set(string id, string value)
    {
        string name = Name(id);
        // Removing every earlier value leaves the control with exactly one value.
        fields.RemoveAll(f => f.Key == name);
        fields.Add(new(name, value));
        return this;
    }

    // Ticks a check box (or an item of a CheckBoxList: "chkList$2").
    public FormPage Check(string id, bool on = true)
    {
        string name = Name(id);
        // Unticking only removes the entry, since a missing entry is how an unticked box is
        // posted.
        fields.RemoveAll(f => f.Key == name);
        // A browser posts the box's value attribute (CheckBoxList items carry their item value), else "on".
        var box = Regex.Match(Html, "<input[^>]*\\sname=\"" + Regex.Escape(name) + "\"[^>]*>");
        if (on) fields.Add(new(name, Attr(box.Value, "value") ?? "on"));
        return this;
    }

    // Picks an option of a select by its visible text.
    public FormPage Select(string id, string text)
    {
        string name = Name(id);
        var select = Regex.Match(Html, "<select[^>]*name=\"" + Regex.Escape(name) + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
        // Options must carry a value attribute before their text. First throws when no option's
        // decoded, trimmed text equals text.
        var option = Regex.Matches(select.Groups[1].Value, "<option[^>]*value=\"([^\"]*)\"[^>]*>([^<]*)</option>")
            .First(o => WebUtility.HtmlDecode(o.Groups[2].Value).Trim() == text);
        return Set(id, WebUtility.HtmlDecode(option.Groups[1].Value));
    }

    public FormPage File(string id, string fileName, byte[] data)
    {
        // Keyed by posted name, so a second file for the same control replaces the first.
        files[Name(id)] = (fileName, data);
        return this;
    }

    /// <summary>
    /// The button's name, posted with a dummy value, tells the server which button was clicked.
    /// </summary>
    public Task<FormPage> Click(string buttonId) => Submit(new() { new(Name(buttonId), "x") });

    // A post-back raised by a control (AutoPostBack, LinkButton, grid command): __doPostBack(target, argument).
    public Task<FormPage> PostBack(string targetId, string argument = "") =>
        Submit(new() { new("__EVENTTARGET", Regex.IsMatch(targetId, "[$]") ? targetId : Name(targetId)), new("__EVENTARGUMENT", argument) });

    /// <summary>
    /// Both Click and PostBack end here with their extra pairs. A PostBack target that already
    /// holds '$' is posted as given; other targets are resolved by Name.
    /// </summary>
    async Task<FormPage> Submit(List<KeyValuePair<string, string>> extra)
    {
        // Parsed hidden __EVENTTARGET and __EVENTARGUMENT fields are dropped, so only the values
        // in extra are posted. The page's own list is left unchanged.
        var all = fields.Where(f => f.Key != "__EVENTTARGET" && f.Key != "__EVENTARGUMENT").Concat(extra).ToList();
        HttpContent content;
        // The body is URL-encoded unless a file was attached. Then every field becomes a multipart
        // part, with null values sent as empty strings, and each file goes as an octet-stream part
        // with its file name.
        if (files.Count == 0) content = new FormUrlEncodedContent(all);
        else
        {
            var multi = new MultipartFormDataContent();
            foreach (var f in all) multi.Add(new StringContent(f.Value ?? ""), f.Key);
            foreach (var f in files)
            {
                var part = new ByteArrayContent(f.Value.data);
                part.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                multi.Add(part, f.Key, f.Value.file);
            }
            content = multi;
        }
        var form = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"", RegexOptions.IgnoreCase);
        // The action is resolved against the page's URL. Without an action, the form posts back to
        // the current path and query.
        var action = new Uri(Url, form.Success ? WebUtility.HtmlDecode(form.Groups[1].Value) : Url.PathAndQuery);
        return await Browser.Post(action, content);
    }

    // The text of the page, tags removed: for reading labels and grids.
    public string Text => WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Html, "<script.*?</script>|<input[^>]*type=\"hidden\"[^>]*>", "", RegexOptions.Singleline), "<[^>]+>", " "));

    /// <summary>
    /// Text drops scripts and hidden inputs, turns each tag into a space, then decodes entities, so
    /// &amp;lt; reads as '&lt;'. A phrase with a tag inside it will therefore not be found.
    /// </summary>
    public bool Shows(string text) => Text.Contains(text);
}

// The database behind the replacement, for checking what a page saved and for rows a test needs beforehand.
public static class Db
{
    static readonly string Connection = "Server=127.0.0.1;Port=" + (Environment.GetEnvironmentVariable("MARIADB_PORT") ?? "3307") + ";User ID=vet;Password=vet;Database=VetHospital;AllowUserVariables=true";

    public static object Scalar(string sql, params (string, object)[] args)
    {
        // A new connection per call means session state such as LAST_INSERT_ID() or SET sql_mode
        // holds only within one sql string.
        using var con = new MySqlConnection(Connection);
        con.Open();
        using var cmd = new MySqlCommand(sql, con);
        foreach (var (name, value) in args) cmd.Parameters.AddWithValue(name, value);
        // Returns the first column of the first row. For "INSERT ...; SELECT LAST_INSERT_ID()" the
        // insert returns no rows, so the result is the new ID.
        return cmd.ExecuteScalar();
    }

    /// <summary>
    /// A NULL or a missing row comes back as an empty string.
    /// </summary>
    public static string Text(string sql, params (string, object)[] args) => Convert.ToString(Scalar(sql, args));

    // Passwords as SvEncryptionManager.Encrypt stores them.
    public const string Doc123 = "gexTjJUsRm8jWe2sU82wGw==";
    public const string Owner123 = "a3F6dzAVWHU8Dl3F4kWgfQ==";

    // The staff login of a doctor row, with the password "doc123".
    public static void DoctorLogin(string user, object doctorId) =>
        Scalar("INSERT INTO tbl_UserMaster (UserName, UserPass, UserRoll, EmpID) VALUES (@u, @p, 'Doctor', @d)", ("@u", user), ("@p", Doc123), ("@d", doctorId));

    // A new doctor of one speciality, logged in: (browser, DoctorID).
    public static async Task<(Browser, long)> LoggedInDoctor(int speciality, string prefix)
    {
        string user = Unique(prefix);
        // DocName and UserName are both set to the unique user name.
        long doctor = Convert.ToInt64(Scalar("INSERT INTO tbl_DoctorMaster (DocName, Speciality, UserName) VALUES (@u, @s, @u); SELECT LAST_INSERT_ID()", ("@u", user), ("@s", speciality.ToString())));
        DoctorLogin(user, doctor);
        var browser = new Browser();
        await browser.LoginStaff(user, "doc123");
        return (browser, doctor);
    }

    // A consultation of the visit's patient 30 days back in a form's table, with the given "Column='value'" list.
    public static void EarlierConsultation(string table, long visit, string values) =>
        Scalar($"INSERT INTO {table} SET PatientID=(SELECT PatientID FROM tbl_VisitMaster WHERE VisitID=@v), VisitID=0, VisitDate=UTC_DATE() - INTERVAL 30 DAY, {values}", ("@v", visit));

    // An owner number no other owner has, as the pages number new owners.
    public static int NextOwner() => Convert.ToInt32(Scalar("SELECT COALESCE(MAX(OwnerID), 0) + 1 FROM tbl_PatientMaster"));

    /// <summary>
    /// Appends six hex digits of a new GUID, such as "pdoc" plus six digits, which makes name
    /// clashes between runs unlikely.
    /// </summary>
    public static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 6);
}
