/*
 * Starts the Windows Forms app with visual styles and GDI text rendering, then runs StartForm as
 * the main window until it closes.
 */
namespace BELTARIA.FilesystemAd.CreatorApp
{
    internal static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new StartForm());
        }
    }
}
