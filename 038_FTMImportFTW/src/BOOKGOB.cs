/*
 * Builds an in-memory list of books and their items from the database's library record. BookReader
 * reads the library record and opens its goblist of books. It walks that list's as-added links
 * from entry 1 and decodes each book's BOOKGOB for name, author and the goblist of its items. It
 * walks each item list the same way, starting from entry 0. Each item keeps its goblist record, so
 * its style can later be loaded and turned into RTF text through the Db kept from construction.
 */
using System;
using System.IO;

namespace FTM.Import.FTW
{
    /// <summary>
    /// Decodes the fixed 46-byte head of a book's auxiliary record: eleven little-endian 32-bit
    /// values (44 bytes), then one 16-bit value. Two of the words are dates held as
    /// FTW_DATE_1ST_HALF. BookReader passes lnName and lnAuthor to DBLineToStr.
    /// </summary>
    public class BOOKGOB
    {
        public uint glBookitems;
        public uint style;
        public uint library;
        public uint lnName;
        public uint lnAuthor;
        public FTW_DATE_1ST_HALF dtStarted;
        public FTW_DATE_1ST_HALF dtLastEdit;
        public uint ulNumPages;
        public uint ulStartingPage;
        public uint bkflags;
        public uint ulStartingPageAfterTOC;
        public ushort uPosAfterTOC;

        public BOOKGOB(byte[] bytes)
        {
            // Input shorter than 46 bytes makes the MemoryStream constructor throw; bytes past 46
            // are ignored.
            BinaryReader br = new BinaryReader(new MemoryStream(bytes, 0, 46));

            glBookitems = br.ReadUInt32();
            style = br.ReadUInt32();
            library = br.ReadUInt32();
            lnName = br.ReadUInt32();
            lnAuthor = br.ReadUInt32();
            dtStarted = new FTW_DATE_1ST_HALF(br.ReadUInt32());
            dtLastEdit = new FTW_DATE_1ST_HALF(br.ReadUInt32());
            ulNumPages = br.ReadUInt32();
            ulStartingPage = br.ReadUInt32();
            bkflags = br.ReadUInt32();
            ulStartingPageAfterTOC = br.ReadUInt32();
            uPosAfterTOC = br.ReadUInt16();
        }
    }

    public class BookReader
    {
        /// <summary>
        /// Kept after construction so the style methods can read through the same database.
        /// </summary>
        public Db m_db;
        public ushort m_BookCount;
        /// <summary>
        /// Books keyed by their entry position in the library's goblist; totalBookItems counts
        /// items across all of them.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, FtwBook> books;
        public int totalBookItems;

