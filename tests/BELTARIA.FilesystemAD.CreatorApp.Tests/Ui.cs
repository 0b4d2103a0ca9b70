using System.Collections.Concurrent;
using System.Configuration;
using System.Reflection;
using BELTARIA.FilesystemAd.CreatorApp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BELTARIA.FilesystemAd.CreatorApp.Tests;

/// <summary>
/// Runs a test on the UI thread with a fresh stand-in store, against a <see cref="StartForm"/> made and
/// shown as <c>Program</c> does it. HOME points at a fresh folder; Mono reads it once per process, so each
/// test empties the settings folder there and the settings start from their defaults.
/// Modal dialogs are answered by <see cref="Answer"/>; every MessageBox text lands in <see cref="Messages"/>.
/// </summary>
internal sealed class Ui
{
    public string Folder { get; } = Path.Combine(Path.GetTempPath(), "fsg-test-" + Guid.NewGuid().ToString("N"));
    public StartForm Form { get; private set; }
    public List<string> Messages { get; } = new();
    /// <summary>Answers a modal form (MessageBox caption and text, or the form itself); null: OK.</summary>
    public Func<Form, string, DialogResult?> Answer { get; set; } = (_, _) => null;
    /// <summary>The path that the file dialogs take until it is set back to null.</summary>
    public string NextFile { get; set; }

    public static void Run(Action<Ui> test)
    {
        var ui = new Ui();
        Exception failure = null;
        using var done = new ManualResetEventSlim();
        Work.Value.Add(() =>
        {
            current = ui;
            try
            {
                ui.Restart();
                test(ui);
            }
            catch (Exception ex)
            {
                failure = new Exception(ex.Message + "\nLog:\n" + string.Join("\n", ui.Log.Skip(Math.Max(0, ui.Log.Length - 20))), ex);
            }
            finally
            {
                ui.Answer = (_, _) => DialogResult.No;
                ui.Form?.Dispose();
                foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                {
                    form.Dispose();
                }
                done.Set();
            }
        });
        done.Wait();
        try { Directory.Delete(ui.Folder, true); } catch (IOException) { }
        if (failure != null)
        {
            throw new Exception(failure.Message + "\nMeldungen:\n" + string.Join("\n", ui.Messages), failure);
        }
    }

    private static Ui current;

    // one UI thread for all tests: Mono's WindowsFormsSynchronizationContext stays bound to the first one
    private static readonly Lazy<BlockingCollection<Action>> Work = new(() =>
    {
        var work = new BlockingCollection<Action>();
        var thread = new Thread(() =>
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (_, _) => current?.AnswerDialogs();
            timer.Start();
            foreach (var action in work.GetConsumingEnumerable())
            {
                action();
            }
        }) { IsBackground = true };
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        return work;
    });

    private static readonly string Home = Path.Combine(Path.GetTempPath(), "fsg-home-" + Guid.NewGuid().ToString("N"));

    static Ui()
    {
        Environment.SetEnvironmentVariable("HOME", Home);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Home, ".local", "share"));
    }

    private Ui()
    {
        if (Directory.Exists(Home))
        {
            Directory.Delete(Home, true);
        }
        Directory.CreateDirectory(Folder);
        Environment.SetEnvironmentVariable("AD_STANDIN_DIR", Path.Combine(Folder, "ad"));
    }

    /// <summary>A new StartForm that reads the saved settings, as after a restart of the program.</summary>
    public StartForm Restart()
    {
        if (Form != null)
        {
            Form.Dispose();
        }
        Settings.Reload();
        Form = new StartForm();
        Form.Show();
        DoEvents();
        return Form;
    }

    public static ApplicationSettingsBase Settings => (ApplicationSettingsBase)typeof(StartForm).Assembly
        .GetType("BELTARIA.FilesystemAd.CreatorApp.Properties.Settings")
        .GetProperty("Default", BindingFlags.Public | BindingFlags.Static).GetValue(null);

    public T Get<T>(string name) where T : Control => (T)Form.Controls.Find(name, true).Single();

    public object Field(string name) =>
        typeof(StartForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);

    /// <summary>Shows the tab that holds the control, as a user would, and clicks it.</summary>
    public void Click(string buttonName)
    {
        var button = Get<Button>(buttonName);
        ShowTabOf(button);
        Assert.True(button.Enabled, buttonName + " ist nicht aktiviert");
        button.PerformClick();
        DoEvents();
    }

    public void ShowTabOf(Control control)
    {
        for (var parent = control.Parent; parent != null; parent = parent.Parent)
        {
            if (parent is TabPage page)
            {
                ((TabControl)page.Parent).SelectedTab = page;
            }
        }
        DoEvents();
    }

    public void DoEvents()
    {
        for (var i = 0; i < 5; i++)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    public void WaitFor(Func<bool> condition, int seconds = 60)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (!condition())
        {
            Assert.True(DateTime.Now < end, "Zeitüberschreitung");
            DoEvents();
        }
    }

    public string[] Log => Get<ListBox>("LogListBox").Items.Cast<string>().ToArray();

    public bool Saw(string text) => Messages.Any(m => m.Contains(text));

    private readonly HashSet<Form> _answered = new();

    // one dialog a tick, the newest first
    private void AnswerDialogs()
    {
        var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
        if (dialog == null)
        {
            return;
        }
        var fileDialog = dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(dialog) as FileDialog;
        if (fileDialog != null && NextFile != null)
        {
            // Mono's file dialog: take the path as its "Open"/"Save" button does
            typeof(FileDialog).GetField("fileNames", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(fileDialog, new[] { NextFile });
            typeof(FileDialog).GetMethod("CleanupOnClose", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fileDialog, null);
            dialog.DialogResult = DialogResult.OK;
            return;
        }
        if (!_answered.Add(dialog))
        {
            return;
        }
        var text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(dialog) as string;
        if (text != null)
        {
            Messages.Add(dialog.Text + ": " + text);
        }
        dialog.DialogResult = Answer(dialog, text) ?? DialogResult.OK;
    }
}
