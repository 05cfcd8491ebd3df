/*
 * Abstract base for converters that holds the shared Outlook, Redemption and attachment hooks plus
 * a property bag, leaving Convert to subclasses.
 */
using System;
using System.IO;

using Outlook = Microsoft.Office.Interop.Outlook;
using Redemption;
using System.Collections.Generic;
using Zaltenor.Toys;

namespace Zaltenor.SmartFormats.Converters
{
	public abstract class BaseConverter : IConverter
	{
		public abstract IConvData Convert(IConvData data);

		private PropertyStorage _props = new PropertyStorage();

		public Outlook._Application App { get; set; }

		public RDOSession RdoSession { get; set; }

		public ExportToHTMLDelegate ExportToHTML { get; set; }

		public Func<String, RDOMail, List<String>> SaveAttachments { get; set; }

		public string PdfFileName { get; set; }

		public Func<IConvData, string, List<string>, RDOMail, IConvData> IncludeAttachments { get; set; }

		public PropertyStorage Properties
		{
			get { return _props; }
			set { _props = value; }
		}

		#region IDisposable Pattern
		/// <summary>
		/// Does nothing here; subclasses that hold resources override it.
		/// </summary>
		virtual public void Dispose()
		{
		}
		#endregion

		/// <summary>
		/// Builds a unique temp path that does not exist yet: the empty file Path.GetTempFileName
		/// creates is deleted, then a suffix is appended, so "tmp1.tmp" with "eml" becomes
		/// "tmp1.tmp_smartformats.eml".
		/// </summary>
		protected String GetTmpFileName(String format_from)
		{
			var fname = Path.GetTempFileName();
			File.Delete(fname);
			fname += "_smartformats." + format_from;
			return fname;
		}

	}
}
