using System;
using System.Linq;
using System.Text;

using System.IO;
using System.Security.Cryptography;

namespace CryptLib
{
    // AES-256-CBC with PKCS7 padding. The key is the key string's 32 UTF-8 bytes, the IV the first
    // 16 UTF-8 bytes of the iv string, zero-padded. "Mix" texts and files carry keyNum and ivIndex
    // in a plain "keyNum:ivIndex" header in front of the ciphertext.
    public class AESCryptLib
    {
        /// <summary>
        /// The hex digest is 64 characters, so len runs from 0 to 64 and a larger value throws
        /// ArgumentOutOfRangeException. With len 32 the 32 ASCII hex characters become exactly the
        /// 32 UTF-8 key bytes that crypt requires.
        /// </summary>
        public static string SHA256(string text, int len)
        {
            return new AESCryptLib().SHA256(text).Substring(0, len);
        }

        public string SHA256(string text)
        {
            byte[] hash = System.Security.Cryptography.SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(text));
            // BitConverter gives "AB-CD-..." in upper case. Dropping the dashes and lowering gives
            // 64 lowercase hex characters for the 32 hash bytes.
            return BitConverter.ToString(hash).Replace("-", "").ToLower();
        }

        public string encrypt(string plainText, string key, string iv)
        {
            try
            {
                return Convert.ToBase64String(crypt(Encoding.UTF8.GetBytes(plainText), key, iv, true));
            }
            catch (Exception)
            {
                // Every failure, such as a wrong key length or bad Base64, comes back as "".
                // Callers treat "" as the only failure signal.
                return "";
            }
        }

        public string decrypt(string encText, string key, string iv)
        {
            try
            {
                return Encoding.UTF8.GetString(crypt(Convert.FromBase64String(encText), key, iv, false));
            }
            catch (Exception)
            {
                // An empty plaintext also decrypts to "", so callers cannot tell it apart from a
                // failed decrypt.
                return "";
            }
        }

        public string encryptMix(string plainText, string key, string iv, int keyNum, int ivIndex)
        {
            string strEncText = encrypt(plainText, key, iv);
            if ("".Equals(strEncText))
            {
                return "";
            }
            // ivIndex can be negative, as in "3:-12345:<base64>". Base64 never contains ':', so
            // the last ':' always ends the header.
            return keyNum + ":" + ivIndex + ":" + strEncText;
        }

        public string decryptMix(string encText, string key, string iv)
        {
            // With no ':' at all, LastIndexOf gives -1 and the whole text is decrypted. Plain
            // encrypt output is therefore accepted too.
            return decrypt(encText.Substring(encText.LastIndexOf(':') + 1), key, iv);
        }

        public string[] getKeyIv(string encText)
        {
            // A text without two ':' separated parts yields fewer than two entries, and callers
            // that read index 1 then throw.
            return encText.Split(':').Take(2).ToArray();
        }

        public bool encryptFile(string inFilePath, string outFilePath, string key, string iv)
        {
            return cryptFile(inFilePath, outFilePath, key, iv, true, "", false);
        }

        public bool decryptFile(string inFilePath, string outFilePath, string key, string iv)
        {
            return cryptFile(inFilePath, outFilePath, key, iv, false, "", false);
        }

        public bool encryptFileMix(string inFilePath, string outFilePath, string key, string iv, int keyNum, int ivIndex)
        {
            // The header ends in '\n' so getFileKeyIv can read it back as the first line of an
            // otherwise binary file.
            return cryptFile(inFilePath, outFilePath, key, iv, true, keyNum + ":" + ivIndex + "\n", false);
        }

        public string[] getFileKeyIv(string inFilePath)
        {
            return getKeyIv(File.ReadLines(inFilePath).First());
        }

        public bool decryptFileMix(string inFilePath, string outFilePath, string key, string iv)
        {
            return cryptFile(inFilePath, outFilePath, key, iv, false, "", true);
        }

        // header is written in front of the result; with skipHeader the input's header line is left out
        private bool cryptFile(string inFilePath, string outFilePath, string key, string iv, bool isEncrypt, string header, bool skipHeader)
        {
            try
            {
                byte[] data = File.ReadAllBytes(inFilePath);
                if (skipHeader)
                {
                    // The header holds only digits, ':' and '-', so its '\n' is the first one in
                    // the file. With no '\n', IndexOf gives -1 and Skip(0) keeps every byte.
                    data = data.Skip(Array.IndexOf(data, (byte)'\n') + 1).ToArray();
                }
                byte[] result = crypt(data, key, iv, isEncrypt);
                File.WriteAllBytes(outFilePath, Encoding.ASCII.GetBytes(header).Concat(result).ToArray());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private byte[] crypt(byte[] data, string key, string iv, bool isEncrypt)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            if (keyBytes.Length != 32)
            {
                // The count is in UTF-8 bytes, so a non-ASCII character uses two or more of the
                // 32.
                throw new CryptographicException("AES-256 needs a 32-byte key");
            }
            byte[] ivBytes = new byte[16];
            byte[] ivText = Encoding.UTF8.GetBytes(iv);
            // IV text longer than 16 bytes is cut to 16, and shorter text is padded with zero
            // bytes.
            Array.Copy(ivText, ivBytes, Math.Min(ivText.Length, 16));

            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                ICryptoTransform transform = isEncrypt ? aes.CreateEncryptor(keyBytes, ivBytes) : aes.CreateDecryptor(keyBytes, ivBytes);
                // PKCS7 always adds padding: 20 bytes encrypt to 32 and 32 bytes to 48. Wrong
                // padding on decrypt throws CryptographicException, which the callers catch.
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }
    }
}
