/*
 * Checks two behaviours of the main window: a newly added machine row, and the port check that
 * blocks Install.
 */
using Xunit;

namespace RemoteAgentInstaller.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void AddedMachineShowsPendingIconAndHidesPassword()
        {
            using var window = new MainWindow("windows", "discovery");
            window.AddMachine("127.0.0.11", "admin", "secret");

            Assert.Same(AppIcon.Pending, window.Status(0));
            Assert.False(window.Get<DataGridView>("gridMachines").Columns["Password"].Visible);
        }

        [Fact]
        public void EqualPubPortAndSubPortStopTheInstall()
        {
            using var window = new MainWindow("windows", "aiops_agent");
            window.AddMachine("127.0.0.11", "admin", "secret");
            window.Type("txtPubPort", "5000");
            window.Type("txtSubPort", "5000");
            string messageBox = null;
            // MessageBox.Show blocks this thread, so a timer ticking inside the box's message loop
            // finds the first open form other than Form1, keeps its caption and closes it.
            var closer = new System.Windows.Forms.Timer { Interval = 200 };
            closer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is Form1));
                if (box != null)
                {
                    messageBox = box.Text;
                    box.Close();
                }
            };
            closer.Start();
            window.Click("btnInstall");
            closer.Stop();

            // The box caption is the form's Text, and the row stays Pending because no job
            // started.
            Assert.Equal("Remote Agent Installer", messageBox);
            Assert.Same(AppIcon.Pending, window.Status(0));
        }
    }
}
