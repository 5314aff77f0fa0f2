// The user of the session this program runs in.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace TrueSuite.TBAUtilities
{
    /// <summary>
    /// Results of a password check: the Windows error codes of a log-on.
    /// </summary>
    public enum enmPasswordVerificationCode
    {
        PASSWORD_VERIFIED = 0,
        PASSWORD_INCORRECT = 1326,
        ACCOUNT_LOCKED_OUT = 1909
    }

    /// <summary>
    /// Login user helpers.
    /// </summary>
    public class CLoginUserUtilities
    {
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string strUser, string strDomain, string strPassword, int nLogonType, int nProvider, out IntPtr hToken);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr hHandle);

        /// <summary>
        /// Gets the user name and domain (machine name for a local user) of the session.
        /// </summary>
        public void GetSessionUser(ref string strUserName, ref string strDomainName)
        {
            strUserName = Environment.UserName;
            strDomainName = Environment.UserDomainName;
        }

        /// <summary>
        /// True when the account exists: a domain account the system can resolve, or on Unix a
        /// local account (domain is this machine) listed in /etc/passwd.
        /// </summary>
        public bool CheckUserExist(string strUserName, string strDomainName)
        {
            if (string.IsNullOrEmpty(strUserName))
            {
                return false;
            }
            if (Environment.OSVersion.Platform != PlatformID.Unix)
            {
                try
                {
                    new NTAccount(strDomainName, strUserName).Translate(typeof(SecurityIdentifier));
                    return true;
                }
                catch (IdentityNotMappedException)
                {
                    return false;
                }
            }
            if (!string.Equals(strDomainName, Environment.UserDomainName, StringComparison.OrdinalIgnoreCase) &&
                !string.Equals(strDomainName, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            foreach (string strLine in File.ReadAllLines("/etc/passwd"))
            {
                if (strLine.StartsWith(strUserName + ":", StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the picture of the session user's tile: "&lt;user&gt;.bmp" in the machine's user
        /// account pictures folder, or that folder's default "user.bmp" when the user has none.
        /// </summary>
        public string GetLoginUserTilePath()
        {
            return GetUserTileImagePath(Environment.UserName, Environment.UserDomainName);
        }

        /// <summary>
        /// Gets the picture of a user's tile: "&lt;user&gt;.bmp" in the machine's user account
        /// pictures folder, or that folder's default "user.bmp" when the user has none. Never null.
        /// </summary>
        public string GetUserTileImagePath(string strUserName, string strDomainName)
        {
            string strFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "Microsoft", "User Account Pictures");
            string strTile = Path.Combine(strFolder, strUserName + ".bmp");
            return File.Exists(strTile) ? strTile : Path.Combine(strFolder, "user.bmp");
        }

        /// <summary>
        /// Gets this machine's name.
        /// </summary>
        public string GetMachineName()
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// True when the account belongs to a domain rather than to this machine.
        /// </summary>
        public bool IsUserInDomain(string strUserName, string strDomainName)
        {
            return !string.IsNullOrEmpty(strDomainName)
                && !string.Equals(strDomainName, GetMachineName(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True when the user is an administrator of this machine: on Windows the session user in
        /// the Administrators role (other users are not looked up); on Unix root or a member of
        /// the sudo, wheel or admin group.
        /// </summary>
        public bool IsUserWindowsAdmin(string strUserName)
        {
            if (Environment.OSVersion.Platform != PlatformID.Unix)
            {
                return string.Equals(strUserName, Environment.UserName, StringComparison.OrdinalIgnoreCase)
                    && new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            }
            if ("root" == strUserName)
            {
                return true;
            }
            foreach (string strLine in File.ReadAllLines("/etc/group"))
            {
                string[] arrFields = strLine.Split(':');
                if (arrFields.Length > 3 && (arrFields[0] == "sudo" || arrFields[0] == "wheel" || arrFields[0] == "admin")
                    && Array.IndexOf(arrFields[3].Split(','), strUserName) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the group of the session user: "Administrator" for an administrator, else "User".
        /// </summary>
        public string GetCurrentUserGroup()
        {
            return IsUserWindowsAdmin(Environment.UserName) ? "Administrator" : "User";
        }

        /// <summary>
        /// Checks the password of a local account of this machine by a Windows log-on.
        /// </summary>
        public enmPasswordVerificationCode VerifyLocalWinUserPassword(string strUserName, string strPassword)
        {
            return LogOn(strUserName, ".", strPassword);
        }

        /// <summary>
        /// Checks the password of a domain account by a Windows log-on.
        /// </summary>
        public enmPasswordVerificationCode VerifyDomainUserPassword(string strUserName, string strPassword, string strDomainName)
        {
            return LogOn(strUserName, strDomainName, strPassword);
        }

        private static enmPasswordVerificationCode LogOn(string strUserName, string strDomainName, string strPassword)
        {
            const int LOGON32_LOGON_NETWORK = 3;
            const int LOGON32_PROVIDER_DEFAULT = 0;
            IntPtr hToken;
            if (!LogonUser(strUserName, strDomainName, strPassword, LOGON32_LOGON_NETWORK, LOGON32_PROVIDER_DEFAULT, out hToken))
            {
                return (enmPasswordVerificationCode)Marshal.GetLastWin32Error();
            }
            CloseHandle(hToken);
            return enmPasswordVerificationCode.PASSWORD_VERIFIED;
        }
    }
}
