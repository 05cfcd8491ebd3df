/*
 * Checks that a COM class can be created and, if it can't, registers a DLL with regsvr32 and
 * checks again. CheckAndRepair first calls isFileMatchesGUID, which creates the class from its
 * CLSID and then resolves the file name through findPath. Only when that fails does
 * executeRegsvr32 locate the file, run regsvr32 silently and repeat the check. findPath rewrites
 * its ref argument to the first full path that exists.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace MessageCenter.Utils
{
    public class ComRegistration
    {
        /// <summary>
        /// Folders are tried in this order: the name as given, then the shared common folder, then
        /// the add-in module's folder, then the system folder. Path.Combine with an empty folder or
        /// an absolute name returns the name unchanged. filename changes only on success.
        /// </summary>
        private static Boolean findPath(ref String filename)
        {
            using (Log l = new Log("FindPath"))
            {
                Boolean result = false;
                String newPath;

                String[] folders = { String.Empty,
                                     Folders.GetCommonFolder(),
                                     Folders.GetModulePath(Folders.AddinPath),
                                     Environment.GetFolderPath(Environment.SpecialFolder.System)
                };

                foreach (String folder in folders)
                {
                    newPath = Path.Combine(folder, filename);

                    l.Info("Checking for file: " + newPath);
                    if (File.Exists(newPath))
                    {
                        filename = newPath;
                        result = true;
                        break;
                    }
                }

                return result;
            }
        }

        private static Boolean isFileMatchesGUID(ref String filename, Guid guid)
        {
            using (Log l = new Log("isFileMatchesGUID"))
            {
                Boolean result = false;
                try
                {
                    l.Info("checking file \"" + filename + "\" against GUID " + guid.ToString());
                    // Creating an instance and releasing it at once shows the CLSID is registered.
                    // Any failure, including a missing registration, lands in the empty catch and
                    // leaves result false. Passing the COM check still gives false if findPath
                    // can't locate the file.
                    Marshal.ReleaseComObject(Activator.CreateInstance(Type.GetTypeFromCLSID(guid)));
                    result = findPath(ref filename);
                }
                catch
                {
                }
                finally
                {
                    l.Info(result ? "matches!" : "doesn't match.");
                }

                return result;
            }
        }

        private static Boolean executeRegsvr32(String filename, Guid guid)
        {
            using (Log l = new Log("Regsvr32"))
            {
                l.Info("Start: registering \"" + filename + "\" with GUID " + guid.ToString());

                if (!findPath(ref filename))
                {
                    l.Warning("File not found!");
                    return false;
                }

                System.Diagnostics.Process regsvr32 = new System.Diagnostics.Process();
                regsvr32.StartInfo.FileName = "regsvr32";
                // /s stops regsvr32 from showing message boxes. WaitForExit makes the second check
                // run only after registration has finished.
                regsvr32.StartInfo.Arguments = "/s \"" + filename + "\" /silent";
                regsvr32.Start();
                regsvr32.WaitForExit();
                regsvr32.Dispose();

                l.Info("matches!");
                // The return value comes from the check repeated after registration, not from
                // regsvr32's exit code.
                return isFileMatchesGUID(ref filename, guid);
            }
        }

        public static Boolean CheckAndRepair(String filename, String guid)
        {
            // new Guid throws for a malformed or null guid string before any check runs.
            if (isFileMatchesGUID(ref filename, new Guid(guid))) return true;
            else return executeRegsvr32(filename, new Guid(guid));
        }
    }
}
