// Stand-in for the fingerprint engine's domain types (TrueSuite.OAE.Domain); the engine itself cannot be had here.
namespace TrueSuite.OAE.Domain
{
    /// <summary>
    /// The kind of biometric SDK the engine runs on.
    /// </summary>
    public enum eSDKType
    {
        STANDARD = 0,
        eSDK_BRALAZO_ONLY,
        ST_WINBIO_PROVIDER,
        BIOAPI11,
        SDK_U2F
    }

    /// <summary>
    /// A finger, under every name the parts use: none 0, left thumb 1 .. left little 5,
    /// right thumb 6 .. right little 10.
    /// </summary>
    public enum eFingerType
    {
        UNSPECIFIED = 0,
        ANY = 0,
        Undefine = 0,
        eFingerTypeNone = 0,
        FingerTypeNone = 0,

        LEFT_THUMB = 1,
        LEFT_INDEX = 2,
        LEFT_MIDDLE = 3,
        LEFT_RING = 4,
        LEFT_PINKIE = 5,
        RIGHT_THUMB = 6,
        RIGHT_INDEX = 7,
        RIGHT_MIDDLE = 8,
        RIGHT_RING = 9,
        RIGHT_PINKIE = 10,

        LeftThumb = 1, LeftIndex = 2, LeftMiddle = 3, LeftRing = 4, LeftPinkie = 5,
        RightThumb = 6, RightIndex = 7, RightMiddle = 8, RightRing = 9, RightPinkie = 10,

        FingerTypeLeftThumb = 1, FingerTypeLeftIndex = 2, FingerTypeLeftMiddle = 3, FingerTypeLeftRing = 4, FingerTypeLeftLittle = 5,
        FingerTypeRightThumb = 6, FingerTypeRightindex = 7, FingerTypeRightMiddle = 8, FingerTypeRightRing = 9, FingerTypeRightLittle = 10,

        eFingerTypeLefthThumb = 1, eFingerTypeLeftIndex = 2, eFingerTypeLeftMiddle = 3, eFingerTypeLeftRing = 4, eFingerTypeLeftLittle = 5,
        eFingerTypeRightThumb = 6, eFingerTypeRightIndex = 7, eFingerTypeRightMiddle = 8, eFingerTypeRightRing = 9, eFingerTypeRightLittle = 10
    }
}
