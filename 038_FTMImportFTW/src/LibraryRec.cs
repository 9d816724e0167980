/*
 * Decodes a library record's first 12 bytes as three 32-bit values; a zero glBooks means there is
 * no book list.
 */
using System.IO;

namespace FTM.Import.FTW
{
    public class LibraryRec
    {
        public uint libraryNext;
        public uint glBooks;
        public uint librarytype;

        public LibraryRec(byte[] bytes)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(bytes, 0, 12));

            libraryNext = br.ReadUInt32();
            glBooks = br.ReadUInt32();
            librarytype = br.ReadUInt32();
        }
    }
}
