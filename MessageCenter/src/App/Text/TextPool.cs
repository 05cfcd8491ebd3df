using System.Runtime.InteropServices;
using System.Text;

namespace App.Text
{
    /// <summary>
    /// Lookup table of text entries stored as one shared UTF-8 byte block. Each public accessor
    /// owns one cache slot and one fixed byte range. The range is decoded into a string on the
    /// first call, and later calls return the cached string. Accessor N always uses slot N, and all
    /// ranges lie back to back in the block.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class TextPool
    {
        /// <summary>
        /// After the static constructor finishes, this array holds plain UTF-8 bytes, because the
        /// constructor's loop rewrites it in place. Every offset and length passed to Decode is
        /// counted in bytes of this array, not in characters.
        /// </summary>
        internal static byte[] EncodedBytes;
        /// <summary>
        /// One slot per accessor, indexed 0 to 115. A null slot means that entry has not been
        /// decoded yet. Any non-null value, including an empty string, counts as cached.
        /// </summary>
        internal static string[] CachedStrings;

        /// <summary>
        /// Decodes one entry and stores it in its slot. The index must be below 116 or the store
        /// throws IndexOutOfRangeException. The offset plus the length must not pass the end of
        /// EncodedBytes, or GetString throws ArgumentOutOfRangeException and nothing is cached. The
        /// entry is then retried on the next call.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            // The length is a byte count. If an entry holds multi-byte UTF-8 characters, the
            // resulting string has fewer chars than the length. For example, a 6-byte range made
            // of three 2-byte characters yields a 3-char string.
            string text = Encoding.UTF8.GetString(EncodedBytes, offset, length);
            // There is no lock around the check in the accessor and this store. Two threads
            // hitting the same empty slot may both decode it. Both build equal text from the same
            // bytes and the later write replaces the earlier one, so callers still see the same
            // content. Callers should not rely on getting the same string instance.
            CachedStrings[index] = text;

            return text;
        }
        /// <summary>
        /// Every accessor follows the same pattern. The cached slot is returned if it is non-null,
        /// and otherwise the range is decoded once and cached. The index argument must equal the
        /// accessor's own number, or two accessors would overwrite each other's slot.
        /// </summary>
        public static string PooledString0()
        {
            // The first range starts at byte 0. Each later offset is the previous offset plus the
            // previous length.
            return CachedStrings[0] ?? TextPool.Decode(0, 0, 22);
        }
        public static string PooledString1()
        {
            // Example of the contiguity rule: entry 0 covers bytes 0 to 21, so entry 1 starts at 0
            // + 22 = 22. It then ends before 22 + 29 = 51, where entry 2 begins. Changing any
            // length means shifting every later offset by the same amount.
            return CachedStrings[1] ?? TextPool.Decode(1, 22, 29);
        }
        public static string PooledString2()
        {
            return CachedStrings[2] ?? TextPool.Decode(2, 51, 34);
        }
        public static string PooledString3()
        {
            return CachedStrings[3] ?? TextPool.Decode(3, 85, 11);
        }
        public static string PooledString4()
        {
            return CachedStrings[4] ?? TextPool.Decode(4, 96, 48);
        }
        public static string PooledString5()
        {
            return CachedStrings[5] ?? TextPool.Decode(5, 144, 29);
        }
        public static string PooledString6()
        {
            return CachedStrings[6] ?? TextPool.Decode(6, 173, 27);
        }
        public static string PooledString7()
        {
            return CachedStrings[7] ?? TextPool.Decode(7, 200, 70);
        }
        public static string PooledString8()
        {
            return CachedStrings[8] ?? TextPool.Decode(8, 270, 54);
        }
        public static string PooledString9()
        {
            return CachedStrings[9] ?? TextPool.Decode(9, 324, 100);
        }
        public static string PooledString10()
        {
            return CachedStrings[10] ?? TextPool.Decode(10, 424, 36);
        }
        public static string PooledString11()
        {
            return CachedStrings[11] ?? TextPool.Decode(11, 460, 35);
        }
        public static string PooledString12()
        {
            return CachedStrings[12] ?? TextPool.Decode(12, 495, 20);
        }
        public static string PooledString13()
        {
            return CachedStrings[13] ?? TextPool.Decode(13, 515, 35);
        }
        public static string PooledString14()
        {
            return CachedStrings[14] ?? TextPool.Decode(14, 550, 33);
        }
        public static string PooledString15()
        {
            return CachedStrings[15] ?? TextPool.Decode(15, 583, 36);
        }
        public static string PooledString16()
        {
            return CachedStrings[16] ?? TextPool.Decode(16, 619, 33);
        }
        public static string PooledString17()
        {
            return CachedStrings[17] ?? TextPool.Decode(17, 652, 38);
        }
        public static string PooledString18()
        {
            return CachedStrings[18] ?? TextPool.Decode(18, 690, 65);
        }
        public static string PooledString19()
        {
            return CachedStrings[19] ?? TextPool.Decode(19, 755, 13);
        }
        public static string PooledString20()
        {
            return CachedStrings[20] ?? TextPool.Decode(20, 768, 38);
        }
        public static string PooledString21()
        {
            return CachedStrings[21] ?? TextPool.Decode(21, 806, 38);
        }
        public static string PooledString22()
        {
            return CachedStrings[22] ?? TextPool.Decode(22, 844, 16);
        }
        public static string PooledString23()
        {
            return CachedStrings[23] ?? TextPool.Decode(23, 860, 43);
        }
        public static string PooledString24()
        {
            return CachedStrings[24] ?? TextPool.Decode(24, 903, 43);
        }
        public static string PooledString25()
        {
            return CachedStrings[25] ?? TextPool.Decode(25, 946, 6);
        }
        public static string PooledString26()
        {
            return CachedStrings[26] ?? TextPool.Decode(26, 952, 12);
        }
        public static string PooledString27()
        {
            return CachedStrings[27] ?? TextPool.Decode(27, 964, 45);
        }
        public static string PooledString28()
        {
            return CachedStrings[28] ?? TextPool.Decode(28, 1009, 28);
        }
        public static string PooledString29()
        {
            return CachedStrings[29] ?? TextPool.Decode(29, 1037, 7);
        }
        public static string PooledString30()
        {
            return CachedStrings[30] ?? TextPool.Decode(30, 1044, 26);
        }
        public static string PooledString31()
        {
            return CachedStrings[31] ?? TextPool.Decode(31, 1070, 51);
        }
        public static string PooledString32()
        {
            return CachedStrings[32] ?? TextPool.Decode(32, 1121, 80);
        }
        public static string PooledString33()
        {
            // A 1-byte range can only hold a single-byte UTF-8 character, so this entry is at most
            // one char long.
            return CachedStrings[33] ?? TextPool.Decode(33, 1201, 1);
        }
        public static string PooledString34()
        {
            return CachedStrings[34] ?? TextPool.Decode(34, 1202, 15);
        }
        public static string PooledString35()
        {
            return CachedStrings[35] ?? TextPool.Decode(35, 1217, 13);
        }
        public static string PooledString36()
        {
            return CachedStrings[36] ?? TextPool.Decode(36, 1230, 14);
        }
        public static string PooledString37()
        {
            return CachedStrings[37] ?? TextPool.Decode(37, 1244, 12);
        }
        public static string PooledString38()
        {
            return CachedStrings[38] ?? TextPool.Decode(38, 1256, 11);
        }
        public static string PooledString39()
        {
            return CachedStrings[39] ?? TextPool.Decode(39, 1267, 14);
        }
        public static string PooledString40()
        {
            return CachedStrings[40] ?? TextPool.Decode(40, 1281, 41);
        }
        public static string PooledString41()
        {
            return CachedStrings[41] ?? TextPool.Decode(41, 1322, 35);
        }
        public static string PooledString42()
        {
            return CachedStrings[42] ?? TextPool.Decode(42, 1357, 17);
        }
        public static string PooledString43()
        {
            return CachedStrings[43] ?? TextPool.Decode(43, 1374, 20);
        }
        public static string PooledString44()
        {
            return CachedStrings[44] ?? TextPool.Decode(44, 1394, 2);
        }
        public static string PooledString45()
        {
            return CachedStrings[45] ?? TextPool.Decode(45, 1396, 14);
        }
        public static string PooledString46()
        {
            return CachedStrings[46] ?? TextPool.Decode(46, 1410, 9);
        }
        public static string PooledString47()
        {
            return CachedStrings[47] ?? TextPool.Decode(47, 1419, 12);
        }
        public static string PooledString48()
        {
            return CachedStrings[48] ?? TextPool.Decode(48, 1431, 19);
        }
        public static string PooledString49()
        {
            return CachedStrings[49] ?? TextPool.Decode(49, 1450, 19);
        }
        public static string PooledString50()
        {
            return CachedStrings[50] ?? TextPool.Decode(50, 1469, 12);
        }
        public static string PooledString51()
        {
            return CachedStrings[51] ?? TextPool.Decode(51, 1481, 13);
        }
        public static string PooledString52()
        {
            return CachedStrings[52] ?? TextPool.Decode(52, 1494, 19);
        }
        public static string PooledString53()
        {
            return CachedStrings[53] ?? TextPool.Decode(53, 1513, 20);
        }
        public static string PooledString54()
        {
            return CachedStrings[54] ?? TextPool.Decode(54, 1533, 29);
        }
        public static string PooledString55()
        {
            return CachedStrings[55] ?? TextPool.Decode(55, 1562, 1);
        }
        public static string PooledString56()
        {
            return CachedStrings[56] ?? TextPool.Decode(56, 1563, 26);
        }
        public static string PooledString57()
        {
            return CachedStrings[57] ?? TextPool.Decode(57, 1589, 38);
        }
        public static string PooledString58()
        {
            // This range has length 0, so GetString returns an empty string. Because that value is
            // non-null, it is cached like any other entry and later calls do not decode again.
            return CachedStrings[58] ?? TextPool.Decode(58, 1627, 0);
        }
        public static string PooledString59()
        {
            // This shares offset 1627 with entry 58 because the preceding range is empty. Two
            // accessors with the same offset are therefore expected here, not a collision.
            return CachedStrings[59] ?? TextPool.Decode(59, 1627, 26);
        }
        public static string PooledString60()
        {
            return CachedStrings[60] ?? TextPool.Decode(60, 1653, 52);
        }
        public static string PooledString61()
        {
            return CachedStrings[61] ?? TextPool.Decode(61, 1705, 45);
        }
        public static string PooledString62()
        {
            return CachedStrings[62] ?? TextPool.Decode(62, 1750, 32);
        }
        public static string PooledString63()
        {
            return CachedStrings[63] ?? TextPool.Decode(63, 1782, 30);
        }
        public static string PooledString64()
        {
            return CachedStrings[64] ?? TextPool.Decode(64, 1812, 7);
        }
        public static string PooledString65()
        {
            return CachedStrings[65] ?? TextPool.Decode(65, 1819, 13);
        }
        public static string PooledString66()
        {
            return CachedStrings[66] ?? TextPool.Decode(66, 1832, 3);
        }
        public static string PooledString67()
        {
            return CachedStrings[67] ?? TextPool.Decode(67, 1835, 15);
        }
        public static string PooledString68()
        {
            return CachedStrings[68] ?? TextPool.Decode(68, 1850, 20);
        }
        public static string PooledString69()
        {
            return CachedStrings[69] ?? TextPool.Decode(69, 1870, 1);
        }
        public static string PooledString70()
        {
            return CachedStrings[70] ?? TextPool.Decode(70, 1871, 2);
        }
        public static string PooledString71()
        {
            return CachedStrings[71] ?? TextPool.Decode(71, 1873, 11);
        }
        public static string PooledString72()
        {
            return CachedStrings[72] ?? TextPool.Decode(72, 1884, 20);
        }
        public static string PooledString73()
        {
            return CachedStrings[73] ?? TextPool.Decode(73, 1904, 44);
        }
        public static string PooledString74()
        {
            return CachedStrings[74] ?? TextPool.Decode(74, 1948, 56);
        }
        public static string PooledString75()
        {
            return CachedStrings[75] ?? TextPool.Decode(75, 2004, 9);
        }
        public static string PooledString76()
        {
            return CachedStrings[76] ?? TextPool.Decode(76, 2013, 7);
        }
        public static string PooledString77()
        {
            return CachedStrings[77] ?? TextPool.Decode(77, 2020, 11);
        }
        public static string PooledString78()
        {
            return CachedStrings[78] ?? TextPool.Decode(78, 2031, 25);
        }
        public static string PooledString79()
        {
            return CachedStrings[79] ?? TextPool.Decode(79, 2056, 26);
        }
        public static string PooledString80()
        {
            return CachedStrings[80] ?? TextPool.Decode(80, 2082, 18);
        }
        public static string PooledString81()
        {
            return CachedStrings[81] ?? TextPool.Decode(81, 2100, 26);
        }
        public static string PooledString82()
        {
            return CachedStrings[82] ?? TextPool.Decode(82, 2126, 3);
        }
        public static string PooledString83()
        {
            return CachedStrings[83] ?? TextPool.Decode(83, 2129, 3);
        }
        public static string PooledString84()
        {
            return CachedStrings[84] ?? TextPool.Decode(84, 2132, 18);
        }
        public static string PooledString85()
        {
            return CachedStrings[85] ?? TextPool.Decode(85, 2150, 26);
        }
        public static string PooledString86()
        {
            return CachedStrings[86] ?? TextPool.Decode(86, 2176, 22);
        }
        public static string PooledString87()
        {
            return CachedStrings[87] ?? TextPool.Decode(87, 2198, 50);
        }
        public static string PooledString88()
        {
            return CachedStrings[88] ?? TextPool.Decode(88, 2248, 20);
        }
        public static string PooledString89()
        {
            return CachedStrings[89] ?? TextPool.Decode(89, 2268, 48);
        }
        public static string PooledString90()
        {
            return CachedStrings[90] ?? TextPool.Decode(90, 2316, 83);
        }
        public static string PooledString91()
        {
            return CachedStrings[91] ?? TextPool.Decode(91, 2399, 30);
        }
        public static string PooledString92()
        {
            return CachedStrings[92] ?? TextPool.Decode(92, 2429, 35);
        }
        public static string PooledString93()
        {
            return CachedStrings[93] ?? TextPool.Decode(93, 2464, 24);
        }
        public static string PooledString94()
        {
            return CachedStrings[94] ?? TextPool.Decode(94, 2488, 39);
        }
        public static string PooledString95()
        {
            return CachedStrings[95] ?? TextPool.Decode(95, 2527, 33);
        }
        public static string PooledString96()
        {
            return CachedStrings[96] ?? TextPool.Decode(96, 2560, 45);
        }
        public static string PooledString97()
        {
            return CachedStrings[97] ?? TextPool.Decode(97, 2605, 8);
        }
        public static string PooledString98()
        {
            return CachedStrings[98] ?? TextPool.Decode(98, 2613, 6);
        }
        public static string PooledString99()
        {
            return CachedStrings[99] ?? TextPool.Decode(99, 2619, 16);
        }
        public static string PooledString100()
        {
            return CachedStrings[100] ?? TextPool.Decode(100, 2635, 11);
        }
        public static string PooledString101()
        {
            return CachedStrings[101] ?? TextPool.Decode(101, 2646, 41);
        }
        public static string PooledString102()
        {
            return CachedStrings[102] ?? TextPool.Decode(102, 2687, 19);
        }
        public static string PooledString103()
        {
            return CachedStrings[103] ?? TextPool.Decode(103, 2706, 31);
        }
        public static string PooledString104()
        {
            return CachedStrings[104] ?? TextPool.Decode(104, 2737, 12);
        }
        public static string PooledString105()
        {
            return CachedStrings[105] ?? TextPool.Decode(105, 2749, 4);
        }
        public static string PooledString106()
        {
            return CachedStrings[106] ?? TextPool.Decode(106, 2753, 31);
        }
        public static string PooledString107()
        {
            return CachedStrings[107] ?? TextPool.Decode(107, 2784, 20);
        }
        public static string PooledString108()
        {
            return CachedStrings[108] ?? TextPool.Decode(108, 2804, 28);
        }
        public static string PooledString109()
        {
            return CachedStrings[109] ?? TextPool.Decode(109, 2832, 9);
        }
        public static string PooledString110()
        {
            return CachedStrings[110] ?? TextPool.Decode(110, 2841, 8);
        }
        public static string PooledString111()
        {
            // This is the longest range, at 193 bytes. It runs from 2849 to 3041, which is why
            // entry 112 starts at 2849 + 193 = 3042.
            return CachedStrings[111] ?? TextPool.Decode(111, 2849, 193);
        }
        public static string PooledString112()
        {
            return CachedStrings[112] ?? TextPool.Decode(112, 3042, 10);
        }
        public static string PooledString113()
        {
            return CachedStrings[113] ?? TextPool.Decode(113, 3052, 5);
        }
        public static string PooledString114()
        {
            return CachedStrings[114] ?? TextPool.Decode(114, 3057, 20);
        }
        public static string PooledString115()
        {
            // This is the last range, ending at 3077 + 13 = 3090. The byte block must stay at
            // least 3090 bytes long, or this accessor throws.
            return CachedStrings[115] ?? TextPool.Decode(115, 3077, 13);
        }

