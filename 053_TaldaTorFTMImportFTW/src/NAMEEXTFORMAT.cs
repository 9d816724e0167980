/*
 * Reads one name format at the caller's offset and advances that offset. It reads a 6-byte
 * begin/end code block, then a 52-byte UTF-16 custom begin text only when the begin code is
 * custom, then a 52-byte custom end text only when the end code is custom. A block therefore takes
 * 6, 58 or 110 bytes.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace TaldaTor.FTM.Import.FTW
{
    public class NAMEEXTFORMAT
    {
         public NESBeginEndCode nesbec;

         [MarshalAs(UnmanagedType.ByValArray, SizeConst = 52)]
         private byte[] wzCustomBegin;

         [MarshalAs(UnmanagedType.ByValArray, SizeConst = 52)]
         private byte[] wzCustomEnd;

         public string strCustomBegin;
         public string strCustomEnd;

        public NAMEEXTFORMAT(Db db, uint chn, ref ushort offset)
        {
            Byte[] bytebuf = new Byte[6];
            Byte[] bytebuf2 = new Byte[52];


            offset += db.DBChainRead(chn, bytebuf, offset, 6);
            
             nesbec = new NESBeginEndCode(bytebuf);

                if (nesbec.nameextbeginCode == NAMEEXT_BEGIN_CODE.NAMEEXT_BEGIN_CUSTOM)
                {
                    offset += db.DBChainRead(chn, bytebuf2, offset, 52);

                    MemoryStream ms = new MemoryStream(bytebuf2);
                    BinaryReader br = new BinaryReader(ms);

                    wzCustomBegin = br.ReadBytes(52);

                    // The 52 bytes decode to 26 UTF-16 characters, trailing NULs included. A
                    // non-custom code leaves the string empty and the byte array null.
                    strCustomBegin = System.Text.Encoding.Unicode.GetString(wzCustomBegin);
                }
                else
                {
                    strCustomBegin = string.Empty;
                }

                if (nesbec.nameextendCode == NAMEEXT_END_CODE.NAMEEXT_END_CUSTOM)
                {
                    offset += db.DBChainRead(chn, bytebuf2, offset, 52);

                    MemoryStream ms = new MemoryStream(bytebuf2);
                    BinaryReader br = new BinaryReader(ms);

                    wzCustomEnd = br.ReadBytes(52);

                    strCustomEnd = System.Text.Encoding.Unicode.GetString(wzCustomEnd);
                }
                else
                {
                    strCustomEnd = string.Empty;
                }
        }

    }
}
