/*
 * Base for mergers that combine two conversion data objects into one; subclasses supply Merge,
 * while this class holds a property storage that starts empty and can be replaced.
 */
using Zaltenor.Toys;

namespace Zaltenor.SmartFormats.Mergers
{
    abstract public class MergerBase : IMerger
    {
        #region IMerger Members

        abstract public IConvData Merge(IConvData doc1, IConvData doc2);

        private PropertyStorage _props = new PropertyStorage();
        /// <summary>
        /// Specifies convertation options
        /// </summary>
        public PropertyStorage Properties
        {
            get { return _props; }
            set { _props = value; }
        }

        #endregion
    }
}
