/*
 * Gzip helpers for files and strings. The file methods stream data through an 8192-byte buffer and
 * return silently when the source is missing. The string pair converts text to gzip bytes and back
 * through ByteStringConvertor, so both sides must use that same conversion.
 */
using System.IO;      //File, FileInfo, FileStream
using System.IO.Compression;   //GzipCompressor

namespace Zaltenor.Utils
{
	public static class Compressor
	{
		public static void FileGzCompress( string srcFilePath, string destFilePath )
		{
			FileInfo fileInfo = new FileInfo( srcFilePath );
			if( !fileInfo.Exists )
			{
				return;
			}

			// Hidden files and names ending in lower-case ".gz" are skipped without creating the
			// destination; the comparison is case-sensitive, so ".GZ" is compressed.
			if( (File.GetAttributes( fileInfo.FullName ) & FileAttributes.Hidden) == FileAttributes.Hidden ||
				fileInfo.Extension == ".gz" )
				return;

			// FileShare.ReadWrite lets the source be read while another process still has it open
			// for writing.
			using( FileStream originalFileStream = fileInfo.Open( FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )
			{
				using( FileStream compressedFileStream = File.Create( destFilePath ) )
				{
					// The nested usings dispose the gzip stream before the destination file, so
					// the gzip trailer is written before the file closes.
					using( GZipStream compressionStream = new GZipStream( compressedFileStream, CompressionMode.Compress ) )
					{
						// copy from fileStream to gzipStream
						byte[] buffer = new byte[8192];
						int numRead = originalFileStream.Read( buffer, 0, 8192 );

						while( numRead != 0 )
						{
							compressionStream.Write( buffer, 0, numRead );
							numRead = originalFileStream.Read( buffer, 0, 8192 );
						}
					}
				}
			}
		}


		public static void FileGzDecompress( string srcFilePath, string destFilePath )
		{
			FileInfo fileInfo = new FileInfo( srcFilePath );
			if( !fileInfo.Exists )
			{
				return;
			}

			using( FileStream originalFileStream = fileInfo.Open( FileMode.Open, FileAccess.Read, FileShare.Read ) )
			{

				// File.Create overwrites an existing destination.
				using( FileStream decompressedFileStream = File.Create( destFilePath ) )
				{
					using( GZipStream decompressionStream = new GZipStream( originalFileStream, CompressionMode.Decompress ) )
					{
						// copy from gzipStream to fileStream
						byte[] buffer = new byte[8192];
						int numRead = decompressionStream.Read( buffer, 0, 8192 );

						while( numRead != 0 )
						{
							decompressedFileStream.Write( buffer, 0, numRead );
							numRead = decompressionStream.Read( buffer, 0, 8192 );
						}
					}
				}
			}

		}

		public static byte[] StringCompress( string srcString )
		{
			byte[] compressedBytes = null;

			using( MemoryStream msStream = new MemoryStream() )
			{
				using( GZipStream compressionStream = new GZipStream( msStream, CompressionMode.Compress ) )
				{
					byte[] bytes = ByteStringConvertor.ToByteArray( srcString );
					compressionStream.Write( bytes, 0, bytes.Length );
				}
				// ToArray runs only after the GZipStream is disposed, because the last compressed
				// block and the trailer are written on disposal; MemoryStream.ToArray still works
				// on a closed stream.
				compressedBytes = msStream.ToArray();
			}
			return compressedBytes;
		}


		public static string StringDecompress( byte[] srcBytes )
		{
			string decompressedString = null;
			using( MemoryStream msStream = new MemoryStream( srcBytes, false ) )
			{
				using( GZipStream decompressionStream = new GZipStream( msStream, CompressionMode.Decompress ) )
				{
					byte[] bytes = null;
					using( MemoryStream decompressedStream = new MemoryStream() )
					{
						int leng = 0;
						byte[] bts = new byte[128];

						// Read returns 0 only at the end of the decompressed data, and each chunk
						// of up to 128 bytes is appended in order.
						while( (leng = decompressionStream.Read( bts, 0, 128 )) != 0 )
						{
							decompressedStream.Write( bts, 0, leng );
						}
						bytes = decompressedStream.ToArray();
					}
					if( bytes != null )
					{
						decompressedString = ByteStringConvertor.ToString( bytes, bytes.Length );
					}
				}
			}
			return decompressedString;
		}
	}
}
