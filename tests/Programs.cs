using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>Starts a program of the build under Mono and collects what it prints.</summary>
    static class Programs
    {
        public class Result
        {
            public int ExitCode;
            public string Output;
            public string Error;
        }

        public static string Folder
        {
            get { return Path.GetDirectoryName(new System.Uri(typeof(Programs).Assembly.CodeBase).LocalPath); }
        }

        public static Result Run(string exe, string arguments, IDictionary<string, string> environment = null, string workingDirectory = null)
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Folder, exe) + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = workingDirectory ?? Folder,
            };
            if (environment != null)
                foreach (var pair in environment)
                    info.EnvironmentVariables[pair.Key] = pair.Value;
            using (var process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return new Result { ExitCode = process.ExitCode, Output = output, Error = error.Result };
            }
        }

        /// <summary>Writes a machine file for the WMI stand-in and returns its path.</summary>
        public static string MachineFile(string json)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
            File.WriteAllText(path, json);
            return path;
        }
    }
}
