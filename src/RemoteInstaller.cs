using Renci.SshNet;
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Net.Http;
using Microsoft.Win32;
using System.Net.NetworkInformation;
using System.Xml.Serialization;


namespace RemoteAgentInstaller
{
    /// <summary>
    /// Holds no state of its own; each method reads Shared and writes results back onto the CsvData
    /// it is given.
    /// </summary>
    class RemoteInstaller
    {
        /// <summary>
        /// Install Agent on Workgroup VMs using PsExec or RemCom.
        /// </summary>
        /// <param name="remote"></param>
        internal void InstallAgentOnWorkgroupMachineUsingRemCom(CsvData remote)
        {
            // GetMSIArgs splits Shared.URL into separate host, scheme and port properties and ends
            // with /quiet /norestart.
            string msiArgs = GetMSIArgs();

            int returnCode = -1;
            string arguments = "";

            // When the installer is on a share, the target reads MsiFilePath directly, so PsExec
            // runs msiexec against that path with no copy step.
            if (Shared.IsNetworkShare)
            {
                arguments = $"\\\\{remote.MachineName} -u \"{remote.User}\" -p \"{remote.Password}\" -s -i msiexec.exe /i \"{Shared.MsiFilePath}\" {msiArgs}";
                returnCode = Utils.StartProcess("PsExec.exe", arguments, remote);
            }
            else
            {
                arguments = $"\\\\{remote.MachineName} /user:\"{remote.User}\" /pwd:\"{remote.Password}\" /c \"{Shared.MsiFilePath}\" msiexec.exe /i \"C:\\users\\public\\{Path.GetFileName(Shared.MsiFilePath)}\" {msiArgs}";
                returnCode = Utils.StartProcessRemCom("RemCom.exe", arguments, remote);
            }

            // 0, 2 and 32 count as success (InstallStatus 2); anything else counts as failure (3),
            // including -1 from a launch that threw. CsvData starts at 1. For example, RemCom
            // output with no "Response :" line leaves the code at 11, which marks the record
            // failed.
            switch (returnCode)
            {
                case 0:
                case 2:
                case 32:
                    {
                        remote.InstallStatus = 2;
                        remote.Status = AppIcon.Success;
                        break;
                    }
                default:
                    {
                        remote.InstallStatus = 3;
                        remote.Status = AppIcon.Failed;
                        break;
                    }
            }
        }

        /// <summary>
        /// Same flow as the workgroup method, but the arguments come from GetAIOpsMSIArgs. On the
        /// RemCom path the copied file is run directly rather than through msiexec /i.
        /// </summary>
        internal void InstallAgentOnRemoteMachine(CsvData remote)
        {
            int returnCode = -1;
            string msiArgs = GetAIOpsMSIArgs();
            string arguments = "";

            if (Shared.IsNetworkShare)
            {
                arguments = $"\\\\{remote.MachineName} -u \"{remote.User}\" -p \"{remote.Password}\" -s -i msiexec.exe /i \"{Shared.MsiFilePath}\" {msiArgs}";
                returnCode = Utils.StartProcess("PsExec.exe", arguments, remote);
            }
            else
            {
                arguments = $"\\\\{remote.MachineName} /user:\"{remote.User}\" /pwd:\"{remote.Password}\" /c \"{Shared.MsiFilePath}\"   \"C:\\users\\public\\{Path.GetFileName(Shared.MsiFilePath)}\" {msiArgs}";
                returnCode = Utils.StartProcessRemCom("RemCom.exe", arguments, remote);
            }

            switch (returnCode)
            {
                case 0:
                case 2:
                case 32:
                    {
                        remote.InstallStatus = 2;
                        remote.Status = AppIcon.Success;
                        break;
                    }
                default:
                    {
                        remote.InstallStatus = 3;
                        remote.Status = AppIcon.Failed;
                        break;
                    }
            }
        }

