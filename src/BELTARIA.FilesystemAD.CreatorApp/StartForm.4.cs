/*
 * Handles the main form's events for the log, the start page, domains, the Excel editor and the
 * settings. Log lines get a timestamp and are added to LogListBox on the UI thread, so background
 * AD steps can call CreateLogInfo and CreateLogError directly. Domains typed in here are checked
 * as DNS names, kept in _domainList and saved as JSON in Settings.Domains. Picking a domain in
 * both the T1 and the T2 combo box enables group creation. An opened workbook is shown one sheet
 * at a time in a grid whose rows and columns map one to one onto worksheet cells, so each edit
 * goes straight into the ClosedXML workbook until SaveExcelDataButton writes it back to its file.
 */
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text.Json;
using System.Text.RegularExpressions;

using ClosedXML.Excel;

using BELTARIA.FilesystemAd.CreatorApp.Enums;
using BELTARIA.FilesystemAd.CreatorApp.Models;
using BELTARIA.FilesystemAd.CreatorApp.Properties;

namespace BELTARIA.FilesystemAd.CreatorApp;

public partial class StartForm : Form
{
	private void StartForm_Load(object sender, EventArgs e)
	{
		CreateLogInfo($"{Text} gestartet ({VersionToolStripStatusLabel.Text}).");
	}

	#region Log

	private void CreateLogInfo(string text) => AddLogLine("Info", text);

	private void CreateLogError(string text) => AddLogLine("Fehler", text);

	// Zeile mit Zeitstempel im Tab "Log"; wird auch aus Hintergrund-Threads aufgerufen
	private void AddLogLine(string state, string text)
	{
		var line = $"{DateTime.Now:dd.MM.yyyy HH:mm:ss} [{state}] {text}";
		// Invoke blocks the calling thread until the UI thread has added the line, so lines from
		// one thread stay in the order they were logged.
		if (InvokeRequired)
		{
			Invoke(new MethodInvoker(() => LogListBox.Items.Add(line)));
		}
		else
		{
			LogListBox.Items.Add(line);
		}
	}

