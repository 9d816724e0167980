/*
 * Decodes the 6-byte code block of a name format: a 4-byte setting word, then one byte each for
 * the begin code and the end code.
 */
using System;
using System.IO;

namespace TaldaTor.FTM.Import.FTW
{
    public class NESBeginEndCode
    {
        public uint nameextsetting;
        public NAMEEXT_BEGIN_CODE nameextbeginCode;
        public NAMEEXT_END_CODE nameextendCode;

        public NESBeginEndCode(Byte[] bytebuf)
        {
             MemoryStream ms = new MemoryStream(bytebuf);
             BinaryReader br = new BinaryReader(ms);

             nameextsetting = br.ReadUInt32();
             nameextbeginCode = (NAMEEXT_BEGIN_CODE) br.ReadByte();
             nameextendCode = (NAMEEXT_END_CODE) br.ReadByte();
        }
    }
}
