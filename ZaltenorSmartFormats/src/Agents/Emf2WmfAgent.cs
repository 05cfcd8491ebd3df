using Zaltenor.SmartFormats.Converters;

namespace Zaltenor.SmartFormats.Agents
{
	/// <summary>
	/// Summary description for EMF2WMF.
	/// </summary>
	class Emf2WmfAgent : IAgent
	{
		/// <summary>
		/// The warning text tells the user that WMF cannot hold everything EMF can.
		/// </summary>
		public string Description
		{
			get
			{
				return "EMF to WMF converter (Enhanced Metafile to Windows Metafile). Beware! The WMF format is a subset of EMF format so you may lose some information when doing the conversion.";
			}
		}
		public string From
		{
			get {return "emf";}
		}
		public string To
		{
			get {return "wmf";}
		}
		
		/// <summary>
		/// The weight is from 0 to 9
		/// More weight means more precedence/priority
		/// </summary>
		public int Weight
		{
			// Lowest weight, so any other agent for the same formats takes priority.
			get { return 0;}
		}

		public IConverter Create()
		{
			return new Emf2Wmf();
		}
	}
}
