/*
 * Runs the Excel steps of the start page end to end: fetching the template, choosing a workbook,
 * editing sheets in the grid, creating the folders from the Berechtigungen rows and generating the
 * AD group names. Each test builds its workbook with Steps.Workbook in its own test folder, and
 * the Ui helper answers the dialogs. The assertions read the message texts collected in
 * Ui.Messages and the state of the form's controls and trees. When a row's folder is missing from
 * the tree, the name-generation step reports it.
 */
using ClosedXML.Excel;
using Xunit;

namespace BELTARIA.FilesystemAd.CreatorApp.Tests;

public class ExcelStepsTests
{
    [Fact]
    public void DownloadedTemplatePassesTheSheetCheck()
    {
        Ui.Run(ui =>
        {
            // NextFile points the save dialog at this path and is reset right after the click, so
            // no later dialog is answered with it.
            var file = Path.Combine(ui.Folder, "Vorlage.xlsx");
            ui.NextFile = file;
            ui.Click("DownLoadExcelTemplateButton");
            ui.NextFile = null;
            Assert.True(File.Exists(file));

            // The saved template must pass the sheet check, so no message contains "fehlen" to
            // list missing sheets.
            ui.ChooseExcelFile(file);
            Assert.Equal(file, ui.Get<TextBox>("ExcelFileTextBox").Text);
            Assert.DoesNotContain(ui.Messages, m => m.Contains("fehlen"));
        });
    }

    [Fact]
    public void ChosenWorkbookIsTakenOnlyWithEverySheet()
    {
        Ui.Run(ui =>
        {
            // With MATRIX deleted, the check names exactly that sheet, refuses the file and keeps
            // the directory button disabled.
            ui.ChooseExcelFile(ui.Workbook(change: workbook => workbook.Worksheet("MATRIX").Delete()));
            Assert.True(ui.Saw("Folgende Tabellen fehlen: MATRIX"));
            Assert.Equal("", ui.Get<TextBox>("ExcelFileTextBox").Text);
            Assert.False(ui.Get<Button>("CreateDirectoriesButton").Enabled);

            var file = ui.Workbook();
            ui.ChooseExcelFile(file);
            Assert.Equal(file, ui.Get<TextBox>("ExcelFileTextBox").Text);
            Assert.True(ui.Get<Button>("CreateDirectoriesButton").Enabled);
            // The sheet list follows the workbook's own sheet order.
            Assert.Equal(new[] { "Berechtigungen", "Gruppenmuster", "MATRIX", "Behörde", "Standort", "FS-Berechtigung" },
                ui.Get<ComboBox>("ExcelSheetsComboBox").Items.Cast<string>());

            // A path that does not exist disables the button again, and restoring the path enables
            // it, so the check follows the text box itself.
            ui.Get<TextBox>("ExcelFileTextBox").Text = file + ".fehlt";
            Assert.False(ui.Get<Button>("CreateDirectoriesButton").Enabled);
            ui.Get<TextBox>("ExcelFileTextBox").Text = file;
            Assert.True(ui.Get<Button>("CreateDirectoriesButton").Enabled);
        });
    }

