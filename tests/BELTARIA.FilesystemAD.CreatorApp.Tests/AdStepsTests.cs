/*
 * Drives the form's Active Directory buttons end to end and checks the outcome in the JSON domain
 * files under AD_STANDIN_DIR, reading them back through DirectoryEntry and the AccountManagement
 * classes. Each test creates groups first. Some then edit those files directly to remove a domain
 * or a group before the next step runs. Running a step a second time must report zero new objects
 * and log what already exists, which shows that each step makes its changes only once.
 */
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using Xunit;

namespace BELTARIA.FilesystemAd.CreatorApp.Tests;

public class AdStepsTests
{
    [Fact]
    public void CreateGroupsMakesTheOusAndGroupsOnceOnly()
    {
        Ui.Run(ui =>
        {
            ui.GenerateNames();
            ui.ChooseDomains();
            ui.RunUntil("CreateGroupsInAdButton", "erstellt.");
            Assert.True(ui.Saw("5 T1-Gruppen und 5 T2-Gruppen erstellt."), string.Join("\n", ui.Messages));

            // Reading Properties binds to the OU, so a missing OU fails with an exception before
            // the description is compared.
            using var ou = new DirectoryEntry("LDAP://OU=Gruppen,OU=Fileservice,DC=t1,DC=test");
            Assert.Equal("Gruppen", ou.Properties["description"].Value);
            using var t1 = new PrincipalContext(ContextType.Domain, "t1.test");
            using var t2 = new PrincipalContext(ContextType.Domain, "t2.test");
            var group = GroupPrincipal.FindByIdentity(t1, IdentityType.SamAccountName, "XYZ-LS-T1-FS-HH-ARC-R");
            Assert.Equal("OU=Gruppen,OU=Fileservice,DC=t1,DC=test", group.Context.Container);
            // The prefix is the t1.test domain SID as set up for these tests; the store appends
            // the next RID, which starts at 1000 unless the file gives another.
            Assert.StartsWith("S-1-5-21-1000-1000-1-", group.Sid.Value);
            using var entry = new DirectoryEntry("LDAP://CN=XYZ-LS-T1-FS-HH-ARC-R,OU=Gruppen,OU=Fileservice,DC=t1,DC=test");
            Assert.Equal($"DFS-Namespace Pfad => Lese- und Ausführungsberechtigung auf Ordner [{Path.Combine(ui.Root(), "Projekte", "Archiv")}] inkl. der Unterordner", entry.Properties["description"].Value);
            Assert.Equal("Ordner ARC - Hinweis ARC", entry.Properties["info"].Value);
            // groupType is compared as a string because the store keeps every property as
            // invariant text.
            Assert.Equal(unchecked((int)0x80000004).ToString(), entry.Properties["groupType"].Value);
            var t2Group = GroupPrincipal.FindByIdentity(t2, IdentityType.SamAccountName, "XYZ-GS-T2-FS-HH-ARC-R");
            // The T2 group sits directly in OU=Fileservice, one level higher than its T1
            // counterpart in OU=Gruppen.
            Assert.Equal("OU=Fileservice,DC=t2,DC=test", t2Group.Context.Container);
            using var t2Entry = new DirectoryEntry("LDAP://CN=XYZ-GS-T2-FS-HH-ARC-R,OU=Fileservice,DC=t2,DC=test");
            // Its info text begins with the domain-qualified name of the matching T1 group.
            Assert.StartsWith("t1.test\\XYZ-LS-T1-FS-HH-ARC-R", (string)t2Entry.Properties["info"].Value);
            Assert.Equal(unchecked((int)0x80000002).ToString(), t2Entry.Properties["groupType"].Value);

            // A second run finds every group and creates none.
            ui.RunUntil("CreateGroupsInAdButton", "erstellt.");
            Assert.True(ui.Saw("0 T1-Gruppen und 0 T2-Gruppen erstellt."));
            Assert.Contains(ui.Log, line => line.Contains("Gruppe: XYZ-GS-T2-FS-HH-ARC-R existiert bereits. Container: OU=Fileservice,DC=t2,DC=test"));
        });
    }

