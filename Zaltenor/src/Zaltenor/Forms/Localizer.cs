namespace Zaltenor.Forms
{
    /// <summary>
    /// Texts of the library's forms and controls.
    /// </summary>
    public static class Localizer
    {
        public static string WaitCaption
        {
            get { return "Please wait"; }
        }

        public static string WaitText
        {
            get { return "Please wait while the work is done..."; }
        }

        public static string WaitForFolderTreeNodeExpanding
        {
            get { return "Loading..."; }
        }

        public static string CtrlFolderTree_RefreshTree
        {
            get { return "&Refresh"; }
        }

        public static string CtrlFolderTree_OpenInExplorer
        {
            get { return "&Open in file manager"; }
        }

        public static string CtrlFolderTree_FolderProperties
        {
            get { return "&Properties"; }
        }
    }
}
