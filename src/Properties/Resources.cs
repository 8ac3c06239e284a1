/*
 * Reads each status icon from an assembly manifest resource of that name; every property read
 * opens the resource again and builds a new Icon from it, closing the stream afterwards.
 */
namespace RemoteAgentInstaller.Properties
{
    /// <summary>
    /// The status icons embedded in the assembly (src/Properties/*.ico).
    /// </summary>
    internal static class Resources
    {
        internal static Icon success => Load("success.ico");

        internal static Icon failed => Load("failed.ico");

        internal static Icon pending => Load("pending.ico");

        private static Icon Load(string name)
        {
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream(name))
            {
                return new Icon(stream);
            }
        }
    }
}
