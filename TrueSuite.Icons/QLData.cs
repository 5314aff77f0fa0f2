// One quick-launch entry of a finger, and the kinds of entry.
using TrueSuite.OAE.Domain;

namespace TrueSuite.Icons
{
    /// <summary>
    /// Kinds of quick-launch entry, under the names the parts use (eWebsite = Website, eLocalItem = Application).
    /// </summary>
    public enum eQLIconDataBaseType
    {
        Undefine = 0,
        eWebsite = 1,
        Website = 1,
        WEBSITE = 1,
        eLocalItem = 2,
        Application = 2,
        APPLICATION = 2,
        OEM = 3,
        UBC = 4,
        PublicUnManaged = 5
    }

    /// <summary>
    /// What a touch of the finger launches: a web address or a local file.
    /// </summary>
    public class QLData
    {
        public eFingerType QLDataFingerType { get; set; }
        public eQLIconDataBaseType QLDataBaseType { get; set; }
        public string QLIconLaunchPath { get; set; }
    }
}