        /// <summary>
        /// Copies ResExe.exe to the target and runs it there through PsExec (-c copy, -f
        /// overwrite). Only the exit code is used. Unlike the install commands, the user and
        /// password are not quoted here.
        /// </summary>
        private int GetOsArchitecture(CsvData remote)
        {
            string resExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ResExe.exe");
            string arguments = $"\\\\{remote.MachineName} -u {remote.User} -p {remote.Password} -s -i -c -f \"{resExe}\"";
            Shared.Log.Debug("Argument to check os architecture : " + Utils.MaskPassword(arguments, remote.Password));
            int resultCode = Utils.StartProcess("PsExec.exe", arguments, remote);
            Shared.Log.Debug($"Exit Code : {resultCode}");

            // Exit code 1104 gives 64. Every other value gives 86, including 0 and the -1 returned
            // when launching fails.
            return (resultCode == 1104) ? 64 : 86;
        }

        private string GetMSIArgs()
        {
            string msiArgs = "";

            if (!string.IsNullOrEmpty(Shared.URL))
            {
                Uri myUri = new Uri(Shared.URL);

                msiArgs = msiArgs + " URL=" + myUri.Host;

                msiArgs = msiArgs + " PROTOCOLS=" + myUri.Scheme;
                if (myUri.Port != 80 && myUri.Port != 443)
                    msiArgs += $" PORT={myUri.Port}";
            }

            if (!string.IsNullOrEmpty(Shared.ACTIVATIONCODE))
            {
                msiArgs = msiArgs + " SECURE_PROP=" + Shared.ACTIVATIONCODE;
            }
            // In secure mode AUTH is wrapped in double quotes. When no activation code was given,
            // SECURE_PROP gets the literal value activation.
            if (Shared.isSecure)
            {
                if (!string.IsNullOrEmpty(Shared.secureAuth))
                {
                    msiArgs = msiArgs + " AUTH=\"" + Shared.secureAuth + "\"";
                }
                if (string.IsNullOrEmpty(Shared.ACTIVATIONCODE))
                    msiArgs += " SECURE_PROP=activation";
            }


            msiArgs = msiArgs + $" /quiet /norestart";
            return msiArgs;
        }

