/*
 * Uninstalls agent products from a remote Windows host through RemCom.exe, using the host name and
 * credentials in a CsvData row. UnInstallAgent turns an agent type into one or more product names.
 * For each name, GetProductIdentifyingNumberUsingRemCom runs a remote WMIC product query, and
 * GetIdentifyingNumberAndVersionFromCommandResult parses its text output for the MSI product code
 * and version. Each valid code is then passed to a remote msiexec uninstall, and the results are
 * combined into one success flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using static RemoteAgentInstaller.Shared;

namespace RemoteAgentInstaller
{
    /// <summary>
    /// Agent type keys; the mapping and checks below use the same literal strings, so a change here
    /// must be mirrored there.
    /// </summary>
    internal class AgentType
    {
        internal const string DISCOVERY = "discovery";
        internal const string RDP = "rdp";
        internal const string VNC = "vnc";
        internal const string DISCOVERY_WITH_RDP = "discovery_with_rdp";
    }
    internal static class AgentUninstaller
    {
        /// <summary>
        /// Maps agent type keys to the installed product name searched for in the WMI query;
        /// several types share one product name.
        /// </summary>
        static Dictionary<string, string> agentTypeProductNameMapping;
        static AgentUninstaller()
        {
            agentTypeProductNameMapping = new Dictionary<string, string>();
            agentTypeProductNameMapping.Add("discovery", "Zenrerix ServiceOps WinAgent");
            agentTypeProductNameMapping.Add("discovery_with_rdp", "Zenrerix ServiceOps WinAgent");
            agentTypeProductNameMapping.Add("vnc", "Zenrerix RDP WinServer");
            agentTypeProductNameMapping.Add("rdp", "Zenrerix RDP WinServer");
            agentTypeProductNameMapping.Add("discovery_with_remotely", "Zenrerix ServiceOps WinAgent");
            agentTypeProductNameMapping.Add("aiops_agent", "Zenrerix Agent");
        }

        /// <summary>
        /// Returns true only when every product for the type was found and its msiexec run returned
        /// 0; with discovery_with_rdp, if rdp is removed but the discovery lookup finds nothing,
        /// the result is false.
        /// </summary>
        internal static bool UnInstallAgent(CsvData credObj, string agentType)
        {
            List<string> agentTypeList = new List<string>();
            bool isUnInstalled = false;
            string productType = agentType;
            // The combined type is split so that the rdp product is removed before the discovery
            // product.
            if (agentType == "discovery_with_rdp")
            {
                productType = "rdp";
                agentTypeList.Add("rdp");
                agentTypeList.Add("discovery");
            }
            else
            {
                agentTypeList.Add(productType);
            }
            Log.Debug("Total Agent types to uninstall : " + agentTypeList.Count);
            for (int i = 0; i < agentTypeList.Count; i++)
            {
                string type = agentTypeList[i];
                Log.Debug("Checking for agent type : " + type);
                // A type missing from the mapping is still looked up, under the discovery product
                // name.
                var res = GetProductIdentifyingNumberUsingRemCom(credObj.MachineName, credObj.User, credObj.Password, agentTypeProductNameMapping.ContainsKey(type) ? agentTypeProductNameMapping[type] : "Zenrerix ServiceOps WinAgent");
                string id_number = res.Item1;
                if (string.IsNullOrEmpty(id_number) || string.IsNullOrWhiteSpace(id_number))
                {
                    Log.Debug("Identifying number is empty. hence for host " + credObj.MachineName + " Agent Uninstallation can not be processed.");
                    isUnInstalled = false;
                }
                else if (!Guid.TryParse(id_number.Trim(), out Guid productCode))
                {
                    Log.Debug("Identifying number is not a valid product code. hence for host " + credObj.MachineName + " Agent Uninstallation can not be processed.");
                    isUnInstalled = false;
                }
                else
                {
                    // Format B writes the GUID inside braces, and it is then uppercased; /X
                    // removes the product and /qn runs with no UI.
                    string command = "msiexec.exe /X " + productCode.ToString("B").ToUpperInvariant() + " /qn";
                    string arguments = $@"\\{credObj.MachineName} /user:""{credObj.User}"" /pwd:""{credObj.Password}"" ""{command}""";
                    // The i == 0 || isUnInstalled term carries earlier results forward, so one
                    // failed product keeps the result false even if later ones succeed.
                    isUnInstalled = RemoteInstaller.StartProcessRemComForUninstall("RemCom.exe", arguments, -1) == 0 && (i == 0 || isUnInstalled);
                }
            }

            return isUnInstalled;
        }
        /// <summary>
        /// Returns the product code and version as parsed, or empty strings when nothing matches or
        /// any exception is thrown, since all exceptions are swallowed here.
        /// </summary>
        internal static (string, string) GetProductIdentifyingNumberUsingRemCom(string host, string user, string password, string productName)
        {
            string id_number = "";
            string version = "";
            try
            {
                // The product name goes into a WQL like clause inside escaped quotes, so % or _ in
                // a name would act as wildcards.
                string arguments = $@"\\{host} /user:""{user}"" /pwd:""{password}"" wmic product where \""Name like '{productName}'\"" list /format:list";
                string result = RemoteInstaller.StartProcessRemComAndReadOutput("RemCom.exe", arguments);
                GetIdentifyingNumberAndVersionFromCommandResult(result, ref id_number, ref version);
                Log.Debug("Identifying Number : " + id_number + " \t Version : " + version);
            }
            catch (Exception) { }
            return (id_number, version);
        }
        /// <summary>
        /// Splits the output on _$_ and takes the first segment containing IdentifyingNumber, then
        /// the first containing Version= or Version =. Each value is the second non-empty piece
        /// after splitting on '=', so IdentifyingNumber={A-B} yields {A-B}. A key with no value
        /// throws IndexOutOfRange, which is logged and leaves the remaining ref values unchanged.
        /// </summary>
        private static void GetIdentifyingNumberAndVersionFromCommandResult(string commandResult, ref string identifyingNumber, ref string version)
        {
            try
            {
                string[] splitCmdResult = commandResult.Split(new string[] { "_$_" }, StringSplitOptions.RemoveEmptyEntries);
                string identifyingNumberLine = splitCmdResult.Where(x => x.IndexOf("IdentifyingNumber") != -1).FirstOrDefault();
                if (!string.IsNullOrEmpty(identifyingNumberLine))
                {
                    identifyingNumber = identifyingNumberLine.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries)[1];
                }

                string versionLine = splitCmdResult.Where(x => x.IndexOf("Version=") != -1 || x.IndexOf("Version =") != -1).FirstOrDefault();
                if (!string.IsNullOrEmpty(versionLine))
                {
                    version = versionLine.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries)[1];
                }
            }
            catch (Exception ex)
            {
                Log.Debug("Unable to fetch Identifying Number and Version.", ex);
            }
        }
    }
}
