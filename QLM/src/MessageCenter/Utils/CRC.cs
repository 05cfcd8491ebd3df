using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace MessageCenter.Utils
{
	/// <summary>
	/// MD5 hash of a byte array, kept as uppercase hex; 16 bytes give 32 characters.
	/// </summary>
	public class CRC
	{
		private MD5 md5 = MD5.Create();

		private string _hash;
		private byte[] _source;

		public byte[] Source
		{
			get { return _source; }
			set
			{
				_source = value;
				// Setting Source recomputes Hash at once; a null source leaves the previous hash.
				_Calculate();
			}
		}

		public string Hash
		{
			get { return _hash; }
		}

		public static CRC CreateFromByteArray( byte[] data )
		{
			CRC crc = new CRC();
			crc.Source = data;
			return crc;
		}

		public static CRC CreateFromFile( string path )
		{
			CRC crc = new CRC();

			using( FileStream fs = File.Open( path, FileMode.Open, FileAccess.Read, FileShare.Read ) )
			{
				byte[] data = new byte[fs.Length];
				// A single Read is not guaranteed to fill the buffer, and files of 2 GB or more
				// overflow the int cast.
				fs.Read( data, 0, (int)fs.Length );

				crc.Source = data;
			}

			return crc;
		}

		/// <summary>
		/// Two uppercase hex digits per byte, e.g. {0x0A, 0xFF} gives "0AFF".
		/// </summary>
		public static string ArrayToString( byte[] array )
		{
			string s = "";
			foreach( byte b in array )
			{
				s += b.ToString( "X2" );
			}
			return s;
		}

		private void _Calculate()
		{
			if( _source != null )
			{
				_hash = ArrayToString( md5.ComputeHash( _source ) );
			}
		}

		//If supplied a string, returns SHA256 hash (Base64 fromated). Uses Default encoding schema for operation, so could FAIL for linux.
		public static string GetSHA256Hash( string s )
		{
			byte[] bytesTemp = Zaltenor.Utils.ByteStringConvertor.ToByteArray( s );
			byte[] bytesFinal = GetSHA256Hash( bytesTemp );
			return Zaltenor.Utils.ByteStringConvertor.ToBase64( bytesFinal );
		}

		//If supplied a string, returns MD5 hash (Base64 fromated). Uses Default encoding schema for operation, so could FAIL for linux.
		public static string GetMD5Hash( string s )
		{
			byte[] bytesTemp = Zaltenor.Utils.ByteStringConvertor.ToByteArray( s );
			byte[] bytesFinal = GetMD5Hash( bytesTemp );
			return Zaltenor.Utils.ByteStringConvertor.ToBase64( bytesFinal );
		}

		//static method to return sha256 of any byte array
		public static byte[] GetSHA256Hash( byte[] ByteArray )
		{
			SHA256 sha256 = SHA256Managed.Create();
			sha256.ComputeHash( ByteArray );

			return sha256.Hash;
		}

		//static method to return MD5 of any byte array
		public static byte[] GetMD5Hash( byte[] ByteArray )
		{
			MD5 md5 = MD5.Create();
			md5.ComputeHash( ByteArray );

			return md5.Hash;
		}

		public static byte[] GetSHA256HashOfFile( string filePath )
		{
			byte[] bytes = null;
			using( FileStream fileStream = File.OpenRead( filePath ) )
			{
				byte[] data = new byte[fileStream.Length];
				fileStream.Read( data, 0, (int)fileStream.Length );

				bytes = CRC.GetSHA256Hash( data );
			}
			return bytes;

		}

		public static byte[] GetMD5HashOfFile( string filePath )
		{
			byte[] bytes = null;

			using( FileStream fileStream = File.OpenRead( filePath ) )
			{
				byte[] data = new byte[fileStream.Length];
				fileStream.Read( data, 0, ( int )fileStream.Length );

				bytes = CRC.GetMD5Hash( data );
			}

			return bytes;
		}

		/// <summary>
		/// Hex MD5 of a string built from the local time to the second, so two calls in the same
		/// second give the same value.
		/// </summary>
		public static string GetNowTimeHashString()
		{
			// BEGIN: Prepared hash to send
			string jenkinsnotprettystring = string.Format( "NOWTIME_IS_{0:yyyy.MM.dd_HH.mm.ss}_ГЫГЫ_:)))", DateTime.Now );

			byte[] jenkinsleetstringhello = Zaltenor.Utils.ByteStringConvertor.ToByteArray( jenkinsnotprettystring );

			// ---> Get MD5 hash from bytes
			byte[] prettycharsfromback = CRC.GetMD5Hash( jenkinsleetstringhello );

			StringBuilder cmon_lets_do_jenkins_and_have_some_fun_in_the_middle_of_the_night = new StringBuilder();
			foreach( byte crazybytethatiguessisgoalkeeper in prettycharsfromback )
			{
				cmon_lets_do_jenkins_and_have_some_fun_in_the_middle_of_the_night.Append( crazybytethatiguessisgoalkeeper.ToString( "X2" ) );
			}

			return cmon_lets_do_jenkins_and_have_some_fun_in_the_middle_of_the_night.ToString();
			// END: Prepared hash to send

		}

	}

}
