/*
 * Opens a real Form1 and drives it by control name, exposing row status and the errors logged
 * through Shared.Log. Parallel test runs are turned off, since every window shares the static
 * Shared settings, one log appender and the process current directory.
 */
using System.Drawing;
using log4net.Appender;
using log4net.Core;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RemoteAgentInstaller.Tests
{
    /// <summary>
    /// Form1 created as Program creates it, driven through its controls, found by name.
    /// </summary>
    internal sealed class MainWindow : IDisposable
    {
        private static readonly MemoryAppender log = new MemoryAppender();
        private readonly Form1 form;

        static MainWindow()
        {
            // Runs once per test run, before the first window is built, because the rendering
            // defaults must be set first.
            ApplicationConfiguration.Initialize();
            ((log4net.Repository.Hierarchy.Logger)Shared.Log.Logger).AddAppender(log);
            // RemCom.exe and PsExec.exe (stubs/) lie in the output folder and are started from the current directory.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        }

        public MainWindow(string platform, string agentType)
        {
            // Each window starts with an empty log, so LoggedErrors shows only this test's errors.
            log.Clear();
            form = new Form1();
            form.Show();
            // Setting the items after Form1 has picked index 0 overrides its defaults.
            Get<ComboBox>("cmbPlatform").SelectedItem = platform;
            Get<ComboBox>("cmbAgentType").SelectedItem = agentType;
        }

        public static string DataFile(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);

        /// <summary>
        /// Searches nested controls too; Single throws when the name matches no control or several.
        /// </summary>
        public T Get<T>(string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        public void Type(string textBox, string text) => Get<TextBox>(textBox).Text = text;

        public void Click(string button) => Get<Button>(button).PerformClick();

        public void AddMachine(string machine, string user, string password)
        {
            Type("txtMachine", machine);
            Type("txtUser", user);
            Type("txtPassword", password);
            Click("btnAdd");
        }

        public Icon Status(int row) => (Icon)Get<DataGridView>("gridMachines").Rows[row].Cells["Status"].Value;

        public static IEnumerable<string> LoggedErrors() => log.GetEvents().Where(e => e.Level == Level.Error).Select(e => e.RenderedMessage + " " + e.ExceptionObject);

        public void Dispose() => form.Dispose();
    }
}
