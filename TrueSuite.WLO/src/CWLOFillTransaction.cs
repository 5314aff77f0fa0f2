/*
 * Runs a singleton transaction that fills a website's stored logon credentials once the user
 * passes web-logon verification. StartTransaction accepts only CTransactionDataForFilling. It then
 * runs StartOperation on the calling thread or in the background, depending on the blocking flag.
 * StartOperation checks enrollment and loads the website's profiles. It subscribes
 * OnVerificationUpdate, then runs verification. If that succeeds, it takes the only profile or
 * asks the user to pick one, copies the credentials into m_data and notifies the controller.
 * StopTransaction hands off to StopOperation, which aborts verification on the operation's
 * dispatcher thread. It then waits until the shared in-progress flag, cleared in StartOperation's
 * finally block, drops.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Resources;
using TrueSuite.AUTH;
using TrueSuite.WDS;
using TrueSuite.EDS;
using TrueSuite.WLO;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using TrueSuite.TBAUtilities;
using NLog;

namespace TrueSuite.WLO
{
    internal class CWLOFillTransaction : TrueSuite.WLO.CAbstractWLOTransaction
    {
        NLog.Logger m_objLogger;
        CIniManager m_objWLOConfiguration;
        /// <summary>
        /// Created on the first GetInstance call and returned on every later call.
        /// </summary>
        private static CWLOFillTransaction m_instance;
        private CTransactionData m_data;
        /// <summary>
        /// Reset at the start of each operation; only a successful verification callback sets it.
        /// </summary>
        bool m_bUserVerified;

        private CWLOFillTransaction()
        {
            try
            {
                m_objLogger = NLog.LogManager.GetLogger("TrueSuite.WLO.log");
            }
            catch
            {
                m_objLogger = null;
            }
        }//private CWLOFillTransaction() 

        public static CWLOFillTransaction GetInstance()
        {
            if (null == m_instance)
            {
                m_instance = new CWLOFillTransaction();
            }

            return m_instance;
        }//GetInstance() 

        public override void StartTransaction(CTransactionData objTransData)
        {
            if (false == m_bTransactionInProgress)
            {
                if (null != objTransData)
                {

                    Type type = objTransData.GetType();
                    // An exact type comparison, so a type derived from CTransactionDataForFilling
                    // is also rejected with InvalidCastException.
                    Type dataTypeForLogin = Type.GetType("TrueSuite.WLO.CTransactionDataForFilling");

                    if (type == dataTypeForLogin)
                    {
                        m_data = objTransData;

                        // Captures the dispatcher of the thread that started the transaction.
                        m_objPrimaryDispatcher = Dispatcher.CurrentDispatcher;
                        if (m_objLogger != null)
                        {
                            m_objLogger.Trace("Primary Dispatcher thread ID :" + m_objPrimaryDispatcher.Thread.ManagedThreadId);
                            m_objLogger.Trace("Primary Dispatcher thread Apartment State:" + Thread.CurrentThread.GetApartmentState().ToString());
                        }

                        if (m_data.m_blocking)
                        {
                            this.StartOperation();
                        }
                        else
                        {
                            this.StartOperationInBackGround();
                        }


                    }//if(  type == dataTypeForLogin )
                    else
                    {
                        throw new InvalidCastException("Cannot Convert CTransactionData into CTransactionDataForWebLogin");
                    }
                }//if ( null != objTransData )
                else
                {
                    throw new NullReferenceException("CTransaction Data is null");
                }
            }
            else
            {
                // A second start while one is running throws instead of queuing.
                throw new InvalidOperationException("A Trasnaction is already in progress");
            }
        }//public void StartTransaction()

        public override void StopTransaction()
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering StopTransaction method");
                }
                // Stopping when nothing is in progress throws InvalidOperationException.
                if (true == InProgress)
                {
                    // StopOperation may only post itself to another dispatcher and return at once,
                    // so the loop polls every 100 ms until StartOperation's finally block clears
                    // the flag.
                    this.StopOperation();

                    while (true == InProgress)
                    {
                        Thread.Sleep(100);
                    }//while( true == InProgress)
                }//if ( true == InProgress)
                else
                {
                    throw new InvalidOperationException();
                }//else // IF TRANSACTION does not exists
            }//try
            finally
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Exiting StopTransaction method");
                }
            }
        }
        //for displaying the site name where fill happened
        public void GetWebsiteAndUrl(ref string strUser, ref string strWebsite)
        {
            // Requires a prior StartTransaction, because m_data is set only there.
            strUser = m_data.m_strUserName;
            strWebsite = m_data.m_strWebsite;
        }

        protected override CTransactionData GetTransactionData()
        {
            return m_data;
        }

        protected override void StartOperation()
        {
            try
            {


                m_bUserVerified = false;
                m_bTransactionInProgress = true;



                // Records the dispatcher of the thread actually running the operation, which
                // StopOperation targets.
                m_objSecondryDispatcher = Dispatcher.CurrentDispatcher;

                CWebsiteLogOnModule.SetUICulture();

                m_objWLOConfiguration = CWLOConfigManager.GetInstance();

                if (m_objLogger != null)
                {
                    m_objLogger.Debug("m_objWLOConfiguration has been received successfully...");
                }



                // When the user is not enrolled, nothing is filled, but the return code below is
                // still set to 100.
                if (CEnrollmentDatastore.GetInstance().IsUserEnrolled(m_data.m_strUserName, m_data.m_strDomain) > 0)
                {
                    //Check if the site exits in the profile table
                    WDSUser objUser;
                    CWebsiteLogOnDatastore.GetInstance().GetUser(m_data.m_strUserName, m_data.m_strDomain, out objUser);
                    bool bFill = false;
                    WDSProfile objSelectedUserProfile = null;
                    ArrayList arlProfiles = null;
                    int iRetVal = CWebsiteLogOnDatastore.GetInstance().GetProfiles(m_data.m_strUserName, m_data.m_strDomain, m_data.m_strWebsite, out arlProfiles);
                    if (iRetVal > 0)
                    {
                        // Subscribing before the verify call ensures the result is caught;
                        // OnVerificationUpdate removes the subscription itself.
                        CAuthenticationModule.GetInstance().VerificationUpdateForWebLogon += new VerificationForWebLogonDelegate(OnVerificationUpdate);
                        int iretval = CAuthenticationModule.GetInstance().VerifyUserForWebLogon(m_data.m_strUserName, m_data.m_strDomain, false, 0);

                        if (m_objLogger != null)
                        {
                            m_objLogger.Trace("Launched verification returned code: " +
                                             iretval);
                        }
                        // The fill proceeds only if OnVerificationUpdate has already run with a
                        // success code by the time VerifyUserForWebLogon returns.
                        if (m_bUserVerified == true)
                        {
                            // A single profile is used without asking; any other count goes
                            // through the selection dialog.
                            if (arlProfiles.Count == 1)
                            {
                                if (m_objLogger != null)
                                {
                                    m_objLogger.Trace("One Profile Exists for this website");
                                }
                                objSelectedUserProfile = (WDSProfile)arlProfiles[0];
                                m_data.m_strUserID = objSelectedUserProfile.UserID;
                                m_data.m_strPassword = objSelectedUserProfile.Password;
                                m_data.m_strFormID = objSelectedUserProfile.FormId;
                                bFill = true;

                        
                            }//if( lstUserProfile.Count == 1 )
                            else
                            {
                                if (m_objLogger != null)
                                {
                                    m_objLogger.Trace("More than one Profiles exists.");
                                }

                                string[] strProfileNames;
                                if (1 == CWebsiteLogOnDatastore.GetInstance().GetProfileNames(m_data.m_strUserName, m_data.m_strDomain, m_data.m_strWebsite, out strProfileNames))
                                {
                                    MultipleProfilesDialog dlgGetProfile = new MultipleProfilesDialog();

                                    // A null result means no profile was chosen, so bFill stays
                                    // false and nothing is filled.
                                    string strSelectedProfile = dlgGetProfile.Show(strProfileNames);



                                    if (null != strSelectedProfile)
                                    {

                                        //Find the user profile selected in the dialog box
                                        foreach (WDSProfile objProfile in arlProfiles)
                                        {
                                            // Names are compared case-sensitively, and the loop
                                            // does not stop at a match, so if several profiles
                                            // share the selected name the last one wins.
                                            if (objProfile.Name == strSelectedProfile)
                                            {
                                                if (m_objLogger != null)
                                                {
                                                    m_objLogger.Trace("Profile Selected: " + strSelectedProfile);
                                                }

                                                m_data.m_strUserID = objProfile.UserID;
                                                m_data.m_strPassword = objProfile.Password;
                                                m_data.m_strFormID = objProfile.FormId;

                                                bFill = true;
                                                objSelectedUserProfile = objProfile;

                                            }//if( objProfile.Name ==  str )
                                        }//foreach(WDSProfile objProfile in lstUserProfile)
                                    }//if null != str
                                }//if( 1 == CWebsiteLogOnDatastore.GetInstance().GetProfileNames(

                            }// else for if( lstUserProfile.Count == 1 )
                        }//if(m_bUserVerified == true)

                        if (bFill == true)
                        {
                            if (objSelectedUserProfile != null)
                            {
                                m_data.m_strProfileName = objSelectedUserProfile.Name;

                                if (m_objLogger != null)
                                {
                                    m_objLogger.Debug("profile object is not null " + objSelectedUserProfile.Name);
                                }
                            }


                            // Runs only after the chosen profile's user ID, password and form ID
                            // have been copied into m_data.
                            NotifyUpdateToController();
                        }
                    }//if(iRetVal >0)
                }// if(CEnrollmentDatastore.GetInstance().IsUserEnrolled(m_data.m_strUserName, m_data.m_strDomain) > 0)
                // Skipped when an exception escapes the block above, so the code is 100 only on a
                // normal finish, filled or not.
                m_data.m_authenticationReturnCode = 100;

            }
            catch (Exception exception)//use of catch as saparate finish was not synchronized with end of method 
            {
                if (null != m_objLogger)
                {
                    m_objLogger.Error("Exception occrured in Fill transaction" + exception.Message);
                }

                // On failure the subscription is removed and verification aborted, so a late
                // callback does not touch this transaction.
                CAuthenticationModule.GetInstance().VerificationUpdateForWebLogon -= new VerificationForWebLogonDelegate(OnVerificationUpdate);
                CAuthenticationModule.GetInstance().Abort();

            }
            finally
            {
                // Always cleared, which releases the wait loop in StopTransaction.
                CAbstractWLOTransaction.m_bTransactionInProgress = false;

            }

        }//private void StartOperation()

        protected override void StopOperation()
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering StopOperation method");
                }

                // If no operation has ever started, the secondary dispatcher is null, and the
                // resulting exception is caught and logged below.
                if (Thread.CurrentThread.ManagedThreadId != m_objSecondryDispatcher.Thread.ManagedThreadId)
                {
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("Invoke Required");
                        m_objLogger.Trace("Thread ID in StopOperation :" + Thread.CurrentThread.ManagedThreadId);
                    }
                    // Reposts this method to the operation's thread and returns without waiting.
                    m_objSecondryDispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadSwitchDelegate(this.StopOperation));

                }//if( Thread.CurrentThread.ManagedThreadId != m_objSecondryDispatcher.Thread.ManagedThreadId)
                else
                {
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("Invoke not Required");
                        m_objLogger.Trace("Thread ID in StopOperation :" + Thread.CurrentThread.ManagedThreadId);
                    }

                    // Runs on the operation's own thread, removing the callback before aborting
                    // verification.
                    CAuthenticationModule.GetInstance().VerificationUpdateForWebLogon -= new VerificationForWebLogonDelegate(OnVerificationUpdate);
                    CAuthenticationModule.GetInstance().Abort();
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("After all logging");
                    }
                }//else for if(Thread.CurrentThread.ManagedThreadId != m_objSecondryDispatcher.Thread.ManagedThreadId)
            }//try 
            catch (Exception exception)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Error(exception.Message);
                }
            }
            finally
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Exiting StopOperation method");
                }
            }
        }//private void Stop()

        private void OnVerificationUpdate(int ResultCode, bool FillWithoutFP)
        {


            if (m_objLogger != null)
            {
                m_objLogger.Trace(@"ResultCode = " + ResultCode);
            }

            // Unsubscribes on the first callback, so later updates are not handled.
            CAuthenticationModule.GetInstance().VerificationUpdateForWebLogon -= new VerificationForWebLogonDelegate(OnVerificationUpdate);

            switch (ResultCode)
            {
                // Only the success code marks the user as verified; every other code leaves the
                // flag false, and no fill happens.
                case (int)EVerificationErrorCode.eVrfySuccessful:
                    {
                        m_bUserVerified = true;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }//switch(ResultCode)

        }//OnVerificationUpdate(int ResultCode, bool FillWithoutFP)


    }//class CWLOFillTransaction : CWLOTransaction
}
