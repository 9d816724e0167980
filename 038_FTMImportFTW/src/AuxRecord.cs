/*
 * Reads one 64-byte record of the aux file, split into a 59-byte payload, a field code byte and a
 * 4-byte owner value, and exposes the payload as AuxContents and as a label header.
 */
using System;
using FTM.Import.FTW.CompoundFile.Storage;
using System.IO;

namespace FTM.Import.FTW
{
    public class AuxRecord
    {
        private AuxContents unContentsPart;
        private byte fcFieldCodePart;
        private uint ulOwnerPart;

        public AuxRecord(FileObject auxfobj, uint iOffset)
        {
            byte[] bytes = new byte[64];
            // Record n starts at byte n * 64, computed in long.
            auxfobj.Seek(iOffset * 64L, SeekOrigin.Begin);
            auxfobj.Read(bytes, 0, 64);
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
            try
            {
                this.unContentsPart = new AuxContents(reader.ReadBytes(59));
                this.fcFieldCodePart = reader.ReadByte();
                this.ulOwnerPart = reader.ReadUInt32();
            }
            catch (Exception)
            {                
            }            
        }

        public AuxContents unContents
        {
            get { return unContentsPart; }
            // Copies into the existing payload buffer, so AuxContents handed out earlier see the
            // change.
            set { Array.Copy(value.byJunk, unContentsPart.byJunk, value.byJunk.Length);}
        }

        public byte fcFieldCode
        {
            get { return fcFieldCodePart; }
        }

        public LABELHEADER lblheader
        {
            // Parses a fresh header from the payload on each get.
            get { return new LABELHEADER(unContentsPart.byJunk); }
        }
    }
}