        /// <summary>
        /// Returns stdout as trimmed lines, each followed by "_$_". For example, lines "a " and "b"
        /// give "a_$_b_$_". Stderr is read asynchronously with no handler, so it is drained and
        /// dropped while stdout is read synchronously. Any exception returns an empty string, which
        /// looks the same as a run with no output.
        /// </summary>
        internal static string StartProcessRemComAndReadOutput(string fileName, string argument)
        {

            try
            {
                string output = string.Empty;
                Shared.Log.Debug("Starting Process in  with argument => (hidden)");
                using Process p = new Process();
                p.StartInfo.FileName = fileName;
                Shared.Log.Debug("updated file Name => " + p.StartInfo.FileName);
                p.StartInfo.Arguments = argument;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.WorkingDirectory = Shared.CurrentWorkingDirectory;

                p.Start();
                p.BeginErrorReadLine();
                Shared.Log.Debug($"Process Started in with local Id: {p.Id}");

                // Stdout is read to end of stream before WaitForExit, so the child cannot stall on
                // a full output pipe.
                while (!p.StandardOutput.EndOfStream)
                {
                    string line = p.StandardOutput.ReadLine();
                    output += line.Trim() + "_$_";
                }
                p.WaitForExit();
                Shared.Log.Debug($" Process ID : {p.Id} \t Exit code : {p.ExitCode}");
                return output;
            }
            catch (Exception ex)
            {
                Shared.Log.Error("Error While starting Process: ", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// With the default timeout of -1, this scans stdout for "Response :" lines the way
        /// StartProcessRemCom does. With a positive timeout it skips the scan, waits up to that
        /// many milliseconds and returns the process exit code instead. If the process is still
        /// running at that point, reading ExitCode throws and the catch returns -1.
        /// </summary>
        internal static int StartProcessRemComForUninstall(string fileName, string argument, int timeout = -1)
        {
            try
            {
                int returnCode = 11;
                Shared.Log.Debug("Starting Process in with argument => (hidden)");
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
                Shared.Log.Debug($"Process Started in with local Id: {p.Id}");
                if (timeout == -1)
                {
                    while (!p.StandardOutput.EndOfStream)
                    {
                        string line = p.StandardOutput.ReadLine();
                        // print line
                        if (line != null && line.StartsWith("Response :"))
                        {
                            // "Response : 0" sets 0. A line whose remainder is not an integer
                            // keeps the previous value, which starts at 11.
                            returnCode = int.TryParse(line.Replace("Response :", "").Trim(), out int code) ? code : returnCode;
                        }
                        else if (line != null)
                            Shared.Log.Debug($"[remote Output - {p.Id}] - {line}");
                    }
                }
                Shared.Log.Debug("Waiting for Process to be complete.");
                p.WaitForExit(timeout);

                Shared.Log.Debug($" Process ID : {p.Id} \t Exit code : {p.ExitCode}");
                if (timeout > 0)
                {
                    Shared.Log.Debug("Updating returnCode in UnInstallation Process.");
                    returnCode = p.ExitCode;

                }
                return returnCode;
            }
            catch (Exception ex)
            {
                Shared.Log.Error("Error While starting Process: ", ex);
                return -1;
            }
        }

        /// <summary>
        /// Only the boolean result is mapped here. Exceptions from InstallAgent, such as connection
        /// failures, leave the record's status unchanged.
        /// </summary>
        internal void InstallAgentUsingSSH(CsvData remote)
        {
            if (InstallAgent(remote))
            {
                remote.InstallStatus = 2;
                remote.Status = AppIcon.Success;
            }
            else
            {
                remote.InstallStatus = 3;
                remote.Status = AppIcon.Failed;
            }
        }

        /// <summary>
        /// This will install AIOps agent in Linux/Mac machines using SSH
        /// </summary>
        /// <param name="agentData"></param>
        public bool InstallAgent(CsvData agentData)
        {
            bool isInstalled = false;

            using (var sftp = new SftpClient(agentData.MachineName, agentData.User, agentData.Password))
            {
                string destinationPath = GetInstallationPath(agentData);
                // Example: Linux user "admin" with installer "agent.sh" gives
                // "/home/admin/agent.sh".
                string fullPath = destinationPath + "/" + Path.GetFileName(Shared.MsiFilePath);



                sftp.Connect();

                // If the SFTP session did not come up, the method returns false before anything is
                // run over SSH.
                if (sftp.IsConnected)
                {
                    using (var fileStream = File.OpenRead(Shared.MsiFilePath))
                    {
                        // The progress callback prints the running byte count to the console.
                        sftp.UploadFile(fileStream, fullPath, (ulong x) => { Console.WriteLine($"result : {x}"); });

                        // SSH.NET reads 700 digit by digit, so the owner gets read, write and
                        // execute and no one else gets any access.
                        sftp.ChangePermissions(fullPath, 700);
                        fileStream.Close();

                        sftp.Disconnect();

                    }

                    string serverUrl = Shared.URL.Replace("/api", "");


                    string activationCode = Shared.ACTIVATIONCODE;
                    // In secure mode the installer receives secureAuth in place of the activation
                    // code.
                    if (Shared.isSecure)
                    {
                        activationCode = Shared.secureAuth;
                    }
                    // Empty values turn into empty text instead of a quoted '' argument, so the
                    // script receives fewer positional arguments.
                    string urlArg = string.IsNullOrEmpty(serverUrl) ? string.Empty : ShellQuote(serverUrl);
                    string activationArg = string.IsNullOrEmpty(activationCode) ? string.Empty : ShellQuote(activationCode);
                    var commandText =
                        $"echo -e {ShellQuote(agentData.Password + "\n")} | sudo -S {ShellQuote(destinationPath + "/./" + Path.GetFileName(Shared.MsiFilePath))} {urlArg} {activationArg}";

                    using (var instClient = new SshClient(agentData.MachineName, agentData.User, agentData.Password))
                    {
                        instClient.Connect();
                        var install = instClient.RunCommand(commandText);
                        // The uploaded file is removed whatever the install outcome. Only the
                        // install command's exit status decides the return value; the delete
                        // result is ignored.
                        var deleteCommand = @"echo -e " + ShellQuote(agentData.Password + "\n") + " | sudo -S rm -rf " + ShellQuote(fullPath);
                        instClient.RunCommand(deleteCommand);
                        instClient.Disconnect();
                        isInstalled = install.ExitStatus == 0;
                    }
                }
                else
                {
                    return isInstalled;
                }
            }
            return isInstalled;
        }

        /// <summary>
        /// Mac root maps to /var/root and other Mac users to /Users/&lt;user&gt;. Linux root maps
        /// to /root and other Linux users to /home/&lt;user&gt;. Any other Platform value,
        /// including null or "Mac" with a capital letter, falls back to /home/&lt;user&gt;.
        /// </summary>
        private string GetInstallationPath(CsvData agentData)
        {
            string destinationPath = "/home/" + agentData.User;
            try
            {
                if (Shared.Platform == "mac")
                {
                    if (agentData.User == "root")
                        destinationPath = $"/var/{agentData.User}";
                    else
                        destinationPath = $"/Users/{agentData.User}";
                }
                else if (Shared.Platform == "linux")
                {
                    if (agentData.User == "root")
                        destinationPath = $"/{agentData.User}";
                    else
                        destinationPath = $"/home/{agentData.User}";
                }
            }
            catch (Exception)
            {


            }
            return destinationPath;

        }

        /// <summary>
        /// Uninstalls from the remote Machine.
        /// </summary>
        /// <param name="agentData"></param>
        public bool UnInstallAgent(CsvData agentData, string query, out string msg)
        {
            // msg is never given any other value; errors go only to the log.
            msg = string.Empty;
            bool isUnInstalled = false;

            using (var client = new SshClient(agentData.MachineName, agentData.User, agentData.Password))
            {
                client.Connect();

                // query is appended unquoted after sudo -S, so the remote shell parses it as it
                // stands; the caller must quote any arguments inside it.
                var combCommand = "echo -e " + ShellQuote(agentData.Password + "\n") + " | sudo -S " + query;

                var session = client.RunCommand(combCommand);

                client.Disconnect();

                if (session.ExitStatus != 0)
                {
                    Shared.Log.Error("Error while uninstalling from Linux/Mac machine. : " + agentData.MachineName + ". Error : " + session?.Error);
                }
                else
                {
                    isUnInstalled = true;
                }
            }
            return isUnInstalled;
        }

        /// <summary>
        /// Wraps the value in single quotes and turns each embedded quote into '\'' (close, escaped
        /// quote, reopen). For example, it's becomes 'it'\''s', and null becomes ''.
        /// </summary>
        private static string ShellQuote(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "'\\''") + "'";
        }

        private string GetAIOpsMSIArgs()
        {
            string msiArgs = " /exenoui /qn";



            if (!string.IsNullOrEmpty(Shared.URL))
            {
                msiArgs = msiArgs + " URL=" + Shared.URL;
            }

            if (!string.IsNullOrEmpty(Shared.PUBPORT))
            {
                msiArgs = msiArgs + " PUBPORT=" + Shared.PUBPORT;
            }

            if (!string.IsNullOrEmpty(Shared.SUBPORT))
            {
                msiArgs = msiArgs + " SUBPORT=" + Shared.SUBPORT;
            }
            msiArgs = msiArgs + " ";

            return msiArgs;
        }


    }
}
