/*
 * Lists feedback on a capture attempt, implicitly numbered from None at zero; SampleGood is 1 and
 * others name problems such as placement or swipe speed.
 */
namespace RenviNia.DotNetClientLib
{
    public enum eUsageFeedback
    {
        UsageFeedback_None = 0,

        UsageFeedback_SampleGood,

        UsageFeedback_TooFarLeft,

        UsageFeedback_TooFarRight,

        UsageFeedback_SwipeTooFast,

        UsageFeedback_SwipeTooSlow,

        UsageFeedback_SwipeTooShort,

        UsageFeedback_Timeout,

        UsageFeedback_TooHigh,

        UsageFeedback_TooLow,

        UsageFeedback_TooHard,

        UsageFeedback_TooSoft,

        UsageFeedback_SensorDirty,

        UsageFeedback_SensorWet,

        UsageFeedback_SwipeTooSkewed,

        /// <summary>
        /// SpecialData ends the list at 15; appending members here keeps earlier values stable.
        /// </summary>
        UsageFeedback_SpecialData,
    }
}
