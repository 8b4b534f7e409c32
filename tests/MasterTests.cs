/*
 * Covers the admin master pages end to end: each item is saved, picked back from the page's grid,
 * changed and removed, with the database checked after the steps. Row is the shared grid helper.
 * It decodes the HTML, finds the first row with a cell whose whole text is the given value, and
 * replays that row's Select or Delete post-back. This lets a test move between grids on one page,
 * from a species to its parts or breeds. The breed and vaccine tests insert their species with
 * NewSpecies.
 */
using System.Net;
using System.Text.RegularExpressions;

// Admin masters: departments, specialities, species with body parts, breeds, medicines, vaccines.
public class MasterTests
{
    // Clicks the Select (or Delete) link of the grid row that has a cell with this text.
    static Task<FormPage> Row(FormPage page, string cell, string command = "Select")
    {
        // HtmlDecode turns the encoded quotes of the __doPostBack links back into the ' the link
        // pattern expects. The cell must hold exactly the text, apart from surrounding white
        // space.
        foreach (Match tr in Regex.Matches(WebUtility.HtmlDecode(page.Html), "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline))
            if (Regex.IsMatch(tr.Value, "<td[^>]*>\\s*" + Regex.Escape(cell) + "\\s*</td>"))
            {
                // Group 1 is the post-back target and group 2 the command with its row index, such
                // as Select$3.
                var link = Regex.Match(tr.Value, "__doPostBack\\('([^']*)','(" + command + "\\$\\d+)'\\)");
                return page.PostBack(link.Groups[1].Value, link.Groups[2].Value);
            }
        // When no row has the cell, the exception names both the text and the page.
        throw new InvalidOperationException("no row " + cell + " on " + page.Url);
    }

    static async Task<Browser> Admin()
    {
        var browser = new Browser();
        await browser.LoginAdmin();
        return browser;
    }

    /// <summary>
    /// Inserts a species of type Small and returns its id, for tests that only need one to exist.
    /// </summary>
    static int NewSpecies(string name) =>
        Convert.ToInt32(Db.Scalar("INSERT INTO tbl_SpeciesMaster (Species, SpeciesType) VALUES (@n, 'Small'); SELECT LAST_INSERT_ID()", ("@n", name)));

    [Theory]
    [InlineData("DepartmentMaster", "Department", "tbl_DepartmentMaster", "DepartmentName")]
    [InlineData("SpecialityMaster", "Speciality", "tbl_SpecialityMaster", "SpecialityName")]
    [InlineData("MedicineMaster", "Medicine", "tbl_MedicineMaster", "MedicineName")]
    public async Task AnItemIsAddedSelectedFromTheGridUpdatedAndDeleted(string page, string item, string table, string column)
    {
        var browser = await Admin();
        // The text box name follows the column, e.g. txtDepartmentName; renamed adds a "b" so the
        // update can be told from the original.
        string name = Db.Unique(item), renamed = name + "b", box = "txt" + column;
        var form = (await browser.Get(page + ".aspx")).Set(box, name);
        // Only the medicine page has a dose box, and the dose is checked again after the item is
        // selected.
        if (item == "Medicine") form.Set("txtDose", "5 ml twice a day");
        // Save is clicked twice, and the count below still expects one row for the name.
        Assert.True((await (await form.Click("btnSave")).Click("btnSave")).Shows(item + " added successfully"));
        Assert.Equal("1", Db.Text($"SELECT COUNT(*) FROM {table} WHERE {column} = @a", ("@a", name)));

        form = await Row(await browser.Get(page + ".aspx"), name);
        Assert.Equal(name, form.Value(box));
        if (item == "Medicine") Assert.Equal("5 ml twice a day", form.Value("txtDose"));
        var saved = await form.Set(box, renamed).Click("btnSave");
        Assert.True(saved.Shows(item + " added successfully"));
        if (item == "Medicine") Assert.True(saved.Shows(renamed));
        // SUM over a comparison counts the matching rows. "0,1" therefore means the old name is
        // gone and the new one is there once, so the row was updated in place.
        Assert.Equal("0,1", Db.Text($"SELECT CONCAT(SUM({column} = @a), ',', SUM({column} = @b)) FROM {table}", ("@a", name), ("@b", renamed)));

        form = await Row(await browser.Get(page + ".aspx"), renamed);
        var deleted = await form.Click("btnDelete");
        Assert.True(deleted.Shows(item + " Deleted successfully"));
        if (item == "Medicine") Assert.False(deleted.Shows(renamed));
        Assert.Equal("0", Db.Text($"SELECT COUNT(*) FROM {table} WHERE {column} = @b", ("@b", renamed)));
        // A fresh load of the page no longer lists the deleted name.
        Assert.False((await browser.Get(page + ".aspx")).Shows(renamed));
    }

    [Fact]
    public async Task ASpeciesIsSavedWithItsTypeAndPartsAndAPartIsEditedLater()
    {
        var browser = await Admin();
        string name = Db.Unique("Species");
        var form = (await browser.Get("SpeciesMaster.aspx")).Set("txtSpeciesName", name).Select("ddlSpeciesType", "Large");
        // Each Add puts a part into the page's parts grid before anything is saved; Save then
        // writes the species with both parts.
        form = await form.Set("txtPartName", "Head").Set("txtPartDetails", "Skull").Click("btnAdd");
        form = await form.Set("txtPartName", "Leg").Set("txtPartDetails", "Four").Click("btnAdd");
        Assert.True(form.Shows("Head") && form.Shows("Leg"));
        form = await form.Click("btnSave");
        Assert.True(form.Shows("Species added successfully"));
        // A second Save updates the species and its parts instead of adding them again.
        Assert.True((await form.Click("btnSave")).Shows("Species added successfully"));
        // The join gives one distinct species and two rows, so neither Save doubled the species or
        // its parts.
        Assert.Equal("1,2", Db.Text("SELECT CONCAT(COUNT(DISTINCT s.SpeciesID), ',', COUNT(*)) FROM tbl_SpeciesMaster s JOIN tbl_SpeciesPartDetails p ON p.SpeciesID = s.SpeciesID WHERE s.Species = @n", ("@n", name)));
        string id = Db.Text("SELECT SpeciesID FROM tbl_SpeciesMaster WHERE Species = @n AND SpeciesType = 'Large'", ("@n", name));

        form = await Row(await browser.Get("SpeciesMaster.aspx"), name);
        Assert.Equal("Large", form.Value("ddlSpeciesType"));
        // Row now searches the parts grid of the same page and selects the Leg part.
        form = await Row(form, "Leg");
        Assert.Equal("Four", form.Value("txtPartDetails"));
        // Add applies the edit to the selected part, and Save then writes it.
        form = await (await form.Set("txtPartDetails", "Hind legs").Click("btnAdd")).Click("btnSave");
        Assert.True(form.Shows("Hind legs"));
        // Ordered by part id, Leg stays second with its new details, so the edit changed the
        // existing row rather than adding one.
        Assert.Equal("Head:Skull,Leg:Hind legs", Db.Text("SELECT GROUP_CONCAT(CONCAT(SpeciesPartName, ':', Details) ORDER BY SpeciesPartDetailsID) FROM tbl_SpeciesPartDetails WHERE SpeciesID = @s", ("@s", id)));
    }

    [Fact]
    public async Task BreedsOfASpeciesAreAddedEditedAndDeleted()
    {
        var browser = await Admin();
        string species = Db.Unique("Species");
        int speciesId = NewSpecies(species);
        // Picking the species from BreedMaster's grid opens its breeds, and each Add appends one
        // unsaved breed.
        var form = await Row(await browser.Get("BreedMaster.aspx"), species);
        foreach (var breed in new[] { "Alpha", "Beta", "Gamma" })
            form = await form.Set("txtBreedName", breed).Click("btnAdd");
        form = await form.Click("btnSave");
        Assert.EndsWith("/BreedMaster.aspx", form.Url.AbsolutePath);

        // After Save the species must be picked again before one of its breed rows can be
        // selected.
        form = await Row(await Row(form, species), "Beta");
        Assert.Equal("Beta", form.Value("txtBreedName"));
        form = await (await form.Set("txtBreedName", "Bravo").Click("btnAdd")).Click("btnSave");
        // Uses the row's Delete link; Gamma must vanish from the page at once.
        form = await Row(await Row(form, species), "Gamma", "Delete");
        Assert.False(form.Shows("Gamma"));
        Assert.Equal("Alpha,Bravo", Db.Text("SELECT GROUP_CONCAT(Breed ORDER BY BreedID) FROM tbl_BreedMaster WHERE SpeciesID = @s", ("@s", speciesId)));

        // A breed added and deleted before saving, then one added after it: each row keeps its own number.
        form = await Row(await browser.Get("BreedMaster.aspx"), species);
        foreach (var breed in new[] { "Delta", "Echo" })
            form = await form.Set("txtBreedName", breed).Click("btnAdd");
        form = await Row(form, "Delta", "Delete");
        // Delta has been deleted unsaved, Foxtrot is added, then Echo is selected and renamed. The
        // expected result has Echo2 and Foxtrot as separate rows, in that id order, and Delta
        // never saved.
        form = await (await Row(await form.Set("txtBreedName", "Foxtrot").Click("btnAdd"), "Echo")).Set("txtBreedName", "Echo2").Click("btnAdd");
        await form.Click("btnSave");
        Assert.Equal("Alpha,Bravo,Echo2,Foxtrot", Db.Text("SELECT GROUP_CONCAT(Breed ORDER BY BreedID) FROM tbl_BreedMaster WHERE SpeciesID = @s", ("@s", speciesId)));
    }

    [Fact]
    public async Task AVaccineIsAddedForASpeciesAndUpdated()
    {
        var browser = await Admin();
        string species = Db.Unique("Species"), vaccine = Db.Unique("Vaccine");
        int speciesId = NewSpecies(species);
        // Picks the species by its shown name; afterwards the dropdown's value reads as the
        // species id.
        var form = (await browser.Get("VaccineMaster.aspx")).Select("ddlSpeciesType", species).Set("txtVaccineName", vaccine);
        // Save is clicked twice, and the count below still expects one vaccine row.
        Assert.True((await (await form.Click("btnSave")).Click("btnSave")).Shows("Vaccine added successfully"));
        Assert.Equal("1", Db.Text("SELECT COUNT(*) FROM tbl_VaccinationMaster WHERE VaccineName = @v", ("@v", vaccine)));

        form = await Row(await browser.Get("VaccineMaster.aspx"), vaccine);
        Assert.Equal(speciesId.ToString(), form.Value("ddlSpeciesType"));
        form = await form.Set("txtVaccineName", vaccine + "b").Click("btnSave");
        Assert.True(form.Shows(vaccine + "b"));
        // The renamed vaccine keeps its species both on the page and in the table.
        Assert.Equal(speciesId.ToString(), form.Value("ddlSpeciesType"));
        Assert.Equal(speciesId.ToString(), Db.Text("SELECT SpeciesID FROM tbl_VaccinationMaster WHERE VaccineName = @v", ("@v", vaccine + "b")));
        Assert.Equal("0", Db.Text("SELECT COUNT(*) FROM tbl_VaccinationMaster WHERE VaccineName = @v", ("@v", vaccine)));
    }

    [Fact]
    public async Task DeletingWithNothingSelectedAndSavingNoBreedsShowTheErrors()
    {
        var browser = await Admin();
        // Delete with no row selected, and Save on BreedMaster with no species or breeds, must
        // each show the page's error text, matched exactly as the page writes it.
        Assert.True((await (await browser.Get("DepartmentMaster.aspx")).Click("btnDelete")).Shows("Error while  Deleting Department."));
        Assert.True((await (await browser.Get("SpecialityMaster.aspx")).Click("btnDelete")).Shows("Error while  Deleteing Speciality."));
        Assert.True((await (await browser.Get("MedicineMaster.aspx")).Click("btnDelete")).Shows("Error while  Deleteing Medicine."));
        Assert.True((await (await browser.Get("BreedMaster.aspx")).Click("btnSave")).Shows("Error while  adding Breed."));
    }

    [Fact]
    public async Task MasterPagesSendStrangersToTheLoginPage()
    {
        // A new Browser with no session is sent to the login page from each master page.
        foreach (var page in new[] { "DepartmentMaster", "SpecialityMaster", "SpeciesMaster", "BreedMaster", "MedicineMaster", "VaccineMaster" })
            Assert.EndsWith("/LoginPage.aspx", (await new Browser().Get(page + ".aspx")).Url.AbsolutePath);

        // A post-back after the session has gone (sent without the admin's cookie) saves nothing.
        string name = Db.Unique("Department");
        var form = (await (await Admin()).Get("DepartmentMaster.aspx")).Set("txtDepartmentName", name);
        // The new Browser posts the admin's filled form without the admin's cookie.
        form.Browser = new Browser();
        Assert.EndsWith("/LoginPage.aspx", (await form.Click("btnSave")).Url.AbsolutePath);
        // No department with that name was saved.
        Assert.Equal("0", Db.Text("SELECT COUNT(*) FROM tbl_DepartmentMaster WHERE DepartmentName = @n", ("@n", name)));
    }
}
