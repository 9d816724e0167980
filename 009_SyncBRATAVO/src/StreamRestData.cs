namespace Sync.BRATAVO
{
    using System;
    using System.IO;

    /// <summary>
    /// REST service stream data object
    /// </summary>
    public class StreamRestData : IRestData
    {
        private byte[] _bytes;

        /// <summary>
        /// К-тор
        /// </summary>
        /// <param name="stream">Данные в виде потока</param>
        public StreamRestData(Stream stream)
        {
            // The stream must be readable and seekable so it can be rewound and sized. Otherwise
            // an ArgumentException is thrown.
            if (stream == null || !stream.CanSeek || !stream.CanRead)
                throw new ArgumentException("Illegal stream");

            try
            {
                // Rewinds first so the whole stream is captured, wherever its position was.
                stream.Seek(0,SeekOrigin.Begin);
                _bytes = new byte[stream.Length];
                // Read is repeated into a buffer sized from Length. If the stream ends early,
                // the buffer is trimmed to the bytes actually read.
                int offset = 0;
                while (offset < _bytes.Length)
                {
                    int read = stream.Read(_bytes, offset, _bytes.Length - offset);
                    if (read == 0)
                        break;
                    offset += read;
                }
                if (offset < _bytes.Length)
                    Array.Resize(ref _bytes, offset);
            }
            catch (Exception)
            {
                _bytes = null;
                throw;
            }
        }

        /// <summary>
        /// Проверяет - содержат ли данные информацию
        /// </summary>
        public bool HasValue
        {
            get { return _bytes != null && _bytes.Length>0; }
        }

        /// <summary>
        /// Возвращает данные в виде строки
        /// </summary>
        public string Content
        {
            // Binary data has no string form, so Content is always empty. Use GetBytes instead.
            get { return string.Empty; }
        }

        /// <summary>
        /// Возвращает данные в виде массива байтов
        /// </summary>
        public byte[] GetBytes()
        {
            return _bytes;
        }
    }
}
