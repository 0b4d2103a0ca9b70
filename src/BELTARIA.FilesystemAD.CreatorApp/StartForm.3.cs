/*
 * Runs two Active Directory steps for the start form, each on a background task. The first reads
 * the "Berechtigungen" sheet of the chosen Excel file from row 3 down. For each row it makes sure
 * the T1 and optional T2 OU paths exist, then creates the row's T1 and T2 groups in them. The
 * second walks the AD group tree view and adds each child group to its parent group. Controls are
 * only touched through Invoke, with status text sent through SetState. Finishing the first step
 * enables the nesting and NTFS buttons.
 */
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;

using ClosedXML.Excel;

using BELTARIA.FilesystemAd.CreatorApp.Enums;
using BELTARIA.FilesystemAd.CreatorApp.Models;
using BELTARIA.FilesystemAd.CreatorApp.Properties;
using BELTARIA.FilesystemAd.CreatorApp.Services;

namespace BELTARIA.FilesystemAd.CreatorApp;

public partial class StartForm : Form
{
	/// <summary>
	/// Counts the node itself plus every descendant by recursion, so a leaf gives 1. For example, a
	/// root with two children, one of which has a child of its own, gives 1 + 1 + (1 + 1) = 4.
	/// </summary>
	internal static int CountNodes(TreeNode node)
	{
		var count = 1;

		if (node.Nodes.Count > 0)
		{
			foreach (TreeNode child in node.Nodes)
			{
				count += CountNodes(child);
			}
		}

		return count;
	}

