/*
 * Runs the update-login transaction as a lazily created singleton: the caller's data must be
 * exactly CTransactionDataForUpdateLogIn, and only one transaction may run at a time. Both start
 * paths listen to the authentication module's VerificationUpdateForWebLogon event only for the
 * duration of VerifyUserForWebLogon, and the callback sets m_bIsUserVerified. StartOperation then
 * lets a verified user edit the site's stored profiles in a modal dialog and saves them on code 1.
 * StartWLOOperation only reports the verdict through StartWLOTransaction's bStatus.
 * StopTransaction routes StopOperation to the dispatcher thread that runs the operation, then
 * waits until InProgress reports false.
 */
using System;
using System.Windows.Threading;
using System.Threading;
using System.Security;
using TrueSuite.TBAUtilities;
using System.Collections;
using System.Windows;
using NLog;

using TrueSuite.AUTH;
using TrueSuite.EDS;
using TrueSuite.SharedResources;
using TrueSuite.WDS;

namespace TrueSuite.WLO {
    internal class CWLOUpdateLogInTransaction : CAbstractWLOTransaction {
        /// <summary>
        /// Null when logger creation fails in the constructor, which is why every log call is
        /// guarded.
        /// </summary>
        NLog.Logger m_objLogger;
        /// <summary>
        /// Written by OnVerificationUpdateForWebLogon during verification, read after
        /// VerifyUserForWebLogon returns, then reset to false so the next transaction starts
        /// unverified.
        /// </summary>
        bool m_bIsUserVerified;
        /// <summary>
        /// Set by StartOperation for a verified user; StopOperation closes it if it is still set.
        /// </summary>
        private CUpdateLogInDetailsDialog m_objUpdateLogInDetailsDlg;

        #region Singleton Instantiation :
        private CWLOUpdateLogInTransaction() {
            try {
                m_objLogger = NLog.LogManager.GetLogger("TrueSuite.WLO.log");
            }
            catch {
                m_objLogger=null;
            }
        }

        /// <summary>
        /// Creates the instance on the first call and returns the same object on every later call.
        /// </summary>
        public static CWLOUpdateLogInTransaction GetInstance() {

            if (m_instance == null) {
                m_instance = new CWLOUpdateLogInTransaction();
            }

            return m_instance;
        
        }

        private static CWLOUpdateLogInTransaction m_instance;
        #endregion

        /// <summary>
        /// Validates in order: no transaction running, data not null, data of the exact type. Each
        /// failure throws before any state is changed.
        /// </summary>
        public override void StartTransaction(CTransactionData data) {

            if (m_bTransactionInProgress == false) {

                if (data != null) {

                    Type tDataType = data.GetType();
                    // Type.GetType resolves this unqualified name in the calling assembly. The
                    // equality test accepts only that exact type, so a subclass or any other
                    // CTransactionData kind is rejected with InvalidCastException.
                    Type tUpdateLogInDataType = Type.GetType("TrueSuite.WLO.CTransactionDataForUpdateLogIn");

                    if (tDataType == tUpdateLogInDataType) {

                        m_data = (CTransactionDataForUpdateLogIn)data;
                        // The thread that started the transaction; StartOperation compares the
                        // dialog's dispatcher against it to decide whether to shut that dispatcher
                        // down.
                        m_objPrimaryDispatcher = Dispatcher.CurrentDispatcher;

                        if (m_objLogger != null) {
                            m_objLogger.Trace("Primary Dispatcher thread ID :" + m_objPrimaryDispatcher.Thread.ManagedThreadId);
                            m_objLogger.Trace("Primary Dispatcher thread Aprtment State:" + Thread.CurrentThread.GetApartmentState());
                        }

                        // True runs the whole flow within this call; false hands it to
                        // StartOperationInBackGround.
                        if (m_data.m_blocking == true) {
                            if (m_objLogger != null) {
                                m_objLogger.Trace("Starting blocking transaction");
                            }
                            StartOperation();
                        }
                        else {
                            if (m_objLogger != null) {
                                m_objLogger.Trace("Starting non blocking transaction");
                            }
                            StartOperationInBackGround();
                        }
                    }
                    else {
                        throw new InvalidCastException("Cannot Convert CTransactionData into CTransactionDataForWebLogin");
                    }
                }
                else {
                    throw new NullReferenceException("CTransaction Data is null");
                }
            }
            else {
                throw new InvalidOperationException("A Trasnaction is already in progress");
            }

        }

