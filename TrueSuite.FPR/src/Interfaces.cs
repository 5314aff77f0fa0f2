/*
 * Contracts between the enrollment controller, the shell whose ContentPanel hosts views, and the
 * views the controller drives. Finger arguments are plain ints rather than FingerType.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace TrueSuite.FPR
{
    public interface IApplicationController
    {
        void InitializeShell(IApplicationShell shell);
        bool BeginEnrollment(int fingerType);
        void AbortEnrollment();
        bool RemoveFinger(int fingerType);
        void NavigateToTrueSuiteManager(int i);
        bool PopupGetStartWnd();
        bool PopupVerifyWnd();
        bool EnrolledUser { get; set; }
        bool IsNavigationStatus { get; set; }
        /// <summary>
        /// The name of the program's NLog logger, for the panels that log under it.
        /// </summary>
        string LoggerFilename { get; }
    }

    public interface IApplicationShell
    {
        DockPanel ContentPanel { get; }
    }

    /// <summary>
    /// Exposing the Dispatcher lets callers marshal updates onto the view's UI thread.
    /// </summary>
    public interface IView
    {
        Dispatcher Dispatcher { get; }
    }

    /// <summary>
    /// Swipe prompts come in three steps, each with its own bad-swipe variant; Unloaded has
    /// FrameworkElement's signature, so a WPF control can satisfy it with its built-in event.
    /// </summary>
    public interface IEnrollmentView : IView
    {
        void ShowFingerImage(int fingerType);
        void ShowDemoAnimation();
        void ShowWaitingForFirstSwipe();
        void ShowWaitingForSecondSwipe();
        void ShowWaitingForThirdSwipe();
        void ShowEnrollmentSuccessful(int fingerIndex);
        void ShowBadSwipe1();
        void ShowBadSwipe2();
        void ShowBadSwipe3();
        void ShowBadSwipeMessage(string message);
        event RoutedEventHandler Unloaded;
    }
}