	private void CreateaADGroupsButton_Click(object sender, EventArgs e)
	{
		// The combo box selections and the file path are read here on the UI thread, before the
		// background task starts. The task then uses only these locals.
		var domain = T1DomainSelectionComboBox.SelectedItem as DomainItem;
		var domain2 = T2DomainSelectionComboBox.SelectedItem as DomainItem;
		var filePath = ExcelFileTextBox.Text;

		// With no domain selected, an empty domain name is passed on to AddDomainToOuPath and
		// EnsureOuPath.
		var domainName = domain?.Domain ?? string.Empty;
		var domainName2 = domain2?.Domain ?? string.Empty;

		// Hintergrund-Thread für die Arbeit
		_ = Task.Run(() =>
		{
			Invoke(new MethodInvoker(() => CurrentLogListView.Items.Clear()));

			SetState("Erstellung der Gruppen gestartet. Bitte warten...", StateEnum.Info);
			Invoke(new MethodInvoker(() =>
			{
				Cursor = Cursors.WaitCursor;
				CreateGroupsInAdButton.Enabled = false;
			}));
			// The counters add up what CheckAndCreateGroup returns. withErrors picks the title,
			// icon and picture of the final summary.
			var t1Created = 0;
			var t2Created = 0;
			var withErrors = false;

			try
			{
				// Excel-Datei mit ClosedXML öffnen
				using var workbook = new XLWorkbook(filePath);
				// The sheet name must match exactly. If it does not, the user is told and the task
				// returns, and the finally block still restores the cursor and the button.
				var worksheet = workbook.Worksheets.FirstOrDefault(ws => ws.Name == "Berechtigungen");

				if (worksheet is null)
				{
					Invoke(new MethodInvoker(() =>
					{
						MessageBox.Show("Das Tabellenblatt 'Berechtigungen' wurde nicht gefunden.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
						ResetStates();
					}));
					return;
				}

				var totalRows = worksheet.Rows().Count();
				// GetMainColumns maps header text to column indexes. Only the OU key is checked,
				// and the other column keys are indexed directly further down.
				var mainColumns = GetMainColumns(workbook);

				if (mainColumns is null || !mainColumns.ContainsKey(OuColumn))
				{
					Invoke(new MethodInvoker(() =>
					{
						MessageBox.Show("Die Spalte 'OU' wurde nicht gefunden.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
						ResetStates();
					}));
					return;
				}

				// Data starts at row 3, and progress is r - 3 against a maximum of totalRows - 3.
				// For example, with totalRows 10 the maximum is 7, so row 3 shows 0 and row 10
				// shows 7.
				for (var r = 3; r <= totalRows; r++)
				{
					Invoke(new MethodInvoker(() => toolStripProgressBar1.Maximum = totalRows - 3));
					SetState($"Verarbeitung Zeile {r} von {totalRows}", StateEnum.Info);

					var row = worksheet.Rows(r, r).FirstOrDefault();

					if (row is not null)
					{
						// Spaltenindizes aus der Hauptzeile anhand des Headertexts holen
						var ouPathT1 = row.Cell(mainColumns[OuColumn]).GetString().Trim();

						// A row with an empty T1 OU cell is skipped entirely: no groups, no
						// progress update and no error flag.
						if (!string.IsNullOrEmpty(ouPathT1))
						{
							ouPathT1 = AddDomainToOuPath(ouPathT1, domainName);

							// Errors from EnsureOuPath are shown but not rethrown. A null entry
							// then marks the run as failed and skips the whole row, its T2 part
							// included.
							DirectoryEntry? ouEntry = null;
							try
							{
								ouEntry = EnsureOuPath(domainName, ouPathT1);
							}
							catch (DirectoryServicesCOMException comEx)
							{
								Invoke(new MethodInvoker(() =>
								{
									MessageBox.Show($"Zeile {r} - AD-Fehler beim Sicherstellen der OU T1 '{ouPathT1}': {comEx.Message}", "AD-Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
								}));
							}
							catch (Exception ex)
							{
								Invoke(new MethodInvoker(() =>
								{
									MessageBox.Show($"Zeile {r} - Fehler beim Sicherstellen der OU T1 '{ouPathT1}': {ex.Message}", "Âllgemeiner Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
								}));
							}

							if (ouEntry is null)
							{
								withErrors = true;
								continue;
							}

							DirectoryEntry? ouEntry2 = null;
							// The T2 OU is optional. If it is empty, ouEntry2 stays null, so the
							// T2 loop below skips every name without setting withErrors.
							var ouPathT2 = row.Cell(mainColumns[OuT2Column]).GetString().Trim();

							if (!string.IsNullOrEmpty(ouPathT2))
							{
								ouPathT2 = AddDomainToOuPath(ouPathT2, domainName2);
								try
								{
									ouEntry2 = EnsureOuPath(domainName2, ouPathT2);
								}
								catch (DirectoryServicesCOMException comEx)
								{
									Invoke(new MethodInvoker(() =>
									{
										MessageBox.Show($"Zeile {r} - AD-Fehler beim Sicherstellen der OU T2 '{ouPathT2}': {comEx.Message}", "AD-Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
									}));
								}
								catch (Exception ex)
								{
									Invoke(new MethodInvoker(() =>
									{
										MessageBox.Show($"Zeile {r} - Fehler beim Sicherstellen der OU T2 '{ouPathT2}': {ex.Message}", "Âllgemeiner Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
									}));
								}
								withErrors |= ouEntry2 is null;
							}
							var folderName = row.Cell(mainColumns[FolderColumn]).GetString().Trim();
							// One cell can list several groups, one per line. Trim applies only to
							// the cell as a whole, and empty entries are skipped in the loops.
							var groupNamesT1 = row.Cell(mainColumns[GroupNamesT1Column]).GetString().Trim().Split('\n');
							var groupNamesT2 = row.Cell(mainColumns[GroupNamesT2Column]).GetString().Trim().Split('\n');
							var description = row.Cell(mainColumns[DescriptionColumn]).GetString().Trim();
							var comment = row.Cell(mainColumns[CommentColumn]).GetString().Trim();

							// Replace local path with network path if needed
							if (!_isLocalPathSelected && !string.IsNullOrEmpty(_rootPath))
							{
								folderName = folderName.Replace(_rootPath, _rootFolder);
							}

							// Create T1 Groups
							// Split by newline to allow multiple groups per cell.
							foreach (var groupName in groupNamesT1)
							{
								if (string.IsNullOrEmpty(groupName))
								{
									continue;
								}
								try
								{
									SetState($"Verarbeitung Zeile {r} - T1 Gruppe: {groupName}", StateEnum.Info);
									// T1 groups pass an empty first domain argument, while T2
									// groups below pass the T1 domain name.
									t1Created += CheckAndCreateGroup("", domainName, groupName, description, comment, folderName, ouEntry, EnumTierLevel.T1);
								}
								catch (Exception ex)
								{
									// A failure for a single group is only logged and does not set
									// withErrors, so the loop moves on to the next name.
									Invoke(new MethodInvoker(() => CreateLogError($"Exception beim Prüfen und Erstellen der T1-Gruppe: {groupName} zum Verzeichnis {folderName} - {ex.Message}")));
								}
							}

							// Create T2 Groups
							if (groupNamesT2 is not null && groupNamesT2.Length > 0)
							{
								foreach (var groupName2 in groupNamesT2)
								{
									if (string.IsNullOrEmpty(groupName2) || ouEntry2 is null)
									{
										continue;
									}
									try
									{
										SetState($"Verarbeitung Zeile {r} - T2 Gruppe: {groupName2}", StateEnum.Info);
										t2Created += CheckAndCreateGroup(domainName, domainName2, groupName2, description, comment, folderName, ouEntry2, EnumTierLevel.T2);
									}
									catch (Exception ex)
									{
										CreateLogError($"Exception beim Prüfen und Erstellen der T2-Gruppe: {groupName2} zum Verzeichnis {folderName} - {ex.Message}");
									}
								}
							}
							// The OU entries are disposed once per row, after both group loops
							// have used them.
							ouEntry.Dispose();
							ouEntry2?.Dispose();

							Invoke(new MethodInvoker(() =>
							{
								// Clamps the value into the Minimum–Maximum range, because
								// ProgressBar rejects an out-of-range Value with an exception.
								if (r - 3 > toolStripProgressBar1.Maximum)
								{
									toolStripProgressBar1.Value = toolStripProgressBar1.Maximum;
								}
								else if (r - 3 < toolStripProgressBar1.Minimum)
								{
									toolStripProgressBar1.Value = toolStripProgressBar1.Minimum;
								}
								else
								{
									toolStripProgressBar1.Value = r - 3;
								}
							}));
						}
					}
				}
				Invoke(new MethodInvoker(() =>
				{
					MessageBox.Show($"{t1Created} T1-Gruppen und {t2Created} T2-Gruppen erstellt.", withErrors ? "Erstellung mit Fehlern" : "Erstellung erfolgreich", MessageBoxButtons.OK, withErrors ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
					// The next steps become available only after the row loop has finished, even
					// if some rows had errors.
					SetParentChildButton.Enabled = true;
					SetNtfsRightsButton.Enabled = true;
					CreateGroupsInAdPictureBox.Image = withErrors ? Resources.Warning : Resources.success;
					CreateGroupsInAdPictureBox.Visible = true;
				}));
			}
			catch (UnauthorizedAccessException)
			{
				// Only errors outside the per-OU and per-group handlers reach these catches, for
				// example from opening the workbook. They stop the remaining rows.
				Invoke(new MethodInvoker(() =>
				{
					MessageBox.Show("Sie haben keine ausreichenden Rechte, um Gruppen oder OUs im Active Directory zu erstellen.", "Berechtigungsfehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
					CreateGroupsInAdPictureBox.Image = Resources.Alert;
					CreateGroupsInAdPictureBox.Visible = true;
				}));
			}
			catch (DirectoryServicesCOMException ex)
			{
				Invoke(new MethodInvoker(() =>
				{
					MessageBox.Show("Active Directory Fehler: " + ex.Message, "AD-Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
					CreateGroupsInAdPictureBox.Image = Resources.Alert;
					CreateGroupsInAdPictureBox.Visible = true;
				}));
			}
			catch (Exception ex)
			{
				Invoke(new MethodInvoker(() =>
				{
					MessageBox.Show("Unerwarteter Fehler: " + ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
					CreateGroupsInAdPictureBox.Image = Resources.Alert;
					CreateGroupsInAdPictureBox.Visible = true;
				}));
			}
			finally
			{
				// Runs on every path, including the early returns for a missing sheet or OU
				// column.
				Invoke(new MethodInvoker(() =>
				{
					Cursor = Cursors.Default;
					CreateGroupsInAdButton.Enabled = true;
				}));
			}
		});
	}

	private async void SetParentChildButton_Click(object sender, EventArgs e)
	{
		var domain = T1DomainSelectionComboBox.SelectedItem as DomainItem;
		var domain2 = T2DomainSelectionComboBox.SelectedItem as DomainItem;
		var parentChildCounter = 0;

		try
		{
			await Task.Run(() =>
			{
				Invoke(new MethodInvoker(() =>
				{
					SetParentChildButton.Enabled = false;
					Cursor = Cursors.WaitCursor;
				}));
				CreateLogInfo("Erstelle Gruppen-Mitgliedschaften...");

				var t1DomainName = string.Empty;
				var t2DomainName = string.Empty;
				TreeNodeCollection? nodes = null;
				// The domain names and the tree's node collection are fetched through Invoke. The
				// collection is then read on the worker thread.
				Invoke(new MethodInvoker(() =>
				{
					t1DomainName = T1DomainNameTextBox.Text;
					t2DomainName = T2DomainNameTextBox.Text;
					nodes = AdGroupsTreeView.Nodes;
				}));

				if (nodes is null)
				{
					return;
				}

				// The domains come from the name text boxes, not from the combo boxes. Both
				// contexts stay open for the whole tree walk.
				using (var t1Context = new PrincipalContext(ContextType.Domain, t1DomainName))
				{
					SetState("Prüfe T1 Domain " + t1DomainName + ". Bitte warten...", StateEnum.Info);
					using (var t2Context = new PrincipalContext(ContextType.Domain, t2DomainName))
					{
						SetState("Prüfe T2 Domain " + t2DomainName + ". Bitte warten...", StateEnum.Info);
						SetState($"{nodes.Count} Rootgruppen gefunden!", StateEnum.Info);
						var allRootNodes = nodes.Cast<TreeNode>().ToArray();
						// The progress maximum is the node count of all root subtrees, from
						// CountNodes.
						var total = allRootNodes.Sum(node => CountNodes(node));

						Invoke(new MethodInvoker(() =>
						{
							toolStripProgressBar1.Value = 0;
							toolStripProgressBar1.Maximum = total;
						}));

						foreach (var item in allRootNodes)
						{
							// parentChildCounter is passed by ref through the whole recursion, so
							// the message box after the await shows the total.
							AddMembersToParentAdGroup(item, t1Context, t2Context, ref parentChildCounter);
						}
					}
				}
			});

			Invoke(new MethodInvoker(() =>
			{
				MessageBox.Show($"{parentChildCounter} Gruppen-Mitgliedschaften erstellt.",
					"Mitgliedschaften",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);

				SetParentChildPictureBox.Image = Resources.success;
				SetParentChildPictureBox.Visible = true;
			}));
			// Called only when the whole walk finished without an exception.
			ResetAddingContropsForAdGroups();
		}
		catch (Exception ex)
		{
			Invoke(new MethodInvoker(() =>
			{
				MessageBox.Show("Fehler beim Erstellen der Gruppen-Mitgliedschaften: " + ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
				SetParentChildPictureBox.Image = Resources.Alert;
				SetParentChildPictureBox.Visible = true;
			}));
		}
		finally
		{
			Invoke(new MethodInvoker(() =>
			{
				Cursor = Cursors.Default;
				SetParentChildButton.Enabled = true;
			}));
		}

		// For each child it first adds the child group to the parent named by item.Text, then
		// recurses into the child. Nesting is therefore set up depth-first from the top, and the
		// counter grows only when TryAddMemberToParentVGroup returns 1.
		void AddMembersToParentAdGroup(TreeNode item, PrincipalContext context, PrincipalContext context2, ref int counter)
		{
			SetState($"Verarbeite Gruppe {item.Text}", StateEnum.Info);
			if (item.Nodes.Count > 0)
			{
				// Iterates over an array copy of the child nodes instead of the live collection.
				foreach (TreeNode childItem in item.Nodes.Cast<TreeNode>().ToArray())
				{
					SetState($"{childItem.Text} als Mitglied in {item.Text}", StateEnum.Info);
					if (TryAddMemberToParentVGroup(context, context2, childItem.Text, item.Text) == 1)
					{
						SetState("erfolgreich hinzugefügt", StateEnum.Info);
						counter++;
					}
					else
					{
						SetState("nicht hinzugefügt!", StateEnum.Warning);
					}

					AddMembersToParentAdGroup(childItem, context, context2, ref counter);

					Invoke(new MethodInvoker(() =>
					{
						// Keeps Value from going past Maximum.
						if (toolStripProgressBar1.Value < toolStripProgressBar1.Maximum)
						{
							toolStripProgressBar1.Value++;
						}
					}));
				}
			}
		}
	}
}
