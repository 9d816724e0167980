/*
 * Symmetric encryption keyed by a pass code. The constructor derives a 32-byte key and a 16-byte
 * IV from the pass code and a fixed salt, and both Encrypt and Decrypt throw
 * InvalidCryptographerException unless that derivation took place. Encrypt turns bytes into cipher
 * bytes, and Decrypt turns cipher bytes back into text. TokenCryptographer and
 * MessageCryptographer build on this class.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace FTM.Services
{

    public class InvalidCryptographerException : Exception
    {
        public InvalidCryptographerException()
            : base()
        {

        }
    }

    public class Cryptographer
    {
        private Rijndael cryptoService;

        private const int CryptoServiceIVSize = 16;
        private const int CryptoServiceKeySize = 32;
        private const string PasswordTokenSalt = "-- Family Tree Maker Tokens --";

        /// <summary>
        /// A null pass code leaves cryptoService null, so IsValid is false. TokenHeader checks
        /// IsValid and skips encryption in that case instead of calling Encrypt.
        /// </summary>
        protected Cryptographer(byte[] passCode)
        {
            if (passCode != null)
            {
                byte[] passcode = new byte[passCode.Length];

                for (int i = 0; i < passCode.Length; i++)
                {
                    passcode[i] = passCode[i];
                }

                // The key and then the IV are drawn in that order from the same derivation, so a
                // given pass code always yields the same pair. Swapping the two GetBytes calls
                // would make new output unreadable by peers that use the existing order.
                using (PasswordDeriveBytes password = new PasswordDeriveBytes(passcode, Cryptographer.GetBytes(PasswordTokenSalt)))
                {
                    cryptoService = Rijndael.Create();
                    cryptoService.Key = password.GetBytes(CryptoServiceKeySize);
                    cryptoService.IV = password.GetBytes(CryptoServiceIVSize);
                    cryptoService.Padding = PaddingMode.ISO10126;
                }
            }
        }

        public string Decrypt(byte[] value)
        {
            if (!IsValid)
            {
                throw new InvalidCryptographerException();
            }

            string decryptedValue = null;

            try
            {
                // StreamReader decodes the decrypted bytes as text (UTF-8 unless a byte-order mark
                // says otherwise), so Decrypt only round-trips values that were encoded text
                // before Encrypt.
                using (StreamReader reader = new StreamReader(new CryptoStream(new MemoryStream(value), cryptoService.CreateDecryptor(), CryptoStreamMode.Read)))
                {
                    decryptedValue = reader.ReadToEnd();
                }
            }
            catch (CryptographicException)
            {
                throw new Exception();
            }

            return decryptedValue;
        }

        public byte[] Encrypt(byte[] value)
        {
            if (!IsValid)
            {
                throw new InvalidCryptographerException();
            }

            MemoryStream stream = new MemoryStream();

            using (CryptoStream csWriter = new CryptoStream(stream, cryptoService.CreateEncryptor(), CryptoStreamMode.Write))
            {
                csWriter.Write(value, 0, value.Length);
                // FlushFinalBlock writes the last padded block before ToArray is called. Without
                // it the returned bytes would miss that block and Decrypt would fail on them.
                csWriter.FlushFinalBlock();

                stream.Seek(0, SeekOrigin.Begin);

                return stream.ToArray();
            }
        }

        protected static byte[] GetBytes(string value)
        {
            return UTF8Encoding.UTF8.GetBytes(value);
        }

        public bool IsValid
        {
            get
            {
                return (cryptoService != null);
            }
        }
    }
}
