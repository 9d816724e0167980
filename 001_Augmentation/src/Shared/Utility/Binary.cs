/*
 * Low-level helpers for turning values into bytes and back on streams. They cover marshaled copies
 * of structures, BinaryFormatter object graphs, fixed-size primitives via BitConverter, and
 * several variable-length integer encodings provided as BinaryReader and BinaryWriter extensions.
 * Each Read method expects bytes laid out exactly as its matching Write method produced them. The
 * fixed-size helpers use the machine's byte order and the marshaled sizes held in the static
 * fields.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

namespace Augmentation.Shared.Utility
{
    public static class Binary
    {
        /// <summary>
        /// Sizes come from Marshal.SizeOf, which gives each type's unmanaged (marshaled) size. The
        /// Write and Read helpers use these counts rather than sizeof.
        /// </summary>
        internal static readonly Type byteType = typeof(byte);
        internal static readonly int byteLength = Marshal.SizeOf(byteType);
        internal static readonly Type charType = typeof(char);
        internal static readonly int charLength = Marshal.SizeOf(charType);
        internal static readonly Type shortType = typeof(short);
        internal static readonly int shortLength = Marshal.SizeOf(shortType);
        internal static readonly Type ushortType = typeof(ushort);
        internal static readonly int ushortLength = Marshal.SizeOf(ushortType);
        internal static readonly Type intType = typeof(int);
        internal static readonly int intLength = Marshal.SizeOf(intType);
        internal static readonly Type uintType = typeof(uint);
        internal static readonly int uintLength = Marshal.SizeOf(uintType);
        internal static readonly Type longType = typeof(long);
        internal static readonly int longLength = Marshal.SizeOf(longType);
        internal static readonly Type ulongType = typeof(ulong);
        internal static readonly int ulongLength = Marshal.SizeOf(ulongType);
        internal static readonly Type floatType = typeof(float);
        internal static readonly int floatLength = Marshal.SizeOf(floatType);
        internal static readonly Type doubleType = typeof(double);
        internal static readonly int doubleLength = Marshal.SizeOf(doubleType);
        /// <summary>
        /// Flags and mask for the signed variable-length format. Bit 7 marks that another byte
        /// follows, bit 6 of the first byte marks a negative value, and the low 7 bits of every
        /// later byte carry data.
        /// </summary>
        private const byte VariableByteContinue = 0x80; // 1000 0000
        private const byte VariableByteSign = 0x40; // 0100 0000
        private const int VariableByteBits = 7;
        private const byte VariableByteMask = 0x7F; // 0111 1111

        /// <summary>
        /// Copies a structure into a temporary unmanaged block of its marshaled size, and from
        /// there into a new byte array. The block is freed before returning.
        /// </summary>
        public static byte[] RawSerialize(object data)
        {
            int rawsize = Marshal.SizeOf(data);
            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            Marshal.StructureToPtr(data, buffer, false);
            byte[] bytes = new byte[rawsize];
            Marshal.Copy(buffer, bytes, 0, rawsize);
            Marshal.FreeHGlobal(buffer);
            return bytes;
        }

        /// <summary>
        /// Produces exactly length bytes. The unmanaged block is the larger of length and the
        /// structure size, so both the structure copy and the byte copy stay inside it. A length
        /// below the structure size truncates the output.
        /// </summary>
        public static byte[] RawSerialize(object data, int length)
        {
            byte[] bytes = new byte[length];
            IntPtr buffer = Marshal.AllocHGlobal(Math.Max(length, Marshal.SizeOf(data)));
            Marshal.StructureToPtr(data, buffer, false);
            Marshal.Copy(buffer, bytes, 0, length);
            Marshal.FreeHGlobal(buffer);
            return bytes;
        }

        /// <summary>
        /// The array must hold at least the marshaled size of type, because PtrToStructure reads
        /// that many bytes from the block.
        /// </summary>
        public static object RawDeserialize(byte[] data, Type type)
        {
            IntPtr buffer = Marshal.AllocHGlobal(data.Length);
            Marshal.Copy(data, 0, buffer, data.Length);

            object obj = Marshal.PtrToStructure(buffer, type);
            Marshal.FreeHGlobal(buffer);
            return obj;
        }

        /// <summary>
        /// Uses BinaryFormatter, so obj's whole object graph must be serializable.
        /// ByteArrayToObject reverses it.
        /// </summary>
        public static byte[] ObjectToByteArray(object obj)
        {
            var ms = new MemoryStream();
            IFormatter bf = new BinaryFormatter();
            bf.Serialize(ms, obj);
            return ms.ToArray();
        }

        public static object ByteArrayToObject(byte[] buffer)
        {
            var bf = new BinaryFormatter();
            var ms = new MemoryStream(buffer);
            return bf.Deserialize(ms);
        }

        public static void WriteByte(Stream stream, byte data)
        {
            stream.WriteByte(data);
        }

        public static void WriteBytes(Stream stream, byte[] data)
        {
            stream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// BitConverter gives bytes in the machine's byte order, and only the first charLength of
        /// them are written.
        /// </summary>
        public static void WriteChar(Stream stream, char data)
        {
            stream.Write(BitConverter.GetBytes(data), 0, charLength);
        }

        public static void WriteShort(Stream stream, short data)
        {
            stream.Write(BitConverter.GetBytes(data), 0, shortLength);
        }

        public static void WriteUShort(Stream stream, ushort data)
        {
            stream.Write(BitConverter.GetBytes(data), 0, ushortLength);
        }

        public static void WriteInt(Stream stream, int data)
        {
            stream.Write(BitConverter.GetBytes(data), 0, intLength);
        }

        public static void WriteUInt(Stream stream, uint data)
        {
            stream.Write(BitConverter.GetBytes(data), 0, uintLength);
        }

        public static void WriteLong(Stream stream, long data)
        {
            stream.Write(BitConverter.GetBytes(data), 0, longLength);
        }

        public static void WriteULong(Stream stream, ulong data)
        {
            stream.Write(BitConverter.GetBytes(data), 0, ulongLength);
        }

        public static void WriteFloat(Stream stream, float data)
        {
            stream.Write(BitConverter.GetBytes(data), 0, floatLength);
        }

        public static void WriteDouble(Stream stream, double data)
        {
            stream.Write(BitConverter.GetBytes(data), 0, doubleLength);
        }

        public static void Write(Stream stream, object data)
        {
            Binary.WriteBytes(stream, RawSerialize(data));
        }

        /// <summary>
        /// Stream.ReadByte returns -1 at end of stream, which this cast turns into 255.
        /// </summary>
        public static byte ReadByte(Stream stream)
        {
            return (byte)stream.ReadByte();
        }

        /// <summary>
        /// Reads in 4096-byte chunks until the end of the stream. After a zero-byte read it tries
        /// once more, and stops only when that retry also returns zero.
        /// </summary>
        public static byte[] ReadBytes(Stream stream)
        {
            int value;
            byte[] buffer = new byte[4096];
            MemoryStream ms = new MemoryStream(4096);
            value = stream.Read(buffer, 0, 4096);
            while (value > 0)
            {
                ms.Write(buffer, 0, value);
                value = stream.Read(buffer, 0, 4096);
                if (value == 0)
                    value = stream.Read(buffer, 0, 4096);
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Keeps reading until length bytes arrive or a read returns zero. On a short stream the
        /// tail of the returned array stays zero instead of throwing.
        /// </summary>
        public static byte[] ReadBytes(Stream stream, int length)
        {
            if (length == 0)
                return new byte[0];
            byte[] buffer = new byte[length];
            int n = stream.Read(buffer, 0, length);
            while (n > 0 && n < length)
            {
                int read = stream.Read(buffer, n, length - n);
                if (read == 0)
                    break;
                n += read;
            }
            return buffer;
        }

        /// <summary>
        /// Uses the same filling loop as the length overload, but writes into the caller's array,
        /// whose length sets how many bytes are wanted.
        /// </summary>
        public static void ReadBytes(Stream stream, byte[] bytes)
        {
            if (bytes.Length == 0)
                return;
            int n = stream.Read(bytes, 0, bytes.Length);
            while (n > 0 && n < bytes.Length)
            {
                int read = stream.Read(bytes, n, bytes.Length - n);
                if (read == 0)
                    break;
                n += read;
            }
        }

        /// <summary>
        /// charLength, the marshaled size of char, can be smaller than sizeof(char). The bytes are
        /// therefore copied into a zeroed two-byte array before BitConverter.ToChar reads two
        /// bytes.
        /// </summary>
        public static char ReadChar(Stream stream)
        {
            byte[] bytes = new byte[sizeof(char)];
            Array.Copy(ReadBytes(stream, charLength), bytes, charLength);
            return BitConverter.ToChar(bytes, 0);
        }

        public static short ReadShort(Stream stream)
        {
            return BitConverter.ToInt16(ReadBytes(stream, shortLength), 0);
        }

        public static ushort ReadUShort(Stream stream)
        {
            return BitConverter.ToUInt16(ReadBytes(stream, ushortLength), 0);
        }

        public static int ReadInt(Stream stream)
        {
            return BitConverter.ToInt32(ReadBytes(stream, intLength), 0);
        }

        public static uint ReadUInt(Stream stream)
        {
            return BitConverter.ToUInt32(ReadBytes(stream, uintLength), 0);
        }

        public static long ReadLong(Stream stream)
        {
            return BitConverter.ToInt64(ReadBytes(stream, longLength), 0);
        }

        public static ulong ReadULong(Stream stream)
        {
            return BitConverter.ToUInt64(ReadBytes(stream, ulongLength), 0);
        }

        public static float ReadFloat(Stream stream)
        {
            return BitConverter.ToSingle(ReadBytes(stream, floatLength), 0);
        }

        public static double ReadDouble(Stream stream)
        {
            return BitConverter.ToDouble(ReadBytes(stream, doubleLength), 0);
        }

        /// <summary>
        /// Reads exactly the marshaled size of objectType and rebuilds the structure, the inverse
        /// of Write.
        /// </summary>
        public static object Read(Stream stream, Type objectType)
        {
            int objectLength = Marshal.SizeOf(objectType);
            return RawDeserialize(ReadBytes(stream, objectLength), objectType);
        }

        /// <summary>
        /// Decodes seven data bits per byte, lowest group first, for as long as bit 7 is set.
        /// Example: bytes 0xAC 0x02 give 0x2C | (0x02 &lt;&lt; 7) = 44 + 256 = 300. If the fifth
        /// byte still has bit 7 set, FormatException is thrown instead of reading a sixth.
        /// </summary>
        public static int Read7BitEncodedInt(this BinaryReader reader)
        {
            int val = 0;
            int shift = 0;
            byte b;

            do
            {
                if (shift == 5 * 7)
                {  // 5 bytes max per Int32, shift += 7
                    throw new FormatException("Bad 7 Bit Int32");
                }
                b = reader.ReadByte();
                val |= (b & 0x7f) << shift;
                shift += 7;
            }
            while ((b & 0x80) != 0);
            return val;
        }

        /// <summary>
        /// Same scheme for 64 bits. shift &amp; 0x3f keeps the shift count within 0–63, and a tenth
        /// byte that still has bit 7 set throws.
        /// </summary>
        public static long Read7BitEncodedLong(this BinaryReader reader)
        {
            long val = 0;
            long shift = 0;
            byte b;

            do
            {
                if (shift == 10 * 7)
                {  // 10 bytes max per Int64, shift += 7
                    throw new FormatException("Bad 7 Bit Int64");
                }
                b = reader.ReadByte();
                val |= ((long)(b & 0x7f) << (int)(shift & 0x3f));
                shift += 7;
            }
            while ((b & 0x80) != 0);
            return val;
        }

        /// <summary>
        /// Writes the low seven bits with bit 7 set while 128 or more remains, then the rest
        /// without it. Example: 300 gives 0xAC then 0x02. The uint cast means a negative int always
        /// takes five bytes.
        /// </summary>
        public static void Write7BitEncodedInt(this BinaryWriter writer, int value)
        {
            uint num = (uint)value;
            while (num >= 0x80)
            {
                writer.Write((byte)(num | 0x80));
                num = num >> 7;
            }
            writer.Write((byte)num);
        }

        public static void Write7BitEncodedLong(this BinaryWriter writer, long value)
        {
            // Casting to ulong makes a negative long take ten bytes, matching the ten-byte limit
            // in Read7BitEncodedLong.
            ulong num = (ulong)value;
            while (num >= 0x80)
            {
                writer.Write((byte)(num | 0x80));
                num = num >> 7;
            }
            writer.Write((byte)num);
        }

        /// <summary>
        /// Writes the magnitude most significant group first. The first byte holds the continue
        /// flag, the sign flag and six data bits, and each later byte holds seven data bits. buffer
        /// is caller-supplied scratch and must be long enough for the whole encoding, up to ten
        /// bytes.
        /// </summary>
        public static void Write7BitEncodedSigned(this BinaryWriter writer, long value, byte[] buffer)
        {
            bool isNegative = (value < 0);
            if (isNegative)
                value = -value;

            int bitsLeft = 0;  // Will hold the number of bits left to encode.
            int index = 0;

            // Counts the seven-bit groups needed beyond the six bits the first byte can hold.
            // Example: 100 >> 6 = 1, so one extra group is needed, and the bytes are 0x80 and
            // 0x64.
            ulong unsigned = (ulong)value >> 6;
            while (unsigned != 0)
            {
                bitsLeft += 7;
                unsigned = unsigned >> 7;
            }

            while (bitsLeft > 0)
            {
                // The byte cast keeps only the low eight bits. 0x80 then sets the continue flag
                // over whatever bit 7 held, leaving the seven-bit group that starts at bitsLeft.
                buffer[index++] = (byte)(0x80 | ((ulong)value >> bitsLeft));
                bitsLeft -= 7;
            }

            // The last byte carries the lowest seven bits and has no continue flag, which ends
            // Read7BitEncodedSigned's loop.
            buffer[index] = (byte)(value & VariableByteMask);

            // The sign goes on the first byte only. Example: -5 is written as the single byte
            // 0x45, which is 5 plus the sign flag 0x40.
            if (isNegative)
                buffer[0] |= VariableByteSign;     // set sign bit

            writer.Write(buffer, 0, ++index);
        }

        /// <summary>
        /// Reverses Write7BitEncodedSigned. It strips the sign and continue flags from the first
        /// byte, then shifts in seven bits per following byte until it reads a byte without the
        /// continue flag. Example: 0x80 0x64 gives (0 &lt;&lt; 7) | 100 = 100.
        /// </summary>
        public static long Read7BitEncodedSigned(this BinaryReader reader)
        {
            byte b = reader.ReadByte();

            bool isNegative = ((b & VariableByteSign) != 0);
            long value = (long)(b & ~(VariableByteSign | VariableByteContinue));

            for (bool hasNext = ((b & VariableByteContinue) != 0); hasNext; hasNext = ((b & VariableByteContinue) != 0))
            {
                b = reader.ReadByte();
                value <<= VariableByteBits;
                value |= (byte)(b & VariableByteMask);
            }

            if (isNegative)
                value = -value;
            return value;
        }
    }
}
