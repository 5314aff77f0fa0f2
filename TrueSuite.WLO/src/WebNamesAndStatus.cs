/*
 * Plain record pairing a site's common name and status with a stored user name, ID and password.
 */
namespace TrueSuite.WLO {
    public class WebNamesAndStatus {
        public int m_intStatus;
        public string m_strCommonName = "";
        public string m_strUserID = "";
        public string m_strUserName = "";
        public string m_strPassword = "";
    }
}
