// Stand-in for the maker's licence library (namespace Decryption), which is not available here.
// It has only the members the suite calls. It accepts no key: Valid and Upgradable stay false
// whatever key file it reads, so the programs stay in their 30-day trial. It holds no decoder for
// the product's hidden strings. EncryptionHelper does encrypt, with AES, because profiles keep
// their zip passwords with it.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Decryption
{
    public class LManager
    {
        /// <summary>
        /// Name of the key file in the app-data folder.
        /// </summary>
        public static string GetFileName()
        {
            return "Licence.key";
        }

        /// <summary>
        /// Name of the upgrade key file in the app-data folder.
        /// </summary>
        public static string GetUpgradeFileName()
        {
            return "LicenceUpgrade.key";
        }
    }

    /// <summary>
    /// The product ids that count for each licence tier.
    /// </summary>
    public class IdInfo
    {
        public string[] PID_Demo_30_Days { get; set; }
        public string[] PID_LifeTime { get; set; }
        public string[] PID_Standard { get; set; }
        public string[] PID_Users_5 { get; set; }
        public string[] PID_Users_10 { get; set; }
        public string[] PID_Users_15 { get; set; }
        public string[] PID_Users_20 { get; set; }
        public string[] PID_Users_25 { get; set; }
        public string[] PID_Users_100 { get; set; }
        public string[] PID_Site { get; set; }
        public string[] PID_Enterprise { get; set; }
    }

    public class StringEventArgs : EventArgs
    {
        public string Key { get; set; }
    }

    public static class Cryptography
    {
        public static byte[] GetBytesFromHexString(string hex)
        {
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            return bytes;
        }

        /// <summary>
        /// Not part of the stand-in. Only reached for a valid key, which it never accepts.
        /// </summary>
        public static string DecryptFromByteArray(byte[] data, string key)
        {
            throw new NotSupportedException("The licence library's decoder is not part of this stand-in.");
        }
    }

    /// <summary>
    /// Encrypts a string with a key string: AES-256 (CBC) with the SHA-256 of the key and a random
    /// IV in front of the data, as base64. An empty text stays empty.
    /// </summary>
    public static class EncryptionHelper
    {
        public static string Encrypt(string plainText, string key)
        {
            if (string.IsNullOrEmpty(plainText))
                return "";

            using (Aes aes = CreateAes(key))
            using (var output = new MemoryStream())
            {
                output.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(plainText);
                    crypto.Write(data, 0, data.Length);
                }
                return Convert.ToBase64String(output.ToArray());
            }
        }

        public static string Decrypt(string cipherText, string key)
        {
            if (string.IsNullOrEmpty(cipherText))
                return "";

            byte[] data = Convert.FromBase64String(cipherText);
            using (Aes aes = CreateAes(key))
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (var crypto = new CryptoStream(new MemoryStream(data, iv.Length, data.Length - iv.Length), aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(crypto, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private static Aes CreateAes(string key)
        {
            Aes aes = Aes.Create();
            using (var sha = SHA256.Create())
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? ""));
            return aes;
        }
    }
}

namespace Decryption.Version2
{
    /// <summary>
    /// Licence manager: reads the key files and reports the licence state and the trial days.
    /// </summary>
    public class LManager2 : LManager
    {
        public bool Valid { get; protected set; }

        public bool Upgradable { get; protected set; }

        public IdInfo FullIdInfo { get; } = new IdInfo();

        public IdInfo UpgradeIdInfo { get; } = new IdInfo();

        public DateTime ReleaseDate { get; set; }

        /// <summary>
        /// Raised with every key that ParseFileContent reads.
        /// </summary>
        public event EventHandler<StringEventArgs> OnFileRead;

        /// <summary>
        /// Reads the key files in directory and raises OnFileRead for each. No key is accepted:
        /// Valid and Upgradable are false afterwards.
        /// </summary>
        public void ParseFileContent(string directory)
        {
            Valid = false;
            Upgradable = false;

            foreach (string fileName in new[] { GetFileName(), GetUpgradeFileName() })
            {
                string path = Path.Combine(directory, fileName);
                if (File.Exists(path))
                    OnFileRead?.Invoke(this, new StringEventArgs { Key = File.ReadAllText(path).Trim() });
            }
        }

        /// <summary>
        /// Whole days from the first installation date given for appName to today (0 for a date in
        /// the future). The earliest date is kept in a per-user file, because under Mono a file's
        /// creation time (which the caller passes) moves with each write.
        /// </summary>
        public int GetDaysUsed(string appName, DateTime installationDate, bool b)
        {
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Ixvidex Software", appName + ".installed");
            if (File.Exists(file) && long.TryParse(File.ReadAllText(file), out long ticks) && ticks < installationDate.Ticks)
                installationDate = new DateTime(ticks);
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, installationDate.Ticks.ToString());
            }
            return Math.Max(0, (DateTime.Today - installationDate.Date).Days);
        }
    }
}
