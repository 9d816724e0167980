using System; using FTM.Shared;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Linq;
using System.IO;

namespace FTM.Import.FTW
{
    /// <summary>
    /// Marriage record as stored: husband, wife, first four children, three date halves, two
    /// places, attachment chain, aux groups, and a packed kind/status byte.
    /// </summary>
    public class MRGRECORD
    {
        public uint indHusband;					// index of husband
        public uint indWife;						// index of wife
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MrgConst.MRG_NUM_BASE_CHILDREN)]
        public uint[] indChildren;				    // base list of childrens index
        public FTW_DATE_1ST_HALF dateDate0;		    // first half of date struct, from date of marriage, second from aux
        public FTW_DATE_1ST_HALF dateDate1;		    // first half of date struct, from date of divorce, second from aux
        public FTW_DATE_1ST_HALF dateDate2;        // Initiatory date
        public uint lineLine0;					// marriage place or initiatory location
        public uint lineLine1;					// divorce location or initiatory temple
        public uint chnAttchs;					// base of the attachment chain
        public uint grpM;								// aux group for fields
        public uint grpN;								// children
        public byte mrgStatus;						// stores kind of marriage (4 bits) and status code (4 bits)
        public ushort auxgrpOLow;					// lower part of the address of the fact chain group


        public MRGRECORD(byte[] bytes)
        {
            // The record is read from the first 59 bytes of the buffer: 15 uints, one status byte
            // and one ushort.
            BinaryReader m_binr = new BinaryReader(new MemoryStream(bytes, 0, 59));
            indHusband = m_binr.ReadUInt32();
            indWife = m_binr.ReadUInt32();
            indChildren = new uint[MrgConst.MRG_NUM_BASE_CHILDREN];
            for (int i = 0; i < MrgConst.MRG_NUM_BASE_CHILDREN; i++)
            {
                indChildren[i] = m_binr.ReadUInt32();
            }
            dateDate0 = new FTW_DATE_1ST_HALF();
            dateDate0.dwDate = m_binr.ReadUInt32();
            dateDate1 = new FTW_DATE_1ST_HALF();
            dateDate1.dwDate = m_binr.ReadUInt32();
            dateDate2 = new FTW_DATE_1ST_HALF();
            dateDate2.dwDate = m_binr.ReadUInt32();
            lineLine0 = m_binr.ReadUInt32();
            lineLine1 = m_binr.ReadUInt32();
            chnAttchs = m_binr.ReadUInt32();
            grpM = m_binr.ReadUInt32();
            grpN = m_binr.ReadUInt32();
            mrgStatus = m_binr.ReadByte();
            auxgrpOLow = m_binr.ReadUInt16();
        }

        /// <summary>
        /// Low nibble is the marriage kind; for example mrgStatus 0x21 gives kind 1.
        /// </summary>
        public MRGKIND mrgKindMrgKind { get { return (MRGKIND)(mrgStatus & 0x0F); } }
        /// <summary>
        /// High nibble is the status code; 0x21 gives status 2.
        /// </summary>
        public MRGSTATUS mrgstatusMrgStatus { get { return (MRGSTATUS)((mrgStatus & 0xF0) >> 4); } }
    }
}
