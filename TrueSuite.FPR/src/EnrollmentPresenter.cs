/*
 * Runs the fingerprint enrollment screen. BeginEnrollment or RestartEnrollment records the session
 * user, requested finger and password, then starts capture in the enrollment module.
 * EnrollmentUpdateHandler receives each result code from that module and routes it to an outcome
 * method, which updates the EnrollmentPanel through the base class's Invoke. waitingOnSwipeNumber
 * carries the swipe count across those callbacks and picks which prompt the view shows. A static
 * flag marks an enrollment in progress, and RemoveFinger deletes a finger and turns its
 * quick-launch entries back into icons.
 */
using System;
using TrueSuite.ENRL;
using TrueSuite.EDS;
using System.Windows;
using TrueSuite.SharedResources;
using TrueSuite.ProfileManagement;
using System.Collections.Generic;
using NLog;
using TrueSuite.Icons;
using TrueSuite.OAE.Domain;
using TrueSuite.FPL;
using TrueSuite.TBAUtilities;
using TrueSuite.WDS;

namespace TrueSuite.FPR
{
    public class EnrollmentPresenter : PresenterBase
    {
        private readonly EnrollmentPanel view;
        /// <summary>
        /// The finger asked for by the last Begin or Restart call. Completion callbacks compare the
        /// reported fingerIndex against it to tell the requested finger's completion from other
        /// success notifications.
        /// </summary>
        private int m_intFingerType;
        private string m_strUserName = "";
        private string m_strDomain = "";
        /// <summary>
        /// Kept so that the retry in enrollmentTask_SensorNotFound can start enrollment again with
        /// the same arguments.
        /// </summary>
        private string m_strPassword;
        /// <summary>
        /// One-based number of the swipe being awaited. GoodSwipe increments it, and Begin, Restart
        /// and a duplicate swipe reset it to 1. For example, after two good swipes it is 3, which
        /// selects the third-swipe prompt. A fourth good swipe makes it 4, which is the value
        /// MoreGoodSwipe checks for.
        /// </summary>
        int waitingOnSwipeNumber = 1;
        /// <summary>
        /// Static, so every presenter shares one logger and each constructor reassigns it. Every
        /// method null-checks it because a failed lookup leaves it null.
        /// </summary>
        private static NLog.Logger m_objLogger = null;
        /// <summary>
        /// Static, so the flag outlives a single presenter and is shared through IsInEnrollment. It
        /// is set by Begin and Restart and cleared on completion of the requested finger, on
        /// failure, on unplug and on unload. The success timer reads it before resetting feedback.
        /// </summary>
        private static bool m_bInEnrollment = false;
        /// <summary>
        /// Created only after the requested finger succeeds while navigation status is on. Its
        /// handler disposes it and sets this field back to null.
        /// </summary>
        private System.Timers.Timer m_SuccEnrlTimer;

        public EnrollmentPresenter(EnrollmentPanel view)
            : base(view)
        {
            try
            {
                // The lookup is wrapped so that a logging failure leaves the logger null instead
                // of failing construction.
                m_objLogger = NLog.LogManager.GetLogger("TrueSuite.FPR.log");
            }
            catch (Exception ex)
            {
                m_objLogger = null;
            }

            this.view = view;
            CLoginUserUtilities objSession = new CLoginUserUtilities();
            // Fills in user and domain at construction so RemoveFinger, GetFingerCount and
            // DeleteUserData have a user before any enrollment starts. Begin and Restart read them
            // again.
            objSession.GetSessionUser(ref m_strUserName, ref m_strDomain);
            // Teardown is tied to the view's Unloaded event. The anonymous delegate cannot be
            // removed later, so it stays attached for the view's lifetime.
            this.view.Unloaded += delegate { EnrollmentPresenterUnloaded(); };
        }

        private void EnrollmentPresenterUnloaded()
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering EnrollmentPresenterUnloaded()");

