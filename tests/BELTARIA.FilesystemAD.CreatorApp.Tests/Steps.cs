/*
 * Builds the test workbook from the template embedded in the app and wraps each user step of the
 * start page as an extension method on Ui. GenerateNames chains Workbook, ChooseExcelFile and
 * CreateDirectories in that order, and ChooseDomains ends in two AddDomain calls. ChooseExcelFile
 * and CreateDirectories swap NextFile or Answer only around their click, so later steps see the
 * earlier value.
 */
using ClosedXML.Excel;
using Xunit;

namespace BELTARIA.FilesystemAd.CreatorApp.Tests;

/// <summary>The test workbook, made from the shipped template, and the steps of "Startseite" as a user runs them.</summary>
internal static class Steps
{
    /// <summary>
    /// Every workbook path lies under this Daten folder inside the test's own folder, so each test
    /// uses separate paths.
    /// </summary>
    public static string Root(this Ui ui) => Path.Combine(ui.Folder, "Daten");

    /// <summary>
    /// Behörden ABC and XYZ, Standorte 01 (BER) and 02 (HH); the root folder Daten with Projekte and
    /// Projekte/Archiv (<paramref name="nested"/>), each row with its T2 counterpart.
    /// </summary>
    public static string Workbook(this Ui ui, bool nested = true, Action<XLWorkbook> change = null)
    {
        // The template is read from the app assembly's embedded resource, so each workbook starts
        // from the shipped sheets.
        using var template = typeof(StartForm).Assembly.GetManifestResourceStream("BELTARIA.FilesystemAd.CreatorApp.Templates.Fileservice_Vorlage.xlsx");
        using var workbook = new XLWorkbook(template);
        // Fill writes from sheet row 2 onward, below the header row: code, name and OU for each
        // entry.
        Fill(workbook.Worksheet("Behörde"), new[] { "ABC", "Amt für Beispiele", "OU=ABC" }, new[] { "XYZ", "Beispielbehörde", "OU=XYZ" });
        Fill(workbook.Worksheet("Standort"), new[] { "01", "BER", "OU=Berlin" }, new[] { "02", "HH", "OU=Hamburg" });
        // Each tuple is one Berechtigungen row: level 0 is the root and deeper levels are
        // subfolders, and rights is a comma-separated list.
        var rows = new List<(int level, string path, string kz, string authority, string location, string rights)>
        {
            (0, ui.Root(), "DAT", "ABC", "01", "V,R"),
            (1, Path.Combine(ui.Root(), "Projekte"), "PRJ", "XYZ", "02", "V,W")
        };
        if (nested)
        {
            rows.Add((2, Path.Combine(ui.Root(), "Projekte", "Archiv"), "ARC", "XYZ", "02", "R"));
        }
        var sheet = workbook.Worksheet("Berechtigungen");
        for (var i = 0; i < rows.Count; i++)
        {
            // Data starts at sheet row 3, so list entry i lands on row 3 + i; only the first row
            // names the server and share in columns 1 and 2.
            var row = sheet.Row(3 + i);
            if (i == 0)
            {
                row.Cell(1).Value = "fs01";
                row.Cell(2).Value = "daten";
            }
            // Columns 3 to 14 describe the row and its T1 side, columns 7, 15 and 16 stay empty,
            // and columns 17 to 20 hold the T2 OU, Behörde, Standort and type GS.
            row.Cell(3).Value = rows[i].level;
            row.Cell(4).Value = Path.GetFileName(rows[i].path);
            row.Cell(5).Value = rows[i].path;
            row.Cell(6).Value = rows[i].kz;
            row.Cell(8).Value = "OU=Gruppen,OU=Fileservice";
            row.Cell(9).Value = rows[i].authority;
            row.Cell(10).Value = rows[i].location;
            row.Cell(11).Value = "LS";
            row.Cell(12).Value = rows[i].rights;
            row.Cell(13).Value = "Ordner " + rows[i].kz;
            row.Cell(14).Value = "Hinweis " + rows[i].kz;
            row.Cell(17).Value = "OU=Fileservice";
            row.Cell(18).Value = rows[i].authority;
            row.Cell(19).Value = rows[i].location;
            row.Cell(20).Value = "GS";
        }
        // change runs after every cell is set, so a test can delete a sheet or blank a cell filled
        // above.
        change?.Invoke(workbook);
        // Each call saves to the same Fileservice.xlsx in the test folder, so a later call
        // overwrites an earlier file.
        var file = Path.Combine(ui.Folder, "Fileservice.xlsx");
        workbook.SaveAs(file);
        return file;
    }

    private static void Fill(IXLWorksheet sheet, params string[][] rows)
    {
        for (var r = 0; r < rows.Length; r++)
        {
            for (var c = 0; c < rows[r].Length; c++)
            {
                // Zero-based indexes map to row r + 2 and column c + 1, so rows[1][2] lands in
                // cell (3, 3).
                sheet.Cell(r + 2, c + 1).Value = rows[r][c];
            }
        }
    }

