using System.ComponentModel;
using System.Windows.Forms;

namespace Zaltenor.Toys
{
    /// <summary>
    /// The running application as the library sees it.
    /// </summary>
    public static class Context
    {
        /// <summary>
        /// The application's main window, owner of the library's modeless forms; set by the host.
        /// While it is null those forms have no owner.
        /// </summary>
        public static Form MainForm { get; set; }

        /// <summary>
        /// True while the code runs inside a forms designer rather than in the application.
        /// </summary>
        public static bool DesignMode
        {
            get { return LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
        }

        /// <summary>
        /// Handles the window messages that are waiting, so forms repaint during work on the UI
        /// thread.
        /// </summary>
        public static void Yield()
        {
            Application.DoEvents();
        }
    }
}
