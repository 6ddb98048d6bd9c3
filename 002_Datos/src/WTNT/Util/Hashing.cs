/*
 * Hex and hash helpers: files are hashed with MD5 and then SHA-1, and strings with MD5. Digests
 * are written as uppercase hex by ToHexString, which ToByteArray reverses through the digits
 * lookup table. The time-based security code builds on the string hash.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Management;

namespace Datos.WTNT.Util
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public static class Hashing
    {
        private static char[] hexDigits = {
            '0', '1', '2', '3', '4', '5', '6', '7',
            '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'};

        private static byte[] digits= {
            255,255,255,255,255,255,255,255,255,255,
            255,255,255,255,255,255,255,255,255,255,
            255,255,255,255,255,255,255,255,255,255,
            255,255,255,255,255,255,255,255,255,255,
            255,255,255,255,255,255,255,255,0,1,
            2,3,4,5,6,7,8,9,255,255,255,255,255,
            255,255,10,11,12,13,14,15};


        public static byte[] ComputeMD5(String fName)
        {
            MD5 md5 = new MD5CryptoServiceProvider();

            // A missing file is reported as a plain Exception, which ComputeHash turns into an
            // empty result.
            if (!File.Exists(fName))
            {
                throw new Exception("The specified path was not found: " + fName);
            }

            FileStream fs = new FileStream(fName,FileMode.Open,
                    FileAccess.Read, FileShare.Read);
            byte[] hash = md5.ComputeHash(fs);
            fs.Close();

            return hash;
        }

        private static byte[] Rehash(byte[] hash_in)
        {
            SHA1 sha = new SHA1CryptoServiceProvider();

            byte[] hash_out=sha.ComputeHash(hash_in);
            return hash_out;
        }

        public static string ComputeHash(String fName)
        {
            byte[] hash;
            string res;

            try
            {
                // SHA-1 over the 16-byte MD5 digest gives 20 bytes, so a successful result is 40
                // uppercase hex characters; any failure yields an empty string.
                hash = Rehash(ComputeMD5(fName));
                res = ToHexString(hash);
            }
            catch
            {   
                res="";
            }

            return res;
        }

        public static string ComputeMD5ForString(string inStr)
        {
            return ComputeMD5ForString(inStr, System.Text.Encoding.Default);
        }

        public static string ComputeMD5ForString(string inStr, System.Text.Encoding encoding)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] hash = md5.ComputeHash(encoding.GetBytes(inStr));
            string res = ToHexString(hash);
            return res;
        }

        public static string ToHexString(byte[] bytes)
        {
            // Each byte becomes two characters, high nibble first: 0xAB (171) gives 171>>4 = 10,
            // which is 'A', and 171&0xF = 11, which is 'B'.
            char[] hex=new char[ bytes.Length << 1];

            for (int i = 0; i < bytes.Length; i++)
            {
                int b=bytes[i];

                hex[i * 2] = hexDigits[b >> 4];
                hex[i * 2 + 1] = hexDigits[b & 0xF];
            }

            return new string( hex);
        }

        public static byte[] ToByteArray(string hexString)
        {
            // Integer division drops an unpaired last character, so "0A1" yields one byte.
            byte[] bytes = new byte[hexString.Length / 2];

            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i]= (byte)((GetByteByHexChar(hexString[2 * i]) << 4) | GetByteByHexChar(hexString[2 * i + 1]));
            }

            return bytes;
        }

        private static byte GetByteByHexChar(char hexChar)
        {
            // The character is cut to its low eight bits and used as an index into digits; a
            // character past the end of the table throws.
            return digits[(int)(byte)hexChar];
        }

        /// <summary>
        /// Create a DATOS security string changing trough timme. Used to check if a new version of control is available
        /// </summary>
        public static string GetDATOSSecurityCode()
        {
            // Hashes the UTC day of year and the UTC hour joined by a slash, such as "45/13", then
            // keeps the first 10 lowercase hex characters, so the code changes every UTC hour.
            return Hashing.ComputeMD5ForString(
                DateTime.Now.ToUniversalTime().DayOfYear + "/" +  DateTime.Now.ToUniversalTime().Hour).ToLower().Substring(0, 10);
        }
    }
}
