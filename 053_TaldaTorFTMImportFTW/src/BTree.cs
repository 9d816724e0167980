using System.IO;
using TaldaTor.FTM.Import.FTW.CompoundFile.Storage;

namespace TaldaTor.FTM.Import.FTW
{
    /// <summary>
    /// One branch-page entry (314 bytes): the child node, the number of entries below it and a
    /// 306-byte key.
    /// </summary>
    internal class CBtrBranchEntry
    {
        public uint BtsNode;
        public uint DwCount;

        public CBtrBranchEntry(byte[] bytes)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
            BtsNode = reader.ReadUInt32();
            DwCount = reader.ReadUInt32();
        }
    }

    /// <summary>
    /// A 1024-byte branch page of an index tree: the parent and three entries.
    /// </summary>
    internal class CBtrBranch
    {
        public CBtrBranchEntry[] bbeBranchEntry = new CBtrBranchEntry[3];

        public CBtrBranch(FileObject srcfileobj, uint idx)
        {
            byte[] bytes = new byte[1024];
            srcfileobj.Seek(idx * 1024L, SeekOrigin.Begin);
            srcfileobj.Read(bytes, 0, 1024);
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
            reader.ReadUInt32(); // parent
            for (int i = 0; i < 3; i++)
                bbeBranchEntry[i] = new CBtrBranchEntry(reader.ReadBytes(314));
        }
    }

    /// <summary>
    /// A 1024-byte leaf page of an index tree: next, previous and parent pages, 252 entry slots
    /// and the number of slots in use.
    /// </summary>
    public class CBtrLeaf
    {
        public uint btsNext;
        public uint btsPrev;
        public uint[] entryEntry = new uint[252];
        public ushort uEntries;

        public CBtrLeaf(FileObject srcfileobj, uint btsBts)
        {
            byte[] bytes = new byte[1024];
            srcfileobj.Seek(btsBts * 1024L, SeekOrigin.Begin);
            srcfileobj.Read(bytes, 0, 1024);
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
            btsNext = reader.ReadUInt32();
            btsPrev = reader.ReadUInt32();
            reader.ReadUInt32(); // parent
            for (int i = 0; i < 252; i++)
                entryEntry[i] = reader.ReadUInt32();
            uEntries = reader.ReadUInt16();
        }
    }

    /// <summary>
    /// A master source as read from its aux record.
    /// </summary>
    public class Source
    {
        public Source(uint srcndx, string title, string author, string pubfacts, string medium, string callnumber, string location, string comments, string quality, uint srcchain)
        {
            Title = title;
        }

        public string Title { get; set; }
    }
}