        /// <summary>
        /// Passes m_Type through to verification and reports the result in bStatus instead of
        /// showing the update dialog. bStatus is cleared first, so any of the exceptions below
        /// leaves it false.
        /// </summary>
        public override void StartWLOTransaction(CTransactionData data, ref Boolean bStatus, int m_Type) {
            bStatus = false;
            if (m_bTransactionInProgress == false) {

                if (data != null) {

                    Type tDataType = data.GetType();
                    Type tUpdateLogInDataType = Type.GetType("TrueSuite.WLO.CTransactionDataForUpdateLogIn");

                    if (tDataType == tUpdateLogInDataType) {

                        m_data = (CTransactionDataForUpdateLogIn)data;
                        m_objPrimaryDispatcher = Dispatcher.CurrentDispatcher;

                        if (m_objLogger != null) {
                            m_objLogger.Trace("Primary Dispatcher thread ID :" + m_objPrimaryDispatcher.Thread.ManagedThreadId);
                            m_objLogger.Trace("Primary Dispatcher thread Aprtment State:" + Thread.CurrentThread.GetApartmentState());
                        }

                        if (m_data.m_blocking == true) {
                            if (m_objLogger != null) {
                                m_objLogger.Trace("Starting blocking transaction");
                            }
                            StartWLOOperation(m_Type);
                            // Copies the verdict out, then resets the shared flag so a later
                            // transaction cannot inherit it.
                            bStatus = m_bIsUserVerified;
                            m_bIsUserVerified = false;
                        }
                        else {
                            if (m_objLogger != null) {
                                m_objLogger.Trace("Starting non blocking transaction");
                            }
                            StartWLOOperationInBackGround(m_Type);
                            bStatus = m_bIsUserVerified;
                            m_bIsUserVerified = false;
                        }
                    }
                    else {
                        throw new InvalidCastException("Cannot Convert CTransactionData into CTransactionDataForWebLogin");
                    }
                }
                else {
                    throw new NullReferenceException("CTransaction Data is null");
                }
            }
            else {
                throw new InvalidOperationException("A Trasnaction is already in progress");
            }

        }

        public override void StopTransaction() {

            try {

                if (m_objLogger != null) {
                    m_objLogger.Trace("Entering StopTransaction method");
                }

                // Stopping when nothing is in progress throws InvalidOperationException; the
                // finally block still logs the exit.
                if (InProgress == true) {
                    StopOperation();

                    // StopOperation may only queue work on another dispatcher, so this polls every
                    // 100 ms until InProgress reports false.
                    while (InProgress == true) {
                        //just idle while the transaction gets stopped.
                        Thread.Sleep(100);
                    }

                }
                else {
                    throw new InvalidOperationException();
                }

            }
            finally {
                if (m_objLogger != null) {
                    m_objLogger.Trace("Exiting StopTransaction method");
                }
            }

        }

        /// <summary>
        /// m_data is assigned only when a transaction starts, so these accessors read the last
        /// transaction's data and throw NullReferenceException before any transaction has started.
        /// </summary>
        public void GetUpdateLogInWebsiteName(ref string strUserName, ref string strDomain, ref string strWebsite) {
            strUserName = m_data.m_strUserName;
            strDomain = m_data.m_strDomain;
            strWebsite = m_data.m_strWebsite;
        }

        public string GetWebsiteName() {
            return m_data.m_strWebsite;
        }

        protected override CTransactionData GetTransactionData() {
            return m_data;
        }
        private CTransactionDataForUpdateLogIn m_data;

