// Ids of user-interface strings that the program's start-up messages look up with Mui.GetString.
namespace TrueSuite.SharedResources
{
    /// <summary>
    /// String ids of the start-up messages.
    /// </summary>
    public enum StringResourceIds
    {
        IDS_MSG_FPLAUN_OSSENSORMEDIAWARNING = 3001,
        IDS_MSG_FPLAUN_NOFLASHED = 3002
    }
}
