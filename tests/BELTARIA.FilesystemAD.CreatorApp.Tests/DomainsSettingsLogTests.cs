/*
 * Drives the start form through the Ui helper to check the domain lists, the saved length limits
 * and the log. Each test runs inside Ui.Run, and Ui.Restart builds a new form from the saved
 * settings, so any value that survives a restart was persisted. DomainLists turns the items of all
 * three domain combo boxes into "caption=domain" strings, so one assertion checks all three lists
 * at once.
 */
using BELTARIA.FilesystemAd.CreatorApp.Models;
using Xunit;

namespace BELTARIA.FilesystemAd.CreatorApp.Tests;

public class DomainsSettingsLogTests
{
    /// <summary>
    /// Reads the three domain combo boxes in a fixed order and maps each item to Name + "=" +
    /// Domain; the cast to DomainItem throws if a list holds any other item type.
    /// </summary>
    private static IEnumerable<string>[] DomainLists(Ui ui) =>
        new[] { "DomainsComboBox", "T1DomainSelectionComboBox", "T2DomainSelectionComboBox" }
            .Select(name => ui.Get<ComboBox>(name).Items.Cast<DomainItem>().Select(d => d.Name + "=" + d.Domain)).ToArray();

    [Fact]
    public void NewDomainIsAddedToAllListsAndKeptAfterRestart()
    {
        Ui.Run(ui =>
        {
            // An aborted entry must leave no trace: the group box hides and none of the three
            // lists gains the discarded domain.
            ui.Click("NewDomainButton");
            ui.Get<TextBox>("DomainCaptionTextBox").Text = "Verworfen";
            ui.Get<TextBox>("NewDomainTextBox").Text = "verworfen.test";
            ui.Click("AbortDomainButton");
            Assert.False(ui.Get<GroupBox>("NewDomainGroupBox").Visible);
            Assert.All(DomainLists(ui), Assert.Empty);

            // Reopening must start with both fields empty; comparing their concatenation with ""
            // checks both in one assertion.
            ui.Click("NewDomainButton");
            Assert.True(ui.Get<GroupBox>("NewDomainGroupBox").Visible);
            Assert.Equal("", ui.Get<TextBox>("DomainCaptionTextBox").Text + ui.Get<TextBox>("NewDomainTextBox").Text);
            // AddDomain returns whether Save was enabled, so true means the entry passed
            // validation and was saved.
            Assert.True(ui.AddDomain("T1 Test", "t1.test"));
            Assert.All(DomainLists(ui), list => Assert.Equal(new[] { "T1 Test=t1.test" }, list));

            // After Restart the first domain comes back from the saved settings, and the second is
            // appended after it in every list.
            ui.Restart();
            Assert.True(ui.AddDomain("T2 Test", "t2.test"));
            Assert.All(DomainLists(ui), list => Assert.Equal(new[] { "T1 Test=t1.test", "T2 Test=t2.test" }, list));
        });
    }

    [Fact]
    public void InvalidDomainNameLeavesSaveDisabled()
    {
        Ui.Run(ui =>
        {
            // An empty domain name and one containing a space both leave Save disabled, so
            // AddDomain returns false and nothing reaches any list.
            Assert.False(ui.AddDomain("Leer", ""));
            Assert.False(ui.AddDomain("Leerzeichen", "t1 test"));
            Assert.All(DomainLists(ui), Assert.Empty);
        });
    }

