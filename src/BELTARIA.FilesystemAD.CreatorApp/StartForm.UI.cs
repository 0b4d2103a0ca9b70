/*
 * Turns a folder selection and an Excel permission workbook into Active Directory group names and
 * shows them in two tree views. PopulateAdGroupTreeItems walks the directory tree and fills
 * _adGroupTreeItems with one item per folder listed in _folders. The generate handler then reads
 * the pattern, lookup and data sheets, expands the pattern for each data row and rights code,
 * optionally derives a T2 name, attaches AdGroup objects to the matching tree items, writes the
 * names back into the workbook and saves it. FillAdGroupTreeView and FillRightsTreeView then
 * render _adGroupTreeItems and _rights. GetMainColumns separately checks that row 2 of the
 * Berechtigungen sheet matches the expected headers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BELTARIA.FilesystemAd.CreatorApp
{
    partial class StartForm
    {
        /// <summary>
        /// Rebuilds AdGroupTreeView from _adGroupTreeItems as folder nodes, with group nodes under
        /// them and an optional T2 node under each group; every node starts checked and carries its
        /// model object in Tag.
        /// </summary>
        private void FillAdGroupTreeView()
        {
            // With no items the method returns before Clear, so the tree keeps whatever it showed
            // before.
            if (AdGroupTreeView == null || _adGroupTreeItems == null || !_adGroupTreeItems.Any())
            {
                return;
            }
            // BeginUpdate suppresses repainting while nodes are rebuilt, and Clear drops the
            // previous nodes so repeated calls do not duplicate them.
            AdGroupTreeView.BeginUpdate();
            AdGroupTreeView.Nodes.Clear();
            if (AdGroupTreeView.ImageList == null)
            {
                AdGroupTreeView.ImageList = new ImageList();
            }
            // Images are added only while the list is empty, so later calls reuse them; the keys
            // "folder", "adGroup" and "globe" must match the ImageKey values set on the nodes
            // below.
            if (AdGroupTreeView.ImageList.Images.Count == 0)
            {
                AdGroupTreeView.ImageList.Images.Add("folder", Properties.Resources.Folder);
                AdGroupTreeView.ImageList.Images.Add("adGroup", Properties.Resources.People);
                AdGroupTreeView.ImageList.Images.Add("globe", Properties.Resources.Globe);
            }
            // Sorting by Level first means a parent folder is placed in nodeByPath before its
            // children look it up, e.g. level 0 "D:\Share" is handled before level 1 "D:\Share\A".
            var items = _adGroupTreeItems
                .OrderBy(item => item.Level)
                .ThenBy(item => item.FolderPath)
                .ToList();
            // Case-insensitive keys let a child find its parent even when the two paths differ
            // only in letter case, as Windows paths may.
            var nodeByPath = new Dictionary<string, TreeNode>(StringComparer.OrdinalIgnoreCase);
            foreach (var item in items)
            {
                string displayName = Path.GetFileName(item.FolderPath);
                // GetFileName returns an empty string for a root such as "C:\", so the full path
                // is shown instead.
                if (string.IsNullOrEmpty(displayName))
                {
                    displayName = item.FolderPath;
                }
                var folderNode = new TreeNode(displayName)
                {
                    Tag = item,
                    ToolTipText = item.FolderPath,
                    ImageKey = "folder",
                    SelectedImageKey = "folder",
                    Checked = true
                };
                // Groups are only present after the generate handler has filled item.Groups;
                // before that the folder nodes have no children of their own.
                foreach (var group in item.Groups)
                {
                    var groupNode = new TreeNode(group.Name)
                    {
                        Tag = group,
                        ToolTipText = group.Name,
                        ImageKey = "adGroup",
                        SelectedImageKey = "adGroup",
                        Checked = true
                    };
                    // A T2 group hangs one level below its T1 group and is drawn with the globe
                    // icon.
                    if (group.T2Group != null)
                    {
                        var t2Node = new TreeNode(group.T2Group.Name)
                        {
                            Tag = group.T2Group,
                            ToolTipText = group.T2Group.Name,
                            ImageKey = "globe",
                            SelectedImageKey = "globe",
                            Checked = true
                        };
                        groupNode.Nodes.Add(t2Node);
                    }
                    folderNode.Nodes.Add(groupNode);
                }
                // Registering the node here lets deeper folders, which sort later, attach
                // themselves to it.
                nodeByPath[item.FolderPath] = folderNode;
                var parentPath = Path.GetDirectoryName(item.FolderPath);
                // A folder whose parent path is not an item becomes a root node, e.g.
                // "D:\Share\A\B" goes to the top level when "D:\Share\A" was never added.
                if (!string.IsNullOrEmpty(parentPath) && nodeByPath.TryGetValue(parentPath, out var parentNode))
                {
                    parentNode.Nodes.Add(folderNode);
                }
                else
                {
                    AdGroupTreeView.Nodes.Add(folderNode);
                }
            }
            AdGroupTreeView.ExpandAll();
            AdGroupTreeView.EndUpdate();
        }
        /// <summary>
        /// Recursively collects folder items starting at rootPath, one level deeper per call; a
        /// directory is only recorded and descended into when its lower-cased path equals an entry
        /// in _folders, so an unlisted folder cuts off its whole subtree.
        /// </summary>
        private void PopulateAdGroupTreeItems(string rootPath, int level, Models.AdGroupTreeItem parent)
        {
            try
            {
                // The comparison is ordinal on the lower-cased path, so entries in _folders only
                // match if they are stored in lower case.
                if (_folders.Any(f => f == rootPath.ToLower()))
                {
                    Models.AdGroupTreeItem groupsTreeItem = null;
                    // When an item for this path already exists, no new one is added and the
                    // subfolders are visited with groupsTreeItem still null as their parent.
                    if (!_adGroupTreeItems.Any(item => string.Equals(item.FolderPath, rootPath, StringComparison.OrdinalIgnoreCase)))
                    {
                        groupsTreeItem = new Models.AdGroupTreeItem(level, rootPath, parent);
                        _adGroupTreeItems.Add(groupsTreeItem);
                    }
                    // Each recursive call has its own try block, so an error in one subfolder is
                    // caught there and the loop carries on with its siblings; an error from
                    // GetDirectories itself ends this folder's loop.
                    foreach (var directory in Directory.GetDirectories(rootPath))
                    {
                        PopulateAdGroupTreeItems(directory, level + 1, groupsTreeItem);
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // Access errors are only written to the console; the folder and everything below
                // it are left out of the tree.
                Console.WriteLine($"Zugriff verweigert auf: {rootPath} - {ex.Message}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Fehler beim Durchlaufen von {rootPath}: {ex.Message}");
            }
        }
        /// <summary>
        /// Checks row 2 of the Berechtigungen sheet against the field names of the first _tableList
        /// entry and returns a map from header text to its 1-based column number, or an empty map
        /// after ResetStates when the sheet or a header is missing.
        /// </summary>
        private Dictionary<string, int> GetMainColumns(ClosedXML.Excel.XLWorkbook workbook)
        {
            var columns = new Dictionary<string, int>();
            // Blank field names are dropped before the positional comparison, so only non-empty
            // names are expected in columns 1 onwards.
            var headers = _tableList.FirstOrDefault().Fields.Select(t => t).Where(t => !string.IsNullOrEmpty(t)).ToArray();
            var worksheet = workbook.Worksheets.FirstOrDefault(ws => ws.Name == "Berechtigungen");
            if (worksheet == null)
            {
                MessageBox.Show("Das Tabellenblatt 'Berechtigungen' wurde nicht gefunden.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ResetStates();
            }
            else
            {
                var firstRow = worksheet.Row(2);
                // Only the first headers.Length cells of row 2 are read and trimmed; extra columns
                // to the right are ignored.
                var actualColumns = firstRow.Cells(1, headers.Length).Select(cell => cell.GetString().Trim()).ToArray();
                // Headers are compared by position and without case, e.g. expected
                // "Ordner","Kürzel" against "ordner","Kuerzel" reports only "Kürzel".
                var missingColumns = headers.Where((col, idx) => idx >= actualColumns.Length || !string.Equals(col, actualColumns[idx], StringComparison.OrdinalIgnoreCase)).ToList();
                if (missingColumns.Any())
                {
                    MessageBox.Show($"Folgende Spalten fehlen oder sind falsch: {string.Join(", ", missingColumns)}", "Fehlerhafte Spalten", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ResetStates();
                }
                else
                {
                    // The map is keyed by the text found in the sheet, with column numbers
                    // counting from 1 to match ClosedXML cell addressing.
                    int idx = 1;
                    foreach (var col in actualColumns)
                    {
                        columns.Add(col, idx++);
                    }
                }
            }
            return columns;
        }
        /// <summary>
        /// Generates T1 and T2 group names for every data row of the selected workbook, stores them
        /// in the workbook and on the tree items, then refreshes the views and moves the form on to
        /// domain selection.
        /// </summary>
        private void GenerateAdGroupNamesButton_Click(object sender, System.EventArgs e)
        {
            var fileToOpen = ExcelFileTextBox.Text;
            if (string.IsNullOrWhiteSpace(fileToOpen) || !File.Exists(fileToOpen))
            {
                MessageBox.Show("Bitte wählen Sie zuerst eine gültige Exceldatei aus.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            CreateLogInfo("Generierung AD-Gruppennamen gestartet.");
            // Length violations are only collected here; the groups are still created and the
            // workbook is still saved, and the list is reported afterwards.
            var groupTooLong = new List<(string groupName, int length, int lineNumber)>();
            var dnTooLong = new List<(string groupName, string dnPath, int dnLength, int lineNumber, string groupType)>();
            int maxLengthSam = Properties.Settings.Default.MaxGroupNameLength;
            int maxLengthDn = Properties.Settings.Default.MaxDistinguishedNameLength;
            {
                try
                {
                    // The using declaration keeps the workbook open for the whole try block and
                    // disposes it on every return path, including the exception path.
                    using var workbook = new ClosedXML.Excel.XLWorkbook(fileToOpen);
                    var worksheetPattern = workbook.Worksheets.FirstOrDefault(ws => ws.Name == "Gruppenmuster");
                    if (worksheetPattern != null)
                    {
                        // The pattern is read from cell A2 and only its first and last characters
                        // are checked, so it must begin and end with a placeholder such as
                        // "<Behörde>".
                        var pattern = worksheetPattern.Row(2).Cell(1).Value.ToString();
                        if (string.IsNullOrEmpty(pattern))
                        {
                            MessageBox.Show("Kein Pattern gefunden!", "Patternfehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        if (!pattern.StartsWith("<") || !pattern.EndsWith(">"))
                        {
                            MessageBox.Show("Pattern ist ungültig!", "Patternfehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        // Unlike the FirstOrDefault lookup above, Worksheet(name) throws when a
                        // sheet is absent, which ends up in the catch block below.
                        var worksheetData = workbook.Worksheets.Worksheet("Berechtigungen");
                        var worksheetMatrix = workbook.Worksheets.Worksheet("MATRIX");
                        var worksheetAuthority = workbook.Worksheets.Worksheet("Behörde");
                        var worksheetLocation = workbook.Worksheets.Worksheet("Standort");
                        var worksheetFsPermission = workbook.Worksheets.Worksheet("FS-Berechtigung");
                        var validAuthorityKurz = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        var authorityUsed = worksheetAuthority.RangeUsed();
                        // The first used row of each lookup sheet is treated as its header, so
                        // reading starts one row below it.
                        int headerRowAuth = (authorityUsed.FirstRowUsed()?.RowNumber() ?? 0) + 1;
                        int lastRowAuth = authorityUsed.LastRowUsed()?.RowNumber() ?? 0;
                        for (int r = headerRowAuth; r <= lastRowAuth; r++)
                        {
                            string kurz = worksheetAuthority.Cell(r, 1).GetString().Trim();
                            string dnPart = worksheetAuthority.Cell(r, 3).GetString().Trim();
                            // Authorities need both an abbreviation in column A and a DN part in
                            // column C; the map returns the sheet's own spelling, e.g. a stored
                            // "ABC" is returned for the row value "abc".
                            if (string.IsNullOrEmpty(kurz) || string.IsNullOrEmpty(dnPart))
                            {
                                continue;
                            }
                            validAuthorityKurz[kurz] = kurz;
                        }
                        // All three location maps yield the office location from column B, keyed
                        // by column C, by B itself and by A; e.g. A="HH", B="Hamburg", C="OU=HH"
                        // makes "OU=HH", "Hamburg" and "HH" all resolve to "Hamburg".
                        var locationMapOfficeLocation = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        var locationMapOfficeDn = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        var locationMapKurzDn = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        var locationUsed = worksheetLocation.RangeUsed();
                        for (int r = (locationUsed.FirstRowUsed()?.RowNumber() ?? 0) + 1; r <= (locationUsed.LastRowUsed()?.RowNumber() ?? 0); r++)
                        {
                            string kurz = worksheetLocation.Cell(r, 1).GetString().Trim();
                            string officeLocation = worksheetLocation.Cell(r, 2).GetString().Trim();
                            string dnPart = worksheetLocation.Cell(r, 3).GetString().Trim();
                            if (!string.IsNullOrEmpty(dnPart) && !string.IsNullOrEmpty(officeLocation))
                            {
                                locationMapOfficeLocation[dnPart] = officeLocation;
                            }
                            if (!string.IsNullOrEmpty(officeLocation))
                            {
                                locationMapOfficeDn[officeLocation] = officeLocation;
                            }
                            if (!string.IsNullOrEmpty(kurz) && !string.IsNullOrEmpty(officeLocation))
                            {
                                locationMapKurzDn[kurz] = officeLocation;
                            }
                        }
                        // Each FS permission row registers its column A abbreviation, maps its
                        // column B short name to that abbreviation, and stores the comma-separated
                        // rights from column D in _rights, with the parts left untrimmed.
                        var validFsPermissionKurz = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        var validRightKusrz = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        var rightsUsed = worksheetFsPermission.RangeUsed();
                        for (int r = (rightsUsed.FirstRowUsed()?.RowNumber() ?? 0) + 1; r <= (rightsUsed.LastRowUsed()?.RowNumber() ?? 0); r++)
                        {
                            string kurz = worksheetFsPermission.Cell(r, 1).GetString().Trim();
                            string namekurz = worksheetFsPermission.Cell(r, 2).GetString().Trim();
                            if (!string.IsNullOrEmpty(kurz))
                            {
                                validFsPermissionKurz[kurz] = kurz;
                            }
                            if (!string.IsNullOrEmpty(kurz) && !string.IsNullOrEmpty(namekurz))
                            {
                                validRightKusrz[namekurz] = kurz;
                            }
                            var rightsSplit = worksheetFsPermission.Cell(r, 4).GetString().Trim().Split(',').ToList();
                            _rights[kurz] = rightsSplit;

                        }

                        // The rights tree is filled as soon as _rights is loaded, before any data
                        // row is processed.
                        FillRightsTreeView();

                        // Fixed 1-based column positions in the Berechtigungen sheet; data starts
                        // in row 3, under the headers that GetMainColumns checks in row 2.
                        int colFolder = 5;
                        int colKz = 6;
                        int colLocationOu = 8;
                        int colAuthorityKz = 9;
                        int colLocationKz = 10;
                        int colGroupKz = 11;
                        int colRights = 12;
                        int colCreatedGroupName = 15;
                        int colT2CreatedGroupName = 16;
                        int colCoauthorityOu = 17;
                        int colCoauthorityKz = 18;
                        int colT2LocationKz = 19;
                        int colT2GroupKz = 20;
                        // In MATRIX, columnCounter fills row 2 from column B and counter fills
                        // column A from row 3; both run on across all data rows, so the matrix
                        // lists every name in sheet order.
                        int columnCounter = 2;
                        int counter = 3;
                        int matrixRow = 3;
                        int lastRowData = worksheetData.RangeUsed().LastRowUsed()?.RowNumber() ?? 0;
                        // The folder path of the first data row is the root whose prefix is
                        // replaced in every row when no local path is selected.
                        _rootPath = worksheetData.Cell(matrixRow, colFolder).GetString().Trim();
                        int createdGroupsCount = 0;

                        for (int rowData = matrixRow; rowData <= lastRowData; rowData++)
                        {

                            string adGrouppath = worksheetData.Cell(rowData, colFolder).GetString().Trim();

                            if (!_isLocalPathSelected && !string.IsNullOrEmpty(_rootPath))
                            {
                                // The case-sensitive Replace turns workbook paths into paths under
                                // the chosen _rootFolder, so they can match the folder items built
                                // from disk.
                                adGrouppath = adGrouppath.Replace(_rootPath, _rootFolder);
                            }

                            string kurzOrdner = worksheetData.Cell(rowData, colKz).GetString().Trim();
                            string kurzTyp = worksheetData.Cell(rowData, colGroupKz).GetString().Trim();
                            string kurzStandort = worksheetData.Cell(rowData, colLocationKz).GetString().Trim();
                            string kurzBehörde = worksheetData.Cell(rowData, colAuthorityKz).GetString().Trim();
                            string officeLocationOu = worksheetData.Cell(rowData, colLocationOu).GetString().Trim();
                            string officeCoauthorityOu = worksheetData.Cell(rowData, colCoauthorityOu).GetString().Trim();
                            string kurzFsBerechtigungDn = worksheetData.Cell(rowData, colRights).GetString();
                            string kurzT2BehoerdeDn = worksheetData.Cell(rowData, colCoauthorityKz).GetString().Trim();
                            string kurzT2StandortDn = worksheetData.Cell(rowData, colT2LocationKz).GetString().Trim();
                            string kurzT2Typ = worksheetData.Cell(rowData, colT2GroupKz).GetString().Trim();

                            // A row is skipped only when folder code, group type, location,
                            // authority and rights are all empty.
                            if (string.IsNullOrEmpty(kurzOrdner) && string.IsNullOrEmpty(kurzTyp) && string.IsNullOrEmpty(kurzStandort) && string.IsNullOrEmpty(kurzBehörde) && string.IsNullOrEmpty(kurzFsBerechtigungDn))
                            {
                                continue;
                            }

                            // Behörde und Standort ermitteln
                            string authorityT1 = "";
                            // An unknown authority leaves authorityT1 empty, which empties the
                            // <Behörde> placeholder.
                            if (!string.IsNullOrEmpty(kurzBehörde) && validAuthorityKurz.TryGetValue(kurzBehörde, out string behoerde))
                            {
                                authorityT1 = behoerde;
                            }

                            string locationT1 = "";
                            if (!string.IsNullOrWhiteSpace(kurzStandort))
                            {
                                // A failed TryGetValue sets locationT1 to null, which the ??=
                                // below turns back into an empty string.
                                if (!locationMapOfficeLocation.TryGetValue(kurzStandort, out locationT1) && !locationMapOfficeDn.TryGetValue(kurzStandort, out locationT1))
                                {
                                    locationMapKurzDn.TryGetValue(kurzStandort, out locationT1);
                                }
                                locationT1 ??= "";
                            }

                            string authorityT2 = "";
                            string locationT2 = "";

                            // T2 data is only resolved when the co-authority column is filled; an
                            // unknown T2 authority falls back to the T1 authority, and when that
                            // is empty as well no T2 group is made.
                            if (!string.IsNullOrEmpty(kurzT2BehoerdeDn))
                            {
                                //T2 Behörde
                                if (!string.IsNullOrEmpty(kurzT2BehoerdeDn) && validAuthorityKurz.TryGetValue(kurzT2BehoerdeDn, out string behoerdeT2))
                                {
                                    authorityT2 = behoerdeT2;
                                }
                                else
                                {
                                    authorityT2 = authorityT1;
                                }
                                // The T2 location uses the same three-map lookup order as the T1
                                // location.
                                if (!string.IsNullOrWhiteSpace(kurzT2StandortDn))
                                {
                                    if (!locationMapOfficeLocation.TryGetValue(kurzT2StandortDn, out locationT2) && !locationMapOfficeDn.TryGetValue(kurzT2StandortDn, out locationT2))
                                    {
                                        locationMapKurzDn.TryGetValue(kurzT2StandortDn, out locationT2);
                                    }
                                    locationT2 ??= "";
                                } 

                            }



                            // The rights cell may list several codes split by comma or semicolon;
                            // each code produces its own group name for this row.
                            var rightsList = (kurzFsBerechtigungDn ?? "")
                                .Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                                .Select(s => s.Trim())
                                .ToList();

                            // The added empty entry leaves keyFs empty, so a row without rights
                            // codes gets no names and its result columns are cleared.
                            if (rightsList.Count == 0)
                            {
                                rightsList.Add("");
                            }

                            var generatedNames = new List<string>();
                            foreach (var rightKurz in rightsList)
                            {
                                string keyFs = string.Empty;

                                // A code is first looked up as an abbreviation, then as a short
                                // name mapped to its abbreviation, and otherwise used as written.
                                if (!string.IsNullOrEmpty(rightKurz))
                                {
                                    if (!validFsPermissionKurz.TryGetValue(rightKurz, out keyFs))
                                    {
                                        validRightKusrz.TryGetValue(rightKurz, out keyFs);
                                    }

                                    keyFs ??= rightKurz;
                                }

                                if (!string.IsNullOrEmpty(keyFs))
                                {
                                    //ersetzen und Schritt 1, Pflichtfelder löschen, Bindestriche anpassen und  Trimmen
                                    string t1AdName = pattern.Replace("<Behörde>", authorityT1 ?? "").Replace("<Standort>", locationT1 ?? "").Replace("<Gruppentyp>", kurzTyp ?? "").Replace("<Ordnerkürzel>", kurzOrdner ?? "").Replace("<FS-Berechtigung>", keyFs ?? "");
                                    // Empty placeholders leave runs of hyphens behind, so the name
                                    // is passed through CollapseHyphens before trimming.
                                    t1AdName = CollapseHyphens(t1AdName);
                                    // Trimming removes hyphens at both ends, e.g. pattern
                                    // "<Behörde>-<Standort>-<Gruppentyp>" with an empty group type
                                    // gives "ABC-HH-", which becomes "ABC-HH".
                                    t1AdName = t1AdName.Trim().Trim('-');

                                    if (!string.IsNullOrWhiteSpace(t1AdName))
                                    {

                                        // Validierung Gruppenname SAM-Limit
                                        if (t1AdName.Length > maxLengthSam)
                                        {
                                            groupTooLong.Add((t1AdName, t1AdName.Length, rowData));
                                        }

                                        // Validierung Distinguished Name (DN) Limit
                                        string t1DnPath = ConstructDistinguishedName(t1AdName, officeLocationOu, "example.local");
                                        if (t1DnPath.Length > maxLengthDn)
                                        {
                                            dnTooLong.Add((t1AdName, t1DnPath, t1DnPath.Length, rowData, "T1"));
                                        }

                                        //ADTreeItem ermitteln
                                        var treeFolder = FindAdGroupTreeItemByPath(_adGroupTreeItems, adGrouppath);
                                        if (treeFolder == null)
                                        {
                                            MessageBox.Show($"{adGrouppath} im Tree nicht gefunden!", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            return;
                                        }
                                        // T2 Group erzeugen wenn T2 Authority vorhanden ist.
                                        if (!string.IsNullOrEmpty(authorityT2))
                                        {
                                            // The T2 name is derived by replacing the exact,
                                            // case-sensitive sequence
                                            // "{authorityT1}-{kurzTyp}-T1-", e.g.
                                            // "ABC-GG-T1-HH-FS" becomes "XYZ-LG-T2-HH-FS"; if the
                                            // T1 name lacks that sequence, the T2 name equals the
                                            // T1 name.
                                            string t2AdName = t1AdName.Replace($"{authorityT1}-{kurzTyp}-T1-", $"{authorityT2}-{kurzT2Typ}-T2-");

                                            // Validierung T2 Gruppenname SAM-Limit
                                            if (t2AdName.Length > maxLengthSam)
                                            {
                                                groupTooLong.Add((t2AdName, t2AdName.Length, rowData));
                                            }

                                            // Validierung T2 Distinguished Name (DN) Limit
                                            string t2DnPath = ConstructDistinguishedName(t2AdName, officeCoauthorityOu, "example.local");
                                            if (t2DnPath.Length > maxLengthDn)
                                            {
                                                dnTooLong.Add((t2AdName, t2DnPath, t2DnPath.Length, rowData, "T2"));
                                            }

                                            // The T2 group is stored only as a child of its T1
                                            // group, not directly on the folder item.
                                            Models.AdGroup _groupTwo = new()
                                            {
                                                Name = t2AdName,
                                                Behoerde = authorityT2 ?? "",
                                                Standort = locationT2 ?? "",
                                                Gruppentyp = kurzT2Typ ?? "",
                                                Folder = adGrouppath,
                                                Ou = officeCoauthorityOu
                                            };

                                            treeFolder.Groups.Add(new Models.AdGroup()
                                            {
                                                Name = t1AdName,
                                                Behoerde = authorityT1 ?? "",
                                                Standort = locationT1 ?? "",
                                                Gruppentyp = kurzTyp,
                                                Folder = adGrouppath,
                                                Ou = officeLocationOu,
                                                T2Group = _groupTwo
                                            });

                                            generatedNames.Add(t1AdName);

                                            // Each T1 name becomes both a column header in row 2
                                            // and a row label in column A of MATRIX.
                                            worksheetMatrix.Cell(2, columnCounter++).Value = t1AdName;
                                            worksheetMatrix.Cell(counter++, 1).Value = t1AdName;
                                        }
                                        else
                                        {
                                            treeFolder.Groups.Add(new Models.AdGroup()
                                            {
                                                Name = t1AdName,
                                                Behoerde = authorityT1 ?? "",
                                                Standort = locationT1 ?? "",
                                                Gruppentyp = kurzTyp,
                                                Folder = adGrouppath,
                                                Ou = officeLocationOu
                                            });

                                            generatedNames.Add(t1AdName);

                                            // Without a T2 authority the group is stored and
                                            // written the same way as above, only without a T2
                                            // child.
                                            worksheetMatrix.Cell(2, columnCounter++).Value = t1AdName;
                                            worksheetMatrix.Cell(counter++, 1).Value = t1AdName;
                                        }
                                    }
                                }
                            }
                            //Generierte T1 Gruppennamen eintragen

                            worksheetData.Cell(rowData, colCreatedGroupName).Value = string.Join(Environment.NewLine, generatedNames);

                            // T2 names are added only as row labels in column A, after all T1
                            // labels of the same row, so the matrix has T1 columns but T1 and T2
                            // rows.
                            if (!string.IsNullOrEmpty(authorityT2))
                            {
                                foreach (var generatedName in generatedNames)
                                {
                                    worksheetMatrix.Cell(counter++, 1).Value = generatedName.Replace($"{authorityT1}-{kurzTyp}-T1-", $"{authorityT2}-{kurzT2Typ}-T2-");
                                }
                            }

                            // Column 16 gets the row's T2 names from the same replacement, one per
                            // line, or stays empty when there is no T2 authority.
                            string resultingT2Name = String.Join(Environment.NewLine, generatedNames);

                            resultingT2Name = resultingT2Name.Replace($"{authorityT1}-{kurzTyp}-T1-", $"{authorityT2}-{kurzT2Typ}-T2-");

                            worksheetData.Cell(rowData, colT2CreatedGroupName).Value = string.IsNullOrEmpty(authorityT2) ? "" : resultingT2Name;

                            if (generatedNames.Count > 0)
                            {
                                // With a T2 authority each generated name counts twice, e.g. three
                                // rights codes add 6.
                                createdGroupsCount = createdGroupsCount + generatedNames.Count * (string.IsNullOrEmpty(authorityT2) ? 1 : 2);
                            }
                        }

                        // Saving comes before the length report, so names are written to the file
                        // even when some exceed the limits.
                        workbook.Save();

                        CreateLogInfo($"Fertig. Erzeugte/aktualisierte T1 und T2-Gruppennamen: {createdGroupsCount}");


                        // Validierungsfehler anzeigen
                        if (groupTooLong.Count > 0 || dnTooLong.Count > 0)
                        {
                            if (groupTooLong.Count > 0)
                            {
                                CreateLogError($"FEHLER: {groupTooLong.Count} Gruppennamen überschreiten die maximale Länge von {maxLengthSam} Zeichen!");
                                CreateLogError("Folgende Gruppennamen sind zu lang:");
                                // Violations are listed in row order so the log can be matched
                                // against the sheet.
                                foreach (var (groupName, length, lineNumber) in groupTooLong.OrderBy(x => x.lineNumber))
                                {
                                    CreateLogError($"  Zeile {lineNumber}: '{groupName}' ({length} Zeichen, max: {maxLengthSam})");
                                }
                                CreateLogError("");
                            }

                            if (dnTooLong.Count > 0)
                            {
                                CreateLogError($"FEHLER: {dnTooLong.Count} Distinguished Names (DN) überschreiten die maximale Länge von {maxLengthDn} Zeichen!");
                                CreateLogError("Folgende DN-Pfade sind zu lang:");
                                // Each DN entry logs whether it came from the T1 or the T2 group,
                                // together with the full DN and its length.
                                foreach (var (groupName, dnPath, dnLength, lineNumber, groupType) in dnTooLong.OrderBy(x => x.lineNumber))
                                {
                                    CreateLogError($"  Zeile {lineNumber} ({groupType}): Gruppe '{groupName}'");
                                    CreateLogError($"    DN: {dnPath}");
                                    CreateLogError($"    Länge: {dnLength} Zeichen (max: {maxLengthDn})");
                                }
                            }

                            // The warning box sums up the counts and points to the log for the
                            // individual groups.
                            string message = "WARNUNG: Die Generierung wurde abgeschlossen, aber es wurden Validierungsfehler festgestellt:\n\n";

                            if (groupTooLong.Count > 0)
                            {
                                message += $"• {groupTooLong.Count} Gruppennamen überschreiten die maximale Länge von {maxLengthSam} Zeichen.\n";
                            }

                            if (dnTooLong.Count > 0)
                            {
                                message += $"• {dnTooLong.Count} Distinguished Names (DN-Pfade) überschreiten die maximale Länge von {maxLengthDn} Zeichen.\n";
                            }

                            message += "\nDiese Gruppen können möglicherweise nicht im Active Directory angelegt werden.\n\n";
                            message += "Bitte prüfen Sie das Log für Details zu den fehlerhaften Gruppen.\n\n";
                            message += "Hinweis: Die Grenzwerte können in den Anwendungseinstellungen angepasst werden.";

                            MessageBox.Show(message, "Validierungsfehler - Gruppen zu lang", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        {
                            MessageBox.Show($"Fertig. Erzeugte/aktualisierte T1 und T2-Gruppennamen: {createdGroupsCount}", "Gruppennamen erzeugt", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                        // The views are refreshed from the tree items that now hold their groups;
                        // the button is disabled because a second run would add the same groups to
                        // those items again.
                        FillAdGroupTreeView();
                        GenerateAdGroupsTreeView();
                        GenerateAdGroupNamesPictureBox.Image = Properties.Resources.success;
                        GenerateAdGroupNamesPictureBox.Visible = true;
                        GenerateAdGroupNamesButton.Enabled = false;
                        DomainsTableLayoutPanel.Visible = true;
                        T1DomainSelectionComboBox.Focus();

                    }
                    else
                    {
                        // Without the pattern sheet nothing is generated and only a warning icon
                        // is shown; the button stays enabled for a retry.
                        MessageBox.Show("Das Tabellenblatt 'Gruppenmuster' wurde nicht gefunden.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        GenerateAdGroupNamesPictureBox.Image = Properties.Resources.Warning;
                        GenerateAdGroupNamesPictureBox.Visible = true;
                    }

                    return;
                }
                catch (Exception exception)
                {
                    // Any failure, including a missing sheet or a failed save, is shown with its
                    // full exception text and marked with the alert icon.
                    MessageBox.Show("Exception " + exception.ToString(), "Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    GenerateAdGroupNamesPictureBox.Image = Properties.Resources.Alert;
                    GenerateAdGroupNamesPictureBox.Visible = true;
                    return;
                }
            }
        }
        /// <summary>
        /// Rebuilds RightsTreeView from _rights with one root node per permission abbreviation and
        /// one child per listed right; an empty map leaves the current nodes in place.
        /// </summary>
        private void FillRightsTreeView()
        {
            if (RightsTreeView == null || _rights == null || !_rights.Any())
            {
                return;
            }
            RightsTreeView.BeginUpdate();
            RightsTreeView.Nodes.Clear();
            // Nodes appear in the dictionary's enumeration order, one root per key, with the key
            // text as the label.
            foreach (var item in _rights)
            {
                TreeNode folderNode = new(item.Key);
                foreach (var right in item.Value)
                {
                    folderNode.Nodes.Add(right);
                }
                RightsTreeView.Nodes.Add(folderNode);
            }
            RightsTreeView.EndUpdate();
        }
    }
}
