/*
 * Keeps six strings as one XOR-masked UTF-8 byte block and returns each one on request. The static
 * constructor unmasks the whole block in place, once, before any accessor can run. Each accessor
 * checks its own DecodedCache slot, and on a miss calls Decode with its fixed slot, offset and
 * length. Later calls then return the cached string.
 */
using System.Runtime.InteropServices;
using System.Text;


namespace StringTables
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal class StringTable
	{
		static StringTable()
		{
			// There is one slot per accessor, indexed 0 to 5, and a null slot means that string
			// has not been decoded yet.
			StringTable.DecodedCache = new string[6];
			StringTable.EncodedData = new byte[]
			{
				252,
				202,
				221,
				197,
				218,
				238,
				252,
				228,
				140,
				231,
				207,
				214,
				200,
				203,
				203,
				196,
				222,
				246,
				221,
				202,
				205,
				222,
				219,
				216,
				245,
				214,
				196,
				229,
				207,
				199,
				209,
				221,
				254,
				255,
				248,
				179,
				161,
				160,
				255,
				238,
				234,
				230,
				237,
				224,
				245,
				169,
				233,
				236,
				249,
				233,
				247,
				234,
				241,
				249,
				232,
				179,
				241,
				252,
				253,
				190,
				251,
				246,
				228,
				252,
				197,
				152,
				156,
				155,
				135,
				129,
				139,
				194,
				153,
				167,
				208,
				167,
				210,
				214,
				165,
				212,
				207,
				214,
				193,
				188,
				199,
				206,
				209,
				185,
				195,
				194,
				193,
				220,
				206,
				195,
				177,
				195,
				231,
				251,
				248,
				249,
				254,
				137,
				244,
				250,
				245,
				135,
				244,
				243,
				254,
				186,
				235,
				132,
				168,
				184,
				176,
				176,
				168,
				186,
				252,
				148,
				150,
				146,
				162,
				178,
				190,
				190,
				162,
				176,
				10,
				98,
				108,
				65,
				90,
				91,
				92,
				23,
				13,
				12,
				83,
				66,
				78,
				66,
				73,
				68,
				73,
				21,
				85,
				80,
				93,
				77,
				83,
				78,
				93,
				85,
				68,
				31,
				85,
				88,
				89,
				26,
				103,
				106,
				120,
				96,
				33,
				124,
				120,
				127,
				107,
				109,
				103,
				46,
				125,
				67,
				52,
				67,
				46,
				42,
				89,
				40,
				43,
				50,
				37,
				88,
				43,
				34,
				61,
				85,
				39,
				38,
				37,
				56,
				82,
				95,
				45,
				95,
				67,
				95,
				92,
				93,
				82,
				37,
				88,
				86,
				81,
				35,
				80,
				87,
				66,
				6,
				87,
				42,
				31,
				9,
				25,
				14,
				23,
				7,
				80,
				56,
				50,
				36,
				21,
				3,
				47,
				56,
				45,
				61,
				110,
				6,
				8
			};
			for (int i = 0; i < StringTable.EncodedData.Length; i++)
			{
				// Each byte is XORed with its index and with 170. XOR undoes itself, so this must
				// run only once, which the static constructor ensures.
				StringTable.EncodedData[i] = (byte)((int)StringTable.EncodedData[i] ^ i ^ 170);
			}
		}

		/// <summary>
		/// Builds a string from the given byte range, stores it in the given slot and returns it.
		/// The accessors' ranges sit back to back (0+24=24, 24+7=31, 31+90=121, 121+10=131,
		/// 131+90=221, 221+10=231), so no two of them overlap.
		/// </summary>
		private static string Decode(int index, int offset, int length)
		{
			string s = Encoding.UTF8.GetString(EncodedData, offset, length);
			DecodedCache[index] = s;
			return s;
		}

		/// <summary>
		/// Holds the bytes for all six strings, already unmasked by the static constructor.
		/// </summary>
		internal static byte[] EncodedData;

		internal static string[] DecodedCache;

		public static string LogCategory()
		{
			string text = StringTable.DecodedCache[0];
			if (text == null)
			{
				text = StringTable.Decode(0, 0, 24);
			}
			return text;
		}

		public static string BindingMemberName()
		{
			string text = StringTable.DecodedCache[1];
			if (text == null)
			{
				// Reads bytes 24 through 30, the seven bytes directly after the 24 used by
				// LogCategory.
				text = StringTable.Decode(1, 24, 7);
			}
			return text;
		}

		public static string ArchiveIdPropertyName()
		{
			string text = StringTable.DecodedCache[2];
			if (text == null)
			{
				text = StringTable.Decode(2, 31, 90);
			}
			return text;
		}

		public static string ArchiveIdFallbackName()
		{
			string text = StringTable.DecodedCache[3];
			if (text == null)
			{
				text = StringTable.Decode(3, 121, 10);
			}
			return text;
		}

		public static string SavesetIdPropertyName()
		{
			string text = StringTable.DecodedCache[4];
			if (text == null)
			{
				text = StringTable.Decode(4, 131, 90);
			}
			return text;
		}

		public static string SavesetIdFallbackName()
		{
			string text = StringTable.DecodedCache[5];
			if (text == null)
			{
				// This is the last range the accessors read, bytes 221 through 230.
				text = StringTable.Decode(5, 221, 10);
			}
			return text;
		}
	}
}
