// Stand-in for the PowerShell engine (System.Management.Automation): this is how it runs scripts.
// The scripts run as one pipeline in a runspace of their own inside a pwsh process (PowerShell 7,
// found on PATH or as the .NET global tool in ~/.dotnet/tools). Variables set with SetVariable cross
// over when they are plain values (text, numbers, booleans, null); any other object becomes an object
// with the methods its class declares: each call the script makes is recorded with its plain
// arguments, and once the script has run the calls are made on the .NET object, in the same order.
// Each output object comes back as a PSObject whose BaseObject is what the script wrote: arrays as
// object[], numbers, text, booleans, dates; any other object as its JSON text. Non-terminating errors
// come back as ErrorRecords; a terminating error throws a RuntimeException from Invoke.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Reflection;
using System.Text;
using Newtonsoft.Json.Linq;

namespace System.Management.Automation
{
    internal static class Pwsh
    {
        public static string FindExecutable()
        {
            foreach (string folder in (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator))
            {
                string candidate = Path.Combine(folder.Length == 0 ? "." : folder, "pwsh");
                if (File.Exists(candidate))
                    return candidate;
            }
            string tool = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "", ".dotnet", "tools", "pwsh");
            if (File.Exists(tool))
                return tool;
            throw new RuntimeException("pwsh (PowerShell 7) was found neither on PATH nor in ~/.dotnet/tools.");
        }

        /// <summary>Runs the scripts as one pipeline with the variables set; fills output and errors.</summary>
        public static void Run(IList<string> scripts, IDictionary<string, object> variables, ICollection<PSObject> output, ICollection<object> errors)
        {
            string folder = Path.Combine(Path.GetTempPath(), "pwsh-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var utf8 = new UTF8Encoding(true);
                var files = new List<string>();
                for (int i = 0; i < scripts.Count; i++)
                {
                    files.Add(Path.Combine(folder, "script" + i + ".ps1"));
                    File.WriteAllText(files[i], scripts[i], utf8);
                }
                string results = Path.Combine(folder, "results.txt");
                string host = Path.Combine(folder, "host.ps1");
                File.WriteAllText(host, HostScript(files, variables, results), utf8);

                var info = new ProcessStartInfo(FindExecutable(), "-NoProfile -NonInteractive -File " + "\"" + host + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    RedirectStandardInput = true,
                };
                string hostErrors;
                using (Process process = Process.Start(info))
                {
                    process.StandardInput.Close();
                    var errorText = process.StandardError.ReadToEndAsync();
                    process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    hostErrors = errorText.Result;
                }
                if (!File.Exists(results))
                    throw new RuntimeException("pwsh did not run the script: " + hostErrors.Trim());

                // The script's calls were made while it ran, before its output came back: they go first.
                foreach (string line in File.ReadAllLines(results, Encoding.UTF8).OrderBy(l => !l.StartsWith("C ")))
                {
                    if (line.Length < 2)
                        continue;
                    JToken token = JToken.Parse(line.Substring(2));
                    switch (line[0])
                    {
                        case 'C':
                            Call(variables[(string)token["Variable"]], (string)token["Method"], (object[])ToValue(token["Arguments"]));
                            break;
                        case 'O':
                            object value = ToValue(token);
                            output.Add(value == null ? null : new PSObject(value));
                            break;
                        case 'E':
                            errors.Add(new PSObject(ToErrorRecord((JObject)token)));
                            break;
                        case 'T':
                            ErrorRecord record = ToErrorRecord((JObject)token);
                            throw new RuntimeException(record.Exception.Message);
                    }
                }
            }
            finally
            {
                try { Directory.Delete(folder, true); } catch (IOException) { }
            }
        }