    /// <summary>"..." and the file in the open dialog.</summary>
    public static void ChooseExcelFile(this Ui ui, string file)
    {
        // Set before the click so the dialog-answering timer picks it up, and reset after so no
        // later dialog receives this path.
        ui.NextFile = file;
        ui.Click("SelectExcelFileButton");
        ui.NextFile = null;
    }

    /// <summary>"Verzeichnisse anlegen" and the answer in the start folder dialog.</summary>
    public static void CreateDirectories(this Ui ui, DialogResult choice, bool local = true)
    {
        // The previous answer is kept and used for every other dialog, so message boxes are still
        // answered as the test arranged.
        var answer = ui.Answer;
        var asked = false;
        ui.Answer = (form, text) =>
        {
            if (form is SelectStartFolderForm)
            {
                asked = true;
                // Checks the local or share radio button by name before returning choice; Single
                // throws if the form lacks that button.
                form.Controls.OfType<RadioButton>().Single(r => r.Name == (local ? "LocalRadioButton" : "ShareRadioButton")).Checked = true;
                return choice;
            }
            return answer(form, text);
        };
        ui.Click("CreateDirectoriesButton");
        // The answer is restored before asserting, and asked fails the test if the start folder
        // dialog never opened.
        ui.Answer = answer;
        Assert.True(asked);
    }

    /// <summary>The Excel steps up to "AD-Gruppennamen generieren".</summary>
    public static string GenerateNames(this Ui ui, bool nested = true, Action<XLWorkbook> change = null)
    {
        var file = ui.Workbook(nested, change);
        ui.ChooseExcelFile(file);
        ui.CreateDirectories(DialogResult.OK);
        ui.Click("GenerateAdGroupNamesButton");
        return file;
    }

    /// <summary>"Neue Domäne hinzufügen", both fields, leaving the domain name field, and "Speichern" if enabled.</summary>
    public static bool AddDomain(this Ui ui, string caption, string domain)
    {
        ui.Click("NewDomainButton");
        ui.Get<TextBox>("DomainCaptionTextBox").Text = caption;
        var domainName = ui.Get<TextBox>("NewDomainTextBox");
        // Focus enters the domain field and then leaves it, so the form's handling on leaving the
        // field runs before Save is read; DoEvents lets those events finish.
        domainName.Focus();
        domainName.Text = domain;
        ui.Get<TextBox>("DomainCaptionTextBox").Focus();
        ui.DoEvents();
        var save = ui.Get<Button>("SaveDomainButton");
        // The return value is Save's state read after the possible click, which the tests treat as
        // whether the entry was accepted.
        if (save.Enabled)
        {
            ui.Click("SaveDomainButton");
        }
        return save.Enabled;
    }

    /// <summary>The domains t1.test and t2.test in the stand-in's store and in the program, chosen on "Startseite".</summary>
    public static void ChooseDomains(this Ui ui, bool t1InStore = true)
    {
        // The directory named in AD_STANDIN_DIR gets one JSON file per domain holding its Sid;
        // with t1InStore false, t1.test gets no file.
        Directory.CreateDirectory(Environment.GetEnvironmentVariable("AD_STANDIN_DIR"));
        foreach (var (domain, sid) in new[] { ("t1.test", "S-1-5-21-1000-1000-1"), ("t2.test", "S-1-5-21-2000-2000-2") })
        {
            if (domain != "t1.test" || t1InStore)
            {
                File.WriteAllText(Path.Combine(Environment.GetEnvironmentVariable("AD_STANDIN_DIR"), domain + ".json"), "{\"Sid\":\"" + sid + "\"}");
            }
        }
        // AddDomain appends in order, so T1 Test is index 0 and T2 Test is index 1 in both
        // selection lists.
        ui.AddDomain("T1 Test", "t1.test");
        ui.AddDomain("T2 Test", "t2.test");
        ui.ShowTabOf(ui.Get<Button>("CreateGroupsInAdButton"));
        ui.Get<ComboBox>("T1DomainSelectionComboBox").SelectedIndex = 0;
        ui.Get<ComboBox>("T2DomainSelectionComboBox").SelectedIndex = 1;
        ui.DoEvents();
    }

    /// <summary>Clicks a button whose step runs in the background and waits for its closing message.</summary>
    public static void RunUntil(this Ui ui, string buttonName, string message, int seconds = 120)
    {
        // Matching messages are counted before the click, so only a new one ends the wait; WaitFor
        // fails once the seconds run out.
        var count = ui.Messages.Count(m => m.Contains(message));
        ui.Click(buttonName);
        ui.WaitFor(() => ui.Messages.Count(m => m.Contains(message)) > count, seconds);
        ui.DoEvents();
    }

    /// <summary>
    /// Flatten yields each node before its children, so AllNodes lists the tree depth-first in
    /// display order.
    /// </summary>
    public static TreeNode[] AllNodes(this TreeView tree) => tree.Nodes.Cast<TreeNode>().SelectMany(Flatten).ToArray();

    private static IEnumerable<TreeNode> Flatten(TreeNode node) => new[] { node }.Concat(node.Nodes.Cast<TreeNode>().SelectMany(Flatten));
}
