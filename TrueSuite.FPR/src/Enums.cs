/*
 * Small integer codes for button state, finger enrollment progress, finger identity and touch
 * control modes.
 */
namespace TrueSuite.FPR
{
    internal enum BTSTATUS
    {
        BtStatus_SelectFinger = 0,
        BtStatus_Cancel = 1,
        BtStatus_Disable = 2,
    }

    /// <summary>
    /// A finger button's state, stored as int through FingerProperty (the same numbers as HandControl uses).
    /// </summary>
    public enum EnrollmentStatus
    {
        /// <summary>
        /// FingerStatus below uses the same 0, 1, 2 numbering, so the two convert by a plain int
        /// cast.
        /// </summary>
        NotEnrolled = 0,
        Enrolling = 1,
        Enrolled = 2,
    }

    public enum FingerStatus
    {
        FingerUnenrolled = 0,
        FingerEnrolling = 1,
        FingerEnrolled = 2,
    }

    public enum FingerType
    {
        /// <summary>
        /// The left hand runs 1 to 5 from thumb to pinky and the right hand 6 to 10 from thumb to
        /// pinky; no finger has the value 0.
        /// </summary>
        RightPinky = 10,
        RightRing = 9,
        RightMiddle = 8,
        RightIndex = 7,
        RightThumb = 6,
        LeftThumb = 1,
        LeftIndex = 2,
        LeftMiddle = 3,
        LeftRing = 4,
        LeftPinky = 5,
    }

    public enum TouchCtrlType
    {
        TouchCtrl_Diable = 0,
        TouchCtrl_EnableFUS = 1,
        TouchCtrl_EnalbeQL = 2,
        TouchCtrl_EnableFUSAndQL = 3,
        TouchCtrl_EnableScroll = 4,
        TouchCtrl_EnablePage = 5,
    }
}