    [Fact]
    public void ExcelDataShowsEditsSavesAndAsksBeforeClosing()
    {
        Ui.Run(ui =>
        {
            var file = ui.Workbook();
            ui.ChooseExcelFile(file);
            var sheets = ui.Get<ComboBox>("ExcelSheetsComboBox");
            var grid = ui.Get<DataGridView>("ExcelDataGridView");
            ui.ShowTabOf(grid);
            // The grid shows the header row as its row 0, so grid row 2 is sheet row 3, filled by
            // Workbook with "02", "HH" and "OU=Hamburg".
            sheets.SelectedItem = "Standort";
            ui.DoEvents();
            Assert.Equal("Kürzel", grid.Rows[0].Cells[0].Value);
            Assert.Equal("HH", grid.Rows[2].Cells[1].Value);
            Assert.Equal("OU=Hamburg", grid.Rows[2].Cells[2].Value);

            // Two sheets are edited before one save: Standort grid row 2 maps to sheet row 3, and
            // Berechtigungen grid row 3, column 2, maps to cell (4, 3), the level of the Projekte
            // row.
            grid.Rows[2].Cells[1].Value = "HAM";
            grid.Rows[2].Cells[0].Value = "03";
            sheets.SelectedItem = "Berechtigungen";
            ui.DoEvents();
            grid.Rows[3].Cells[2].Value = "5";
            Assert.True(ui.Get<Button>("SaveExcelDataButton").Enabled);
            ui.Click("SaveExcelDataButton");
            Assert.False(ui.Get<Button>("SaveExcelDataButton").Enabled);
            // Reading the file back requires "03" to stay text, since GetText reads only text
            // cells, while "5" must be stored as the number 5.
            using (var saved = new XLWorkbook(file))
            {
                Assert.Equal("HAM", saved.Worksheet("Standort").Cell(3, 2).GetString());
                Assert.Equal("03", saved.Worksheet("Standort").Cell(3, 1).GetText());
                Assert.Equal(5, saved.Worksheet("Berechtigungen").Cell(4, 3).GetDouble());
            }

            // A new unsaved edit makes closing ask first; answering Cancel to the "ungespeicherte"
            // question must keep the form open.
            grid.Rows[1].Cells[1].Value = "B";
            ui.Answer = (_, text) => text != null && text.Contains("ungespeicherte") ? DialogResult.Cancel : null;
            ui.Form.Close();
            ui.DoEvents();
            Assert.True(ui.Saw("ungespeicherte Änderungen"));
            Assert.True(ui.Form.Visible);
        });
    }

    [Fact]
    public void CreateDirectoriesMakesTheFoldersAndCountsThem()
    {
        Ui.Run(ui =>
        {
            var file = ui.Workbook();
            ui.ChooseExcelFile(file);
            // The three nested rows give 2 new folders and 1 already present, and the folder tree
            // then lists Daten, Projekte and Archiv depth-first.
            ui.CreateDirectories(DialogResult.OK);
            Assert.True(Directory.Exists(Path.Combine(ui.Root(), "Projekte", "Archiv")));
            Assert.True(ui.Saw("Es wurden 3 Zeilen verarbeitet.\nDavon:\n* 2 Verzeichnisse angelegt\n* 1 Verzeichnisse waren bereits vorhanden"));
            Assert.Equal(new[] { "Daten", "Projekte", "Archiv" }, ui.Get<TreeView>("AdGroupTreeView").AllNodes().Select(n => n.Text));

            // A second run on the same file finds all 3 folders and creates none.
            ui.ChooseExcelFile(file);
            ui.CreateDirectories(DialogResult.OK);
            Assert.True(ui.Saw("! kein neues Verzeichnis angelegt !\n* 3 Verzeichnisse waren bereits vorhanden"));

            // the share with an empty folder in the first row: the rows' paths stay as they are
            var directory = Environment.CurrentDirectory;
            try
            {
                // The current directory is moved into the test folder so the share path built from
                // server fs01 and share daten is created there, and it is restored in finally for
                // the following tests.
                Environment.CurrentDirectory = ui.Folder;
                Directory.CreateDirectory(@"\\fs01\daten");
                // Column 5 of sheet row 3 is the first row's path; with it blank the run reports 2
                // rows processed, both already present.
                ui.ChooseExcelFile(ui.Workbook(change: workbook => workbook.Worksheet("Berechtigungen").Cell(3, 5).Value = ""));
                ui.CreateDirectories(DialogResult.OK, local: false);
            }
            finally
            {
                Environment.CurrentDirectory = directory;
            }
            Assert.True(ui.Saw("Es wurden 2 Zeilen verarbeitet.\nDavon:\n! kein neues Verzeichnis angelegt !\n* 2 Verzeichnisse waren bereits vorhanden"));
        });
    }

