/*
 * Encrypts strings to Base64 text with AES and decrypts that text back. Each call rebuilds the
 * same key and IV from a fixed seed and the UTF-8 bytes of a fixed salt string using
 * Rfc2898DeriveBytes (PBKDF2). The output is therefore deterministic: equal input gives equal
 * ciphertext, and Decrypt_AES only reverses text made by Encrypt_AES. No state is shared between
 * calls except the two strings set in the static constructor.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Common
{
    public static class Aes
    {
        public static string Encrypt_AES(string input)
        {
            byte[] clearBytes = Encoding.UTF8.GetBytes(input);
            byte[] saltBytes = Encoding.UTF8.GetBytes(GlobalPassWord);
            AesManaged aes = new AesManaged();
            Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(seed, saltBytes);
            // For AesManaged these choose a 128-bit block and a 256-bit key, so 32 key bytes and
            // then 16 IV bytes are drawn.
            aes.BlockSize = aes.LegalBlockSizes[0].MaxSize;
            aes.KeySize = aes.LegalKeySizes[0].MaxSize;
            // The key must be drawn before the IV, and Decrypt_AES draws in the same order;
            // changing the order in only one method breaks round-tripping.
            aes.Key = rfc2898DeriveBytes.GetBytes(aes.KeySize / 8);
            aes.IV = rfc2898DeriveBytes.GetBytes(aes.BlockSize / 8);
            ICryptoTransform encryptor = aes.CreateEncryptor();
            MemoryStream stream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(stream, encryptor, CryptoStreamMode.Write);
            cryptoStream.Write(clearBytes, 0, clearBytes.Length);
            // Closing flushes the final padded block into the memory stream, so the stream is read
            // only after this.
            cryptoStream.Close();
            var result = Convert.ToBase64String(stream.ToArray());
            return result;
        }

        public static string Decrypt_AES(string input)
        {
            // Real ciphertext is at least one 16-byte block, which is 24 Base64 characters, so
            // input this short returns an empty string; longer text that is not valid Base64
            // throws FormatException.
            if (input.Length <= 10) return "";
            byte[] text = Convert.FromBase64String(input);
            byte[] saltBytes = Encoding.UTF8.GetBytes(GlobalPassWord);
            AesManaged aes = new AesManaged();
            Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(seed, saltBytes);
            aes.BlockSize = aes.LegalBlockSizes[0].MaxSize;
            aes.KeySize = aes.LegalKeySizes[0].MaxSize;
            aes.Key = rfc2898DeriveBytes.GetBytes(aes.KeySize / 8);
            aes.IV = rfc2898DeriveBytes.GetBytes(aes.BlockSize / 8);
            ICryptoTransform decryptor = aes.CreateDecryptor();
            MemoryStream stream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(stream, decryptor, CryptoStreamMode.Write);
            cryptoStream.Write(text, 0, text.Length);
            // Closing removes the padding; a wrong key or corrupted data can throw a
            // CryptographicException here.
            cryptoStream.Close();
            byte[] decryptBytes = stream.ToArray();
            string result = Encoding.UTF8.GetString(decryptBytes, 0, decryptBytes.Length);
            return result;
        }
        private static string GlobalPassWord;
        private static string seed;
        static Aes()
        {
            GlobalPassWord = "1234567890123456";

            seed = "FC9BE899-6AD4-49EF-8053-18FE3ED01774";
        }
    }
}
