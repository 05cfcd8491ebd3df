using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;

using log4net;
using log4net.Core;

namespace Zaltenor.Toys
{
    /// <summary>
    /// Class that stores an attribute and its valors info.
    /// </summary>
    [Serializable]
    public class Property : ISerializable, IXmlSerializable, ICloneable
    {
        #region private members

        private string _value;
        private string _desc;
        /// <summary>
        /// Not serialized, so a deserialized property always starts with Dirty false.
        /// </summary>
        [NonSerialized()]
        private bool _dirty;
        private ValueType _type;
        private string[] _enum;
        private static readonly string[] boolvalues = new string[] { "TRUE", "FALSE" };

        #endregion

        #region constructor & destructor
        public Property() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Property"/> class.
        /// </summary>
        /// <param name="value">The value of the property.</param>
        /// <param name="type">The type.</param>
        public Property(string value, ValueType type, string description)
        {
            _value = value;
            _type = type;
            _desc = description;
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Property"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public Property(string value)
            : this(value, ValueType.String, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Property"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public Property(string value, string description)
            : this(value, ValueType.String, description)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Property"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public Property(int value, string description)
            : this(value.ToString(), ValueType.Int, description)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Property"/> class.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public Property(bool value, string description)
            : this(value.ToString().ToUpper(), ValueType.Bool, description)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Property"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public Property(float value, string description)
            : this(value.ToString(), ValueType.Float, description)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Property"/> class.
        /// </summary>
        /// <param name="indexDefaultValue">Index of the value that will be selected as default.</param>
        /// <param name="enu">The valus.</param>
        public Property(int indexDefaultValue, string[] enu, string description)
            : this(enu[indexDefaultValue].ToString(), ValueType.Enum, description)
        {
            _enum = enu;
        }

        public Property(string[] array, string description)
            : this(ArrayToValueString(array), ValueType.Array, description)
        {

        }

        #endregion constructor & destructor

        #region properties
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Gets or sets the descripion.
        /// </summary>
        /// <value>The descripion.</value>
        public string Description
        {
            get { return _desc; }
            set { _desc = value; }
        }

        /// <summary>
        /// Gets the possible values.
        /// </summary>
        /// <value>The possible values.</value>
        public string[] PossibleValues
        {
            get { return _enum; }
        }

        public ValueType Type
        {
            get { return _type; }
        }

        public bool Dirty
        {
            get { return _dirty; }
            set { _dirty = value; }
        }
        #endregion properties

        #region ISerializable Members
        protected Property(SerializationInfo info, StreamingContext context)
        {
            _value = (string)info.GetValue("Value", typeof(string));
            _desc = (string)info.GetValue("Description", typeof(string));
            _type = (ValueType)info.GetValue("ValueType", typeof(ValueType));
            _enum = (string[])info.GetValue("PossibleValues", typeof(string[]));

            Initialize();
        }

        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Value", this._value);
            info.AddValue("Description", this._desc);
            info.AddValue("ValueType", this._type);
            info.AddValue("PossibleValues", this._enum, typeof(string[]));
        }
        #endregion

        /// <summary>
        /// Bool properties always take TRUE/FALSE as their allowed values, including after
        /// deserialization.
        /// </summary>
        private void Initialize()
        {
            if (ValueType.Bool == _type)
            {
                _enum = boolvalues;
            }
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the Value, Description and ValueType attributes, plus an optional PossibleValues
        /// list. A ValueType that is missing or unknown makes Enum.Parse throw.
        /// </summary>
        public void ReadXml(XmlReader r)
        {
            #region manual version
            // -- Manual Way -- //

            using (XmlReader subtreeReader = r.ReadSubtree())
            {
                while (subtreeReader.ReadState != ReadState.EndOfFile)
                {
                    if (subtreeReader.MoveToContent() == XmlNodeType.Element && subtreeReader.LocalName == "Property")
                    {
                        _value = subtreeReader["Value"];
                        _desc = subtreeReader["Description"];
                        _type = (ValueType)Enum.Parse(typeof(ValueType), subtreeReader["ValueType"]);

                        if (subtreeReader.ReadToDescendant("PossibleValues"))
                        {
                            // Moves past the PossibleValues start tag to its first Value child.
                            subtreeReader.Read();
                            List<string> possibleValues = new List<string>();
                            while (subtreeReader.MoveToContent() == XmlNodeType.Element && subtreeReader.LocalName == "Value")
                            {
                                string val = subtreeReader.ReadElementString();
                                possibleValues.Add(val);
                            }
                            _enum = possibleValues.ToArray();
                        }
                    }
                    subtreeReader.Read();
                }
            } // XmlReader subtreeReader = r.ReadSubtree()

            // Skip the closing element. 
            r.Read();
#endregion

            Initialize();
        }

        public void WriteXml(XmlWriter w)
        {
            #region manual writer

            // -- Manual Way -- //

            w.WriteAttributeString("Value", this._value);
            w.WriteAttributeString("Description", this._desc);
            w.WriteAttributeString("ValueType", this._type.ToString());

            // Only Enum lists are written. Bool values are rebuilt by Initialize on read. An Enum
            // property with a null list throws here.
            if (Type == ValueType.Enum && _enum.Length > 0)
            {
                w.WriteStartElement("PossibleValues");
                foreach (string actItem in _enum)
                {
                    w.WriteStartElement("Value");
                    w.WriteString(actItem);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }//if (Type == ValueType.Enum) {

#endregion

        }
        #endregion

        public object Clone()
        {
            Property p = new Property();
            // Strings cannot change, so the copy shares them; a null value or description stays
            // null.
            p._value = _value;
            p._desc = _desc;
            p._dirty = _dirty;
            p._type = _type;
            if (_enum != null) {
                p._enum = (string[])_enum.Clone();
            }
            return p;
        }

        /// <summary>
        /// Determines whether the specified value to test, is equal to the current value.
        /// </summary>
        /// <param name="valueToTest">The value to test.</param>
        /// <returns>
        /// 	<c>true</c> if the specified value to test is equal; otherwise, <c>false</c>.
        /// </returns>
        public bool IsValueEquals(string valueToTest)
        {
            bool res = false;

            string mandatoryValue = this.Value;

            // null and empty are treated as equal. Otherwise the comparison uses the current
            // culture and ignores case.
            if (valueToTest == null && mandatoryValue == null)
            {
                res = true;
            }
            else if ((string.IsNullOrEmpty(valueToTest)) && (string.IsNullOrEmpty(mandatoryValue)))
            {
                res = true;
            }
            else if (mandatoryValue != null && mandatoryValue.Equals(valueToTest, StringComparison.CurrentCultureIgnoreCase))
            {
                res = true;
            }

            return res;
        }

        /// <summary>
        /// Decodes the "[array]:" format: parts are separated by '&gt;' and unescaped in the
        /// reverse order of encoding. For example, "[array]:a&amp;gt;b&gt;c" gives {"a&gt;b", "c"}.
        /// </summary>
        public string[] ValueToArray()
        {
            if (this.Type == ValueType.Array)
            {
                string innerVal = this.Value;
                string[] res;
                // "[array]:" alone is the empty array.
                if (innerVal.Length > 8 && innerVal.StartsWith("[array]:", true, CultureInfo.InvariantCulture))
                {
                    res = innerVal.Substring(8).Split(new char[] { '>' });
                    for (int i = 0; i < res.Length; i++)
                    {
                        // Invert of ArrayToValueString
                        res[i] = res[i].Replace("&gt;", ">").Replace("&amp;", "&");
                    }
                }
                else
                {
                    // An empty array, or an array value without the prefix, yields an empty array.
                    res = new string[0];
                }


                return res;
            }
            else
            {
                if (!string.IsNullOrEmpty(this.Value))
                {
                    return new string[] { this.Value };
                }
                else
                {
                    return new string[0];
                }
            }
        }

        /// <summary>
        /// Escapes '&amp;' first and then '&gt;', so an item can contain '&gt;' without being
        /// split. For example, {"a&gt;b", "c"} gives "[array]:a&amp;gt;b&gt;c". An empty array
        /// gives "[array]:", which decodes back to an empty array.
        /// </summary>
        public static string ArrayToValueString(string[] array)
        {
            string value = "[array]:";
            for (int i = 0; i < array.Length; i++)
            {
                value += array[i].Replace("&", "&amp;").Replace(">", "&gt;");
                if (i != (array.Length - 1))
                {
                    value += ">";
                }
            }

            return value;
        }

        /// <summary>
        /// Merges newer metadata into a stored property. The stored value survives unless the type
        /// changes or, for Enum, the value is no longer among the new allowed values.
        /// </summary>
        public void Update(Property new_p)
        {
            // -- Change the Type -- //
            if (this._type != new_p._type)
            {
                this._type = new_p._type;
                this.Value = new_p.Value;
                // A Bool property takes TRUE/FALSE as its allowed values.
                Initialize();
            }

            // -- Update the info -- //
            this.Description = new_p.Description;

            // Update the possible values
            if (Type == ValueType.Enum)
            {
                _enum = new_p._enum;
                List<string> actPossibleVals = new List<string>(_enum);
                if (!actPossibleVals.Contains(this.Value))
                {
                    // NO existe el valor
                    this.Value = new_p.Value;
                }
            }
        }

        #region HELPERS
        /// <summary>
        /// The valid values of the property.
        /// </summary>
        public enum ValueType { String, Enum, Custom, Bool, Int, Float, SaveFile, OpenFile, Folder, Array, ReadOnly };
        #endregion
    }
}