    [Fact]
    public void ReadOnlyCancelAndMissingShareCreateNothing()
    {
        Ui.Run(ui =>
        {
            var file = ui.Workbook();
            // Only Projekte is created beforehand; answering Ignore creates nothing more, yet the
            // tree shows Daten and Projekte and name generation stays enabled.
            Directory.CreateDirectory(Path.Combine(ui.Root(), "Projekte"));
            ui.ChooseExcelFile(file);
            ui.CreateDirectories(DialogResult.Ignore);
            Assert.False(Directory.Exists(Path.Combine(ui.Root(), "Projekte", "Archiv")));
            Assert.Equal(new[] { "Daten", "Projekte" }, ui.Get<TreeView>("AdGroupTreeView").AllNodes().Select(n => n.Text));
            Assert.True(ui.Get<Button>("GenerateAdGroupNamesButton").Enabled);

            // a failed run, a locked workbook and a run again
            ui.Click("GenerateAdGroupNamesButton");
            // FileShare.None locks the workbook for the second generation, which must surface as
            // an IOException message.
            using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                ui.Click("GenerateAdGroupNamesButton");
            }
            Assert.True(ui.Saw("Exception System.IO.IOException"));
            // Once the lock is released the run works again; the first and third runs each report
            // Archiv missing from the tree, hence the count of 2.
            ui.Click("GenerateAdGroupNamesButton");
            Assert.Equal(2, ui.Messages.Count(m => m.Contains(Path.Combine(ui.Root(), "Projekte", "Archiv") + " im Tree nicht gefunden!")));

            ui.ChooseExcelFile(file);
            // Cancel in the start folder dialog must end the step without adding any message.
            var messages = ui.Messages.Count;
            ui.CreateDirectories(DialogResult.Cancel);
            Assert.Equal(messages, ui.Messages.Count);
            Assert.False(Directory.Exists(Path.Combine(ui.Root(), "Projekte", "Archiv")));

            ui.ChooseExcelFile(file);
            // Choosing the share instead of the local folder reports that the share path does not
            // exist, so Archiv is still not created.
            ui.CreateDirectories(DialogResult.OK, local: false);
            Assert.True(ui.Saw(@"Die Freigabe [\\fs01\daten] existiert nicht"));
            Assert.False(Directory.Exists(Path.Combine(ui.Root(), "Projekte", "Archiv")));
        });
    }

    [Fact]
    public void GenerateNamesWritesTheNamesAndFillsTheTrees()
    {
        Ui.Run(ui =>
        {
            // Column 18 of sheet row 5 is the Archiv row's T2 Behörde; with it blank that row gets
            // no T2 name, so 9 names are written: 4 for each of the first two rows and 1 for
            // Archiv.
            var file = ui.GenerateNames(change: workbook => workbook.Worksheet("Berechtigungen").Cell(5, 18).Value = "");
            using (var saved = new XLWorkbook(file))
            {
                var sheet = saved.Worksheet("Berechtigungen");
                Assert.Equal("", sheet.Cell(5, 16).GetString());
                // After its first two used cells, MATRIX column 1 lists the names row by row: T1
                // before T2, each in the order of the row's rights.
                Assert.Equal(new[]
                    {
                        "ABC-LS-T1-FS-BER-DAT-V", "ABC-LS-T1-FS-BER-DAT-R", "ABC-GS-T2-FS-BER-DAT-V", "ABC-GS-T2-FS-BER-DAT-R",
                        "XYZ-LS-T1-FS-HH-PRJ-V", "XYZ-LS-T1-FS-HH-PRJ-W", "XYZ-GS-T2-FS-HH-PRJ-V", "XYZ-GS-T2-FS-HH-PRJ-W", "XYZ-LS-T1-FS-HH-ARC-R"
                    },
                    saved.Worksheet("MATRIX").Column(1).CellsUsed().Skip(2).Select(c => c.GetString()));
                // Column 15 holds a row's T1 names and column 16 its T2 names, separated by line
                // breaks; carriage returns are removed so the check holds with either line-ending
                // style.
                Assert.Equal("ABC-LS-T1-FS-BER-DAT-V\nABC-LS-T1-FS-BER-DAT-R", sheet.Cell(3, 15).GetString().Replace("\r", ""));
                Assert.Equal("ABC-GS-T2-FS-BER-DAT-V\nABC-GS-T2-FS-BER-DAT-R", sheet.Cell(3, 16).GetString().Replace("\r", ""));
                Assert.Equal("XYZ-LS-T1-FS-HH-ARC-R", sheet.Cell(5, 15).GetString());
                Assert.Equal("ABC-LS-T1-FS-BER-DAT-V", saved.Worksheet("MATRIX").Cell(2, 2).GetString());
            }
            Assert.True(ui.Saw("Erzeugte/aktualisierte T1 und T2-Gruppennamen: 9"));
            Assert.Equal(new[] { "V", "R", "W", "WP" }, ui.Get<TreeView>("RightsTreeView").Nodes.Cast<TreeNode>().Select(n => n.Text));

            var folders = ui.Get<TreeView>("AdGroupTreeView").Nodes;
            // In the folder tree a folder node holds its T1 groups before its subfolders, and each
            // T1 group holds its T2 group.
            Assert.Equal(new[] { "ABC-LS-T1-FS-BER-DAT-V", "ABC-LS-T1-FS-BER-DAT-R", "Projekte" }, folders[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("ABC-GS-T2-FS-BER-DAT-V", folders[0].Nodes[0].Nodes[0].Text);

            var groups = ui.Get<TreeView>("AdGroupsTreeView").Nodes;
            // The group tree nests by rights: the Projekte T1 groups sit under the Daten V group,
            // and the Projekte V group holds its T2 group and the Archiv R group.
            Assert.Equal(new[] { "ABC-LS-T1-FS-BER-DAT-V", "ABC-LS-T1-FS-BER-DAT-R" }, groups.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "ABC-GS-T2-FS-BER-DAT-V", "XYZ-LS-T1-FS-HH-PRJ-V", "XYZ-LS-T1-FS-HH-PRJ-W" }, groups[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "XYZ-GS-T2-FS-HH-PRJ-V", "XYZ-LS-T1-FS-HH-ARC-R" }, groups[0].Nodes[1].Nodes.Cast<TreeNode>().Select(n => n.Text));
        });
    }

    [Fact]
    public void PatternWithoutBracketsIsRefused()
    {
        Ui.Run(ui =>
        {
            // The first Gruppenmuster pattern is replaced by one whose last part has no angle
            // brackets; generating must refuse it and leave the group tree empty.
            ui.ChooseExcelFile(ui.Workbook(change: workbook => workbook.Worksheet("Gruppenmuster").Cell(2, 1).Value = "FS-<Behörde>-<FS-Berechtigung>-X"));
            ui.CreateDirectories(DialogResult.OK);
            ui.Click("GenerateAdGroupNamesButton");
            Assert.True(ui.Saw("Pattern ist ungültig!"));
            Assert.Empty(ui.Get<TreeView>("AdGroupsTreeView").Nodes);
        });
    }

    [Fact]
    public void UncheckedFolderUnchecksItsGroupsAndDoubleClickShowsTheGroup()
    {
        Ui.Run(ui =>
        {
            ui.GenerateNames();
            var projekte = ui.Get<TreeView>("AdGroupTreeView").AllNodes().Single(n => n.Text == "Projekte");
            // Unchecking Projekte must uncheck all 8 nodes found by its path prefix: itself, its 2
            // T1 groups with their T2 groups, Archiv, and Archiv's T1 group with its T2 group.
            projekte.Checked = false;
            var below = ui.Get<TreeView>("AdGroupTreeView").AllNodes().Where(n => n.FullPath.StartsWith(projekte.FullPath)).ToArray();
            Assert.Equal(8, below.Length);
            Assert.All(below, node => Assert.False(node.Checked));
            Assert.Contains(projekte.Nodes.Cast<TreeNode>(), n => n.Text == "Archiv");

            var tree = ui.Get<TreeView>("AdGroupsTreeView");
            ui.ShowTabOf(tree);
            // Double-clicking a group node must show its name, OU, Behörde, Standort, type and the
            // folder it was generated for.
            tree.SelectedNode = tree.AllNodes().Single(n => n.Text == "XYZ-LS-T1-FS-HH-ARC-R");
            typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(tree, new object[] { EventArgs.Empty });
            Assert.True(ui.Saw("Gruppenname: XYZ-LS-T1-FS-HH-ARC-R\nOU: OU=Gruppen,OU=Fileservice\nBehörde: XYZ\nStandort: HH\nGruppentyp: LS\nOrdner: " + Path.Combine(ui.Root(), "Projekte", "Archiv")));
        });
    }
}
