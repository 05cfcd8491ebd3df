using System.Drawing.Imaging;

using Zaltenor.SmartFormats.Converters;

namespace Zaltenor.SmartFormats.Agents
{
	/// <summary>
	/// Summary description for Wmf2Emf.
	/// </summary>
	class Wmf2EmfAgent : IAgent
	{
		public string Description
		{
			get
			{
				return "WMF to EMF converter (Windows Metafile to Enhanced Metafile).";
			}
		}
		public string From
		{
			get {return "wmf";}
		}
		public string To
		{
			get {return "emf";}
		}

		/// <summary>
		/// The weight is from 0 to 9
		/// More weight means more precedence/priority
		/// </summary>
		public int Weight
		{
			// Lowest weight on the 0 to 9 scale, so it gives way to any other wmf to emf agent.
			get { return 0;}
		}

		public IConverter Create()
		{
			return new Wmf2Emf();
		}
	}
}
