/*
 * Encrypts and decrypts strings with AES in CBC mode, producing and accepting Base64 text; the
 * overloads without a key use the built-in default key. Both directions turn the key string into a
 * 32-byte AES key by hashing its UTF-16 bytes with SHA-256, and both pair it with the same fixed
 * 16-byte IV, so text encrypted here only decrypts with the same key string.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace Landeno.EecLabelGenerator.Impl.Pdf
{
    internal static class AesCrypt
    {
        private const string DefaultKey = "<default-encryption-key>";

        /// <summary>
        /// Both directions share this fixed IV, so changing it makes every earlier ciphertext
        /// undecryptable.
        /// </summary>
        private static readonly byte[] _iv = { 23, 162, 67, 186, 111, 206, 38, 59, 146, 118, 72, 25, 157, 250, 108, 2 };

        /// <summary>
        /// Returns the 32-byte SHA-256 digest, which matches the 256-bit key size set on the
        /// cipher.
        /// </summary>
        private static byte[] Sha256Hash(byte[] input)
        {
            SHA256 sh256 = new SHA256Managed();
            sh256.ComputeHash(input);
            return sh256.Hash;
        }

        public static string Decrypt(string cipherText)
        {
            return Decrypt(cipherText, DefaultKey);
        }

        public static string Decrypt(string cipherText, string privateKey)
        {
            byte[] decryptBytes;
            using (var myRijndael = new RijndaelManaged())
            {
                myRijndael.Mode = CipherMode.CBC;
                myRijndael.KeySize = 256;

                // Invalid Base64 throws FormatException here, before the try below, so it is not
                // turned into a SecurityException.
                byte[] inputValue = Convert.FromBase64String(cipherText);
                using (var ms = new MemoryStream(inputValue))
                {
                    byte[] encryptedEncoded = Encoding.Unicode.GetBytes(privateKey);
                    encryptedEncoded = Sha256Hash(encryptedEncoded);
                    using (var cs = new CryptoStream(ms, myRijndael.CreateDecryptor(encryptedEncoded, _iv), CryptoStreamMode.Read))
                    {
                        // The plaintext is never longer than the ciphertext, so this buffer fits
                        // it and its unused tail stays zero. For example, 5 characters encrypt to
                        // 10 UTF-16 bytes padded to 16, so Read fills 10 of the 16 bytes.
                        decryptBytes = new byte[inputValue.Length];
                        try
                        {
                            cs.Read(decryptBytes, 0, decryptBytes.Length);
                        }
                        catch
                        {
                            // Any read failure, such as bad padding from a wrong key, surfaces as
                            // this exception.
                            throw new SecurityException("Wrong Password");
                        }
                        finally
                        {
                            ms.Close();
                            cs.Close();
                        }
                    }
                }
            }
            // Strips the zero tail: in the example, the 6 leftover bytes decode to three '\0'
            // characters. A plaintext that itself ends in '\0' loses those characters too.
            return Encoding.Unicode.GetString(decryptBytes).TrimEnd('\0');
        }

        public static string Encrypt(string plainText)
        {
            return Encrypt(plainText, DefaultKey);
        }

        public static string Encrypt(string plainText, string privateKey)
        {
            var UE = new UnicodeEncoding();
            byte[] encrypt;
            using (var myRijndael = new RijndaelManaged())
            {
                myRijndael.Mode = CipherMode.CBC;
                myRijndael.KeySize = 256;

                using (var ms = new MemoryStream())
                {
                    byte[] initVectorBytes = Encoding.Unicode.GetBytes(privateKey);
                    initVectorBytes = Sha256Hash(initVectorBytes);

                    using (var cs = new CryptoStream(
                        ms,
                        myRijndael.CreateEncryptor(initVectorBytes, _iv),
                        CryptoStreamMode.Write))
                    {
                        byte[] inputValue = UE.GetBytes(plainText);
                        cs.Write(inputValue, 0, inputValue.Length);
                        // Writes the final padded block; without it, the last partial block would
                        // be missing from ms.
                        cs.FlushFinalBlock();
                        // This is read after the flush so that the buffer holds the complete
                        // ciphertext.
                        encrypt = ms.ToArray();
                        cs.Close();
                    }
                }
            }
            return Convert.ToBase64String(encrypt);
        }
    }
}
