// A quick-launch icon of a category, a stored icon image, and the kinds of icon.
namespace TrueSuite.Icons
{
    /// <summary>
    /// Where an icon's picture comes from, under the names the parts use: a resource of the program
    /// (Internal), an image stored under its URL (ExternalDataBase), the icon of the file at the
    /// path (ExternalNoDataBase), or a pack URI (Web).
    /// </summary>
    public enum eQLIconType
    {
        Internal = 0,
        RESOURCE_TYPE_QLICON = 0,
        ExternalDataBase = 1,
        CUSTOM_TYPE_QLICON = 1,
        ExternalNoDataBase = 2,
        URI_TYPE_QLICON = 2,
        Web = 3
    }

    /// <summary>
    /// An icon listed in a category: its tip (its name in the list), its picture and what it launches.
    /// </summary>
    public class QLIcon
    {
        public string QLIconTip { get; set; }
        public eQLIconType QLIconType { get; set; }
        public string QLIconUri { get; set; }
        public string QLIconLaunchPath { get; set; }
    }

    /// <summary>
    /// An icon image kept under its URL; IsQLImageExist is false when none could be had.
    /// </summary>
    public class QLImage
    {
        public string QLImageUri { get; set; }
        public byte[] QLImageData { get; set; }
        public bool IsQLImageExist { get; set; }
    }
}
