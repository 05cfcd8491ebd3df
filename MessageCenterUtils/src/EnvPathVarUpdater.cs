/*
 * Finds a "Microsoft Shared" folder under the common program files and appends it to this
 * process's PATH. GetCommonFolder tries several roots in order and returns the first candidate
 * that exists, or null if none does. The search order depends on whether the process is 64-bit. Do
 * calls GetCommonFolder and changes PATH only for the current process, so only child processes
 * started afterwards inherit the change.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Zaltenor.Utils;

namespace MessageCenter.Utils
{
    [ComVisible(false)]
    public class EnvPathVarUpdater
    {
        public static string GetCommonFolder()
        {
            string rootEnvPath = null;
            string rootPath = null;
            string path = null;
            string folder = null;
            
            // A 64-bit process tries three places in order: the CommonProgramFiles special folder,
            // then Common Files under the ProgramW6432 environment variable, then Common Files
            // under the ProgramFiles special folder. Each later step runs only if the earlier ones
            // found nothing.
            if (WOWDetect.Is64BitProcess)
            {
                rootPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                path = Path.Combine(rootPath, @"Microsoft Shared");
                if (Directory.Exists(path))
                {
                    folder = path;
                }
                if (String.IsNullOrEmpty(folder))
                {
                    // This environment variable may be unset, so it is checked for null or empty
                    // before Path.Combine uses it.
                    rootEnvPath = Environment.GetEnvironmentVariable("ProgramW6432");
                    if (!String.IsNullOrEmpty(rootEnvPath) && Directory.Exists(rootEnvPath))
                    {
                        rootPath = Path.Combine(rootEnvPath, @"Common Files");
                        if (Directory.Exists(rootPath))
                        {
                            path = Path.Combine(rootPath, @"Microsoft Shared");
                            if (Directory.Exists(path))
                            {
                                folder = path;
                            }
                        }
                    }
                }
                if (String.IsNullOrEmpty(folder))
                {
                    rootEnvPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                    if (Directory.Exists(rootEnvPath))
                    {
                        rootPath = Path.Combine(rootEnvPath, @"Common Files");
                        if (Directory.Exists(rootPath))
                        {
                            path = Path.Combine(rootPath, @"Microsoft Shared");
                            if (Directory.Exists(path))
                            {
                                folder = path;
                            }
                        }
                    }
                }
            }
            else
            {
                // A 32-bit process starts from the programfiles environment variable and then
                // falls back to the two special folders. Environment variable names are not
                // case-sensitive on Windows.
                rootEnvPath = Environment.GetEnvironmentVariable("programfiles");
                if (!String.IsNullOrEmpty(rootEnvPath) && Directory.Exists(rootEnvPath))
                {
                    rootPath = Path.Combine(rootEnvPath, @"Common Files");
                    if (Directory.Exists(rootPath))
                    {
                        path = Path.Combine(rootPath, @"Microsoft Shared");
                        if (Directory.Exists(path))
                        {
                            folder = path;
                        }
                    }
                }
                if (String.IsNullOrEmpty(folder))
                {
                    rootPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                    path = Path.Combine(rootPath, @"Microsoft Shared");
                    if (Directory.Exists(path))
                    {
                        folder = path;
                    }
                }
                if (String.IsNullOrEmpty(folder))
                {
                    rootEnvPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                    if (Directory.Exists(rootEnvPath))
                    {
                        rootPath = Path.Combine(rootEnvPath, @"Common Files");
                        if (Directory.Exists(rootPath))
                        {
                            path = Path.Combine(rootPath, @"Microsoft Shared");
                            if (Directory.Exists(path))
                            {
                                folder = path;
                            }
                        }
                    }
                }
            }

            // null means no candidate folder exists, and Do then leaves PATH alone.
            return folder;
        }

        public static void Do()
        {
            string cFolder = GetCommonFolder();
            if (!String.IsNullOrEmpty(cFolder) && Directory.Exists(cFolder))
            {
                string envPath = Environment.GetEnvironmentVariable("PATH");
                // The folder is appended even if PATH already contains it, so each call adds
                // another copy. If PATH is unset, the new value starts with a semicolon.
                envPath = envPath + ';' + cFolder;
                // With the default target, SetEnvironmentVariable changes only the current
                // process's environment.
                Environment.SetEnvironmentVariable("PATH", envPath);
            }
        }

    }
}
