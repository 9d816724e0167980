using System;
using System.IO;

namespace SharedFTMSecure
{
    /// <summary>
    /// A read-only window of length bytes over another stream. With SeekOrigin.Begin the window
    /// starts offset bytes into the stream; with SeekOrigin.End it ends offset bytes before the
    /// end (so offset 0 gives the last length bytes). The window is cut to the stream's bounds.
    /// </summary>
    public class PartialStream : Stream
    {
        private readonly Stream _stream;
        private readonly long _start;
        private readonly long _length;
        private long _position;

        public PartialStream(Stream stream, long offset, long length, SeekOrigin origin)
        {
            _stream = stream;
            long end;
            switch (origin)
            {
                case SeekOrigin.End:
                    end = stream.Length - offset;
                    _start = end - length;
                    break;
                case SeekOrigin.Current:
                    _start = stream.Position + offset;
                    end = _start + length;
                    break;
                default:
                    _start = offset;
                    end = _start + length;
                    break;
            }
            _start = Math.Max(0, Math.Min(_start, stream.Length));
            end = Math.Max(_start, Math.Min(end, stream.Length));
            _length = end - _start;
        }

        public override bool CanRead => true;
        public override bool CanSeek => true;
        public override bool CanWrite => false;
        public override long Length => _length;

        public override long Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            long left = _length - _position;
            if (left <= 0)
                return 0;
            _stream.Position = _start + _position;
            int read = _stream.Read(buffer, offset, (int)Math.Min(count, left));
            _position += read;
            return read;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin: _position = offset; break;
                case SeekOrigin.Current: _position += offset; break;
                default: _position = _length + offset; break;
            }
            return _position;
        }

        public override void Flush()
        {
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }
    }
}
