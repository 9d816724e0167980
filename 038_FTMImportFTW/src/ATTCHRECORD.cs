/*
 * Decodes a 36-byte attachment record from the start of a byte array and answers questions about
 * it. A 16-bit type field gives the kind of attachment, and the two classification methods sort it
 * into picture-like and OLE kinds. The remaining getters hand the stored file identifier or line
 * value to a Db, which does the lookup of bitmap data, OLE files, captions and other text, so
 * those calls need a Db.
 */
using System;
using System.IO;

namespace FTM.Import.FTW
{
    public class ATTCHRECORD
    {
        private uint attchObjOther;
        private uint lineCaption;
        private FTW_DATE_1ST_HALF dateOrigin;
        private uint ulHeight;
        private uint ulWidth;
        private ATTCHTYPE attchtypeType;
        private FILEID fidObj;
        private UInt16 uObjectType;
        private byte byCombined;
        private byte cContrast;
        private FTW_DATE_2ND_HALF date2Origin;

        /// <summary>
        /// The array needs at least 36 bytes, read in order as little-endian values: bytes 20-21
        /// hold the type, 22-27 the six-byte file identifier, 30 the flag byte and 32-35 the second
        /// date half.
        /// </summary>
        public ATTCHRECORD(byte[] bytes)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes, 0, 36));
            this.attchObjOther = reader.ReadUInt32();
            this.lineCaption = reader.ReadUInt32();
            this.dateOrigin = new FTW_DATE_1ST_HALF();
            this.dateOrigin.dwDate = reader.ReadUInt32();
            this.ulHeight = reader.ReadUInt32();
            this.ulWidth = reader.ReadUInt32();
            this.attchtypeType = (ATTCHTYPE)reader.ReadUInt16();
            this.fidObj = new FILEID(reader.ReadBytes(6));
            this.uObjectType = reader.ReadUInt16();
            this.byCombined = reader.ReadByte();
            this.cContrast = reader.ReadByte();
            this.date2Origin = new FTW_DATE_2ND_HALF();
            this.date2Origin.dwDate2 = reader.ReadUInt32();
        }

        /// <summary>
        /// True for the three picture types and the three scan types; every other type, the OLE
        /// ones included, gives false.
        /// </summary>
        public bool IsPicture()
        {
            switch(attchtypeType)
            {
                case ATTCHTYPE.ATTCHTYPE_PICTURE:
                case ATTCHTYPE.ATTCHTYPE_PICTURE_DISK:
                case ATTCHTYPE.ATTCHTYPE_PICTURE_DB:
                case ATTCHTYPE.ATTCHTYPE_SCAN_DISK:
                case ATTCHTYPE.ATTCHTYPE_SCAN_DB:
                case ATTCHTYPE.ATTCHTYPE_SCAN_INSERVER:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Only the embedded and linked OLE types count.
        /// </summary>
        public bool IsOleObject()
        {
            switch (attchtypeType)
            {
                case ATTCHTYPE.ATTCHTYPE_OLE_EMBED:
                case ATTCHTYPE.ATTCHTYPE_OLE_LINK:
                    return true;
            }
            return false;
        }

        public FILEID GetFileID()
        {
            return fidObj;
        }

        /// <summary>
        /// Each Db lookup below is keyed by FileIdName of the stored identifier; the record holds
        /// no data of its own beyond that identifier.
        /// </summary>
        public string GetBitmapPath(Db db)
        {
            return db.DBGetBitmapPath(fidObj.FileIdName());
        }

        public byte[] GetBitmapData(Db db)
        {
            return db.DBGetBitmapData(fidObj.FileIdName(), false);
        }

        public string GetOleObject(Db db, string dbFileName)
        {
            return db.DBGetOleObjectFile(fidObj.FileIdName(), dbFileName);
        }

        public OLEOBJECTTYPE GetOleObjectType(Db db)
        {
            return db.DBGetOleObjectType(fidObj.FileIdName());
        }

        /// <summary>
        /// Caption, category and description all resolve the same line value and differ only in the
        /// field code passed to the Db.
        /// </summary>
        public string GetCaption(Db db)
        {
            return db.DBLineToStr(lineCaption, FIELDCODE.ATTCH_CAPTION);            
        }

        public string GetCategory(Db db)
        {
            return db.DBLineToStr(lineCaption, FIELDCODE.ATTCH_CATEGORY);
        }

        public string GetDescription(Db db)
        {
            return db.DBLineToStr(lineCaption, FIELDCODE.ATTCH_DESCRIPTION);
        }

        /// <summary>
        /// The second half is copied only when the DATE, once its first half is set, reports
        /// qualifier 6; otherwise dwDate2 stays zero.
        /// </summary>
        public DATE GetDateOrigin(Db db)
        {
            DATE date = new DATE();
            date.dwDate = this.dateOrigin.dwDate;
            date.dwDate2 = 0;
            if (date.uQualifier == 6)
            {
                date.dwDate2 = this.date2Origin.dwDate2;
            }
            return date;
        }

        /// <summary>
        /// Tests bit 0x10 of the flag byte, so a byte of 0x30 gives true.
        /// </summary>
        public bool GetInScrapbook()
        {
            return (this.byCombined & 16) == 16;
        }

        /// <summary>
        /// Inverted test: true only while bit 0x20 is clear, so a flag byte of 0x30 is in the
        /// scrapbook but not in the show.
        /// </summary>
        public bool GetInShow()
        {
            return (this.byCombined & 32) == 0;
        }
    }
}
