/*
 * Adds an instance ID to this partial class's shutdown list.
 */
using System.Windows.Forms;


namespace DebenuPDFLibraryDLL0912
{
    partial class DLL
    {
        public void RegisterForShutdown(int instanceID)
        {
            shutDownList.Add(instanceID);
        }
    }
}
