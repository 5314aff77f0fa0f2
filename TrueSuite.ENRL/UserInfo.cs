// An enrolled user and the fingers they enrolled, as GetAllEnrolledUserInfo lists them.
using System.Collections.Generic;
using TrueSuite.OAE.Domain;

namespace TrueSuite.ENRL
{
    /// <summary>
    /// An enrolled user (name and domain) and their enrolled fingers.
    /// </summary>
    public class UserInfo
    {
        public string UserName = "";
        public string DomainName = "";
        public List<eFingerType> FingerIndexList = new List<eFingerType>();
    }
}
