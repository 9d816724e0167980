/*
 * Decodes goblists: a 32-byte header, then records of 14 bytes plus uPrivateDataSize bytes each.
 * Record n therefore starts at 32 + n * (14 + uPrivateDataSize). GOBLISTHEADER fetches the header
 * itself through DBChainRead. GOBLISTREC decodes one record from a buffer the caller has already
 * filled, holding prev and next links for the as-added and sorted orders plus a gob id and type.
 */
using System.IO;

namespace FTM.Import.FTW
{
    public class GOBLISTHEADER
    {
        public uint byUnused1;
        public ushort uGoblistVersion;
        public uint byUnused2;
        public ushort uSortMode;
        public uint ulIndAffiliate;
        public uint fc;
        public ushort uPrivateDataSize;
        public ushort gposNumUsed;
        public ushort gposNumFree;
        public ushort gndxHeadAsAdded;
        public ushort gndxHeadSorted;
        public ushort gndxHeadFree;

        /// <summary>
        /// Reads only the first 32 bytes of the chain; BookReader uses gposNumUsed to bound its
        /// walks.
        /// </summary>
        public GOBLISTHEADER(Db db, uint goblist)
        {
            byte[] bytes = new byte[65535];
            db.DBChainRead(goblist, bytes, 0, 32);

            BinaryReader br = new BinaryReader(new MemoryStream(bytes, 0, 32));

            byUnused1 = br.ReadUInt32();
            uGoblistVersion = br.ReadUInt16();
            byUnused2 = br.ReadUInt32();
            uSortMode = br.ReadUInt16();
            ulIndAffiliate = br.ReadUInt32();
            fc = br.ReadUInt32();
            uPrivateDataSize = br.ReadUInt16();
            gposNumUsed = br.ReadUInt16();
            gposNumFree = br.ReadUInt16();
            gndxHeadAsAdded = br.ReadUInt16();
            gndxHeadSorted = br.ReadUInt16();
            gndxHeadFree = br.ReadUInt16();
        }
    }

    public class GOBLISTREC
    {
        public ushort gtAsAdded_gndxPrev;
        public ushort gtAsAdded_gndxNext;
        public ushort gtSorted_gndxPrev;
        public ushort gtSorted_gndxNext;
        public uint gob;
        public ushort gobtype;

        /// <summary>
        /// Reads 14 bytes at iOffset; the MemoryStream constructor throws if they run past the end
        /// of the buffer.
        /// </summary>
        public GOBLISTREC(byte[] bytes, uint iOffset)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(bytes, (int)iOffset, 14));

            gtAsAdded_gndxPrev = br.ReadUInt16();
            gtAsAdded_gndxNext = br.ReadUInt16();
            gtSorted_gndxPrev = br.ReadUInt16();
            gtSorted_gndxNext = br.ReadUInt16();
            gob = br.ReadUInt32();
            gobtype = br.ReadUInt16();
        }
    }
}
