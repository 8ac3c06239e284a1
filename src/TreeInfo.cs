/*
 * Holds one computer name and the name of its parent entry.
 */
namespace RemoteAgentInstaller
{
    internal class TreeInfo
    {
        public string ParentName { get; set; }
        public string ComputerName { get; set; }
    }
}
