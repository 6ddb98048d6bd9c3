using System;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Only signature, size and object_size are read from the bytes. The other fields are always
    /// zero or empty.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public struct OLEPackageHeader
    {
        public Int16 signature;
        public Int16 size;                          // OLE package data length W/O this field
        public UInt32 object_type;
        public Int16 friendly_name_length;          // length of base filename
        public Int16 class_name_length;            // filename extension is our object name
        public Int32 object_size;                   // length of pkg data
        public String friendly_name;                // filename
        public String class_name;                   // filename extension of source file

        public OLEPackageHeader(Byte[] header) 
        {
            // Requires 18 bytes even though only bytes 0 to 3 and 12 to 13 are read.
            if (header.Length < 18)
            {
                throw (new OLEHelperException("OLE package header is too short"));
            }

            // Two-byte little-endian value with the low byte first: bytes 0x34, 0x12 give 0x1234.
            signature = (Int16)(((Int32)header[1] << 8 | (Int32)header[0]) & 0xFFFF);
            if (signature != 7189)
            {
                throw (new OLEHelperException("The provided byte array does not conform with OLE format"));
            }
            
            size = (Int16)(((Int32)header[3] << 8 | (Int32)header[2]) & 0xFFFF);
            // Read as 16 bits and cast to Int16 before widening, so values of 0x8000 or more
            // become negative.
            object_size = (Int16)(((Int32)header[13] << 8 | (Int32)header[12]) & 0xFFFF);

            // Lo siguiente no está confirmado/encontrado en ninguna parte (color me raro)
            object_type = (UInt32)0;
            friendly_name_length = (Int16)0;
            class_name_length = (Int16)0;
            friendly_name = "";
            class_name = "";
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public struct OLEHeader
    {
        public UInt32 version;                      // OLE header version: 1.00 = 0x00001501 -- C1: RO
        public UInt32 format;                       // OLE data format (?) -- C1: RO
        public Int32 object_name_length;            // path length relativo de la acopiada o vínculo a la externa
        public String object_name;                  // path relativo de la acopiada o vínculo a la externa
        public Int32 reserved_1;                    // C1: hay que asumir que deberían hacerse en torno a estos dos el ajuste de alineación de 4 bytes (tamaño fichero % 4)
        public Int32 reserved_2;                    // C1: DO NOT CHANGE
        public Int32 data_length;                   // Data length W/ name -- C1: RW
        public Int32 size;                          // Derived value

        /// <summary>
        /// Indexes are not checked. OLEPackage needs at least OLE_header_offset +
        /// object_name_length + 24 bytes, or an IndexOutOfRangeException is thrown.
        /// </summary>
        public OLEHeader(Byte[] OLEPackage, Int32 OLE_header_offset)
        {
            // Little-endian 32-bit length at offset + 8. The name bytes that follow are skipped,
            // not read.
            object_name_length = (OLEPackage[OLE_header_offset + 11] * 0x1000000 + OLEPackage[OLE_header_offset + 10] * 0x10000 + OLEPackage[OLE_header_offset + 9] * 0x100 + OLEPackage[OLE_header_offset + 8]);
            // Six 4-byte fields plus the name. A 10-byte name gives 34.
            size = 4 + 4 + 4 + object_name_length + 4 + 4 + 4;
            // The name starts at offset + 12, and two 4-byte fields follow it. That places
            // data_length at offset + 20 + name length.
            data_length = (OLEPackage[OLE_header_offset + object_name_length + 23] * 0x1000000 + OLEPackage[OLE_header_offset + object_name_length + 22] * 0x10000 + OLEPackage[OLE_header_offset + object_name_length + 21] * 0x100 + OLEPackage[OLE_header_offset + object_name_length + 20]);
            version = 0;
            format = 0;
            object_name = "";
            reserved_1 = 0;
            reserved_2 = 0;
        }
    }
}
