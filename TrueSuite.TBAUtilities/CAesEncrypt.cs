// AES encryption of byte buffers with a key and IV given as text.
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TrueSuite.TBAUtilities
{
    /// <summary>
    /// AES (CBC, PKCS7). Key and IV are the UTF-16 bytes of the given strings: a 16-character key
    /// gives AES-256, an 8-character IV the 16-byte block.
    /// </summary>
    public class CAesEncrypt
    {
        /// <summary>
        /// Encrypts a buffer.
        /// </summary>
        public void EncryptByteFromByte(byte[] byInput, string strKey, string strIV, out byte[] byOutput)
        {
            byOutput = Transform(byInput, strKey, strIV, true);
        }

        /// <summary>
        /// Decrypts a buffer made by EncryptByteFromByte with the same key and IV.
        /// </summary>
        public void DecryptByteFromByte(byte[] byInput, string strKey, string strIV, out byte[] byOutput)
        {
            byOutput = Transform(byInput, strKey, strIV, false);
        }

        private static byte[] Transform(byte[] byInput, string strKey, string strIV, bool bEncrypt)
        {
            using (Aes objAes = Aes.Create())
            {
                objAes.Key = Encoding.Unicode.GetBytes(strKey);
                objAes.IV = Encoding.Unicode.GetBytes(strIV);
                using (ICryptoTransform objTransform = bEncrypt ? objAes.CreateEncryptor() : objAes.CreateDecryptor())
                using (MemoryStream objStream = new MemoryStream())
                {
                    using (CryptoStream objCrypto = new CryptoStream(objStream, objTransform, CryptoStreamMode.Write))
                    {
                        objCrypto.Write(byInput, 0, byInput.Length);
                    }
                    return objStream.ToArray();
                }
            }
        }
    }
}
