// Stand-in for ShellDll.ShellBrowser (a Windows shell-namespace library): the root of the shell
// namespace, the desktop. Here the desktop is the user's desktop folder (created when it is
// absent, as the Windows desktop folder always exists).
using System;
using System.IO;

namespace ShellDll
{
    public sealed class ShellBrowser
    {
        public ShellBrowser()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Desktop");
            }
            DirectoryInfo desktop = new DirectoryInfo(path);
            if (!desktop.Exists)
            {
                desktop.Create();
                desktop.Refresh();
            }
            DesktopItem = ShellItem.CreateDesktop(this, desktop);
        }

        /// <summary>The desktop item: the top of the namespace.</summary>
        public ShellItem DesktopItem { get; }
    }
}
