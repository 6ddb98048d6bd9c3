using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Datos.WTNT.Util
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public static class SymmetricCipher
    {
        private static string CipherKey = "CIPHERKE";
        private static string CipherIV = "KEYQ";

        public static string Cipher(string secret)
        {
            RC2CryptoServiceProvider rc2 = new RC2CryptoServiceProvider();
            // UTF-16 gives two bytes per character. The 8-character key becomes 16 bytes, and the
            // 4-character IV becomes 8 bytes, which is RC2's block size.
            byte[] key = System.Text.Encoding.Unicode.GetBytes(CipherKey);
            byte[] IV = System.Text.Encoding.Unicode.GetBytes(CipherIV);
            ICryptoTransform ic = rc2.CreateEncryptor(key, IV);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, ic, CryptoStreamMode.Write);
            //el string se convierte a una matriz de bytes
            //(acuérdate que por la codificación el número de bytes no será el mismo
            //que el número de caracteres), se pasa a través de CryptoStream y se escribe en MemoryStream.
            byte[] bytes = System.Text.Encoding.Unicode.GetBytes(secret);
            cs.Write(bytes, 0, bytes.Length);
            // Without this, the padded final block is never written and the output is cut short.
            cs.FlushFinalBlock();

            byte[] ciphered = ms.ToArray(); //Dispongo de mi secreta información cifrada

            // The hex form is twice as long as the ciphered byte count, and Decipher expects
            // exactly this format.
            string resul=Hashing.ToHexString(ciphered);
            
            return resul;
        }

        public static string Decipher(string ciphered)
        {
            byte[] key = System.Text.Encoding.Unicode.GetBytes(CipherKey);
            byte[] IV = System.Text.Encoding.Unicode.GetBytes(CipherIV);

            RC2CryptoServiceProvider rc2 = new RC2CryptoServiceProvider();
            ICryptoTransform ic = rc2.CreateDecryptor(key, IV);
            MemoryStream ms = new MemoryStream(Hashing.ToByteArray( ciphered));
            CryptoStream cs = new CryptoStream(ms, ic, CryptoStreamMode.Read);
            // The hex length is twice the ciphered byte count, so this buffer is larger than the
            // deciphered text.
            byte[] bytes = new byte[ciphered.Length];
            int numBytes = cs.Read(bytes, 0, ciphered.Length); //Escribo en la variable bytes
            string desencriptado = System.Text.Encoding.Unicode.GetString(bytes, 0, numBytes);

            return desencriptado;
        }
    }
}
