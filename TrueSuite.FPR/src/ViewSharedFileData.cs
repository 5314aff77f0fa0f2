using System.Collections.Generic;
using TrueSuite.WLO;

namespace TrueSuite.FPR
{
    /// <summary>
    /// This class used for returning History Table and Shared File Table as out parameter
    /// </summary>
    internal class ViewSharedFileData
    {

        /// <summary>
        /// Function is to get shared Files only for enrolled SID
        /// </summary>
        /// <returns></returns>
        public List<string> GetSharedFiles()
        {
            string strDomain = "";
            string strUserName = "";

            TrueSuite.TBAUtilities.CLoginUserUtilities loginUserUtilities = new TrueSuite.TBAUtilities.CLoginUserUtilities();
            // The session user's domain and name are fetched into locals but not used afterwards.
            loginUserUtilities.GetSessionUser(ref strDomain, ref strUserName);
            List<string> sharedPath = null;
            // Always returns null; callers must handle a null list.
            return sharedPath;

            
        }


        //Initailize value.
        public ViewSharedFileData()
        {

        }
    }
}
