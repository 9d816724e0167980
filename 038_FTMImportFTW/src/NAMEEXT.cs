/*
 * Decodes name-extension settings stored in a chain. A 4-byte header comes first; its bits say
 * which of three formats (individual, couple, marriage) follow, and the present formats follow in
 * that order. Each format is a 6-byte begin/end code block, followed by a 52-byte UTF-16 custom
 * text for the begin code and then another for the end code, each present only when its code is
 * the custom one. One offset, passed by ref, advances through the chain, so the formats must be
 * read in header order.
 */
using System; using FTM.Shared;
using System.IO;
using System.Text;

namespace FTM.Import.FTW
{
    /********NAME AND EXTENSION**********/
    public class NESBeginEndCode
    {
        public uint nameextsetting;
        public NAMEEXT_BEGIN_CODE nameextbeginCode;
        public NAMEEXT_END_CODE nameextendCode;

        /// <summary>
        /// Six bytes: a 32-bit setting, then one byte each for the begin code and the end code.
        /// </summary>
        public NESBeginEndCode(byte[] bytebuf)
        {
            BinaryReader m_binr = new BinaryReader(new MemoryStream(bytebuf));
            nameextsetting = m_binr.ReadUInt32();
            nameextbeginCode = (NAMEEXT_BEGIN_CODE)m_binr.ReadByte();
            nameextendCode = (NAMEEXT_END_CODE)m_binr.ReadByte();
        }
    }

    public class NameConstant
    {
        /// <summary>
        /// 110 is 6 + 52 + 52, the size of a format that has both custom texts.
        /// </summary>
        public const ushort SIZEOFNAMEEXTFORMAT = 110;
        public const ushort SIZEOFNAMEEXTSETTING = 4;
        public NameConstant() { }
    }
    public class NAMEEXTFORMAT
    {
        private const ushort SIZEOFBEGINENDCODE = 6;
        private const ushort CUSTOMBUFSIZE = 52;

        public NESBeginEndCode nesbec;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = CUSTOMBUFSIZE)]
        private byte[] wzCustomBegin;					//52
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = CUSTOMBUFSIZE)]		            //52
        private byte[] wzCustomEnd;
        public string strCustomBegin;
        public string strCustomEnd;

        public NAMEEXTFORMAT(Db db, uint chn, ref ushort offset)
        {
            byte[] meme = new byte[SIZEOFBEGINENDCODE];
            byte[] memx = new byte[CUSTOMBUFSIZE];

            // The offset advances by the byte count that DBChainRead returns, so the next field is
            // read right after whatever this read consumed.
            offset += (ushort)db.DBChainRead(chn, meme, offset, SIZEOFBEGINENDCODE);
            nesbec = new NESBeginEndCode(meme);
            if (nesbec.nameextbeginCode == NAMEEXT_BEGIN_CODE.NAMEEXT_BEGIN_CUSTOM)
            {
                offset += (ushort)db.DBChainRead(chn, memx, offset, CUSTOMBUFSIZE);
                BinaryReader m_binr = new BinaryReader(new MemoryStream(memx));
                wzCustomBegin = m_binr.ReadBytes(CUSTOMBUFSIZE);
                // All 52 bytes decode as 26 UTF-16 characters; trailing nulls are kept.
                strCustomBegin = Encoding.Unicode.GetString(wzCustomBegin);
            }
            else
                strCustomBegin = string.Empty;

            if (nesbec.nameextendCode == NAMEEXT_END_CODE.NAMEEXT_END_CUSTOM)
            {
                offset += (ushort)db.DBChainRead(chn, memx, offset, CUSTOMBUFSIZE);
                BinaryReader m_binrx = new BinaryReader(new MemoryStream(memx));
                wzCustomEnd = m_binrx.ReadBytes(CUSTOMBUFSIZE);
                strCustomEnd = Encoding.Unicode.GetString(wzCustomEnd);
            }
            else
                strCustomEnd = string.Empty;

        }

    }

    public class NAMEEXTHEADER
    {
        public uint header;

        /// <summary>
        /// Bits 0 to 5 are flags and the higher bits hold uIncludeAka: header 0x58 sets
        /// bIndividualStored and bCoupleStored and gives uIncludeAka 1.
        /// </summary>
        public bool bUseAka { get { return (header & 0x01) != 0; } }
        public bool bLastNameAllCaps { get { return (header & 0x02) != 0; } }
        public bool bUseDefault { get { return (header & 0x04) != 0; } }
        public bool bIndividualStored { get { return (header & 0x08) != 0; } }
        public bool bCoupleStored { get { return (header & 0x10) != 0; } }
        public bool bMarriageStored { get { return (header & 0x20) != 0; } }
        public ushort uIncludeAka { get { return (ushort)(header >> 6); } }

        public NAMEEXTHEADER(byte[] bytebuf)
        {
            BinaryReader m_binr = new BinaryReader(new MemoryStream(bytebuf));
            header = m_binr.ReadUInt32();
        }

    }

    public class NAMEEXT
    {
        public NAMEEXTHEADER nameextHeader;
        public NAMEEXTFORMAT nameextformatIndividual;
        public NAMEEXTFORMAT nameextformatCouple;
        public NAMEEXTFORMAT nameextformatMarriage;

        public NAMEEXT(Db db, uint chn)
        {
            // A zero chain leaves the header and all three formats null.
            if (chn != 0)
            {

                byte[] meme = new byte[NameConstant.SIZEOFNAMEEXTSETTING];
                ushort offset = 0;
                offset += (ushort)db.DBChainRead(chn, meme, (ushort)offset, NameConstant.SIZEOFNAMEEXTSETTING);
                nameextHeader = new NAMEEXTHEADER(meme);
                if (nameextHeader.bIndividualStored)
                {
                    nameextformatIndividual = new NAMEEXTFORMAT(db, chn, ref offset);
                }
                if (nameextHeader.bCoupleStored)
                {
                    nameextformatCouple = new NAMEEXTFORMAT(db, chn, ref offset);
                }
                if (nameextHeader.bMarriageStored)
                {
                    nameextformatMarriage = new NAMEEXTFORMAT(db, chn, ref offset);
                }
            }
        }
    }
}