            try
            {
                // Status 0 both detaches the update handler and aborts the engine session, so no
                // further results reach a view that has been unloaded.
                AbortEnrollment(0);
                m_bInEnrollment = false;
                GC.Collect();
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting EnrollmentPresenterUnloaded()" + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting EnrollmentPresenterUnloaded()");
            }
        }

        private void enrollmentTask_GoodSwipe()
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering enrollmentTask_GoodSwipe()");
            try
            {
                // The counter is incremented before the comparisons. The first good swipe turns 1
                // into 2 and shows the second-swipe prompt, and the next turns 2 into 3 and shows
                // the third. Values past 3 change no prompt here.
                waitingOnSwipeNumber++;
                if (waitingOnSwipeNumber == 2)
                {
                    Invoke(new NoArgDelegate(view.ShowWaitingForSecondSwipe));
                    Invoke(new OneArgDelegate(view.ShowSuccessPanelMessage), Mui.GetString(315));
                }
                if (waitingOnSwipeNumber == 3)
                {
                    Invoke(new NoArgDelegate(view.ShowWaitingForThirdSwipe));
                    Invoke(new OneArgDelegate(view.ShowSuccessPanelMessage), Mui.GetString(315));
                }
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting enrollmentTask_GoodSwipe()" + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting enrollmentTask_GoodSwipe()");
            }
        }

        private void enrollmentTask_MoreGoodSwipe()
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering enrollmentTask_MoreGoodSwipe()");

            try
            {
                // The counter starts at 1, so a value of 4 or more means three good swipes were
                // already counted. Only the prompt changes; the counter is left as it is.
                if (waitingOnSwipeNumber >= 4)
                {
                    if (m_objLogger != null)
                        m_objLogger.Trace("Three Good Swip but not Success. Abort current enrollment");

                    Invoke(new NoArgDelegate(view.ShowWaitingForMoreSwipe));
                }
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting enrollmentTask_MoreGoodSwipe()" + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting enrollmentTask_MoreGoodSwipe()");
            }
        }
        private void enrollmentTask_BadSwipe(int intUsageFeedback)
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering enrollmentTask_BadSwipe()");

            try
            {
                // The bad-swipe indicator matches the swipe currently awaited. The counter is not
                // advanced, so the same swipe is asked for again. At a count of 4 or more, only
                // the message on the last line is shown.
                if (waitingOnSwipeNumber == 1)
                {
                    Invoke(new NoArgDelegate(view.ShowBadSwipe1));
                }
                if (waitingOnSwipeNumber == 2)
                {
                    Invoke(new NoArgDelegate(view.ShowBadSwipe2));
                }
                if (waitingOnSwipeNumber == 3)
                {
                    Invoke(new NoArgDelegate(view.ShowBadSwipe3));
                }
                Invoke(new OneArgDelegate(view.ShowBadSwipeMessage), GetBadSwipeMessage(intUsageFeedback));
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting enrollmentTask_BadSwipe()" + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting enrollmentTask_BadSwipe()");
            }
        }

        private void enrollmentTask_DuplicatedSwipe(int intUsageFeedback)
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering enrollmentTask_DuplicatedSwipe()");

            try
            {
                // A duplicated swipe starts the sequence over from the first swipe. The counter is
                // reset after the view calls, so it keeps its old value if either Invoke throws.
                Invoke(new NoArgDelegate(view.ShowWaitingForFirstSwipe));
                Invoke(new OneArgDelegate(view.ShowBadSwipeMessage), GetBadSwipeMessage(intUsageFeedback));
                waitingOnSwipeNumber = 1;
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting enrollmentTask_DuplicatedSwipe()" + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting enrollmentTask_DuplicatedSwipe()");
            }
        }
        private void enrollmentTask_EnrollmentCompleted(int fingerIndex)
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering enrollmentTask_EnrollmentCompleted()");

            try
            {
                // The success indicator is shown for whichever finger was reported. The message
                // after it appears only when that finger is the one requested.
                Invoke(new OneIntArgDelegate(view.ShowEnrollmentSuccessful), fingerIndex);
                if (fingerIndex == m_intFingerType)
                    Invoke(new OneArgDelegate(view.ShowSuccessPanelMessage), Mui.GetString(645));
                // This first-enrollment block runs only while the user is not yet marked as
                // enrolled. EnrolledUser is set to true further down, so later completions skip
                // it.
                if (!ApplicationController.Current.EnrolledUser)
                {
                    //Check GiNa Setting
                    bool showAdministrationInformation = false;
                    // Major versions below 6 are the Windows releases before Vista. Only on those
                    // is the GINA registry value checked and written.
                    if (System.Environment.OSVersion.Version.Major < 6)
                    {
                        CLoginUserUtilities objUserUtilities = new CLoginUserUtilities();
                        string currentUserGroup = "Administrator";
                        GINA gina = new GINA();
                        // Under the UBC custom ID, the GINA value is written only when the current
                        // user's group equals "Administrator". Other builds write it whenever it
                        // is missing. Writing it sets showAdministrationInformation so the extra
                        // text is added to the dialog.
                        if (InstallationUtilities.GetCustomID() == CUSTOM_ID.UBC)
                        {
                            if (objUserUtilities.GetCurrentUserGroup() == currentUserGroup)
                            {
                                if (!gina.IsGINAKeyExist())
                                {
                                    showAdministrationInformation = true;
                                    gina.CreateGinaDLLKey();
                                }
                            }
                        }
                        else
                        {
                            if (!gina.IsGINAKeyExist())
                            {
                                showAdministrationInformation = true;
                                gina.CreateGinaDLLKey();
                            }
                        }
                    }

                    // For the requested finger, the dialog shows the base text, plus the
                    // administration text if the GINA value was just written. For any other
                    // finger, a dialog appears only when the administration text is needed.
                    if (fingerIndex == m_intFingerType)
                    {
                        string messageBoxText = Mui.GetString(523);
                        if (showAdministrationInformation)
                        {
                            messageBoxText += "\n\n";
                            messageBoxText += Mui.GetString(455);
                        }
                        TrueSuite.SharedResources.TrueSuiteMessageBox mb = new TrueSuiteMessageBox(Mui.GetString(645), TrueSuiteMessageBox._MB_OK);
                        mb.ShowMyDialog(messageBoxText, TrueSuiteMessageBox._MB_ICONINFORMATION);
                        mb.Close();
                    }
                    else if(showAdministrationInformation)
                    {
                        string messageBoxText = string.Empty;
                        messageBoxText += Mui.GetString(455);
                        TrueSuite.SharedResources.TrueSuiteMessageBox mb = new TrueSuiteMessageBox(Mui.GetString(645), TrueSuiteMessageBox._MB_OK);
                        mb.ShowMyDialog(messageBoxText, TrueSuiteMessageBox._MB_ICONINFORMATION);
                        mb.Close();
                    }
                    try
                    {//Set the touchctrl flag to false as not to show it again by default!
                        // This uses the process's Environment user and domain, not the session
                        // fields. The inner try keeps a datastore failure from skipping the
                        // EnrolledUser update and the steps after it.
                        CEnrollmentDatastore.GetInstance().SaveTouchCtrlFlag(Environment.UserName, Environment.UserDomainName,
                            2, false, true);
                    }
                    catch (Exception ex)
                    {
                        if (m_objLogger != null)
                            m_objLogger.Trace("Exiting enrollmentTask_EnrollmentCompleted()" + ex.Message);
                    }
                }
                // Set after any successful finger, requested or not.
                ApplicationController.Current.EnrolledUser = true;
                if (fingerIndex == m_intFingerType)
                {
                    Invoke(new NoArgDelegate(view.SetHandFoucus));
                    // Clearing the flag here is what lets the timer handler reset the feedback a
                    // second later.
                    m_bInEnrollment = false;
                    if (ApplicationController.Current.IsNavigationStatus)
                    {
                        // A System.Timers.Timer raises Elapsed on a thread-pool thread about 1000
                        // ms after Start. That is why the handler goes through Invoke to reach the
                        // view.
                        m_SuccEnrlTimer = new System.Timers.Timer();
                        m_SuccEnrlTimer.Interval = 1000.0;
                        m_SuccEnrlTimer.Elapsed += new System.Timers.ElapsedEventHandler(SuccessEnrollmentTimerHandler);
                        m_SuccEnrlTimer.Start();
                        m_SuccEnrlTimer.Enabled = true; 
                    }
                    // Without navigation status no timer is scheduled, and a message is shown
                    // instead.
                    if (!ApplicationController.Current.IsNavigationStatus)
                        Invoke(new OneArgDelegate(view.ShowSuccessPanelMessage), Mui.GetString(363));
                }
                // The Go button is shown after every success, for any finger.
                Invoke(new NoArgDelegate(view.ShowGoBtn));
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting enrollmentTask_EnrollmentCompleted()" + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting enrollmentTask_EnrollmentCompleted()");
            }
        }
        private void SuccessEnrollmentTimerHandler(object source, System.Timers.ElapsedEventArgs e)
        {
            // Removing with a new delegate instance works because delegates compare equal by
            // target and method. Unsubscribing, stopping and disposing make the timer fire only
            // once.
            m_SuccEnrlTimer.Elapsed -= new System.Timers.ElapsedEventHandler(SuccessEnrollmentTimerHandler);
            m_SuccEnrlTimer.Stop();
            m_SuccEnrlTimer.Dispose();
            m_SuccEnrlTimer = null;
            // If a new enrollment started within the second, the flag is true again and the
            // feedback is left as it is.
            if (!m_bInEnrollment)
            {
                Invoke(new NoArgDelegate(view.ResetUserFeedBack));
            }
        }


        private void enrollmentTask_EnrollmentFailure()
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering enrollmentTask_EnrollmentFailure()");
            try
            {
                // When reached from EnrollmentUpdateHandler, the update handler has already been
                // detached, so no further results follow.
                Invoke(new NoArgDelegate(view.ShowEnrollmentFailure));
                m_bInEnrollment = false;
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting enrollmentTask_EnrollmentFailure()" + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting enrollmentTask_EnrollmentFailure()");
            }
        }
        private void enrollmentTask_SensorUnPlugged()
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering enrollmentTask_SensorUnPlugged()");
            try
            {
                Invoke(new NoArgDelegate(view.ShowEnrollmentFailure));
                // Unlike the plain failure path, this also aborts the engine's session.
                CEnrollmentModule.GetInstance().AbortEnrollment();
                m_bInEnrollment = false;
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting enrollmentTask_SensorUnPlugged()" + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting enrollmentTask_SensorUnPlugged()");
            }
        }
        private void enrollmentTask_SensorNotFound()
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering enrollmentTask_SensorNotFound()");

            try
            {
                // The handler is detached before the dialog, so no updates arrive while the user
                // decides. On retry it is attached again and enrollment restarts with the stored
                // user, finger and password. On cancel the view navigates away and the handler
                // stays detached.
                CEnrollmentModule.GetInstance().EnrollmentUpdateEvent -= new CEnrollmentModule.EnrollmentUpdateDelegate(EnrollmentUpdateHandler);
                TrueSuiteMessageBox mb = new TrueSuiteMessageBox();
                if (mb.ShowMyDialog(Mui.GetString(372), TrueSuiteMessageBox._MB_ICONWARNING))
                {
                    CEnrollmentModule.GetInstance().EnrollmentUpdateEvent += new CEnrollmentModule.EnrollmentUpdateDelegate(EnrollmentUpdateHandler);
                    CEnrollmentModule.GetInstance().StartEnrollment(m_strUserName, m_strDomain, m_intFingerType, m_strPassword);
                }
                else
                {
                    Invoke(new NoArgDelegate(view.NavigateOnCancel));
                }
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting enrollmentTask_SensorNotFound()" + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting enrollmentTask_SensorNotFound()");
            }
        }

        /// <summary>
        /// Abort comes before Start so any session the engine still holds is cleared. The handler
        /// is detached and then attached first, so calling this again keeps a single subscription.
        /// </summary>
        public void BeginEnrollment(int fingerType, string strPassword)
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering BeginEnrollment()");
            try
            {
                //reset swipe number to 1;
                waitingOnSwipeNumber = 1;
                m_bInEnrollment = true;
                // Touch-to-launch status is set to 1 before capture starts. RemoveFinger sets it
                // back to 0 when the last finger is removed.
                CEnrollmentDatastore.GetInstance().SetTouchToLaunchStatus(m_strUserName, m_strDomain, 1);
                // Removed before subscribing, so repeated calls keep a single cancel handler.
                view.m_guiStatus -= new GUIStatus(EnrollmentCancelHadler);
                view.m_guiStatus += new GUIStatus(EnrollmentCancelHadler);
                view.ShowFingerImage(fingerType);
                view.ShowWaitingForFirstSwipe();
                CLoginUserUtilities objSession = new CLoginUserUtilities();
                string userName = "";
                string userDomain = "";
                // The session user is read again on each call and replaces the values from the
                // constructor, so the stored fields match what is passed to StartEnrollment.
                objSession.GetSessionUser(ref userName, ref userDomain);
                m_strUserName = userName;
                m_strDomain = userDomain;
                m_intFingerType = fingerType;
                m_strPassword = strPassword;
                CEnrollmentModule.GetInstance().EnrollmentUpdateEvent -= new CEnrollmentModule.EnrollmentUpdateDelegate(EnrollmentUpdateHandler);
                CEnrollmentModule.GetInstance().EnrollmentUpdateEvent += new CEnrollmentModule.EnrollmentUpdateDelegate(EnrollmentUpdateHandler);
                CEnrollmentModule.GetInstance().AbortEnrollment();
                CEnrollmentModule.GetInstance().StartEnrollment(userName, userDomain, fingerType, strPassword);
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting BeginEnrollment()" + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting BeginEnrollment()");
            }
        }

        /// <summary>
        /// Unlike BeginEnrollment, this neither subscribes the update handler nor aborts first.
        /// Results reach this presenter only while the handler is still attached from an earlier
        /// BeginEnrollment or SensorNotFound retry.
        /// </summary>
        public void RestartEnrollment(int fingerType, string strPassword)
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering RestartEnrollment()");
            try
            {
                m_bInEnrollment = true;
                CEnrollmentDatastore.GetInstance().SetTouchToLaunchStatus(m_strUserName, m_strDomain, 1);
                view.ShowFingerImage(fingerType);
                view.ShowWaitingForFirstSwipe();
                //reset swipe number to 1;
                waitingOnSwipeNumber = 1;
                CLoginUserUtilities objSession = new CLoginUserUtilities();
                string userName = "";
                string userDomain = "";
                objSession.GetSessionUser(ref userName, ref userDomain);
                m_strUserName = userName;
                m_strDomain = userDomain;
                m_intFingerType = fingerType;
                m_strPassword = strPassword;
                CEnrollmentModule.GetInstance().RestartEnrollment(userName, userDomain, fingerType, strPassword);
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting RestartEnrollment()" + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting RestartEnrollment()");
            }
        }

        /// <summary>
        /// Returns true only when something was deleted. An exception is logged, and whatever
        /// removed held at that point is returned.
        /// </summary>
        public bool RemoveFinger(int fingerType)
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering RemoveFinger()");
            bool removed = false;
            try
            {
                int[] arrInt;
                // A count of 1 means the finger is the user's last one. Then it is removed only if
                // it matches and the user confirms, and the whole user's data and start statuses
                // are cleared. For example, with {3} enrolled, removing 3 deletes the user after
                // confirmation, and removing 5 does nothing. With {3,5} enrolled, removing 5
                // deletes just that finger.
                if (1 == CEnrollmentModule.GetInstance().GetEnrolledFingerIDs(m_strUserName, m_strDomain, out arrInt))
                {
                    if (arrInt[0] == fingerType)
                    {
                        TrueSuiteMessageBox mb = new TrueSuiteMessageBox();
                        if (mb.ShowMyDialog(Mui.GetString(439), TrueSuiteMessageBox._MB_ICONWARNING))
                        {
                            DeleteUserData();
                            removed = true;
                            CEnrollmentDatastore.GetInstance().SetTouchToLaunchStatus(m_strUserName, m_strDomain, 0);
                            CEnrollmentDatastore.GetInstance().SetShowStartWindowAgainStatus(m_strUserName, m_strDomain, 0);
                            ApplicationController.Current.EnrolledUser = false;
                        }

                    }

                }
                else
                {
                    if (CEnrollmentModule.GetInstance().DeleteEnrolledFinger(m_strUserName, m_strDomain, fingerType))
                        removed = true;
                }

                if (removed)
                {
                    if (m_objLogger != null)
                        m_objLogger.Trace("Remove the related QLData");

                    List<eFingerType> fingerList = new List<eFingerType>();
                    fingerList.Add((eFingerType)fingerType);
                    List<QLData> removedQLData = new List<QLData>();
                    // removedQLData is filled by reference with the quick-launch entries that were
                    // bound to the removed finger.
                    QuickLaunchModule.GetInstance().RemoveQLDataForUser(m_strUserName, m_strDomain, fingerList, ref removedQLData);
                    if (m_objLogger != null)
                        m_objLogger.Trace("QLData Count: " + removedQLData.Count.ToString());

                    List<QLIcon> iconList = null;
                    QLIcon icon = null;
                    eFingerType fingerIndex = eFingerType.ANY;
                    eQLIconDataBaseType iconDatabaseType = eQLIconDataBaseType.UBC;

                    // Each removed entry is converted back to an icon and added to the icon
                    // database type that the conversion reports. fingerIndex and iconDatabaseType
                    // are reset before each call because the conversion writes them by reference.
                    foreach (QLData qldata in removedQLData)
                    {
                        fingerIndex = eFingerType.ANY;
                        iconDatabaseType = eQLIconDataBaseType.UBC;
                        icon = QuickLaunchModule.GetInstance().ConvertQLData2QLIcon(qldata, ref fingerIndex, ref iconDatabaseType);
                        iconList = new List<QLIcon>();
                        iconList.Add(icon);
                        if (m_objLogger != null)
                            m_objLogger.Trace("QLIcon Tip: " + icon.QLIconTip);
                        QuickLaunchModule.GetInstance().AddQLIconForUser(m_strUserName, m_strDomain, iconDatabaseType, iconList);
                    }
                }
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Error("Exiting RemoveFinger()" + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting RemoveFinger()");
            }
            return removed;
        }

        /// <summary>
        /// Website logon data is cleaned up first, then the enrolled user is deleted from the
        /// enrollment module.
        /// </summary>
        public void DeleteUserData()
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering DeleteUserData()");
            try
            {
                CWebsiteLogOnDatastore.GetInstance().CleanUpUser(m_strUserName, m_strDomain);

                CEnrollmentModule.GetInstance().DeleteEnrolledUser(m_strUserName, m_strDomain);

            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting DeleteUserData()" + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting DeleteUserData()");
            }
        }

        /// <summary>
        /// Returns the count that GetEnrolledFingerIDs returns, or 0 if it throws. The finger IDs
        /// themselves are discarded.
        /// </summary>
        public int GetFingerCount()
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering GetFingerCount()");
            int fingerCount = 0;
            try
            {
                int[] arrInt;
                fingerCount = CEnrollmentModule.GetInstance().GetEnrolledFingerIDs(m_strUserName, m_strDomain, out arrInt);
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting GetFingerCount()" + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting GetFingerCount()");
            }
            return fingerCount;
        }
        /// <summary>
        /// Maps a usage-feedback code to a localized message. Any code without its own case,
        /// unknown ones included, gets the default string. An empty string is returned only if the
        /// lookup throws.
        /// </summary>
        private string GetBadSwipeMessage(int intUsageFeedback)
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering GetFingerCount()");
            string message = "";
            try
            {
                switch (intUsageFeedback)
                {
                    case OAE.OAEDefs.DSID_USAGEFEEDBACK_OK_TOOFAST:
                        message = Mui.GetString(415);
                        break;
                    case OAE.OAEDefs.DSID_USAGEFEEDBACK_OK_TOOHIGH:
                        message = Mui.GetString(417);
                        break;
                    case OAE.OAEDefs.DSID_USAGEFEEDBACK_OK_TOOLOW:
                        message = Mui.GetString(416);
                        break;
                    case OAE.OAEDefs.DSID_USAGEFEEDBACK_PARTIAL:
                        message = Mui.GetString(413);
                        break;
                    case OAE.OAEDefs.DSID_USAGEFEEDBACK_WRONG_FINGER:
                        message = Mui.GetString(414);
                        break;
                    case OAE.OAEDefs.DSID_USAGEFEEDBACK_DIRTY_SENSOR:
                        message = Mui.GetString(202);
                        break;
                    case 12:
                        message = Mui.GetString(375);
                        break;
                    default:
                        message = Mui.GetString(154);
                        break;
                }
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting GetFingerCount()" + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting GetFingerCount()");
            }
            return message;
        }
        /// <summary>
        /// Subscribed to the view's m_guiStatus event by BeginEnrollment. The status value passes
        /// straight to AbortEnrollment, which decides whether the update handler is detached.
        /// </summary>
        private void EnrollmentCancelHadler(int intStatus)
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering EnrollmentCancelHadler()");

            try
            {
                AbortEnrollment(intStatus);
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting EnrollmentCancelHadler()" + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting EnrollmentCancelHadler()");
            }
        }

        private void EnrollmentUpdateHandler(int intResultCode, string strDescription, int intCustomData, string strCustomData, int fingerIndex)
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering EnrollmentUpdateHandler()");

            try
            {
                // Focus moves to Cancel on every update, before the result code is examined.
                Invoke(new NoArgDelegate(view.SetFocusOnCancel));

                switch (intResultCode)
                {
                    case CEnrollmentModule.ENROLLMENT_SUCCESS:
                        // A success for a different finger keeps the subscription, so later
                        // updates still arrive. Only the requested finger's success ends it.
                        if (m_intFingerType == fingerIndex)
                        {
                            //Terminate Enrollment
                            CEnrollmentModule.GetInstance().EnrollmentUpdateEvent -= new CEnrollmentModule.EnrollmentUpdateDelegate(EnrollmentUpdateHandler);
                        }
                        enrollmentTask_EnrollmentCompleted(fingerIndex);
                        break;
                    case CEnrollmentModule.ENROLLMENT_FAILURE:
                        // Terminal codes detach the handler before the outcome method runs, so no
                        // further updates are delivered. Codes with no case here are ignored.
                        CEnrollmentModule.GetInstance().EnrollmentUpdateEvent -= new CEnrollmentModule.EnrollmentUpdateDelegate(EnrollmentUpdateHandler);
                        enrollmentTask_EnrollmentFailure();
                        break;
                    case CEnrollmentModule.ENROLLMENT_SENSORERROR:
                        CEnrollmentModule.GetInstance().EnrollmentUpdateEvent -= new CEnrollmentModule.EnrollmentUpdateDelegate(EnrollmentUpdateHandler);
                        enrollmentTask_EnrollmentFailure();
                        break;
                    case CEnrollmentModule.ENROLLMENT_FeatureGenerationFailed:
                        CEnrollmentModule.GetInstance().EnrollmentUpdateEvent -= new CEnrollmentModule.EnrollmentUpdateDelegate(EnrollmentUpdateHandler);
                        enrollmentTask_EnrollmentFailure();
                        break;
                    case CEnrollmentModule.ENROLLMENT_MOREGOODSWIPE:
                        enrollmentTask_MoreGoodSwipe();
                        break;
                    case CEnrollmentModule.ENROLLMENT_GOODSWIPE:
                        enrollmentTask_GoodSwipe();
                        break;
                    case CEnrollmentModule.ENROLLMENT_BADSWIPE:
                        enrollmentTask_BadSwipe(intCustomData);
                        break;
                    case CEnrollmentModule.ENROLLMENT_DUPLICATED:
                        enrollmentTask_DuplicatedSwipe(intCustomData);
                        break;
                    case CEnrollmentModule.ENROLLMENT_SENSOR_NOT_FOUND:
                        // This case does not detach here because enrollmentTask_SensorNotFound
                        // detaches and reattaches the handler itself.
                        enrollmentTask_SensorNotFound();
                        break;
                    case CEnrollmentModule.ENROLLMENT_SENSOR_UNPLUGGED:
                        CEnrollmentModule.GetInstance().EnrollmentUpdateEvent -= new CEnrollmentModule.EnrollmentUpdateDelegate(EnrollmentUpdateHandler);
                        enrollmentTask_SensorUnPlugged();
                        break;
                }
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting EnrollmentUpdateHandler()" + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting EnrollmentUpdateHandler()");
            }
        }

        /// <summary>
        /// Status 0 detaches the update handler and aborts. Status 1 aborts but keeps the
        /// subscription. Any other value does nothing.
        /// </summary>
        public void AbortEnrollment(int intStatus)
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering AbortEnrollment()");
            try
            {
                switch (intStatus)
                {
                    case 0:
                        CEnrollmentModule.GetInstance().EnrollmentUpdateEvent -= new CEnrollmentModule.EnrollmentUpdateDelegate(EnrollmentUpdateHandler);
                        CEnrollmentModule.GetInstance().AbortEnrollment();
                        break;
                    case 1:
                        CEnrollmentModule.GetInstance().AbortEnrollment();
                        break;
                }
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting AbortEnrollment()" + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting AbortEnrollment()");
            }
        }

        /// <summary>
        /// Static, so any code can read or set the shared in-enrollment flag without holding a
        /// presenter.
        /// </summary>
        public static bool IsInEnrollment
        {
            get
            {
                return m_bInEnrollment;
            }
            set
            {
                m_bInEnrollment = value;
            }
        }

    }
}
