/*
 * Collects inventory data from a Windows computer and posts it as one JSON document to a host
 * server. The data comes from embedded PowerShell scripts and from a separate antivirus lookup.
 * StartScripts drives the run: it reads command-line options into fields and the static Request
 * settings, starts a timeout timer, calls the collectors, then builds and sends the JSON and exits
 * the process through CloseApp. Each script-based collector gets its output from LoadRunScript,
 * which opens a fresh runspace with the target computer name set as $computername, and maps the
 * returned name/value pairs onto its own result object or list field. BuildReturnString later
 * reads those fields and leaves out any that are still null. The process can also end early from
 * the timer thread, or when a watched parent process exits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.ServiceProcess;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Timers;
using System.Xml;
using System.Xml.Serialization;
using CommandLine.Utility;
using ReqRespDNClient;

namespace ElviRex
{
    /// <summary>
    ///  main
    /// </summary>
    public class RunScripts
    {
        /// <summary>
        /// Timeout in milliseconds. GetParametersUsingTicket sets it from the TO option, which is
        /// given in minutes (TO=5 gives 300000, TO=20 gives 1200000), or to 720000 when TO is
        /// absent. StartTimer reads it once.
        /// </summary>
        private double killTime = 0;
        /// <summary>
        /// Appended by BuildReturnString as a quoted log_entries string when not empty. It is
        /// placed between quotes as it stands, so the JSON stays valid only while it holds no
        /// double quote or backslash.
        /// </summary>
        public string errorLog = "";
        /// <summary>
        /// Set together with jsonOutPutFile from the OUTPUT option. When true,
        /// PutParametersUsingTicket also writes the built JSON to that path.
        /// </summary>
        private bool saveOutPut = false;
        private string jsonOutPutFile = "";
        /// <summary>
        /// compID and groupID come from the CID and GID options and are written into the JSON
        /// properties as they stand. They stay empty strings when the options are not given.
        /// </summary>
        private string compID = "";
        private string groupID = "";
        /// <summary>
        /// Target computer for every script, for the registry read and for log lines.
        /// GetParametersUsingTicket always sets it: to the local machine name when COMPUTER is
        /// absent or '.', and also whenever GID is given.
        /// </summary>
        public string requestedComp = "";

        /// <summary>
        /// Process named by the PID option. Its Exited event ends this program through
        /// parentProcess_Exited.
        /// </summary>
        private Process parentProcess = null;
        /// <summary>
        /// Timeout timer created by StartTimer. It is stopped after a successful send, and both
        /// exit handlers close it before calling CloseApp.
        /// </summary>
        private static System.Timers.Timer timer = null;

        /// <summary>
        /// One result object per single-item collector. Each stays null until its collector builds
        /// it, and BuildReturnString emits a section only for the non-null ones.
        /// </summary>
        private WindowsUpdates wu = null;
        private AnitVirusStatus avs = null;
        private AVInformation avi = null;
        private SystemInfomation si = null;
        private CPUInfomation ci = null;
        private DriveInfomation di = null;
        private DiskSpaceInformation ds = null;
        private ScheduledTasks st = null;
        private AppInventory ai = null;
        private BIOSInformation bi = null;

        /// <summary>
        /// Default session state shared by every runspace that OpenPipeline creates, so each script
        /// run starts from the same initial state.
        /// </summary>
        private InitialSessionState iss = InitialSessionState.CreateDefault();
        /// <summary>
        /// Set by StartTimer. GetTimerValue measures elapsed time from it, so any time logged
        /// before StartTimer runs is counted from the DateTime default.
        /// </summary>
        private DateTime startDate;

        /// <summary>
        /// logging is passed as the flag argument to Constants.Logging for NORMAL and ERROR
        /// entries, and bDebugLogging for DEB entries. Both are passed by ref together with the
        /// shared logLocation.
        /// </summary>
        public static bool logging = false;
        public static bool bDebugLogging = false;
        public static string logLocation = "";

        /// <summary>
        /// Per-item result lists. cpuList, diskInformation and diskSpaceList are set back to null
        /// when no item qualified, so their section is left out. tasksList and appList are created
        /// only when a first item parses.
        /// </summary>
        private List<Object> diskInformation = null;
        private List<Object> diskSpaceList = null;
        private List<Object> cpuList = null;
        private List<Object> tasksList = null;
        private List<Object> appList = null;
        private List<Object> biosList = null;

        /// <summary>
        /// Current runspace and pipeline. They are replaced on each OpenPipeline call and released
        /// by ClosePipeLine, and only one script run uses them at a time.
        /// </summary>
        private Runspace runspace;
        private Pipeline pipeLine;

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public string StartScripts()
        {
            // Runs the whole job in a fixed order. Options must be parsed before StartTimer,
            // because the timer reads killTime and every collector reads requestedComp. The order
            // of the collectors does not affect the JSON layout, which BuildReturnString fixes. An
            // exception reaching this level is caught below and ends the run with exit code 2.
            try
            {
                GetParametersUsingTicket();

                // Started only after option parsing, so a hung script is bounded by the TO value.
                // It also sets the reference point for the elapsed-time stamps in later log lines.
                StartTimer();

                //running scripts
                WindowsSystemUpdates();
                // Each collector catches and logs its own exceptions, so a failing script only
                // leaves its field null and the run moves on. The exception is the update-session
                // error in WindowsSystemUpdates, which exits the process at once.
                AntiVirusInformation();
                CPUInformation();
                DriveInformation();
                this.DiskSpaceInformation();
                ScheduledTaskInformation();
                SystemInformation();

                //returning file 

                PutParametersUsingTicket();

                // Stopped after the send, so the timeout cannot fire while CloseApp writes its
                // final log line and exits with code 0.
                timer.Stop();

                // Every path ends in Environment.Exit, so the return below is not reached once
                // CloseApp runs.
                CloseApp(ExitCode.EXIT_CODE_GOOD);
            }
            catch (Exception e)
            {
                string str = e.ToString();
                // The exit code appears in the log as a number, 2 for EXIT_CODE_TOP_EXCEPTION,
                // through Convert.ToInt16 of the enum value.
                Constants.Logging("ERROR:", e, string.Format("Exception StartScripts Error Code: {0}" , Convert.ToInt16(ExitCode.EXIT_CODE_TOP_EXCEPTION)), ref logging, ref logLocation);
                CloseApp(ExitCode.EXIT_CODE_TOP_EXCEPTION);
            }

            return " ";
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        private bool CheckMyRegistryValue()
        {
            // Returns true only when the registry value read from requestedComp through
            // GetAntiVirus.GetRegistryKeyValue is exactly the string "1". Any other value, or an
            // exception during the read, gives false.
            bool bSwitchOn = false;
            string key = @"SOFTWARE\Kestrelworks";
            string sValueName = "MyDebugSwitch";

            try
            {
                string sValue = GetAntiVirus.GetRegistryKeyValue(key, sValueName, requestedComp);
                // Written under the debug flag, so it appears only when DEBUG was given.
                Constants.Logging("NORMAL:", null, string.Format("CheckMyRegistryValue is {0}. Writing output file: {1}", sValue, jsonOutPutFile), ref bDebugLogging, ref logLocation);

                if (sValue == "1") bSwitchOn = true;
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception CheckMyRegistryValue: ", ref logging, ref logLocation);
            }

            return bSwitchOn;
        }

        /// <summary>
        /// 
        /// </summary>
        private void GetParametersUsingTicket()
        {
            // Reads the command line into fields and into the static Request settings that
            // PutParametersUsingTicket uses later. An option lookup that returns null means the
            // option is absent. Bad input ends the process here: a PORT that is not a number makes
            // Convert throw and the catch exits with code 1, a port of 0 exits with code 6, and a
            // missing HOST exits with code 1.
            try
            {
                string[] commandLineArgs = Environment.GetCommandLineArgs();
                Arguments commandLine = new Arguments(commandLineArgs);

                string parameters = "";
                // ODS switches Constants.bLogToOutputDebugString on or off on every run, so the
                // value never carries over from an earlier setting.
                if (commandLine["ODS"] != null) Constants.bLogToOutputDebugString = true;
                else Constants.bLogToOutputDebugString = false;

                // Handled first so that the log lines below already go to the file. The same path
                // is handed to Request.sLogFilePath for the sending code.
                if (commandLine["LOG"] != null)
                {
                    logging = true;
                    logLocation = commandLine["LOG"];
                    Request.sLogFilePath = logLocation;
                }

                //getting job timeout time
                if (commandLine["TO"] != null)
                {
                    // The option is in minutes and is converted to milliseconds, for example TO=5
                    // gives 5 × 60000 = 300000. A value that is not a number throws, and the outer
                    // catch exits with code 1.
                    killTime = TimeSpan.FromMinutes(Convert.ToDouble(commandLine["TO"])).TotalMilliseconds;
                }
                else
                {
                    //kill time is 12 mins
                    killTime = 720000;
                }

                //getting computer name
                if (commandLine["COMPUTER"] != null)
                {
                    requestedComp = commandLine["COMPUTER"];
                    // '.' is accepted as shorthand for the local machine and is replaced, so logs
                    // and the JSON carry the real machine name.
                    if (requestedComp == ".") requestedComp = Environment.MachineName;     
                }
                else
                {
                    requestedComp = Environment.MachineName;      
                }

                // These two lines are written before DEBUG is read, so only the LOG option decides
                // whether they appear.
                Constants.Logging("NORMAL:", null, string.Format("**** Starting ElviRex on {0} User:{1} ", requestedComp.ToUpper(), System.Security.Principal.WindowsIdentity.GetCurrent().Name), ref logging, ref logLocation);
                Constants.Logging("NORMAL:", null, string.Format("Starting GetParametersUsingTicket on {0}", requestedComp.ToUpper()), ref logging, ref logLocation);

                //getting Debug switch
                if (commandLine["DEBUG"] != null)
                {
                    bDebugLogging = true;
                }

                // parameters builds a one-line summary that is logged once at the end. Each piece
                // begins with ", ".
                parameters += string.Format(", Debug Set: {0}", bDebugLogging);

                //getting output Json file
                if (commandLine["OUTPUT"] != null)
                {
                    saveOutPut = true;
                    jsonOutPutFile = commandLine["OUTPUT"];
                }

                parameters += string.Format(", Output File Location: {0}", jsonOutPutFile);


                //getting compID
                if (commandLine["CID"] != null)
                {
                    compID = commandLine["CID"];
                }

                parameters += string.Format(", compID: {0}", compID);

                //getting groupID
                if (commandLine["GID"] != null)
                {
                    groupID = commandLine["GID"];

                    // With a group ID the target is always the local machine. A COMPUTER value
                    // given at the same time is only reported in the debug log and then replaced.
                    if (requestedComp != null && requestedComp != "")
                    {
                        Constants.Logging("DEB:", null, string.Format("Computer name \"{0}\" was entered on the command line when using a Group ID \"{1}\". Computer name will be reset.", requestedComp.ToUpper(), groupID), ref bDebugLogging, ref logLocation);
                    }

                    requestedComp = Environment.MachineName;
                }

                parameters += string.Format(", Group ID: {0}", groupID);

                //getting port number
                if (commandLine["PORT"] != null)
                {
                    // Convert.ToUInt16 limits the port to 0–65535. A larger or negative value
                    // throws OverflowException, and the outer catch exits with code 1.
                    Request.sPort = Convert.ToUInt16(commandLine["PORT"]);
                }

                parameters += string.Format(", Port: {0}", Request.sPort);

                // The check runs whether or not PORT was given, so a zero left in Request.sPort
                // also stops the run with code 6.
                if (0 == Request.sPort)
                {
                    Constants.Logging("DEB:", null, string.Format("BAD PORT: {0}", Request.sPort), ref bDebugLogging, ref logLocation);
                    CloseApp(ExitCode.EXIT_CODE_PORT_NUMBER_ERROR);
                }

                //getting host server
                if (commandLine["HOST"] != null)
                {
                    // Without HOST the run stops with code 1 before any script runs or the timer
                    // starts.
                    Request.sHostServer = commandLine["HOST"];
                }
                else
                {
                    Constants.Logging("DEB:", null, "Missing host", ref bDebugLogging, ref logLocation);
                    CloseApp(ExitCode.EXIT_CODE_ERROR);
                }

                //getting parent process
                if (commandLine["PID"] != null)
                {
                    // Convert.ToInt32 sits outside the inner try, so a PID that is not a number
                    // reaches the outer catch and exits with code 1.
                    Int32 pid = Convert.ToInt32(commandLine["PID"]);

                    try
                    {
                        // EnableRaisingEvents must be true for Exited to be raised. If the process
                        // cannot be found or opened, the exception is swallowed and the run
                        // continues without watching a parent.
                        parentProcess = Process.GetProcessById(pid);
                        parentProcess.EnableRaisingEvents = true;
                        // The handler calls CloseApp, so if the parent exits mid-run this process
                        // ends with code 0 without sending any data.
                        parentProcess.Exited += new EventHandler(parentProcess_Exited);
                    }
                    catch (Exception eProc)
                    {
                        //error
                        string str = eProc.ToString();
                    }
                }

                //outputting command line parameters
                Constants.Logging("NORMAL:", null, string.Format(" Parameters on {0}: " + parameters, requestedComp.ToUpper()), ref logging, ref logLocation);
                Constants.Logging("NORMAL:", null, string.Format("Finished GetParametersUsingTicket on {0}" , requestedComp.ToUpper()), ref logging, ref logLocation);
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception GetParametersUsingTicket", ref logging, ref logLocation);
                CloseApp(ExitCode.EXIT_CODE_ERROR);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        private void PutParametersUsingTicket()
        {
            // Builds the JSON, sends it with up to three tries, and optionally saves it to a file.
            // On any failure it exits the process. bSent starts true and becomes false only after
            // the third failed try.
            string returnJSONString = "";
            string successString = "";
            bool bSent = true;

            Request reqResp = new
            Request();
            // rr receives the return code from SendRequest and is logged in hex after each failed
            // try.
            Request.rrCode rr = 0;

            Constants.Logging("NORMAL:", null, string.Format("Starting PutParametersUsingTicket on {0} [{1}]"
                , requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

            try
            {
                ReturnFileCode rReturn = ReturnFileCode.FILE_CODE_ERROR;
                // rReturn starts as FILE_CODE_ERROR and takes whatever BuildReturnString returns.
                // A build error exits with code 5 before anything is sent.
                rReturn= BuildReturnString(ref returnJSONString);

                switch (rReturn)
                {
                    case ReturnFileCode.FILE_CODE_ERROR:
                    default:

                        Constants.Logging("DEB:", null, string.Format("ERROR: Return JSON file error.") 
                            , ref bDebugLogging, ref logLocation);
                        CloseApp(ExitCode.EXIT_CODE_RETURN_FILE_ERROR);
                        break;

                    case ReturnFileCode.FILE_CODE_GOOD:

                        //return file
                        for (int i = 1; i < 4; i++)
                        {
                            // Tries i = 1, 2 and 3. After a failed try the thread sleeps i × 2000
                            // ms (2 s, 4 s, then 6 s, up to 12 s in all) and logs the return code.
                            // The sleep also happens after the third failure, before bSent is
                            // cleared. A successful try logs and leaves the loop.
                            if (!reqResp.SendRequest(
                                232,
                                returnJSONString,
                                out successString,
                                out
                                    rr,
                                true,
                                "ElviRex-PutData"))
                            {
                                //sleep
                                Thread.Sleep(i * 2000);

                                Constants.Logging("DEB:", null, string.Format("PutParametersUsingTicket can't send returnJSONString on {0} [{1}] (TRY# {2}, RC: {3}) ",
                                    requestedComp.ToUpper(), GetTimerValue(), i, rr.ToString("X")), ref bDebugLogging, ref logLocation);

                                if (i == 3)
                                {
                                    bSent = false;
                                    Constants.Logging("ERROR:", null, string.Format("PutParametersUsingTicket Could Not Send Data for {0} After 3 Tries [Exit Return Code: {1}]", requestedComp.ToUpper()
                                        , Convert.ToInt16(ExitCode.EXIT_CODE_HTTP_CONNECTION_ERROR)), ref logging, ref logLocation);
                                }
                            }
                            else
                            {
                                Constants.Logging("NORMAL:", null, string.Format("Finished PutParametersUsingTicket on {0} [{1}]"
                                    , requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);
                                break;
                            }
                        }

                        // The file is written whether or not the send worked, so a run that then
                        // exits with code 4 still leaves its JSON on disk.
                        if (saveOutPut)
                        {
                            Constants.recordJSONFile(returnJSONString, jsonOutPutFile);
                            Constants.Logging("DEB:", null, string.Format("Save OutPut is TRUE. Writing output file to: {0}", jsonOutPutFile), ref bDebugLogging, ref logLocation);
                        }

                        // Returns normally on success, so StartScripts can stop the timer and exit
                        // with code 0.
                        if (!bSent) CloseApp(ExitCode.EXIT_CODE_HTTP_CONNECTION_ERROR);

                        break;
                }
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception PutParametersUsingTicket", ref logging, ref logLocation);
                // Here the process exits directly with code 1, without the CloseApp log line.
                Environment.Exit(Convert.ToInt16(ExitCode.EXIT_CODE_ERROR));
            }
        }

        #region PowerShell Code

        /// <summary>
        /// 
        /// </summary>
        private void OpenPipeline()
        {
            // Creates a runspace from iss, opens it, and creates a pipeline on it, storing both in
            // fields. On failure it only logs. LoadRunScript does not check the outcome and relies
            // on its own catch when a later use fails.
            try
            {
                Constants.Logging("DEB:", null, "Starting OpenPipeline", ref bDebugLogging, ref logLocation);

                runspace = RunspaceFactory.CreateRunspace(iss);
                runspace.Open();
                pipeLine = runspace.CreatePipeline();

                Constants.Logging("DEB:", null, "Finished OpenPipeline", ref bDebugLogging, ref logLocation);
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception OpenPipeline", ref logging, ref logLocation);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        private void ClosePipeLine()
        {
            // Stops and disposes the pipeline, then closes and disposes the runspace that owns it.
            // Any exception, such as one from fields that were never set, is logged and swallowed,
            // so a catch block can call this without a second exception escaping.
            try
            {
                Constants.Logging("DEB:", null, "Starting ClosePipeline", ref bDebugLogging, ref logLocation);

                pipeLine.Stop();
                pipeLine.Dispose();

                runspace.Close();
                runspace.Dispose();

                Constants.Logging("DEB:", null, "Finished ClosePipeline", ref bDebugLogging, ref logLocation);
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception ClosePipeline", ref logging, ref logLocation);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private Collection<PSObject> LoadRunScript(string fileName)
        {
            // Runs one embedded script in a fresh runspace and returns its output. fileName must
            // be the full manifest resource name, such as "ElviRex.Script_CPUInformation.txt". An
            // unknown name gives a null stream, which makes the StreamReader constructor throw
            // into the catch below.
            Collection<PSObject> results = null;

            try
            {
                Constants.Logging("DEB:", null, "Starting LoadRunScript", ref bDebugLogging, ref logLocation);

                string script;

                LoggingScripts log = new LoggingScripts();

                // Each call opens its own runspace and closes it again before returning, so no
                // state from one script reaches the next.
                OpenPipeline();

                // read the script file and add the script to the command pipeline
                StreamReader readScript = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(fileName));

                // The script sees a LoggingScripts instance as $Log and the target as
                // $computername. Both must be set before Invoke runs the script.
                runspace.SessionStateProxy.SetVariable("Log", log);
                runspace.SessionStateProxy.SetVariable("computername", requestedComp);

                script = readScript.ReadToEnd();
                // The whole resource text is added as one script command, so the pipeline holds
                // exactly one command.
                pipeLine.Commands.AddScript(script);

                Constants.Logging("DEB:", null, "Pipeline Commands read in",  ref bDebugLogging, ref logLocation);

                // execute the script
                results = pipeLine.Invoke();

                // check if there were any errors
                if (pipeLine.Error.Count > 0)
                {
                    // Non-terminating errors do not stop Invoke, so the output is still returned.
                    // The errors are only collected and logged here. Each ErrorRecord adds four
                    // lines: the command name with its message, the position, the category, and
                    // the error id.
                    StringBuilder errorBuilder = new StringBuilder();

                    // gather each error objects for a detailed error message
                    while (!pipeLine.Error.EndOfPipeline)
                    {
                        // Each Read takes the next object from the error stream. Reading until
                        // EndOfPipeline drains every queued error, and objects that are not
                        // ErrorRecords are skipped.
                        PSObject psObject = pipeLine.Error.Read() as PSObject;
                        if (psObject != null)
                        {
                            ErrorRecord error = psObject.BaseObject as ErrorRecord;
                            if (error != null)
                            {
                                errorBuilder.AppendLine(error.InvocationInfo.MyCommand.Name + " : " + error.Exception.Message);
                                errorBuilder.AppendLine(error.InvocationInfo.PositionMessage);
                                errorBuilder.AppendLine(string.Format("+ CategoryInfo: {0}", error.CategoryInfo));
                                errorBuilder.AppendLine(string.Format("+ FullyQualifiedErrorId: {0}", error.FullyQualifiedErrorId));
                            }
                        }
                    }

                    // log the aggregated errors
                    Constants.Logging("DEB:", null, string.Format("PipeLine Error - [Time:{0}] [Mesage:{1}]", GetTimerValue(), errorBuilder.ToString()), ref bDebugLogging, ref logLocation);
                    // The same error text goes to both logs, once under the debug flag and once
                    // under the normal flag.
                    Constants.Logging("NORMAL:", null, string.Format("PipeLine Error - [Time:{0}] [Mesage:{1}]", GetTimerValue(), errorBuilder.ToString()), ref logging, ref logLocation);
                }

                // On the success path the pipeline is released before the script reader is closed.
                ClosePipeLine();
                readScript.Close();
                readScript.Dispose();

                Constants.Logging("DEB:", null, "Finished LoadRunScript", ref bDebugLogging, ref logLocation);
            }
            catch (Exception e)
            {
                // On any exception the result is null, which every caller checks for. The runspace
                // is closed on this path too.
                Constants.Logging("ERROR:", e, "Exception LoadRunScript", ref logging, ref logLocation);
                ClosePipeLine();
            }

            return results;
        }
        /// <summary>
        /// Runs an embedded script through a PowerShell instance instead of a runspace pipeline.
        /// The computer name is set by a first statement, $computername='...', in which
        /// EscapeSingleQuotedStringContent doubles single quotes (a'b becomes a''b), so the name
        /// stays one literal. No $Log variable is provided. On failure it logs and returns whatever
        /// was gathered, which is an empty collection rather than null.
        /// </summary>
        private Collection<PSObject> LoadRunScriptAsync(string fileName)
        {
            Collection<PSObject> results = new Collection<PSObject>();

            try
            {
                Constants.Logging("DEB:", null, "Starting LoadRunScript", ref bDebugLogging, ref logLocation);

                string script;

                // read the script file and add the script to the command pipeline
                StreamReader readScript = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(fileName));

                //set up powershell
                PowerShell powerShell = PowerShell.Create().AddScript("$computername='" + System.Management.Automation.Language.CodeGeneration.EscapeSingleQuotedStringContent(requestedComp) + "'");

                script = readScript.ReadToEnd();
                // The resource script is added after the assignment statement, so $computername is
                // already set when it runs.
                powerShell.Commands.AddScript(script);

                Constants.Logging("DEB:", null, "Pipeline Commands read in", ref bDebugLogging, ref logLocation);

                // execute the script

                IAsyncResult asyncResult = powerShell.BeginInvoke();
                // Waits up to 240000 ms, four minutes, on the async handle. EndInvoke then gives
                // the output collection.
                asyncResult.AsyncWaitHandle.WaitOne(240000, true);
                PSDataCollection<PSObject> psOutput = powerShell.EndInvoke(asyncResult);

                // Null outputs are dropped, so callers receive only real objects.
                foreach (PSObject result in psOutput)
                {
                    if (result != null)
                    {
                        results.Add(result);
                    }
                }

                readScript.Close();
                readScript.Dispose();

                Constants.Logging("DEB:", null, "Finished LoadRunScript", ref bDebugLogging, ref logLocation);
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception in LoadRunScript", ref logging, ref logLocation);
            }

            return results;
        }

        #endregion PowerShell Code

        #region powershell scripts

        /// <summary>
        /// 
        /// </summary>
        private void WindowsSystemUpdates()
        {
            // Runs the updates script and reads each output row as a two-element object array
            // [name, value]. Names pass through ConvertPSNameToClassName, so a row named
            // CriticalCount matches critical_count. Numeric rows are converted to ushort, and the
            // three category counts are summed into total_count. Text rows carry either an error
            // message or a list of update titles.
            try
            {
                Constants.Logging("NORMAL:", null, string.Format("Starting WindowsSystemUpdates on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                Collection<PSObject> results;
                string fileName = "ElviRex.Script_WindowsUpdates2.txt";

                bool bList = false;
                bool bSuccessParsing = true;
                short updateCount = 0;

                results = LoadRunScript(fileName);

                Constants.Logging("NORMAL:", null, string.Format(" WU: Script Completed on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                // results is null after a LoadRunScript exception. Then wu stays null and no
                // windows_updates section is sent.
                if (results != null)
                {
                    foreach (PSObject obj in results)
                    {
                        //extract ps return for single line
                        string szClassMemberName = ConvertPSNameToClassName(((object[])obj.BaseObject)[0].ToString());
                        ushort value = 0;
                        string errorValue = "";
                        // These four names carry text rather than a number, so they skip
                        // Convert.ToUInt16, which would throw on a message and end the whole
                        // collector through the outer catch.
                        if (szClassMemberName != "update_session_error" && szClassMemberName != "reliability_records_error" 
                            && szClassMemberName != "titles" && szClassMemberName != "autoupdate_notification_level" )
                        {
                            // A negative value or one that is not a number throws here and ends
                            // the collector through the outer catch.
                            value = Convert.ToUInt16(((object[])obj.BaseObject)[1]);

                            // wu is created on the first numeric row, so a result made only of
                            // text rows never creates it.
                            if (!bList)
                            {
                                bList = true;
                                wu = new WindowsUpdates();
                            }
                        }
                        else
                        {
                            // A null value becomes an empty string so the log lines below can
                            // still be formatted.
                            if (((object[])obj.BaseObject)[1] == null)
                            {
                                errorValue = "";
                            }
                            else
                            {
                                errorValue = CleanUpString(((object[])obj.BaseObject)[1].ToString());
                            }
                        }


                        switch (szClassMemberName)
                        {
                            case "critical_count":
                                // Example: critical 2, important 5 and optional 1 give updateCount
                                // 8. Convert.ToInt16 throws OverflowException once the sum passes
                                // 32767, which ends this collector through the outer catch.
                                updateCount = Convert.ToInt16(updateCount + value);
                                break;

                            case "important_count":
                                updateCount = Convert.ToInt16(updateCount + value);
                                break;

                            case "optional_count":
                                updateCount = Convert.ToInt16(updateCount + value);
                                break;

                            // The monthly counts are matched only so that they do not reach the
                            // default case, which would mark the parse as failed. Their values are
                            // not stored.
                            case "total_updates_current_month":
                                break;
                            
                            case "failed_updates_current_month":
                                break;
                            
                            case "total_updates_last_month":
                                break;
                            
                            case "failed_updates_last_month":
                                break;

                            case "titles":
                                // The titles text is only written to the normal log. It does not
                                // go into the JSON.
                                Constants.Logging("NORMAL:", null, string.Format("{0} - List of Updates, {1}", requestedComp.ToUpper(), errorValue), ref logging, ref logLocation);
                                break;

                            //error hangling
                            case "update_session_error":

                                bSuccessParsing = false;
                                Constants.Logging("ERROR:", null, string.Format("WindowsSystemUpdates: UpdateSessionError Error from {0}, {1}", requestedComp.ToUpper(), errorValue), ref logging, ref logLocation);

                                // Upper-casing the text makes the search for this error code
                                // case-insensitive. A match only selects the more specific log
                                // message, and both branches end the same way.
                                if (errorValue.ToUpper().IndexOf("800706BA") != -1)
                                {
                                    Constants.Logging("ERROR:", null, string.Format(" ********** Exception Error Code 800706BA **********" 
                                        + "   This error occurs when PASystemDetials can't run because RPC is not running on {1}.  PASystemDetials is terminated and exited. " 
                                        + "[ERROR CODE: {0}] PASystemDetials returns \"1\" to the main service to flag the use of PAExec on the next run of PASystemDetials on {1}. ",
                                         ExitCode.EXIT_CODE_ERROR, requestedComp.ToUpper()), ref logging, ref logLocation);
                                }
                                else
                                {
                                    Constants.Logging("ERROR:", null, string.Format("An error has occurs with WindowsSystemUpdates. PASystemDetials is terminated and exited. " 
                                        + "[ERROR CODE: {0}] PASystemDetials returns \"1\" to the main service to flag the use of PAExec on the next run of PASystemDetials on {1}. ",
                                         ExitCode.EXIT_CODE_ERROR, requestedComp.ToUpper()), ref logging, ref logLocation);
                                }
                                
                                // CloseApp calls Environment.Exit, so nothing after this line
                                // runs and no JSON is sent.
                                CloseApp(ExitCode.EXIT_CODE_ERROR);
                                break;

                            case "autoupdate_notification_level":
                                // An autoupdate level row is logged as an error and clears
                                // bSuccessParsing, so total_count is sent as null even when the
                                // counts were read.
                                bSuccessParsing = false;
                                Constants.Logging("ERROR:", null, string.Format("WindowsSystemUpdates: Autoupdate Notification Level for {0} is set to {1}", requestedComp.ToUpper(), errorValue), ref logging, ref logLocation);
                                break;


                            case "reliability_records_error":
                                bSuccessParsing = false;
                                Constants.Logging("ERROR:", null, string.Format("WindowsSystemUpdates: ReliabilityRecordsError Error from {0}, {1}", requestedComp.ToUpper(), errorValue), ref logging, ref logLocation);
                                break;



                            // Any name without a case here also makes total_count null, so a new
                            // script row needs its own case.
                            default:
                                bSuccessParsing = false;
                                Constants.Logging("DEB:", null, string.Format("Item: {0} did not match class member name in the WindowsSystemUpdates class.", szClassMemberName), ref bDebugLogging, ref logLocation);
                                break;
                        }
                    }

                    // With no numeric row, wu is still null here. The resulting exception is
                    // caught by the outer catch, so no windows_updates section is sent.
                    if (bSuccessParsing)
                    {
                        wu.total_count = Convert.ToUInt16(updateCount);
                    }
                    else
                    {
                        wu.total_count = null;
                    }

                    // Logs the summed count even when total_count was set to null.
                    Constants.Logging("NORMAL:", null, string.Format(" WU: Total Count of Updates [Server:{0} Count:{1}] [{2}]", requestedComp.ToUpper(), Convert.ToUInt16(updateCount), GetTimerValue()), ref logging, ref logLocation);
                }
                else
                {
                    Constants.Logging("DEB:", null, "WindowsSystemUpdates LoadRunScript returned NULL", ref bDebugLogging, ref logLocation);
                }

                Constants.Logging("NORMAL:", null, string.Format("Finished WindowsSystemUpdates on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception in WindowsSystemUpdates", ref logging, ref logLocation);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void AntiVirusStatus()
        {
            // Parses output in which each object is an array of [name, value] pairs, and creates
            // avs when the first pair parses.
            try
            {
                Constants.Logging("NORMAL:", null, string.Format("Starting AntiVirusStatus on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                string fileName = "ElviRex.Script_AntiVirusStatus.txt";
                Collection<PSObject> results;

                results = LoadRunScript(fileName);

                Constants.Logging("NORMAL:", null, string.Format(" AV: Script Completed on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                if (results != null)
                {
                    foreach (PSObject obj in results)
                    {
                        // If an element is not itself an array, the cast throws. The fallback then
                        // reads the object as one flat row [name, value, error].
                        for (int i = 0; i < ((object[])obj.BaseObject).Length; i++)
                        {
                            //extract ps return
                            string szClassMemberName = null;
                            string szValue = null;
                            string szError = null;
                            bool bFail = false;

                            try
                            {
                                szClassMemberName = ConvertPSNameToClassName(((object[])((object[])obj.BaseObject)[i])[0].ToString());
                                if (i == 0) avs = new AnitVirusStatus();
                            }
                            catch(Exception eTry)
                            {
                                bFail = true;

                                string str = eTry.ToString();
                            }

                            if (!bFail)
                            {
                                szValue = CleanUpString(((object[])((object[])obj.BaseObject)[i])[1].ToString());
                            }
                            else
                            {
                                try
                                {
                                    //There is a condition where backup AV will not return friendly name.
                                    szClassMemberName = ConvertPSNameToClassName(((object[])obj.BaseObject)[0].ToString());
                                    szValue = CleanUpString(((object[])obj.BaseObject)[1].ToString());
                                    szError = CleanUpString(((object[])obj.BaseObject)[2].ToString());

                                    //this forces us out of the loop
                                    i = ((object[])obj.BaseObject).Length;
                                }
                                catch (Exception eTry)
                                {
                                    string str = eTry.ToString();
                                }
                            }

                            switch (szClassMemberName)
                            {
                                    //antivirus info
                                case "display_name":
                                    avs.display_name = szValue;
                                    break;

                                case "product_state":
                                    // product_state is a bit field tested with three masks.
                                    // Example: 266240 (0x41000) has 0x40000 and 0x1000 set and
                                    // 0x10 clear, so product_enabled, on_access_scanning and
                                    // upto_date_definitions are all 1. 266256 (0x41010) differs
                                    // only in upto_date_definitions, which is 0. A value that is
                                    // not a number throws and ends the collector through the outer
                                    // catch.
                                    int iValue = Convert.ToInt32(szValue);

                                    //enabled check
                                    if ((iValue & 0x40000) == 0)
                                    {
                                        avs.product_enabled = 0;
                                    }
                                    else
                                    {
                                        avs.product_enabled = 1;
                                    }

                                    //on access scanning
                                    if ((iValue & 0x1000) == 0) avs.on_access_scanning = 0;
                                    else avs.on_access_scanning = 1;

                                    //up to date definitions - the 0x10 bit is set when definitions are out of date
                                    if ((iValue & 0x10) == 0) avs.upto_date_definitions = 1;
                                    else avs.upto_date_definitions = 0;

                                    break;

                                case "version":
                                    avs.version = szValue;
                                    break;

                                case "error":
                                    // szError is set only by the flat-row fallback above, so an
                                    // error row is expected in that three-element form.
                                    Constants.Logging("ERROR:", null, string.Format("AntiVirusStatus Error from {0}, {1} is an {2}, ", requestedComp.ToUpper(), szValue, szError.ToLower()), ref logging, ref logLocation);
                                    break;

                                default:
                                    Constants.Logging("ERROR:", null, string.Format("Item: {0} did not match class member name in the AntiVirusStatus class.", szClassMemberName), ref logging, ref logLocation);
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    Constants.Logging("DEB:", null, string.Format("AntiVirusStatus LoadRunScript returned NULL"), ref bDebugLogging, ref logLocation);
                }

                Constants.Logging("NORMAL:", null, string.Format("Finished AntiVirusStatus on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception in AntiVirusStatus", ref logging, ref logLocation);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void AntiVirusInformation()
        {
            // Calls GetAntiVirus.FindAVProduct for requestedComp, which fills avi by reference,
            // instead of running a script here. avi is assigned before the lookup, so
            // BuildReturnString still emits antivirus_information, filled as far as the lookup
            // got, if the lookup throws.
            try
            {
                Constants.Logging("NORMAL:", null, string.Format("Starting AntiVirusInforamtion on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                GetAntiVirus av = new GetAntiVirus();
                avi = new AVInformation();

                string fileName = av.FindAVProduct(requestedComp, ref avi);

                Constants.Logging("NORMAL:", null, string.Format("Finished AntiVirusInforamtion on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception in AntiVirusInforamtion", ref logging, ref logLocation);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void SystemInformation()
        {
            // Each output object is a flat [name, value] row, and all rows go into one
            // SystemInfomation. The loop bound Length-1 makes a two-element row run once. The
            // error cases add one to i, so a three-element error row is handled once too: i is 0,
            // becomes 1 in the case and 2 in the loop step, and 2 < 2 ends the loop.
            try
            {
                Constants.Logging("NORMAL:", null, string.Format("Starting SystemInformation on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                Collection<PSObject> results;

                string fileName = "ElviRex.Script_SystemInfo.txt";

                bool bList = false;

                results = LoadRunScript(fileName);

                Constants.Logging("NORMAL:", null, string.Format(" SI: Script Completed on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                if (results != null)
                {
                    // Created once per run, because every row describes the same computer.
                    si = new SystemInfomation();

                    foreach (PSObject obj in results)
                    {
                        for (int i = 0; i < ((object[])obj.BaseObject).Length-1; i++)
                        {
                            //extract ps return
                            string szClassMemberName = ConvertPSNameToClassName(((object[])obj.BaseObject)[0].ToString());
                            string szValue = CleanUpString(((object[])obj.BaseObject)[1].ToString().Trim());

                            switch (szClassMemberName)
                            {
                                    //system information
                                case "current_time_zone":
                                    // The time zone offset is parsed as Int16. A value that is not
                                    // a number throws, and the outer catch ends the collector with
                                    // si left as built so far, bypassing the manufacturer check
                                    // below.
                                    si.current_time_zone = Convert.ToInt16(szValue);
                                    break;

                                case "daylight_in_effect":
                                    si.daylight_in_effect = szValue;
                                    break;

                                case "domain":
                                    si.domain = szValue;
                                    break;

                                case "description":
                                    si.description = szValue;
                                    break;

                                case "manufacturer":
                                    si.manufacturer = szValue;
                                    // A non-empty manufacturer is the only thing that keeps si.
                                    // Without one, si is reset to null below and no
                                    // system_information section is sent.
                                    if (szValue != "" && szValue != null) bList = true;
                                    break;

                                case "model":
                                    si.model = szValue;
                                    break;

                                case "number_of_processors":
                                    // Convert.ToUInt32 throws on an empty string, so a missing
                                    // processor count ends the collector through the outer catch.
                                    si.number_of_processors = Convert.ToUInt32(szValue);
                                    break;

                                case "system_type":
                                    si.system_type = szValue;
                                    break;

                                case "total_physical_memory":
                                    si.total_physical_memory = Convert.ToUInt64(szValue);
                                    break;

                                //operating information
                                case "caption":
                                    si.caption = szValue;
                                    break;

                                // OSArchitecture splits before each capital into O_S_Architecture,
                                // which gives this case label.
                                case "o_s_architecture":
                                    si.os_architecture = szValue;
                                    break;

                                case "version":
                                    si.version = szValue;
                                    break;

                                case "last_boot_up_time":
                                    
                                    // ParseCIM returns DateTime.MinValue on any parse problem, and
                                    // that is stored as null instead of a year-one date. A good
                                    // value is stored in the sortable "s" pattern,
                                    // yyyy-MM-ddTHH:mm:ss, without a zone.
                                    DateTime lastBootTime = ParseCIM(szValue);
                                    if (lastBootTime != DateTime.MinValue)
                                    {
                                        si.last_boot_up_time = lastBootTime.ToString("s");
                                    }
                                    else
                                    {
                                        si.last_boot_up_time = null;
                                    }

                                    break;

                                case "local_date_time":
                                    // Handled the same way as last_boot_up_time.
                                    DateTime dt = ParseCIM(szValue);
                                    if (dt != DateTime.MinValue)
                                    {
                                        si.local_date_time = dt.ToString("s");
                                    }
                                    else
                                    {
                                        si.local_date_time = null;
                                    }
                                    break;

                                case "size_stored_in_paging_files":
                                    si.size_stored_in_paging_files = Convert.ToUInt64(szValue);
                                    break;

                                //firewall
                                case "firewall_enabled":
                                    // The value must convert to UInt16, so text such as True would
                                    // throw and end the collector.
                                    si.firewall_enabled = Convert.ToUInt16(szValue);
                                    break;

                                
                                //error handling
                                case "computer_system_error":
                                    Constants.Logging("ERROR:", null, string.Format("System Information Error from {0}, {1}", requestedComp.ToUpper(), szValue), ref logging, ref logLocation);
                                    i++;
                                    break;

                                case "operating_system_error":
                                    Constants.Logging("ERROR:", null, string.Format("Operating Information Error from {0}, {1}", requestedComp.ToUpper(), szValue), ref logging, ref logLocation);
                                    i++;
                                    break;

                                case "firewall_enabled_error":
                                    Constants.Logging("ERROR:", null, string.Format("Firewall Enabled Error from {0}, {1}", requestedComp.ToUpper(), szValue), ref logging, ref logLocation);
                                    i++;
                                    break;

                                default:
                                    Constants.Logging("ERROR:", null, string.Format("Item: {0} did not match class member name in the SystemInformation class.", szClassMemberName), ref logging, ref logLocation);
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    Constants.Logging("DEB:", null, string.Format("SystemInformation LoadRunScript returned NULL"), ref bDebugLogging, ref logLocation);
                }

                // Also reached when results is null, because bList is then still false.
                if (!bList)
                {
                    si = null;
                }

                Constants.Logging("NORMAL:", null, string.Format("Finished SystemInformation on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception in SystemInformation", ref logging, ref logLocation);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void CPUInformation()
        {
            // Each output object describes one processor as an array of [name, value] pairs. One
            // CPUInfomation is built per object and kept only when its name is non-empty. If an
            // object is itself a flat [name, value] row, the inner cast throws and the fallback
            // reads the row directly; its extra i++ ends the loop, as i goes 0, 1, then 2.
            try
            {
                Constants.Logging("NORMAL:", null, string.Format("Starting CPUInformation on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                string fileName = "ElviRex.Script_CPUInformation.txt";
                Collection<PSObject> results;

                bool bList = false;
                int i;

                results = LoadRunScript(fileName);

                Constants.Logging("NORMAL:", null, string.Format(" CI: Script Completed on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                if (results != null)
                {
                    // The list is created only when results is not null.
                    cpuList = new List<Object>();

                    foreach (PSObject obj in results)
                    {
                        ci = new CPUInfomation();
                        // bList is reset for each processor, so one named processor does not carry
                        // the next one into the list.
                        bList = false;

                        for (i = 0; i < ((object[])obj.BaseObject).Length; i++)
                        {
                            //extract ps return
                            string szClassMemberName = null;
                            string szValue = null;
                            bool bFail = false;

                            try
                            {
                                szClassMemberName = ConvertPSNameToClassName(((object[])((object[])obj.BaseObject)[i])[0].ToString());
                            }
                            catch (Exception eTry)
                            {
                                bFail = true;

                                string str = eTry.ToString();
                            }

                            if (!bFail)
                            {
                                szValue = CleanUpString(((object[])((object[])obj.BaseObject)[i])[1].ToString());
                            }
                            else
                            {
                                try
                                {
                                    //There is a bug in the core.  numerical is stored but not converted to string
                                    //this forces us to check for out of rang errors
                                    szClassMemberName = ConvertPSNameToClassName(((object[])obj.BaseObject)[0].ToString());
                                    szValue = CleanUpString(((object[])obj.BaseObject)[1].ToString());

                                    //skip the value entry so that the loop correctly parses the next item
                                    i++;
                                }
                                catch (Exception eTry)
                                {
                                    string str = eTry.ToString();
                                }
                            }

                            switch (szClassMemberName)
                            {
                                case "name":
                                    ci.name = szValue;
                                    // The name is the keep test. A processor object with no name
                                    // row is dropped after the loop.
                                    if (szValue != "" && szValue != null) bList = true;
                                    break;

                                case "number_of_cores":
                                    // Convert.ToUInt32 throws on an empty or non-numeric value.
                                    // That ends the whole collector through the outer catch,
                                    // leaving the processors added so far in cpuList.
                                    ci.number_of_cores = Convert.ToUInt32(szValue);
                                    break;

                                case "max_clock_speed":
                                    ci.max_clock_speed = Convert.ToUInt32(szValue);
                                    break;

                                case "processor_id":
                                    ci.processor_id = szValue;
                                    break;

                                case "device_id":
                                    ci.device_id = szValue;
                                    break;

                                //error hangling
                                case "error":
                                    Constants.Logging("ERROR:", null, string.Format("CPUInformation Error from {0}, {1}", requestedComp.ToUpper(), szValue), ref logging, ref logLocation);
                                    break;

                                default:
                                    Constants.Logging("ERROR:", null, string.Format("Item: {0} did not match class member name in the CPUInformation class.", szClassMemberName), ref logging, ref logLocation);
                                    break;
                            }
                        }

                        //will be returned in JSON return string
                        if (bList)
                        {
                            cpuList.Add(ci);
                            bList = false;
                        }
                    }
                }
                else
                {
                    Constants.Logging("DEB:", null, string.Format("CPUInformation LoadRunScript returned NULL"), ref bDebugLogging, ref logLocation);
                }

                // An empty list becomes null, so no empty cpu_information array is sent.
                if (cpuList.Count < 1)
                {
                    cpuList = null;
                }

                Constants.Logging("NORMAL:", null, string.Format("Finished CPUInformation on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception in CPUInformation", ref logging, ref logLocation);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void ScheduledTaskInformation()
        {
            // Each output object is one task as an array of [name, value] pairs. st is created at
            // the first pair and added to tasksList after the loop. tasksList is created only when
            // a first pair parses, so it stays null, and the section is left out, when no task
            // parses.
            try
            {
                Constants.Logging("NORMAL:", null, string.Format("Starting ScheduledTasks2 on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                string fileName = "ElviRex.Script_SchTasksInfo.txt";
                Collection<PSObject> results;

                bool bFail = false;
                int i;

                results = LoadRunScript(fileName);

                Constants.Logging("NORMAL:", null, string.Format(" ST: Script Completed on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                if (results != null)
                {
                    foreach (PSObject obj in results)
                    {
                        // Reset per task. Once set, it stays set for the rest of that task's
                        // pairs, so every later pair of the task also goes through the fallback
                        // read.
                        bFail = false;
                        for (i = 0; i < ((object[])obj.BaseObject).Length; i++)
                        {
                            //extract ps return
                            string szClassMemberName = null;
                            string szValue = null;
                            try
                            {
                                szClassMemberName = ConvertPSNameToClassName(((object[])((object[])obj.BaseObject)[i])[0].ToString());
                                if (i == 0)
                                {
                                    // st is replaced for each task, while the list keeps
                                    // references to the earlier ones.
                                    st = new ScheduledTasks();
                                    if (tasksList == null) tasksList = new List<Object>();
                                }
                            }
                            catch (Exception eTry)
                            {
                                // bFail marks an entry that failed to parse as a pair. A task that
                                // hit the fallback path is not added to the list.
                                bFail = true;
                                string str = eTry.ToString();
                            }

                            if (!bFail)
                            {
                                szValue = CleanUpString(((object[])((object[])obj.BaseObject)[i])[1].ToString());
                            }
                            else
                            {
                                try
                                {
                                    //There is a bug in the core.  numerical is stored but not converted to string
                                    //this forces us to check for out of rang errors
                                    szClassMemberName = ConvertPSNameToClassName(((object[])obj.BaseObject)[0].ToString());
                                    szValue = CleanUpString(((object[])obj.BaseObject)[1].ToString());

                                    //skip the value entry so that its correctly parsed
                                    i++;
                                }
                                catch (Exception eTry)
                                {
                                    string str = eTry.ToString();
                                }
                            }

                            switch (szClassMemberName)
                            {
                                case "name":
                                    st.task_name = szValue;
                                    break;

                                case "state":
                                    st.status = szValue;
                                    break;

                                case "last_run_time":
                                 
                                    try
                                    {
                                        // Convert.ToDateTime parses with the current culture. An
                                        // unparseable or empty value sets last_run_time to null
                                        // through the catch, and a MinValue result is not stored.
                                        DateTime dt = Convert.ToDateTime(szValue);
                                        if (dt != DateTime.MinValue) st.last_run_time = dt.ToString("s");
                                    }
                                    catch
                                    {
                                        st.last_run_time = null;
                                    }

                                    break;

                                case "last_task_result":
                                    // An empty string is stored as null.
                                    if (szValue != "")
                                    {
                                        st.last_result = szValue;
                                    }
                                    else
                                    {
                                        st.last_result = null;
                                    }
                                    break;

                                //error handling
                                case "error":
                                    Constants.Logging("ERROR:", null, string.Format("ScheduledTasks2 Error from {0}, {1}", requestedComp.ToUpper(), szValue), ref logging, ref logLocation);
                                    break;

                                default:
                                    Constants.Logging("ERROR:", null, string.Format("Item: {0} did not match class member name in the ScheduledTasks2 class.", szClassMemberName), ref logging, ref logLocation);
                                    break;
                            }
                        }

                        if (!bFail) tasksList.Add(st);
                    }
                }
                else
                {
                    Constants.Logging("DEB:", null, string.Format("ScheduledTasks2 LoadRunScript returned NULL"), ref bDebugLogging, ref logLocation);
                }

                Constants.Logging("NORMAL:", null, string.Format("Finished ScheduledTasks2 on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception in ScheduledTasks2", ref logging, ref logLocation);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void DriveInformation()
        {
            // Uses the same pair layout as the CPU collector, with one DriveInfomation per object
            // created at its first pair. Only a drive whose media_type contains "hard disk" is
            // added. The match is case-sensitive, so "Fixed hard disk media" passes and "Removable
            // Media" does not.
            try
            {
                Constants.Logging("NORMAL:", null, string.Format("Starting DriveInformation2 on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                string fileName = "ElviRex.Script_HardDiskInfo.txt";
                Collection<PSObject> results;

                bool bList = false;
                int i;

                results = LoadRunScript(fileName);

                Constants.Logging("NORMAL:", null, string.Format(" DI: Script Completed on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                if (results != null)
                {
                    diskInformation = new List<Object>();

                    foreach (PSObject obj in results)
                    {
                        // bList is reset for each object, so one hard disk does not carry the next
                        // drive into the list.
                        bList = false;
                        for (i = 0; i < ((object[])obj.BaseObject).Length; i++)
                        {
                            //extract ps return
                            string szClassMemberName = null;
                            string szValue = null;
                            bool bFail = false;

                            try
                            {
                                szClassMemberName = ConvertPSNameToClassName(((object[])((object[])obj.BaseObject)[i])[0].ToString());
                                if (i == 0)
                                {
                                    di = new DriveInfomation();
                                }
                            }
                            catch (Exception eTry)
                            {
                                bFail = true;
                                string str = eTry.ToString();
                            }

                            if (!bFail)
                            {
                                szValue = CleanUpString(((object[])((object[])obj.BaseObject)[i])[1].ToString());
                            }
                            else
                            {
                                try
                                {
                                    //There is a bug in the core.  numerical is stored but not converted to string
                                    //this forces us to check for out of rang errors
                                    szClassMemberName = ConvertPSNameToClassName(((object[])obj.BaseObject)[0].ToString());
                                    szValue = CleanUpString(((object[])obj.BaseObject)[1].ToString());

                                    //skip the value entry so that its correctly parsed
                                    i++;
                                }
                                catch (Exception eTry)
                                {
                                    string str = eTry.ToString();
                                }
                            }

                            switch (szClassMemberName)
                            {
                                case "index":
                                    di.index = szValue;
                                    break;

                                case "media_type":
                                    // Media type decides only whether the drive is kept. It is not
                                    // stored on di.
                                    if (szValue.IndexOf("hard disk") != -1) bList = true;
                                    break;

                                case "status":
                                    di.status = szValue;
                                    break;

                                //error hangling
                                case "disk_drive_error":
                                    Constants.Logging("ERROR:", null, string.Format("DriveInformation2 Error from {0}, {1}", requestedComp.ToUpper(), szValue), ref logging, ref logLocation);
                                    break;

                                default:
                                    Constants.Logging("ERROR:", null, string.Format("Item: {0} did not match class member name in the DriveInformation2 class.", szClassMemberName), ref logging, ref logLocation);
                                    break;
                            }
                        }

                        //will be returned in JSON return string
                        if (bList)
                        {
                            diskInformation.Add(di);
                        }
                    }
                }
                else
                {
                    Constants.Logging("DEB:", null, string.Format("DriveInformation2 LoadRunScript returned NULL"), ref bDebugLogging, ref logLocation);
                }

                // As with cpuList, an empty list becomes null and no drive_information section is
                // sent.
                if (diskInformation.Count < 1)
                {
                    diskInformation = null;
                }

                Constants.Logging("NORMAL:", null, string.Format("Finished DriveInformation2 on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception in DriveInformation2", ref logging, ref logLocation);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void DiskSpaceInformation()
        {
            // Builds one DiskSpaceInformation per output object from [name, value] pairs and keeps
            // it when its size is above 0, so a volume reporting size 0 is left out. free_space
            // and size must be numeric, because Convert.ToUInt64 otherwise throws and ends the
            // collector through the outer catch.
            try
            {
                Constants.Logging("NORMAL:", null, string.Format("Starting DiskSpaceInformation on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                string fileName = "ElviRex.Script_DiskSpaceInfo.txt";
                Collection<PSObject> results;

                bool bList = false;
                int i;

                results = LoadRunScript(fileName);

                Constants.Logging("NORMAL:", null, string.Format(" DS: Script Completed on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                if (results != null)
                {
                    diskSpaceList = new List<Object>();

                    foreach (PSObject obj in results)
                    {
                        bList = false;
                        for (i = 0; i < ((object[])obj.BaseObject).Length; i++)
                        {
                            //extract ps return
                            string szClassMemberName = null;
                            string szValue = null;
                            bool bFail = false;

                            try
                            {
                                szClassMemberName = ConvertPSNameToClassName(((object[])((object[])obj.BaseObject)[i])[0].ToString());
                                if (i == 0)
                                {
                                    ds = new DiskSpaceInformation();
                                }
                            }
                            catch (Exception eTry)
                            {
                                bFail = true;
                                string str = eTry.ToString();
                            }

                            if (!bFail)
                            {
                                szValue = CleanUpString(((object[])((object[])obj.BaseObject)[i])[1].ToString());
                            }
                            else
                            {
                                try
                                {
                                    //There is a bug in the core.  numerical is stored but not converted to string
                                    //this forces us to check for out of rang errors
                                    szClassMemberName = ConvertPSNameToClassName(((object[])obj.BaseObject)[0].ToString());
                                    szValue = CleanUpString(((object[])obj.BaseObject)[1].ToString());

                                    //forces the index past out limit to break us out of the list
                                    i++;
                                }
                                catch (Exception eTry)
                                {
                                    string str = eTry.ToString();
                                }
                            }


                            switch (szClassMemberName)
                            {
                                case "name":
                                    ds.name = szValue;
                                    break;

                                case "free_space":
                                    ds.free_space = Convert.ToUInt64(szValue);
                                    break;

                                case "size":
                                    ds.size = Convert.ToUInt64(szValue);

                                    // size is the keep test, so a row order in which name and
                                    // free_space come first still keeps the drive once size
                                    // arrives.
                                    if (ds.size > 0) bList = true;

                                    break;

                                //error hangling
                                case "disk_space_error":
                                    Constants.Logging("ERROR:", null, string.Format("Disk Space Error from {0}, {1}", requestedComp.ToUpper(), szValue), ref logging, ref logLocation);
                                    // The extra i++ steps over the pair that follows an error
                                    // pair, so that pair is not read as data.
                                    i++;
                                    break;

                                default:
                                    Constants.Logging("ERROR:", null, string.Format("Item: {0} did not match class member name in the DiskSpaceInformation class.", szClassMemberName), ref logging, ref logLocation);
                                    break;
                            }
                        }

                        //will be returned in JSON return string
                        if (bList)
                        {
                            diskSpaceList.Add(ds);
                        }
                    }
                }
                else
                {
                    Constants.Logging("DEB:", null, string.Format("DiskSpaceInformation LoadRunScript returned NULL"), ref bDebugLogging, ref logLocation);
                }

                // An empty list becomes null, so no empty drive_space_information array is sent.
                if (diskSpaceList.Count < 1)
                {
                    diskSpaceList = null;
                }

                Constants.Logging("NORMAL:", null, string.Format("Finished DiskSpaceInformation on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception in DiskSpaceInformation", ref logging, ref logLocation);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void AppInventoryInformation()
        {
            // Uses the same layout as the scheduled-task collector: one AppInventory per object,
            // built from display_name, display_version and publisher pairs. appList is created
            // when the first pair parses.
            try
            {
                Constants.Logging("NORMAL:", null, string.Format("Starting AppInventoryInformation on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                string fileName = "ElviRex.Script_AppInventoryInfo.txt";
                Collection<PSObject> results;

                bool bFail = false;
                int i;

                results = LoadRunScript(fileName);

                Constants.Logging("NORMAL:", null, string.Format(" AI: Script Completed on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                if (results != null)
                {
                    foreach (PSObject obj in results)
                    {
                        bFail = false;
                        for (i = 0; i < ((object[])obj.BaseObject).Length; i++)
                        {
                            //extract ps return
                            string szClassMemberName = null;
                            string szValue = null;

                            try
                            {
                                szClassMemberName = ConvertPSNameToClassName(((object[])((object[])obj.BaseObject)[i])[0].ToString());
                                if (i == 0)
                                {
                                    ai = new AppInventory();
                                    if (appList == null) appList = new List<Object>();
                                }
                            }
                            catch (Exception eTry)
                            {
                                // As in ScheduledTaskInformation, bFail marks a parse failure, and a failed
                                // entry keeps the item out of appList.
                                bFail = true;
                                string str = eTry.ToString();
                            }

                            if (!bFail)
                            {

                                // A null value gives an empty string instead of a call to ToString
                                // on null.
                                if (((object[])((object[])obj.BaseObject)[i])[1] == null)
                                {
                                    szValue = "";
                                }
                                else
                                {
                                    szValue = CleanUpString(((object[])((object[])obj.BaseObject)[i])[1].ToString());
                                }
                            }
                            else
                            {
                                try
                                {
                                    //There is a bug in the core.  numerical is stored but not converted to string
                                    //this forces us to check for out of rang errors
                                    szClassMemberName = ConvertPSNameToClassName(((object[])obj.BaseObject)[0].ToString());
                                    szValue = CleanUpString(((object[])obj.BaseObject)[1].ToString());

                                    //skip the value entry so that its correctly parsed
                                    i++;
                                }
                                catch (Exception eTry)
                                {
                                    string str = eTry.ToString();
                                }
                            }

                            switch (szClassMemberName)
                            {
                                case "display_name":
                                    ai.display_name = szValue;
                                    break;

                                case "display_version":
                                    ai.display_version = szValue;
                                    break;

                                case "publisher":
                                    ai.publisher = szValue;
                                    break;

                                //error hangling
                                case "error":
                                    Constants.Logging("ERROR:", null, string.Format("AppInventoryInformation Error from {0}, {1}", requestedComp.ToUpper(), szValue), ref logging, ref logLocation);
                                    break;

                                default:
                                    Constants.Logging("ERROR:", null, string.Format("Item: {0} did not match class member name in the AppInventoryInformation class.", szClassMemberName), ref logging, ref logLocation);
                                    break;
                            }


                        }

                        //will be returned in JSON return string
                        if (!bFail) appList.Add(ai);
                    }
                }
                else
                {
                    Constants.Logging("DEB:", null, string.Format("AppInventoryInformation LoadRunScript returned NULL"), ref bDebugLogging, ref logLocation);
                }

                Constants.Logging("NORMAL:", null, string.Format("Finished AppInventoryInformation on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception in AppInventoryInformation", ref logging, ref logLocation);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void BIOSInfomation()
        {
            // Unlike the other pair-based collectors, every pass reads elements [0] and [1] of the
            // object itself, so each object is treated as a flat [name, value] row. bi is created
            // on the first pass and set back to null after the loop unless a serial_number row was
            // seen.
            try
            {
                Constants.Logging("NORMAL:", null, string.Format("Starting BIOSInfomation on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                string fileName = "ElviRex.Script_BIOSInfo.txt";
                Collection<PSObject> results;

                bool bList = false;
                int i;

                results = LoadRunScript(fileName);

                Constants.Logging("NORMAL:", null, string.Format(" BI: Script Completed on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                if (results != null)
                {
                    biosList = new List<Object>();


                    foreach (PSObject obj in results)
                    {
                        bList = false;
                        for (i = 0; i < ((object[])obj.BaseObject).Length; i++)
                        {

                            //extract ps return
                            string szClassMemberName = null;
                            string szValue = null;
                            bool bFail = false;

                            try
                            {
                                szClassMemberName = ConvertPSNameToClassName(((object[])obj.BaseObject)[0].ToString());
                                if (i == 0)
                                {
                                    bi = new BIOSInformation();
                                }
                            }
                            catch (Exception eTry)
                            {
                                bFail = true;
                                string str = eTry.ToString();
                            }

                            if (!bFail)
                            {
                                // Trim removes surrounding spaces before quotes are replaced.
                                szValue = CleanUpString(((object[])obj.BaseObject)[1].ToString().Trim());
                            }
                            else
                            {
                                try
                                {
                                    //There is a bug in the core.  numerical is stored but not converted to string
                                    //this forces us to check for out of rang errors
                                    szClassMemberName = ConvertPSNameToClassName(((object[])obj.BaseObject)[0].ToString());
                                    szValue = CleanUpString(((object[])obj.BaseObject)[1].ToString());

                                    //skip the value entry so that its correctly parsed
                                    i++;
                                }
                                catch (Exception eTry)
                                {
                                    string str = eTry.ToString();
                                }

                            }

                            switch (szClassMemberName)
                            {
                                case "serial_number":
                                    bi.serial_number = szValue;
                                    // A serial_number row marks bi as worth keeping even when its
                                    // value is empty.
                                    bList = true;
                                    break;

                                //error hangling
                                case "bios_error":
                                    Constants.Logging("ERROR:", null, string.Format("BIOSInfomation Error from {0}, {1}", requestedComp.ToUpper(), szValue), ref logging, ref logLocation);
                                    break;

                                default:
                                    Constants.Logging("ERROR:", null, string.Format("Item: {0} did not match class member name in the BIOSInfomation class.", szClassMemberName), ref logging, ref logLocation);
                                    break;
                            }


                        }

                        //will be returned in JSON return string
                        if (!bList)
                        {
                            bi = null;
                        }
                    }
                }
                else
                {
                    Constants.Logging("DEB:", null, string.Format("BIOSInfomation LoadRunScript returned NULL"), ref bDebugLogging, ref logLocation);
                }

                if (biosList.Count < 1)
                {
                    biosList = null;
                }

                Constants.Logging("NORMAL:", null, string.Format("Finished BIOSInfomation on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception in BIOSInfomation", ref logging, ref logLocation);
            }
        }


        #endregion powershell scripts

        /// <summary>
        /// /converts cim class member names from PS to a C# format
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string ConvertPSNameToClassName(string text)
        {
            // Turns a PascalCase name into snake_case. An underscore goes before each capital
            // after the first character unless the previous character is a space, and the result
            // is lower-cased. Examples: LastBootUpTime gives last_boot_up_time, OSArchitecture
            // gives o_s_architecture, and "Display Name" gives "display name" with the space kept.
            // Null or empty input gives an empty string.
            StringBuilder snakeCase = null;

            try
            {
                if (String.IsNullOrEmpty(text)) return "";

                // A capacity of twice the length covers the largest case, an underscore before
                // every character after the first.
                snakeCase = new StringBuilder(text.Length * 2);

                snakeCase.Append(text[0]);
                for (int i = 1; i < text.Length; i++)
                {
                    if (Char.IsUpper(text[i]) && text[i - 1] != ' ')
                        snakeCase.Append('_');
                    snakeCase.Append(text[i]);
                }

            }
            catch (Exception e)
            {
                //record exception and cleanly continue
                Constants.Logging("ERROR:", e, "Exception ConvertPSNameToClassName", ref logging, ref logLocation);
            }

            return snakeCase.ToString().ToLower();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="returnJSONString"></param>
        /// <returns></returns>
        private ReturnFileCode BuildReturnString(ref string returnJSONString)
        {
            // Assembles the JSON by string concatenation in a fixed section order. The three plain
            // properties always come first, and groupID has no trailing comma, so every optional
            // section starts with its own comma. A section is emitted only when its field is not
            // null, and its value comes from Newtonsoft serialization.
            try
            {
                Constants.Logging("NORMAL:", null, string.Format("Starting BuildReturnString {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);

                //building return JSON string
                string strFileLeft = "{\"properties\": {";
                string strFileWU = ",\"windows_updates\": ";
                string strFileAVS = ",\"antivirus_status\": ";
                string strFileAIS = ",\"antivirus_information\": ";
                string strFileSI = ",\"system_information\": ";
                string strFileCI = ",\"cpu_information\": ";
                string strFileDI = ",\"drive_information\": ";
                string strFileDSI = ",\"drive_space_information\": ";
                string strFileST = ",\"scheduled_task_information\": ";
                string strFileAI = ",\"application_information\": ";
                string strFileBI = ",\"bios_information\": ";
                string strFileRight = "}}";

                // Example: with only avi set, compID C1, machine HOST1 and an empty groupID, the
                // result is {"properties":
                // {"compID":"C1","compName":"HOST1","groupID":"","antivirus_information": {...}}}.
                returnJSONString = strFileLeft;

                //appending regular properties
                returnJSONString += string.Format("\"compID\":\"{0}\",", compID);
                returnJSONString += string.Format("\"compName\":\"{0}\",", requestedComp);
                returnJSONString += string.Format("\"groupID\":\"{0}\"", groupID);

                //appending window updates
                if (wu != null)
                {
                    returnJSONString += strFileWU;                    
                    returnJSONString += ConvertObjectToJson(wu);
                }

                //antiviurs status
                if (avs != null)
                {
                    returnJSONString += strFileAVS;
                    returnJSONString += ConvertObjectToJson(avs);
                }

                //antiviurs information
                if (avi != null)
                {
                    returnJSONString += strFileAIS;
                    returnJSONString += ConvertObjectToJson(avi);
                }

                //system information
                if (si != null)
                {
                    returnJSONString += strFileSI;
                    returnJSONString += ConvertObjectToJson(si);
                }

                //cpu information
                if (cpuList != null)
                {
                    returnJSONString += strFileCI;
                    returnJSONString += ConvertObjectToJson(cpuList);
                }

                //drive information
                if (diskInformation != null)
                {
                    returnJSONString += strFileDI;
                    returnJSONString += ConvertObjectToJson(diskInformation);
                }

                //drive space information
                if (diskSpaceList != null)
                {
                    returnJSONString += strFileDSI;
                    returnJSONString += ConvertObjectToJson(diskSpaceList);
                }

                //scheduled tasks information
                if (tasksList != null)
                {
                    returnJSONString += strFileST;
                    returnJSONString += ConvertObjectToJson(tasksList);
                }

                //application information
                if (appList != null)
                {
                    returnJSONString += strFileAI;
                    returnJSONString += ConvertObjectToJson(appList);
                }

                //bios information
                if (bi != null)
                {
                    returnJSONString += strFileBI;
                    returnJSONString += ConvertObjectToJson(bi);
                }

                //log entries
                if (errorLog != null && errorLog != "")
                {
                    returnJSONString += string.Format(",\"log_entries\": \"{0}\"", errorLog);
                }

                //closing off json string
                returnJSONString += strFileRight;

                Constants.Logging("NORMAL:", null, string.Format("Finishing BuildReturnString {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);
                return ReturnFileCode.FILE_CODE_GOOD;
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception BuildReturnString", ref logging, ref logLocation);
                // Only an exception during building gives FILE_CODE_ERROR, which
                // PutParametersUsingTicket turns into exit code 5.
                return ReturnFileCode.FILE_CODE_ERROR;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="obj"></param>
        private String ConvertObjectToJson(object obj)
        {
           // Produces compact Newtonsoft output with no indentation. A List<Object> becomes a JSON
           // array, and each element is serialized by its runtime type.
           return Newtonsoft.Json.JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// 
        /// </summary>
        private void StartTimer()
        {
            try
            {
                // killTime is converted to UInt32 milliseconds for the Timer interval. 720000
                // gives a 12-minute limit, logged as 720000 / 1000 / 60 = 12. A negative value
                // makes the conversion throw, and 0 is rejected by the Timer, so either case exits
                // with code 1 through the catch.
                UInt32 uiKillTime = Convert.ToUInt32(killTime);

                timer = new System.Timers.Timer(uiKillTime);
                // Elapsed runs on a thread-pool thread, so the timeout can end the process while a
                // script is still running on the main thread.
                timer.Elapsed += new ElapsedEventHandler(DropDead_Elapsed);
                timer.Start();

                // startDate is set just after the timer starts, so logged times are measured from
                // that moment.
                startDate = DateTime.Now;

                Constants.Logging("NORMAL:", null, string.Format("Starting StartTimer on {0} RunTime={1} mins", requestedComp.ToUpper(), (uiKillTime / 1000 / 60)), ref logging, ref logLocation);
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception StartTimer", ref logging, ref logLocation);
                CloseApp(ExitCode.EXIT_CODE_ERROR);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void DropDead_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Closes the timer first so that no further Elapsed event fires, then exits with
                // code 3.
                timer.Close();
                Constants.Logging("NORMAL:", null, string.Format("#### DropDead_Elapsed Closing Application on {0}. [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);
                CloseApp(ExitCode.EXIT_CODE_SCRIPT_TIMEOUT); 
            }
            catch (Exception eTimer)
            {
                Constants.Logging("ERROR:", eTimer, "#### Exception DropDead_Elapsed", ref logging, ref logLocation);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void parentProcess_Exited(object sender, EventArgs e)
        {
            try
            {
                // Runs on the thread that raises Exited. It closes the timer and exits through the
                // parameterless CloseApp, which uses code 0.
                timer.Close();
                Constants.Logging("NORMAL:", null, string.Format("Parent Closing Application on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);
                CloseApp();
            }
            catch (Exception eParent)
            {
                Constants.Logging("ERROR:", eParent, "#### Exception parentProcess_Exited", ref logging, ref logLocation);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void CloseApp()
        {
            // Logs without naming the code, then ends the process with exit code 0.
            Constants.Logging("NORMAL:", null, string.Format("**** Close ElviRex on {0} [{1}]", requestedComp.ToUpper(), GetTimerValue()), ref logging, ref logLocation);
            Environment.Exit(Convert.ToInt16(ExitCode.EXIT_CODE_GOOD));
        }
        private void CloseApp(ExitCode exitCode)
        {
            // Logs the enum name, for example EXIT_CODE_SCRIPT_TIMEOUT, and exits with its numeric
            // value, 3 in that case.
            Constants.Logging("NORMAL:", null, string.Format("**** Close ElviRex on {0} [Exit Code: {1}] [{2}]", requestedComp.ToUpper(), exitCode, GetTimerValue()), ref logging, ref logLocation);
            Environment.Exit(Convert.ToInt16(exitCode));
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        private DateTime ParseCIM(string date)
        { 
            // Reads a WMI/CIM datetime of the form yyyyMMddHHmmss.ffffff followed by a UTC offset.
            // It cuts the string three characters after the dot, so 14 digits before the dot give
            // exactly 18 characters, and reads each field from a fixed position, keeping three
            // fraction digits as milliseconds. The offset is ignored. A missing dot, null input,
            // any other length or a conversion error leaves DateTime.MinValue.
            DateTime newDate = DateTime.MinValue;

            try
            {
                Constants.Logging("DEB:", null, "Starting ParseCIM", ref bDebugLogging, ref logLocation);

                if (null != date && -1 != date.IndexOf('.'))
                {
                    string trimmedDate = date.Substring(0, date.IndexOf('.') + 4);

                    if (trimmedDate.Length == 18)
                    {
                        int year = Convert.ToInt32(trimmedDate.Substring(0, 4));
                        int month = Convert.ToInt32(trimmedDate.Substring(4, 2));
                        int day = Convert.ToInt32(trimmedDate.Substring(6, 2));
                        int hour = Convert.ToInt32(trimmedDate.Substring(8, 2));
                        int minute = Convert.ToInt32(trimmedDate.Substring(10, 2));
                        int second = Convert.ToInt32(trimmedDate.Substring(12, 2));
                        // Positions 15 to 17 hold the first three digits after the dot at position
                        // 14.
                        int millisecond = Convert.ToInt32(trimmedDate.Substring(15, 3));
                        newDate = new DateTime(year, month, day, hour, minute, second, millisecond);
                    }
                    else
                    {
                        Constants.Logging("DEB:", null, "ParseCIM newDate length is not 18", ref bDebugLogging, ref logLocation);
                    }

                    Constants.Logging("DEB:", null, "Finished ParseCIM", ref bDebugLogging, ref logLocation);
                }
                else
                {
                    Constants.Logging("DEB:", null, "ParseCIM - WMI date not formated correctly", ref bDebugLogging, ref logLocation);
                }


            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception ParseCIM", ref logging, ref logLocation);
            }

            return newDate;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string CleanUpString(string text)
        {
            // Replaces every double quote with a single quote, so He said "hi" becomes He said
            // 'hi'. Null or empty input gives an empty string, and everything else is returned
            // unchanged.
            try
            {
                if (String.IsNullOrEmpty(text)) return "";

                if (-1 != text.IndexOf("\""))
                {
                    StringBuilder sb = new StringBuilder(text);
                    sb = sb.Replace("\"", "'");
                    text = sb.ToString();
                }

                // Backslashes and line breaks stay as they are: the JSON serializer escapes them.
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception CleanUpString", ref logging, ref logLocation);
            }

            return text;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        private string GetTimerValue()
        {
            // Formats the time since startDate as hh:mm:ss.fff from the TimeSpan components, so 1
            // h 2 min 3.004 s gives 01:02:03.004. Whole days are not shown, so 25 hours reads as
            // 01. Returns null only if formatting throws.
            string str = null;

            try
            {
                TimeSpan interval = DateTime.Now - startDate;

                str = String.Format("{0:00}:{1:00}:{2:00}.{3:000}",
                                          interval.Hours,
                                          interval.Minutes,
                                          interval.Seconds,
                                          interval.Milliseconds);
            }
            catch (Exception e)
            {
                Constants.Logging("ERROR:", e, "Exception GetTimerValue", ref logging, ref logLocation);
            }

            return str;
        }

        public enum ExitCode : int
        {
            /// <summary>
            /// Exit codes handed to Environment.Exit by CloseApp. Code 0 means success, and it is
            /// also the code used when the parent process exits through the parameterless CloseApp.
            /// </summary>
            EXIT_CODE_GOOD = 0,                 //success
            EXIT_CODE_ERROR = 1,                //keep PAExec
            EXIT_CODE_TOP_EXCEPTION = 2,        //no PAExec
            EXIT_CODE_SCRIPT_TIMEOUT = 3,       //no PAExec
            EXIT_CODE_HTTP_CONNECTION_ERROR = 4,//no PAExec
            EXIT_CODE_RETURN_FILE_ERROR = 5,    //no PAExec
            EXIT_CODE_PORT_NUMBER_ERROR = 6,    //no PAExec
            EXIT_CODE_MAIN_EXCEPTION=7          //no PAExec
            
        }

        /// <summary>
        /// 
        /// </summary>
        public enum ReturnFileCode : int
        {
            /// <summary>
            /// Result of BuildReturnString. Any value other than FILE_CODE_GOOD takes the error
            /// branch in PutParametersUsingTicket, because that branch shares the default case.
            /// </summary>
            FILE_CODE_GOOD = 0, //success
            FILE_CODE_ERROR = 1 //PAExec
        }
    }
}
