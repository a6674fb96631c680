/*
 * Encrypts and decrypts strings with AES, using a key and IV derived from a password, and produces
 * lowercase hex MD5 digests. The public string methods derive a 32-byte key and a 16-byte IV with
 * Rfc2898DeriveBytes (1000 iterations), run the private byte-level helpers, and convert the
 * ciphertext to and from Base64. The single-argument overloads use the password given to the
 * constructor. The IV is not stored with the ciphertext, so decryption works only when the same
 * password, salt and iteration count re-create the same key and IV.
 */
using System.Text;
using Engine.PluginWrappers.SecurityData.Interfaces;
using System;
using System.IO;
using System.Security.Cryptography;

namespace Engine.PluginWrappers.SecurityData.Controllers
{
    public class EncryptController : IEncryptController
    {
        /// <summary>
        /// Fixed salt shared by encryption and decryption. Changing it makes every previously
        /// encrypted string undecryptable.
        /// </summary>
        private static readonly byte[] Salt = {0, 0, 0, 0, 0, 0, 0, 0};
        /// <summary>
        /// Appended as decimal text to the input of GetSaltMD5.
        /// </summary>
        private static readonly int SaltHash = 42;
        
        /// <summary>
        /// In bits; divided by 8 it gives the 32-byte key length.
        /// </summary>
        public const int KeySize = 256;
        /// <summary>
        /// In bits; divided by 8 it gives the 16-byte IV length, which is one AES block.
        /// </summary>
        public const int BlockSize = 128;
        
        private readonly string _password;
        
        public EncryptController(string password)
        {
            _password = password;
        }
        
        public string EncryptString(string original)
        {
            return EncryptString(original, _password);
        }

        public string DecryptString(string encrypt)
        {
            return DecryptString(encrypt, _password);
        }

        public string EncryptString(string original, string password)
        {
            using (var aesAlg = Aes.Create())
            {
                aesAlg.KeySize = KeySize;
                aesAlg.BlockSize = BlockSize;                
                

                
                // The UTF-8 bytes of the password seed the derivation. A null password makes
                // GetBytes throw.
                byte[] bytes = Encoding.UTF8.GetBytes (password);
                var deriveBytes = new Rfc2898DeriveBytes(bytes, Salt, 1000);
                
                // The key and IV come from consecutive reads of one derivation stream: first 32
                // bytes, then the next 16. DecryptString must use the same order and byte counts,
                // or it derives a different key and IV.
                aesAlg.Key = deriveBytes.GetBytes(aesAlg.KeySize / 8);
                aesAlg.IV = deriveBytes.GetBytes(aesAlg.BlockSize / 8);

                byte[] encrypted = EncryptStringToBytes_Aes(original, aesAlg.Key, aesAlg.IV);
                // Base64 lets the ciphertext be stored as text; DecryptString reverses it.
                return Convert.ToBase64String(encrypted);
            }
        }
        
        public string DecryptString(string encrypt, string password)
        {
            using (var aesAlg = Aes.Create())
            {
                aesAlg.KeySize = KeySize;
                aesAlg.BlockSize = BlockSize;                

                byte[] bytes = Encoding.UTF8.GetBytes (password);
                var deriveBytes = new Rfc2898DeriveBytes(bytes, Salt, 1000);
                
                aesAlg.Key = deriveBytes.GetBytes(aesAlg.KeySize / 8);
                aesAlg.IV = deriveBytes.GetBytes(aesAlg.BlockSize / 8);

                // Invalid Base64 makes FromBase64String throw a FormatException.
                byte[] encrypted = Convert.FromBase64String(encrypt);
                return DecryptStringFromBytes_Aes(encrypted, aesAlg.Key, aesAlg.IV);
            }
        }

        /// <summary>
        /// Возвращает MD5-хеш строки
        /// </summary>
        /// <param name="input">Строка для хеширования</param>
        /// <returns>Хеш в виде hex-строки</returns>
        public string GetMD5(string input)
        {
            using (var md5 = MD5.Create())
            {
                byte[] inputBytes = Encoding.UTF8.GetBytes(input);
                byte[] hashBytes = md5.ComputeHash(inputBytes);

                var sb = new StringBuilder();
                // Each of the 16 digest bytes becomes two lowercase hex digits, giving a
                // 32-character string.
                for (int i = 0; i < hashBytes.Length; i++) sb.Append(hashBytes[i].ToString("x2"));
                return sb.ToString();
            }
        }
        
        /// <summary>
        /// Возвращает MD5-хеш строки с солью
        /// </summary>
        /// <param name="input">Строка для хеширования</param>
        /// <returns>Хеш в виде hex-строки</returns>
        public string GetSaltMD5(string input)
        {
            using (var md5 = MD5.Create())
            {
                // The int is appended as text, so "abc" is hashed as "abc42".
                byte[] inputBytes = Encoding.UTF8.GetBytes(input + SaltHash);
                byte[] hashBytes = md5.ComputeHash(inputBytes);

                var sb = new StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++) sb.Append(hashBytes[i].ToString("x2"));
                return sb.ToString();
            }
        }
        
        private byte[] EncryptStringToBytes_Aes(string plainText, byte[] Key, byte[] IV)
        {
            // An empty plaintext is rejected like a null one, so encrypting "" throws
            // ArgumentNullException.
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException("plainText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("IV");
            byte[] encrypted;
            // Create an Aes object
            // with the specified key and IV.
            using (var aesAlg = Aes.Create())
            {
                // Assigning a 32-byte Key switches this fresh Aes instance to 256 bits. Mode and
                // padding stay at the library defaults (CBC with PKCS7), which the decryptor also
                // uses.
                aesAlg.Key = Key;
                aesAlg.IV = IV;

                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = aesAlg.CreateEncryptor();

                // Create the streams used for encryption.
                using (var msEncrypt = new MemoryStream())
                {
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (var swEncrypt = new StreamWriter(csEncrypt))
                        {
                            //Write all data to the stream.
                            swEncrypt.Write(plainText);
                        }
                        // This read must come after the writer's using block ends. Disposing the
                        // writer flushes and closes the CryptoStream, which writes the final
                        // padded block; reading earlier would lose that block.
                        // MemoryStream.ToArray still works after the stream is closed.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }

            // Return the encrypted bytes from the memory stream.
            return encrypted; 
        }

        private string DecryptStringFromBytes_Aes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length <= 0)
                throw new ArgumentNullException("cipherText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("IV");
            string plaintext = null;

            // Create an Aes object
            // with the specified key and IV.
            using (var aesAlg = Aes.Create())
            {
                aesAlg.Key = Key;
                aesAlg.IV = IV;

                // Create a decryptor to perform the stream transform.
                ICryptoTransform decryptor = aesAlg.CreateDecryptor();

                // Create the streams used for decryption.
                using (var msDecrypt = new MemoryStream(cipherText))
                {
                    // Decrypts while reading. A wrong key or corrupted input can make the read
                    // throw a CryptographicException.
                    using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        // By default StreamReader decodes the decrypted bytes as UTF-8, which
                        // matches the writer's default encoding.
                        using (var srDecrypt = new StreamReader(csDecrypt))
                        {
                            // Read the decrypted bytes from the decrypting stream
                            // and place them in a string.
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }

            return plaintext;
        }
    }
}
