using System;
using System.Collections.Generic;
using System.Text;

namespace Zaltenor.SmartFormats.Converters
{
    /// <summary>
    /// Element of a breadcrumb trail that links an item to its parent.
    /// </summary>
    public class BrCumbElem
    {
        public string Label
        {
            get;
            set;
        }

        public BrCumbElem Parent
        {
            get;
            set;
        }

        public BrCumbElem(string label, BrCumbElem parent)
        {
            Label = label;
            Parent = parent;
        }

        /// <summary>
        /// Returns the labels from the root to this element, separated by "->".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            List<BrCumbElem> chain = new List<BrCumbElem>();
            for (BrCumbElem elem = this; elem != null; elem = elem.Parent)
            {
                chain.Add(elem);
            }
            chain.Reverse();

            bool first = true;
            foreach (BrCumbElem item in chain)
            {
                if (!first)
                {
                    sb.Append("->");
                }
                sb.Append(item.Label);
                first = false;
            }
            return sb.ToString();
        }
    }
}
