// Custom builds of the suite, as InstallationUtilities.GetCustomID reports them.
namespace TrueSuite.TBAUtilities
{
    /// <summary>
    /// Custom build ids; 0 is the standard build.
    /// </summary>
    public enum eCustomIDType
    {
        Talnevel = 1
    }
}
