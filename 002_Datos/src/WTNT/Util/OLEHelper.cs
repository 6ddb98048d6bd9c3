using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Misc helper function to assist with reading OLE data from the database
    /// </summary>
    [ComVisible(false)]
    public static class OLEHelper
    {
        /// <summary>
        /// Get a bitmap out of the OLE object contained by OLEObj.
        /// </summary>
        /// <param name="OLEObj"></param>
        /// <returns></returns>
        /// <exception cref="OLEHelperException"></exception>
        public static byte[] GetBitmapFromOLE(byte[] OLEObj)
        {
            // Needs at least four bytes because the header length is read from bytes 2 and 3.
            if (OLEObj.Length < 4)
            {
                throw new OLEHelperException("The provided byte array is too short");
            }

            //IsOLE_PBrush
            if( OLEObj[0] != 21 || OLEObj[1] != 28)
            {
                throw new OLEHelperException("The provided byte array does not conform with OLE format");
            }

            // Little-endian 16-bit header length; bytes 0x20, 0x01 give 288.
            int i = OLEObj[3] * 256 + OLEObj[2];

            // The class name is expected 12 bytes after the header; a short array throws
            // ArgumentOutOfRangeException here, not OLEHelperException.
            string tmp = new ASCIIEncoding().GetString(OLEObj, i + 12, 6);
            if (tmp != "PBrush")
            {
                throw new OLEHelperException("The provided byte array is not an OLE Paintbrush object");
            }

            //GetOLEBitmap

            string tb0_23 = new ASCIIEncoding().GetString(OLEObj, i, Math.Min(512, OLEObj.Length - i));

            // The bitmap is located by searching for its "BM" signature in the first 512 bytes
            // after the header.
            int pos = tb0_23.IndexOf("BM");
            // A match at position 0 is rejected as well as no match.
            if (pos < 1)
            {
                throw new OLEHelperException("The provided byte array is not a valid bitmap");
            }

            // Everything from "BM" to the end of the array is returned, including any trailing
            // bytes.
            byte[] tb28_5 = new byte[OLEObj.Length - i - pos];
            try
            {
                Array.Copy(OLEObj, i + pos, tb28_5, 0, OLEObj.Length - i - pos);
            }
            catch (Exception e)
            {
                throw new OLEHelperException("OLEHelper error has occured. See inner exception for details.",e);
            }

            return tb28_5; //returning the bitmap array
        }

        /// <summary>
        /// Get an object out of the OLE object contained by OLEObj. 
        /// </summary>
        /// <param name="OLEObj"></param>
        /// <returns></returns>
        /// <exception cref="OLEHelperException"></exception>
        public static byte[] GetObjectFromOLE(byte[] OLEObj)
        {

            // The package header size gives the offset of the OLE header, and both sizes together
            // give the offset of the data.
            OLEPackageHeader package_header = new OLEPackageHeader(OLEObj);

            OLEHeader ole_header = new OLEHeader(OLEObj, package_header.size);

            byte[] jpg_image = new byte[ole_header.data_length];
            try
            {
                // A data_length that runs past the end of the array makes Array.Copy throw, and
                // that is wrapped in OLEHelperException.
                Array.Copy(OLEObj, package_header.size + ole_header.size, jpg_image, 0, ole_header.data_length);

            }
            catch (Exception e)
            {
                throw new OLEHelperException("OLEHelper error has occured. See inner exception for details.", e);
            }

            return jpg_image; //returning the image array
        }
    }

    /// <summary>
    /// An exceptin which may be thrown during OLEHelper function calls
    /// </summary>
    [ComVisible(false)]
    public class OLEHelperException : Exception
    {
        /// <summary>
        /// All three constructors pass their arguments straight to Exception.
        /// </summary>
        public OLEHelperException() : base("OLEHelper error has occured."){}
        public OLEHelperException(string msg) : base(msg) { }
        public OLEHelperException(string msg, Exception innerException) : base(msg,innerException) { }
    }
}
