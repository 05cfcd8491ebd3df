using System;

namespace ElviRex
{
    /// <summary>
    /// The start: runs the scripts, sends the inventory and exits with the code StartScripts sets.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            try
            {
                new RunScripts().StartScripts();
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception Main", ref RunScripts.logging, ref RunScripts.logLocation);
                Environment.Exit((int)RunScripts.ExitCode.EXIT_CODE_MAIN_EXCEPTION);
            }
        }
    }
}