    [Fact]
    public void OuThatCannotBeMadeIsReportedAndTheCurrentLogIsExported()
    {
        Ui.Run(ui =>
        {
            ui.GenerateNames();
            // t1.test has no file, so ensuring the OU for row 3 fails and neither side gets any
            // groups; the button is enabled again once the step ends.
            ui.ChooseDomains(t1InStore: false);
            ui.Click("CreateGroupsInAdButton");
            ui.WaitFor(() => ui.Get<Button>("CreateGroupsInAdButton").Enabled && ui.Saw("Zeile 3 - Fehler beim Sicherstellen der OU T1"));
            Assert.True(ui.Saw("Erstellung mit Fehlern: 0 T1-Gruppen und 0 T2-Gruppen erstellt."), string.Join("\n", ui.Messages));

            // The export target is log.csv in the test folder, and it must hold the header plus
            // one line per CurrentLogListView item.
            var file = Path.Combine(ui.Folder, "log.csv");
            ui.NextFile = file;
            ui.Click("logExportButton");
            ui.NextFile = null;
            var rows = File.ReadAllLines(file);
            Assert.Equal("Status;Zeitpunkt;Meldung", rows[0]);
            // The pattern "\S+ \S+" matches the date and the time separated by one space.
            Assert.Matches(@"^Info;\S+ \S+;Erstellung der Gruppen gestartet\. Bitte warten\.\.\.$", rows[1]);
            Assert.Equal(ui.Get<ListView>("CurrentLogListView").Items.Count + 1, rows.Length);

            // T1 there and T2 gone: the T1 groups are made and the summary still shows the errors
            var store = Environment.GetEnvironmentVariable("AD_STANDIN_DIR");
            // File.Move needs the target to be absent, which holds because t1.test never had a
            // file. After the move, t1.test has the former t2.test content and t2.test is gone.
            File.Move(Path.Combine(store, "t2.test.json"), Path.Combine(store, "t1.test.json"));
            ui.RunUntil("CreateGroupsInAdButton", "erstellt.");
            // All five T1 groups are made while T2 still fails, and the summary keeps the error
            // wording.
            Assert.True(ui.Saw("Erstellung mit Fehlern: 5 T1-Gruppen und 0 T2-Gruppen erstellt."), string.Join("\n", ui.Messages));
        });
    }

    [Fact]
    public void MembershipsNestT2AndChildFolderGroupsOnceOnly()
    {
        Ui.Run(ui =>
        {
            ui.GenerateNames(nested: false);
            ui.ChooseDomains();
            ui.RunUntil("CreateGroupsInAdButton", "erstellt.");

            // the T2 domain shows a new group only after the first lookup
            var store = Path.Combine(Environment.GetEnvironmentVariable("AD_STANDIN_DIR"), "t2.test.json");
            var created = File.ReadAllText(store);
            var domain = System.Text.Json.Nodes.JsonNode.Parse(created);
            var entries = domain["Entries"].AsArray();
            entries.Remove(entries.Single(e => e["Dn"].GetValue<string>().StartsWith("CN=XYZ-GS-T2-FS-HH-PRJ-W,")));
            File.WriteAllText(store, domain.ToJsonString());
            // When the step starts, t2.test.json has no PRJ-W T2 group.
            ui.Click("SetParentChildButton");
            ui.WaitFor(() => ui.Log.Any(line => line.Contains("XYZ-GS-T2-FS-HH-PRJ-W als Mitglied in")));
            var later = DateTime.Now.AddSeconds(2);
            ui.WaitFor(() => DateTime.Now > later);
            // At least two seconds later the original file returns with the group, and the step
            // then has up to 120 seconds to finish; the count of six and the check on PRJ-W below
            // show it still became a member.
            File.WriteAllText(store, created);
            ui.WaitFor(() => ui.Saw("Gruppen-Mitgliedschaften erstellt."), 120);
            Assert.True(ui.Saw("6 Gruppen-Mitgliedschaften erstellt."), string.Join("\n", ui.Messages));

            using var t1 = new PrincipalContext(ContextType.Domain, "t1.test");
            // Members come back in the order their SIDs were added, because the store keeps them
            // in a list.
            Assert.Equal(new[] { "ABC-GS-T2-FS-BER-DAT-V", "XYZ-LS-T1-FS-HH-PRJ-V", "XYZ-LS-T1-FS-HH-PRJ-W" },
                GroupPrincipal.FindByIdentity(t1, IdentityType.SamAccountName, "ABC-LS-T1-FS-BER-DAT-V").Members.Select(m => m.SamAccountName));
            Assert.Equal(new[] { "XYZ-GS-T2-FS-HH-PRJ-W" },
                GroupPrincipal.FindByIdentity(t1, IdentityType.SamAccountName, "XYZ-LS-T1-FS-HH-PRJ-W").Members.Select(m => m.SamAccountName));

            // A second run adds nothing and logs the existing membership instead.
            ui.RunUntil("SetParentChildButton", "Gruppen-Mitgliedschaften erstellt.");
            Assert.True(ui.Saw("0 Gruppen-Mitgliedschaften erstellt."));
            Assert.Contains(ui.Log, line => line.Contains("Gruppe XYZ-LS-T1-FS-HH-PRJ-V ist bereits Mitglied in ABC-LS-T1-FS-BER-DAT-V!"));
        });
    }

