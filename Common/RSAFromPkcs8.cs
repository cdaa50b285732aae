using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Common
{
    /// <summary>RSA encryption with a public key in PEM (SubjectPublicKeyInfo) form.</summary>
    public static class RSAFromPkcs8
    {
        /// <summary>Encrypts data (PKCS#1 v1.5) and returns it in Base64.</summary>
        public static string encryptData(string data, string publicKey, string charset)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportParameters(ReadPublicKey(publicKey));
                // false selects PKCS#1 v1.5 padding, which caps data at the modulus length minus
                // 11 bytes, e.g. 245 for a 2048-bit key.
                return Convert.ToBase64String(rsa.Encrypt(Encoding.GetEncoding(charset).GetBytes(data), false));
            }
        }

        /// <summary>SEQUENCE { SEQUENCE { algorithm }, BIT STRING { SEQUENCE { modulus, exponent } } }</summary>
        private static RSAParameters ReadPublicKey(string pem)
        {
            // PEM armor, literal \n sequences and whitespace are stripped before Base64 decoding.
            byte[] der = Convert.FromBase64String(Regex.Replace(pem, @"-----[^-]+-----|\\n|\s", ""));
            using (BinaryReader reader = new BinaryReader(new MemoryStream(der)))
            {
                Expect(reader, 0x30); ReadLength(reader);
                // The algorithm identifier is skipped unread.
                Expect(reader, 0x30); reader.ReadBytes(ReadLength(reader));
                // The byte after the BIT STRING length is its unused-bits count.
                Expect(reader, 0x03); ReadLength(reader); reader.ReadByte();
                Expect(reader, 0x30); ReadLength(reader);
                return new RSAParameters { Modulus = ReadInteger(reader), Exponent = ReadInteger(reader) };
            }
        }

        private static void Expect(BinaryReader reader, byte tag)
        {
            if (reader.ReadByte() != tag) throw new CryptographicException("not a public key");
        }

        private static int ReadLength(BinaryReader reader)
        {
            int length = reader.ReadByte();
            // Short form is below 0x80; otherwise the low bits count the big-endian length bytes
            // that follow, e.g. 82 01 0F gives 271.
            if (length < 0x80) return length;
            int value = 0;
            for (int i = length & 0x7f; i > 0; i--) value = (value << 8) | reader.ReadByte();
            return value;
        }

        private static byte[] ReadInteger(BinaryReader reader)
        {
            Expect(reader, 0x02);
            byte[] value = reader.ReadBytes(ReadLength(reader));
            int skip = 0;
            while (skip < value.Length - 1 && value[skip] == 0) skip++;
            byte[] result = new byte[value.Length - skip];
            Array.Copy(value, skip, result, 0, result.Length);
            return result;
        }
    }
}
