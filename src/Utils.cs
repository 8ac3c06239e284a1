/*
 * Holds the data model, the shared static settings and the process helpers the installer uses.
 * CsvData carries one target's credentials and result. Shared exposes settings with internal
 * setters, plus a log4net logger built on first use. Utils launches tools such as PsExec and
 * RemCom as hidden child processes, logs their output through Shared.Log, and reduces each run to
 * an integer code, returning -1 when starting or waiting throws.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace RemoteAgentInstaller
{
    /// <summary>
    /// InstallStatus starts at 1; RemoteInstaller sets it to 2 on success and 3 on failure,
    /// alongside the matching AppIcon.
    /// </summary>
    class CsvData
    {
        public string MachineName { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public Icon Status { get; set; }
        public int InstallStatus { get; set; } = 1;
    }

    /// <summary>
    /// The icons are loaded from resources once, at type initialization, and every record that is
    /// assigned one shares the same instance.
    /// </summary>
    public static class AppIcon
    {
        public static readonly Icon Success = Properties.Resources.success;

        public static readonly Icon Failed = Properties.Resources.failed;

        public static readonly Icon Pending = Properties.Resources.pending;
    }

    static class Shared
    {
        static log4net.ILog _logger;
        public static string CurrentWorkingDirectory
        {
            get
            {
                // Read fresh on every access, so child processes start in whatever the process's
                // current directory is at launch time.
                return Environment.CurrentDirectory;
            }
        }

        internal static log4net.ILog Log
        {
            get
            {
                // The first access builds the logger through SetupAndGetLog; later accesses return
                // the cached instance.
                if (_logger != null)
                {
                    return _logger;
                }
                return _logger = Logger.SetupAndGetLog();
            }
        }

        public static bool IsWorkgroup { get; set; }

        public static System.ComponentModel.ListSortDirection SortDirection { get; internal set; }

        /// <summary>
        /// The installer argument builders in RemoteInstaller read these values at the moment each
        /// install runs.
        /// </summary>
        public static string URL { get; internal set; }
        public static string ACTIVATIONCODE { get; internal set; }
        public static string MsiFilePath { get; internal set; }
        public static bool Isx64 { get; internal set; }
        public static bool Isx86 { get; internal set; }

        public static bool AIOps { get; set; }
        public static string PUBPORT { get; internal set; }
        public static string SUBPORT { get; internal set; }

        public static bool Discovery { get; set; }
        public static bool RDP { get; set; }
        public static bool Discovery_WITH_RDP { get; set; }
        public static string ResExeName { get; internal set; }
        public static bool IsNetworkShare { get; internal set; }
        public static string DiscoveryMSIFilePath { get; internal set; }
        public static string RDPMSIFilePath { get; internal set; }
        public static string Discovery_WITH_RDP_InstallerFilePath { get; internal set; }
        public static string Resource_Discovery_File { get; internal set; }
        public static string Resource_RDP_File { get; internal set; }
        public static string Resource_Disc_RDP_File { get; internal set; }

        public static string Platform { get; internal set; }
        /// <summary>
        /// When isSecure is set, GetMSIArgs adds AUTH from secureAuth, and the SSH install sends
        /// secureAuth in place of ACTIVATIONCODE.
        /// </summary>
        public static bool isSecure { get; set; }
        public static string secureAuth { get; set; }
    }

    class Utils
    {
        /// <summary>
        /// Run the command provided in CommandLine and return its exit code.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="argument"></param>
        /// <returns></returns>
        internal static int StartProcess(string fileName, string argument, CsvData remote)
        {
            try
            {
                // The argument is masked first and then Base64-encoded as UTF-8, so the log holds
                // encoded text rather than the raw command line.
                Shared.Log.Debug($"Starting Process in [{remote.MachineName}] with argument => " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(MaskPassword(argument, remote.Password))));
                using Process p = new Process();
                p.StartInfo.FileName = fileName;
                p.StartInfo.Arguments = argument;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.WorkingDirectory = Shared.CurrentWorkingDirectory;
                p.StartInfo.CreateNoWindow = true;
                p.OutputDataReceived += Process_OutputDataReceived;
                p.ErrorDataReceived += Process_ErrorDataReceived;
                p.Start();
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();
                Shared.Log.Debug($"Process Started in [{remote.MachineName}] with local Id: {p.Id}");

                // WaitForExit with no timeout also waits for the asynchronous output events to
                // finish, so every line is logged before the exit code is.
                p.WaitForExit();

                Shared.Log.Debug($" Process ID : {p.Id} \t Exit code : {p.ExitCode}");

                return p.ExitCode;
            }
            catch (Exception ex)
            {
                Shared.Log.Error("Error While starting Process: ", ex);
                return -1;
            }
        }

        /// <summary>
        /// Returns the integer from the last "Response :" line on stdout instead of the process
        /// exit code, or 11 if no such line parses. For example, "Response : 0" returns 0, which
        /// RemoteInstaller treats as success.
        /// </summary>
        internal static int StartProcessRemCom(string fileName, string argument, CsvData remote)
        {
            try
            {
                int returnCode = 11;
                Shared.Log.Debug($"Starting Process in [{remote.MachineName}] with argument => " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(MaskPassword(argument, remote.Password))));
                using Process p = new Process();
                p.StartInfo.FileName = fileName;
                p.StartInfo.Arguments = argument;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.WorkingDirectory = Shared.CurrentWorkingDirectory;

                p.Start();
                p.BeginErrorReadLine();
                Shared.Log.Debug($"Process Started in [{remote.MachineName}] with local Id: {p.Id}");

                // Stdout is read synchronously to end of stream before WaitForExit, while stderr
                // is drained asynchronously with no handler.
                while (!p.StandardOutput.EndOfStream)
                {
                    string line = p.StandardOutput.ReadLine();
                    // print line
                    if (line != null && line.StartsWith("Response :"))
                    {
                        returnCode = int.TryParse(line.Replace("Response :", "").Trim(), out int code) ? code : returnCode;
                    }
                    else if (line != null)
                        Shared.Log.Debug($"[remote Output - {p.Id}] - {line}");
                }
                p.WaitForExit();
                Shared.Log.Debug($" Process ID : {p.Id} \t Exit code : {p.ExitCode}");
                return returnCode;
            }
            catch (Exception ex)
            {
                Shared.Log.Error("Error While starting Process: ", ex);
                return -1;
            }
        }

        /// <summary>
        /// Replaces every occurrence of the password, including matches inside other words.
        /// Example: -p "pw" becomes -p "******". An empty password returns the argument unchanged,
        /// and a null argument returns "".
        /// </summary>
        internal static string MaskPassword(string argument, string password)
        {
            if (string.IsNullOrEmpty(argument) || string.IsNullOrEmpty(password))
                return argument ?? string.Empty;
            return argument.Replace(password, "******");
        }

        /// <summary>
        /// At end of stream e.Data is null, so one final entry with an empty payload is logged. Any
        /// exception here is swallowed so it cannot escape the event callback.
        /// </summary>
        private static void Process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            try
            {
                int ID = 0;
                var p = sender as Process;
                if (p != null)
                {
                    ID = p.Id;
                }
                Shared.Log.Debug($"[REMOTE PROCESS]: {ID} =>  {e.Data} ");
            }
            catch
            {

            }
        }

        /// <summary>
        /// Attaches only the stdout handler; stderr is read and dropped. The arguments are not
        /// logged. Returns the exit code, or -1 if starting or waiting throws.
        /// </summary>
        internal static int DeleteInstallerInRemote(string fileName, string argument)
        {
            try
            {
                using Process p = new Process()
                {
                    StartInfo =
                {
                    FileName = fileName,
                    Arguments = argument,
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    RedirectStandardInput = true,
                    WorkingDirectory = Shared.CurrentWorkingDirectory,
                    CreateNoWindow = true
                }
                };

                p.OutputDataReceived += Process_OutputDataReceived;
                p.Start();
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();
                p.WaitForExit();
                return p.ExitCode;
            }
            catch (Exception ex)
            {
                Shared.Log.Error("Error While starting Process: ", ex);
                return -1;
            }
        }

        /// <summary>
        /// Shared with StartProcess and DeleteInstallerInRemote. It logs each stdout line with the
        /// sender's process id, or 0 when the sender is not a Process.
        /// </summary>
        private static void Process_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            try
            {
                int ID = 0;
                var p = sender as Process;
                if (p != null)
                {
                    ID = p.Id;
                }
                Shared.Log.Debug($"[REMOTE PROCESS]: {ID} =>  {e.Data} ");
            }
            catch
            {

            }
        }
    }
}
