/*
 * Parses the fixed marriage record, read little-endian in order with no padding: spouse xrefs,
 * four child xrefs, three first-half date words, two line references, the attachment chain, groups
 * M and N, a status byte and the low half of the group O reference. Kind and status are unpacked
 * from the two nibbles of the status byte.
 */
using System.Runtime.InteropServices;
using System.IO;

namespace TaldaTor.FTM.Import.FTW
{
    public class MRGRECORD
    {
        public uint indHusband;
        public uint indWife;
        
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
        public uint[] indChildren;
        
        public FTW_DATE_1ST_HALF dateDate0;
        public FTW_DATE_1ST_HALF dateDate1;
        public FTW_DATE_1ST_HALF dateDate2;
        public uint lineLine0;
        public uint lineLine1;
        public uint chnAttchs;
        public uint grpM;
        public uint grpN;


        // { 1 byte packing -----------------------
        public byte mrgStatus; //a bit field of MRGKIND and MRGSTATUS

        public ushort auxgrpOLow;
        // } =========================================/

        public MRGRECORD(byte[] bytes)
        {
            // Only the first 59 bytes are used: 8 for spouses, 16 for children, 12 for dates, 12
            // for lines and attachments, 8 for groups, 1 for status and 2 for auxgrpOLow. A
            // shorter array makes the MemoryStream constructor throw.
            MemoryStream ms = new MemoryStream(bytes, 0, 59);
            BinaryReader br = new BinaryReader(ms);

            indHusband = br.ReadUInt32();
            indWife = br.ReadUInt32();

            indChildren = new uint[MrgConst.MRG_NUM_BASE_CHILDREN];
            for (int i = 0; i < MrgConst.MRG_NUM_BASE_CHILDREN; i++)
            {
                indChildren[i] = br.ReadUInt32();
            }

            dateDate0 = new FTW_DATE_1ST_HALF();
            dateDate0.dwDate = br.ReadUInt32();

            dateDate1 = new FTW_DATE_1ST_HALF();
            dateDate1.dwDate = br.ReadUInt32();

            dateDate2 = new FTW_DATE_1ST_HALF();
            dateDate2.dwDate = br.ReadUInt32();

            lineLine0 = br.ReadUInt32();
            lineLine1 = br.ReadUInt32();
            chnAttchs = br.ReadUInt32();

            grpM = br.ReadUInt32();
            grpN = br.ReadUInt32();

            mrgStatus =  br.ReadByte();

            auxgrpOLow =  br.ReadUInt16();
        }

        /// <summary>
        /// The low nibble is the kind and the high nibble the status; for example, 0x21 gives kind
        /// 1 and status 2.
        /// </summary>
        public MRGKIND mrgKindMrgKind
        {
            get
            {
                return (MRGKIND)(mrgStatus & 0x0F);
            }
        }
        public MRGSTATUS mrgstatusMrgStatus
        {
            get
            {
                return (MRGSTATUS)((mrgStatus & (0xF0)) >> 4);
            }
        }
    }
}
