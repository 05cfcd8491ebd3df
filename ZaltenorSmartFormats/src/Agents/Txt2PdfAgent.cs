using Zaltenor.SmartFormats.Converters;

namespace Zaltenor.SmartFormats.Agents
{
	/// <summary>
	/// Summary description for Txt2PdfAgent.
	/// </summary>
	class Txt2PdfAgent : IAgent
	{
		public string Description
		{
			get
			{
				return "TXT to PDF converter (Adobe Portable Document Format)";
			}
		}
		public string From
		{
			get {return "txt";}
		}
		public string To
		{
			get {return "pdf";}
		}

		/// <summary>
		/// The weight is from 0 to 9
		/// More weight means more precedence/priority
		/// </summary>
		public int Weight
		{
			// Weight 1 on the 0 to 9 scale; higher weights win.
			get { return 1;}
		}

		public IConverter Create()
		{
			return new Txt2Pdf();
		}
	}
}
