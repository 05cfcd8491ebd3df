// Stand-in for CommandLine.Utility.Arguments, the command-line switch parser ElviRex reads its
// switches with. Forms: -NAME=value, /NAME:value (either separator after either prefix, and a
// doubled "--"), and a bare -NAME or /NAME. Names are matched without regard to case; any other
// argument (the program's own path, for one) is not a switch.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace CommandLine.Utility
{
    public class Arguments
    {
        static readonly Regex Switch = new Regex(@"^(?:--?|/)(\w+)(?:[=:](.*))?$", RegexOptions.Singleline);
        readonly Dictionary<string, string> parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Arguments(string[] args)
        {
            foreach (string arg in args)
            {
                Match match = Switch.Match(arg);
                if (!match.Success)
                    continue;

                // A bare switch carries "true", so that it is told apart from an absent one.
                parameters[match.Groups[1].Value] = match.Groups[2].Success ? match.Groups[2].Value : "true";
            }
        }

        /// <summary>The value of a switch; null when the switch was not given.</summary>
        public string this[string param]
        {
            get
            {
                string value;
                return parameters.TryGetValue(param, out value) ? value : null;
            }
        }
    }
}
