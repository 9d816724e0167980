using System;



namespace TaldaTor.FTM.Import.FTW
{
    public class AuxRecord
    {
        AuxContents unContentsPart;		// Various data associated with different field codes
        byte fcFieldCodePart;			// Field Code of the data

        /**
             *  @brief the internal index number of the owner record
            (header aux uses a family number)
            */
        uint ulOwnerPart;


        public AuxRecord(TaldaTor.FTM.Import.FTW.CompoundFile.Storage.FileObject auxfobj, // open filestream
            uint iOffset)
        {
            byte[] bytes = new byte[64];
            // Records sit at iOffset * 64 bytes (0x100 / 4), so offset 3 seeks to byte 192; the
            // long cast keeps large offsets from overflowing.
            auxfobj.Seek(((long)iOffset) * 0x100 / 4, System.IO.SeekOrigin.Begin);
            auxfobj.Read(bytes, 0, 64);
            System.IO.MemoryStream ms = new System.IO.MemoryStream(bytes);
            System.IO.BinaryReader reader = new System.IO.BinaryReader(ms);

            try
            {
                // Layout is 59 content bytes, one field code byte, then a 4-byte owner, 64 bytes
                // in all; a short read leaves later fields at their defaults because the exception
                // is swallowed.
                unContentsPart = new AuxContents(reader.ReadBytes(59));
                fcFieldCodePart = reader.ReadByte();
                ulOwnerPart = reader.ReadUInt32();
            }
            catch (Exception)
            {
            }
        }

        public AuxContents unContents
        {
            set
            {
                // shallow copy
                Array.Copy(value.byJunk, unContentsPart.byJunk, value.byJunk.Length);
            }
            get
            {
                return unContentsPart;
            }
        }

        public byte fcFieldCode
        {
            get	{return fcFieldCodePart;}  // Field code : what the data describes
        }

        public LABELHEADER lblheader   // can be used if the attch or aux is a label
        {
            get { return new LABELHEADER(unContentsPart.byJunk); }
        }

    }
}
