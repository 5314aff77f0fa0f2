// The user of the session this program runs in.
using System;
using System.IO;
using System.Security.Principal;

namespace TrueSuite.TBAUtilities
{
    /// <summary>
    /// Login user helpers.
    /// </summary>
    public class CLoginUserUtilities
    {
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
            string strFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "Microsoft", "User Account Pictures");
            string strTile = Path.Combine(strFolder, Environment.UserName + ".bmp");
            return File.Exists(strTile) ? strTile : Path.Combine(strFolder, "user.bmp");
        }
    }
}
