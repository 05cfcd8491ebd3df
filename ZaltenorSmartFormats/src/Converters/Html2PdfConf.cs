namespace Zaltenor.SmartFormats.Converters
{
	/// <summary>
	/// Summary description for Html2PdfConf.
	/// </summary>
	class Html2PdfConf
	{
		#region parameters for MHT to PDF convert
		/// <summary>
		/// Viewer width in pixels used for MHT to PDF rendering.
		/// </summary>
		internal static int HtmlViewerWidth = 800;
		#endregion

		public Html2PdfConf(){
		}
	}
}
