// Stand-in for the fingerprint engine's constants; the engine itself cannot be had here.
namespace TrueSuite.OAE
{
    /// <summary>
    /// Sensor models, as the sensor id that GetSensorAllProperty reports.
    /// </summary>
    public enum OaeConstants
    {
        UT_ST = 1,
        EC_MM = 2,
        UT_SDU = 3,
        UT_NEXT = 4,
        SAP_3 = 5,
        UT_FIRST = 6
    }

    /// <summary>
    /// Usage feedback of a swipe, as the engine reports it during an enrollment.
    /// </summary>
    public static class OAEDefs
    {
        public const int DSID_USAGEFEEDBACK_OK_TOOFAST = 101;
        public const int DSID_USAGEFEEDBACK_OK_TOOHIGH = 102;
        public const int DSID_USAGEFEEDBACK_OK_TOOLOW = 103;
        public const int DSID_USAGEFEEDBACK_PARTIAL = 104;
        public const int DSID_USAGEFEEDBACK_WRONG_FINGER = 105;
        public const int DSID_USAGEFEEDBACK_DIRTY_SENSOR = 106;
    }
}
