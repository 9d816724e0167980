using System;
using System.Linq;
using TaldaTor.FTM.Import.FTW;
using System.IO;
using System.Drawing;


namespace TaldaTor.FTM.Import.FTW
{
    public class ATTCHRECORD
    {
        uint attchObjOther = 0;	// internal index of the
                                //aux record containing the caption, category, and description
                                //of this attachment
        uint lineCaption;		// internal index of Caption line;

        FTW_DATE_1ST_HALF dateOrigin;	//creation date of the attachment
		uint ulHeight;			//height in pixels
		uint ulWidth;			//width in pixels

		ATTCHTYPE attchtypeType;
		FILEID fidObj;	// fileid of JPEG, 24BIT, etc. bit map file or ole stuff file

		ushort uObjectType;

		byte byCombined;	//Last digit indicates whether this is in the scrapbook
							// second indicates if the pane of glass icon should be used
		byte cContrast;
		FTW_DATE_2ND_HALF date2Origin;  // for date range, credited date from the file


        /// <summary>
        /// Reads 36 bytes: five uints, a ushort type, a 6-byte file id, a ushort, two single bytes
        /// and a final uint. The array must hold at least 36 bytes.
        /// </summary>
        public ATTCHRECORD(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream(bytes, 0, 36);
            BinaryReader reader = new BinaryReader(ms);
            attchObjOther = reader.ReadUInt32();
            lineCaption = reader.ReadUInt32();
            dateOrigin = new FTW_DATE_1ST_HALF();
            dateOrigin.dwDate = reader.ReadUInt32();
            ulHeight = reader.ReadUInt32();
            ulWidth = reader.ReadUInt32();
            attchtypeType = (ATTCHTYPE)reader.ReadUInt16();
            fidObj = new FILEID(reader.ReadBytes(6));
            uObjectType = reader.ReadUInt16();
            byCombined = reader.ReadByte();
            cContrast = reader.ReadByte();
            date2Origin = new FTW_DATE_2ND_HALF();
            date2Origin.dwDate2 = reader.ReadUInt32();
        }

        public bool IsPicture()
        {
            switch (attchtypeType)
            {
                case ATTCHTYPE.ATTCHTYPE_24BITIMG:
                case ATTCHTYPE.ATTCHTYPE_1BITIMG:
                case ATTCHTYPE.ATTCHTYPE_PCD:
                case ATTCHTYPE.ATTCHTYPE_24CLIPIMG:
                case ATTCHTYPE.ATTCHTYPE_J2K:
                    return true;
                default:
                    break;
                // OLE links are not pictures; IsObject reports them instead.
                case ATTCHTYPE.ATTCHTYPE_OLE_LINK:
                    break;
            }
            return false;
        }

        public bool IsObject()
        {
            switch (attchtypeType)
            {
                case ATTCHTYPE.ATTCHTYPE_OLE_EMBED:
                case ATTCHTYPE.ATTCHTYPE_OLE_LINK:
                    return true;
                default:
                    break;
            }
            return false;
        }

        public FILEID GetFileID()
        {
            return fidObj;
        }

        public System.Drawing.Bitmap GetBitmap(Db db)
        {
            return db.DBGetBitmap(GetFileID().FileIdName(), false);
        }

        public String GetCaption(Db db)
        {
            return db.DBLineToStr(lineCaption, FIELDCODE.ATTCH_CAPTION);
        }

        public String GetCategory(Db db)
        {
            // Category and description are read through the caption line index with a different
            // field code, not through attchObjOther.
            return db.DBLineToStr(lineCaption, FIELDCODE.ATTCH_CATEGORY);
        }

        public String GetDescription(Db db)
        {
            return db.DBLineToStr(lineCaption, FIELDCODE.ATTCH_DESCRIPTION);
        }

        public DATE GetDateOrigin(Db db)
        {
            DATE origDate = new DATE();
            origDate.dwDate = dateOrigin.dwDate;
            origDate.dwDate2 = 0;
            // The second date half is used only for the "more date" qualifier; otherwise dwDate2
            // stays 0.
            if (origDate.uQualifier == (byte)DATEQUALIFIER.DATE_MORE_DATE) // if when/credited is a range date
                origDate.dwDate2 = date2Origin.dwDate2;
            return origDate;
        }

        public bool GetInScrapbook()
        {
            // Bit 0x10 set means the attachment is in the scrapbook.
            return (byCombined & 0x10) == 0x10;
        }

        public bool GetInShow()
        {
            // The 0x20 bit is inverted: clear means shown in the slideshow, set means not shown.
            return (byCombined & 0x20) == 0;
        }

    }
}
