/*
 * Declares a single operation that takes an RDOMail message and a temporary file path.
 */
using Redemption;
namespace MessageCenter.EnterpriseVault
{
    public interface IVault
    {
        void DownloadMessage(RDOMail mail, string tempfile);
    }
}
