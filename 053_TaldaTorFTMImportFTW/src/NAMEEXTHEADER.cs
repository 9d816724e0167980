using System;
using System.IO;

namespace TaldaTor.FTM.Import.FTW
{
    /// <summary>
    /// Packed 32-bit name display header; the low six bits are flags and the bits from 6 upward
    /// hold the aka inclusion setting.
    /// </summary>
    public class NAMEEXTHEADER
    {
        public uint header;

        #region unpack elements
        public bool bUseAka               // whether or not to use nicknames/akas
        {
            get
            {
                return ((header & 0x0001) != 0);
            }
        }

        public bool bLastNameAllCaps      // whether or not to do all-caps on last names in general (e.g. Halsey SMITH, when
        {                                 //            false it would be: Halsey Smith)
            get
            {
                return ((header & 0x0002) != 0);
            }
        }

        public bool bUseDefault            // whether use the default name settings or not
        {
            get
            {
                return ((header & 0x0004) != 0);
            }
        }

        public bool bIndividualStored      // whether individual format is stored
        {
            get
            {
                return ((header & 0x0008) != 0);
            }
        }

        public bool bCoupleStored          // whether couple format is stored
        {
            get
            {
                return ((header & 0x0010) != 0);
            }
        }

        public bool bMarriageStored        // whether marriage format is stored
        {
            get
            {
                return ((header & 0x0020) != 0);
            }
        }


        public ushort uIncludeAka          // specifies aka's/nicknames included in name lists
        {
            get
            {
                // Shifting right by 6 leaves 26 bits, and the mask keeps only the lower 16 of
                // them, e.g. header 0x000000C0 gives 3.
                return (ushort) ((header >> 6) & 0xFFFF);
            }
        }
        #endregion


        public NAMEEXTHEADER(Byte[] bytebuf)
        {
            MemoryStream ms = new MemoryStream(bytebuf);
            BinaryReader br = new BinaryReader(ms);
            
                header = br.ReadUInt32();
        }
    }
}
