// Stand-in for the PowerShell engine (System.Management.Automation): the objects and records it hands
// back, and the PowerShell class; only the members ElviRex calls. Scripts run in pwsh (Pwsh.cs).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading.Tasks;

namespace System.Management.Automation
{
    public class PSObject
    {
        public PSObject(object obj)
        {
            BaseObject = obj;
        }

        public object BaseObject { get; }

        public override string ToString()
        {
            return BaseObject == null ? "" : BaseObject.ToString();
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message)
        {
        }
    }

    public class ErrorRecord
    {
        internal ErrorRecord(Exception exception, string errorId, ErrorCategoryInfo categoryInfo, InvocationInfo invocationInfo)
        {
            Exception = exception;
            FullyQualifiedErrorId = errorId;
            CategoryInfo = categoryInfo;
            InvocationInfo = invocationInfo;
        }

        public Exception Exception { get; }

        public string FullyQualifiedErrorId { get; }

        public ErrorCategoryInfo CategoryInfo { get; }

        /// <summary>Where the error arose; null for an error raised outside any command.</summary>
        public InvocationInfo InvocationInfo { get; }

        public override string ToString()
        {
            return Exception.Message;
        }
    }

    public class ErrorCategoryInfo
    {
        readonly string text;

        internal ErrorCategoryInfo(string text)
        {
            this.text = text;
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class InvocationInfo
    {
        internal InvocationInfo(CommandInfo myCommand, string positionMessage)
        {
            MyCommand = myCommand;
            PositionMessage = positionMessage;
        }

        /// <summary>The command that raised the error; null when the script itself did.</summary>
        public CommandInfo MyCommand { get; }

        public string PositionMessage { get; }
    }

    public class CommandInfo
    {
        internal CommandInfo(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class PSDataCollection<T> : Collection<T>
    {
    }

    public class PSCommand
    {
        internal readonly List<string> Scripts = new List<string>();

        public PSCommand AddScript(string script)
        {
            Scripts.Add(script);
            return this;
        }
    }

    /// <summary>A pipeline of scripts, run in pwsh by BeginInvoke.</summary>
    public sealed class PowerShell : IDisposable
    {
        PowerShell()
        {
        }

        public PSCommand Commands { get; } = new PSCommand();

        public static PowerShell Create()
        {
            return new PowerShell();
        }

        public PowerShell AddScript(string script)
        {
            Commands.AddScript(script);
            return this;
        }

        public IAsyncResult BeginInvoke()
        {
            var scripts = new List<string>(Commands.Scripts);
            return Task.Run(() =>
            {
                var output = new PSDataCollection<PSObject>();
                Pwsh.Run(scripts, new Dictionary<string, object>(), output, new List<object>());
                return output;
            });
        }

        public PSDataCollection<PSObject> EndInvoke(IAsyncResult asyncResult)
        {
            try
            {
                return ((Task<PSDataCollection<PSObject>>)asyncResult).Result;
            }
            catch (AggregateException e)
            {
                throw e.InnerException;
            }
        }

        public void Dispose()
        {
        }
    }

    namespace Language
    {
        public static class CodeGeneration
        {
            /// <summary>Doubles each single quote (and its typographic forms), for text inside '...'.</summary>
            public static string EscapeSingleQuotedStringContent(string value)
            {
                var text = new StringBuilder(value.Length);
                foreach (char c in value)
                {
                    text.Append(c);
                    if (c == '\'' || c == '\u2018' || c == '\u2019' || c == '\u201A' || c == '\u201B')
                        text.Append(c);
                }
                return text.ToString();
            }
        }
    }
}
