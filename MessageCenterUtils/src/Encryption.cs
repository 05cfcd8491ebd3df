/*
 * Encrypts strings to DES ciphertext and back, using one shared provider with a fixed key and IV.
 * Whichever of Encrypt or Decrypt runs first creates the provider, and each call then makes a new
 * encryptor or decryptor from it. Text goes through StreamWriter and StreamReader, so it is
 * written as UTF-8 and read back with their default encoding detection.
 */
using System;
using System.IO;
using System.Security.Cryptography;


namespace MessageCenter.Utils
{
    public class Encryption
    {
        private static DESCryptoServiceProvider m_dcsp;

        private static void init()
        {
            byte[] key = new byte[] { 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF };
            byte[] iv = new byte[] { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };
            m_dcsp = new DESCryptoServiceProvider();
            m_dcsp.Key = key;
            m_dcsp.IV = iv;
        }
        
        public static byte[] Encrypt(String PlainText)
        {
            // The provider is created on first use and then kept for all later calls.
            if (m_dcsp == null) init();
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, m_dcsp.CreateEncryptor(), CryptoStreamMode.Write);
            StreamWriter sw = new StreamWriter(cs);
            sw.Write(PlainText);
            // Closing the writer flushes it and closes the CryptoStream, which writes the final
            // padded block. ToArray has to come after this, or the last block is missing.
            sw.Close();
            cs.Close();
            byte[] buffer = ms.ToArray();
            ms.Close();
            return buffer;
        }

        public static String Decrypt(Byte[] CypherText)
        {
            if (m_dcsp == null) init();
            MemoryStream ms = new MemoryStream(CypherText);
            // The input must be ciphertext made with the same key and IV. A wrong or cut-short
            // input generally throws CryptographicException while it is being read.
            CryptoStream cs = new CryptoStream(ms, m_dcsp.CreateDecryptor(), CryptoStreamMode.Read);
            StreamReader sr = new StreamReader(cs);
            String text = sr.ReadToEnd();
            sr.Close();
            cs.Close();
            ms.Close();
            return text;

        }
    }
}
