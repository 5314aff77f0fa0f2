/*
 * Runs one registration flow for a web login. A user with no enrolled fingers may be offered
 * enrollment. An enrolled user whose credentials for the site are not stored is verified and then
 * shown a dialog that saves those credentials as a profile. StartTransaction checks a static
 * in-progress flag shared through the base class, records the caller's dispatcher, and runs
 * StartOperation either on this thread or through StartOperationInBackGround. Authentication
 * results and dialog events come back through handlers that are attached just before, and removed
 * just after, each call that raises them. StopTransaction asks StopOperation to close the open
 * dialog on the operation's dispatcher, then waits for InProgress to clear.
 */
using System;
using System.Threading;
using System.Collections;
using System.Security;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Threading;
using NLog;
using Xceed.Wpf.DataGrid;

using TrueSuite.EDS;
using TrueSuite.WDS;
using TrueSuite.TBAUtilities;
using TrueSuite.AUTH;

namespace TrueSuite.WLO
{
    /// <summary>
    /// Single instance reached through GetInstance; the protected constructor keeps other code from
    /// creating more.
    /// </summary>
    class CWLORegistrationTransaction : CAbstractWLOTransaction
    {

        /// <summary>
        /// Null when the logger could not be obtained in the constructor, which is why every log
        /// call is guarded.
        /// </summary>
        private NLog.Logger m_objLogger = null;
        /// <summary>
        /// Set only while LaunchProfileDialogForRegistration is showing the profile dialog, and
        /// cleared afterwards; StopOperation and the error path in StartOperation close it if it is
        /// still set.
        /// </summary>
        protected CSetupFingerPrintDialog m_objSetupFingerPrintDlg;
        /// <summary>
        /// Created lazily by the first GetInstance call, with no locking around the null check.
        /// </summary>
        protected static CWLORegistrationTransaction m_instance = null;
        /// <summary>
        /// Holds the data given to StartTransaction; its runtime type was checked there, so the
        /// later casts to CTransactionDataForRegistration hold.
        /// </summary>
        protected CTransactionData m_objTranscationData;

        /// <summary>
        /// Assigned at the start of StartOperation; the enrollment offer reads reminder settings
        /// from it and the offer dialog's callback writes them back.
        /// </summary>
        private CIniManager m_objWLOConfiguration;
        private CEnrollmentOfferDialog m_objEnrollmentOfferDlg;

        public static CWLORegistrationTransaction GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new CWLORegistrationTransaction();
            }

