/*
 * Pulls the payload bytes out of OLE-wrapped BLOBs. GetBitmapFromOLE checks two leading bytes and
 * reads a header offset. It requires the class name at that offset plus 12 to be PBrush, then
 * copies from the first "BM" it finds to the end of the array. GetObjectFromOLE parses an
 * OLEPackageHeader, whose size tells where the OLEHeader starts, and copies the data_length bytes
 * that follow both headers. Copies that fail are rethrown as OLEHelperException with the cause as
 * the inner exception.
 */
using System;
using System.Text;
using System.Data;

namespace Datos.WTNT.Util
{
	/// <summary>
	/// The purpose of this class is reading & extracting of pictures in OLE format.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public static class OLEHelper
	{
		/// <summary>
		/// Get bitmap from OLE Paintbrush object
		/// </summary>
		/// <param name="OLEObj">source byte mass</param>
		/// <returns>Bitmap (BMP) held in the BLOB</returns>
		public static byte[] GetBitmapFromOLE(byte[] OLEObj)
		{
			if (OLEObj.Length < 4) throw new OLEHelperException("The provided byte array is too short");
			if (OLEObj[0] != 21 || OLEObj[1] != 28) throw new OLEHelperException("The provided byte array does not conform with OLE format");
			// The offset is a little-endian 16-bit value: byte 2 = 32 and byte 3 = 1 give 1*256 +
			// 32 = 288.
			int OLE_header_offset = (int)OLEObj[3] * 256 + (int)OLEObj[2];

			// check whether OLE object is a Paintbrush image
			System.Text.ASCIIEncoding ae = new System.Text.ASCIIEncoding();
			string HeaderId = ae.GetString(OLEObj, OLE_header_offset + 12, 6); // extract object name
			if (HeaderId != "PBrush") throw new OLEHelperException("The provided byte array is not an OLE Paintbrush object");

			// The search window is the shorter of 512 bytes and the rest of the array. The check
			// below rejects a "BM" at position 0 as well as a missing one.
			string bitmapText = ae.GetString(OLEObj, OLE_header_offset, Math.Min(512, OLEObj.Length - OLE_header_offset));
			int BmStart = bitmapText.IndexOf("BM");
			if (BmStart < 1) throw new OLEHelperException("The provided byte array is not a valid bitmap");
			// The copy runs from "BM" to the end of the array: with 1000 bytes, offset 32 and
			// BmStart 40, it copies 1000 - 32 - 40 = 928 bytes.
			byte[] bitmapData = (byte[])Array.CreateInstance(typeof(byte), OLEObj.Length - OLE_header_offset - BmStart);
			try
			{
				Array.Copy(OLEObj, OLE_header_offset + BmStart, bitmapData, 0, OLEObj.Length - OLE_header_offset - BmStart);
			}
			catch (Exception ex)
			{
				throw new OLEHelperException("OLEHelper error has occured. See inner exception for details.", ex);
			}

			return bitmapData;
		}

		/// <summary>
		/// Get embedded object data from OLE object
		/// </summary>
		/// <param name="OLEObj">source byte mass</param>
		/// <returns>Data of the object held in the BLOB</returns>
		public static byte[] GetObjectFromOLE(byte[] OLEObj)
		{
			// The package header's size is where the OLEHeader begins, and the two sizes added
			// together give where the data starts.
			OLEPackageHeader ole_package_header = new OLEPackageHeader(OLEObj);
			OLEHeader ole_header = new OLEHeader(OLEObj, ole_package_header.size);
			byte[] metafileData = (byte[])Array.CreateInstance(typeof(byte), ole_header.data_length);
			try
			{
				Array.Copy(OLEObj, ole_package_header.size + ole_header.size, metafileData, 0, ole_header.data_length);
			}
			catch (Exception ex)
			{
				throw new OLEHelperException("OLEHelper error has occured. See inner exception for details.", ex);
			}
			return metafileData;
		}
	}

	public struct OLEPackageHeader
	{
		public short signature;
		public short size;
		public uint object_type;
		public short friendly_name_length;
		public short class_name_length;
		public int object_size;
		public string friendly_name;
		public string class_name;

		public OLEPackageHeader(byte[] header)
		{
			// Only bytes 0 to 3, 12 and 13 are read here; the other fields are set to zero or
			// empty.
			if (header.Length < 18) throw new OLEHelperException("OLE package header is too short");
			// Bytes 0 and 1 are read little-endian, and 7189 = 28*256 + 21, the same two bytes
			// GetBitmapFromOLE tests.
			signature = (short)(header[1] * 256 + header[0]);
			if (signature != 7189) throw new OLEHelperException("The provided byte array does not conform with OLE format");
			size = (short)(header[3] * 256 + header[2]);
			object_size = (short)(header[13] * 256 + header[12]);

			object_type = 0;
			friendly_name_length = 0;
			class_name_length = 0;
			friendly_name = class_name = "";
		}
	}

	public struct OLEHeader
	{
		public uint version;
		public uint format;
		public int object_name_length;
		public string object_name;
		public int reserved_1;
		public int reserved_2;
		public int data_length;
		public int size;

		public OLEHeader(byte[] OLEPackage, int OLE_header_offset)
		{
			// The four bytes at offset+8 to offset+11 are read as a little-endian 32-bit length of
			// the object name.
			object_name_length = (int)OLEPackage[OLE_header_offset + 11] * 16777216 +
				(int)OLEPackage[OLE_header_offset + 10] * 65536 +
				(int)OLEPackage[OLE_header_offset + 9] * 256 +
				(int)OLEPackage[OLE_header_offset + 8];
			// The header length is 12 bytes before the name, the name itself and three 4-byte
			// fields; a 7-byte name gives 12 + 7 + 12 = 31.
			size = 12 + object_name_length + 4+4+4;
			// The last 4-byte field, at offset + name length + 20, holds the data length, so size
			// points just past it to the first data byte.
			data_length = (int)OLEPackage[OLE_header_offset + object_name_length + 23] * 16777216 +
				(int)OLEPackage[OLE_header_offset + object_name_length + 22] * 65536 +
				(int)OLEPackage[OLE_header_offset + object_name_length + 21] * 256 +
				(int)OLEPackage[OLE_header_offset + object_name_length + 20];

			version = 0;
			format = 0;
			object_name = "";
			reserved_1 = 0;
			reserved_2 = 0;
		}
	}

	public class OLEHelperException : Exception
	{
		public OLEHelperException()
			: base("OLEHelper error has occured.")
		{ }
		public OLEHelperException(string msg)
			: base(msg)
		{ }
		public OLEHelperException(string msg, Exception innerException)
			: base(msg, innerException)
		{ }
	}
}
