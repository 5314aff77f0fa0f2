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
        /// Loads the string table of the thread's UI culture, gives the element that language and
        /// shows in each named element under it the string the table holds under its name.
        /// </summary>
        public static void LoadStrings(FrameworkElement objElement)
        {
            LoadStrings();
            objElement.Language = XmlLanguage.GetLanguage(Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);
            LoadNamedStrings(objElement);
        }

        /// <summary>
        /// Walks the logical tree under the parent. Only elements whose name is a key of the table
        /// are touched, so the texts that code sets stay as they are.
        /// </summary>
        private static void LoadNamedStrings(DependencyObject objParent)
        {
            foreach (object objChild in LogicalTreeHelper.GetChildren(objParent))
            {
                FrameworkElement objElement = objChild as FrameworkElement;
                if (objElement != null && objElement.Name != "" && Mui.GetString(objElement.Name) != "")
                {
                    Mui.SetString(objElement, objElement.Name);
                }
                if (objChild is DependencyObject)
                {
                    LoadNamedStrings((DependencyObject)objChild);
                }
            }
        }
    }
}