        protected override void StartOperation() {
            try {
                m_bTransactionInProgress = true;
                // Remembering the thread this runs on lets StopOperation, when called from another
                // thread, marshal back here.
                m_objSecondryDispatcher = Dispatcher.CurrentDispatcher;

                if (m_objLogger != null) {
                    m_objLogger.Trace("Thread ID in StartOperation :" + Thread.CurrentThread.ManagedThreadId);
                    if (m_objSecondryDispatcher != null) {
                        m_objLogger.Trace("Secondry Dispatcher Thread ID in StartOperation :" + m_objSecondryDispatcher.Thread.ManagedThreadId);
                        m_objLogger.Trace("Secondry Dispatcher Thread Aprtment State in StartOperation :" + m_objSecondryDispatcher.Thread.GetApartmentState());
                    }
                }
                // Set the UI Culture before displaying any UI
                CWebsiteLogOnModule.SetUICulture();

                TrueSuite.AUTH.CAuthenticationModule.GetInstance().VerificationUpdateForWebLogon += new VerificationForWebLogonDelegate(OnVerificationUpdateForWebLogon);

                // The return code is only logged. The verdict comes from the event callback, which
                // has to be subscribed before this call and is removed right after it.
                int result = CAuthenticationModule.GetInstance().VerifyUserForWebLogon(m_data.m_strUserName, m_data.m_strDomain, false, 0);
                if (m_objLogger != null) {
                    m_objLogger.Trace("Return code after launching verificatio in Update details= " + result);

                }

                TrueSuite.AUTH.CAuthenticationModule.GetInstance().VerificationUpdateForWebLogon -= new VerificationForWebLogonDelegate(OnVerificationUpdateForWebLogon);

                // Only a user the callback marked verified (code 1) sees the dialog. ShowDialog
                // blocks until the dialog closes, and the button handler saves profiles while it
                // is open.
                if (m_bIsUserVerified) {
                    m_objUpdateLogInDetailsDlg = new CUpdateLogInDetailsDialog();
                    m_objUpdateLogInDetailsDlg.ButtonClickEvent += new CUpdateLogInDetailsDialog.ButtonClickDelegate(m_objUpdateLogInDetailsDlg_ButtonClickEvent);
                    m_objUpdateLogInDetailsDlg.ShowDialog();
                    m_objUpdateLogInDetailsDlg.ButtonClickEvent -= new CUpdateLogInDetailsDialog.ButtonClickDelegate(m_objUpdateLogInDetailsDlg_ButtonClickEvent);
                    m_bIsUserVerified = false;
                }

                // Set to 100 whether or not the user was verified or anything was saved.
                m_data.m_authenticationReturnCode = 100;

                if (m_objUpdateLogInDetailsDlg != null && m_objUpdateLogInDetailsDlg.Dispatcher != m_objPrimaryDispatcher) {
                    // A dialog on its own thread has its dispatcher shut down so that thread can end; the field is
                    // then cleared so StopOperation does not touch a finished dialog.
                    m_objUpdateLogInDetailsDlg.Dispatcher.InvokeShutdown();
                }
                m_objUpdateLogInDetailsDlg = null;

            }
            catch (Exception e) {
                if (m_objLogger != null) {
                    m_objLogger.Error("Exception occured in update logon details flow" + e.Message);
                }

                // On failure the event is detached and any open dialog is closed, so a later
                // transaction starts without a stale subscription or window.
                TrueSuite.AUTH.CAuthenticationModule.GetInstance().VerificationUpdateForWebLogon -= new VerificationForWebLogonDelegate(OnVerificationUpdateForWebLogon);

                if (m_objUpdateLogInDetailsDlg != null) {
                    m_objUpdateLogInDetailsDlg.Close();
                    if (m_objUpdateLogInDetailsDlg.Dispatcher != m_objPrimaryDispatcher) {
                        m_objUpdateLogInDetailsDlg.Dispatcher.InvokeShutdown();
                    }
                }

            }
            finally {
                // Runs on success and on failure alike, so a new transaction can start afterwards.
                m_bTransactionInProgress = false;
            }

        }

        /// <summary>
        /// Same verification as StartOperation, but it passes m_Type through Convert.ToInt32
        /// instead of 0 and shows no dialog; the verdict stays in m_bIsUserVerified for
        /// StartWLOTransaction to read. A value Convert cannot handle throws inside the try and is
        /// only logged.
        /// </summary>
        protected override void StartWLOOperation(object m_Type) {
            try {
                m_bTransactionInProgress = true;
                m_objSecondryDispatcher = Dispatcher.CurrentDispatcher;

                if (m_objLogger != null) {
                    m_objLogger.Trace("Thread ID in StartOperation :" + Thread.CurrentThread.ManagedThreadId);
                    if (m_objSecondryDispatcher != null) {
                        m_objLogger.Trace("Secondry Dispatcher Thread ID in StartOperation :" + m_objSecondryDispatcher.Thread.ManagedThreadId);
                        m_objLogger.Trace("Secondry Dispatcher Thread Aprtment State in StartOperation :" + m_objSecondryDispatcher.Thread.GetApartmentState());
                    }
                }
                // Set the UI Culture before displaying any UI
                CWebsiteLogOnModule.SetUICulture();

                TrueSuite.AUTH.CAuthenticationModule.GetInstance().VerificationUpdateForWebLogon += new VerificationForWebLogonDelegate(OnVerificationUpdateForWebLogon);

                int result = CAuthenticationModule.GetInstance().VerifyUserForWebLogon(m_data.m_strUserName, m_data.m_strDomain, false, Convert.ToInt32(m_Type));
                if (m_objLogger != null) {
                    m_objLogger.Trace("Return code after launching verificatio in Update details= " + result);

                }

                TrueSuite.AUTH.CAuthenticationModule.GetInstance().VerificationUpdateForWebLogon -= new VerificationForWebLogonDelegate(OnVerificationUpdateForWebLogon);
                m_data.m_authenticationReturnCode = 100;

            }
            catch (Exception e) {
                if (m_objLogger != null) {
                    m_objLogger.Error("Exception occured in update logon details flow" + e.Message);
                }

                TrueSuite.AUTH.CAuthenticationModule.GetInstance().VerificationUpdateForWebLogon -= new VerificationForWebLogonDelegate(OnVerificationUpdateForWebLogon);
            }
            finally {
                m_bTransactionInProgress = false;
            }

        }