	private void LogListBox_DoubleClick(object sender, EventArgs e)
	{
		// The type test also covers a double-click with nothing selected, which shows no box.
		if (LogListBox.SelectedItem is string line)
		{
			MessageBox.Show(line, "Logeintrag", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}

	private void logExportButton_Click(object sender, EventArgs e)
	{
		using var dialog = new SaveFileDialog
		{
			Filter = "CSV-Datei (*.csv)|*.csv",
			FileName = $"Log_{DateTime.Now:yyyyMMdd_HHmmss}.csv"
		};
		if (dialog.ShowDialog() != DialogResult.OK)
		{
			return;
		}

		try
		{
			// Each CurrentLogListView item becomes one line of its sub-item texts joined by
			// semicolons, written below the fixed header; an existing file at that path is
			// overwritten.
			var rows = CurrentLogListView.Items.Cast<ListViewItem>()
				.Select(item => string.Join(";", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text)));
			File.WriteAllLines(dialog.FileName, new[] { "Status;Zeitpunkt;Meldung" }.Concat(rows));
			CreateLogInfo($"Log exportiert: {dialog.FileName}");
		}
		catch (Exception ex)
		{
			MessageBox.Show("Fehler beim Exportieren des Logs: " + ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

	#endregion

	#region Startseite

	private void ExcelFileTextBox_TextChanged(object sender, EventArgs e)
	{
		// Checked again on every text change: a folder path or a partial path disables the button,
		// and only an existing file enables it.
		CreateDirectoriesButton.Enabled = File.Exists(ExcelFileTextBox.Text);
	}

	private void DownLoadExcelTemplateButton_Click(object sender, EventArgs e)
	{
		using var dialog = new SaveFileDialog
		{
			Filter = "Exceldatei(xlsx) | *.xlsx",
			FileName = "Fileservice_Vorlage.xlsx"
		};
		if (dialog.ShowDialog() != DialogResult.OK)
		{
			return;
		}

		try
		{
			// The template is embedded in the assembly under this manifest resource name;
			// File.Create overwrites a file already at the chosen path.
			using (var template = typeof(StartForm).Assembly.GetManifestResourceStream("BELTARIA.FilesystemAd.CreatorApp.Templates.Fileservice_Vorlage.xlsx"))
			using (var file = File.Create(dialog.FileName))
			{
				template.CopyTo(file);
			}
			CreateLogInfo($"Vorlage gespeichert: {dialog.FileName}");
			MessageBox.Show($"Die Vorlage wurde unter [{dialog.FileName}] gespeichert.", "Vorlage", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		catch (Exception ex)
		{
			MessageBox.Show("Fehler beim Speichern der Vorlage: " + ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

	private void DomainSelectionComboBox_SelectedValueChanged(object sender, EventArgs e)
	{
		var comboBox = (ComboBox)sender;
		// One handler serves both combo boxes, and the sender decides which domain text box is
		// filled.
		var domainNameTextBox = comboBox == T1DomainSelectionComboBox ? T1DomainNameTextBox : T2DomainNameTextBox;
		// Anything other than a DomainItem, including no selection, clears the text box.
		domainNameTextBox.Text = (comboBox.SelectedItem as DomainItem)?.Domain ?? string.Empty;
		// Group creation needs a domain on both sides, T1 and T2.
		CreateGroupsInAdButton.Enabled = T1DomainSelectionComboBox.SelectedItem is DomainItem && T2DomainSelectionComboBox.SelectedItem is DomainItem;
	}

	// die Domäne wird aus der Liste gewählt, nicht eingetippt
	private void DomainSelectionComboBox_KeyDown(object sender, KeyEventArgs e)
	{
		// Only Up and Down get through, and they move the selection within the list.
		e.SuppressKeyPress = e.KeyCode != Keys.Up && e.KeyCode != Keys.Down;
	}

	// ein Ordner- oder Gruppenknoten gibt seinen Haken an alle Unterknoten weiter
	private void AdGroupTreeView_AfterCheck(object sender, TreeViewEventArgs e)
	{
		// Setting a child's Checked raises AfterCheck for that child in turn, so the state runs
		// down the whole subtree; children already in that state are skipped and raise no event.
		foreach (TreeNode child in e.Node.Nodes)
		{
			if (child.Checked != e.Node.Checked)
			{
				child.Checked = e.Node.Checked;
			}
		}
	}

	private void AdGroupsTreeView_DoubleClick(object sender, EventArgs e)
	{
		// Only nodes whose Tag holds an AdGroup show details; other nodes, or no selection, do
		// nothing.
		if (AdGroupsTreeView.SelectedNode?.Tag is AdGroup group)
		{
			MessageBox.Show($"Gruppenname: {group.Name}\nOU: {group.Ou}\nBehörde: {group.Behoerde}\nStandort: {group.Standort}\nGruppentyp: {group.Gruppentyp}\nOrdner: {group.Folder}",
				"AD-Gruppe", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}

	/// <summary>
	/// With an empty ou only CN=name is passed on. Otherwise name G and ou
	/// OU=Gruppen,OU=Fileservice give CN=G,OU=Gruppen,OU=Fileservice, which AddDomainToOuPath then
	/// combines with the domain.
	/// </summary>
	private string ConstructDistinguishedName(string groupName, string ou, string domain) =>
		AddDomainToOuPath(string.IsNullOrEmpty(ou) ? $"CN={groupName}" : $"CN={groupName},{ou}", domain);

	// die AD-Schritte sind erledigt: Fortschritt und die Schaltflächen der erledigten Schritte zurücksetzen
	private void ResetAddingContropsForAdGroups()
	{
		toolStripProgressBar1.Value = 0;
		CreateGroupsInAdButton.Enabled = false;
	}

	// V gilt nur für den Ordner selbst, R, W und WP auch für Unterordner und Dateien
	private void SetNtfsPermissions(AdGroupTreeItem item, List<string> rightsNotation, Dictionary<string, FileSystemRights> rightsMapping, string domainNameWithGroup, SecurityIdentifier sid)
	{
		// The codes that map are OR-ed together. With codes "R", " " and "ZZ" and only R in the
		// mapping, the blank entry is dropped, ZZ gives a warning, and rights hold R's flags
		// alone.
		FileSystemRights rights = 0;
		foreach (var code in rightsNotation.Select(c => c.Trim()).Where(c => c.Length > 0))
		{
			if (rightsMapping.TryGetValue(code, out var right))
			{
				rights |= right;
			}
			else
			{
				SetState($"Unbekanntes Rechte-Kürzel [{code}] für Gruppe [{domainNameWithGroup}].", StateEnum.Warning);
			}
		}

		// The suffix of the qualified name decides this: t1.test\X-V gets no inheritance, while
		// t1.test\X-R reaches subfolders and files. PropagationFlags.None lets the entry reach
		// every level below, not only direct children.
		var inheritance = domainNameWithGroup.EndsWith("-V")
			? InheritanceFlags.None
			: InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;
		var rule = new FileSystemAccessRule(sid, rights, inheritance, PropagationFlags.None, AccessControlType.Allow);
		SetState($"Rechte [{rights}] für [{domainNameWithGroup}] auf [{item.FolderPath}]: " +
			(inheritance == InheritanceFlags.None ? "nur dieser Ordner" : "Ordner, Unterordner und Dateien"), StateEnum.Info);

		// The ACL is read, the allow rule is merged into it and the whole ACL is written back, so
		// existing entries on the folder remain; exceptions are not caught here and reach the
		// caller.
		var directory = new DirectoryInfo(item.FolderPath);
		var security = directory.GetAccessControl();
		security.AddAccessRule(rule);
		directory.SetAccessControl(security);
		SetState($"NTFS-Berechtigung für [{domainNameWithGroup}] auf [{item.FolderPath}] gesetzt.", StateEnum.Info);
	}

	#endregion

	#region Active Directory

	private void NewDomainButton_Click(object sender, EventArgs e)
	{
		// The group box opens empty, and Save stays disabled until validation accepts a name.
		DomainCaptionTextBox.Text = string.Empty;
		NewDomainTextBox.Text = string.Empty;
		SaveDomainButton.Enabled = false;
		NewDomainGroupBox.Visible = true;
		DomainCaptionTextBox.Focus();
	}

	private void AbortDomainButton_Click(object sender, EventArgs e)
	{
		NewDomainGroupBox.Visible = false;
	}

	// gültig ist ein DNS-Name aus mindestens zwei durch Punkte getrennten Labels
	private void DomainNameTextBox_Validating(object sender, CancelEventArgs e)
	{
		// "t1.test" passes, "localhost" fails because it has one label, and "a-.test" fails
		// because a label may not end in a hyphen; each label has 1 to 63 characters. e.Cancel is
		// never set, so an invalid name does not hold the focus.
		var labels = NewDomainTextBox.Text.Trim().Split('.');
		SaveDomainButton.Enabled = labels.Length > 1
			&& labels.All(label => Regex.IsMatch(label, "^[A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?$"));
	}

	private void SaveDomainButton_Click(object sender, EventArgs e)
	{
		var domain = NewDomainTextBox.Text.Trim();
		var caption = DomainCaptionTextBox.Text.Trim();
		// An empty caption falls back to the domain name; a domain already in the list is added
		// again as a second entry.
		_domainList.Add(new DomainItem { Name = string.IsNullOrEmpty(caption) ? domain : caption, Domain = domain });
		// The whole list is serialized and saved, then both combo boxes are refilled from it.
		Settings.Default.Domains = JsonSerializer.Serialize(_domainList);
		Settings.Default.Save();
		FillDomainComboBoxes();
		NewDomainGroupBox.Visible = false;
		CreateLogInfo($"Domäne [{domain}] gespeichert.");
	}

	#endregion

	#region Excel-Daten

	private void LoadExcelDataForEditing(string filePath)
	{
		// An exception from opening the workbook is not caught here and reaches the caller.
		ResetExcel();
		_currentWorkbook = new XLWorkbook(filePath);
		_currentExcelFilePath = filePath;
		ExcelSheetsComboBox.Items.AddRange(_currentWorkbook.Worksheets.Select(ws => (object)ws.Name).ToArray());
		if (ExcelSheetsComboBox.Items.Count > 0)
		{
			// Selecting the first sheet raises SelectedIndexChanged, which fills the grid.
			ExcelSheetsComboBox.SelectedIndex = 0;
		}
	}

	/// <summary>
	/// Null while no workbook is open, no sheet is selected, or no sheet has the selected name.
	/// </summary>
	private IXLWorksheet CurrentExcelSheet =>
		_currentWorkbook?.Worksheets.FirstOrDefault(ws => ws.Name == ExcelSheetsComboBox.SelectedItem as string);

	// Spalte A bis zur letzten benutzten Spalte, Zeile 1 bis zur letzten benutzten Zeile: jede Zelle steht, wo sie im Blatt steht
	private void ExcelSheetsComboBox_SelectedIndexChanged(object sender, EventArgs e)
	{
		var worksheet = CurrentExcelSheet;
		if (worksheet == null)
		{
			return;
		}

		var table = new DataTable(worksheet.Name);
		// A sheet whose last used cell is C5 gives columns A, B and C and five rows, and grid cell
		// (0, 0) holds A1; an empty sheet gives an empty table. Every value is the cell's
		// formatted string.
		var lastColumn = worksheet.LastColumnUsed()?.ColumnNumber() ?? 0;
		var lastRow = worksheet.LastRowUsed()?.RowNumber() ?? 0;
		for (var column = 1; column <= lastColumn; column++)
		{
			table.Columns.Add(XLHelper.GetColumnLetterFromNumber(column));
		}
		for (var row = 1; row <= lastRow; row++)
		{
			table.Rows.Add(Enumerable.Range(1, lastColumn).Select(column => (object)worksheet.Cell(row, column).GetFormattedString()).ToArray());
		}
		ExcelDataGridView.DataSource = table;
	}

	// jede Änderung geht sofort in das Blatt der Arbeitsmappe, gespeichert wird mit "Speichern"
	private void ExcelDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
	{
		var worksheet = CurrentExcelSheet;
		if (worksheet == null || e.RowIndex < 0 || e.ColumnIndex < 0)
		{
			return;
		}

		var text = Convert.ToString(ExcelDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value) ?? string.Empty;
		// Grid indexes are zero-based and worksheet indexes one-based, so grid row 2, column 0
		// writes A3. Under a German culture, a number cell edited to "1,5" becomes 1.5, and text
		// that does not parse turns the cell into text.
		var cell = worksheet.Cell(e.RowIndex + 1, e.ColumnIndex + 1);
		// eine Zahl bleibt eine Zahl (Ebene), alles andere wird als Text übernommen (z. B. führende Nullen)
		cell.Value = cell.DataType == XLDataType.Number && double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out var number)
			? number
			: text;
		// The flag and the enabled button mark unsaved edits until a save succeeds.
		_excelDataModified = true;
		SaveExcelDataButton.Enabled = true;
	}

	private void SaveExcelDataButton_Click(object sender, EventArgs e)
	{
		if (_currentWorkbook == null || string.IsNullOrEmpty(_currentExcelFilePath))
		{
			return;
		}

		try
		{
			// EndEdit commits a cell still being edited, so its value reaches the workbook through
			// CellValueChanged before the file is written.
			ExcelDataGridView.EndEdit();
			// The workbook goes back to the path it was loaded from; on failure the modified flag
			// and the Save button stay set.
			_currentWorkbook.SaveAs(_currentExcelFilePath);
			_excelDataModified = false;
			SaveExcelDataButton.Enabled = false;
			CreateLogInfo($"Excel-Daten gespeichert: {_currentExcelFilePath}");
		}
		catch (Exception ex)
		{
			MessageBox.Show("Fehler beim Speichern der Exceldatei: " + ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

	#endregion

	#region Einstellungen

	private void MaxGroupNameLengthNumericUpDown_ValueChanged(object sender, EventArgs e)
	{
		// Each step of the spinner is written to the user settings at once, and the DN limit
		// handler below does the same.
		Settings.Default.MaxGroupNameLength = (int)MaxGroupNameLengthNumericUpDown.Value;
		Settings.Default.Save();
	}

	private void MaxDnLengthNumericUpDown_ValueChanged(object sender, EventArgs e)
	{
		Settings.Default.MaxDistinguishedNameLength = (int)MaxDnLengthNumericUpDown.Value;
		Settings.Default.Save();
	}

	#endregion
}
