/*
 * Holds a list of target machines that the grid shows, and runs install or uninstall on each
 * machine in turn on the UI thread. A button click copies the form's fields into the static Shared
 * settings. It then hands each machine row to the installer chosen by platform and agent type.
 * Failures are caught per machine, so one bad machine does not stop the rest, and the grid is
 * refreshed once the loop ends.
 */
using System.ComponentModel;

namespace RemoteAgentInstaller
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Rows of the grid; Add appends to it, and every install and uninstall run reads it in
        /// list order.
        /// </summary>
        private readonly BindingList<CsvData> machines = new BindingList<CsvData>();
        /// <summary>
        /// Converted bitmap per Icon instance, so each distinct icon is turned into a Bitmap once
        /// rather than on every cell paint.
        /// </summary>
        private readonly Dictionary<Icon, Bitmap> statusBitmaps = new Dictionary<Icon, Bitmap>();

        public Form1()
        {
            InitializeComponent();
            // Selecting the first entries (discovery, windows) means the SelectedItem casts in
            // CopyFieldsToShared don't start out null.
            cmbAgentType.SelectedIndex = 0;
            cmbPlatform.SelectedIndex = 0;
            gridMachines.DataSource = machines;
        }

        private void gridMachines_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            gridMachines.Columns[nameof(CsvData.Password)].Visible = false;
        }

        private void gridMachines_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Status holds an Icon, but an image column draws an Image, so the icon is swapped for
            // its cached Bitmap here.
            if (e.Value is Icon icon)
            {
                if (!statusBitmaps.TryGetValue(icon, out Bitmap bitmap))
                    statusBitmaps[icon] = bitmap = icon.ToBitmap();
                e.Value = bitmap;
                e.FormattingApplied = true;
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            machines.Add(new CsvData { MachineName = txtMachine.Text, User = txtUser.Text, Password = txtPassword.Text, Status = AppIcon.Pending });
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            if (!PortValidator.ArePortsUnique(txtPubPort, txtSubPort))
            {
                MessageBox.Show("PUBPORT and SUBPORT must be different.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            CopyFieldsToShared();
            var installer = new RemoteInstaller();
            // This lambda sets no status itself; in this method only a thrown exception marks the
            // machine, through ForEachMachine.
            ForEachMachine(machine =>
            {
                if (Shared.Platform == "linux" || Shared.Platform == "mac")
                    installer.InstallAgentUsingSSH(machine);
                else if (Shared.AIOps)
                    installer.InstallAgentOnRemoteMachine(machine);
                else
                    installer.InstallAgentOnWorkgroupMachineUsingRemCom(machine);
            });
        }

        private void btnUninstall_Click(object sender, EventArgs e)
        {
            CopyFieldsToShared();
            string agentType = (string)cmbAgentType.SelectedItem;
            ForEachMachine(machine =>
            {
                // Windows machines are handled by agent type; Linux and Mac machines run the typed
                // uninstall command, and the returned result alone sets the status.
                bool uninstalled = Shared.Platform == "windows"
                    ? AgentUninstaller.UnInstallAgent(machine, agentType)
                    : new RemoteInstaller().UnInstallAgent(machine, txtUninstallCommand.Text, out _);
                machine.Status = uninstalled ? AppIcon.Success : AppIcon.Failed;
            });
        }

        private void CopyFieldsToShared()
        {
            Shared.URL = txtUrl.Text;
            Shared.ACTIVATIONCODE = txtActivationCode.Text;
            Shared.isSecure = chkSecure.Checked;
            Shared.secureAuth = txtAuth.Text;
            Shared.PUBPORT = txtPubPort.Text;
            Shared.SUBPORT = txtSubPort.Text;
            Shared.MsiFilePath = txtInstaller.Text;
            Shared.IsNetworkShare = chkNetworkShare.Checked;
            Shared.Platform = (string)cmbPlatform.SelectedItem;
            // Only the exact item aiops_agent turns on the AIOps route.
            Shared.AIOps = (string)cmbAgentType.SelectedItem == "aiops_agent";
        }

        /// <summary>
        /// Works on each machine in turn; a machine that fails is marked Failed and the next one is done.
        /// </summary>
        private void ForEachMachine(Action<CsvData> work)
        {
            foreach (var machine in machines)
            {
                try
                {
                    work(machine);
                }
                catch (Exception ex)
                {
                    Shared.Log.Error($"Error on machine [{machine.MachineName}]: ", ex);
                    machine.InstallStatus = 3;
                    machine.Status = AppIcon.Failed;
                }
            }
            // One refresh after all machines makes the grid show the statuses set during the loop.
            machines.ResetBindings();
        }
    }
}