        /// <summary>
        /// Runs once per AppDomain, before the first access to any static member of this class.
        /// This ordering ensures that the cache array exists and the bytes are already decoded
        /// before any accessor reads them. If the constructor throws, every later use of the class
        /// fails with TypeInitializationException.
        /// </summary>
        static TextPool()
        {
            // The 116 slots must match the number of accessors. Adding an accessor without growing
            // this array makes its first call throw IndexOutOfRangeException.
            TextPool.CachedStrings = new string[116];
            // The values here are stored encoded and only become UTF-8 after the loop below. Any
            // added or edited byte must be encoded for its absolute index. Inserting or removing a
            // byte changes the key for every byte after it, so all later bytes would have to be
            // re-encoded and all later offsets moved.
            TextPool.EncodedBytes = new byte[]
            {
                248, 206, 207, 192, 221, 219, 222, 204, 214, 202, 207, 207, 134, 212, 209, 198, 217, 222, 221, 221, 219, 219, 241, 220, 220, 198, 209, 221, 150, 197, 209, 210,
                227, 248, 252, 251, 239, 251, 229, 226, 236, 163, 243, 244, 229, 228, 225, 224, 254, 254, 252, 203, 251, 243, 249, 252, 225, 246, 176, 253, 255, 244, 241, 251,
                153, 142, 200, 143, 129, 157, 204, 174, 141, 142, 144, 148, 146, 130, 150, 172, 190, 193, 131, 201, 131, 185, 157, 148, 158, 150, 148, 203, 214, 140, 196, 136,
                152, 174, 165, 166, 184, 170, 236, 142, 173, 174, 176, 180, 178, 162, 182, 140, 158, 225, 163, 233, 163, 255, 189, 190, 166, 186, 166, 176, 162, 190, 187, 187,
                10, 66, 70, 79, 65, 15, 74, 95, 77, 78, 0, 66, 71, 68, 76, 64, 123, 88, 76, 80, 72, 94, 72, 84, 93, 93, 16, 90, 83, 78, 20, 81, 101, 110, 123, 41, 96, 96, 120,
                45, 103, 123, 105, 114, 114, 70, 103, 113, 115, 109, 121, 109, 119, 112, 114, 61, 121, 118, 105, 49, 127, 100, 52, 97, 24, 2, 9, 5, 78, 4, 9, 20, 36, 2, 9, 13, 70,
                19, 11, 69, 8, 30, 20, 28, 31, 12, 25, 93, 30, 26, 19, 20, 24, 4, 17, 91, 106, 31, 32, 44, 110, 30, 32, 32, 14, 42, 35, 36, 40, 52, 33, 101, 62, 52, 61, 42, 126, 49,
                51, 41, 114, 33, 53, 37, 35, 37, 58, 117, 207, 217, 218, 198, 220, 143, 193, 200, 209, 208, 193, 198, 195, 137, 226, 196, 211, 215, 152, 205, 209, 159, 206, 216,
                222, 214, 209, 194, 211, 151, 216, 220, 233, 238, 230, 250, 235, 175, 234, 226, 240, 163, 195, 238, 235, 247, 241, 241, 255, 233, 209, 221, 164, 228, 172, 224,
                178, 241, 245, 242, 247, 226, 231, 240, 202, 144, 217, 148, 168, 142, 133, 129, 194, 151, 143, 193, 148, 130, 136, 128, 155, 136, 157, 217, 146, 150, 159, 152, 156,
                128, 149, 209, 144, 152, 134, 213, 137, 164, 165, 185, 187, 187, 169, 191, 139, 135, 250, 186, 246, 186, 206, 145, 178, 190, 248, 136, 178, 178, 144, 180, 177, 182, 190,
                162, 179, 247, 176, 186, 79, 88, 8, 71, 65, 91, 12, 78, 77, 77, 83, 85, 84, 82, 71, 81, 26, 79, 80, 92, 30, 115, 85, 94, 87, 93, 67, 84, 127, 89, 82, 90, 42, 100, 106,
                99, 107, 108, 120, 35, 65, 107, 101, 98, 109, 39, 98, 106, 104, 59, 109, 105, 122, 126, 104, 120, 97, 51, 118, 112, 127, 123, 113, 113, 74, 9, 13, 10, 15, 26, 31, 8, 66,
                24, 80, 28, 48, 6, 8, 12, 30, 26, 12, 28, 94, 19, 21, 30, 23, 29, 3, 20, 86, 17, 21, 28, 38, 46, 44, 105, 44, 42, 47, 44, 55, 48, 37, 97, 61, 119, 57, 9, 51, 56, 61, 55,
                45, 58, 124, 54, 55, 42, 112, 56, 37, 119, 49, 56, 218, 223, 209, 232, 205, 219, 197, 219, 195, 215, 197, 129, 202, 206, 199, 192, 212, 200, 221, 153, 216, 222, 213, 209, 215, 215,
                144, 211, 211, 212, 213, 192, 249, 238, 168, 242, 190, 242, 237, 238, 246, 234, 246, 224, 242, 238, 235, 235, 186, 248, 249, 250, 246, 250, 188, 244, 225, 179, 254, 254, 226, 183,
                231, 229, 143, 136, 129, 143, 135, 138, 136, 140, 129, 151, 137, 151, 135, 147, 141, 138, 148, 219, 155, 152, 157, 151, 153, 221, 208, 136, 192, 140, 212, 215, 131, 148, 185, 235,
                166, 166, 186, 239, 170, 162, 183, 173, 164, 132, 147, 158, 134, 245, 247, 142, 232, 148, 238, 239, 241, 138, 138, 149, 131, 152, 251, 158, 236, 147, 30, 125, 5, 29, 126, 29, 106,
                104, 100, 116, 113, 113, 93, 20, 102, 29, 12, 125, 121, 15, 11, 18, 9, 14, 10, 114, 29, 5, 87, 84, 6, 24, 51, 79, 59, 79, 35, 77, 61, 63, 71, 69, 57, 55, 51, 62, 51, 54, 44, 102,
                112, 109, 106, 111, 111, 39, 61, 60, 124, 120, 117, 114, 122, 102, 15, 89, 70, 12, 0, 12, 30, 20, 18, 23, 15, 12, 7, 19, 13, 6, 84, 18, 22, 31, 17, 80, 13, 17, 31, 4, 21, 19,
                5, 18, 6, 3, 35, 40, 45, 102, 63, 35, 33, 62, 39, 49, 54, 40, 37, 34, 106, 36, 41, 54, 32, 20, 59, 44, 47, 60, 53, 54, 21, 41, 38, 56, 38, 33, 209, 146, 159, 145, 239, 157, 156,
                233, 150, 142, 150, 147, 224, 146, 137, 145, 138, 248, 139, 148, 252, 254, 248, 141, 159, 132, 242, 132, 131, 244, 135, 135, 189, 184, 186, 190, 184, 242, 247, 206, 187, 180, 178,
                196, 199, 181, 183, 168, 163, 173, 219, 173, 179, 171, 164, 223, 170, 190, 168, 210, 163, 162, 185, 214, 217, 219, 169, 173, 173, 170, 173, 213, 218, 208, 162, 156, 182, 172, 128,
                132, 171, 138, 190, 154, 139, 144, 182, 172, 164, 178, 205, 204, 179, 166, 162, 166, 250, 230, 157, 249, 135, 255, 252, 224, 137, 142, 134, 143, 247, 234, 148, 253, 136, 238, 140,
                244, 234, 139, 238, 232, 149, 254, 155, 232, 152, 146, 149, 248, 123, 120, 111, 31, 108, 119, 24, 104, 111, 112, 112, 17, 11, 117, 20, 127, 10, 11, 21, 126, 118, 121, 118, 12, 31,
                120, 8, 127, 3, 102, 25, 1, 88, 57, 69, 60, 35, 78, 52, 91, 81, 82, 45, 71, 76, 50, 87, 78, 77, 93, 45, 55, 46, 49, 44, 45, 73, 77, 81, 60, 76, 118, 57, 111, 90, 70, 81, 52, 34,
                6, 15, 8, 12, 16, 5, 55, 7, 11, 13, 1, 27, 15, 23, 11, 80, 27, 19, 43, 19, 31, 25, 21, 23, 3, 17, 57, 35, 40, 45, 39, 61, 42, 13, 57, 17, 55, 33, 51, 50, 50, 52, 109, 115, 8, 44, 54,
                44, 58, 56, 125, 51, 48, 36, 56, 32, 54, 32, 60, 197, 197, 136, 194, 203, 214, 140, 196, 209, 131, 219, 145, 219, 252, 225, 200, 202, 207, 193, 228, 237, 203, 211, 207, 215, 215,
                144, 210, 217, 218, 196, 192, 254, 238, 250, 169, 229, 234, 245, 173, 235, 240, 160, 250, 182, 250, 208, 237, 255, 187, 243, 252, 231, 191, 231, 173, 239, 179, 249, 226, 182, 248,
                248, 241, 202, 159, 154, 128, 143, 131, 204, 134, 135, 154, 206, 235, 179, 148, 129, 197, 148, 158, 143, 217, 138, 141, 149, 156, 158, 211, 155, 148, 143, 215, 143, 197, 183, 229,
                232, 136, 173, 187, 165, 187, 163, 183, 169, 174, 168, 140, 161, 188, 224, 249, 163, 232, 163, 253, 252, 158, 189, 190, 160, 164, 162, 178, 166, 158, 79, 82, 18, 11, 85, 29, 81, 15,
                2, 96, 79, 76, 86, 82, 80, 64, 72, 114, 124, 3, 28, 68, 15, 64, 16, 19, 121, 95, 66, 82, 70, 91, 107, 103, 92, 123, 103, 110, 96, 70, 103, 122, 58, 35, 125, 51, 121, 39,
                58, 59, 89, 122, 106, 118, 106, 124, 102, 122, 127, 127, 93, 114, 109, 47, 74, 40, 7, 4, 30, 26, 24, 8, 16, 40, 5, 24, 92, 71, 39, 10, 23, 11, 13, 13, 27, 13, 50, 28, 31, 22, 74,
                81, 53, 24, 25, 5, 63, 63, 45, 59, 7, 11, 118, 109, 23, 48, 37, 51, 3, 42, 37, 44, 54, 97, 120, 12, 45, 58, 46, 27, 39, 63, 60, 31, 55, 58, 49, 111, 138, 201, 221, 221, 142, 219,
                196, 200, 130, 207, 201, 194, 195, 201, 215, 192, 154, 204, 217, 202, 158, 222, 223, 201, 219, 197, 209, 197, 211, 211, 148, 218, 228, 171, 235, 230, 227, 255, 249, 249, 231, 241,
                247, 224, 245, 167, 234, 234, 238, 187, 254, 246, 235, 241, 248, 189, 253, 253, 176, 229, 254, 242, 180, 249, 131, 136, 141, 135, 157, 138, 204, 158, 135, 145, 150, 132, 148, 170,
                129, 150, 137, 154, 159, 156, 187, 135, 140, 146, 128, 135, 222, 149, 154, 155, 212, 131, 171, 167, 161, 173, 175, 187, 165, 162, 172, 227, 179, 181, 167, 179, 177, 182, 224, 251,
                164, 249, 155, 148, 185, 164, 130, 182, 162, 188, 183, 185, 177, 187, 94, 11, 109, 98, 75, 86, 104, 72, 79, 76, 0, 100, 109, 66, 93, 108, 84, 77, 89, 85, 87, 91, 28, 120, 121,
                86, 73, 97, 68, 88, 80, 64, 105, 127, 65, 103, 120, 110, 96, 100, 102, 35, 69, 74, 99, 126, 82, 96, 104, 104, 113, 118, 112, 86, 114, 107, 115, 127, 121, 117, 54, 82, 95, 112,
                19, 46, 16, 25, 7, 29, 9, 9, 66, 38, 43, 4, 31, 51, 5, 8, 10, 30, 10, 28, 26, 95, 57, 54, 23, 10, 61, 16, 21, 31, 29, 27, 47, 2, 38, 63, 47, 35, 37, 41, 98, 6, 11, 36,
                63, 9, 33, 32, 62, 40, 25, 58, 42, 54, 42, 60, 38, 58, 63, 63, 118, 18, 31, 48, 211, 238, 208, 202, 203, 202, 200, 200, 198, 226, 204, 205, 201, 208, 193, 193, 243, 213, 203, 205,
                223, 209, 223, 216, 193, 147, 186, 240, 213, 195, 221, 195, 235, 255, 225, 230, 224, 198, 226, 235, 237, 192, 225, 226, 238, 226, 170, 233, 245, 250, 252, 177, 183, 228, 171, 170,
                212, 164, 162, 212, 165, 175, 185, 163, 220, 211, 217, 196, 218, 137, 222, 137, 207, 162, 165, 165, 160, 202, 165, 220, 194, 185, 193, 206, 191, 200, 191, 196, 202, 199, 141, 176,
                149, 131, 157, 131, 171, 191, 161, 166, 160, 134, 162, 171, 173, 128, 161, 162, 174, 162, 234, 182, 187, 173, 189, 241, 247, 158, 191, 169, 187, 165, 177, 165, 191, 184, 186, 156,
                68, 77, 71, 106, 79, 76, 68, 72, 12, 74, 83, 117, 71, 85, 67, 64, 78, 125, 81, 85, 91, 126, 95, 73, 91, 69, 81, 69, 95, 88, 90, 124, 100, 109, 103, 77, 111, 123, 109, 37, 43,
                66, 99, 117, 111, 113, 101, 113, 115, 116, 118, 80, 112, 121, 115, 94, 115, 112, 120, 116, 56, 100, 113, 97, 41, 10, 11, 1, 11, 41, 5, 1, 7, 51, 5, 19, 11, 14, 23, 22, 19,
                20, 22, 10, 86, 86, 45, 49, 63, 63, 31, 22, 41, 12, 68, 79, 51, 50, 49, 48, 96, 2, 1, 99, 38, 39, 61, 30, 22, 14, 0, 62, 107, 38, 118, 21, 17, 24, 24, 52, 32, 54, 51, 37, 57,
                37, 45, 117, 136, 208, 152, 212, 140, 143, 200, 194, 199, 208, 128, 207, 201, 211, 132, 192, 194, 210, 203, 205, 197, 143, 193, 157, 201, 130, 205, 254, 229, 225, 209, 199, 249,
                226, 231, 231, 174, 230, 255, 173, 162, 142, 138, 204, 231, 228, 236, 236, 244, 254, 214, 248, 243, 250, 188, 244, 225, 179, 199, 248, 248, 243, 251, 226, 153, 187, 154, 134, 138,
                154, 143, 153, 171, 167, 192, 136, 149, 199, 201, 189, 200, 128, 200, 132, 211, 132, 205, 128, 220, 136, 194, 140, 166, 165, 187, 182, 143, 152, 155, 134, 156, 144, 133, 137, 135,
                141, 148, 136, 128, 142, 129, 151, 137, 148, 158, 141, 137, 158, 142, 152, 142, 158, 185, 178, 164, 184, 167, 186, 76, 95, 116, 126, 71, 65, 72, 66, 85, 80, 0, 111, 114, 123, 103,
                80, 72, 73, 93, 87, 74, 105, 89, 79, 65, 90, 95, 95, 101, 120, 114, 97, 93, 74, 90, 76, 82, 88, 99, 122, 52, 55, 51, 51, 72, 104, 96, 96, 70, 86, 113, 122, 108, 112, 111, 114,
                116, 103, 76, 70, 127, 121, 112, 122, 29, 24, 72, 39, 58, 51, 47, 24, 16, 17, 5, 15, 18, 49, 1, 23, 9, 18, 23, 23, 46, 13, 19, 25, 7, 16, 4, 56, 18, 58, 29, 6, 57, 34, 38, 46,
                27, 33, 60, 63, 45, 55, 37, 34, 50, 34, 32, 21, 40, 52, 44, 60, 61, 43, 51, 47, 124, 52, 53, 37, 9, 1, 53, 57, 195, 207, 201, 221, 193, 221, 132, 132, 231, 209, 210, 206, 212, 135,
                200, 202, 219, 223, 209, 215, 217, 159, 202, 220, 222, 218, 212, 208, 194, 216, 198, 149, 169, 186, 205, 231, 237, 253, 245, 253, 246, 236, 237, 224, 242, 238, 231, 169, 186, 215,
                212, 218, 219, 237, 238, 242, 224, 179, 252, 254, 247, 243, 253, 251, 141, 203, 158, 136, 130, 134, 136, 140, 150, 140, 146, 193, 197, 213, 156, 211, 206, 131, 192, 207, 170, 141,
                133, 148, 156, 148, 208, 157, 153, 148, 149, 153, 234, 187, 169, 189, 166, 239, 137, 191, 176, 172, 178, 225, 170, 168, 165, 161, 179, 181, 191, 249, 168, 190, 176, 180, 182, 178,
                164, 190, 164, 247, 247, 230, 122, 89, 71, 93, 75, 76, 88, 66, 80, 13, 100, 68, 71, 68, 80, 76, 76, 90, 76, 92, 22, 22, 110, 88, 65, 70, 92, 69, 12, 23, 79, 5, 119, 1, 69, 108, 125,
                124, 109, 106, 103, 57, 32, 122, 55, 122, 14, 78, 127, 98, 34, 57, 101, 45, 97, 23, 95, 114, 115, 121, 127, 121, 113, 53, 33, 14, 17, 83, 78, 20, 95, 16, 50, 17, 15, 21, 3, 4,
                16, 10, 8, 85, 57, 26, 10, 22, 10, 28, 6, 22, 88, 88, 61, 18, 13, 85, 49, 123, 53, 105, 39, 60, 108, 44, 33, 55, 41, 55, 39, 51, 33, 33, 122, 61, 55, 43, 126, 36, 109, 32, 126,
                115, 1, 29, 27, 119, 21, 5, 227, 139, 250, 204, 221, 218, 192, 217, 152, 216, 146, 220, 237, 194, 221, 133, 193, 139, 197, 153, 223, 220, 200, 212, 196, 210, 196, 216, 217, 217,
                148, 211, 235, 226, 228, 236, 234, 175, 234, 226, 240, 163, 251, 176, 251, 189, 164, 254, 168, 230, 184, 229, 190, 237, 249, 238, 226, 169, 176, 234, 165, 234, 180, 230, 158, 138,
                156, 156, 157, 213, 204, 150, 214, 158, 192, 193, 167, 132, 144, 140, 140, 154, 140, 144, 145, 145, 220, 150, 151, 138, 202, 209, 141, 194, 137, 160, 164, 170, 170, 165, 171, 239,
                184, 162, 226, 162, 163, 181, 175, 177, 165, 177, 191, 251, 185, 169, 174, 179, 181, 190, 179, 167, 185, 190, 184, 135, 166, 186, 94, 78, 75, 93, 65, 93, 2, 108, 65, 87, 73, 87, 71,
                83, 65, 13, 19, 27, 23, 22, 30, 82, 93, 83, 71, 82, 92, 17, 91, 88, 80, 80, 65, 110, 113, 41, 117, 63, 113, 45, 107, 112, 32, 119, 103, 107, 109, 97, 58, 125, 119, 107, 62, 100, 45,
                96, 93, 125, 124, 120, 120, 114, 52, 116, 9, 31, 1, 31, 15, 27, 5, 2, 12, 67, 9, 18, 70, 9, 1, 0, 30, 30, 28, 89, 24, 16, 14, 93, 25, 22, 9, 81, 13, 71, 9, 62, 47, 50, 104, 50,
                126, 50, 108, 59, 35, 47, 41, 37, 39, 51, 45, 42, 52, 123, 62, 56, 55, 51, 57, 57, 114, 53, 63, 35, 118, 44, 101, 40, 239, 197, 203, 219, 215, 223, 216, 194, 207, 194, 212, 200,
                197, 139, 132, 233, 246, 248, 228, 244, 219, 204, 207, 220, 213, 214, 245, 201, 198, 216, 198, 193, 214, 216, 237, 253, 250, 230, 226, 234, 241, 173, 248, 236, 234, 212, 225, 241, 238,
                242, 246, 254, 237, 207, 213, 217, 217, 214, 201, 193, 228, 248, 224, 240, 137, 159, 135, 155, 192, 166, 130, 132, 150, 203, 201, 173, 137, 134, 128, 197, 170, 178, 188, 178, 187, 166, 175,
                146, 148, 135, 135, 144, 132, 146, 168, 176, 164, 168, 186, 176, 190, 187, 163, 160, 163, 183, 169, 162, 234, 231, 136, 137, 153, 135, 149, 188, 173, 172, 189, 186, 183, 150, 168, 161, 185,
                165, 160, 150, 75, 69, 15, 93, 14, 93, 73, 76, 70, 3, 82, 68, 65, 78, 87, 81, 72, 66, 118, 86, 30, 124, 105, 29, 64, 86, 87, 88, 69, 67, 70, 76, 42, 124, 122, 96, 122, 102, 98, 106,
                34, 113, 105, 102, 110, 115, 119, 37, 43, 75, 81, 93, 85, 90, 69, 81, 125, 114, 116, 116, 114, 67, 102, 96, 15, 37, 7, 73, 45, 58, 76, 31, 7, 4, 9, 18, 18, 21, 29, 69, 13, 9,
                17, 13, 23, 17, 27, 93, 0, 26, 23, 25, 2, 4, 84, 71, 15, 57, 58, 38, 60, 111, 32, 34, 35, 39, 41, 47, 33, 103, 20, 12, 30, 16, 29, 0, 14, 45, 51, 41, 55, 48, 36, 62, 36, 121,
                11, 22, 194, 206, 203, 194, 239, 204, 216, 196, 212, 194, 212, 200, 201, 201, 140, 140, 193, 139, 197, 153, 147, 159, 199, 140, 207, 147, 152, 145, 205, 135, 201, 149, 163, 221, 233, 229, 231, 235,
                237, 249, 231, 163, 236, 232, 229, 226, 234, 246, 255, 187, 249, 237, 190, 236, 232, 252, 224, 231, 229, 225, 156, 219, 253, 246, 143, 133, 155, 140, 184, 142, 128, 132, 134, 217, 192, 154, 214, 154,
                238, 171, 159, 158, 156, 184, 157, 139, 149, 139, 147, 135, 153, 158, 152, 205, 212, 142, 251, 182, 194, 128, 189, 138, 186, 172, 174, 182, 161, 181, 175, 168, 170, 255, 250, 160, 234, 164, 212, 147, 181,
                190, 183, 189, 163, 180, 128, 182, 184, 188, 78, 74, 92, 70, 92, 15, 127, 89, 70, 110, 65, 66, 78, 78, 74, 64, 116, 90, 85, 92, 4, 31, 71, 14, 79, 57, 124, 88, 85, 82, 90, 70, 111, 93, 105, 101, 103,
                107, 109, 121, 109, 113, 32, 82, 114, 99, 73, 100, 121, 115, 113, 119, 123, 86, 88, 39, 50, 104, 36, 108, 28, 86, 119, 97, 3, 29, 9, 29, 7, 0, 2, 38, 7, 26, 90, 65, 29, 82, 25, 111, 57, 20, 21,
                9, 11, 11, 25, 15, 57, 22, 9, 75, 86, 12, 66, 8, 64, 65, 4, 32, 45, 42, 34, 62, 39, 8, 37, 56, 22, 4, 15, 32, 35, 11, 42, 54, 42, 58, 63, 41, 61, 33, 126, 29, 57, 54, 48, 30,
                207, 210, 219, 129, 135, 238, 207, 217, 203, 213, 193, 213, 207, 200, 202, 238, 223, 194
            };
            // This must run exactly once over the whole array. XOR with the same key undoes
            // itself, so a second pass would turn the plain bytes back into the stored form.
            for (int i = 0; i < TextPool.EncodedBytes.Length; i++)
            {
                // The key is the byte's index XORed with 170. Only the low 8 bits survive the cast
                // to byte, so the key repeats every 256 positions. For index 300, the low byte is
                // 300 & 255 = 44, and 44 ^ 170 = 134, so the stored byte is XORed with 134. Index
                // 44 gets the same key. The int result never overflows, since both operands fit
                // well within an int.
                TextPool.EncodedBytes[i] = (byte)((int)TextPool.EncodedBytes[i] ^ i ^ 170);
            }
        }
    }
}
