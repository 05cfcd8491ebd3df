/*
 * Computes hex and Base64 digests of byte arrays, strings and files. A CRC object recomputes its
 * MD5 hash whenever Source is assigned, so CreateFromByteArray and CreateFromFile only set Source
 * and Hash is then ready. The static helpers keep no state and create a new hasher on each call.
 * String helpers turn text into bytes through ByteStringConvertor and return Base64, while
 * ArrayToString and GetNowTimeHashString return lowercase hex with two characters per byte.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using Zaltenor.Utils;
using System.Runtime.CompilerServices;

namespace MessageCenter.Utils
{
    public class CRC
    {
        /// <summary>
        /// Each CRC object has its own MD5 hasher, and computeHash reuses it every time Source is
        /// assigned.
        /// </summary>
        private MD5 md5Hasher = MD5.Create();

        /// <summary>
        /// Lowercase hex MD5 of m_source. It stays null until a non-null Source is assigned, and it
        /// keeps its previous value if Source is later set to null.
        /// </summary>
        private string m_hash;
        private byte[] m_source;

        public byte[] Source
        {
            set
            {
                m_source = value;
                computeHash();
            }
            get { return m_source; }
        }

        public String Hash { get { return m_hash; } }

        public static CRC CreateFromByteArray(byte[] data)
        {
            CRC crc = new CRC();
            crc.Source = data;
            return crc;
        }

        public static CRC CreateFromFile(String path)
        {
            CRC crc = new CRC();

            using (FileStream fs = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // The buffer is sized to the stream length, so the hash covers the whole file as
                // read.
                Byte[] buffer = new Byte[fs.Length];
                fs.Read(buffer, 0, (Int32)fs.Length);
                crc.Source = buffer;
            }

            return crc;
        }

        public static String ArrayToString(byte[] array)
        {
            String result = "";
            foreach (byte element in array)
            {
                // Each byte becomes two lowercase hex digits, so 0x0A gives "0a" and a 16-byte MD5
                // gives 32 characters. An empty array gives an empty string.
                result += element.ToString("x2");
            }
            return result;
        }

        private void computeHash()
        {
            if (m_source != null)
            {
                m_hash = ArrayToString(md5Hasher.ComputeHash(m_source));
            }
        }

        public static String GetSHA256Hash(String s)
        {
            return ByteStringConvertor.ToBase64(GetSHA256Hash(ByteStringConvertor.ToByteArray(s)));
        }
        
        public static String GetMD5Hash(String s)
        {
            return ByteStringConvertor.ToBase64(GetMD5Hash(ByteStringConvertor.ToByteArray(s)));
        }

        public static byte[] GetSHA256Hash(byte[] ByteArray)
        {
            SHA256 lCrypt = SHA256.Create();
            // The digest is read from the hasher's Hash property after ComputeHash, which holds
            // the same bytes that ComputeHash returns.
            lCrypt.ComputeHash(ByteArray);
            return lCrypt.Hash;
        }

        public static byte[] GetMD5Hash(byte[] ByteArray)
        {
            MD5 lCrypt = MD5.Create();
            lCrypt.ComputeHash(ByteArray);
            return lCrypt.Hash;
        }

        public static byte[] GetSHA256HashOfFile(String filePath)
        {
            byte[] result = null;
            using (FileStream fs = File.OpenRead(filePath))
            {
                byte[] buffer = new byte[fs.Length];
                fs.Read(buffer, 0, (Int32)fs.Length);
                result = GetSHA256Hash(buffer);
            }

            return result;
        }

        public static byte[] GetMD5HashOfFile(String filePath)
        {
            byte[] result = null;
            using (FileStream fs = File.OpenRead(filePath))
            {
                byte[] buffer = new byte[fs.Length];
                fs.Read(buffer, 0, (Int32)fs.Length);
                result = GetMD5Hash(buffer);
            }

            return result;
        }
        
        public static String GetNowTimeHashString()
        {
            // The text is DateTime.Now in the current culture's default format, so calls made
            // while that text is unchanged return the same 32-character hex string.
            byte[] hash = GetMD5Hash(ByteStringConvertor.ToByteArray(String.Format("{0}", DateTime.Now)));
            StringBuilder hashS = new StringBuilder();
            foreach (byte elem in hash)
            {
                hashS.Append(elem.ToString("x2"));
            }

            return hashS.ToString();
        }
    }
}