        public BookReader(Db db)
        {
            int bi;
            ushort pos;
            byte[] bytes;

            m_db = db;
            m_BookCount = 0;
            books = new System.Collections.Generic.Dictionary<int, FtwBook>();
            // Only glBooks from the library record is used here.
            LibraryRec library = new LibraryRec(m_db.GetAuxRecord(m_db.auxLibraries).unContents.byJunk);

            // A zero glBooks means there is no book list, so books stays empty and both counts
            // stay zero.
            if (library.glBooks != 0)
            {
                GOBLISTHEADER goblist = new GOBLISTHEADER(m_db, library.glBooks);
                // The used count includes entry 0, which the book loop never reads; a
                // gposNumUsed of 0 leaves the count at zero.
                m_BookCount = (ushort)(goblist.gposNumUsed > 0 ? goblist.gposNumUsed - 1 : 0);
                if (m_BookCount > 0)
                {
                    // The walk starts at entry 1 and then follows gtAsAdded_gndxNext, so the links
                    // fix the order and m_BookCount only bounds the number of steps.
                    pos = 1;
                    for (bi = 1; bi <= m_BookCount; bi++)
                    {
                        FtwBook book;

                        // Loop over all books in the Book Library
                        if (!this.books.TryGetValue(pos, out book))
                        {
                            // New book, add it to the books dictionary
                            book = new FtwBook();
                            this.books.Add(pos, book);
                        }

                        // The whole books chain is read again into a fresh 64 KiB buffer on each
                        // step; the length is cast to ushort, so at most 65535 bytes are read.
                        bytes = new byte[65535];
                        m_db.DBChainRead(library.glBooks, bytes, 0, (ushort)m_db.DBChainLength(library.glBooks));

                        // Records sit after the 32-byte goblist header, each 14 bytes plus the
                        // list's private data; with uPrivateDataSize 4, entry 2 starts at 32 + 2 *
                        // 18 = 68.
                        GOBLISTREC glr = new GOBLISTREC(bytes, 32 + (uint)pos * (uint)(14 + goblist.uPrivateDataSize));
                        BOOKGOB bookgob = new BOOKGOB(m_db.GetAuxRecord(glr.gob).unContents.byJunk);

                        book.name = m_db.DBLineToStr(bookgob.lnName, FIELDCODE.FIELDCODE_NONE);
                        book.author = m_db.DBLineToStr(bookgob.lnAuthor, FIELDCODE.FIELDCODE_NONE);

                        GOBLISTHEADER glh_book_item = new GOBLISTHEADER(m_db, bookgob.glBookitems);

                        // Unlike the book list, the full used count bounds this walk, which starts
                        // at entry 0.
                        uint j = glh_book_item.gposNumUsed;
                        if (j > 0)
                        {
                            bytes = new byte[65535];
                            m_db.DBChainRead(bookgob.glBookitems, bytes, 0, (ushort)m_db.DBChainLength(bookgob.glBookitems));

                            ushort bip = 0;
                            for (ushort i = 0; i < j; i++)
                            {
                                FtwBookItem bookitem = new FtwBookItem();
                                bookitem.glr2 = new GOBLISTREC(bytes, 32 + (uint)bip * (uint)(14 + glh_book_item.uPrivateDataSize));
                                // The item's private data follows its 14-byte record directly, at
                                // the same offset plus 14.
                                bookitem.bkpd = new BKIPRIVATEDATA(bytes, 32 + bip * (14 + glh_book_item.uPrivateDataSize) + 14);

                                bookitem.title = m_db.DBLineToStr(bookitem.bkpd.lnName, FIELDCODE.FIELDCODE_NONE);
                                // A title "Index" in a book named "Family" gives the name "Index
                                // for Family".
                                bookitem.name = bookitem.title + " for " + book.name;
                                bookitem.indPrimary = bookitem.bkpd.indPrimary;
                                bookitem.mrgPrimary = bookitem.bkpd.mrgPrimary;
                                bookitem.bookItemType = (BOOKITEMTYPE)bookitem.glr2.gobtype;
                                // Items are keyed by record index; a link that leads back to an
                                // index already added makes Add throw ArgumentException.
                                book.items.Add(bip, bookitem);
                                this.totalBookItems += 1;
                                // A next link of 0xFFFF ends the chain early; otherwise the loop
                                // stops after gposNumUsed items.
                                bip = bookitem.glr2.gtAsAdded_gndxNext;
                                if (UInt16.MaxValue == bip)
                                    break;
                            }
                        }

                        // 0xFFFF ends the book chain; a link back to a position already seen
                        // reuses that FtwBook from the dictionary and overwrites its name and
                        // author.
                        pos = glr.gtAsAdded_gndxNext;
                        if (UInt16.MaxValue == pos)
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new Style from the gob id held in the item's goblist record.
        /// </summary>
        public Style GetBookItemStyle(FtwBookItem bi)
        {
            return new Style(m_db, bi.glr2.gob);
        }

        public string GetBookItemStyleRTFString(Style style)
        {
            /**********************************************************
             * Return the style page's RTF text, if it has one,
             * else create a "plain style" of RTF text.
             **********************************************************/

            uint auxStyleText = style.StyleGetAttchRTF();
            string sRet = string.Empty;

            // A zero from StyleGetAttchRTF means no attached text.
            if (auxStyleText != 0)
            {
                sRet = m_db.DBGetBookTextItem(auxStyleText);
            }
            else
            {
                // The fallback declares System and Times New Roman fonts, one black color and a
                // Normal style at 24 half-points, which is 12 pt.
                sRet = "{\\rtf1\\ansi\\deff0 {\\fonttbl{\\f0\\fnil System;}{\\f1\\froman Times New Roman;}}{\\colortbl\\red0\\green0\\blue0;}{\\stylesheet{\\s0\\fs24 Normal Text;}}\\pard \\f0\\fs24{\\f1\\fs18}}";
            }
            return sRet;
        }

        /// <summary>
        /// Builds a new Style on each call, then defers to the Style overload.
        /// </summary>
        public string GetBookItemStyleRTFString(FtwBookItem bi)
        {
            /**********************************************************
             * Return the style page assicated with a BOOKITEM's RTF  *
             * text, if it has one, else create a "plain style" of    *
             * RTF text.                                              *
             **********************************************************/

            Style style = GetBookItemStyle(bi);
            return GetBookItemStyleRTFString(style);
        }
    }

    /// <summary>
    /// One book's name, author and items, keyed by each item's position in the book's goblist.
    /// </summary>
    public class FtwBook
    {
        public string name;
        public string author;
        public System.Collections.Generic.Dictionary<int, FtwBookItem> items;

        public FtwBook()
        {
            this.items = new System.Collections.Generic.Dictionary<int, FtwBookItem>();
        }
    }

    /// <summary>
    /// indPrimary and mrgPrimary are copied from the private data, and bookItemType is the record's
    /// gobtype cast to BOOKITEMTYPE. glr2 is kept so GetBookItemStyle can find the gob.
    /// </summary>
    public class FtwBookItem
    {
        public string name;
        public string title;
        public uint indPrimary;
        public uint mrgPrimary;
        public BOOKITEMTYPE bookItemType;
        public GOBLISTREC glr2;
        public BKIPRIVATEDATA bkpd;
    }
}
