namespace Zaltenor.Forms
{
    /// <summary>
    /// Base of the editors a host drives with commands: edits stay in the controls until
    /// AcceptChanges stores them and RejectChanges shows the stored data again, unless TrackChanges
    /// makes the editor store each edit at once. The base editor holds no data, so its commands do
    /// nothing.
    /// </summary>
    public class BaseControlCommand : BaseControl, INotifiedControl
    {
        private bool _trackChanges;

        public virtual bool TrackChanges
        {
            get { return _trackChanges; }
            set { _trackChanges = value; }
        }

        public virtual void AcceptChanges()
        {
        }

        public virtual void RejectChanges()
        {
        }

        /// <summary>Puts the accepted data into use.</summary>
        public virtual void Deploy()
        {
        }

        /// <summary>Shows the help of the editor.</summary>
        public virtual void Help()
        {
        }

        /// <summary>Shows the editor's state for debugging.</summary>
        public virtual void DEBUG()
        {
        }
    }
}
