/*
 * Holds the 59-byte payload of an aux record and reinterprets it on demand. Each property getter
 * builds a fresh object of its record type from the start of the same buffer, so the layouts
 * overlay one another and the right one depends on what the record holds. Nothing is cached, and
 * editing a returned object does not change the buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace FTM.Import.FTW
{    
    public class AuxContents
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 59)]
        private byte[] byJunkdata;

        /// <summary>
        /// Leaves the buffer null, so the accessors need an object built with the byte constructor.
        /// </summary>
        public AuxContents()
        {
        }

        /// <summary>
        /// The source array needs at least 59 bytes; they are copied, so later changes to the
        /// source do not reach this object.
        /// </summary>
        public AuxContents(byte[] bytes)
        {
            byJunkdata = new byte[59];
            Array.Copy(bytes, byJunkdata, 59);
        }

        public byte[] byJunk
        {
           get{
               return byJunkdata;}
           // Copies into the existing buffer rather than replacing it; a value longer than 59
           // bytes throws and a shorter one leaves the tail unchanged.
           set{
               Array.Copy(value, byJunkdata, value.Length);}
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
            get { return new ATTCHRECORD(byJunkdata); }
            set{ }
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
            // Unlike the others, passes an explicit offset of zero; the layout occupies the first
            // 30 bytes.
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
            // The first payload byte, the same byte that starts every overlaid layout.
            get { return byJunkdata[0]; }
            set {}
        }
    }
}
