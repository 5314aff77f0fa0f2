/*
 * Holds one finger's identity and enrollment flag; FingerID casts between int and the stored
 * FingerType in both directions, and FingerEnroll reads and writes the flag directly.
 */
namespace TrueSuite.FPR
{
    public class Finger
    {
        private FingerType fingerType;
        private bool IsEnrolled;
      
        public int FingerID
        {
            get
            {
                return (int)fingerType;
            }
            set
            {
                fingerType = (FingerType)value;
            }
        }

        public bool FingerEnroll
        {
            get
            {
                return IsEnrolled;
            }
            set
            {
                IsEnrolled = value;
            }
        }
    }
}
