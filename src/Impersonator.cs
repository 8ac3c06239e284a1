using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace RemoteAgentInstaller
{
    public class Impersonator : IDisposable
    {
        #region Constant and Enums
        private const int LOGON32_LOGON_INTERACTIVE = 2;
        private const int LOGON32_PROVIDER_DEFAULT = 0;
        #endregion
        #region Dll Import
        //This function is used to WIN32 login of impersonated users, returns impersonatedtoken
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int LogonUser(
           string lpszUserName,
           string lpszDomain,
           string lpszPassword,
           int dwLogonType,
           int dwLogonProvider,
           ref IntPtr phToken);

        //This function is used to check whether implementing process/User is having the access of the
        //token generate above or not.
        [DllImport("advapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        private static extern int DuplicateToken(IntPtr hToken,
           int impersonationLevel,
           ref IntPtr hNewToken);
        //Returns the process thread to the Invoked user after the implemented work is done.
        [DllImport("advapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        private static extern bool RevertToSelf();



        //Close the OPened pointers for handles.
        [DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern bool CloseHandle(IntPtr handle);
        #endregion
        #region Methods
        //Most Important part of the SDK, which provides the ablity to implement the impersonated user
        public Impersonator(string userName, string domainName, string password)
        {

            //This ImpersonateValidUser function logs the impersonated/newly generated user/token and
            //RunImpersonated implements the impersonated user on the current thread.
            ImpersonateValidUser(userName, domainName, password, () => true);
        }

        internal static bool ImpersonateValidUser(string userName,
           string domain,
           string password,
           Func<bool> methodToRun)
        {
            bool res = false;
            IntPtr tokenHandle = IntPtr.Zero;
            IntPtr dupeTokenHandle = IntPtr.Zero;
            try
            {
                Shared.Log.Debug("Revert to self.");
                if (RevertToSelf())
                {
                    Shared.Log.Debug("Revertself done.");
                    //WIN32 LOGON Function
                    if (LogonUser(
                        userName,
                        domain,
                        password,
                        LOGON32_LOGON_INTERACTIVE,
                        LOGON32_PROVIDER_DEFAULT,
                        ref tokenHandle) != 0)
                    {
                        Shared.Log.Debug("LOGON DONE!");

                        if (DuplicateToken(tokenHandle, 2, ref dupeTokenHandle) != 0)
                        {
                            using var newId = new WindowsIdentity(dupeTokenHandle);
                            Shared.Log.Debug("Token Aquired.");
                            res = WindowsIdentity.RunImpersonated(
                                newId.AccessToken,
                                // this is what you want to impersonate : 
                                methodToRun
                            );
                            Shared.Log.Debug($"Process started and result : {res}");
                        }
                        else
                        {
                            throw new Win32Exception(Marshal.GetLastWin32Error());
                        }
                    }
                    else
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }
                }
                else
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
            }
            finally //Closing all the tokenhandles
            {
                //Close Both pointer IntPtr.
                if (tokenHandle != IntPtr.Zero)
                {
                    CloseHandle(tokenHandle);
                }
                if (dupeTokenHandle != IntPtr.Zero)
                {
                    CloseHandle(dupeTokenHandle);
                }
            }
            return res; //returns whether the process is Started or not.
        }

        public void Dispose()
        {

        }

        public Impersonator()
        {
        }

        #endregion
    }
}
