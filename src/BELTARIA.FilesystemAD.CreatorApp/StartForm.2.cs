/*
 * Builds the group tree view, creates Active Directory OUs and security groups, nests groups into
 * one another, reports progress, and applies NTFS rights per group for this form.
 * GenerateAdGroupsTreeView turns the shared _adGroupTreeItems folder list into a node hierarchy
 * whose nodes carry AdGroup objects in their Tag. The directory helpers create missing OUs from
 * the root down, create a group in a given OU after checking that its sAMAccountName is free, and
 * add a child group to a parent group. SetNtfsRightsButton_Click walks the same folder list on a
 * worker task and handles only groups whose node is checked in AdGroupTreeView. SetState marshals
 * every status message onto the UI thread, so the worker code can call it.
 */
using BELTARIA.FilesystemAd.CreatorApp.Enums;
using BELTARIA.FilesystemAd.CreatorApp.Models;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace BELTARIA.FilesystemAd.CreatorApp
{
    public partial class StartForm : Form
    {
        // Fills the AdGroupsTreeView respecting folder hierarchy (folders with '\' in FolderPath are nested)
        private void GenerateAdGroupsTreeView()
        {
            // On null or empty input the method returns before Nodes.Clear, so the tree keeps
            // whatever nodes it showed before.
            if (AdGroupsTreeView == null || _adGroupTreeItems == null || !_adGroupTreeItems.Any())
            {
                return;
            }

            // Suspends repainting while nodes are rebuilt; EndUpdate below resumes it, so both
            // calls must stay paired.
            AdGroupsTreeView.BeginUpdate();
            AdGroupsTreeView.Nodes.Clear();

            // ensure ImageList for groups and global icon for T2 groups belong to this TreeView
            if (AdGroupsTreeView.ImageList == null)
            {
                AdGroupsTreeView.ImageList = new ImageList();
            }
            // Icons are added only when the image list is empty, so an image list that already
            // holds other images gets neither the "adGroup" key nor the "globe" key.
            if (AdGroupsTreeView.ImageList.Images.Count == 0)
            {
                // add icons used by this tree (group icon and global icon for T2)
                AdGroupsTreeView.ImageList.Images.Add("adGroup", Properties.Resources.People);
                AdGroupsTreeView.ImageList.Images.Add("globe", Properties.Resources.Globe);
            }

            // dictionaries to track group nodes and folder nodes to avoid duplicates
            var createdGroupNodes = new Dictionary<string, TreeNode>(StringComparer.OrdinalIgnoreCase);
            // Folders are handled in order of Level and then FolderPath, so a parent folder with a
            // lower Level has its group nodes registered before its child folders look for them.
            var rootNodes = new List<TreeNode>();

            // pre-create folder hierarchy and group nodes
            foreach (var folderItem in _adGroupTreeItems.OrderBy(item => item.Level).ThenBy(item => item.FolderPath).ToList())
            {
                // for each folder create groups (one group can appear in multiple folders)
                foreach (var adGroup in folderItem.Groups)
                {
                    // avoid duplicate group nodes in tree (by AD group name)
                    if (createdGroupNodes.ContainsKey(adGroup.Name))
                    {
                        // The dictionary ignores case, so the first folder in sort order wins for
                        // each group name; that folder's path is the one shown in the tooltip, and
                        // later duplicates are skipped entirely.
                        continue;
                    }

                    // create group node and mark it with the group name identifier (store AdGroup in Tag)
                    TreeNode groupNode = new TreeNode(adGroup.Name)
                    {
                        Tag = adGroup,
                        ToolTipText = adGroup.Name + " (" + folderItem.FolderPath + ")",
                        ImageKey = "adGroup",
                        SelectedImageKey = "adGroup"
                    };

                    // if a T2 counterpart exists, add as child node
                    if (adGroup.T2Group != null)
                    {
                        // The T2 counterpart becomes a child of its T1 group node with the globe
                        // icon; it is not registered in createdGroupNodes, so it can never serve
                        // as a parent.
                        TreeNode t2GroupNode = new TreeNode(adGroup.T2Group.Name)
                        {
                            Tag = adGroup.T2Group, // store the T2 AdGroup in Tag
                            ToolTipText = "Korrespondenz zur Gruppe " + adGroup.Name,
                            ImageKey = "globe",
                            SelectedImageKey = "globe"
                        };
                        groupNode.Nodes.Add(t2GroupNode);
                    }

                    // The node is registered before its own parent is looked up, so folders deeper
                    // in the hierarchy can attach beneath it later.
                    createdGroupNodes[adGroup.Name] = groupNode;

                    // determine parent placement via AD group hierarchy (V- parent)
                    TreeNode parentNode = null;
                    if (folderItem.Parent != null)
                    {
                        // Picks the first group of the parent folder whose name ends with "-V"
                        // (case-sensitive); a parent folder with no such group leaves this
                        // folder's groups at root level.
                        var vParentGroup = folderItem.Parent.Groups.FirstOrDefault(g => g.Name.EndsWith("-V"));
                        if (vParentGroup != null && !string.IsNullOrEmpty(vParentGroup.Name) && createdGroupNodes.TryGetValue(vParentGroup.Name, out var mappedParent))
                        {
                            // Every group of this folder, whatever its suffix, hangs under the
                            // parent folder's "-V" node; for example, "X-R" and "X-W" of a
                            // subfolder both become children of the parent's "Y-V".
                            mappedParent.Nodes.Add(groupNode);
                            parentNode = mappedParent;
                        }
                    }

                    // fallback: group node is root if no parent mapping
                    if (parentNode == null)
                    {
                        // Also reached when the parent "-V" group is not yet in the dictionary,
                        // for example when the parent's Level does not sort before the child's.
                        rootNodes.Add(groupNode);
                    }
                }
            }

            // add only unique root nodes to tree
            foreach (var rootNode in rootNodes.Distinct())
            {
                // Distinct compares by reference; because duplicate names are skipped above, each
                // node reaches rootNodes at most once anyway.
                AdGroupsTreeView.Nodes.Add(rootNode);
            }

            AdGroupsTreeView.EndUpdate();

            // The group count covers T1 group nodes only, since T2 child nodes are not stored in
            // createdGroupNodes.
            CreateLogInfo($"AdGroupsTreeView befüllt: {createdGroupNodes.Count} Gruppen, {rootNodes.Count} Root-Nodes");
        }

        // very small recursive search: try exact FolderPath match, then search descendants
        private AdGroupTreeItem FindAdGroupTreeItemByPath(List<AdGroupTreeItem> list, string folderPath)
        {
            // A null list or an empty path yields null, and so does a leaf whose Items is null
            // when the recursion reaches it.
            if (list == null || string.IsNullOrEmpty(folderPath))
            {
                return null;
            }

            // check current level for exact match
            var found = list.FirstOrDefault(item => string.Equals(item.FolderPath, folderPath, StringComparison.OrdinalIgnoreCase));
            // The whole current level is checked before any descent, so a match nearer the top
            // wins over a deeper one with the same path; the comparison ignores case.
            if (found != null)
            {
                return found;
            }

            // otherwise search descendants
            foreach (var item in list)
            {
                // Depth-first into each item's children in list order; the first subtree that
                // returns a match ends the search.
                var child = FindAdGroupTreeItemByPath(item.Items, folderPath);
                if (child != null)
                {
                    return child;
                }
            }

            return null;
        }

        private static string CollapseHyphens(string s)
        {
            if (string.IsNullOrEmpty(s))
                return s;
            // Loops because one Replace pass leaves pairs behind: "A---B" becomes "A--B" after the
            // first pass and "A-B" after the second. Null and empty strings are returned
            // unchanged.
            while (s.Contains("--"))
                s = s.Replace("--", "-");
            return s;
        }

        // helper: add "DC=domain" components to the OU path
        private string AddDomainToOuPath(string ouPathT1, string domainName)
        {
            // Each dot-separated label becomes one DC component; for example, "OU=Files" with
            // "corp.local" gives "OU=Files,DC=corp,DC=local".
            var dcParts = domainName.Split('.');
            foreach (var part in dcParts)
            {
                ouPathT1 += ",DC=" + part;
            }
            return ouPathT1;
        }

        /// <summary>
        /// Returns 1 when a new group was created and then found again by sAMAccountName; it
        /// returns 0 when the group already exists or when the lookup after creation fails. fsOu is
        /// only used as the parent container and is not disposed here.
        /// </summary>
        private int CheckAndCreateGroup(string t1DomainName, string domainName, string groupName, string groupDescription, string groupComment, string folderName, DirectoryEntry fsOu, BELTARIA.FilesystemAd.CreatorApp.Enums.EnumTierLevel tierLevel)
        {
            int countAdded = 0;

            using (var context = new PrincipalContext(ContextType.Domain, domainName))
            {
                SetState($"Prüfe Domain {domainName}. Bitte warten...");

                // check if group already exists in domain
                var existingGroupPrincipal = GroupPrincipal.FindByIdentity(context, IdentityType.SamAccountName, groupName);
                // An existing group in any container of the domain counts as a match, so nothing
                // is created and nothing in the existing group is changed.
                if (existingGroupPrincipal != null)
                {
                    SetState($"Gruppe: {groupName} existiert bereits. Container: {existingGroupPrincipal.Context.Container}", StateEnum.Warning);
                    existingGroupPrincipal.Dispose();
                }
                else
                {
                    // craft description with DFS namespace hint depending on group suffix
                    string adDescripton = "DFS-Namespace Pfad => ";
                    // The description depends on the suffix. A name ending in "-WP" matches none
                    // of the three checks, so it gets only the "DFS-Namespace Pfad => " prefix.
                    if (groupName.EndsWith("-V"))
                    {
                        adDescripton += $"Auflistungsrecht für Ordner [{folderName}]";
                    }
                    else if (groupName.EndsWith("-R"))
                    {
                        adDescripton += $"Lese- und Ausführungsberechtigung auf Ordner [{folderName}] inkl. der Unterordner";
                    }
                    else if (groupName.EndsWith("-W"))
                    {
                        adDescripton += $"Schreib- und Ändernrecht, inkl. Ordnererstellung und Löschen in Ordner [{folderName}]";
                    }

                    // For T2, the info text starts with the T1 counterpart and two line breaks;
                    // for example, "X-GS-T2-FS-Data-R" in T1 domain "t1" gives
                    // "t1\X-LS-T1-FS-Data-R" followed by the two line breaks and the description.
                    string adComment = groupDescription + " - " + groupComment;
                    if (tierLevel == EnumTierLevel.T2)
                    {
                        adComment = $"{t1DomainName}\\{groupName.Replace("-GS-T2-FS-", "-LS-T1-FS-")}{Environment.NewLine}{Environment.NewLine}{adComment}";
                    }

                    // add group to OU
                    using DirectoryEntry newGroup = fsOu.Children.Add("CN=" + groupName, "group");
                    // The CN and the sAMAccountName are both set to groupName, so later lookups by
                    // either name find the same object.
                    newGroup.Properties["sAMAccountName"].Value = groupName;
                    newGroup.Properties["description"].Value = adDescripton;
                    newGroup.Properties["info"].Value = adComment;
                    // T1 yields domain local security groups; T2 and any other tier value yield
                    // global security groups.
                    newGroup.Properties["groupType"].Value = (tierLevel == EnumTierLevel.T1 ? 
                        unchecked((int)0x80000004) : // DOMAIN LOCAL | SECURITY
                        unchecked((int)0x80000002)   // GLOBAL | SECURITY
                    );
                    // Nothing is written to the directory before CommitChanges; if it throws, the
                    // exception leaves this method and the context is disposed by the using block.
                    newGroup.CommitChanges();

                    // A second lookup confirms the group through the same context; if the new
                    // object is not yet visible there, an error is reported and 0 is returned.
                    var finalGroup = GroupPrincipal.FindByIdentity(context, IdentityType.SamAccountName, groupName);
                    if (finalGroup != null)
                    {
                        SetState($"Gruppe: {groupName} erfolgreich erstellt.", StateEnum.Info);
                        countAdded += 1;
                        finalGroup.Dispose();
                    }
                    else
                    {
                        SetState($"Gruppe: {groupName} konnte nicht erstellt werden.", StateEnum.Error);
                    }
                }
            }

            return countAdded;
        }

        /// <summary>
        /// Returns 1 only when the child was newly added to the parent; an existing membership, a
        /// missing group or an exception returns 0. The child is looked up in both contexts, but
        /// the parent only in context.
        /// </summary>
        private int TryAddMemberToParentVGroup(PrincipalContext context, PrincipalContext context2, string childGroupName, string parentGroupName)
        {
            int retVal = 0;
            GroupPrincipal? childGroup = null;
            GroupPrincipal? parentGroup = null;

            try
            {
                // find child group - with retry logic since new groups may need time to sync
                childGroup = GroupPrincipal.FindByIdentity(context2, IdentityType.SamAccountName, childGroupName);
                // The first lookup uses context2 alone. While it stays null, the loop sleeps 5 s
                // and retries up to 10 times, so the calling thread can block for about 50 s.
                int counter = 0;
                do
                {
                    if (childGroup == null)
                    {
                        Thread.Sleep(5000);
                        // Each retry tries context2 first and falls back to context, so a child
                        // created in either domain is accepted.
                        childGroup = GroupPrincipal.FindByIdentity(context2, IdentityType.SamAccountName, childGroupName)
                            ?? GroupPrincipal.FindByIdentity(context, IdentityType.SamAccountName, childGroupName);
                        counter++;
                        // After the tenth failed retry the method warns and returns, which means
                        // the loop only ends normally with a child group found.
                        if (counter == 10 && childGroup == null)
                        {
                            SetState($"Kindgruppe {childGroupName} konnte im Kontext {context.Name} sowie {context2.Name} nicht gefunden werden!", StateEnum.Warning);
                            return retVal;
                        }
                    }
                } while (childGroup == null && counter < 10);

                // find parent group - no retry needed as parent already exists
                parentGroup = GroupPrincipal.FindByIdentity(context, IdentityType.SamAccountName, parentGroupName);

                // A missing parent returns 0 without retries; the child found above is still
                // disposed in finally.
                if (parentGroup == null)
                {
                    SetState($"Eltergruppe {parentGroupName} konnte im Kontext {context.Name} nicht gefunden werden!", StateEnum.Warning);
                    return retVal;
                }

                // check if child is already a member of parent group
                bool isMember = parentGroup.Members.Any(m => string.Equals(m.SamAccountName, childGroup.SamAccountName, StringComparison.OrdinalIgnoreCase));
                // Membership is tested by sAMAccountName ignoring case, so calling the method
                // twice does not add the same group twice.
                if (!isMember)
                {
                    // Save writes the new membership to the directory; if it fails, the catch
                    // below logs the exception and retVal stays 0.
                    parentGroup.Members.Add(childGroup);
                    parentGroup.Save();
                    retVal = 1;
                }
                else
                {
                    SetState($"Gruppe {childGroup.SamAccountName} ist bereits Mitglied in {parentGroupName}!", StateEnum.Info);
                }
            }
            catch (Exception ex)
            {
                // Any exception, whether from a lookup, the member enumeration or Save, is logged
                // as an error instead of being passed on to the caller.
                SetState($"Exception beim Hinzufügen der Gruppe {childGroupName} zur Elterngruppe {parentGroupName} => {ex.ToString()}", StateEnum.Error);
            }
            finally
            {
                // cleanup
                childGroup?.Dispose();
                // Both principals are disposed on every path, including the early returns inside
                // try.
                parentGroup?.Dispose();
            }
            return retVal;
        }

        // Build the OU path from domainRoot down to the end of the provided OU part.
        // Missing OUs are created in the correct order.
        private DirectoryEntry EnsureOuPath(string domainName, string ouDistinguishedPath)
        {
            // root
            using (var domainRoot = new DirectoryEntry("LDAP://" + domainName))
            {
                if (domainRoot == null)
                {
                    throw new ArgumentNullException(nameof(domainRoot));
                }

                // Checked only after the domain root entry has been constructed; a blank path
                // throws before any directory access.
                if (string.IsNullOrWhiteSpace(ouDistinguishedPath))
                {
                    throw new ArgumentException("OU-Pfad ist leer.", nameof(ouDistinguishedPath));
                }

                // normalize and get root DN
                string rootDn = domainRoot.Properties["distinguishedName"].Value?.ToString() ?? string.Empty;

                // ouDistinguishedPath normalisieren -> vollständiger DN relativ zur Root
                string ouDnRelative = ouDistinguishedPath.Trim();
                // A path without any "DC=" part is treated as relative to the domain; for example,
                // "OU=Data,OU=Files" with root "DC=corp,DC=local" becomes
                // "OU=Data,OU=Files,DC=corp,DC=local".
                if (ouDnRelative.IndexOf("DC=", StringComparison.OrdinalIgnoreCase) < 0)
                {
                    ouDnRelative = ouDnRelative + "," + rootDn;
                }

                // try: ganze OU existiert bereits?
                try
                {
                    // Reading distinguishedName forces the bind, so a missing OU throws a
                    // COMException here and the method falls through to the creation steps.
                    using (var existing = new DirectoryEntry("LDAP://" + ouDnRelative))
                    {
                        // Zugriff auf DN erzwingt Bindung -> falls OU nicht existiert, wirft ein COMException
                        var value = existing.Properties["distinguishedName"].Value;
                        // A new entry is returned because "existing" is disposed when the using
                        // block ends; the caller owns the returned entry.
                        return new DirectoryEntry("LDAP://" + ouDnRelative);
                    }
                }
                catch (COMException ex)
                {
                    // hier weiter unten die OU(s) anlegen
                    CreateLogError("Exception beim Prüfen der OU " + ouDnRelative + " => " + ex.ToString());
                }

                // tokenize ouDnRelative in reverse so that we create from root -> leaf
                var tokens = ouDnRelative.Split(',')
                                 .Select(p => p.Trim())
                                 .Where(p => p.StartsWith("OU=", StringComparison.OrdinalIgnoreCase))
                                 .ToList();
                // Only the OU= components are kept and then reversed, so "OU=Data,OU=Files,..." is
                // handled as Files first and then Data, from top to leaf. CN= and DC= parts are
                // dropped.
                tokens.Reverse();

                // Creation always starts at the root of domainName, even when the given path
                // carries its own DC components.
                DirectoryEntry parent = domainRoot;
                DirectoryEntry? current = null;

                foreach (var token in tokens)
                {
                    string name = token.Substring(3); // remove "OU="
                    current = EnsureOrganizationalUnit(parent, name, name);
                    // Intermediate OU entries are disposed once their child has been obtained; the
                    // domain root is left to its using block.
                    if (parent != domainRoot)
                    {
                        parent.Dispose();
                    }
                    // After the loop, current is the leaf OU and the caller must dispose it. With
                    // no OU= tokens, current stays null and an entry bound to the full path is
                    // returned instead.
                    parent = current;
                }

                // return DirectoryEntry pointing to the full OU path
                return current ?? new DirectoryEntry("LDAP://" + ouDnRelative);
            }
        }

        /// <summary>
        /// Callable from any thread: the status label, the log list and the log file are all
        /// updated inside Invoke.
        /// </summary>
        private void SetState(string text, StateEnum state = StateEnum.Info)
        {
            // Invoke waits until the UI thread has run the delegate, so messages appear in the
            // order they are sent; it needs the form's handle to exist.
            Invoke(new MethodInvoker(delegate
            {
                ListViewItem item = new ListViewItem();
                StateToolStripStatusLabel.Text = text;
                // Warning and Error have their own colours and log calls; Info and any other value
                // fall to the default branch with black text.
                switch (state)
                {
                    case StateEnum.Warning:
                        item.Text = "Warnung";
                        CreateLogInfo("Warnung - " + text);
                        item.ForeColor = System.Drawing.Color.Orange;
                        StateToolStripStatusLabel.ForeColor = System.Drawing.Color.Orange;
                        break;
                    case StateEnum.Error:
                        item.Text = "Fehler";
                        item.BackColor = System.Drawing.Color.OrangeRed;
                        CreateLogError(text);
                        StateToolStripStatusLabel.ForeColor = System.Drawing.Color.Red;
                        break;
                    default:
                        item.Text = "Info";
                        CreateLogInfo(text);
                        StateToolStripStatusLabel.ForeColor = System.Drawing.Color.Black;
                        break;
                }

                // The row holds the level in the first column, then the local timestamp and the
                // message as subitems.
                item.SubItems.Add(DateTime.Now.ToString());
                item.SubItems.Add(text);
                CurrentLogListView.Items.Add(item);
            }));
        }

        // helper: ensure OU exists under parentEntry and return DirectoryEntry that represents that OU
        private DirectoryEntry EnsureOrganizationalUnit(DirectoryEntry parentEntry, string ouName, string ouDescription)
        {
            // A null parent throws before any lookup. Any exception other than
            // DirectoryServicesCOMException from Find is passed on to the caller.
            if (parentEntry == null)
            {
                throw new ArgumentNullException(nameof(parentEntry));
            }

            // try to find existing OU child
            try
            {
                // DirectoryEntry.Children.Find works with "OU=name" as relative path
                var child = parentEntry.Children.Find("OU=" + ouName, "organizationalUnit");
                // existing child returned by Children.Find is owned/managed by Children collection,
                // so just return it without explicit Dispose here
                return child;
            }
            catch (DirectoryServicesCOMException)
            {
                // not found -> create
                var newOu = parentEntry.Children.Add("OU=" + ouName, "organizationalUnit");
                // The description is set only on a newly created OU; an OU that already exists
                // keeps its current description.
                newOu.Properties["description"].Value = ouDescription;
                // The OU is written to the directory before it is returned, so the next
                // EnsureOuPath step can create children under it.
                newOu.CommitChanges();

                // newly created entry is returned as DirectoryEntry owned by the caller's parent -> do not dispose here
                return newOu;
            }
        }

        /// <summary>
        /// Runs on the UI thread, so the Invoke calls before the first await run synchronously. The
        /// directory lookups and ACL work run in Task.Run, and the button is re-enabled in finally.
        /// </summary>
        private async void SetNtfsRightsButton_Click(object sender, EventArgs e)
        {
            DomainItem? domain = null;
            // The domain is read from T1DomainSelectionComboBox; when it is null or blank, the
            // method returns before any work with the button enabled again.
            Invoke(new MethodInvoker(() =>
            {
                domain = T1DomainSelectionComboBox.SelectedItem as DomainItem;
                SetNtfsRightsPictureBox.Visible = true;
                SetNtfsRightsButton.Enabled = false;
                this.Cursor = Cursors.WaitCursor;
            }));

            if (domain == null)
            {
                Invoke(new MethodInvoker(() =>
                {
                    MessageBox.Show("Bitte wählen Sie zuerst eine T2 Domäne aus.",
                        "Keine Domäne ausgewählt",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    SetNtfsRightsButton.Enabled = true;
                    this.Cursor = Cursors.Default;
                }));
                return;
            }

            // The name is trimmed because it is used both as the PrincipalContext domain and as
            // the "domain\group" prefix.
            string domainName = domain.Domain.Trim();
            if (string.IsNullOrEmpty(domainName))
            {
                Invoke(new MethodInvoker(() =>
                {
                    MessageBox.Show("Bitte wählen Sie zuerst eine Domäne aus.",
                        "Keine Domäne ausgewählt",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    SetNtfsRightsButton.Enabled = true;
                    this.Cursor = Cursors.Default;
                }));
                return;
            }

            // Logs the Windows account of the process, since directory lookups and ACL changes run
            // with that account's rights.
            await Task.Run(() => {
                SetState("Anwendung läuft mit Account: " + WindowsIdentity.GetCurrent().Name);
            });

            // Mapping für die Notation aus der ReadMe (Kürzel -> FileSystemRights)
            // Berücksichtigt einfache und zusammengesetzte Kürzel aus der ReadMe
            var rightsMapping = new Dictionary<string, FileSystemRights>(StringComparer.OrdinalIgnoreCase)
            {
                { "FC", FileSystemRights.FullControl },
                { "TRF", FileSystemRights.ExecuteFile },                                  // Traverse Folder
                { "LRD", FileSystemRights.ListDirectory },                                // List Folder Content
                { "RAT", FileSystemRights.ReadAttributes },                               // Read Attributes
                { "REX", FileSystemRights.ReadExtendedAttributes },                       // Read Extended Attributes
                { "WRT", FileSystemRights.Write },                                        // Write
                { "APP", FileSystemRights.AppendData },                                   // Create Folder (erlaubt)
                { "WAT", FileSystemRights.WriteAttributes },                              // Write Attributes
                { "WEA", FileSystemRights.WriteExtendedAttributes },                      // Write Extended Attributes
                { "DSF", FileSystemRights.DeleteSubdirectoriesAndFiles },                 // Delete Subfolders und Fils
                { "DEL", FileSystemRights.Delete },                                       // Delete
                { "RPR", FileSystemRights.ReadPermissions },                              // Read Permissions
                { "CPR", FileSystemRights.ChangePermissions },                            // Change Permissions
                { "OWN", FileSystemRights.TakeOwnership },                               // Take Ownership       
                { "R", FileSystemRights.Read },
                { "W", FileSystemRights.Write },
                { "L", FileSystemRights.Read },
                { "E", FileSystemRights.ExecuteFile },
                { "M", FileSystemRights.Modify }
            };

            // Hintergrundausführung — UI entkoppeln
            try
            {
                // The worker task throws its exceptions back through await into the catch below.
                // rightsMapping turns short codes into FileSystemRights ignoring case; "W" and
                // "WRT" both map to Write, and "R" and "L" both map to Read.
                await Task.Run(() =>
                {
                    // ToList takes a snapshot of the folder list for the worker.
                    var folderItems = _adGroupTreeItems.ToList();
                    // The progress maximum is the total number of groups in all folders, counted
                    // before any folder or group is skipped.
                    int totalGroups = folderItems.Sum(item => item.Groups.Count);
                    int processedGroups = 0;
                    bool withErrors = false;

                    Invoke(new MethodInvoker(() =>
                    {
                        toolStripProgressBar1.Value = 0;
                        toolStripProgressBar1.Maximum = totalGroups;
                    }));

                    foreach (var item in folderItems)
                    {
                        // nur wenn Ordner existiert
                        if (!System.IO.Directory.Exists(item.FolderPath))
                        {
                            // A folder path missing on disk marks the run as failed and skips all
                            // of its groups without counting them in processedGroups.
                            withErrors = true;
                            continue;
                        }

                        foreach (var group in item.Groups)
                        {
                            // UI-Read des Checkbox-Status via Invoke
                            bool isChecked = false;
                            // Check state is read from AdGroupTreeView on the UI thread, since
                            // tree nodes belong to that thread.
                            Invoke(new MethodInvoker(() =>
                            {
                                isChecked = IsGroupCheckedInTreeView(group.Name);
                            }));

                            if (!isChecked)
                            {
                                // Gruppe nicht ausgewählt/überspringen
                                SetState($"Überspringe Gruppe [{group.Name}] - nicht aktiviert/markiert.", StateEnum.Info);
                                // Skipped groups still advance the progress so the bar tracks
                                // groups handled, not groups changed.
                                processedGroups++;
                                Invoke(new MethodInvoker(() => {
                                    // The value is only set while it does not exceed Maximum,
                                    // because a larger value would make the progress bar throw.
                                    if (toolStripProgressBar1.Maximum >= processedGroups)
                                    {
                                        toolStripProgressBar1.Value = processedGroups;
                                    }
                                }));
                                continue;
                            }

                            // Domain\GroupName
                            var domainNameWithGroup = $"{domainName}\\{group.Name}";

                            SetState($"Setze NTFS-Berechtigung für Gruppe [{domainNameWithGroup}].", StateEnum.Info);

                            // SID und Principal holen
                            SecurityIdentifier? sid = null;
                            // Each group gets its own domain context and lookup; the SID is taken
                            // from the principal found by sAMAccountName.
                            using (var context = new PrincipalContext(ContextType.Domain, domainName))
                            {
                                var principal = GroupPrincipal.FindByIdentity(context, IdentityType.SamAccountName, group.Name);
                                if (principal != null)
                                {
                                    sid = principal.Sid;
                                    SetState($"Gefundene Gruppe: {domainNameWithGroup}, SID: {sid.Value}", StateEnum.Info);
                                    principal.Dispose();
                                }
                            }

                            // Without a SID no rights are applied; the run is marked failed,
                            // progress advances, and the loop moves to the next group.
                            if (sid == null)
                            {
                                SetState($"Konnte SID für Gruppe {domainNameWithGroup} nicht ermitteln. Berechtigungen können nicht gesetzt werden.", StateEnum.Error);
                                withErrors = true;
                                // Fortschritt erhöhen
                                processedGroups++;
                                Invoke(new MethodInvoker(() => {
                                    if (toolStripProgressBar1.Maximum >= processedGroups)
                                    {
                                        toolStripProgressBar1.Value = processedGroups;
                                    }
                                }));
                                continue;
                            }

                            // Bestimme das Recht basierend auf dem Gruppensuffix
                            List<string>? rightsNotation = null;

                            // The suffix picks the rights notation from _rights; groups with any
                            // other suffix get no rights but are neither counted as errors nor
                            // skipped in the progress.
                            if (group.Name.EndsWith("-V")) // View
                            {
                                rightsNotation = _rights["V"];
                                SetNtfsPermissions(item, rightsNotation, rightsMapping, domainNameWithGroup, sid);
                            }
                            else if (group.Name.EndsWith("-R")) // Read
                            {
                                rightsNotation = _rights["R"];
                                SetNtfsPermissions(item, rightsNotation, rightsMapping, domainNameWithGroup, sid);
                            }
                            else if (group.Name.EndsWith("-W")) // Write
                            {
                                rightsNotation = _rights["W"];
                                SetNtfsPermissions(item, rightsNotation, rightsMapping, domainNameWithGroup, sid);
                            }
                            else if (group.Name.EndsWith("-WP")) // Write
                            {
                                // Reached only for names ending in "-WP", which never also end in
                                // "-W", so the branch order does not hide it.
                                rightsNotation = _rights["WP"];
                                SetNtfsPermissions(item, rightsNotation, rightsMapping, domainNameWithGroup, sid);
                            }

                            // Fortschritt erhöhen
                            processedGroups++;
                            // Advances after the rights are applied; an exception from
                            // SetNtfsPermissions skips this step and ends the whole run through
                            // the catch.
                            Invoke(new MethodInvoker(() => {
                                if (toolStripProgressBar1.Maximum >= processedGroups)
                                {
                                    toolStripProgressBar1.Value = processedGroups;
                                }
                            }));
                        }
                    }

                    // Marshal UI access to UI thread
                    Invoke(new MethodInvoker(() =>
                    {
                        // withErrors covers only missing folders and missing SIDs; skipped or
                        // unmatched groups still produce the success message.
                        MessageBox.Show(withErrors ? "NTFS-Berechtigungen nicht vollständig gesetzt: Gruppen ohne SID oder fehlende Ordner." : "NTFS-Berechtigungen erfolgreich gesetzt.",
                            withErrors ? "Abschluss mit Fehlern" : "Erfolgreich", MessageBoxButtons.OK, withErrors ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
                        SetNtfsRightsPictureBox.Image = withErrors ? Properties.Resources.Warning : Properties.Resources.success;
                    }));
                });
            }
            catch (Exception ex)
            {
                // Fehlermeldung dürfen wir sicher aus dem Hintergrund auslösen (UI thread wird markiert)
                Invoke(new MethodInvoker(() =>
                {
                    // Only ex.Message is shown, and the status picture switches to the alert
                    // image.
                    MessageBox.Show("Fehler beim Hinzufügen der NTFS-Gruppe zu den Ordnern: " + ex.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    SetNtfsRightsPictureBox.Image = Properties.Resources.Alert;
                }));
            }
            finally
            {
                // Runs after success or failure, restoring the cursor and the button for the next
                // run.
                Invoke(new MethodInvoker(() =>
                {
                    this.Cursor = Cursors.Default;
                    SetNtfsRightsButton.Enabled = true;
                }));
            }
        }

        /// <summary>
        /// An empty or missing tree counts every group as unchecked, so the NTFS run skips all
        /// groups.
        /// </summary>
        private bool IsGroupCheckedInTreeView(string groupName)
        {
            if (AdGroupTreeView == null || AdGroupTreeView.Nodes.Count == 0)
            {
                return false;
            }

            // Rekursive Suche über alle Knoten, da die Hierarchie verschachtelt sein kann
            return FindAndCheckGroupNode(AdGroupTreeView.Nodes, groupName);
        }
        
        // Hilfsmethode zur rekursiven Suche nach dem AdGroup-Namen im Tree
        private bool FindAndCheckGroupNode(TreeNodeCollection nodes, string groupName)
        {
            foreach (TreeNode node in nodes)
            {
                // Matches by the AdGroup stored in Tag, ignoring case, and returns that node's
                // Checked state; an unchecked match returns false at once without looking at its
                // later siblings.
                if (node.Tag is AdGroup adGroup && string.Equals(adGroup.Name, groupName, StringComparison.OrdinalIgnoreCase))
                {
                    return node.Checked; // Gefunden, gib den Check-Status zurück
                }

                // Suche in den Kindknoten
                if (node.Nodes.Count > 0 && FindAndCheckGroupNode(node.Nodes, groupName))
                {
                    // A false from a subtree means either "not found" or "found unchecked", so the
                    // outer loop keeps searching the remaining siblings.
                    return true; // Im Kindknoten gefunden
                }
            }
            // Reached when no checked match was found anywhere in this collection.
            return false;
        }
    }
}