        // The host script runs the scripts the way a hosting program does: in a runspace of their own
        // (so a runtime error ends only its statement, and only throw ends the run), the variables set
        // there first, then the scripts as one pipeline; it writes each output object, error record or
        // terminating error as a line "O|E|T <json>" to the results file, then each call made on a
        // variable's object as a line "C <json>".
        static string HostScript(IList<string> scripts, IDictionary<string, object> variables, string results)
        {
            var text = new StringBuilder();
            text.AppendLine("$__results = [System.IO.StreamWriter]::new(" + Quote(results) + ", $false, [System.Text.UTF8Encoding]::new($false))");
            text.AppendLine("function __Write($kind, $value) { $__results.WriteLine($kind + ' ' + (ConvertTo-Json -InputObject $value -Depth 32 -Compress -WarningAction SilentlyContinue)) }");
            text.AppendLine("function __Error($e) { @{ Message = $e.Exception.Message; Category = $e.CategoryInfo.ToString(); ErrorId = $e.FullyQualifiedErrorId;");
            text.AppendLine("    HasInvocation = $null -ne $e.InvocationInfo; Command = $(if ($e.InvocationInfo -and $e.InvocationInfo.MyCommand) { $e.InvocationInfo.MyCommand.Name } else { $null });");
            text.AppendLine("    Position = $(if ($e.InvocationInfo) { $e.InvocationInfo.PositionMessage } else { '' }) } }");
            text.AppendLine("$__runspace = [runspacefactory]::CreateRunspace([initialsessionstate]::CreateDefault())");
            text.AppendLine("$__runspace.Open()");
            text.AppendLine("$__variables = [powershell]::Create()");
            text.AppendLine("$__variables.Runspace = $__runspace");
            text.AppendLine("$null = $__variables.AddScript(@'");
            text.AppendLine("$__calls = [System.Collections.Generic.List[object]]::new()");
            foreach (var pair in variables)
                text.AppendLine(SetVariable(pair.Key, pair.Value));
            text.AppendLine("'@).Invoke()");
            text.AppendLine("$__shell = [powershell]::Create()");
            text.AppendLine("$__shell.Runspace = $__runspace");
            foreach (string script in scripts)
                text.AppendLine("$null = $__shell.AddScript([System.IO.File]::ReadAllText(" + Quote(script) + "))");
            text.AppendLine("try");
            text.AppendLine("{");
            text.AppendLine("    foreach ($__output in $__shell.Invoke()) { __Write 'O' $__output }");
            text.AppendLine("    foreach ($__error in $__shell.Streams.Error) { __Write 'E' (__Error $__error) }");
            text.AppendLine("}");
            text.AppendLine("catch");
            text.AppendLine("{");
            text.AppendLine("    $__inner = $_.Exception.InnerException");
            text.AppendLine("    if ($__inner -and $__inner.ErrorRecord) { __Write 'T' (__Error $__inner.ErrorRecord) } else { __Write 'T' (__Error $_) }");
            text.AppendLine("}");
            text.AppendLine("finally { foreach ($__call in $__runspace.SessionStateProxy.GetVariable('__calls')) { __Write 'C' $__call }");
            text.AppendLine("    $__results.Close(); $__shell.Dispose(); $__runspace.Dispose() }");
            return text.ToString();
        }

        static string SetVariable(string name, object value)
        {
            string set = "Set-Variable -Name " + Quote(name) + " -Value ";
            if (value == null)
                return set + "$null";
            if (value is bool)
                return set + ((bool)value ? "$true" : "$false");
            if (value is string || value is char)
                return set + Quote(value.ToString());
            if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal)
                return set + "([" + value.GetType().FullName + "]" + Quote(Convert.ToString(value, CultureInfo.InvariantCulture)) + ")";

            // Not a plain value: an object with the same method names, each recording its call.
            var methods = value.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(m => !m.IsSpecialName).Select(m => m.Name).Distinct();
            var text = new StringBuilder(set + "([pscustomobject]@{})");
            foreach (string method in methods)
                text.Append("; Add-Member -InputObject (Get-Variable -Name " + Quote(name) + " -ValueOnly) -MemberType ScriptMethod -Name " + Quote(method)
                    + " -Value { $__calls.Add(@{ Variable = " + Quote(name) + "; Method = " + Quote(method) + "; Arguments = @($args) }) }");
            return text.ToString();
        }

        /// <summary>Makes a call that the script made on a variable's object: the public method of that name and argument count.</summary>
        static void Call(object target, string name, object[] arguments)
        {
            MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .First(m => m.Name == name && m.GetParameters().Length == arguments.Length);
            ParameterInfo[] parameters = method.GetParameters();
            for (int i = 0; i < arguments.Length; i++)
                if (arguments[i] != null)
                    arguments[i] = Convert.ChangeType(arguments[i], parameters[i].ParameterType, CultureInfo.InvariantCulture);
            method.Invoke(target, arguments);
        }

        static string Quote(string text)
        {
            return "'" + Language.CodeGeneration.EscapeSingleQuotedStringContent(text) + "'";
        }

        static object ToValue(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Array:
                    return token.Select(ToValue).ToArray();
                case JTokenType.Object:
                    return token.ToString(Newtonsoft.Json.Formatting.None);
                case JTokenType.Null:
                    return null;
                default:
                    object value = ((JValue)token).Value;
                    if (value is BigInteger && (BigInteger)value >= 0 && (BigInteger)value <= ulong.MaxValue)
                        return (ulong)(BigInteger)value;
                    return value;
            }
        }

        static ErrorRecord ToErrorRecord(JObject error)
        {
            InvocationInfo invocation = null;
            if ((bool)error["HasInvocation"])
            {
                string command = (string)error["Command"];
                invocation = new InvocationInfo(command == null ? null : new CommandInfo(command), (string)error["Position"]);
            }
            return new ErrorRecord(new RuntimeException((string)error["Message"]), (string)error["ErrorId"],
                new ErrorCategoryInfo((string)error["Category"]), invocation);
        }
    }
}
