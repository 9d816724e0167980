/*
 * Holds the 59-byte payload of an aux record and reads it back as whichever record layout the
 * caller asks for. Each view property passes the buffer to a new object on every read, so nothing
 * is cached. The view setters are empty, so assigning through them changes nothing.
 */
using System;
using TaldaTor.FTM.Import.FTW;
using System.Runtime.InteropServices;

namespace TaldaTor.FTM.Import.FTW
{
    public class AuxContents
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=59)]
        byte[] byJunkdata;

        /// <summary>
        /// Leaves the buffer null, so the byJunk setter and bOnFreeList throw until a buffer
        /// exists.
        /// </summary>
        public AuxContents()
        {
        }

        public AuxContents(byte[] bytes)
        {
            // Copies only the first 59 bytes: a shorter input makes Array.Copy throw, and bytes
            // past index 58 are ignored.
            byJunkdata = new byte[59];
            Array.Copy(bytes, byJunkdata, 59);
        }

        public byte[] byJunk
        {
            get { return byJunkdata; }
            // Overwrites in place from index 0, so a 10-byte value changes bytes 0-9 and keeps
            // 10-58. A value longer than 59 bytes throws.
            set { Array.Copy(value, byJunkdata, value.Length); }
        }

        public CHAINRECORD chnrec
        {
            get { return new CHAINRECORD(byJunkdata, 0); }
        }

        public MRGRECORD mrg
        {
            get { return new MRGRECORD(byJunkdata); }
        }

        public ATTCHRECORD attch
        {
            get { return new ATTCHRECORD(byJunkdata);}
            // The value is discarded, and the view is rebuilt from the buffer on each get.
            set { }
        }

        public GROUPA grpA
        {
            get { return new GROUPA(byJunkdata); }
            set { }
        }
        public GROUPB grpB
        {
            get { return new GROUPB(byJunkdata); }
            set { }
        }
        public GROUPC grpC
        {
            get { return new GROUPC(byJunkdata); }
            set { }
        }
        public GROUPD grpD
        {
            get { return new GROUPD(byJunkdata); }
            set { }
        }
        public GROUPE grpE
        {
            get { return new GROUPE(byJunkdata); }
            set { }
        }
        public GROUPH grpH
        {
            get { return new GROUPH(byJunkdata, 0); }
            set { }
        }
        public GROUPI grpI
        {
            get { return new GROUPI(byJunkdata); }
            set { }
        }
        public GROUPJ grpJ
        {
            get { return new GROUPJ(byJunkdata); }
            set { }
        }
        public GROUPM grpM
        {
            get { return new GROUPM(byJunkdata); }
        }
        public GROUPO grpO
        {
            get { return new GROUPO(byJunkdata); }
            set { }
        }
        public FILEIDRECORD fidrec
        {
            get { return new FILEIDRECORD(byJunkdata); }
            set { }
        }
        public SOURCE src
        {
            get { return new SOURCE(byJunkdata); }
        }

        public byte bOnFreeList
        {
            get { return byJunkdata[0]; } // in FTM the first byte is used to say
            // that this record is free and should not be displayed
            set { }
        }
    }
}