            return m_instance;
        }

        /// <summary>
        /// Preconditions are checked in this order: no transaction may be running
        /// (InvalidOperationException), the data must be non-null, and its runtime type must be
        /// exactly CTransactionDataForRegistration, so a subclass is rejected too.
        /// </summary>
        public override void StartTransaction(CTransactionData objTransData)
        {
            if (!CAbstractWLOTransaction.m_bTransactionInProgress)
            {
                if (objTransData != null)
                {
                    if (objTransData.GetType() == System.Type.GetType("TrueSuite.WLO.CTransactionDataForRegistration"))
                    {
                        m_objTranscationData = objTransData;
                        // The caller's dispatcher is recorded as primary, and StartOperation
                        // records its own thread's dispatcher as secondary. The two are equal only
                        // on a blocking run, and that equality decides whether dialog dispatchers
                        // are later shut down.
                        m_objPrimaryDispatcher = Dispatcher.CurrentDispatcher;
                        if (m_objLogger != null)
                        {
                            m_objLogger.Trace("Primary Dispatcher thread ID :" + m_objPrimaryDispatcher.Thread.ManagedThreadId);
                            m_objLogger.Trace("Primary Dispatcher thread Aprtment State:" + Thread.CurrentThread.GetApartmentState().ToString());
                        }
                        if (m_objTranscationData.m_blocking)
                        {
                            if (m_objLogger != null)
                                m_objLogger.Trace("Starting blocking transaction");
                            // Blocking: the whole flow, including its modal dialogs, runs on the
                            // caller's thread before this returns.
                            StartOperation();
                        }
                        else
                        {
                            if (m_objLogger != null)
                                m_objLogger.Trace("Starting non blocking transaction");
                            // Non-blocking: the base class's StartOperationInBackGround takes
                            // over.
                            StartOperationInBackGround();
                        }
                    }
                    else
                    {
                        throw new InvalidCastException("Cannot Convert CTransactionData into CTransactionDataForWebLogin");
                    }
                }
                else
                {
                    throw new NullReferenceException("CTransaction Data is null");
                }
            }
            else
            {
                throw new System.InvalidOperationException("A Trasnaction is already in progress");
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when nothing is in progress. Otherwise it requests a
        /// stop and then blocks the calling thread, checking InProgress every 100 ms until the
        /// operation finishes; the wait has no time limit.
        /// </summary>
        public override void StopTransaction()
        {
            try
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Entering StopTransaction method");

                if (InProgress == true)
                {
                    // StopOperation may only post itself to the operation's dispatcher and return,
                    // so completion is detected by the polling loop below rather than by this
                    // call.
                    this.StopOperation();

                    while (InProgress == true)
                    {
                        Thread.Sleep(100);
                    }
                }
                else
                {
                    throw new System.InvalidOperationException();
                }
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting StopTransaction method");
            }
        }

        protected override CTransactionData GetTransactionData()
        {
            return m_objTranscationData;
        }

        /// <summary>
        /// Every exception is caught here: any open profile dialog is closed and the error is
        /// logged. The finally block always clears the shared in-progress flag so that another
        /// transaction can start.
        /// </summary>
        protected override void StartOperation()
        {
            try
            {
                CAbstractWLOTransaction.m_bTransactionInProgress = true;
                m_objSecondryDispatcher = Dispatcher.CurrentDispatcher;
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Thread ID in StartOperation :" + Thread.CurrentThread.ManagedThreadId);
                    if (m_objSecondryDispatcher != null)
                    {
                        m_objLogger.Trace("Secondry Dispatcher Thread ID in StartOperation :" + m_objSecondryDispatcher.Thread.ManagedThreadId);
                        m_objLogger.Trace("Secondry Dispatcher Thread Aprtment State in StartOperation :" + m_objSecondryDispatcher.Thread.GetApartmentState());
                    }
                }

                CWebsiteLogOnModule.SetUICulture();
                m_objWLOConfiguration = CWLOConfigManager.GetInstance();
                if (m_objLogger != null)
                    m_objLogger.Debug("m_objWLOConfiguration has been received successfully...");

                //Check if this user is enrolled
                if (CEnrollmentDatastore.GetInstance().IsUserEnrolled(m_objTranscationData.m_strUserName, m_objTranscationData.m_strDomain) > 0)
                {
                    // Enrolled user (count above zero): load the web login user record. If none is
                    // found, the flow ends without setting either code.
                    WDSUser objWDSUser;
                    CWebsiteLogOnDatastore.GetInstance().GetUser(m_objTranscationData.m_strUserName, m_objTranscationData.m_strDomain, out objWDSUser);

                    if (objWDSUser != null)
                    {
                        ((CTransactionDataForRegistration)m_objTranscationData).m_registration_code = 2;
                        //Check if the website loaded has a profile
                        if (!this.ExistProfileData(m_objTranscationData.m_strWebsite, m_objTranscationData.m_strFormID, m_objTranscationData.m_strUserID, m_objTranscationData.m_strPassword))
                        {
                            // The user is verified only when no stored profile for this site has
                            // the same user ID and password. A successful verification then opens
                            // the profile dialog from the callback.
                            this.LaunchAuthenticationForRegistration();
                        }
                        // Set once LaunchAuthenticationForRegistration returns, whether or not a
                        // profile was saved.
                        m_objTranscationData.m_authenticationReturnCode = 100;
                    }
                }
                else
                {
                    //if the use is not enrolled then ask the user if he he wants to enroll i.e launch the enrollment offer dialog
                    ShowEnrollmentOfferDialog();
                    ((CTransactionDataForRegistration)m_objTranscationData).m_registration_code = 2;
                    m_objTranscationData.m_authenticationReturnCode = 100;
                }
            }
            catch (Exception e)
            {
                // The failure may have happened while the dialog was shown, so it is closed and
                // dropped here.
                if (m_objSetupFingerPrintDlg != null)
                {
                    m_objSetupFingerPrintDlg.Close();
                    m_objSetupFingerPrintDlg = null;
                }

                if (m_objLogger != null)
                    m_objLogger.Error("Exception occured in Registration flow" + e.Message);
            }
            finally
            {
                // Runs on every path, including after a caught exception.
                CAbstractWLOTransaction.m_bTransactionInProgress = false;
                if (m_objLogger != null)
                    m_objLogger.Trace("StartOperation Finally");
            }
        }

        /// <summary>
        /// The dialog object is created even when the offer ends up suppressed. With no ReminderSet
        /// entry the offer is always shown; otherwise the stored reminder value and the days
        /// elapsed since DateSet decide.
        /// </summary>
        protected void ShowEnrollmentOfferDialog()
        {
            m_objEnrollmentOfferDlg = new CEnrollmentOfferDialog();

            bool bShowOffer = true;
            string strReminder = "";

            // The section name is the domain, a slash and the user name, the same key that
            // OnEnrollmentDlgUpdateEvent writes to.
            if (m_objWLOConfiguration.Read(m_objTranscationData.m_strDomain + "/" + m_objTranscationData.m_strUserName, "ReminderSet", ref strReminder))
            {
                DateTime dateSet;
                string strRemindDate = "";
                m_objWLOConfiguration.Read(m_objTranscationData.m_strDomain + "/" + m_objTranscationData.m_strUserName, "DateSet", ref strRemindDate);
                Int32 intDaysDiff = 0;
				
                // An empty DateSet leaves the day count at 0, which suppresses the offer for
                // reminder values "2" and "3".
                if (strRemindDate != "")
                {
                    // Convert.ToDateTime parses with the current culture, as
                    // DateTime.Today.ToString does in the writer. A date written under one culture
                    // therefore reads back correctly only under a culture with the same format.
                    dateSet = Convert.ToDateTime(strRemindDate);
                    
					//Bug fix with date comparison when user ignores more than 30 days
					TimeSpan dateDiff = DateTime.Today.Subtract(dateSet);
					// Counts whole days only: a value set on day 1 and checked on day 8 gives 7.
					intDaysDiff = dateDiff.Days;
					DateTime oneMonthExtra = dateSet.AddMonths(1);
					// A gap of more than 30 days is capped at 30 while the date one calendar month
					// after DateSet is not yet past. Example: a value set on day 1 of a 31-day
					// month and checked on day 1 of the next month gives 31 days. One month after
					// the set date equals today, so the count becomes 30.
					if(intDaysDiff > 30 && oneMonthExtra >= DateTime.Today)
					{
						intDaysDiff = 30;
					}
                }

                if (m_objLogger != null)
                {
                    m_objLogger.Trace(" subtracted from todays date " + intDaysDiff);
                    m_objLogger.Trace("strReminder " + strReminder);
                }
                // "2" hides the offer when fewer than 7 days have passed, "3" when fewer than 30
                // have, and "4" hides it always; any other value leaves it shown.
                switch (strReminder)
                {
                    case "2":
                        if (intDaysDiff < 7)
                            bShowOffer = false;
                        break;
                    case "3":
                        if (intDaysDiff < 30)
                            bShowOffer = false;
                        break;
                    case "4": 
                        bShowOffer = false;
                        break;
                    default:
                        break;
                }
            }

            if (m_objLogger != null)
                m_objLogger.Trace("User has no enrolled fingers offer enrollment");

            if (bShowOffer)
            {
                //subscribe to the event
                m_objEnrollmentOfferDlg.m_EnrollmentDlgUpdateEvent += new CEnrollmentOfferDialog.EnrollmentDlgUpdateDelegate(this.OnEnrollmentDlgUpdateEvent);
                // The handler is attached only for this modal call, so the application launch or
                // reminder write it triggers happens while the dialog is open. Removing a newly
                // built delegate works because delegates compare equal by target and method.
                m_objEnrollmentOfferDlg.ShowDialog();
                m_objEnrollmentOfferDlg.m_EnrollmentDlgUpdateEvent -= new CEnrollmentOfferDialog.EnrollmentDlgUpdateDelegate(this.OnEnrollmentDlgUpdateEvent);
            }
            
            if (m_objLogger != null)
                m_objLogger.Trace("Finished Filling Flow with Enrollement Offer");
        }

        /// <summary>
        /// Code 0 launches the main application, code 1 stores the chosen reminder, and any other
        /// code is ignored.
        /// </summary>
        private void  OnEnrollmentDlgUpdateEvent(Int32 intCode, Int32 intRemindTimer)
        {
 	        switch (intCode)
            {
                    //start enrollment
                case 0:
                    string strExePath = "";
                    // The install path is joined to the file name with no separator, so it has to
                    // end with one for the launch to find the file.
                    CDBUtilities.GetInstance().GetInstallDirPath(ref strExePath);
                    if (strExePath != "")
                    {
                        //open TrueSuiteApplication
                        string strPath = "";
                        strPath = strExePath + "TrueSuiteApplication.exe";
                        System.Diagnostics.ProcessStartInfo objProcInfo = new System.Diagnostics.ProcessStartInfo(strPath);
                        System.Diagnostics.Process objProc = new System.Diagnostics.Process();
                        objProc.StartInfo = objProcInfo;

                        if (m_objLogger != null)
                            m_objLogger.Trace("Starting the TruesuiteApplication.exe");

                        // The flow does not wait for the launched process to exit.
                        objProc.Start();

                        if (m_objLogger != null)
                            m_objLogger.Trace("TruesuiteApplication.exe started successfully");
                    }
                    else
                    {
                        // Thrown to whatever raised the event when no install directory is
                        // recorded.
                        throw new Exception("Could not locate path to installation directory");
                    }
                    break;
                    //update the ini
                case 1:
                    if (m_objWLOConfiguration != null)
                    {
                        // DateSet is written only after ReminderSet succeeds. It stores today's
                        // date so that the next offer can measure the days elapsed against the new
                        // reminder value.
                        if (m_objWLOConfiguration.Write(m_objTranscationData.m_strDomain + "/" + m_objTranscationData.m_strUserName, "ReminderSet", intRemindTimer.ToString()))
                        {
                            if (m_objLogger != null)
                                m_objLogger.Trace("Updated configuration to ini file");
							
							m_objWLOConfiguration.Write(m_objTranscationData.m_strDomain + "/" + m_objTranscationData.m_strUserName, "DateSet", DateTime.Today.ToString());
                        }
                        else
                        {
                            if (m_objLogger != null)
                                m_objLogger.Trace("Could not update to ini file");
                        }
                    }
                    break;

            }
        }

        /// <summary>
        /// The dialog may be touched only on the operation's dispatcher thread. From any other
        /// thread this method reposts itself there asynchronously and returns at once; on that
        /// thread it closes the profile dialog if one is open.
        /// </summary>
        protected override void StopOperation()
        {
            try
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Entering StopOperation method");

                // Managed thread IDs decide whether the call has to be marshalled to the
                // operation's thread.
                if (System.Threading.Thread.CurrentThread.ManagedThreadId != m_objSecondryDispatcher.Thread.ManagedThreadId)
                {
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("Invoke Required");
                        m_objLogger.Trace("Thread ID in StopOperation :" + System.Threading.Thread.CurrentThread.ManagedThreadId);
                    }
                    m_objSecondryDispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadSwitchDelegate(StopOperation));
                }
                else
                {
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("Invoke not Required");
                        m_objLogger.Trace("Thread ID in StopOperation :" + System.Threading.Thread.CurrentThread.ManagedThreadId);
                    }

                    if (m_objSetupFingerPrintDlg != null)
                    {
                        m_objSetupFingerPrintDlg.Close();
                        // Shutting down the dialog's dispatcher ends its message loop so the
                        // operation thread can finish; only done when the flow runs on its own thread.
                        if (m_objSecondryDispatcher != m_objPrimaryDispatcher)
                        {
                            m_objSetupFingerPrintDlg.Dispatcher.InvokeShutdown();
                        }
                    }
                }
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting StopOperation method");
            }
        }

        /// <summary>
        /// Runs while the profile dialog is modal, so m_objSetupFingerPrintDlg is set. Close sets
        /// the registration code to 1 and saves the entered profile name with the transaction's
        /// user ID and password. Cancel leaves the code at the 2 set before the dialog opened.
        /// </summary>
        protected override void OnGUIEvent(int intEventCode)
        {
            if (m_objLogger != null)
                m_objLogger.Trace("intEventCode = " + intEventCode);

            switch (intEventCode)
            {
                case (Int32)CEventTypeManager.nGUIEventCode.GUIEVENT_CLOSEBUTTONPRESSED:
                    ((CTransactionDataForRegistration)m_objTranscationData).m_registration_code = 1;
                    SaveProfileData(m_objTranscationData.m_strWebsite, m_objTranscationData.m_strFormID, m_objSetupFingerPrintDlg.ProfileName, m_objTranscationData.m_strUserID, m_objTranscationData.m_strPassword);
                    break;
                case (Int32)CEventTypeManager.nGUIEventCode.GUIEVENT_CANCELBUTTONPRESSED:
                    break;
            }
        }

        private void LaunchProfileDialogForRegistration()
        {
            // Shown modally below; OnGUIEvent is attached only while it is open.
            m_objSetupFingerPrintDlg = new CSetupFingerPrintDialog(m_objTranscationData.m_strUserID, m_objTranscationData.m_strWebsite);
            m_objSetupFingerPrintDlg.m_GUIUpdated += new GUIEventHandler(OnGUIEvent);
            ((CTransactionDataForRegistration)m_objTranscationData).m_registration_code = 2;
            m_objSetupFingerPrintDlg.ShowDialog();
            m_objSetupFingerPrintDlg.m_GUIUpdated -= new GUIEventHandler(OnGUIEvent);
            // Set after the dialog closes, however it was closed.
            m_objTranscationData.m_authenticationReturnCode = 100;
            
            // On a separate operation thread, shutting down the dialog's dispatcher ends that
            // thread's message loop. On a blocking run the caller's dispatcher is left running.
            if (m_objSecondryDispatcher != m_objPrimaryDispatcher)
            {
                m_objSetupFingerPrintDlg.Dispatcher.InvokeShutdown();
            }

            m_objSetupFingerPrintDlg = null;
        }

        /// <summary>
        /// Subscribes before requesting verification so that a result reported during the request
        /// still reaches the handler; the handler removes itself when the result arrives.
        /// </summary>
        private void LaunchAuthenticationForRegistration()
        {
            if (m_objLogger != null)
            {
                m_objLogger.Debug("inside LaunchAuthenticationForRegistration");
                m_objLogger.Debug("User Name" + m_objTranscationData.m_strUserName + "Domain name" + m_objTranscationData.m_strDomain);
            }
            //subscribe to the authentication event
            TrueSuite.AUTH.CAuthenticationModule.GetInstance().VerificationUpdateForWebLogon += new TrueSuite.AUTH.VerificationForWebLogonDelegate(CWLORegistrationTransaction_VerificationUpdateForWebLogon);
            //verify the user using authentication modue
            TrueSuite.AUTH.CAuthenticationModule.GetInstance().VerifyUserForWebLogon(m_objTranscationData.m_strUserName, m_objTranscationData.m_strDomain,true, 0);

            if (m_objLogger != null)
                m_objLogger.Debug("exiting LaunchAuthenticationForRegistration");
        }

        /// <summary>
        /// Unsubscribes first, so each verification request is handled once. Only the
        /// successful-verification code opens the profile dialog; any other code ends the flow
        /// without a profile.
        /// </summary>
        void CWLORegistrationTransaction_VerificationUpdateForWebLogon(int intAuthenticationCode, bool bAutoLogin)
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering");

            if (m_objLogger != null)
                m_objLogger.Trace("Auth code received: " + intAuthenticationCode);
            // unsubscribe from the authentication module
            TrueSuite.AUTH.CAuthenticationModule.GetInstance().VerificationUpdateForWebLogon -= new TrueSuite.AUTH.VerificationForWebLogonDelegate(CWLORegistrationTransaction_VerificationUpdateForWebLogon);

            //if verification was success, show the setup dialog box
            if (intAuthenticationCode == (int)CEventTypeManager.nAuthentication.AUTHFEEDBACK_VERIFICATION_SUCCESSFULL)
                this.LaunchProfileDialogForRegistration();


        }

        /// <summary>
        /// constructor of the class 
        /// </summary>
        protected CWLORegistrationTransaction()
        {
            try
            {
                // Any failure to get the logger leaves it null rather than failing construction.
                m_objLogger = NLog.LogManager.GetLogger("TrueSuite.WLO.log");
            }
            catch
            {
                m_objLogger = null;
            }
        }

        /// <summary>
        /// Saves profile data given the website ID
        /// </summary>
        /// <param name="strWebsite">Website URL</param>
        /// <param name="strFormId">Form ID</param>
        /// <param name="strProfileName">Profile Name</param>
        /// <param name="strUserId">User ID</param>
        /// <param name="strPasswd">Password</param>
        public void SaveProfileData(string strWebsite, string strFormId, string strProfileName, string strUserId, string strPasswd)
        {
            try
            {
                // Writes only while a transaction is in progress; otherwise it only logs. The
                // profile is added under the transaction's user and domain for the given site with
                // IsLogInWithFP set to 0, then committed. Any exception is logged and swallowed,
                // so callers get no failure signal.
                if (InProgress == true)
                {
                    if (m_objLogger != null)
                        m_objLogger.Trace("CWLORegistrationTransaction.InProgress == true (Transaction)");

                    //// Add profile to website logon profiles
                    CWebsiteLogOnDatastore objWlodb = CWebsiteLogOnDatastore.GetInstance();
                    WDSProfile objProfile = new WDSProfile();
                    objProfile.Name = strProfileName;
                    objProfile.UserID = strUserId;
                    objProfile.Password = strPasswd;
                    objProfile.FormId = strFormId;
                    objProfile.IsLogInWithFP = 0;

                    if (m_objLogger != null)
                        m_objLogger.Trace("website: " + strWebsite);

                    objWlodb.AddProfile(m_objTranscationData.m_strUserName, m_objTranscationData.m_strDomain, strWebsite, objProfile);
                    objWlodb.Commit();

                    if (m_objLogger != null)
                        m_objLogger.Trace("Profile Added Successfully **Transaction");
                }
                else
                    if (m_objLogger != null)
                        m_objLogger.Trace("CWLORegistrationTransaction.InProgress != true (Transaction)");
            }
            catch (Exception exc)
            {
                if (m_objLogger != null)
                    m_objLogger.Error(exc.Message);
            }
        }


        /// <summary>
        /// checks if there is a profile exisiting for the website 
        /// </summary>
        /// <param name="strWebsite">Website URL</param>
        /// <returns> it returns true if profile if some existence is found </returns>
        protected bool ExistProfileData(string strWebsite, string strFormId, string strUserId, string strPasswd)
        {
            // A stored profile matches on exact user ID and password strings; the form ID appears
            // only in the log. A lookup that finds no profiles, or that throws, gives false.
            try
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("strWebsite: " + strWebsite +
                        ", strFormId: " + strFormId +
                        ", strUserId:" + strUserId);

                CWebsiteLogOnDatastore objWlodb = CWebsiteLogOnDatastore.GetInstance();
                ArrayList websiteProfileList;
                // Profiles are fetched for the transaction's user and domain, not for the IDs
                // passed in.
                if (objWlodb.GetProfiles(m_objTranscationData.m_strUserName, m_objTranscationData.m_strDomain, strWebsite, out websiteProfileList) > 0)
                    foreach (WDSProfile profile in websiteProfileList)
                        if (strUserId == profile.UserID && strPasswd == profile.Password)
                            return (true);

            }
            catch (Exception exc)
            {
                if (m_objLogger != null)
                    m_objLogger.Error(exc.Message);
            }
            return (false);
        }

        protected void GetWebsiteName(ref string strWebURL)
        {
            string[] arrDomains = null;
            string strWebsite = "";
            int i;

            //// Get website name
            if (!String.IsNullOrEmpty(strWebURL))
            {
                strWebURL = strWebURL.Trim();

                //// Sample Inputs
                //// www.youtube.com
                //// maps.google.com
                arrDomains = strWebURL.Split('.');
            }

            if (arrDomains != null && arrDomains.Length > 0)
            {
                // The loop stops before the last element, which is how the final label is left
                // out.
                for (i = 0; i < arrDomains.Length - 1; i++)
                {
                    if (arrDomains[i].ToLower() != "www")
                    {
                        strWebsite = strWebsite + arrDomains[i] + ".";
                    }
                }
                // Removes the dot appended after the last kept label.
                strWebsite = strWebsite.TrimEnd('.');
                strWebURL = strWebsite;
            }
        }

    }
}
