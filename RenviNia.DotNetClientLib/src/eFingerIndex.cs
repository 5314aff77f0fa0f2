/*
 * Numbers fingers for biometric calls: left hand 1 to 5 and right hand 6 to 10, thumb to pinkie in
 * each.
 */
namespace RenviNia.DotNetClientLib
{
    public enum eFingerIndex
    {
        /// <summary>
        /// Minus one marks an invalid finger, kept apart from zero, which means all fingers.
        /// </summary>
        FINGER_INVALID = -1,

        FINGER_ALL_FINGERS = 0,

        FINGER_LEFT_THUMB = 1,

        FINGER_LEFT_INDEX = 2,

        FINGER_LEFT_MIDDLE = 3,

        FINGER_LEFT_RING = 4,

        FINGER_LEFT_PINKIE = 5,

        FINGER_RIGHT_THUMB = 6,

        FINGER_RIGHT_INDEX = 7,

        FINGER_RIGHT_MIDDLE = 8,

        FINGER_RIGHT_RING = 9,

        FINGER_RIGHT_PINKIE = 10,
    }
}
