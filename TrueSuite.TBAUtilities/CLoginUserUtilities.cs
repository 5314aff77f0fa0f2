// The user of the session this program runs in.
using System;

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
    }
}
