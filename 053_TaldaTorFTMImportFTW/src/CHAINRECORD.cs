/*
 * Reads one chain record out of a byte buffer in which records sit at 64-byte steps, and exposes
 * its next-link value, its length and 51 bytes of payload through read-only properties.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace TaldaTor.FTM.Import.FTW
{
    public class CHAINRECORD
    {
        private UInt32 m_chnNext;
        private UInt32 m_ulLength;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        private byte[] m_byMemory;

        public CHAINRECORD()
        { }

        public CHAINRECORD(byte[] AuxDBbytes, UInt32 iOffset)
        {
            // Record iOffset starts at byte iOffset * 64 (for example, 3 gives byte 192). The
            // window is 59 bytes (4 + 4 + 51), and MemoryStream throws if the buffer is shorter
            // than that.
            MemoryStream ms = new MemoryStream(AuxDBbytes, (int)iOffset * 64, 59);
            BinaryReader mbr = new System.IO.BinaryReader(ms);

            // BinaryReader reads little-endian values in stream order, so these reads must follow
            // the record layout.
            m_chnNext = mbr.ReadUInt32();
            m_ulLength = mbr.ReadUInt32();
            m_byMemory = new byte[51];
            m_byMemory = mbr.ReadBytes(51);
        }

        public byte[] byMemory
        {
            get { return m_byMemory; }
        }
        public UInt32 chnNext
        {
            get { return m_chnNext; }
        }
        public UInt32 ulLength
        {
            get { return m_ulLength; }
        }
    }
}
