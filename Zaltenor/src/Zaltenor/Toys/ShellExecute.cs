using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Zaltenor.Toys
{
    /// <summary>
    /// Hands paths to the desktop: opens them in their application (a folder in the desktop's file
    /// manager) and shows their properties.
    /// </summary>
    public static class ShellExecute
    {
        /// <summary>
        /// Opens the path with the desktop's application for it, through xdg-open.
        /// </summary>
        public static void Open(string path)
        {
            ProcessStartInfo info = new ProcessStartInfo("xdg-open", _Quote(path));
            info.UseShellExecute = false;
            using (Process.Start(info))
            {
            }
        }

        /// <summary>
        /// Shows the properties of a folder or file (location, contents, size, dates) in a message
        /// box.
        /// </summary>
        public static void OpenProperties(string path)
        {
            string text;
            if (Directory.Exists(path))
            {
                DirectoryInfo folder = new DirectoryInfo(path);
                text = string.Format(
                    "Location: {0}\nContains: {1} folders, {2} files\nCreated: {3:G}\nModified: {4:G}",
                    folder.Parent != null ? folder.Parent.FullName : folder.FullName,
                    folder.GetDirectories().Length,
                    folder.GetFiles().Length,
                    folder.CreationTime,
                    folder.LastWriteTime);
            }
            else
            {
                FileInfo file = new FileInfo(path);
                text = string.Format(
                    "Location: {0}\nSize: {1:N0} bytes\nCreated: {2:G}\nModified: {3:G}",
                    file.DirectoryName,
                    file.Length,
                    file.CreationTime,
                    file.LastWriteTime);
            }
            string name = Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar));
            MessageBox.Show(text, (name.Length > 0 ? name : path) + " Properties", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// One argument for the command line: in double quotes, with backslashes and quotes
        /// escaped.
        /// </summary>
        private static string _Quote(string argument)
        {
            return "\"" + argument.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }
    }
}
