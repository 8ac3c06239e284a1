/*
 * Runs Windows installs and uninstalls against folders under remote-hosts, which the RemCom and
 * PsExec programs in the current directory treat as machines. It checks the product lines that
 * each install records there. The tests cover the RemCom copy route, the network share route, the
 * AIOps installer, uninstall, heavy tool output and an unreachable machine.
 */
using Xunit;

namespace RemoteAgentInstaller.Tests
{
    /// <summary>
    /// Windows machines through the RemCom/PsExec stand-in: a machine is a folder remote-hosts/&lt;machine&gt;/.
    /// </summary>
    public class WindowsJobTests
    {
        /// <summary>
        /// Only the first two get folders in the constructor, so the third cannot be reached.
        /// </summary>
        private const string Reachable1 = "127.0.0.11", Reachable2 = "127.0.0.12", Unreachable = "127.0.0.13";
        private static readonly string DiscoveryMsi = MainWindow.DataFile(Constants.DISCOVERY_AGENT_X64);

        public WindowsJobTests()
        {
            // Every test starts with fresh, empty machine folders, so products recorded by an
            // earlier test are gone.
            if (Directory.Exists("remote-hosts"))
                Directory.Delete("remote-hosts", true);
            Directory.CreateDirectory(Path.Combine("remote-hosts", Reachable1));
            Directory.CreateDirectory(Path.Combine("remote-hosts", Reachable2));
        }

        private static string[] Products(string machine)
        {
            // Each line is tab separated: product code, product name, version and the install
            // properties passed in.
            string file = Path.Combine("remote-hosts", machine, "products.txt");
            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }

        private static MainWindow Window(string agentType, string installer, params string[] machines)
        {
            var window = new MainWindow("windows", agentType);
            window.Type("txtUrl", "https://sdp.example.test:8443/api");
            window.Type("txtActivationCode", "ACT-1");
            window.Type("txtInstaller", installer);
            foreach (string machine in machines)
                window.AddMachine(machine, "admin", "secret");
            return window;
        }

        [Fact]
        public void InstallCopiesTheInstallerWithRemCom()
        {
            using var window = Window("discovery", DiscoveryMsi, Reachable1, Reachable2);
            window.Get<CheckBox>("chkSecure").Checked = true;
            window.Type("txtAuth", "token");
            window.Click("btnInstall");

            foreach (var (row, machine) in new[] { (0, Reachable1), (1, Reachable2) })
            {
                Assert.Same(AppIcon.Success, window.Status(row));
                Assert.True(File.Exists(Path.Combine("remote-hosts", machine, "users", "public", Constants.DISCOVERY_AGENT_X64)));
                // The URL is split into host, protocol and port; the activation code goes in as
                // SECURE_PROP and the txtAuth text as AUTH, since Secure is checked.
                Assert.EndsWith("\tZenrerix ServiceOps WinAgent\t7.8.0\tURL=sdp.example.test PROTOCOLS=https PORT=8443 SECURE_PROP=ACT-1 AUTH=token", Products(machine).Single());
            }
        }

        [Fact]
        public void InstallFromNetworkShareRunsPsExec()
        {
            using var window = Window("rdp", DiscoveryMsi, Reachable1);
            window.Type("txtUrl", "https://sdp.example.test/api");
            window.Get<CheckBox>("chkNetworkShare").Checked = true;
            window.Click("btnInstall");

            Assert.Same(AppIcon.Success, window.Status(0));
            // No users folder means nothing was copied to the machine, and a URL without a port
            // adds no PORT property.
            Assert.False(Directory.Exists(Path.Combine("remote-hosts", Reachable1, "users")));
            Assert.EndsWith("\tURL=sdp.example.test PROTOCOLS=https SECURE_PROP=ACT-1", Products(Reachable1).Single());
        }

        [Fact]
        public void InstallAiopsAgentPassesUrlAndPorts()
        {
            using var window = Window("aiops_agent", MainWindow.DataFile(Constants.EXE_AIOPS_AGENT_X64), Reachable1);
            window.Type("txtPubPort", "5000");
            window.Type("txtSubPort", "5001");
            window.Click("btnInstall");

            Assert.Same(AppIcon.Success, window.Status(0));
            // The AIOps installer gets the whole URL, path included, along with both ports.
            Assert.EndsWith("\tZenrerix Agent\t1.0.0\tURL=https://sdp.example.test:8443/api PUBPORT=5000 SUBPORT=5001", Products(Reachable1).Single());
        }

        [Fact]
        public void UninstallRemovesTheAgentAndFailsWhereItIsMissing()
        {
            using var window = Window("discovery", DiscoveryMsi, Reachable1, Reachable2);
            window.Click("btnInstall");
            // Removing the record makes the second machine look as if the agent was never there,
            // so its uninstall must fail.
            File.Delete(Path.Combine("remote-hosts", Reachable2, "products.txt"));
            window.Click("btnUninstall");

            Assert.Same(AppIcon.Success, window.Status(0));
            Assert.Empty(Products(Reachable1));
            Assert.Same(AppIcon.Failed, window.Status(1));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task ToolThatWritesMuchErrorOutputDoesNotHangInstallOrUninstall(bool networkShare)
        {
            string folder = Environment.CurrentDirectory;
            // Tools are started from the current directory, so the ones in data/noisy-tools run
            // instead for this test.
            Environment.CurrentDirectory = MainWindow.DataFile("noisy-tools");
            try
            {
                // The jobs run on another thread so that a hang can be detected instead of
                // blocking the test forever.
                var jobs = Task.Run(() =>
                {
                    using var window = Window("discovery", DiscoveryMsi, Reachable1);
                    window.Get<CheckBox>("chkNetworkShare").Checked = networkShare;
                    window.Click("btnInstall");
                    Icon installed = window.Status(0);
                    window.Click("btnUninstall");
                    return new[] { installed, window.Status(0) };
                });
                // The jobs must finish within 60 seconds, or the delay wins and the test fails.
                Assert.Same(jobs, await Task.WhenAny(jobs, Task.Delay(TimeSpan.FromSeconds(60))));
                Assert.Equal(new[] { AppIcon.Success, AppIcon.Success }, await jobs);
            }
            finally
            {
                // Restored even on failure, as other tests rely on the output folder being the
                // current directory.
                Environment.CurrentDirectory = folder;
            }
        }

        [Fact]
        public void UnreachableMachineFailsAndTheNextIsStillDone()
        {
            using var window = Window("vnc", DiscoveryMsi, Unreachable, Reachable1);
            window.Click("btnInstall");

            // The unreachable first row fails, yet the second row still installs.
            Assert.Same(AppIcon.Failed, window.Status(0));
            Assert.Same(AppIcon.Success, window.Status(1));
        }
    }
}
