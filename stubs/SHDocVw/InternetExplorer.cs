// Stand-in for Internet Explorer's automation object (SHDocVw), a host program that cannot be had
// here: a plain class whose Navigate opens the address with the desktop's default handler.
using System.Diagnostics;

namespace SHDocVw
{
    /// <summary>
    /// A browser window as the quick launch drives it.
    /// </summary>
    public interface InternetExplorer
    {
        bool Visible { get; set; }
        void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers);
    }

    /// <summary>
    /// Stand-in browser: each Navigate opens the address through the shell.
    /// </summary>
    public class InternetExplorerClass : InternetExplorer
    {
        public bool Visible { get; set; }

        public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
        {
            Process.Start(new ProcessStartInfo(URL) { UseShellExecute = true });
        }
    }
}
