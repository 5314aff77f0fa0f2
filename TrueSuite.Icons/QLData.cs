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
        WEBSITE_TYPE = 1,
        eLocalItem = 2,
        Application = 2,
        APPLICATION = 2,
        APPLICATION_TYPE = 2,
        OEM = 3,
        OEM_BUNDLED_BROWSER_TYPE = 3,
        UBC = 4,
        PublicUnManaged = 5
    }

    /// <summary>
    /// What a touch of the finger launches: a web address or a local file, with the icon it was
    /// made from and the category (QLDataBaseType) that icon came from.
    /// </summary>
    public class QLData
    {
        public eFingerType QLDataFingerType { get; set; }
        public eQLIconDataBaseType QLDataBaseType { get; set; }
        public string QLIconLaunchPath { get; set; }
        public string QLIconTip { get; set; }
        public eQLIconType QLIconType { get; set; }
        public string QLIconUri { get; set; }
    }
}