        /// <summary>
        /// Method to stop the operation and switch over to the secondry deispatcher thread if stop operation is being called from another thread.
        /// </summary>
        protected override void StopOperation() {

            try {
                if (m_objLogger != null) {
                    m_objLogger.Trace("Entering StopOperation method");
                }
                // Compares the calling thread with the one running the operation. From any other
                // thread, it queues itself on that dispatcher with BeginInvoke and returns at once
                // without waiting.
                if (Thread.CurrentThread.ManagedThreadId != m_objSecondryDispatcher.Thread.ManagedThreadId) {
                    if (m_objLogger != null) {
                        m_objLogger.Trace("Invoke Required");
                        m_objLogger.Trace("Thread ID in StopOperation :" + Thread.CurrentThread.ManagedThreadId);
                    }
                    // The queued call runs only when that dispatcher next processes its queue, for
                    // example while ShowDialog's modal loop is running.
                    m_objSecondryDispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadSwitchDelegate(StopOperation));
                    return;
                }
                else {
                    if (m_objLogger != null) {
                        m_objLogger.Trace("Invoke not Required");
                        m_objLogger.Trace("Thread ID in StopOperation :" + Thread.CurrentThread.ManagedThreadId);
                    }

                    // Detaching before Abort means a verdict raised during the abort no longer
                    // reaches OnVerificationUpdateForWebLogon. The dialog is then closed, and its
                    // dispatcher is shut down when it runs on a thread other than the primary one.
                    CAuthenticationModule.GetInstance().VerificationUpdateForWebLogon -= new VerificationForWebLogonDelegate(OnVerificationUpdateForWebLogon);
                    CAuthenticationModule.GetInstance().Abort();

                    if (m_objUpdateLogInDetailsDlg != null) {
                        m_objUpdateLogInDetailsDlg.Close();
                        if (m_objUpdateLogInDetailsDlg.Dispatcher != m_objPrimaryDispatcher) {
                            m_objUpdateLogInDetailsDlg.Dispatcher.InvokeShutdown();
                        }
                    }
                }
            }
            finally {
                if (m_objLogger != null) {
                    m_objLogger.Trace("Exiting StopOperation method");
                }
            }

        }

        /// <summary>
        /// Only code 1 counts as verified; any other code, or a later callback, overwrites the
        /// flag, and bAutoLogin is not used.
        /// </summary>
        private void OnVerificationUpdateForWebLogon(int intAuthenticationCode, bool bAutoLogin) {
            switch (intAuthenticationCode) {
                case 1:
                    m_bIsUserVerified = true;
                    break;

                default:
                    m_bIsUserVerified = false;
                    break;
                    
            }
        }

        void m_objUpdateLogInDetailsDlg_ButtonClickEvent(int intCode, ArrayList lstProfiles) {

            if (m_objLogger != null) {
                m_objLogger.Trace("Received Button Click Event code: " + intCode);
            }

            // Code 1 replaces the stored profiles for this user, domain and website with
            // lstProfiles and commits the datastore; 0 and any other code change nothing.
            switch (intCode) {
                case 0:
                    break;
                case 1:
                    if (m_objLogger != null) {
                        m_objLogger.Trace("Obtain save message from update profile dialog");
                    }
                    CWebsiteLogOnDatastore.GetInstance().SetProfiles(m_data.m_strUserName, m_data.m_strDomain, m_data.m_strWebsite, lstProfiles);
                   
                    CWebsiteLogOnDatastore.GetInstance().Commit();
                   
                    break;

            }
        }


    }
}
