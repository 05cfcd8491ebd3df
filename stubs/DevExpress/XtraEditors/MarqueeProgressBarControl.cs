// Stand-in for DevExpress.XtraEditors.MarqueeProgressBarControl (DevExpress WinForms): a progress
// bar that runs a marquee while work of unknown length goes on.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class MarqueeProgressBarControl : ProgressBar
    {
        public MarqueeProgressBarControl()
            : this(new RepositoryItemMarqueeProgressBar())
        {
        }

        internal MarqueeProgressBarControl(RepositoryItemMarqueeProgressBar properties)
        {
            Properties = properties;
            Style = ProgressBarStyle.Marquee;
            MarqueeAnimationSpeed = 30;
        }

        public RepositoryItemMarqueeProgressBar Properties { get; }

        /// <summary>The editor's value; a marquee shows no amount, so it does not change the bar.</summary>
        public object EditValue { get; set; }
    }
}
