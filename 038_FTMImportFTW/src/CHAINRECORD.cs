/*
 * Decodes one chain record from a buffer of 64-byte auxiliary records, reading a next-record
 * offset, a usable length and a block of bytes that callers read through properties.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FTM.Import.FTW
{
    public class CHAINRECORD
    {
        private uint m_chnNext;					// offset to next chain record
        private uint m_ulLength;					// available bytes to use in m_byMemory
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        private byte[] m_byMemory;                  // memory for bytes to append
        public CHAINRECORD() { }
        public CHAINRECORD(byte[] AuxDBbytes, uint iOffset)
        {
            // The record at index iOffset starts at byte iOffset*64, so index 3 reads bytes 192 to
            // 250; MemoryStream throws if fewer than 59 bytes remain there.
            BinaryReader m_binr = new BinaryReader(new MemoryStream(AuxDBbytes, ((int)iOffset * 64), 59));
            // read first 8 bytes (m_chnNext, m_ulLength)
            m_chnNext = m_binr.ReadUInt32();
            m_ulLength = m_binr.ReadUInt32();
            m_byMemory = new byte[51];
            m_byMemory = m_binr.ReadBytes(51);
        }
        public byte[] byMemory
        {
            get
            {
                return m_byMemory;
            }
        }
        public uint chnNext
        {
            get
            {
                return m_chnNext;
            }
        }
        public uint ulLength
        {
            get
            {
                return m_ulLength;
            }
        }
    }
}
