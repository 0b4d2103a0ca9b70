/*
 * Reads a workbook to build a folder tree and the matching access groups. The sheet names and
 * domains it needs are restored from application settings. The user first picks a workbook that
 * must contain every configured sheet, which enables directory creation. Directory creation reads
 * the Berechtigungen sheet and creates each listed folder under a root the user chooses, either a
 * share or a local path. It then fills _folders, _adGroupTreeItems and _rootFolder and enables the
 * group-name step. ResetStates clears this run state and the step buttons before each run, and
 * ResetExcel separately disposes the editable workbook and empties its grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;
using ClosedXML.Excel;
using BELTARIA.FilesystemAd.CreatorApp.Models;
using BELTARIA.FilesystemAd.CreatorApp.Properties;

namespace BELTARIA.FilesystemAd.CreatorApp
{
    public partial class StartForm : Form
    {
        /// <summary>
        /// Worksheet definitions restored from the Tables setting; their non-empty names fill
        /// TablesListBox and become the sheets a selected workbook must contain.
        /// </summary>
        private List<TableItem> _tableList;
        /// <summary>
        /// Domains restored from the Domains setting; the same DomainItem objects are shown in all
        /// three domain combo boxes by FillDomainComboBoxes.
        /// </summary>
        private List<DomainItem> _domainList;

        // Spaltenkonstanten für bessere Lesbarkeit und Wartbarkeit
        private const string FileserverColumn = "Fileserver";
        /// <summary>
        /// Each header constant is used as a key into the column map from GetMainColumns, so the
        /// text must match the key that method produces for that header.
        /// </summary>
        private const string ShareFolderColumn = "Freigabename";
        private const string FolderColumn = "Ordnerpfad";
        private const string OuColumn = "OU";
        private const string GroupNamesT1Column = "Gruppenname T1";
        private const string GroupNamesT2Column = "Gruppenname T2";
        private const string DescriptionColumn = "Beschreibung";
        private const string CommentColumn = "Hinweis";
        private const string LevelColumn = "Ebene";
        private const string OuT2Column = "OU T2";

        //Haltet die AD-Gruppenvorschläge als Baum vor!
        private List<AdGroupTreeItem> _adGroupTreeItems;

        // Excel-Bearbeitungsfunktionalität
        private XLWorkbook _currentWorkbook;
        /// <summary>
        /// Path and dirty flag of the workbook loaded for editing; the closing handler checks
        /// _excelDataModified, and ResetExcel sets it back to false when another file is chosen.
        /// </summary>
        private string _currentExcelFilePath;
        private bool _excelDataModified;

        // Steuerelemente
        private IContainer components;
        private Label ExcelFileLabel;
        private TextBox ExcelFileTextBox;
        private Button SelectExcelFileButton;
        private TabControl MainTabControl;
        private TabPage StartTabPage;
        private TabPage SettingsTabPage;
        private ListBox TablesListBox;
        private Panel BottomPanel;
        private Label label1;
        private Button GenerateAdGroupNamesButton;
        private Button CreateDirectoriesButton;
        private Button SetNtfsRightsButton;
        private Button CreateGroupsInAdButton;
        private PictureBox CreateDirectoriesPictureBox;
        private PictureBox GenerateAdGroupNamesPictureBox;
        private Label DomainNameLabel;
        private TabPage ActiveDirectoryTabPage;
        private Label label2;
        private ComboBox DomainsComboBox;
        private ComboBox T1DomainSelectionComboBox;
        private GroupBox NewDomainGroupBox;
        private TextBox NewDomainTextBox;
        private Label label3;
        private Button NewDomainButton;
        private Button AbortDomainButton;
        private Button SaveDomainButton;
        private Label FolderLabel;
        private TextBox DomainCaptionTextBox;
        private Label label4;
        private PictureBox pictureBox1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel StateToolStripStatusLabel;
        private ToolStripStatusLabel VersionToolStripStatusLabel;
        private PictureBox SetNtfsRightsPictureBox;
        private PictureBox CreateGroupsInAdPictureBox;
        private TreeView AdGroupTreeView;
        private TabControl tabControl1;
        private TabPage folderTreeTabPage;
        private TabPage rightsTabPage;
        private TreeView RightsTreeView;
        private TabPage LogTabPage;
        private ListBox LogListBox;
        private Button SetParentChildButton;
        private PictureBox SetParentChildPictureBox;
        private TabPage CurrentLogTabPage;
        private TabPage adGroupsTabPage;
        private TreeView AdGroupsTreeView;
        private ComboBox T2DomainSelectionComboBox;
        private Label T2DomainLabel;
        private TableLayoutPanel DomainsTableLayoutPanel;
        private TextBox T2DomainNameTextBox;
        private TextBox T1DomainNameTextBox;
        private ListView CurrentLogListView;
        private ColumnHeader StateColumnHeader;
        private ColumnHeader MessageColumnHeader;
        private Panel panel1;
        private Button logExportButton;
        private ColumnHeader TimestampColumnHeader;
        private ToolStripProgressBar toolStripProgressBar1;
        private Button DownLoadExcelTemplateButton;
        private GroupBox ValidationSettingsGroupBox;
        private NumericUpDown MaxDnLengthNumericUpDown;
        private NumericUpDown MaxGroupNameLengthNumericUpDown;
        private Label MaxDnLengthLabel;
        private Label MaxGroupNameLengthLabel;
        private TabPage ExcelDataTabPage;
        private Panel ExcelDataPanel;
        private Button SaveExcelDataButton;
        private ComboBox ExcelSheetsComboBox;
        private Label ExcelSheetLabel;
        private DataGridView ExcelDataGridView;

        /// <summary>
        /// Builds the form from the stored settings; the closing handler is attached last, so it is
        /// active only after configuration has loaded.
        /// </summary>
        public StartForm()
        {
            InitializeComponent();
            VersionToolStripStatusLabel.Text = "Beispiel Software GmbH - V1.5.35 v. 11.06.2026 - Copyright 2026";
            // Only existing .xlsx files can be chosen, and the dialog instance is reused for every
            // later selection.
            _openFileDialog.CheckFileExists = true;
            _openFileDialog.Filter = "Exceldatei(xlsx) | *.xlsx";
            #region registry
            //lade die Tabellen aus der Konfiguration
            if (!string.IsNullOrWhiteSpace(Settings.Default.Tables))
            {
                try
                {
                    // A stored value of JSON null deserializes to null and is replaced by an empty
                    // list, so _tableList is never null after the constructor.
                    _tableList = System.Text.Json.JsonSerializer.Deserialize<List<TableItem>>(Settings.Default.Tables) ?? new List<TableItem>();
                }
                catch (Exception ex)
                {
                    // Invalid JSON does not stop startup; the user sees the parser message and the
                    // form continues with no required sheets.
                    MessageBox.Show($"Fehler beim Laden der Tabellen-Konfiguration: {ex.Message}", @"Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    _tableList = new List<TableItem>();
                }
            }
            else
            {
                _tableList = new List<TableItem>();
            }

            //erstelle die Liste
            var tablesToShow = _tableList
            .Select(t => t.Name)
            .Where(t => !string.IsNullOrEmpty(t))
            .ToArray();
            // Entries with an empty or null name are dropped here, so they never count as required
            // sheets when a workbook is checked.
            TablesListBox.Items.AddRange(tablesToShow);

            if (!string.IsNullOrWhiteSpace(Settings.Default.Domains))
            {
                try
                {
                    // Domains follow the same rule as tables: missing, null or unreadable settings
                    // all give an empty list.
                    _domainList = System.Text.Json.JsonSerializer.Deserialize<List<DomainItem>>(Settings.Default.Domains) ?? new List<DomainItem>();
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"Fehler beim Laden der Domain-Konfiguration: {ex.Message}", @"Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    _domainList = new List<DomainItem>();
                }
            }
            else
            {
                _domainList = new List<DomainItem>();
            }
            // The combo boxes are filled only after _domainList is set, because
            // FillDomainComboBoxes reads that list directly.
            FillDomainComboBoxes();
            #endregion
            //Einstellungen für Validierung laden
            MaxGroupNameLengthNumericUpDown.Value = Settings.Default.MaxGroupNameLength;
            // NumericUpDown throws if the stored value lies outside the control's Minimum and
            // Maximum, so the stored limits must fit the ranges set in the designer.
            MaxDnLengthNumericUpDown.Value = Settings.Default.MaxDistinguishedNameLength;

            // FormClosing-Event hinzufügen
            FormClosing += StartForm_FormClosing;
        }

        /// <summary>
        /// Behandelt das Schließen der Anwendung - prüft auf ungespeicherte Excel-Änderungen
        /// </summary>
        /// <param name="sender">Das Event-Sender-Objekt</param>
        /// <param name="e">Event-Argumente mit der Möglichkeit, das Schließen abzubrechen</param>
        private void StartForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // With unsaved edits, Yes saves and then lets the form close, Cancel keeps the form
            // open, and No discards the edits.
            if (_excelDataModified)
            {
                var result = MessageBox.Show(
                    "Es gibt ungespeicherte Änderungen in den Excel-Daten. Möchten Sie diese vor dem Schließen speichern?",
                    "Ungespeicherte Änderungen",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    // The save handler is called directly, so closing continues after it returns,
                    // whatever the save does.
                    SaveExcelDataButton_Click(this, EventArgs.Empty);
                }
                else if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    // Returning here keeps the workbook open, because the user stays in the form
                    // and can still save.
                    return;
                }
            }

            // Aufräumen
            _currentWorkbook?.Dispose();
            // Disposing the loaded workbook releases it when the form actually closes.
            _currentWorkbook = null;
        }

        /// <summary>
        /// Füllt die Domain-ComboBoxes mit den verfügbaren Domains
        /// </summary>
        private void FillDomainComboBoxes()
        {
            //leere die Listen
            DomainsComboBox.Items.Clear();
            // Clearing first lets this method run again without adding the same domains twice.
            T1DomainSelectionComboBox.Items.Clear();
            T2DomainSelectionComboBox.Items.Clear();

            //erstelle die Liste
            var domainsToShow = _domainList.ToArray();
            // Items are DomainItem objects, so DisplayMember makes each box show the Name property
            // instead of the type name.
            DomainsComboBox.DisplayMember = "Name";
            DomainsComboBox.ValueMember = "Domain";
            T1DomainSelectionComboBox.DisplayMember = "Name";
            T1DomainSelectionComboBox.ValueMember = "Domain";
            T2DomainSelectionComboBox.DisplayMember = "Name";
            T2DomainSelectionComboBox.ValueMember = "Domain";
            DomainsComboBox.Items.AddRange(domainsToShow);
            T1DomainSelectionComboBox.Items.AddRange(domainsToShow);
            T2DomainSelectionComboBox.Items.AddRange(domainsToShow);
        }

        /// <summary>
        /// One dialog is shared by all file selections, so the filter and CheckFileExists set in
        /// the constructor apply every time.
        /// </summary>
        private readonly OpenFileDialog _openFileDialog = new OpenFileDialog();
        /// <summary>
        /// Folders created in the current run; with _existFolders and _errorFolders, this list
        /// feeds the summary shown after directory creation.
        /// </summary>
        private List<string> _newFolders = new List<string>();
        private List<string> _existFolders = new List<string>();
        /// <summary>
        /// Keyed by the rewritten folder path and holding the exception message, so a path that
        /// fails twice counts once.
        /// </summary>
        private Dictionary<string, string> _errorFolders = new Dictionary<string, string>();
        private Dictionary<string, List<string>> _rights = new Dictionary<string, List<string>>();
        /// <summary>
        /// Lower-cased rewritten paths of every row with a folder entry, gathered even when nothing
        /// is created; ResetStates clears the list.
        /// </summary>
        private List<string> _folders = new List<string>();

        /// <summary>
        /// Imports an existing Excel file and ensures it contains the necessary worksheets.
        /// </summary>
        /// <remarks>This method resets the application's state, prompts the user to select an Excel file, 
        /// and validates its contents. If the file does not exist or cannot be read, an appropriate error
        /// message is displayed. The worksheets configured in the tables list must be present in the workbook;
        /// missing worksheets are reported. On success the file path is shown, the directory creation is enabled
        /// and the workbook is loaded for editing.</remarks>
        private void SelectExcelFileButton_Click(object sender, EventArgs e)
        {
            // ResetStates enables CreateDirectoriesButton, so the button is disabled again below
            // until the new workbook passes the sheet check.
            ResetStates();
            //Excel-Bearbeitungsstate zurücksetzen
            ResetExcel();

            _newFolders = new List<string>();
            _existFolders = new List<string>();
            _errorFolders = new Dictionary<string, string>();

            // Lösche den Text in der TextBox, damit die alte Datei nicht mehr angezeigt wird
            ExcelFileTextBox.Text = string.Empty;

            // CreateDirectoriesButton vorerst deaktivieren
            CreateDirectoriesButton.Enabled = false;

            // Öffne den Datei-Dialog zur Auswahl der Excel-Datei
            if (_openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // CheckFileExists already applies to the dialog, but the file is checked again
                // because it could be removed before it is read.
                var fileName = _openFileDialog.FileName;

                // Überprüfe, ob die ausgewählte Datei existiert
                if (!File.Exists(fileName))
                {
                    MessageBox.Show("Datei existiert nicht.", @"Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Opening or reading the workbook can throw, for example when the file is locked
                // or is not a valid xlsx, and the catch reports this.
                try
                {
                    // Die benötigten Tabellen aus der Konfiguration holen
                    var necessaryTables = TablesListBox.Items
                            .OfType<string>().Select(t => t.Trim()).Where(t => !string.IsNullOrEmpty(t))
                            .ToArray();

                    // This workbook is used only to check the sheets and is disposed when the
                    // block ends; LoadExcelDataForEditing gets the file path and not this
                    // instance.
                    using (var workbook = new XLWorkbook(fileName))
                    {
                        // Überprüfe auf fehlende Tabellen
                        var missingWorkSheets = necessaryTables
                            .Where(sheetName => workbook.Worksheets.FirstOrDefault(ws => ws.Name == sheetName) == null)
                            .ToList();

                        // Sheet names must match exactly after trimming the configured names, and
                        // the workbook's own names are not trimmed; for example, a configured name
                        // of Berechtigungen does not match a sheet named berechtigungen.
                        if (missingWorkSheets.Any())
                        {
                            MessageBox.Show("Folgende Tabellen fehlen: " + string.Join(", ", missingWorkSheets),
                                      "Fehlende Tabellen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // On missing sheets the text box stays empty and directory creation
                            // stays disabled, so the later step cannot start with this file.
                            return;
                        }

                        // Setze den Dateipfad in die TextBox
                        ExcelFileTextBox.Text = fileName;

                        // CreateDirectoriesButton aktivieren
                        CreateDirectoriesButton.Enabled = true;
                        
                        // Excel-Daten für Bearbeitung laden
                        LoadExcelDataForEditing(fileName);
                    }
                }
                catch (Exception ex)
                {
                    // A read failure leaves the path box empty and the create button disabled,
                    // just like a missing sheet.
                    MessageBox.Show("Fehler beim Lesen der Exceldatei: " + ex.Message, @"Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show(@"Vorgang abgebrochen", @"Abbruch", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Puts the step workflow back to its start: only the file box and directory creation are
        /// active, every status icon is hidden and reset to the success image, and the rights,
        /// folder and group trees are emptied.
        /// </summary>
        private void ResetStates()
        {
            //reset to default;
            ExcelFileTextBox.Enabled = true;
            // CreateDirectoriesButton_Click calls this first and then disables the button again
            // for its own run.
            CreateDirectoriesButton.Enabled = true;
            GenerateAdGroupNamesButton.Enabled = false;
            CreateGroupsInAdButton.Enabled = false;
            SetNtfsRightsButton.Enabled = false;
            CreateDirectoriesPictureBox.Visible = false;
            GenerateAdGroupNamesPictureBox.Visible = false;
            CreateGroupsInAdPictureBox.Visible = false;
            SetParentChildPictureBox.Visible = false;
            SetNtfsRightsPictureBox.Visible = false;
            CreateDirectoriesPictureBox.Image = Resources.success;
            GenerateAdGroupNamesPictureBox.Image = Resources.success;
            CreateGroupsInAdPictureBox.Image = Resources.success;
            SetParentChildPictureBox.Image = Resources.success;
            SetNtfsRightsPictureBox.Image = Resources.success;
            FolderLabel.Text = "";
            DomainsTableLayoutPanel.Visible = false;
            T1DomainNameTextBox.Text = string.Empty;
            T2DomainNameTextBox.Text = string.Empty;
            // _rights and _folders are cleared in place, while the folder result lists are
            // replaced with new instances by the click handlers.
            _rights.Clear();
            _folders.Clear();
            AdGroupTreeView.Nodes.Clear();
            RightsTreeView.Nodes.Clear();
            AdGroupsTreeView.Nodes.Clear();
        }
        
        /// <summary>
        /// Setzt die Excel-Bearbeitungsfunktionalität zurück
        /// </summary>
        private void ResetExcel()
        {
            // Disposing before dropping the reference closes the previous editable workbook when
            // another file is chosen.
            _currentWorkbook?.Dispose();
            _currentWorkbook = null;
            _currentExcelFilePath = null;
            _excelDataModified = false;
            ExcelSheetsComboBox.Items.Clear();
            // Removing the data source empties the grid, so it cannot show rows from the previous
            // file.
            ExcelDataGridView.DataSource = null;
            SaveExcelDataButton.Enabled = false;
        }
        /// <summary>
        /// Root of the current run, either the local folder from the first data row or
        /// \\fileserver\share built from that row; later steps read it after directory creation.
        /// </summary>
        private string?  _rootFolder;
        private string?  _rootPath;
        /// <summary>
        /// Records whether the user chose the local path in the start-folder dialog.
        /// </summary>
        private bool _isLocalPathSelected;

        /// <summary>
        /// Creates directories based on the data provided in the selected Excel file.
        /// </summary>
        /// <remarks>This method processes an Excel file containing directory information, validates the
        /// root directory, and creates the necessary directories.  It also handles potential errors during directory
        /// creation and logs the results.</remarks>
        /// <param name="sender">The source of the event, typically the button that triggered this method.</param>
        /// <param name="e">The event data associated with the button click.</param>
        private void CreateDirectoriesButton_Click(object sender, EventArgs e)
        {
            //Apply reset
            ResetStates();
            //Save state for current run
            ExcelFileTextBox.Enabled = false;
            // The file box and button stay disabled for the run; ResetStates turns them back on
            // after each failure and on cancel.
            CreateDirectoriesButton.Enabled = false;
            _newFolders = new List<string>();
            _existFolders = new List<string>();
            _errorFolders = new Dictionary<string, string>();

            // The path comes from the text box, which is filled only after the sheet check passed
            // in SelectExcelFileButton_Click.
            var fileName = ExcelFileTextBox.Text;

            // Überprüfe, ob die ausgewählte Datei existiert
            if (string.IsNullOrWhiteSpace(fileName) || !File.Exists(fileName))
            {
                MessageBox.Show("Bitte wählen Sie zuerst eine gültige Exceldatei aus.", 
                    @"Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ResetStates();
                return; 
            }

            try
            {
                // A new list is created for every run before PopulateAdGroupTreeItems fills it, so
                // group proposals from an earlier run do not carry over.
                _adGroupTreeItems = new List<AdGroupTreeItem>();
                //open the excel file
                using (var workbook = new XLWorkbook(fileName))
                {
                    //fill Column indices
                    var columns = GetMainColumns(workbook);

                    // Without a column map the method ends with no summary and no reset.
                    if (columns == null) return;
                    if (!columns.Any()) return;

                    // The folder rows always come from the sheet named Berechtigungen, whatever
                    // sheets are configured as required.
                    var permissionWorksheet = workbook.Worksheets.FirstOrDefault(ws => ws.Name == "Berechtigungen");
                    // Data starts at row 3. The row count minus two gives maxRows, so 10 rows give
                    // 8, the root search covers rows 3 to 10, and the folder loop visits rows 3 to
                    // 11.
                    int maxRows = permissionWorksheet.Rows().Count()-2;

                    //Find the first row with a fileserver entry => root folder
                    var firstRow = permissionWorksheet.Rows(3,maxRows+2)
                        .FirstOrDefault(r => !string.IsNullOrEmpty(r.Cell(columns[FileserverColumn]).Value
                            .ToString()));

                    // The root is cleared before validation, so an early return leaves it empty.
                    _rootFolder = string.Empty;

                    if (firstRow == null)
                    {
                        MessageBox.Show("Es wurde kein Root-Verzeichnis in der Liste gefunden. " +
                                        "Bitte tragen Sie den Fileserver und Freigabenamen in die Zeile 3 (Position 1) ein.!",
                              "Auswahl Rootverzeichnis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        ResetStates();
                        return;
                    }


                    // The first row with a fileserver value supplies the share, the local folder
                    // and the level of the root, and its folder value is later the prefix to
                    // replace.
                    var fileserver = firstRow.Cell(columns[FileserverColumn]).Value;
                    var shareName = firstRow.Cell(columns[ShareFolderColumn]).Value;
                    var localFolder = firstRow.Cell(columns[FolderColumn]).Value;
                    var firstRowLevel = firstRow.Cell(columns[LevelColumn]).Value;

                    var paths = new SelectStartFolderForm($@"Freigabe: {fileserver}\{shareName}",
                        $@"Lokal: {localFolder}");
                    var result = $"Task übersprungen";

                    // Cancel ends the run. With OK the root is checked, created if needed and
                    // write-tested. With any other result those steps and all folder creation are
                    // skipped, and the paths are only collected.
                    var dr = paths.ShowDialog();

                    if (dr == DialogResult.Cancel)
                    {
                        ResetStates();
                        return;
                    }

                    _isLocalPathSelected = paths.IsLocalSelect;
                    _rootFolder = paths.IsLocalSelect ? $@"{localFolder}" : $@"\\{fileserver}\{shareName}";

                    // A share that cannot be reached is an error, because it is never created
                    // here.
                    if (!System.IO.Directory.Exists(_rootFolder) && !paths.IsLocalSelect && dr==DialogResult.OK)
                    {
                        MessageBox.Show(@$"Die Freigabe [{_rootFolder}] existiert nicht oder es kann nicht darauf zugegriffen werden!",
                            "Fehler mit Rootverzeichnis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ResetStates();
                        return;
                    }

                    // Only a missing local root can reach this point, since a missing share
                    // returned above, and it is created together with any missing parent folders.
                    if (!System.IO.Directory.Exists(_rootFolder) && dr == DialogResult.OK)
                    {
                        // Erstelle das Root-Verzeichnis, falls es nicht existiert               
                        try
                        {
                            System.IO.Directory.CreateDirectory(_rootFolder);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex);
                            MessageBox.Show(@$"Das Verzeichnis [{_rootFolder}] konnte nicht erstellt werden, prüfen Sie Ihre Berechtigungen!",
                                "Fehler mit Rootverzeichnis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            ResetStates();
                            return;
                        }
                    }

                    FolderLabel.Text = _rootFolder;
                    // A scratch folder named temp_ plus the current ticks is created and deleted
                    // again to prove write access to the root before any row is processed.
                    var scratch = $@"temp_{DateTime.Now.Ticks}";
                    var path = Path.Combine(_rootFolder, scratch);

                    // Die Rootverzeichnisberechtigungen prüfen!
                    if (dr == DialogResult.OK)
                    {
                        try
                        {
                            System.IO.Directory.CreateDirectory(path);
                            System.IO.Directory.Delete(path);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex);

                            MessageBox.Show(@$"Das Verzeichnis [{_rootFolder}] ist schreibgeschützt bzw. es fehlen Ihnen die nötigen Berechtigungen!",
                                "Fehler mit Rootverzeichnis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            ResetStates();
                            return;
                        }
                    }

                    // The first row's folder path is the prefix that each row's folder path swaps
                    // for the chosen root.
                    var firstRowOldPath = firstRow.Cell(columns[FolderColumn]).Value.ToString();

                    // Erstelle die Verzeichnisse aller Zeilen ab Zeile 3
                    var countRows = 0;
                    // The loop starts at row 3, the first data row, and skips rows whose folder
                    // cell is empty.
                    for (int i = 3; i <= maxRows + 3; i++)
                    {
                        var row = permissionWorksheet.Rows(i,i).FirstOrDefault();

                        if (row == null) continue;

                        var path2 = row.Cell(columns[FolderColumn]).Value.ToString();
                        if (!string.IsNullOrEmpty(path2))
                        {
                            try
                            {
                                // Replace is case-sensitive and replaces every occurrence of the
                                // prefix. For example, with D:\Daten in the first row and
                                // \\srv\share chosen, D:\Daten\Einkauf becomes
                                // \\srv\share\Einkauf. If the first row has no folder path, each
                                // row's path is used unchanged.
                                path2 = string.IsNullOrEmpty(firstRowOldPath) ? path2 : path2.Replace(firstRowOldPath, _rootFolder);
                                // The lower-cased path is stored before the create attempt, so a
                                // folder that fails to be created is still listed for later steps.
                                _folders.Add(path2.ToLower());

                                if (!System.IO.Directory.Exists(path2) && dr == DialogResult.OK)
                                {
                                    // CreateDirectory also creates missing parent folders, so rows
                                    // need not be sorted from parent to child.
                                    System.IO.Directory.CreateDirectory(path2);
                                    _newFolders.Add(path2);
                                }
                                else if(dr == DialogResult.OK)
                                {
                                    _existFolders.Add(path2);
                                }
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex);
                                // A failing row is recorded and the loop continues, so one bad
                                // path does not stop the rest.
                                _errorFolders[path2] = ex.Message;
                            }

                            // Failed rows are counted too, so the processed count equals the rows
                            // that have a folder entry.
                            countRows++;
                        }
                    }
                    
                        // For example, 10 rows with 6 created, 3 existing and 1 failure give a
                        // summary with those three counts, followed by the failure message.
                        result = $"Es wurden {countRows} Zeilen verarbeitet.\nDavon:\n";

                        // In a run where the dialog result is neither OK nor Cancel, neither list
                        // is filled, so the summary reports that no new folder was created.
                        result += _newFolders.Count > 0
                            ? $"* {_newFolders.Count} Verzeichnisse angelegt"
                            : "! kein neues Verzeichnis angelegt !";
                        if (_existFolders.Count > 0)
                        {
                            result += $"\n* {_existFolders.Count} Verzeichnisse waren bereits vorhanden";
                        }

                        if (_errorFolders.Count > 0)
                        {
                            result += $"\n!!! {_errorFolders.Count} fehlerhaft!!!";

                            foreach (KeyValuePair<string, string> kvp in _errorFolders)
                            {
                                result += "\n - " + kvp.Value;
                            }
                        }
                    

                    //wir haben die Verzeichnisse angelegt
                    //jetzt bauen wir einen Baum aus Gruppenvorschlägen

                    PopulateAdGroupTreeItems(_rootFolder, firstRowLevel.IsNumber?Convert.ToInt32(firstRowLevel.ToString()):0, null);
                    // The group proposals are built from the root and the first row's level, or
                    // level 0 when that cell is not a number, and then shown in the tree view.
                    FillAdGroupTreeView();

                    // The title and icon change to a warning if even one folder failed, but the
                    // run still counts as finished.
                    MessageBox.Show(result, _errorFolders.Count > 0 ? "Abschluss mit Fehlern" : "Erfolg", MessageBoxButtons.OK,
                         _errorFolders.Count > 0 ? MessageBoxIcon.Warning : MessageBoxIcon.Information);

                    // The next step is enabled even when some folders failed; only an exception in
                    // the whole run keeps it disabled.
                    GenerateAdGroupNamesButton.Enabled = true;
                    // A warning icon marks a run with some failed folders, while a run that throws
                    // shows the alert icon from the catch below.
                    CreateDirectoriesPictureBox.Image = _errorFolders.Count>0?Resources.Warning:Resources.success;
                    CreateDirectoriesPictureBox.Visible = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a missing column key or an unreadable workbook, resets
                // the workflow before the error is shown, so the next step stays disabled.
                ResetStates();
                MessageBox.Show("Fehler beim Lesen der Exceldatei: " + ex.Message, @"Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                CreateDirectoriesPictureBox.Image = Resources.Alert;
                CreateDirectoriesPictureBox.Visible = true;
            }
        }
    }
}
