/*
 * Stores encrypted key/value pairs through PersistentData, so they also get its environment
 * prefix. Set methods turn the value into text, encrypt both key and value and save the Base64
 * ciphertext as a string. Get methods encrypt the key, test for it, load and decrypt the text and
 * parse it back. A missing key returns the caller's default. An unparsable number returns 0.
 * Encryption is deterministic, which is what lets an encrypted key name find its stored entry
 * again.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace LpClient.Utility.Generic
{
    /// <summary>
    /// Provides the ability to save piece of data to the phone's local storage
    /// that is encrypted so nobody can view the values and thus cheat or view
    /// data that doesn't belong to them.
    /// 
    /// The only way to view the data is by hooking into Unity and decrypting
    /// using the keys provided.
    /// </summary>
    public class SecurePlayerPrefs
    {
        private static readonly string PasswordHash = "YOUR_PASSWORD";
        private static readonly string SaltKey = "YOUR_SALT_KEY";
        private static readonly string VIKey = "YOUR_IV_16CHARS_";

        /// <summary>
        /// Deletes all PlayerPrefs including unsecured PlayerPrefs
        /// </summary>
        public static void DeleteAll()
        {
            PersistentData.DeleteAll();
        }

        public static void DeleteKey(string key)
        {
            // HasKey encrypts the key a second time. Deleting a missing key does nothing.
            if (HasKey(key))
            {
                PersistentData.DeleteKey(Encrypt(key));
            }
        }

        public static float GetFloat(string key)
        {
            // A missing key reads as 0.
            return GetFloat(key, 0.0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            float result = defaultValue;
            if (HasKey(key))
            {
                string encryptedInt = PersistentData.LoadData<string>(Encrypt(key));
                result = DecryptToFloat(encryptedInt);
            }

            return result;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int result = defaultValue;
            if (HasKey(key))
            {
                string encryptedInt = PersistentData.LoadData<string>(Encrypt(key));
                result = DecryptToInt(encryptedInt);
            }

            return result;
        }

        public static string GetString(string key)
        {
            // A missing key reads as null.
            return GetString(key, null);
        }

        public static string GetString(string key, string defaultValue)
        {
            string result = defaultValue;
            if (HasKey(key))
            {
                string encryptedInt = PersistentData.LoadData<string>(Encrypt(key));
                result = Decrypt(encryptedInt);
            }

            return result;
        }

        public static bool HasKey(string key)
        {
            return PersistentData.HasKey(Encrypt(key));
        }

        public static void Save()
        {
            PersistentData.SaveDataChanges();
        }

        public static void SetFloat(string key, float value)
        {
            PersistentData.SaveData(Encrypt(key), Encrypt(value));
        }

        public static void SetInt(string key, int value)
        {
            PersistentData.SaveData(Encrypt(key), Encrypt(value));
        }

        public static void SetString(string key, string value)
        {
            PersistentData.SaveData(Encrypt(key), Encrypt(value));
        }

        private static string Encrypt(int number)
        {
            // Plain integer text with no separators, e.g. 21312 becomes "21312" and -5 becomes
            // "-5".
            return Encrypt(number.ToString("0"));
        }

        private static string Encrypt(float number)
        {
            // Round-trip format, so the parsed float equals the saved one. Both this formatting
            // and the parse in DecryptToFloat use the current culture.
            return Encrypt(number.ToString("R"));
        }

        private static string Encrypt(string plainText)
        {
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            // 256/8 gives a 32-byte key. It is derived again on every call from the same password
            // and salt, so it always comes out the same.
            byte[] keyBytes = new Rfc2898DeriveBytes(PasswordHash,
                Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256/8);
            // With the default 128-bit block, the IV must be 16 ASCII bytes. Zero padding fills
            // the last block with zero bytes instead of padding-length bytes.
            var symmetricKey = new RijndaelManaged() {Mode = CipherMode.CBC, Padding = PaddingMode.Zeros};
            ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, Encoding.ASCII.GetBytes(VIKey));

            byte[] cipherTextBytes;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                    // FlushFinalBlock writes the padded last block before the buffer is read.
                    // Example: "hello world" is 11 bytes, padded to 16, giving 24 Base64
                    // characters.
                    cryptoStream.FlushFinalBlock();
                    cipherTextBytes = memoryStream.ToArray();
                    cryptoStream.Close();
                }
                memoryStream.Close();
            }

            return Convert.ToBase64String(cipherTextBytes);
        }

        private static int DecryptToInt(string encryptedText)
        {
            string decryptedString = Decrypt(encryptedText);
            int result = 0;
            // A failed parse returns 0, so undecodable text reads as zero rather than throwing.
            if (Int32.TryParse(decryptedString, out result))
            {
                return result;
            }
            return 0;
        }

        private static float DecryptToFloat(string encryptedText)
        {
            string decryptedString = Decrypt(encryptedText);
            float result = 0;
            if (Single.TryParse(decryptedString, out result))
            {
                return result;
            }
            return 0;
        }

        private static string Decrypt(string encryptedText)
        {
            // Text that isn't valid Base64 makes this throw a FormatException.
            byte[] encryptedTextBytes = Convert.FromBase64String(encryptedText);
            byte[] keyBytes = new Rfc2898DeriveBytes(PasswordHash,
                Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256/8);
            var symmetricKey = new RijndaelManaged() {Mode = CipherMode.CBC, Padding = PaddingMode.Zeros};

            ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, Encoding.ASCII.GetBytes(VIKey));

            var memoryStream = new MemoryStream(encryptedTextBytes);
            var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
            // Zero padding never makes plaintext longer than the ciphertext, so this buffer is
            // large enough.
            var plainTextBytes = new byte[encryptedTextBytes.Length];
            int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
            memoryStream.Close();
            cryptoStream.Close();
            // Strips the zero padding. A stored string that itself ended in '\0' characters loses
            // them too.
            return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray());
        }
    }
}
