/*
 * Builds the rows for the enrolled-fingerprint user lists. GetAllEnrolledUser gives one row per
 * user with a finger count, and GetAllEnrolledUserInfo gives one row per enrolled finger with a
 * localized finger name from GetFingName. Both first compare the current user's group with
 * "Administrator": on a match they read every user from the CEnrollmentModule singleton, otherwise
 * only the current Windows user and domain. Each call also swaps in a new static collection
 * (m_lstManageUserData or m_lstUserData) and fills it with the same row objects it returns, so
 * code reading the statics sees the latest call's rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Text;
using System.Windows;
using NLog;
using TrueSuite.OAE;
using TrueSuite.OAE.Domain;
using TrueSuite.WDS;
using TrueSuite.WLO;
using TrueSuite.EDS;
using TrueSuite.TBAUtilities;
using TrueSuite.ENRL;
using System.Collections;
using System.Linq;




namespace TrueSuite.FPR
{
    /// <summary>
    /// This class keeps track of the status of the app
    /// </summary>
    class ManageUser
    {
        #region events
        public event RefreshDataDelegate eventManageUserUpdate;
        #endregion
      
            
        #region Variables

          /// <summary>
          /// Stays null when the logger cannot be obtained, which is why each trace call is wrapped
          /// in a null check.
          /// </summary>
          private Logger m_objLogger = null;
        /// <summary>
        /// Static, so all ManageUser instances share these; the query methods assign a new
        /// collection instead of clearing this one, so anyone holding the previous reference keeps
        /// the old rows and gets no change notifications.
        /// </summary>
        public static ObservableCollection<ManageUserData> m_lstManageUserData = new ObservableCollection<ManageUserData>();
        public static ObservableCollection<UserData> m_lstUserData = new ObservableCollection<UserData>();

        #endregion




        #region Constructors

        /// <summary>
        /// Creates an Instance
        /// </summary>
        public ManageUser()
        {
            try
            {
                m_objLogger = LogManager.GetLogger("TrueSuite.FPR.log");
            }
            catch (Exception ec)
            {
                m_objLogger = null;

            }
                
        }

        #endregion



        /// <summary>
        /// Returns the process's Windows account name without the domain part.
        /// </summary>
        public string GetLoginUserName()
        {
            return System.Environment.UserName;
        }

        /// <summary>
        /// Gets all enrolled users for the manage users window.
        /// column 1 : user name, column 2 : domain, column 3 : count of fingerprints enrolled
        /// </summary>
        /// <returns>ICollection<ManageUserData></returns>

        public ICollection<ManageUserData> GetAllEnrolledUser()
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("enter  GetAllEnrolledUser()");
            }
 
            TrueSuite.TBAUtilities.CLoginUserUtilities objCLoginUserUtilities = new TBAUtilities.CLoginUserUtilities();
            
            string m_userGroup = "Administrator";

            ObservableCollection<ManageUserData> lstAllEnrolledUser = new ObservableCollection<ManageUserData>();
            // Replaced on every call, so after it returns the static holds only this call's rows.
            m_lstManageUserData = new ObservableCollection<ManageUserData>();

            List<UserInfo> listUserInfo = new List<UserInfo>();

            // An exact string match on the group name; any other group name takes the single-user
            // branch below.
            if (objCLoginUserUtilities.GetCurrentUserGroup() == m_userGroup)
            {
                // If the module returns false, nothing is added and the administrator receives an
                // empty list.
                if (ENRL.CEnrollmentModule.GetInstance().GetAllEnrolledUserInfo(out listUserInfo) == true)
                {
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("listUserInfo.Count = " + listUserInfo.Count);
                    }
                    if (listUserInfo.Count > 0)
                    {
                        foreach (UserInfo objUserInfo in listUserInfo)
                        {
                            ManageUserData objUserData = new ManageUserData();
                            objUserData.UserName = objUserInfo.UserName;
                            objUserData.DomainName = objUserInfo.DomainName;
                            // Counts every entry in the finger list, including UNSPECIFIED ones
                            // that GetAllEnrolledUserInfo drops; a list {LEFT_THUMB, UNSPECIFIED}
                            // gives 2 here but only one row there.
                            objUserData.FingerCount = objUserInfo.FingerIndexList.Count;
                            // The same object goes into both collections, so a change to a row is
                            // seen through either one.
                            lstAllEnrolledUser.Add(objUserData);
                            m_lstManageUserData.Add(objUserData);
                        }
                    }

                }
            }
            else
            {
                int[] aryEnrolledFingerIDs;
                // For a non-administrator only the current user's own enrollment is queried, by
                // the process's user and domain names.
                int fingerCount = ENRL.CEnrollmentModule.GetInstance().GetEnrolledFingerIDs(System.Environment.UserName,
                                                           System.Environment.UserDomainName, out aryEnrolledFingerIDs);
                // A count of zero leaves the list empty rather than showing the user with 0
                // fingers.
                if (fingerCount != 0)
                {
                    ManageUserData objUserData = new ManageUserData();
                    objUserData.UserName = System.Environment.UserName;
                    objUserData.DomainName = System.Environment.UserDomainName;
                    objUserData.FingerCount = fingerCount;
                    lstAllEnrolledUser.Add(objUserData);
                    m_lstManageUserData.Add(objUserData);
                }
            }

            if (m_objLogger != null)
            {
                    m_objLogger.Trace("leave  GetAllEnrolledUser() and  lstAllEnrolledUser.Count = " + lstAllEnrolledUser.Count);
            }

            // A different collection from the static one, though both hold the same row objects.
            return lstAllEnrolledUser;
        }

        /// <summary>
        /// Gets the user and finger info of every enrolled user.
        /// column 1 : user name, column 2 : domain, column 3 : enrolled finger name
        /// </summary>
        /// <returns></returns>

        public ICollection<UserData> GetAllEnrolledUserInfo()
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("enter  GetAllEnrolledUserInfo()");
            }
            
            ObservableCollection<UserData> lstAllEnrolledUser = new ObservableCollection<UserData>();

            List<UserInfo> listUserInfo = new List<UserInfo>();
            // Like m_lstManageUserData, replaced each call so it mirrors only this call's result.
            m_lstUserData = new ObservableCollection<UserData>();

            TrueSuite.TBAUtilities.CLoginUserUtilities objCLoginUserUtilities = new TBAUtilities.CLoginUserUtilities();
            string m_userGroup = "Administrator";
            if (objCLoginUserUtilities.GetCurrentUserGroup() == m_userGroup)
            {
                if (ENRL.CEnrollmentModule.GetInstance().GetAllEnrolledUserInfo(out listUserInfo) == true)
                {
                    if (listUserInfo.Count > 0)
                    {
                        foreach (UserInfo objUserInfo in listUserInfo)
                        {
                            // A user with an empty finger list is skipped; the users after it are still listed.
                            if (objUserInfo.FingerIndexList.Count < 1)
                            {
                                continue;
                            }
                            else
                            {
                                // Each finger becomes its own row; a user with three enrolled
                                // fingers yields three rows repeating the same user and domain.
                                foreach (TrueSuite.OAE.Domain.eFingerType efingerType in objUserInfo.FingerIndexList)
                                {
                                    // Created for every entry but added only when the type is a
                                    // real finger, so UNSPECIFIED entries leave no row.
                                    UserData objUserData = new UserData();
                                    if (efingerType != OAE.Domain.eFingerType.UNSPECIFIED)
                                    {
                                        objUserData.UserName = objUserInfo.UserName;
                                        objUserData.DomainName = objUserInfo.DomainName;
                                        objUserData.FingerIndex = efingerType;
                                        // Looked up from the FingerIndex just stored; a type
                                        // GetFingName does not list gets an empty name.
                                        objUserData.FingerName = GetFingName(objUserData.FingerIndex);
                                        lstAllEnrolledUser.Add(objUserData);
                                        m_lstUserData.Add(objUserData);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            else
            {
                int[] aryEnrolledFingerIDs;
                int fingerCount = ENRL.CEnrollmentModule.GetInstance().GetEnrolledFingerIDs(System.Environment.UserName,
                                                           System.Environment.UserDomainName, out aryEnrolledFingerIDs);

                if (fingerCount != 0)
                {
                    // Walks the ID array itself; fingerCount only decides whether the loop runs at
                    // all.
                    foreach (int i in aryEnrolledFingerIDs)
                    {
                        
                        // Each integer is cast straight to eFingerType; a value matching no member
                        // still casts, passes the UNSPECIFIED test, and gets an empty name.
                        TrueSuite.OAE.Domain.eFingerType efingerType = (TrueSuite.OAE.Domain.eFingerType)i;
                        if (efingerType != OAE.Domain.eFingerType.UNSPECIFIED)
                        {
                            UserData objUserData = new UserData();
                            objUserData.UserName = System.Environment.UserName;
                            objUserData.DomainName = System.Environment.UserDomainName;
                            objUserData.FingerIndex = efingerType;
                            objUserData.FingerName = GetFingName(objUserData.FingerIndex);
                            lstAllEnrolledUser.Add(objUserData);
                            m_lstUserData.Add(objUserData);
                        }
                    }
                }
            }

            if (m_objLogger != null)
            {
                m_objLogger.Trace("leave  GetAllEnrolledUserInfo() and  lstAllEnrolledUser.Count = " + lstAllEnrolledUser.Count);
            }
            return lstAllEnrolledUser;

        }

        /// <summary>
        /// Maps each of the ten finger types to a localized string by resource id; UNSPECIFIED and
        /// any other value hit the default branch and yield an empty name.
        /// </summary>
        private string GetFingName(OAE.Domain.eFingerType objeFingerType)
        {

            string strFinger = "";
            switch (objeFingerType)
            {

                case OAE.Domain.eFingerType.LEFT_THUMB:
                    strFinger = TrueSuite.TBAUtilities.Mui.GetString(258); //"Left Thumb";
                    break;
                case OAE.Domain.eFingerType.LEFT_INDEX:
                    strFinger = TrueSuite.TBAUtilities.Mui.GetString(254); //"Left Index";
                    break;
                case OAE.Domain.eFingerType.LEFT_MIDDLE:
                    strFinger = TrueSuite.TBAUtilities.Mui.GetString(255); //"Left Middle";
                    break;
                case OAE.Domain.eFingerType.LEFT_RING:
                    strFinger = TrueSuite.TBAUtilities.Mui.GetString(257); //"Left Ring";
                    break;
                case OAE.Domain.eFingerType.LEFT_PINKIE:
                    strFinger = TrueSuite.TBAUtilities.Mui.GetString(256); //"Left Pinkie";
                    break;
                case OAE.Domain.eFingerType.RIGHT_THUMB:
                    strFinger = TrueSuite.TBAUtilities.Mui.GetString(347); //"Right Thumb";
                    break;
                case OAE.Domain.eFingerType.RIGHT_INDEX:
                    strFinger = TrueSuite.TBAUtilities.Mui.GetString(343); //"Right Index";
                    break;
                case OAE.Domain.eFingerType.RIGHT_MIDDLE:
                    strFinger = TrueSuite.TBAUtilities.Mui.GetString(344); //"Right Middle";
                    break;
                case OAE.Domain.eFingerType.RIGHT_RING:
                    strFinger = TrueSuite.TBAUtilities.Mui.GetString(346); //"Right Ring";
                    break;
                case OAE.Domain.eFingerType.RIGHT_PINKIE:
                    strFinger = TrueSuite.TBAUtilities.Mui.GetString(345); //"Right Pinkie";
                    break;
                default:
                    break;
            }

            return strFinger;
        }

        /// <summary>
        /// Returns fixed English names instead of localized ones and, unlike GetFingName, maps
        /// UNSPECIFIED to "Select All Fingers"; unlisted values yield an empty string.
        /// </summary>
        private string FingerTypeToIndex(OAE.Domain.eFingerType objeFingerType)
        {

            string strFinger = "";
            switch (objeFingerType)
            {
                case OAE.Domain.eFingerType.UNSPECIFIED:
                    strFinger = "Select All Fingers";
                    break;
                case OAE.Domain.eFingerType.LEFT_THUMB:
                    strFinger = "Left Thumb";
                    break;
                case OAE.Domain.eFingerType.LEFT_INDEX:
                    strFinger = "Left Index";
                    break;
                case OAE.Domain.eFingerType.LEFT_MIDDLE:
                    strFinger = "Left Middle";
                    break;
                case OAE.Domain.eFingerType.LEFT_RING:
                    strFinger = "Left Ring";
                    break;
                case OAE.Domain.eFingerType.LEFT_PINKIE:
                    strFinger = "Left Pinkie";
                    break;
                case OAE.Domain.eFingerType.RIGHT_THUMB:
                    strFinger = "Right Thumb";
                    break;
                case OAE.Domain.eFingerType.RIGHT_INDEX:
                    strFinger = "Right Index";
                    break;
                case OAE.Domain.eFingerType.RIGHT_MIDDLE:
                    strFinger = "Right Middle";
                    break;
                case OAE.Domain.eFingerType.RIGHT_RING:
                    strFinger = "Right Ring";
                    break;
                case OAE.Domain.eFingerType.RIGHT_PINKIE:
                    strFinger = "Right Pinkie";
                    break;
                default:
                    break;
            }

            return strFinger;
        }
    }
}
