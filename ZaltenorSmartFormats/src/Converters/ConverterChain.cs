/*
 * Runs its converters in the order they were added, feeding each one's output into the next and
 * carrying the breadcrumb element forward. Properties read and write through to the last
 * converter.
 */
using System;
using System.Collections.Generic; // List<>
using System.Linq;
using System.Text;
using System.IO; // Stream

using Zaltenor.Toys;

using Outlook = Microsoft.Office.Interop.Outlook;
using Redemption;

namespace Zaltenor.SmartFormats.Converters
{
	internal sealed class ConverterChain : IConverter
	{
		private List<IConverter> cnvlist = new List<IConverter>();

		public Outlook._Application App { get; set; }

		public RDOSession RdoSession { get; set; }

		public ExportToHTMLDelegate ExportToHTML { get; set; }

		public Func<String, RDOMail, List<String>> SaveAttachments { get; set; }

		public string PdfFileName { get; set; }

		public Func<IConvData, string, List<string>, RDOMail, IConvData> IncludeAttachments { get; set; }

		public PropertyStorage Properties
		{
			get
			{
				// With no converters, reads get a fresh empty storage and writes are dropped.
				if (cnvlist.Count > 0)
					return cnvlist[cnvlist.Count - 1].Properties;
				return new PropertyStorage();
			}
			set
			{
				if (cnvlist.Count > 0)
					cnvlist[cnvlist.Count - 1].Properties = value;
			}
		}

		public IConvData Convert(IConvData data)
		{
			// A single converter's result is returned as is, without copying the breadcrumb; with
			// none, the input comes back unchanged.
			if (1 == cnvlist.Count)
				return cnvlist[0].Convert(data);
			foreach (IConverter c in cnvlist)
			{
				IConvData output = c.Convert(data);
				// A null output stops the chain, and the whole call returns null.
				if (null != output)
				{
					output.BrCumbElem = data.BrCumbElem;
					data = output;
				}
				else
					return null;
			}

			return data;
		}

		public void Dispose()
		{
			foreach (IConverter c in cnvlist)
			{
				c.Dispose();
			}
		}

		internal void AddConverter(IConverter converter)
		{
			cnvlist.Add(converter);
		}

		internal ConverterChain()
		{
		}
	}
}
