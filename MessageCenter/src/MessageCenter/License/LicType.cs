using System.Windows.Forms;

namespace MessageCenter.License
{
    /// <summary>
    /// Defines the LicType
    /// </summary>
    public enum LicType
    {
        /// <summary>
        /// Defines the Permanent
        /// </summary>
        Permanent,
        /// <summary>
        /// Defines the Evaluation
        /// </summary>
        Evaluation,
        /// <summary>
        /// Defines the Expired
        /// </summary>
        Expired,
        /// <summary>
        /// Defines the Missing
        /// </summary>
        Missing,
    }
}
