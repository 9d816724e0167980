/*
 * Writes text to a file as a hybrid-encrypted stream. A fresh 128-bit AES key and IV are encrypted
 * with an RSA public key embedded in the assembly and written first as a length-prefixed header.
 * Everything written afterwards passes through an optional GZip layer and an AES CryptoStream
 * appended after that header. The constructor opens the whole chain at once, WriteLine and Flush
 * feed it, and Close or Dispose flush and release it. StreamDecryptor reads this layout back given
 * the matching private key and the same compress flag.
 */
using System;
using System.IO;
using System.Reflection;
using System.IO.Compression;
using System.Security.Cryptography;

namespace FTM.Shared.Encryption
{
    public class StreamEncryptor : IDisposable
    {
        private string _fileName;
        private FileStream _fileStream;
        private AesCryptoServiceProvider _aesCryptoProvider;
        private CryptoStream _csEncrypt;
        private StreamWriter _streamWriter;
        private bool _compress;
        private GZipStream _gzipStream;

        public StreamEncryptor(string fileName, bool compress = false)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException(nameof(fileName));
            }
            _fileName = fileName;
            _compress = compress;
            this.Open();
        }

        private void Open()
        {
            try
            {
                this._aesCryptoProvider = new AesCryptoServiceProvider();
                // Setting KeySize to 128 makes the Key read below 16 bytes, which is the length
                // StreamDecryptor takes back out. Together with the 16-byte AES IV, the combined
                // buffer is 32 bytes.
                _aesCryptoProvider.KeySize = 128;

                // The key comes first and the IV second, in one buffer, so a single RSA encryption
                // covers both.
                var keyIV = new byte[_aesCryptoProvider.Key.Length + _aesCryptoProvider.IV.Length];
                Array.Copy(_aesCryptoProvider.Key, 0, keyIV, 0, _aesCryptoProvider.Key.Length);
                Array.Copy(_aesCryptoProvider.IV, 0, keyIV, _aesCryptoProvider.Key.Length, _aesCryptoProvider.IV.Length);

                var encryptedKeyAndIV = EncryptDataByRSA(GetPublicKey(), keyIV);
                
                // FileMode.Create truncates any existing file. The writer is disposed here so the
                // file is closed before it is reopened in append mode below.
                using (var binaryWriter = new BinaryWriter(File.Open(_fileName, FileMode.Create)))
                {
                    // BinaryWriter writes the Int32 length little-endian and then the blob. This
                    // is the prefix that the decryptor's ReadInt32 reads back.
                    binaryWriter.Write(encryptedKeyAndIV.Length);
                    binaryWriter.Write(encryptedKeyAndIV);
                }

                //Create a file stream for writing into the logfile
                this._fileStream = new FileStream(_fileName, FileMode.Append);
                //create a Encryptor for Giving the input as a System Stream for the 
                //File Stream
                ICryptoTransform ct = _aesCryptoProvider.CreateEncryptor();
                //Create a Crypto Stream that Encrypts the Data
                this._csEncrypt = new CryptoStream(_fileStream,ct, CryptoStreamMode.Write);

                // Compress if selected
                if (_compress)
                {
                    // leaveOpen is true, so disposing the GZip stream leaves the CryptoStream open
                    // for Close to flush and close on its own.
                    _gzipStream = new GZipStream(_csEncrypt, CompressionLevel.Fastest, true);
                    this._streamWriter = new StreamWriter(_gzipStream);
                }
                else
                {
                    // Create Stream Writer that Writes stuff to the File Stream
                    this._streamWriter = new StreamWriter(_csEncrypt);
                }
            }
            catch
            {
                // On failure, whatever was already created is disposed from the outer writer
                // inward to the AES provider, each field is nulled, and the original exception is
                // rethrown.
                this._streamWriter?.Dispose();
                this._streamWriter = null;
                this._gzipStream?.Dispose();
                this._gzipStream = null;
                this._csEncrypt?.Dispose();
                this._csEncrypt = null;
                this._fileStream?.Dispose();
                this._fileStream = null;
                this._aesCryptoProvider?.Dispose();
                this._aesCryptoProvider = null;
                throw;
            }
        }

        /// <summary>
        /// Reads the whole embedded key resource with a single Read call into an array sized by the
        /// stream's length.
        /// </summary>
        private static byte[] GetPublicKey()
        {
            var assy = Assembly.GetExecutingAssembly();
            string resourceName = "FTM.Shared.Resources.logging_public_rsa.key";
            byte[] publicKey;
            using (Stream stream = assy.GetManifestResourceStream(resourceName))
            {
                publicKey = new byte[stream.Length];
                stream.Read(publicKey, 0, (int)stream.Length);
            }

            return publicKey;
        }

#region Dispose and finalize work

        private static byte[] EncryptDataByRSA(byte[] publicRSAKey, byte[] data)
        {
            RSACryptoServiceProvider rsaCryptoProvider = new RSACryptoServiceProvider();
            rsaCryptoProvider.ImportCspBlob(publicRSAKey);
            // The true argument selects OAEP padding, which StreamDecryptor must match when it
            // decrypts the header.
            byte[] encryptedData = rsaCryptoProvider.Encrypt(data, true);
            rsaCryptoProvider.Dispose();
            return encryptedData;
        }

        /// <summary>
        /// This is an explicit close method that should be 
        /// called to clean up the resources of the object.
        /// </summary>
        public void Close()
        {
            // Returns at once when the writer is already null, so a second Close does nothing.
            if (this._streamWriter == null)
            {
                return;
            }

            // Each stream is released in its own try block, so a failure in one still lets the
            // rest be released.
            try
            {
                this._streamWriter.Flush();
                this._streamWriter.Close(); //This disposes the underlying CryptoStream as well.
                this._streamWriter.Dispose();
                this._streamWriter = null;
            }
            catch (Exception)
            {
                this._streamWriter = null;
            }

            try
            {
                this._gzipStream.Dispose();
            }
            catch (Exception)
            {
                this._gzipStream = null;
            }

            try
            {
                this._csEncrypt.Flush();
                this._csEncrypt.Close();
                this._csEncrypt.Dispose();
            }
            catch (Exception)
            {
                this._csEncrypt = null;
            }

            try
            {
                this._fileStream.Dispose();
            }
            catch (Exception)
            {
                this._fileStream = null;
            }

            // The AES provider is disposed last, after every stream that used its transform.
            this._aesCryptoProvider.Dispose();
            this._aesCryptoProvider = null;
        }

        /// <summary>
        /// Valid only between construction and Close, because Close sets the writer to null.
        /// </summary>
        public void WriteLine(string value)
        {
            this._streamWriter.WriteLine(value);
        }

        /// <summary>
        /// Flushes from the writer inward to the file, in chain order.
        /// </summary>
        public void Flush()
        {
            this._streamWriter.Flush();
            this._csEncrypt.Flush();
            this._fileStream.Flush();
        }

        /// <summary>
        /// Returns null once Close has run.
        /// </summary>
        public StreamWriter StreamWriter => this._streamWriter;

        bool _disposedValue = false;

        /// <summary>
        /// Only the first call has any effect. With disposing set to false, nothing is closed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    this.Close();
                }
                _disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            Dispose(true);
        }
#endregion
    }
}
