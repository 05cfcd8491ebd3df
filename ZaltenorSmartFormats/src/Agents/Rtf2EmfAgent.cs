#region Using Directives

using System.Drawing.Imaging;

using Zaltenor.SmartFormats.Converters;

#endregion

namespace Zaltenor.SmartFormats.Agents
{
	/// <summary>
	///  Converts RTF to Emf.
	/// </summary>
	class Rtf2EmfAgent : IAgent
	{
		public string Description
		{
			get
			{
				return "RTF to EMF converter";
			}
		}
		public string From
		{
			get {return "rtf";}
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
			// Weight 1 on the 0 to 9 scale; higher weights win.
			get { return 1;}
		}

		public IConverter Create()
		{
			return new Rtf2Emf();
		}
	}
}
