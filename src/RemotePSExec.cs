/*
 * Declares plain data holders for one remote install target and the installer properties it takes.
 * RemoteInstance starts at InstallStatus 1, the same starting value CsvData uses.
 */
using System.Windows.Forms;

namespace RemoteAgentInstaller
{
    class RemoteInstance
    {
        public string MachineName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool IsWorkGroup { get; set; }
        public string InstallerFilePath { get; set; }
        public int InstallStatus { get; set; } = 1;
        public InstallerParam Param { get; set; }

    }

    class InstallerParam
    {
        public string URL { get; set; }
        public string SECURE_PROP { get; set; }
        public string PROTOCOLS { get; set; }

    }
}
