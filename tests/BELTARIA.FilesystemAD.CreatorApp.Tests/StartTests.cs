/*
 * Checks the state of a freshly started form: the window title, the five tabs, the six table names
 * and the default limits of 64 and 135 that other tests change, plus a log line containing
 * "gestartet".
 */
using Xunit;

namespace BELTARIA.FilesystemAd.CreatorApp.Tests;

public class StartTests
{
    [Fact]
    public void StartShowsTheTablesAndLimitsOfTheSettings()
    {
        Ui.Run(ui =>
        {
            Assert.Equal("Fileservice Generierung", ui.Form.Text);
            Assert.Equal(new[] { "Startseite", "Active Directory", "Excel-Daten", "Einstellungen", "Log" },
                ui.Get<TabControl>("MainTabControl").TabPages.Cast<TabPage>().Select(p => p.Text));
            Assert.Equal(new[] { "Berechtigungen", "Gruppenmuster", "MATRIX", "Behörde", "Standort", "FS-Berechtigung" },
                ui.Get<ListBox>("TablesListBox").Items.Cast<string>());
            Assert.Equal(64, ui.Get<NumericUpDown>("MaxGroupNameLengthNumericUpDown").Value);
            Assert.Equal(135, ui.Get<NumericUpDown>("MaxDnLengthNumericUpDown").Value);
            Assert.Contains(ui.Log, line => line.Contains("gestartet"));
        });
    }
}
