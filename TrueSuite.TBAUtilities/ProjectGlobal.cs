// Prepares the user-interface strings of the thread's UI culture before a window shows them.
using System.Threading;
using System.Windows;
using System.Windows.Markup;

namespace TrueSuite.TBAUtilities
{
    /// <summary>
    /// String loading for the windows.
    /// </summary>
    public static class ProjectGlobal
    {
        /// <summary>
        /// Loads the string table of the thread's UI culture.
        /// </summary>
        public static void LoadStrings()
        {
            Mui.LoadTable(Thread.CurrentThread.CurrentUICulture.Name);
        }

        /// <summary>
        /// Loads the string table of the thread's UI culture and gives the element that language.
        /// </summary>
        public static void LoadStrings(FrameworkElement objElement)
        {
            LoadStrings();
            objElement.Language = XmlLanguage.GetLanguage(Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);
        }
    }
}
