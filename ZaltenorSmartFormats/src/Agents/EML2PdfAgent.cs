using Zaltenor.SmartFormats.Converters;

namespace Zaltenor.SmartFormats.Agents
{
	/// <summary>
	/// Summary description for EML2PdfAgent.
	/// </summary>
	class EML2PdfAgent : IAgent
	{
		public string Description
		{
			get
			{
				return "EML to PDF converter";
			}
		}
		public string From
		{
			get {return "eml";}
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
			// Shares the MSG converter, so EML input goes through the same Msg2Pdf code path.
			get { return 3;}
		}

		public IConverter Create()
		{
			// EML uses the Msg2Pdf converter as well; no separate EML converter is created.
			return new Msg2Pdf();
		}
	}
}
