// Stand-in for RemCom.exe and PsExec.exe, the tools that run commands on remote Windows machines.
// They are not rebuilt here: a remote machine is the folder remote-hosts/<machine>/ in the current
// directory (C:\ on that machine), and only the commands the installer sends are carried out:
// msiexec /i (or an installer run directly) records the product in products.txt, wmic product
// lists the recorded products, msiexec /X removes one. An installer file's lines ProductName= and
// ProductVersion= stand for an MSI's Property table.
namespace RemCom
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            bool remCom = args.Any(a => a.StartsWith("/user:"));
            int code = Run(args);
            if (remCom)
                Console.WriteLine("Response : " + code);
            return code;
        }

        private static int Run(string[] args)
        {
            string remote = Path.Combine("remote-hosts", args[0].TrimStart('\\'));
            if (!Directory.Exists(remote))
                return 53; // network path not found

            int i = 1;
            for (; i < args.Length; i++)
            {
                if (args[i] == "/c")
                {
                    string file = args[++i];
                    string publicFolder = Directory.CreateDirectory(Path.Combine(remote, "users", "public")).FullName;
                    if (File.Exists(file))
                        File.Copy(file, Path.Combine(publicFolder, Path.GetFileName(file)), true);
                }
                else if (args[i] == "-u" || args[i] == "-p")
                    i++;
                else if (!args[i].StartsWith("/user:") && !args[i].StartsWith("/pwd:") && args[i] != "-s" && args[i] != "-i")
                    break;
            }
            string[] command = args.Skip(i).ToArray();
            if (command.Length == 1)
                command = command[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            string products = Path.Combine(remote, "products.txt");
            string program = Path.GetFileName(command[0]).ToLowerInvariant();
            if (program == "wmic")
            {
                string name = command[Array.IndexOf(command, "like") + 1].Trim('"', '\'');
                foreach (string[] product in ReadProducts(products).Where(p => p[1].Equals(name, StringComparison.OrdinalIgnoreCase)))
                    Console.WriteLine($"IdentifyingNumber={product[0]}\nName={product[1]}\nVersion={product[2]}\n");
                return 0;
            }
            if (program == "msiexec.exe" || program == "msiexec")
            {
                if (command[1].Equals("/X", StringComparison.OrdinalIgnoreCase))
                {
                    var all = ReadProducts(products);
                    var kept = all.Where(p => !p[0].Equals(command[2], StringComparison.OrdinalIgnoreCase)).ToList();
                    if (kept.Count == all.Count)
                        return 1605; // this action is only valid for products that are installed
                    File.WriteAllLines(products, kept.Select(p => string.Join("\t", p)));
                    return 0;
                }
                command = command.Skip(2).ToArray();
            }
            return Install(remote, products, command[0], command.Skip(1).Where(a => a.Contains("=")));
        }

        private static int Install(string remote, string products, string installer, IEnumerable<string> properties)
        {
            string file = installer.StartsWith(@"C:\", StringComparison.OrdinalIgnoreCase)
                ? Path.Combine(remote, installer.Substring(3).Replace('\\', '/'))
                : installer;
            if (!File.Exists(file))
                return 1619; // installation package could not be opened
            var table = File.ReadAllLines(file).Where(l => l.Contains("=")).ToDictionary(l => l.Split('=')[0].Trim(), l => l.Substring(l.IndexOf('=') + 1).Trim());
            string guid = Guid.NewGuid().ToString("B").ToUpperInvariant();
            File.AppendAllLines(products, new[] { string.Join("\t", guid, table["ProductName"], table["ProductVersion"], string.Join(" ", properties)) });
            return 0;
        }

        private static List<string[]> ReadProducts(string products)
        {
            return File.Exists(products) ? File.ReadAllLines(products).Select(l => l.Split('\t')).ToList() : new List<string[]>();
        }
    }
}
