/*
 * Data records passed into WLO transactions. The base carries user, site, credential and status
 * fields, and each empty subclass marks a transaction kind by its type alone, which
 * CWLOUpdateLogInTransaction checks with an exact type comparison. m_blocking, true by default,
 * chooses the foreground or background path.
 */
namespace TrueSuite.WLO {
    internal class CTransactionData {
        public int m_authenticationReturnCode;
        public int m_intOwnerID;
        public int m_customData;
        public string m_strUserName = "";
        public string m_strDomain = "";
        public string m_strWebsite = "";
        public string m_strProfileName = "";
        public string m_strUserID = "";
        public string m_strPassword = "";
        public string m_strFormID = "";
        public bool m_blocking = true;
        public string m_description = "";
    }

    internal class CTransactionDataForSendData : CTransactionData {
    }

    internal class CTransactionDataForRegistration : CTransactionData {
        public int m_registration_code;
    }

    internal class CTransactionDataForFilling : CTransactionData {
    }

    internal class CTransactionDataForUpdateLogIn : CTransactionData {
    }
}
