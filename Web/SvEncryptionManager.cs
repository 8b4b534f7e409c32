/*
 * AES-encrypts text to Base64 under a key and IV derived once from fixed strings, and Decrypt
 * reverses it. Both go through Transform, and empty, non-Base64 or undecryptable input yields ""
 * instead of an exception.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace EncryptionManager
{
    // Deterministic, reversible password encryption: the login procedures compare the stored
    // value with Encrypt(typed password), and PatientMaster shows Decrypt(stored) back.
    public class SvEncryptionManager
    {
        /// <summary>
        /// SHA-256 yields 32 bytes, so AES runs with a 256-bit key.
        /// </summary>
        static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("VetHospital.SvEncryptionManager.Key"));
        /// <summary>
        /// MD5 yields 16 bytes, the IV size that AES requires.
        /// </summary>
        static readonly byte[] IV = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("VetHospital.SvEncryptionManager.IV"));

        static byte[] Transform(byte[] data, bool encrypt)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.IV = IV;
                ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor();
                // With the default CBC mode and PKCS7 padding, 5 input bytes encrypt to 16 and 16
                // bytes encrypt to 32. Bad padding on decryption throws CryptographicException.
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }

        public static string Encrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            return Convert.ToBase64String(Transform(Encoding.UTF8.GetBytes(text), true));
        }

        public static string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
                return "";
            try
            {
                return Encoding.UTF8.GetString(Transform(Convert.FromBase64String(cipherText), false));
            }
            catch (FormatException) { return ""; }
            catch (CryptographicException) { return ""; }
        }
    }
}
