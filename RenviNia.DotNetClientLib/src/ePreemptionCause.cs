/*
 * Lists preemption causes, implicitly numbered from None at zero to ApplicationFocus at three.
 */
namespace RenviNia.DotNetClientLib
{
    public enum ePreemptionCause
    {
        PreemptionCause_None = 0,

        PreemptionCause_HighPriorityRequest,

        PreemptionCause_SessionChange,

        PreemptionCause_ApplicationFocus,
    }
}
