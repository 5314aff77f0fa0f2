/*
 * Gives COM clients one shared module for website and application log-on, tied to the Windows user
 * and domain read at construction. Transaction entry points switch one current transaction manager
 * between the filling, registration and log-in-update singletons, pass it a data object whose URL
 * has its scheme stripped, and start it; most of them first require a nonzero GetWebLogOnStatus.
 * Filling results return through OnFillingTransactionUpate, which stores them for
 * IsAppRegisteredAndUserVerified and raises FillProfile. Other methods read or change sites,
 * profiles and the on/off status in the WDS datastore, and datastore changes are relayed to
 * OnWDSUpdated.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NLog;
using Xceed.Wpf.DataGrid;
using TrueSuite.TBAUtilities;
using TrueSuite.WDS;
using TrueSuite.SharedResources;

using System.Threading;
using TrueSuite.EDS;

namespace TrueSuite.WLO
{
     /// <summary>
     /// ClassInterfaceType.None exposes the class to COM only through the interfaces it implements,
     /// and ComSourceInterfaces lets COM clients sink the events declared in IWebsiteLogOnEvents.
     /// </summary>
     [ClassInterface(ClassInterfaceType.None), Guid("3CF37CEB-D979-466a-8632-91AFB9606757"), ComSourceInterfaces(typeof (IWebsiteLogOnEvents)), ComVisible(true)]
    public class CWebsiteLogOnModule : IWebsiteLogOnModule, IWebsiteLogOnModule2
	{
        /// <summary>
        /// Raised by OnFillingTransactionUpate when a filling transaction reports a non-empty user
        /// ID; the last two arguments are always 1 and "success".
        /// </summary>
        public event FillProfileDelegate FillProfile;
        /// <summary>
        /// The transaction most recently chosen by an entry point; it is replaced on each start and
        /// is the one StopTransaction targets while CAbstractWLOTransaction.InProgress is set.
        /// </summary>
        private CAbstractWLOTransaction m_TransactionManager;
		public delegate void WDSUpdateDelegate();
        /// <summary>
        /// Relayed from the datastore's own OnWDSUpdated through WDSUpdateHandler, so listeners
        /// here hear about datastore changes without subscribing to the datastore themselves.
        /// </summary>
        public event WDSUpdateDelegate OnWDSUpdated;
        # region "private members"

		/// <summary>
		/// Null when GetLogger fails, which is why many uses below are guarded by a null check.
		/// </summary>
		private NLog.Logger m_objLogger;
		/// <summary>
		/// Set only by OnFillingTransactionUpate and reset to null at the start of
		/// IsAppRegisteredAndUserVerified, which reads it after starting a blocking fill.
		/// </summary>
		private CTransactionData m_objData;
		private static CWebsiteLogOnModule m_objWebsiteLogOn;
        /// <summary>
        /// Captured once from Environment in the constructor; every datastore call and transaction
        /// in this class uses this pair, so the module serves the user who first created it.
        /// </summary>
        private string m_strUserName;
        private string m_strDomainName;
		# endregion

		/// <summary>
		/// Private so callers go through GetInstance. Touching both datastore singletons here
		/// creates them before any transaction runs; a failure in the block is logged and still
		/// leaves the module constructed, possibly without the update subscription.
		/// </summary>
		private CWebsiteLogOnModule()
		{
            try {
                m_objLogger = LogManager.GetLogger("TrueSuite.WLO.log");
            } catch {
                m_objLogger = null;
            }

			try
			{
                m_strUserName = System.Environment.UserName;
                m_strDomainName = System.Environment.UserDomainName;
                CWebsiteLogOnDatastore.GetInstance();
                CEnrollmentDatastore.GetInstance();
                // From here on, each datastore update reaches WDSUpdateHandler, which raises this
                // module's OnWDSUpdated.
                CWebsiteLogOnDatastore.GetInstance().OnWDSUpdated += new CWebsiteLogOnDatastore.WDSUpdateDelegate(WDSUpdateHandler);
			}
			catch (Exception ex)
			{
                if (m_objLogger != null) {
                    m_objLogger.Error(ex.Message);
                }
			}
		}

		/// <summary>
		/// Lazily creates the module on first call; every later call returns that same instance, so
		/// the captured user and the current transaction manager are shared by all callers.
		/// </summary>
		public static CWebsiteLogOnModule GetInstance()
		{
			if (m_objWebsiteLogOn == null)
			{
				m_objWebsiteLogOn = new CWebsiteLogOnModule();
			}

			return m_objWebsiteLogOn;
		}

		public void StartFingerPrintSetup(string strWebsite, int intTransactionOwner)
		{
		}

		/// <summary>
		/// Starts a registration transaction for the submitted form credentials. Nothing happens
		/// while log-on is off, and any running transaction is stopped first because only one
		/// transaction manager is tracked.
		/// </summary>
		public void StartFingerPrintSetupOnSubmit(string strWebsite, int intTransactionOwner, string strFormId, string strUserId, string strPasswd) 
		{
			try
			{
                if (m_objLogger != null) {
                    m_objLogger.Trace("Starting Registration Transaction.");
                }

				if (GetWebLogOnStatus() != 0)
				{
					if (CAbstractWLOTransaction.InProgress)
					{
                        if (m_objLogger != null) {
                            m_objLogger.Trace("Transaction Running... Transaction Type: " + m_TransactionManager.GetType().ToString());
                        }
						m_TransactionManager.StopTransaction();
					}

					m_TransactionManager = CWLORegistrationTransaction.GetInstance();

					CTransactionDataForRegistration objData = new CTransactionDataForRegistration();
					// Blocking, unlike StartFilling and UpdateWebLogOnDetails, which start non-blocking.
					objData.m_blocking = true;
					objData.m_intOwnerID = intTransactionOwner;
                    // Normalize URL.
                    ProcessWebsiteUrl(ref strWebsite);
					objData.m_strWebsite = strWebsite;
                    objData.m_strFormID = strFormId;
					objData.m_strUserID = strUserId;
					objData.m_strPassword = strPasswd;
                    objData.m_strUserName = m_strUserName;
                    objData.m_strDomain = m_strDomainName;

					m_TransactionManager.StartTransaction(objData);
				}
			}
			catch (Exception ex)
			{
                if (m_objLogger != null) {
                    m_objLogger.Error(ex.Message);
                }
			}
		}

		/// <summary>
		/// Runs a blocking fill and reports whether it produced credentials. The three ref strings
		/// are cleared first, so every false return leaves them empty. Unlike StartFilling, a
		/// transaction already in progress is not stopped: the method only logs it and returns
		/// false.
		/// </summary>
		public bool IsAppRegisteredAndUserVerified(string strWebsite, int intTransactionOwner, ref string strFormId, ref string strUserId, ref string strPasswd)
		{
            m_objData = null;
			strUserId = "";
			strFormId = "";
			strPasswd = "";
            bool isFingerValidated = false;

			try
			{
                if (m_objLogger != null) {
                    m_objLogger.Trace("Starting Filling Transaction");
                }
				if (GetWebLogOnStatus() != 0)
				{
                    if (CAbstractWLOTransaction.InProgress) {
                        if (m_objLogger != null) {
                            m_objLogger.Trace("Transaction Running... Transaction Type: " + m_TransactionManager.GetType().ToString());
                        }
                    } else {
					
                        m_TransactionManager = CWLOFillTransaction.GetInstance();

                        CTransactionDataForFilling objData = new CTransactionDataForFilling();
                        objData.m_blocking = true;
                        objData.m_strUserName = m_strUserName;
                        objData.m_strDomain = m_strDomainName;
                        // Normalize URL.
                        ProcessWebsiteUrl(ref strWebsite);
                        objData.m_strWebsite = strWebsite;
                        objData.m_intOwnerID = intTransactionOwner;

                        m_objLogger.Trace("- Transaction Event(OnFillingTransactionUpate)");
                        // Unsubscribe first so the callback is called only once.
                        m_TransactionManager.m_TransacrtionUpdated -= new TransactionUpdateHandler(OnFillingTransactionUpate);
    
                        m_objLogger.Trace("+ Transaction Event(OnFillingTransactionUpate)");
                        m_TransactionManager.m_TransacrtionUpdated += new TransactionUpdateHandler(OnFillingTransactionUpate);
                        m_TransactionManager.StartTransaction(objData);
                        if (m_objLogger != null) {
                            m_objLogger.Trace("Transaction Started!");
                        }
                        // m_objData is set only by OnFillingTransactionUpate, so true needs that
                        // callback to have run by the time StartTransaction returns; otherwise the
                        // method returns false with empty strings.
                        if (m_objData != null) {
                            if (m_objLogger != null) {
                                m_objLogger.Trace("data is not null");
                            }
                            strFormId = m_objData.m_strFormID.ToString();
                            strUserId = m_objData.m_strUserID.ToString();
                            strPasswd = m_objData.m_strPassword.ToString();
                            isFingerValidated = true;
                            if (m_objLogger != null) {
                                m_objLogger.Trace("exiting data is not null");
                            }
                        }
                        else {
                            if (m_objLogger != null) {
                                m_objLogger.Trace("data is null");
                            }
                        }
                    }
				}
			}
			catch (Exception ex)
			{
                if (m_objLogger != null) {
                    m_objLogger.Error(ex.Message);
                }
			}
            return isFingerValidated;
		}

		/// <summary>
		/// Starts a non-blocking fill and returns at once; any credentials found arrive later
		/// through OnFillingTransactionUpate and the FillProfile event. With log-on off nothing
		/// happens, and a running transaction of any kind is stopped first.
		/// </summary>
		public void StartFilling(string strWebsite, int intTransactionOwner)
		{
			try
			{
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Starting Filling Transaction");
                }
				if (GetWebLogOnStatus() != 0)
				{
					if (CAbstractWLOTransaction.InProgress)
					{
                        if (m_objLogger != null)
                        {
                            m_objLogger.Trace("Transaction Running... Transaction Type: " + m_TransactionManager.GetType().ToString());
                        }
						m_TransactionManager.StopTransaction();
					}
					
					m_TransactionManager = CWLOFillTransaction.GetInstance();

					CTransactionDataForFilling objData = new CTransactionDataForFilling();
					objData.m_blocking = false;
                    objData.m_strUserName = m_strUserName;
                    objData.m_strDomain = m_strDomainName;
                    // Normalize URL.
                    ProcessWebsiteUrl(ref strWebsite);
					objData.m_strWebsite = strWebsite;
					objData.m_intOwnerID = intTransactionOwner;

                    m_objLogger.Trace("- Transaction Event(OnFillingTransactionUpate)");
                    // Unsubscribe first so the callback is called only once.
                    m_TransactionManager.m_TransacrtionUpdated -= new TransactionUpdateHandler(OnFillingTransactionUpate);
                    
                    m_objLogger.Trace("+ Transaction Event(OnFillingTransactionUpate)");
                    m_TransactionManager.m_TransacrtionUpdated += new TransactionUpdateHandler(OnFillingTransactionUpate);

					m_TransactionManager.StartTransaction(objData);
                    if (m_objLogger != null)
				    {
					   m_objLogger.Trace("Transaction Started!");
                    }
				}
			}
			catch (Exception ex)
			{
                if (m_objLogger != null)
                {
                    m_objLogger.Error(ex.Message);
                }
			}
		}

        /// <summary>
        /// Stops whichever transaction is current; when none is in progress this does nothing.
        /// </summary>
        public void AbortCurrentTransaction()
		{
			try
			{
				if (CAbstractWLOTransaction.InProgress)
				{
					m_TransactionManager.StopTransaction();
				}
			}
			catch (Exception ex)
			{
				m_objLogger.Error(ex.Message);
			}
		}

        public void SendProfileData(string strWebsite, string strFormId, string strUserId, string strPasswd)
        {
        }

        /// <summary>
        /// This method will update the application, passing it as websitename, based on user verification. 
        /// We will get the profile info from Database and fill the application.
        /// </summary>
        /// <param name="strWebsite"></param>
        public void UpdateWebLogOnDetails(string strWebsite)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Update Log In Details Starting");
                }

                if (GetWebLogOnStatus() != 0)
                {
                    if (CAbstractWLOTransaction.InProgress)
                    {
                        if (m_objLogger != null)
                        {
                            m_objLogger.Trace("Transaction Running... Transaction Type: " + m_TransactionManager.GetType().ToString());
                        }
                        m_TransactionManager.StopTransaction();
                    }

                    // Switching to the update transaction after stopping the old one keeps a
                    // single tracked transaction at a time.
                    m_TransactionManager = CWLOUpdateLogInTransaction.GetInstance();

                    if ((m_TransactionManager != null) && (m_objLogger != null))
                    {
                        m_objLogger.Trace("Obtained Transaction manager successful");
                    }

                    CTransactionDataForUpdateLogIn objData = new CTransactionDataForUpdateLogIn();
                    objData.m_blocking = false;
                    objData.m_strUserName = m_strUserName;
                    objData.m_strDomain = m_strDomainName;
                    // Normalize URL.
                    ProcessWebsiteUrl(ref strWebsite);
                    objData.m_strWebsite = strWebsite;

                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("Going to Retrieve Profiles form datastore");
                    }

                    ArrayList objArrProfile;
                    // GetProfiles serves only as an existence check here: a return above zero lets
                    // the transaction start, and anything else ends the method without starting
                    // one.
                    int nReturnValue = CWebsiteLogOnDatastore.GetInstance().GetProfiles(m_strUserName, m_strDomainName, strWebsite, out objArrProfile);

                    //  Find out if this website exists.
                    if (nReturnValue > 0)
                    {
                        if (m_objLogger != null)
                        {
                            m_objLogger.Trace("Profiles found");
                        }
                        m_TransactionManager.StartTransaction(objData);

                        if (m_objLogger != null)
                        {
                            m_objLogger.Trace("Transaction Started!");
                        }
                    }


                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
            }
        }

        /// <summary>
        /// This method will fill the application, based on user verification. We will get the profile info from Database and fill the application.
        /// </summary>
        /// <param name="strWebsite"></param>
        public bool ShowPasswordDetails(string strWebsite,int m_type)
        {
            bool verificationsuccess =false;

            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Update Log In Details Starting");
                }

                if (CAbstractWLOTransaction.InProgress)
                {
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("Transaction Running... Transaction Type: " + m_TransactionManager.GetType().ToString());
                    }
                    m_TransactionManager.StopTransaction();
                }

                m_TransactionManager = CWLOUpdateLogInTransaction.GetInstance();

                if ((m_TransactionManager != null) && (m_objLogger != null))
                {
                    m_objLogger.Trace("Obtained Transaction manager successful");
                }

                CTransactionDataForUpdateLogIn objData = new CTransactionDataForUpdateLogIn();
                objData.m_blocking = true;
                objData.m_strUserName = m_strUserName;
                objData.m_strDomain = m_strDomainName;

                if (m_objLogger != null)
                {
                    m_objLogger.Trace("strWebsite = " + strWebsite);
                }
                // Normalize URL.
                ProcessWebsiteUrl(ref strWebsite);
                objData.m_strWebsite = strWebsite;

                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Going to Retrieve Profiles form datastore, strWebsite = " + strWebsite);
                }

                ArrayList objArrProfile;
                int nReturnValue = CWebsiteLogOnDatastore.GetInstance().GetProfiles(m_strUserName, m_strDomainName, strWebsite, out objArrProfile);

                //  Find out if this website exists.
                if (nReturnValue > 0)
                {
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("Profiles found");
                    }
                    // StartWLOTransaction writes the outcome into verificationsuccess through the
                    // ref argument; if it leaves it unset, the false set at the start is returned.
                    m_TransactionManager.StartWLOTransaction(objData, ref verificationsuccess ,m_type);
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("Transaction Started! and return " + verificationsuccess);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
            }
            return verificationsuccess;
        }

		/// <summary>
		/// This interface is used by digital persona plugin to remove fingerprint and password from thick client
		/// </summary>
		/// <param name="strWebsite"></param>
		public void RemoveFingerPrintLogOn(string strWebsite)
		{
            // Normalize URL.
            ProcessWebsiteUrl(ref strWebsite);
			// The name is normalized like the transaction paths, so the scheme-less form is what
			// gets removed. The commit runs whatever RemoveApplication returns, and with no try
			// block any exception reaches the caller.
			CWebsiteLogOnDatastore.GetInstance().RemoveApplication(m_strUserName, m_strDomainName, strWebsite);
			CWebsiteLogOnDatastore.GetInstance().Commit();
		}

		/// <summary>
		/// This interface is used by digital persona plugin to sign on with fit link without prompting user for fingerprint verification
		/// </summary>
		/// <param name="strWebsite"></param>
		public void SetAutomaticLogon(string strWebsite)
		{
			try
			{
				// Normalize URL.
				ProcessWebsiteUrl(ref strWebsite);
				WDSWebsite wds_website;
				// A return of 1 means the site was found. In that case the commit below runs even
				// when the profile count is not exactly one and nothing was changed; any other
				// value skips it.
				int return_value = CWebsiteLogOnDatastore.GetInstance().GetWebsite(m_strUserName, m_strDomainName, strWebsite, out wds_website);

				if (return_value== 1)
				{
					ArrayList login_profiles;

					// Get profiles that come in the website
					if (wds_website.GetProfiles(out login_profiles)>0)
					{
						// If only one profile is in the website, then set auto log on
						if (login_profiles.Count == 1)
						{
							// 1 Means set automatic log on
							// 0 Means prompt user for fingerprint verification
							((WDSProfile)login_profiles[0]).IsLogInWithFP = 1;
						}
					}

					// Save the current change
					CWebsiteLogOnDatastore.GetInstance().Commit();
				}
			}
			catch (Exception ex)
			{
                if (m_objLogger != null)
                {
                    m_objLogger.Error(ex.Message);
                }
			}
		}

		/// <summary>
		/// Unlike RemoveFingerPrintLogOn, the name is used as given without ProcessWebsiteUrl, so
		/// callers must pass the stored form. The datastore is committed only when removal returns
		/// 1, and failures are logged at trace level.
		/// </summary>
		public void RemoveWebsite(string strWebsite)
		{
			try
			{
				if (CWebsiteLogOnDatastore.GetInstance().RemoveApplication(m_strUserName, m_strDomainName, strWebsite) == 1)
				{
					// If changes are successful then save datastore.
					CWebsiteLogOnDatastore.GetInstance().Commit();
				}
			}
			catch (Exception ex)
			{
				m_objLogger.Trace(ex.Message);
			}
		}
        //Implementation of RemoveProfile method to remove single profiles
        public void RemoveProfile(string strWebsite,string strProfile)
        {
            try
            {
                // Commits only when RemoveProfile returns 1; the site name is not normalized here
                // either.
                if (CWebsiteLogOnDatastore.GetInstance().RemoveProfile(m_strUserName, m_strDomainName, strWebsite,strProfile) == 1)
                {
                    // If changes are successful then save datastore.
                    CWebsiteLogOnDatastore.GetInstance().Commit();
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Trace(ex.Message);
            }
        }
		public void RemoveAllWebsite()
		{
			try
			{
				// Removes every site of the current user and commits only on a return of 1.
				if (CWebsiteLogOnDatastore.GetInstance().RemoveAllApplication(m_strUserName, m_strDomainName) == 1)
				{
					// If changes are successful then save datastore.
					CWebsiteLogOnDatastore.GetInstance().Commit();
				}
			}
			catch (Exception ex)
			{
				m_objLogger.Trace(ex.Message);
			}
		}

		/// <summary>
		/// Builds a table keyed by each stored site name; each value is an ArrayList holding one
		/// WebNamesAndStatus per profile, each tagged with its site's upper-case common name. The
		/// table is created before the try block, so callers always get a non-null table. A failure
		/// part-way, including Hashtable.Add meeting a duplicate key, keeps the entries added so
		/// far and is swallowed.
		/// </summary>
		public void GetLogInPolicyForSites(out Hashtable htWebLogInPolicy)
		{
			htWebLogInPolicy = new Hashtable();

			try
			{
				string[] strWebsiteNames;
				if (CWebsiteLogOnDatastore.GetInstance().GetWebsiteNames(m_strUserName, m_strDomainName, out strWebsiteNames) == 1)
				{
					WDSWebsite objWDSWebsite;
					ArrayList objProfiles, objCombinedProfileInfo;
					string commonname;
					foreach (string strWebsite in strWebsiteNames)
					{
						if (CWebsiteLogOnDatastore.GetInstance().GetWebsite(m_strUserName, m_strDomainName, strWebsite, out objWDSWebsite) == 1)
						{
							objCombinedProfileInfo = new ArrayList();
							objWDSWebsite.GetProfiles(out objProfiles);

							foreach (WDSProfile objProfile in objProfiles)
							{
								WebNamesAndStatus objWNPAS = new WebNamesAndStatus();

								objWNPAS.m_strUserID = objProfile.UserID;
								// Each profile carries its site's common name, so a site named
								// a.b.c is listed under B.
								commonname = GetCommonName(strWebsite);
								objWNPAS.m_strCommonName = commonname;
								objWNPAS.m_strUserName = objProfile.Name;
								objWNPAS.m_strPassword = objProfile.Password;

								objCombinedProfileInfo.Add(objWNPAS);
							}

							// Added only when GetWebsite returns 1, so a name from GetWebsiteNames
							// that GetWebsite cannot find is left out of the table.
							htWebLogInPolicy.Add(strWebsite, objCombinedProfileInfo);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Hands the edited user straight to UpdateUser; unlike the Remove and Set methods, no
		/// Commit is called here and exceptions are not caught.
		/// </summary>
		public void SaveLogInfromDatagrid(WDSUser objWDSUser)
		{
			if (m_objLogger != null) {
				m_objLogger.Trace("enter SaveLogInfromDatagrid()"); 
			}
			CWebsiteLogOnDatastore.GetInstance().UpdateUser(objWDSUser);
		}

		/// <summary>
		/// Rebuilds the current user from the table and passes it to UpdateUser: each key becomes a
		/// new website holding one profile whose user ID, password and name come from that key's
		/// WebNamesAndStatus value. Any exception, such as a value that is not a WebNamesAndStatus,
		/// is swallowed and skips the update.
		/// </summary>
		public void SetLogInPolicyForSites(Hashtable htWebLogInPolicy)
		{
			try
			{
				string[] strWebsiteNames;
				CWebsiteLogOnDatastore.GetInstance().GetWebsiteNames(m_strUserName, m_strDomainName, out strWebsiteNames);

				WDSProfile objWDSProfile = new WDSProfile();
				WDSWebsite objWDSWebsite = new WDSWebsite();
				ArrayList alAllWebsitesInDB = new ArrayList();

				WDSUser objWDSUser = new WDSUser();
				objWDSUser.Name = m_strUserName;
				objWDSUser.Domain = m_strDomainName;

				string s_webURL;
				for(IEnumerator e=(htWebLogInPolicy.Keys.GetEnumerator()); e.MoveNext();)
				{
					s_webURL=(string)e.Current;

					if (alAllWebsitesInDB.Count == 0)
					{
						objWDSWebsite.Name = s_webURL;
						objWDSProfile.UserID = ((WebNamesAndStatus)htWebLogInPolicy[s_webURL]).m_strUserID;
						objWDSProfile.Password = ((WebNamesAndStatus)htWebLogInPolicy[s_webURL]).m_strPassword;
						objWDSProfile.Name = ((WebNamesAndStatus)htWebLogInPolicy[s_webURL]).m_strUserName;
						objWDSWebsite.AddProfile(objWDSProfile);
						objWDSUser.AddWebsite(objWDSWebsite);
						// Fresh objects after each add, so the website and profile already
						// attached to the user are not altered by the next key.
						objWDSProfile = new WDSProfile();
						objWDSWebsite = new WDSWebsite();
					}
					else
					{
						foreach(string s_websiteName in alAllWebsitesInDB)
						{
							if (s_websiteName == s_webURL)
							{
								objWDSProfile.UserID = ((WebNamesAndStatus)htWebLogInPolicy[s_webURL]).m_strUserID;
								objWDSProfile.Password = ((WebNamesAndStatus)htWebLogInPolicy[s_webURL]).m_strPassword;
								objWDSProfile.Name = ((WebNamesAndStatus)htWebLogInPolicy[s_webURL]).m_strUserName;
							}
						}
					}
				}
				CWebsiteLogOnDatastore.GetInstance().UpdateUser(objWDSUser);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Writes the flag that GetWebLogOnStatus reads and commits it. If the user is missing from
		/// the datastore or anything throws, nothing changes and no error is reported.
		/// </summary>
		public void SetWebLogOnStatus(int intStatus)
		{
			try
			{
				WDSUser objUser;

				if (CWebsiteLogOnDatastore.GetInstance().GetUser(m_strUserName, m_strDomainName, out objUser) == 1)
				{
					objUser.IsWebLogOnActive = intStatus;
					CWebsiteLogOnDatastore.GetInstance().Commit();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns the user's IsWebLogOnActive value, or 0 when the user is missing or the lookup
		/// throws. The entry points that check this treat 0 as off, so a missing user blocks every
		/// one of them.
		/// </summary>
		public int GetWebLogOnStatus()
		{
			int intStatus = 0;

			try
			{
				WDSUser objUser;

				if (CWebsiteLogOnDatastore.GetInstance().GetUser(m_strUserName, m_strDomainName, out objUser) == 1)
				{
					intStatus = objUser.IsWebLogOnActive;
				}
			}
			catch (Exception)
			{
			}

			return intStatus;
		}

		/// <summary>
		/// Stores the data before anything else, even when it is null or has no user ID, so a
		/// blocking IsAppRegisteredAndUserVerified call can read it. FillProfile is raised only for
		/// non-null data with a non-empty user ID.
		/// </summary>
		private void OnFillingTransactionUpate(CTransactionData objData)
		{
			m_objData = objData;

            try
            {
                if ((objData != null) && (this.FillProfile != null) && (objData.m_strUserID != ""))
                {
                    this.FillProfile(objData.m_strWebsite, objData.m_strProfileName, objData.m_strFormID, objData.m_strUserID, objData.m_strPassword, 1, objData.m_intOwnerID, "success");
                }
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Error(ex.Message);
                }                
            }
		}

		/// <summary>
		/// Returns an upper-case short name for a site or program. A string containing .exe, in any
		/// letter case, yields the text after the last backslash, so dir\tool.exe gives TOOL.EXE.
		/// Otherwise the text between the first and last dot is used; with fewer than two dots, the
		/// whole string is returned upper-cased.
		/// </summary>
		protected string GetCommonName(string strWebsiteUrl)
		{
			string strCommonName = "";
          

			try
			{
                if (strWebsiteUrl.ToLower().IndexOf(".exe") > -1)
                {
                   int index= strWebsiteUrl.LastIndexOf("\\");
                   strCommonName = strWebsiteUrl.Substring(index+1);

                }
                else
                {
                    int firstIndex = strWebsiteUrl.IndexOf(".");
                    int lastIndex = strWebsiteUrl.LastIndexOf(".");
                    if (lastIndex > firstIndex)
                    {
                        // The length excludes both dots: for a.b.c, firstIndex 1 and lastIndex 3
                        // give Substring(2, 1), which is b.
                        strCommonName = strWebsiteUrl.Substring(firstIndex + 1, lastIndex - firstIndex - 1);
                    }
                    else
                    {
                        strCommonName = strWebsiteUrl;
                    }
                }
				
			}
			catch (Exception)
			{
                m_objLogger.Trace("Exception occured while finding common name from url");
			}

			return strCommonName.ToUpper();
		}

		/// <summary>
		/// Returns the text after the first slash. With no slash, IndexOf gives -1, so the
		/// substring starts at 0 and the whole name comes back.
		/// </summary>
		protected string GetCommonUserName(string strUsername)
		{
            // Should only return the "xxx" part of "SomeDomain.xxx/userName".
			string commonUsername = "";

            try {
                int index = strUsername.IndexOf('/');
                if (m_objLogger != null) { m_objLogger.Trace("/ index is " + index + ", username length is " + strUsername.Length); }
                if (strUsername.Length > index) {
                    // For dom/user, index 3 gives Substring(4, 8 - 3 - 1), which is user.
                    commonUsername = strUsername.Substring(index + 1, strUsername.Length - index - 1);
                }
                else {
                    // It could be that the username is just "userName", not really in the "domain/user" form.  Return exactly what is passed in.
                    commonUsername = strUsername;
                }
		    }
		    catch (Exception e)
		    {
			    m_objLogger.Trace(e.Message);
		    }

		    return commonUsername;
		}
		protected void ProcessWebsiteUrl(ref string strWebsiteUrl)
		{
            int startingIndex = 0;

            // Remove http:// or https://
            if (strWebsiteUrl.IndexOf("//") > -1)
            {
                startingIndex = strWebsiteUrl.IndexOf("//") + 2;
                strWebsiteUrl = strWebsiteUrl.Remove(0, startingIndex); 
            }
		}

		// Notify any interesting parties that a change in the datastore has been made.
		protected void WDSUpdateHandler()
		{
			// Raises nothing until some listener has subscribed to OnWDSUpdated.
			if (OnWDSUpdated != null) 
			{
				OnWDSUpdated();
			}
		}

        /// <summary>
        /// Sets the current thread's UI and formatting cultures from the LanguageID value under
        /// HKLM\Software\TrueSuite, using 1033 when the value is absent. Only 1031, 1034 and 1036
        /// map to a culture name; any other ID leaves cName empty. Nothing here catches exceptions,
        /// so a missing TrueSuite key or a non-integer value reaches the caller.
        /// </summary>
        public static void SetUICulture()
        {
            //Get language in which software is running
            int regLangID;
            using (Microsoft.Win32.RegistryKey softwareKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software"))
            using (Microsoft.Win32.RegistryKey trueSuiteKey = softwareKey.OpenSubKey("TrueSuite"))
            {
                regLangID = (int)trueSuiteKey.GetValue("LanguageID", 1033);
            }
            string cName = "";

            switch (regLangID)
            {
                case 1031:
                    cName = "de-DE";
                    break;

                case 1034:
                    cName = "es-ES";
                    break;

                case 1036:
                    cName = "fr-FR";
                    break;

                default:
                    break;
            }

            // No case above produces en-US, so this branch runs for every ID, including 1033 and
            // the unmapped IDs that leave cName empty.
            if (cName != "en-US")
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(cName);
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(cName);
            }
        }
    }
}
