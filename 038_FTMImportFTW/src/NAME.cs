/*
 * Holds a person's name, decoded from four 16-bit offset words followed by a 98-byte UTF-16
 * buffer. Each offset word packs a start character index in bits 0 to 5 and an end index in bits 6
 * to 11, and these cut the first, middle, last and suffix parts from the buffer, while the whole
 * buffer becomes strName. The other two constructors build an empty name or a plain-string name
 * and leave the parts unset.
 */
using System; using FTM.Shared;
using System.IO;
using System.Text;

namespace FTM.Import.FTW
{
    /*--------------NAME---------*/
    public class Name
    {
        /// <summary>
        /// 98 bytes hold 49 UTF-16 characters.
        /// </summary>
        private const int NAMEBUFSIZE = 98;

        private ushort uFOffset;
        private ushort uMOffset;
        private ushort uLOffset;
        private ushort uSOffset;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = NAMEBUFSIZE)]
        private byte[] wzName;// size = 98

        public string strFirstname;
        public string strMiddlename;
        public string strLastname;
        public string strSuffix;

        public string strName;

        /// <summary>
        /// One shared empty instance; FTWMrg assigns it to fact references, so they all point to
        /// this object.
        /// </summary>
        public static Name EmptyName = new Name();

        public Name()
        {
            uFOffset = 0;
            uMOffset = 0;
            uLOffset = 0;
            uSOffset = 0;
            wzName = new byte[NAMEBUFSIZE];
            Array.Clear(wzName,0,NAMEBUFSIZE);
            strName = "";
        }

        public Name(byte[] Namebytes)
        {
            BinaryReader m_binr = new BinaryReader(new MemoryStream(Namebytes));
            uFOffset = m_binr.ReadUInt16();
            uMOffset = m_binr.ReadUInt16();
            uLOffset = m_binr.ReadUInt16();
            uSOffset = m_binr.ReadUInt16();
            wzName = m_binr.ReadBytes(NAMEBUFSIZE);

            int start, stop;
            // uFOffset 0x0143 gives start 3 and stop 5, so characters 3 to 5 (bytes 6 to 11) form
            // the first name.
            start = uFOffset & 0x3F;
            stop = (uFOffset & 0xFC0) >> 6;

            int mstart = uMOffset & 0x3F;
            int mstop = (uMOffset & 0xFC0) >> 6;

            int lstart, lstop;
            lstart = uLOffset & 0x3F;
            lstop = (uLOffset & 0xFC0) >> 6;

            int sstart, sstop;
            sstart = uSOffset & 0x3F;
            sstop = (uSOffset & 0xFC0) >> 6;

            strFirstname = strMiddlename = strLastname = strSuffix = "";

            // first name
            strFirstname = Encoding.Unicode.GetString(wzName, start * 2, (stop - start + 1) * 2);
            strMiddlename = Encoding.Unicode.GetString(wzName, mstart * 2, (mstop - mstart + 1) * 2);
            strLastname = Encoding.Unicode.GetString(wzName, lstart * 2, (lstop - lstart + 1) * 2);
            strSuffix = Encoding.Unicode.GetString(wzName, sstart * 2, (sstop - sstart + 1) * 2);
            // A part that decodes to a single null character is treated as empty.
            if (strFirstname.CompareTo("\0") == 0) strFirstname = "";
            if (strMiddlename.CompareTo("\0") == 0) strMiddlename = "";
            if (strLastname.CompareTo("\0") == 0) strLastname = "";
            if (strSuffix.CompareTo("\0") == 0) strSuffix = "";
            // strName is decoded from the whole buffer starting at byte 0, independent of the four
            // part offsets.
            strName = Db.UnicodeByteArrayToString(wzName, 0);
        }

        public Name(string stringName)
        {
            uFOffset = 0;
            uMOffset = 0;
            uLOffset = 0;
            uSOffset = 0;
            wzName = new byte[NAMEBUFSIZE];
            Array.Clear(wzName,0,NAMEBUFSIZE);
            strName = stringName;
        }
        /*	returns TRUE if the name is empty */
        public bool NameIsEmpty()
        {
            return (strName.Length == 0);
        }

        public string DisplayName
        {
            get
            {
                // An empty strName displays as the shared unknown-name text.
                return (strName.Length == 0) ? GlobalStrings.UnknownName : strName;
            }
        }
    }

}
