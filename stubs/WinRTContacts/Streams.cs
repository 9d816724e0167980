// Stands in for the Windows Runtime stream types (Windows.Storage.Streams) that a contact's
// thumbnail is read through; the stand-in contact store gives no thumbnails.
using System;
using System.Threading.Tasks;

namespace Windows.Storage.Streams
{
    public enum InputStreamOptions
    {
        None
    }

    public interface IBuffer
    {
        uint Capacity { get; }
        uint Length { get; set; }
    }

    public interface IRandomAccessStreamReference
    {
        Task<IRandomAccessStreamWithContentType> OpenReadAsync();
    }

    public interface IRandomAccessStreamWithContentType : IDisposable
    {
        ulong Size { get; }
        ulong Position { get; }
        bool CanRead { get; }
        void Seek(ulong position);
        Task<IBuffer> ReadAsync(IBuffer buffer, uint count, InputStreamOptions options);
    }

    public class Buffer : IBuffer
    {
        internal readonly byte[] Bytes;

        public Buffer(uint capacity)
        {
            Bytes = new byte[capacity];
        }

        public uint Capacity => (uint)Bytes.Length;

        public uint Length { get; set; }
    }

    public class DataReader : IDisposable
    {
        private readonly Buffer _buffer;
        private int _position;

        private DataReader(Buffer buffer)
        {
            _buffer = buffer;
        }

        public static DataReader FromBuffer(IBuffer buffer)
        {
            return new DataReader((Buffer)buffer);
        }

        public byte ReadByte()
        {
            return _buffer.Bytes[_position++];
        }

        public void Dispose()
        {
        }
    }
}
