/*
 * Installs and uninstalls through the SSH route against a host, user and password read from
 * environment variables, then checks the file that the test installer script writes.
 */
using Xunit;

namespace RemoteAgentInstaller.Tests
{
    /// <summary>
    /// Linux and Mac machines: the local sshd that tests/run.sh sets up, with the user it creates.
    /// </summary>
    public class SshJobTests
    {
        /// <summary>
        /// Written during a successful install, as the first test reads it; the uninstall command
        /// deletes it.
        /// </summary>
        private const string Recorded = "/tmp/remote-agent-installer-test.txt";
        private static readonly string Host = Environment.GetEnvironmentVariable("SSH_TEST_HOST");
        private static readonly string User = Environment.GetEnvironmentVariable("SSH_TEST_USER");
        private static readonly string Password = Environment.GetEnvironmentVariable("SSH_TEST_PASSWORD");

        public SshJobTests()
        {
            // xUnit makes a new instance for each test, so every test starts without the file;
            // Delete does nothing if the file is absent.
            File.Delete(Recorded);
        }

        private static MainWindow Install(string platform, params string[] passwords)
        {
            var window = new MainWindow(platform, "aiops_agent");
            window.Type("txtUrl", "https://sdp.example.test/api");
            window.Type("txtActivationCode", "ACT-1");
            window.Type("txtInstaller", MainWindow.DataFile("install-agent.sh"));
            window.Type("txtUninstallCommand", "rm " + Recorded);
            // One grid row per password, all for the same host and user.
            foreach (string password in passwords)
                window.AddMachine(Host, User, password);
            window.Click("btnInstall");
            return window;
        }

        [Theory]
        [InlineData("linux", "/home/")]
        [InlineData("mac", "/Users/")]
        public void InstallRunsTheInstallerOnlyTheUserMayChangeAsRootAndDeletesIt(string platform, string folder)
        {
            using var window = Install(platform, Password);

            Assert.Same(AppIcon.Success, window.Status(0));
            // Expected lines: the path the script ran from, its file mode, the user it ran as, the
            // URL with the /api path dropped, and the activation code.
            Assert.Equal(new[] { folder + User + "/./install-agent.sh", "700", "root", "https://sdp.example.test", "ACT-1" }, File.ReadAllLines(Recorded));
            Assert.False(File.Exists(folder + User + "/install-agent.sh"));
        }

        [Fact]
        public void InstallerThatFailsFailsTheMachine()
        {
            using var window = new MainWindow("linux", "aiops_agent");
            window.Type("txtInstaller", MainWindow.DataFile("failing-installer.sh"));
            window.AddMachine(Host, User, Password);
            window.Click("btnInstall");

            Assert.Same(AppIcon.Failed, window.Status(0));
        }

        [Fact]
        public void UninstallRunsTheCommandAndFailsWhenItFails()
        {
            using var window = Install("linux", Password);
            window.Click("btnUninstall");

            Assert.Same(AppIcon.Success, window.Status(0));
            Assert.False(File.Exists(Recorded));

            // The first uninstall deleted the file, so this rm fails, which must fail the row and
            // log the shell's error.
            window.Click("btnUninstall");

            Assert.Same(AppIcon.Failed, window.Status(0));
            Assert.Contains(MainWindow.LoggedErrors(), e => e.Contains("No such file"));
        }

        [Fact]
        public void WrongPasswordFailsThatMachineOnly()
        {
            using var window = Install("linux", "wrong-password", Password);

            // A wrong password fails its own row only; the next row, with the right password,
            // still installs.
            Assert.Same(AppIcon.Failed, window.Status(0));
            Assert.Same(AppIcon.Success, window.Status(1));
            Assert.Contains(MainWindow.LoggedErrors(), e => e.Contains("Permission denied"));
        }
    }
}