    [Fact]
    public void NtfsRightsSkipUncheckedAndMissingGroupsAndReachTheAclWrite()
    {
        Ui.Run(ui =>
        {
            // The fourth field listed for FS-Berechtigung in the default settings is Rechte, and "
            // XX" is an unknown code with a leading space that the trim removes.
            ui.GenerateNames(nested: false, change: workbook => workbook.Worksheet("FS-Berechtigung").Cell(2, 4).Value = "TRF,LRD, XX");
            ui.ChooseDomains();
            ui.RunUntil("CreateGroupsInAdButton", "erstellt.");
            // Unchecking DAT-V and deleting the DAT-R entry from t1.test give one skipped group
            // and one group whose SID cannot be found.
            ui.Get<TreeView>("AdGroupTreeView").AllNodes().Single(n => n.Text == "ABC-LS-T1-FS-BER-DAT-V").Checked = false;
            var store = Path.Combine(Environment.GetEnvironmentVariable("AD_STANDIN_DIR"), "t1.test.json");
            var domain = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(store));
            var entries = domain["Entries"].AsArray();
            entries.Remove(entries.Single(e => e["Dn"].GetValue<string>().StartsWith("CN=ABC-LS-T1-FS-BER-DAT-R,")));
            File.WriteAllText(store, domain.ToJsonString());

            ui.RunUntil("SetNtfsRightsButton", "NTFS-Gruppe zu den Ordnern");
            Assert.Contains(ui.Log, line => line.Contains("Überspringe Gruppe [ABC-LS-T1-FS-BER-DAT-V] - nicht aktiviert/markiert."));
            Assert.Contains(ui.Log, line => line.Contains("[Fehler] Konnte SID für Gruppe t1.test\\ABC-LS-T1-FS-BER-DAT-R nicht ermitteln."));
            Assert.Contains(ui.Log, line => line.Contains("Gefundene Gruppe: t1.test\\XYZ-LS-T1-FS-HH-PRJ-V, SID: S-1-5-21-1000-1000-1-"));
            Assert.Contains(ui.Log, line => line.Contains("Unbekanntes Rechte-Kürzel [XX] für Gruppe [t1.test\\XYZ-LS-T1-FS-HH-PRJ-V]"));
            // The expected text is built from the same enum, so it matches however the flags
            // format; the -V suffix limits the rule to the folder itself.
            Assert.Contains(ui.Log, line => line.Contains($"Rechte [{System.Security.AccessControl.FileSystemRights.ListDirectory | System.Security.AccessControl.FileSystemRights.ExecuteFile}] für [t1.test\\XYZ-LS-T1-FS-HH-PRJ-V] auf [{Path.Combine(ui.Root(), "Projekte")}]: nur dieser Ordner"));
            Assert.True(ui.Saw("Fehler beim Hinzufügen der NTFS-Gruppe zu den Ordnern: "), string.Join("\n", ui.Messages));
            // No line contains "gesetzt.", so the step ends in an error after the rights are
            // logged and before any ACL is reported as written.
            Assert.DoesNotContain(ui.Log, line => line.Contains("gesetzt."));
        });
    }
}
