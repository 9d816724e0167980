/*
 * Holds a person's name as read from a record: four 16-bit offset words followed by 98 bytes of
 * UTF-16 text. Each offset word marks one part (first, middle, last or suffix), with its start
 * character in bits 0 to 5 and its inclusive end character in bits 6 to 11. The byte constructor
 * cuts each span out of the text, and strName keeps the whole text. The other two constructors set
 * only strName and leave the parts null.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace TaldaTor.FTM.Import.FTW
{
    public class Name
    {
        ushort uFOffset;
        ushort uMOffset;
        ushort uLOffset;
        ushort uSOffset;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 98)]
        private byte[] wzName;

        public string strFirstname;
        public string strMiddlename;
        public string strLastname;
        public string strSuffix;
        public string strName;

        public Name()
        {
            this.uFOffset = 0;
            this.uMOffset = 0;
            this.uLOffset = 0;
            this.uSOffset = 0;
            this.wzName = new byte[98];
            Array.Clear(this.wzName,0,98);
            this.strName = "";
        }

        public Name(byte[] Namebytes)
        {
             MemoryStream ms = new MemoryStream(Namebytes);
             BinaryReader br = new BinaryReader(ms);
             
             uFOffset = br.ReadUInt16();
             uMOffset = br.ReadUInt16();
             uLOffset = br.ReadUInt16();
             uSOffset = br.ReadUInt16();

             wzName = br.ReadBytes(98);

             int offsetFstart, offsetFend, offsetMstart, offsetMend;
             int offsetLstart, offsetLend, offsetSstart, offsetSend;
             
             // Example: an offset word of 0x0140 gives start 0 and end 5, so bytes 0 to 11, six
             // characters, are decoded.
             offsetFstart = (int)(uFOffset & 0x3F);                   //Name element start  (first name)
             offsetFend   = (int)((uFOffset & 0xFC0) >> 6);           //Name element end    (first name)
             offsetMstart = (int)(uMOffset & 0x3F);                   //Name element start  (middle name)
             offsetMend   = (int)((uMOffset & 0xFC0) >> 6);           //Name element end    (middle name)
             offsetLstart = (int)(uLOffset & 0x3F);                   //Name element start  (last name)
             offsetLend   = (int)((uLOffset & 0xFC0) >> 6);           //Name element end    (last name)
             offsetSstart = (int)(uSOffset & 0x3F);                   //Name element start  (suffix)
             offsetSend   = (int)((uSOffset & 0xFC0) >> 6);           //Name element end    (suffix)

             strFirstname = strMiddlename = strLastname = strSuffix = "";

             //Copy out each element component of the name.

             strFirstname  = Encoding.Unicode.GetString(wzName, (offsetFstart*2), ((offsetFend-offsetFstart+1)*2));
             strMiddlename = Encoding.Unicode.GetString(wzName, (offsetMstart*2), ((offsetMend-offsetMstart+1)*2));
             strLastname   = Encoding.Unicode.GetString(wzName, (offsetLstart*2), ((offsetLend-offsetLstart+1)*2));
             strSuffix     = Encoding.Unicode.GetString(wzName, (offsetSstart*2), ((offsetSend-offsetSstart+1)*2));

             // A part whose start and end both point at the same NUL character decodes to a single
             // "\0", which is turned into an empty string.
             if (strFirstname.CompareTo("\0")==0) { strFirstname = ""; }
             if (strMiddlename.CompareTo("\0")==0) { strMiddlename = ""; }
             if (strLastname.CompareTo("\0")==0) { strLastname = ""; }
             if (strSuffix.CompareTo("\0")==0) { strSuffix = ""; }

             this.strName = Db.UnicodeByteArrayToString(this.wzName, 0);
        }


        public Name(string stringName)
        {
            this.uFOffset = 0;
            this.uMOffset = 0;
            this.uLOffset = 0;
            this.uSOffset = 0;
            this.wzName = new byte[98];
            Array.Clear(this.wzName,0,98);
            this.strName = stringName;
        }

        /// <summary>
        /// An empty strName is shown as a fixed placeholder text, while NameIsEmpty still reports
        /// the name as empty.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (this.strName.Length == 0)
                    return "--- Unknown Name ---";
                else
                    return this.strName;
            }
        }

        /// <summary>
        /// This is one shared instance, so a change to its fields is seen by every holder, such as
        /// the fact refs that FTWMrg fills.
        /// </summary>
        public static Name EmptyName = new Name();

        public Boolean NameIsEmpty()
        {
            return this.strName.Length == 0;
        }
    }
}
