// Stand-in for the PowerShell engine (System.Management.Automation.Runspaces): runspaces and their
// pipelines; only the members ElviRex calls. Invoke runs the pipeline's scripts in pwsh (Pwsh.cs)
// with the variables of the runspace.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace System.Management.Automation.Runspaces
{
    public class InitialSessionState
    {
        InitialSessionState()
        {
        }

        public static InitialSessionState CreateDefault()
        {
            return new InitialSessionState();
        }
    }

    public static class RunspaceFactory
    {
        public static Runspace CreateRunspace(InitialSessionState initialSessionState)
        {
            return new Runspace();
        }
    }

    public class Runspace : IDisposable
    {
        internal readonly Dictionary<string, object> Variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal Runspace()
        {
            SessionStateProxy = new SessionStateProxy(this);
        }

        public SessionStateProxy SessionStateProxy { get; }

        public void Open()
        {
        }

        public Pipeline CreatePipeline()
        {
            return new Pipeline(this);
        }

        public void Close()
        {
        }

        public void Dispose()
        {
        }
    }

    public class SessionStateProxy
    {
        readonly Runspace runspace;

        internal SessionStateProxy(Runspace runspace)
        {
            this.runspace = runspace;
        }

        public void SetVariable(string name, object value)
        {
            runspace.Variables[name] = value;
        }
    }

    public class CommandCollection
    {
        internal readonly List<string> Scripts = new List<string>();

        public void AddScript(string scriptContents)
        {
            Scripts.Add(scriptContents);
        }
    }

    public class Pipeline : IDisposable
    {
        readonly Runspace runspace;
        readonly PipelineReader<object> error = new PipelineReader<object>();

        internal Pipeline(Runspace runspace)
        {
            this.runspace = runspace;
        }

        public CommandCollection Commands { get; } = new CommandCollection();

        /// <summary>The script's non-terminating errors, each a PSObject over an ErrorRecord.</summary>
        public PipelineReader<object> Error
        {
            get { return error; }
        }

        public Collection<PSObject> Invoke()
        {
            var output = new Collection<PSObject>();
            Pwsh.Run(Commands.Scripts, runspace.Variables, output, error.Items);
            return output;
        }

        public void Stop()
        {
        }

        public void Dispose()
        {
        }
    }

    public class PipelineReader<T>
    {
        internal readonly List<T> Items = new List<T>();
        int next;

        public int Count
        {
            get { return Items.Count - next; }
        }

        public bool EndOfPipeline
        {
            get { return next >= Items.Count; }
        }

        public T Read()
        {
            return next < Items.Count ? Items[next++] : default(T);
        }
    }
}
