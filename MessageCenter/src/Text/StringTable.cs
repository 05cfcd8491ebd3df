/*
 * Holds a fixed set of 52 UTF-8 strings packed back to back in one byte array and returns them
 * through numbered accessor methods. The static constructor fills the array and reverses a
 * position-based XOR over it before any accessor can run, so every later read sees plain UTF-8.
 * Each accessor names a fixed index, start offset and byte length. On its first call it decodes
 * that slice through Decode, which stores the result in CachedStrings, and later calls return the
 * stored string without touching the bytes again.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Text {
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    class StringTable {
        /// <summary>
        /// Starts in its stored form and is rewritten in place by the static constructor; after
        /// that it holds plain UTF-8 and is only read. Every accessor's offset plus length must
        /// stay within its bounds, or Encoding.GetString throws.
        /// </summary>
        internal static byte[] EncodedBytes;
        /// <summary>
        /// One slot per accessor, indexed 0 to 51; a null slot means that string has not been
        /// decoded yet.
        /// </summary>
        internal static string[] CachedStrings;
        /// <summary>
        /// Turns the bytes from offset up to offset plus length minus one into a string and records
        /// it under index, so the caller's null-coalescing check short-circuits on later calls. The
        /// index and the slice are separate arguments and nothing here checks that they belong
        /// together, so each accessor must pass its own matching pair.
        /// </summary>
        static string Decode(int index, int offset, int length) {
            string value = Encoding.UTF8.GetString(EncodedBytes, offset, length);
            // Concurrent first calls for the same index may each decode and write, but they store
            // equal strings built from the same bytes.
            CachedStrings[index] = value;
            return value;
        }
        /// <summary>
        /// Each accessor's offset equals the previous offset plus the previous length: this one
        /// starts at 0 and takes 7 bytes, so GetString01 starts at 7. Inserting or resizing an
        /// entry means shifting the offset of every entry after it.
        /// </summary>
        public static string GetString00() { return CachedStrings[0] ?? Decode(0, 0, 7); }
        public static string GetString01() { return CachedStrings[1] ?? Decode(1, 7, 5); }
        public static string GetString02() { return CachedStrings[2] ?? Decode(2, 12, 6); }
        public static string GetString03() { return CachedStrings[3] ?? Decode(3, 18, 12); }
        public static string GetString04() { return CachedStrings[4] ?? Decode(4, 30, 6); }
        public static string GetString05() { return CachedStrings[5] ?? Decode(5, 36, 8); }
        public static string GetString06() { return CachedStrings[6] ?? Decode(6, 44, 2); }
        public static string GetString07() { return CachedStrings[7] ?? Decode(7, 46, 6); }
        public static string GetString08() { return CachedStrings[8] ?? Decode(8, 52, 8); }
        public static string GetString09() { return CachedStrings[9] ?? Decode(9, 60, 9); }
        public static string GetString10() { return CachedStrings[10] ?? Decode(10, 69, 6); }
        public static string GetString11() { return CachedStrings[11] ?? Decode(11, 75, 31); }
        public static string GetString12() { return CachedStrings[12] ?? Decode(12, 106, 7); }
        public static string GetString13() { return CachedStrings[13] ?? Decode(13, 113, 22); }
        public static string GetString14() { return CachedStrings[14] ?? Decode(14, 135, 12); }
        public static string GetString15() { return CachedStrings[15] ?? Decode(15, 147, 10); }
        public static string GetString16() { return CachedStrings[16] ?? Decode(16, 157, 17); }
        public static string GetString17() { return CachedStrings[17] ?? Decode(17, 174, 28); }
        public static string GetString18() { return CachedStrings[18] ?? Decode(18, 202, 4); }
        public static string GetString19() { return CachedStrings[19] ?? Decode(19, 206, 33); }
        public static string GetString20() { return CachedStrings[20] ?? Decode(20, 239, 28); }
        public static string GetString21() { return CachedStrings[21] ?? Decode(21, 267, 38); }
        public static string GetString22() { return CachedStrings[22] ?? Decode(22, 305, 27); }
        public static string GetString23() { return CachedStrings[23] ?? Decode(23, 332, 24); }
        public static string GetString24() { return CachedStrings[24] ?? Decode(24, 356, 22); }
        public static string GetString25() { return CachedStrings[25] ?? Decode(25, 378, 11); }
        public static string GetString26() { return CachedStrings[26] ?? Decode(26, 389, 41); }
        /// <summary>
        /// A zero length decodes to the empty string, which is not null, so it is cached like any
        /// other entry. Its offset 430 is shared with GetString28, which begins at the same byte.
        /// </summary>
        public static string GetString27() { return CachedStrings[27] ?? Decode(27, 430, 0); }
        public static string GetString28() { return CachedStrings[28] ?? Decode(28, 430, 8); }
        public static string GetString29() { return CachedStrings[29] ?? Decode(29, 438, 15); }
        public static string GetString30() { return CachedStrings[30] ?? Decode(30, 453, 11); }
        public static string GetString31() { return CachedStrings[31] ?? Decode(31, 464, 10); }
        public static string GetString32() { return CachedStrings[32] ?? Decode(32, 474, 13); }
        public static string GetString33() { return CachedStrings[33] ?? Decode(33, 487, 26); }
        public static string GetString34() { return CachedStrings[34] ?? Decode(34, 513, 37); }
        public static string GetString35() { return CachedStrings[35] ?? Decode(35, 550, 61); }
        public static string GetString36() { return CachedStrings[36] ?? Decode(36, 611, 20); }
        public static string GetString37() { return CachedStrings[37] ?? Decode(37, 631, 90); }
        public static string GetString38() { return CachedStrings[38] ?? Decode(38, 721, 90); }
        public static string GetString39() { return CachedStrings[39] ?? Decode(39, 811, 7); }
        public static string GetString40() { return CachedStrings[40] ?? Decode(40, 818, 7); }
        public static string GetString41() { return CachedStrings[41] ?? Decode(41, 825, 8); }
        /// <summary>
        /// Lengths count bytes, not characters: a one-byte slice yields a single character, while
        /// any character outside the ASCII range takes two to four bytes in UTF-8.
        /// </summary>
        public static string GetString42() { return CachedStrings[42] ?? Decode(42, 833, 1); }
        public static string GetString43() { return CachedStrings[43] ?? Decode(43, 834, 22); }
        public static string GetString44() { return CachedStrings[44] ?? Decode(44, 856, 11); }
        public static string GetString45() { return CachedStrings[45] ?? Decode(45, 867, 26); }
        public static string GetString46() { return CachedStrings[46] ?? Decode(46, 893, 19); }
        public static string GetString47() { return CachedStrings[47] ?? Decode(47, 912, 24); }
        public static string GetString48() { return CachedStrings[48] ?? Decode(48, 936, 30); }
        public static string GetString49() { return CachedStrings[49] ?? Decode(49, 966, 30); }
        public static string GetString50() { return CachedStrings[50] ?? Decode(50, 996, 27); }
        /// <summary>
        /// The last entry starts at 1023 and takes 33 bytes, so the array needs at least 1056 bytes
        /// for every accessor to succeed.
        /// </summary>
        public static string GetString51() { return CachedStrings[51] ?? Decode(51, 1023, 33); }
        /// <summary>
        /// The runtime runs this once, before the first accessor call or field access, so Decode
        /// only ever reads the bytes after they have been converted back.
        /// </summary>
        static StringTable() {
            // Sized to match the 52 accessors; adding an accessor needs a larger array and a
            // matching new index.
            CachedStrings = new string[52];
            EncodedBytes = new byte[] { 198, 202, 202, 204, 194, 158, 152, 225, 205, 196, 201, 207, 249, 203, 203, 194, 211, 213, 241, 222, 208, 208, 206, 216, 240, 198, 196, 197, 217, 217, 247, 212, 228, 232, 237, 229, 193, 196, 206, 248, 246, 247, 239, 239, 201, 204, 232, 228, 248, 254, 244, 168, 206, 254, 239, 238, 229, 252, 226, 245, 201, 231, 245, 230, 153, 156, 135, 155, 138, 131, 141, 143, 135, 143, 210, 164, 136, 147, 129, 151, 138, 137, 145, 138, 155, 223, 170, 156, 135, 159, 132, 209, 133, 146, 134, 131, 175, 185, 232, 168, 170, 171, 190, 168, 177, 176, 159, 178, 163, 181, 178, 160, 168, 171, 177, 186, 170, 170, 174, 184, 151, 183, 185, 165, 231, 249, 145, 177, 67, 95, 126, 72, 66, 90, 73, 93, 75, 64, 84, 84, 84, 66, 97, 65, 83, 79, 9, 29, 74, 87, 85, 78, 28, 122, 83, 94, 88, 116, 70, 80, 110, 110, 102, 125, 103, 110, 96, 126, 70, 106, 97, 109, 105, 96, 65, 107, 110, 126, 106, 105, 108, 118, 111, 120, 50, 69, 113, 100, 122, 99, 52, 118, 24, 14, 12, 12, 0, 27, 5, 12, 14, 16, 78, 12, 21, 0, 45, 53, 55, 85, 54, 22, 10, 26, 82, 56, 28, 7, 21, 3, 6, 5, 29, 6, 47, 29, 41, 60, 34, 59, 98, 30, 42, 44, 50, 53, 37, 50, 48, 19, 59, 46, 52, 45, 19, 62, 50, 60, 53, 54, 34, 127, 18, 56, 35, 59, 198, 196, 201, 205, 227, 202, 223, 222, 195, 196, 197, 229, 201, 208, 202, 201, 213, 218, 220, 208, 208, 216, 156, 203, 219, 210, 144, 240, 230, 254, 148, 211, 235, 226, 228, 236, 234, 163, 172, 248, 241, 234, 238, 230, 166, 207, 208, 209, 202, 205, 249, 236, 242, 235, 209, 252, 252, 242, 247, 244, 228, 185, 209, 237, 158, 153, 137, 138, 154, 162, 137, 158, 145, 130, 135, 132, 176, 134, 145, 137, 142, 219, 140, 156, 147, 143, 220, 155, 155, 159, 149, 209, 147, 143, 157, 134, 190, 184, 242, 233, 139, 161, 184, 168, 176, 179, 178, 168, 181, 162, 228, 179, 187, 174, 180, 173, 254, 186, 174, 175, 189, 161, 134, 176, 163, 187, 160, 134, 79, 89, 94, 76, 92, 124, 67, 75, 86, 84, 65, 83, 67, 123, 97, 75, 89, 73, 65, 73, 74, 80, 81, 92, 70, 90, 83, 29, 22, 123, 120, 118, 86, 70, 109, 122, 125, 110, 107, 104, 71, 123, 112, 110, 116, 115, 82, 100, 111, 119, 108, 88, 110, 111, 89, 115, 102, 118, 98, 97, 100, 126, 103, 112, 60, 10, 29, 5, 26, 57, 13, 24, 14, 23, 36, 14, 11, 6, 13, 11, 44, 26, 13, 21, 10, 51, 19, 26, 27, 29, 38, 16, 3, 27, 0, 37, 43, 56, 59, 62, 33, 61, 40, 27, 35, 54, 44, 53, 19, 52, 33, 18, 51, 53, 60, 54, 41, 44, 31, 47, 55, 55, 53, 63, 34, 62, 53, 57, 217, 230, 205, 218, 221, 206, 203, 200, 225, 198, 206, 213, 195, 213, 138, 224, 212, 207, 221, 203, 206, 205, 213, 206, 215, 229, 209, 196, 218, 195, 154, 254, 220, 216, 166, 237, 226, 227, 193, 232, 241, 240, 225, 230, 227, 196, 225, 235, 238, 254, 234, 183, 219, 241, 232, 248, 224, 227, 226, 248, 229, 242, 194, 244, 159, 135, 156, 199, 165, 185, 191, 195, 167, 181, 163, 142, 136, 147, 129, 139, 142, 182, 153, 151, 159, 152, 153, 144, 151, 157, 132, 167, 151, 130, 152, 129, 139, 155, 129, 159, 175, 186, 160, 185, 140, 134, 148, 239, 129, 162, 176, 147, 187, 174, 180, 173, 139, 173, 176, 181, 166, 167, 160, 235, 249, 248, 167, 182, 66, 78, 69, 72, 93, 1, 65, 68, 65, 81, 79, 82, 73, 65, 80, 11, 89, 84, 85, 22, 83, 94, 76, 84, 29, 64, 68, 67, 95, 89, 83, 26, 113, 79, 56, 79, 58, 62, 77, 60, 55, 46, 57, 68, 63, 54, 41, 65, 43, 42, 41, 52, 38, 43, 89, 43, 63, 35, 32, 33, 38, 81, 44, 34, 93, 47, 92, 91, 86, 18, 67, 44, 16, 0, 8, 8, 16, 2, 68, 44, 62, 19, 12, 13, 14, 69, 83, 82, 1, 16, 24, 20, 27, 22, 7, 91, 39, 34, 43, 59, 33, 60, 35, 43, 54, 109, 35, 46, 43, 104, 41, 36, 42, 50, 119, 42, 42, 45, 53, 51, 53, 124, 43, 21, 102, 17, 96, 100, 235, 154, 157, 132, 151, 234, 149, 156, 143, 231, 145, 144, 151, 138, 156, 145, 255, 141, 149, 137, 142, 143, 140, 251, 138, 132, 135, 245, 130, 133, 140, 200, 165, 216, 233, 255, 235, 252, 233, 249, 162, 202, 196, 176, 183, 182, 180, 181, 170, 171, 240, 237, 234, 239, 166, 178, 189, 251, 228, 229, 230, 228, 174, 186, 197, 196, 199, 173, 129, 152, 130, 129, 141, 130, 132, 207, 135, 148, 148, 218, 172, 154, 141, 149, 138, 182, 184, 192, 212, 160, 145, 135, 147, 164, 145, 129, 131, 143, 245, 239, 143, 187, 184, 172, 161, 171, 173, 164, 168, 179, 141, 129, 231, 235, 254, 159, 177, 173, 177, 188, 166, 238, 157, 130, 145, 129, 181, 160, 70, 95, 8, 68, 75, 92, 95, 76, 69, 70, 0, 84, 84, 75, 30, 5, 108, 90, 77, 85, 74, 113, 121, 105, 28, 119, 95, 70, 88, 91, 91, 84, 110, 70, 109, 122, 125, 110, 107, 104, 84, 98, 117, 109, 114, 73, 65, 81, 52, 88, 125, 107, 106, 118, 122, 116, 113, 114, 100, 116, 64, 118, 120, 124, 14, 10, 28, 0, 1, 1, 63, 62, 46, 67, 3, 4, 20, 19, 13, 3, 19, 24, 25, 13, 27, 95, 18, 28, 31, 22, 80, 28, 31, 4, 25, 20, 62, 40, 32, 103, 11, 61, 62, 34, 48, 99, 41, 47, 102, 36, 33, 55, 46, 50, 62, 48, 61, 62, 40, 56, 114, 48, 56, 48, 63, 57, 122, 6, 249, 231, 136, 202, 203, 221, 216, 196, 196, 202, 195, 192, 210, 194, 132, 204, 201, 155, 214, 214, 202, 159, 221, 203, 211, 218, 220, 208, 212, 219, 209, 155 };
            // Each byte is XORed with its own position and with 170. Because i is an int, only its
            // low eight bits survive the cast, so the key for position i is (i mod 256) XOR 170
            // and repeats every 256 bytes. For example, positions 5 and 261 share one key. XOR
            // undoes itself, so a second pass would restore the stored form, which is why this
            // loop must run exactly once.
            for (int i = 0; i < EncodedBytes.Length; i++) { EncodedBytes[i] = (byte)(EncodedBytes[i] ^ i ^ 170); }
        }
    }
}
