/*
 * Stores converter properties by name in a dictionary and exposes it as an IDictionary. Lookups
 * through the indexer never throw: an unknown name yields a placeholder Property carrying a "not
 * valid" description. Setting values only changes entries that already exist and marks them dirty.
 * Instances can be cloned and serialized, both in binary form, as one dictionary stored under the
 * runtime type name, and as XML, as a sequence of Entry elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace Zaltenor.Toys {
	/// <summary>
	/// Strongly-typed property storage.
	/// </summary>
	/// <remarks>
	/// Provides set of properties. Name should be in style "Page Info/Document Scale". It allows to group properties by first part of name (left to '/' sign).
	/// </remarks>
	/// <example>
	/// Fill 
	///		PropertyStorage ps = PropertyStorage.Load(someDataSource);
    ///     ps.SetPropertyValue("Document Scale", "300dpi");
	/// </example>

	[Serializable()]
	public class PropertyStorage : IDictionary<string, Property>, ICloneable, ISerializable, IXmlSerializable {
		/// <summary>
		/// Keys compare with the default string comparer, so names are case-sensitive.
		/// </summary>
		private Dictionary<string, Property> _dic = new Dictionary<string, Property>();

		/// <summary>
		/// Creates an instance with no available properties.
		/// </summary>
		public PropertyStorage() {
		}

		public PropertyStorage(KeyValuePair<string, Property>[] initProps) {
            // Duplicate keys are swallowed, so the first entry wins: [("A", p1), ("A", p2)] keeps
            // p1. A null key is also skipped silently.
            foreach (KeyValuePair<string, Property> entry in initProps)
            {
				try {
					// first wins
					_dic.Add(entry.Key, entry.Value); 
				} catch {}
			}
		}

		/// <summary>
		/// Clone own content to new instance.
		/// </summary>
		/// <returns></returns>
		public object Clone() {
			PropertyStorage ps = new PropertyStorage();
			foreach (KeyValuePair<string, Property> kv in _dic) {
				// Each Property is copied through its own Clone, so changing a value in the clone
				// does not go through the original's entries.
				ps._dic.Add((string)kv.Key.Clone(), (Property)kv.Value.Clone());
			}
			return ps;
		}

        #region IEnumerable<KeyValuePair<string,Property>> Members

        /// <summary>
        /// Get iterator for properties in storage.
        /// </summary>
        /// <returns>IEnumerator instance.</returns>
        /// <remarks>
        /// <para>Enumerator enumerates properties with same behavior as Dictionary.</para>
        /// <para>Enumerator IS NOT ORDERED, so it's impossible to say which group of properties will be alwyas met first. Properties with same group (first part of name, left to '/') will be met in same order.</para>
        /// </remarks>
        /// <example>
        /// foreach (KeyValuePair&lt;string, Property&gt; prop in pcs)
        ///     Console.WriteLine(prop.Key+" is "+prop.Value);
        /// </example>
        public virtual IEnumerator<KeyValuePair<string, Property>> GetEnumerator() {
            // Yields the dictionary's entries directly; changing the storage while enumerating
            // makes Dictionary throw.
            foreach (KeyValuePair<string, Property> entry in _dic) {
                    yield return entry;
            }
            yield break;
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Unknown names are ignored, so this never adds a property.
        /// </summary>
        public virtual void SetPropertyValue(string name, string value) {
            if (_dic.ContainsKey(name)) {
                Property p = _dic[name];
                p.Value = value;
                p.Dirty = true;
            }
        }

        /// <summary>
        /// For an unknown name this returns the placeholder's value rather than throwing.
        /// </summary>
        public virtual string GetPropertyValue(string property_name) {
            return this[property_name].Value;
        }

        public virtual string GetPropertyDescription(string property_name) {
            return this[property_name].Description;
        }

        /// <summary>
        /// Each incoming Property is cloned. A name already present makes Add throw, and entries
        /// copied before it stay added.
        /// </summary>
        public void Add(PropertyStorage ps) {
            foreach (KeyValuePair<string, Property> kvp in ps) {
                Add(kvp.Key, (Property)kvp.Value.Clone());
            }
        }

        public Property this[string prop] {
            get {
				try {
					// A new placeholder is built on every miss and is not stored, so changes made
					// to it are lost.
					return _dic[prop];
				} catch (KeyNotFoundException ) {
					return new Property("", prop + " is not valid for this converter");
				}
            }
            set {
                // Only the incoming Value is copied into the existing entry; the Property object
                // itself is never replaced, and unknown names are ignored.
                SetPropertyValue(prop, value.Value);
            }
        }

        #region IDictionary<string,Property> Members

        public ICollection<string> Keys { get { return this._dic.Keys; } }

        public ICollection<Property> Values { get { return this._dic.Values; } }

        public void Add(string key, Property value) { this._dic.Add(key, value); }

        public bool ContainsKey(string key) { return this._dic.ContainsKey(key); }

        public bool Remove(string key) { return _dic.Remove(key); }

        public bool TryGetValue(string key, out Property value) { return _dic.TryGetValue(key, out value); }

        #endregion

        #region ICollection<KeyValuePair<string,Property>> Members

        public int Count { get { return _dic.Count; } }

        public bool IsReadOnly { get { return (_dic as ICollection<KeyValuePair<string, Property>>).IsReadOnly; } }

        public void Add(KeyValuePair<string, Property> item) { Add(item.Key, item.Value); }

        public void Clear() { _dic.Clear(); }

        /// <summary>
        /// Matches on key alone; the Property part of the pair is ignored, and the same holds for
        /// Remove below.
        /// </summary>
        public bool Contains(KeyValuePair<string, Property> item) { return ContainsKey(item.Key); }

        public void CopyTo(KeyValuePair<string, Property>[] array, int arrayIndex) { (_dic as ICollection<KeyValuePair<string, Property>>).CopyTo(array, arrayIndex); }

        public bool Remove(KeyValuePair<string, Property> item) { return Remove(item.Key); }

        #endregion

        #region ISerializable Members

        protected PropertyStorage(SerializationInfo info, StreamingContext context) {
            // Reads the dictionary under the runtime type name, so data must be read by the same
            // class that wrote it.
            _dic = (Dictionary<string, Property>)info.GetValue(this.GetType().Name, typeof(Dictionary<string, Property>));
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue(this.GetType().Name, _dic);
        }

        #endregion

        #region IXmlSerializable Members
        public System.Xml.Schema.XmlSchema GetSchema() {
            // Returning null is the usual answer for IXmlSerializable.
            return null; 
        }


        /// <summary>
        /// For each Entry, reads the Name text, then one serialized Property, and adds the pair, so
        /// a repeated name throws from Add. The final Read moves the outer reader past the wrapper
        /// element.
        /// </summary>
        public void ReadXml(XmlReader r) {
            using (XmlReader sr = r.ReadSubtree()) {
                while (sr.ReadState != ReadState.EndOfFile) {
                    XmlSerializer ser = new XmlSerializer(typeof(Property));
                    while (sr.NodeType != XmlNodeType.EndElement) {
                        if (!sr.ReadToDescendant("Entry")) {
                            break;
                        }
                        while (XmlNodeType.Element == sr.NodeType) {
                            sr.Read(); //go inside "Entry"
                            sr.ReadStartElement("Name");
                            string k = sr.ReadString();
                            sr.ReadEndElement();
                            Property v = (Property)ser.Deserialize(sr);
                            Add(k, v);
                            sr.ReadEndElement();
                        }
                    }
                    sr.Read();
                }
            }
            r.Read(); //skip entrylist
        }
        
        /// <summary>
        /// Writes only Entry elements; the enclosing element is written by the caller, and the
        /// order follows the dictionary's enumeration.
        /// </summary>
        public void WriteXml(XmlWriter w) {
            XmlSerializer ser = new XmlSerializer(typeof(Property));
            foreach (KeyValuePair<string, Property> kv in this) {
                w.WriteStartElement("Entry");
                w.WriteStartElement("Name");
                w.WriteString(kv.Key);
                w.WriteEndElement();
                ser.Serialize(w, kv.Value);
                w.WriteEndElement();
            }
        }
        #endregion
    }
}