    [Fact]
    public void ChosenDomainsFillTheirFieldsAndEnableCreatingGroups()
    {
        Ui.Run(ui =>
        {
            // Names are generated without the nested Archiv row, then ChooseDomains picks the
            // first list entry for T1 and the second for T2.
            ui.GenerateNames(nested: false);
            ui.ChooseDomains();
            Assert.Equal("t1.test", ui.Get<TextBox>("T1DomainNameTextBox").Text);
            Assert.Equal("t2.test", ui.Get<TextBox>("T2DomainNameTextBox").Text);
            Assert.True(ui.Get<Button>("CreateGroupsInAdButton").Enabled);

            // Clearing only the T2 selection must disable the create-groups button again, so the
            // button needs both domains chosen.
            ui.Get<ComboBox>("T2DomainSelectionComboBox").SelectedIndex = -1;
            Assert.False(ui.Get<Button>("CreateGroupsInAdButton").Enabled);

            var t1 = ui.Get<ComboBox>("T1DomainSelectionComboBox");
            // type "x" into the T1 list as the keyboard does: WM_KEYDOWN, then WM_CHAR
            var wndProc = typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            foreach (var (msg, key) in new[] { (0x100, (int)Keys.X), (0x102, (int)'x') })
            {
                // 0x100 carries the key code and 0x102 the character in wParam; lParam stays zero,
                // and WndProc is called directly through reflection on the combo box's own handle.
                var message = Message.Create(t1.Handle, msg, (IntPtr)key, IntPtr.Zero);
                wndProc.Invoke(t1, new object[] { message });
            }
            // Once the messages are pumped, the T1 text must still read "T1 Test", the entry
            // chosen by ChooseDomains.
            ui.DoEvents();
            Assert.Equal("T1 Test", t1.Text);
        });
    }

    [Fact]
    public void ChangedLimitsAreKeptAndUsedByTheNextGeneration()
    {
        Ui.Run(ui =>
        {
            // The limits' tab is shown first, as a user would open it; 21 and 70 replace the
            // defaults of 64 and 135.
            ui.ShowTabOf(ui.Get<NumericUpDown>("MaxGroupNameLengthNumericUpDown"));
            ui.Get<NumericUpDown>("MaxGroupNameLengthNumericUpDown").Value = 21;
            ui.Get<NumericUpDown>("MaxDnLengthNumericUpDown").Value = 70;
            // Restart proves both values were saved and not only held by the controls.
            ui.Restart();
            Assert.Equal(21, ui.Get<NumericUpDown>("MaxGroupNameLengthNumericUpDown").Value);
            Assert.Equal(70, ui.Get<NumericUpDown>("MaxDnLengthNumericUpDown").Value);

            // With a limit of 21, "ABC-LS-T1-FS-BER-DAT-V" at 22 characters is flagged, while
            // "XYZ-LS-T1-FS-HH-PRJ-V" at exactly 21 is not; the four flagged names are the BER
            // row's T1 and T2 names.
            ui.GenerateNames();
            Assert.True(ui.Saw("• 4 Gruppennamen überschreiten die maximale Länge von 21 Zeichen."));
            Assert.Contains(ui.Log, line => line.EndsWith("Zeile 3: 'ABC-LS-T1-FS-BER-DAT-V' (22 Zeichen, max: 21)"));
            Assert.DoesNotContain(ui.Log, line => line.Contains("'XYZ-LS-T1-FS-HH-PRJ-V'"));
            // The DN for the first T1 name is 71 characters: 25 for the CN part, 26 for the two
            // OUs and 20 for the DC part, one over 70. The same HH name reaches exactly 70, and
            // the T2 DNs carry a shorter OU.
            Assert.True(ui.Saw("• 2 Distinguished Names (DN-Pfade) überschreiten die maximale Länge von 70 Zeichen."));
            Assert.Contains(ui.Log, line => line.EndsWith("DN: CN=ABC-LS-T1-FS-BER-DAT-V,OU=Gruppen,OU=Fileservice,DC=example,DC=local"));
        });
    }

    [Fact]
    public void StepsWriteTheLogAndDoubleClickShowsALine()
    {
        Ui.Run(ui =>
        {
            // Without the nested row, two rows with two rights each give 4 T1 and 4 T2 names, so
            // the closing log line reports 8.
            ui.GenerateNames(nested: false);
            Assert.Contains(ui.Log, line => line.EndsWith("[Info] Generierung AD-Gruppennamen gestartet."));
            var log = ui.Get<ListBox>("LogListBox");
            ui.ShowTabOf(log);
            // Selects the log line with the closing count and raises OnDoubleClick through
            // reflection; the form must answer with a message that shows exactly that line.
            log.SelectedIndex = Array.FindIndex(ui.Log, line => line.Contains("Fertig. Erzeugte/aktualisierte T1 und T2-Gruppennamen: 8"));
            typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(log, new object[] { EventArgs.Empty });
            Assert.True(ui.Saw("Logeintrag: " + log.SelectedItem));
        });
    }
}
