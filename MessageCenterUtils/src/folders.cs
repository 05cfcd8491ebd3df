/*
 * Resolves and manages the folders the program uses: the add-in module's directory, the per-user
 * data and logs folders under ApplicationData, and a temp area under the system temp path. The
 * data, logs and temp getters create their folder on demand, and AddinPath caches the module
 * directory after the first lookup. The deletion helpers clear file attributes before deleting and
 * catch errors, either logging or ignoring them, so callers get no exception. kernel32 calls
 * supply module file names and short file names.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Runtime.CompilerServices;

namespace MessageCenter.Utils
{
    public class Folders
    {

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetShortPathName([MarshalAs(UnmanagedType.LPTStr)]string path, [MarshalAs(UnmanagedType.LPTStr)]StringBuilder shortPath, int shortPathLength);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern int GetModuleFileName(IntPtr hModule, StringBuilder lpFileName, int nSize);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr GetModuleHandle(String lpFileName);

        /// <summary>
        /// The private constructor prevents instances, since every member is static.
        /// </summary>
        private Folders()
        {
            //banned
        }

        /// <summary>
        /// Temp root shared by GetTemp and CleanTempDir. It is computed once, when the class is
        /// first used.
        /// </summary>
        private static String m_tempDirName = Path.Combine(Path.GetTempPath(), AppConstants.Data);

        private static String m_addinPath = null;
        /// <summary>
        /// Chooses the 64-bit or 32-bit module name by process bitness and caches the resulting
        /// directory. An empty or null result is looked up again on the next read.
        /// </summary>
        public static String AddinPath { get{
            if (String.IsNullOrEmpty(m_addinPath))
            {
                if (Zaltenor.Toys.WOWDetect.Is64BitProcess)
                {
                    m_addinPath = GetModulePath(AppConstants.Info64);
                }
                else
                {
                    m_addinPath = GetModulePath(AppConstants.Info);
                }
            }
            return m_addinPath;
        } }

        public static string GetModulePath(string module)
        {
            // If the module isn't loaded, GetModuleHandle returns zero, and GetModuleFileName then
            // gives the executable's own path. The result is then the executable's folder. Names
            // longer than 1024 characters are cut off.
            IntPtr hm = GetModuleHandle(module);
            StringBuilder sb = new StringBuilder(1024);
            GetModuleFileName(hm, sb, 1024);
            return Path.GetDirectoryName(sb.ToString());
        }

        public static String GetCommonFolder()
        {
            return EnvPathVarUpdater.GetCommonFolder();
        }

        public static String GetLogsFolder()
        {
            String rootFolder = Path.Combine(GetDataFolder(), AppConstants.Logs);
            if (!Directory.Exists(rootFolder)) Directory.CreateDirectory(rootFolder);
            return rootFolder;
        }

        public static String GetDataFolder()
        {
            String dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppConstants.Data);
            if (!Directory.Exists(dataFolder)) Directory.CreateDirectory(dataFolder);
            return dataFolder;
        }

        public static String GetDefaultProfilesFolder()
        {
            return AddinPath;
        }

        public static String GetValidURLForFile(String htmlFile)
        {
            StringBuilder stringBuilder = new StringBuilder(htmlFile.Length * 2);
            // The buffer holds twice the input length. A path that doesn't exist gives an empty
            // short name, so the result is the prefix alone.
            Folders.GetShortPathName(htmlFile, stringBuilder, stringBuilder.Capacity);
            return AppConstants.FilePrefix + stringBuilder.ToString();
        }

        public static string ExcludeFileExtension(string file_name)
        {
            string extension = Path.GetExtension(file_name);
            // Only the last extension is removed, so "a.tar.gz" becomes "a.tar". A name without an
            // extension comes back unchanged.
            return file_name.Substring(0, file_name.Length - extension.Length);
        }

        public static long FileSize(string file_name)
        {
            FileInfo fi = new FileInfo(file_name);
            FileStream fs = fi.OpenRead();
            long fileLength = fi.Length;
            fs.Close();
            return fileLength;
        }

        public static String GetTemp()
        {
            using (Log l = new Log("Folders_GetTemp"))
            {
                // The temp root is created if it is missing. The returned subfolder path is not
                // created, and the caller must create it.
                if (!Directory.Exists(m_tempDirName)) Directory.CreateDirectory(m_tempDirName);

                string tempPath;
                do
                {
                    // GetRandomFileName gives an eight-character name plus a three-character
                    // extension. Dropping the extension leaves eight characters, and the loop
                    // retries until no folder with that name exists.
                    tempPath = Path.Combine(m_tempDirName, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
                }
                while (Directory.Exists(tempPath));
                return tempPath;
            }
        }
        
        public static void DeleteFilesInFolder(String folder)
        {
            try
            {
                String[] allFiles = Directory.GetFiles(folder);
                foreach (String file in allFiles)
                {
                    try
                    {
                        // Read-only files can't be deleted, so their attributes are reset first. A
                        // failure on one file is ignored, and the loop goes on to the next.
                        File.SetAttributes(file, FileAttributes.Normal);
                        File.Delete(file);
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception) { }
        }

        public static void Delete(String folder, Boolean recursive)
        {
            using (Log l = new Log("folders_Delete"))
            {
                try
                {
                    if (!String.IsNullOrEmpty(folder))
                    {
                        DeleteFilesInFolder(folder);
                        // Directory.Delete throws if a file above could not be removed, or if
                        // subfolders remain and recursive is false. The catch logs that as a
                        // warning.
                        Directory.Delete(folder, recursive);
                    }
                }
                catch (Exception e)
                {
                    l.Warning("Unable to delete folder: \"" + folder + "\"", e);
                }
            }
        }

        public static void CleanTempDir()
        {
            {
                try
                {
                    if (!String.IsNullOrEmpty(m_tempDirName))
                    {
                        DeleteFilesInFolder(m_tempDirName);
                        // The temp root is deleted and created again empty, so GetTemp can keep
                        // using it.
                        Directory.Delete(m_tempDirName, true);
                        Directory.CreateDirectory(m_tempDirName);
                    }
                }
                catch (Exception) { }
            }
        }

    }
}
