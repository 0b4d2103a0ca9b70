namespace BELTARIA.FilesystemAd.CreatorApp
{
    /// <summary>
    /// Auswahl des Startverzeichnisses: die Freigabe oder der lokale Ordner.<br/>
    /// <see cref="DialogResult.OK"/> legt die Verzeichnisse an, <see cref="DialogResult.Ignore"/> liest nur die
    /// vorhandenen Verzeichnisse ein, <see cref="DialogResult.Cancel"/> bricht ab.
    /// </summary>
    public class SelectStartFolderForm : Form
    {
        private readonly RadioButton ShareRadioButton;
        private readonly RadioButton LocalRadioButton;

        public SelectStartFolderForm(string shareText, string localText)
        {
            Text = "Auswahl Startverzeichnis";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(520, 130);

            ShareRadioButton = new RadioButton { Name = "ShareRadioButton", Text = shareText, Checked = true, AutoSize = true, Location = new Point(12, 12) };
            LocalRadioButton = new RadioButton { Name = "LocalRadioButton", Text = localText, AutoSize = true, Location = new Point(12, 40) };
            var createButton = new Button { Name = "CreateButton", Text = "Anlegen", DialogResult = DialogResult.OK, Location = new Point(12, 90), Size = new Size(150, 28) };
            var readButton = new Button { Name = "ReadButton", Text = "Nur einlesen", DialogResult = DialogResult.Ignore, Location = new Point(180, 90), Size = new Size(150, 28) };
            var cancelButton = new Button { Name = "CancelButton", Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(348, 90), Size = new Size(150, 28) };

            Controls.AddRange(new Control[] { ShareRadioButton, LocalRadioButton, createButton, readButton, cancelButton });
            AcceptButton = createButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// true, wenn der lokale Ordner statt der Freigabe gewählt ist
        /// </summary>
        public bool IsLocalSelect => LocalRadioButton.Checked;
    }
}
