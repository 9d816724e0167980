/*
 * Reads a file layout produced by StreamEncryptor. It first reads a length-prefixed header,
 * decrypts it with the supplied RSA private key blob, and splits the result into a 16-byte AES key
 * and the IV that follows. It then AES-decrypts the rest of the same stream, GZip-decompresses it
 * when compressed is true, and writes the plain bytes to destFileName, which is created or
 * overwritten.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Security.Cryptography;

namespace FTM.Shared.Encryption
{
    public class StreamDecryptor
    {
        public static void Decrypt(
            Stream encryptedStream,
            string destFileName,
            byte[] privateKey,
            bool compressed)
        {
            // rehydrate the AES Crypto Service Provider
            byte[] key = null;
            byte[] iv = null;
            // leaveOpen is true so encryptedStream stays open, letting the AES stage continue
            // reading right after the header.
            using (BinaryReader br = new BinaryReader(encryptedStream, Encoding.UTF8, true))
            {
                // The header layout is an Int32 byte count followed by that many bytes of RSA
                // ciphertext.
                int length = br.ReadInt32();
                byte[] encryptedData = br.ReadBytes(length);
                byte[] decryptedData = DecryptDataByRSA(privateKey, encryptedData);
                // For a 32-byte decrypted header, bytes 0 to 15 become the key and bytes 16 to 31
                // become the IV.
                key = new byte[16];
                iv = new byte[decryptedData.Length - key.Length];
                Array.Copy(decryptedData, 0, key, 0, key.Length);
                Array.Copy(decryptedData, key.Length, iv, 0, iv.Length);
            }
            using (AesCryptoServiceProvider aesCryptoProvider = new AesCryptoServiceProvider())
            {
                aesCryptoProvider.Key = key;
                aesCryptoProvider.IV = iv;
                ICryptoTransform ct = aesCryptoProvider.CreateDecryptor();
                using (CryptoStream csEncrypt = new CryptoStream(encryptedStream, ct, CryptoStreamMode.Read))
                {
                    Stream gzipStream = null;
                    try
                    {
                        // The compressed flag must match the one the encryptor used. GZip wraps
                        // the decrypting stream so decompression happens after decryption.
                        if (compressed)
                        {
                            gzipStream = new GZipStream(csEncrypt, CompressionMode.Decompress);
                        }
                        else
                        {
                            gzipStream = csEncrypt;
                        }

                        using (BinaryReader binaryReader = new BinaryReader(gzipStream, Encoding.UTF8, true))
                        using (FileStream fileStream = new FileStream(destFileName, FileMode.Create))
                        {
                            // Copies in chunks of up to 1024 bytes until ReadBytes returns an
                            // empty array at the end of the stream.
                            byte[] next = binaryReader.ReadBytes(1024);
                            while (next.Length > 0)
                            {
                                fileStream.Write(next, 0, next.Length);
                                next = binaryReader.ReadBytes(1024);
                            }
                            fileStream.Flush();
                        }
                    }
                    finally
                    {
                        // When the data is uncompressed, gzipStream is the CryptoStream itself,
                        // and the enclosing using already disposes it.
                        if (compressed)
                        {
                            gzipStream.Dispose();
                        }
                    }
                }
            }
        }

        private static byte[] DecryptDataByRSA(byte[] privateRSAKey, byte[] data)
        {
            RSACryptoServiceProvider rsaCryptoProvider = new RSACryptoServiceProvider();
            rsaCryptoProvider.ImportCspBlob(privateRSAKey);
            // The true argument selects OAEP padding, the same mode StreamEncryptor uses to
            // encrypt the header.
            byte[] decryptedData = rsaCryptoProvider.Decrypt(data, true);
            rsaCryptoProvider.Dispose();
            return decryptedData;
        }
    }
}
