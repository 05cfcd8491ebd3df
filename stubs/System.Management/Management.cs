// Stand-in for System.Management (WMI): only the members the project calls. Queries of the form
// "SELECT * FROM <Class>" are answered from the machine file (see MachineFile.cs), in any scope.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        static readonly Regex SelectAll = new Regex(@"^\s*SELECT\s+\*\s+FROM\s+(\w+)\s*$", RegexOptions.IgnoreCase);
        readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        /// <summary>A query in a scope; the scope's namespace and computer do not select (MachineFile.cs).</summary>
        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            this.queryString = query.QueryString;
        }

        public ManagementObjectCollection Get()
        {
            Match match = SelectAll.Match(queryString);
            if (!match.Success)
                throw new ArgumentException("Unsupported query: " + queryString);
            return new ManagementObjectCollection(MachineFile.Instances(match.Groups[1].Value)
                .Select(properties => new ManagementObject(properties)).ToList());
        }
    }

    /// <summary>A namespace on a computer; the machine file answers in any scope.</summary>
    public class ManagementScope
    {
        public ManagementScope(string path)
        {
        }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }

        public string QueryString { get; }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementBaseObject
    {
        internal ManagementBaseObject(Dictionary<string, object> properties)
        {
            Properties = new PropertyDataCollection(properties);
        }

        public PropertyDataCollection Properties { get; }

        public object this[string propertyName]
        {
            get { return Properties[propertyName].Value; }
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(Dictionary<string, object> properties) : base(properties)
        {
        }
    }

    public class PropertyDataCollection
    {
        readonly Dictionary<string, object> properties;

        internal PropertyDataCollection(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public PropertyData this[string propertyName]
        {
            get
            {
                if (!properties.TryGetValue(propertyName, out object value))
                    throw new ManagementException("Not found: " + propertyName);
                return new PropertyData(value);
            }
        }
    }

    public class PropertyData
    {
        internal PropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message)
        {
        }
    }
}
