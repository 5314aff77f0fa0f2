/*
 * Lists operational prompt codes with explicit values 0 to 13, covering an operation's progress,
 * sampling cues and preemption.
 */
namespace RenviNia.DotNetClientLib
{
    public enum eOperationalPrompt
    {
        OpPrompt_None = 0,

        OpPrompt_OperationStarted = 1,

        OpPrompt_OperationQueued = 2,

        OpPrompt_OperationDelayed = 3,

        OpPrompt_OperationCancelled = 4,

        OpPrompt_OperationFailed = 5,

        OpPrompt_OperationCompleted = 6,

        OpPrompt_BeginSample = 7,

        OpPrompt_RemoveFinger = 8,

        /// <summary>
        /// Values 9 to 11 belong together: a preemption request, the preemption itself, or its
        /// rejection.
        /// </summary>
        OpPrompt_RequestPreemption = 9,

        OpPrompt_OperationPreempted = 10,

        OpPrompt_PreemptionRejected = 11,

        OpPrompt_FlashOperationCompleted = 12,

        OpPrompt_OperationNoMatch = 13,
    }
}
