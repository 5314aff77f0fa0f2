/*
 * Gathers what a logging-in display shows: a welcome string from Mui resource 280, the user name
 * and URL held by the CWLOFillTransaction singleton, and the session user's tile path.
 * LogginInDialogData is a plain property bag, and GetDialogData builds a fresh one on each call.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using TrueSuite.TBAUtilities;

namespace TrueSuite.WLO {
    public class LogginInDialogData {
        private string strWelcomeMessage;
        private string strURL;
        private string strUserName;
        private string strUserTilePath;

        public string WelcomeMessage { get { return strWelcomeMessage; } set { strWelcomeMessage = value; } }
        public string URL { get { return strURL; } set { strURL = value; } }
        public string UserName { get { return strUserName; } set { strUserName = value; } }
        public string TilePath { get { return strUserTilePath; } set { strUserTilePath = value; } }
    }
    public class ShowLoggingInDataProvider {
        #region Methods
        public LogginInDialogData GetDialogData() {

            String strUserName = "";
            String strUrl = "";

            string strWelcomeMessage = Mui.GetString(280);


            {

                // The first ref argument ends up in UserName and the second in URL; both start as
                // empty strings before this call.
                CWLOFillTransaction.GetInstance().GetWebsiteAndUrl(ref strUserName, ref strUrl);

                LogginInDialogData objData = new LogginInDialogData();
                objData.UserName = strUserName;
                objData.URL = strUrl;
                objData.WelcomeMessage = strWelcomeMessage;
                CLoginUserUtilities clogInUserUtilities = new CLoginUserUtilities();
                objData.TilePath = clogInUserUtilities.GetLoginUserTilePath();
                return objData;

            }

        }
        #endregion
    
    }
}
