using Zaltenor.SmartFormats.Converters;

namespace Zaltenor.SmartFormats.Agents
{
	/// <summary>
	/// Summary description for Msg2PdfAgent.
	/// </summary>
	class MSG2PdfAgent : IAgent
	{
		public string Description
		{
			get
			{
				return "MSG to PDF converter";
			}
		}
		public string From
		{
			get {return "msg";}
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
			// Weight 3 ranks this above the txt and rtf agents but below the EMF raster agent.
			get { return 3;}
		}

		public IConverter Create()
		{
			return new Msg2Pdf();
		}
	}
}
