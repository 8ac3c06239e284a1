/*
 * Holds the installer file names and package names used for each agent type, in 64-bit and 32-bit
 * variants for MSI and EXE installers and for the names suffixed SSH. The names are fixed strings
 * that other code picks from by agent type and architecture, so renaming a file on disk means
 * changing the matching constant here.
 */
namespace RemoteAgentInstaller
{
    internal class Constants
    {
        internal const string DISCOVERY_AGENT_X64 = "Zenrerix_ServiceOps_WinAgent_V78_x64.msi";
        internal const string DISCOVERY_AGENT_X86 = "Zenrerix_ServiceOps_WinAgent_V78_x86.msi";
        internal const string DISCOVERY_WITH_RDP_AGENT_X64 = "Zenrerix_ServiceOps_WinAgent_WebRTC_V78_x64.msi";
        internal const string DISCOVERY_WITH_RDP_AGENT_X86 = "Zenrerix_ServiceOps_WinAgent_WebRTC_V78_x86.msi";
        internal const string RDP_AGENT_X64 = "Zenrerix_Win_WebRTC_x64_V78.msi";
        internal const string RDP_AGENT_X86 = "Zenrerix_Win_WebRTC_x86_V78.msi";
        /// <summary>
        /// These templates take the architecture digits through string.Format; for example
        /// string.Format(DISCOVERY_AGENT, "64") gives the same name as DISCOVERY_AGENT_X64, and
        /// "86" gives the X86 name.
        /// </summary>
        internal const string DISCOVERY_AGENT = "Zenrerix_ServiceOps_WinAgent_V78_x{0}.msi";
        internal const string DISCOVERY_WITH_RDP_AGENT = "Zenrerix_ServiceOps_WinAgent_WebRTC_V78_x{0}.msi";
        internal const string RDP_AGENT = "Zenrerix_Win_WebRTC_x{0}_V78.msi";

        /// <summary>
        /// The mesh names have separate constants only, with no matching {0} template.
        /// </summary>
        internal const string RDP_MESH_X64 = "Zenrerix_Win_Mesh_V78_x64.msi";
        internal const string RDP_MESH_X86 = "Zenrerix_Win_Mesh_V78_x86.msi";

        internal const string DISCOVERY_WITH_MESHRDP_AGENT_X64 = "Zenrerix_ServiceOps_WinAgent_With_RDP_V78_x64.msi";
        internal const string DISCOVERY_WITH_MESHRDP_AGENT_X86 = "Zenrerix_ServiceOps_WinAgent_With_RDP_V78_x86.msi";

        internal const string EXE_DISCOVERY_AGENT_X64 = "Zenrerix_ServiceOps_WinAgent_x64.exe";
        internal const string EXE_DISCOVERY_AGENT_X86 = "Zenrerix_ServiceOps_WinAgent_x86.exe";
        internal const string EXE_DISCOVERY_WITH_RDP_AGENT_X64 = "Zenrerix_ServiceOps_WinAgent_WebRTC_x64.exe";
        internal const string EXE_DISCOVERY_WITH_RDP_AGENT_X86 = "Zenrerix_ServiceOps_WinAgent_WebRTC_x86.exe";
        internal const string EXE_RDP_AGENT_X64 = "Zenrerix_Win_WebRTC_x64.exe";
        internal const string EXE_RDP_AGENT_X86 = "Zenrerix_Win_WebRTC_x86.exe";
        /// <summary>
        /// These unsuffixed EXE names are identical to their x86 counterparts, so they always pick
        /// the 32-bit executable.
        /// </summary>
        internal const string EXE_DISCOVERY_AGENT = "Zenrerix_ServiceOps_WinAgent_x86.exe";
        internal const string EXE_DISCOVERY_WITH_RDP_AGENT = "Zenrerix_ServiceOps_WinAgent_WebRTC_x86.exe";
        internal const string EXE_RDP_AGENT = "Zenrerix_Win_WebRTC_x86.exe";

        /// <summary>
        /// These names have no file extension and end in _64 or _86 rather than x64 or x86, unlike
        /// the installer file names above.
        /// </summary>
        internal const string DISCOVERY_AGENT_X64SSH = "ZenrerixServiceOpsDiscovery_64";
        internal const string DISCOVERY_AGENT_X86SSH = "ZenrerixServiceOpsDiscovery_86";
        internal const string DISCOVERY_WITH_RDP_AGENT_X64SSH = "ZenrerixServiceOpsCommonAgent_64";
        internal const string DISCOVERY_WITH_RDP_AGENT_X86SSH = "ZenrerixServiceOpsCommonAgent_86";
        internal const string RDP_AGENT_X64SSH = "ZenrerixServiceOpsRDP_64";
        internal const string RDP_AGENT_X86SSH = "ZenrerixServiceOpsRDP_86";

        /// <summary>
        /// Only a 64-bit executable name exists for this agent, and it contains a space, so it
        /// needs quoting when placed on a command line.
        /// </summary>
        internal const string EXE_AIOPS_AGENT_X64 = "Zenrerix Agent.exe";


    }
}
