/*
 * Reads a name-format block from a chain: a 4-byte header, then one NAMEEXTFORMAT each for
 * individual, couple and marriage when its header flag is set. The three are read in that order
 * because they advance one shared offset. With chain 0 nothing is read and every field stays null.
 */
using System;


namespace TaldaTor.FTM.Import.FTW
{
    public class NAMEEXT
    {
        public NAMEEXTHEADER nameextHeader;
       
        public NAMEEXTFORMAT nameextformatIndividual;
        public NAMEEXTFORMAT nameextformatCouple;
        public NAMEEXTFORMAT nameextformatMarriage;

        public NAMEEXT(Db db, uint chn)
        {
            if (chn != 0)
            {
               Byte[] bytebuf = new Byte[4];
               ushort offset = 0;
                
                offset += db.DBChainRead(chn, bytebuf, offset, 4);

                nameextHeader = new NAMEEXTHEADER(bytebuf);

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
