/*
 * Holds one individual's fixed 128-byte record and the related data that the record points to. One
 * constructor zeroes every field for a new record, and SaveInd packs the fields back into slot
 * m_indnum of the IND.DB file object. The other constructor unpacks a stored record and, unless
 * the record is marked deleted, builds the name from 46 bytes in the record plus up to 60 overflow
 * bytes. The grpAind to grpHind fields hold numbers that the DBIndGet* accessors pass to
 * m_db.GetAuxRecord to reach further dates, lines, citations, marriages and parentages. The Read*
 * methods then combine those accessors into Address, Medical, note, marriage, parentage and fact
 * lists, and any nonzero fn or extended fact code is routed through the fact chain kept under
 * grpHind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;
using TaldaTor.FTM.Import.FTW.CompoundFile;
using TaldaTor.FTM.Import.FTW.CompoundFile.Storage;

namespace TaldaTor.FTM.Import.FTW
{
    /// <summary>
    /// Fields are public and filled directly by the constructors. The byte order of the 128-byte
    /// record is fixed by SaveInd and the reading constructor, not by the order of the declarations
    /// below.
    /// </summary>
    public class FTWInd
    {
        /// <summary>
        /// Four marriage numbers stored in the record itself. DBIndGetNumMarriages counts them only
        /// up to the first zero, so a zero ends the embedded list, and any further marriages come
        /// from the grpGind chain.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public uint[] mrgMarriages;
        /// <summary>
        /// Holds the first 46 bytes of the name. When chnNameOverflow is nonzero, 60 more bytes are
        /// read from that chain and appended, giving the 106-byte buffer that is passed to Name.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 46)]
        public byte[] shortnameName;

        public uint dateDate0;
        public uint dateDate1;
        public uint lineLine0;
        public uint lineLine1;
        /// <summary>
        /// A single line value shared by all eight address field codes in DBIndGetLineNth.
        /// </summary>
        public uint lineAddress;
        /// <summary>
        /// Attachment chain passed to DBGetAttch and DBGetNote. Scrapbook items start at slot 10,
        /// and slots 2 through 7 are compared against them to set the bPref flags.
        /// </summary>
        public uint chnAttchs;
        /// <summary>
        /// Chain read at offset 0 for the 60 name bytes that do not fit in shortnameName. Zero
        /// means the name ends within the record.
        /// </summary>
        public uint chnNameOverflow;
        public uint grpAind;
        public uint grpBind;
        /// <summary>
        /// Aux record holding source citation chains 2 to 14.
        /// </summary>
        public uint grpCind;
        /// <summary>
        /// Aux record holding sources 0 and 1, the death cause and medical lines with their source
        /// chains, height, weight and refnumRefNum.
        /// </summary>
        public uint grpDind;
        /// <summary>
        /// Aux record holding the AKA name with its overflow chain, chnNameExt for the title, and
        /// chnParentages for every parentage after the first.
        /// </summary>
        public uint grpEind;
        /// <summary>
        /// Used directly as a chain number for marriages beyond the four embedded ones. Each 4-byte
        /// entry holds one marriage number.
        /// </summary>
        public uint grpGind;
        /// <summary>
        /// Marriage number of the first parentage. When it is zero, DBIndGetNumParentages reports
        /// no parentages at all, even if grpEind has a parentage chain.
        /// </summary>
        public uint mrgParents1;
        /// <summary>
        /// Only the low 7 bits are read, through PrefMarriage.
        /// </summary>
        public uint dwMrgNameFmt;
        /// <summary>
        /// Packed flags. Mask 16 marks a deleted record, mask 96 holds the sex, and masks 896 and
        /// 7168 hold the two statuses of the first parentage.
        /// </summary>
        public ushort boolgroup;
        /// <summary>
        /// Aux record holding the fact chain, the grpI and grpJ records that supply second date
        /// words, the search date and the UUID line.
        /// </summary>
        public uint grpHind;

        /// <summary>
        /// Null for deleted records and for records created with the new-record constructor, since
        /// only the reading constructor builds it.
        /// </summary>
        public Name name;
        /// <summary>
        /// Set by ReadAddress; null until that method is called.
        /// </summary>
        public Address address;
        /// <summary>
        /// Set by ReadMedical; null until that method is called.
        /// </summary>
        public Medical medical;
        /// <summary>
        /// Set by ReadNote from the attachment chain.
        /// </summary>
        public string indNote;
        public ushort uNumScrapbookItem;
        public ScrapbookImage indimage;
        /// <summary>
        /// Set by ReadExtra; it stays empty when grpDind is 0.
        /// </summary>
        public string refId;

        /// <summary>
        /// Record index within IND.DB. SaveInd writes the record at byte offset m_indnum * 128, so
        /// index 3 lands at offset 384.
        /// </summary>
        public uint m_indnum;
        public Db m_db;

        /// <summary>
        /// Each of these lists stays null until ReadIndFacts, ReadIndMrgs or ReadIndParentage fills
        /// it.
        /// </summary>
        public List<Fact> indFactArray;
        public List<IndMrg> indMrgArray;
        public List<IndParentage> indParentArray;

        #region IND

        /// <summary>
        /// Creates a blank record for index indnum. Both arrays are allocated at their full sizes
        /// so that SaveInd can write a complete 128-byte record right away, but the name, address
        /// and lists are left null.
        /// </summary>
        public FTWInd(Db db, uint indnum)
        {
            dateDate0 = 0;
            dateDate1 = 0;
            lineLine0 = 0;
            lineLine1 = 0;
            lineAddress = 0;
            chnAttchs = 0;
            chnNameOverflow = 0;
            grpAind = 0;
            grpBind = 0;
            grpCind = 0;
            grpDind = 0;
            grpEind = 0;
            grpGind = 0;
            mrgParents1 = 0;
            // The array must keep exactly four entries, because SaveInd writes indexes 0 to 3 and
            // the reading constructor reads the same four.
            mrgMarriages = new uint[4];
            mrgMarriages[0] = 0;
            mrgMarriages[1] = 0;
            mrgMarriages[2] = 0;
            mrgMarriages[3] = 0;
            dwMrgNameFmt = 0;
            boolgroup = 0;
            // The array must stay exactly 46 bytes long. SaveInd writes the whole array, so any
            // other length shifts grpHind and changes the size of the record.
            shortnameName = new byte[46];
            grpHind = 0;
            
            m_db = db;
            m_indnum = indnum;
        }

        // write ind to database
        public void SaveInd()
        {
            // The buffer is exactly one record long: 18 uints (72 bytes), dwMrgNameFmt (4),
            // boolgroup (2), shortnameName (46) and grpHind (4) add up to 128. A MemoryStream
            // built on a supplied array cannot grow, so writing past 128 bytes throws.
            byte[] bytes = new byte[128];
            MemoryStream ms = new MemoryStream(bytes);
            BinaryWriter bw = new BinaryWriter(ms);
            // The write order must match the reading constructor field for field. BinaryWriter
            // writes each value little-endian.
            bw.Write(dateDate0);
            bw.Write(dateDate1);
            bw.Write(lineLine0);
            bw.Write(lineLine1);
            bw.Write(lineAddress);
            bw.Write(chnAttchs);
            bw.Write(chnNameOverflow);
            bw.Write(grpAind);
            bw.Write(grpBind);
            bw.Write(grpCind);
            bw.Write(grpDind);
            bw.Write(grpEind);
            bw.Write(grpGind);
            bw.Write(mrgParents1);
            bw.Write(mrgMarriages[0]);
            bw.Write(mrgMarriages[1]);
            bw.Write(mrgMarriages[2]);
            bw.Write(mrgMarriages[3]);
            bw.Write(dwMrgNameFmt);
            bw.Write(boolgroup);
            // The byte[] overload writes every byte of the array with no length prefix, which is
            // why the array's length matters.
            bw.Write(shortnameName);
            bw.Write(grpHind);

            bw.Flush();
            // Closing the writer also closes the MemoryStream, but the written bytes remain in the
            // bytes array, and that array is what is copied to the file.
            bw.Close();

            // Writes to the first readable file object named IND.DB, compared without regard to
            // case. If no object matches, nothing is written and no error is raised.
            foreach (FileObject f in m_db.m_isw.foCollection.Values)
            {
                if (f.CanRead && f.FileName.Equals("IND.DB", StringComparison.OrdinalIgnoreCase))
                {
                    // An index whose offset is at or past the current length becomes one new
                    // 128-byte record at the end. For example, with a 384-byte file, index 3
                    // (offset 384) is appended. Any larger index is also appended at the current
                    // end.
                    if (m_indnum * 128 >= f.Length)
                    {
                        // Seeking to the end leaves the position at the old length, which is where
                        // the write below lands after SetLength adds 128 bytes.
                        f.Seek(0, SeekOrigin.End);
                        f.SetLength(f.Length + 128);
                    }
                    else
                        f.Seek(m_indnum * 128, SeekOrigin.Begin);
                    f.Write(bytes, 0, 128);

                    // Only the first matching file object is written.
                    break;
                }
            }

            return;
        }

        /// <summary>
        /// Unpacks one IND.DB record in the same order that SaveInd writes it. IndRecbytes needs at
        /// least 128 bytes, otherwise a read throws EndOfStreamException.
        /// </summary>
        public FTWInd(Db db, int indnum, byte[] IndRecbytes)
        {
            MemoryStream ms = new MemoryStream(IndRecbytes);
            BinaryReader br = new BinaryReader(ms);
            dateDate0 = br.ReadUInt32();
            dateDate1 = br.ReadUInt32();
            lineLine0 = br.ReadUInt32();
            lineLine1 = br.ReadUInt32();
            lineAddress = br.ReadUInt32();
            chnAttchs = br.ReadUInt32();
            chnNameOverflow = br.ReadUInt32();
            grpAind = br.ReadUInt32();
            grpBind = br.ReadUInt32();
            grpCind = br.ReadUInt32();
            grpDind = br.ReadUInt32();
            grpEind = br.ReadUInt32();
            grpGind = br.ReadUInt32();
            mrgParents1 = br.ReadUInt32();
            mrgMarriages = new uint[4];
            mrgMarriages[0] = br.ReadUInt32();
            mrgMarriages[1] = br.ReadUInt32();
            mrgMarriages[2] = br.ReadUInt32();
            mrgMarriages[3] = br.ReadUInt32();
            dwMrgNameFmt = br.ReadUInt32();
            boolgroup = br.ReadUInt16();
            // ReadBytes returns whatever is left, up to 46 bytes. A short array therefore fails on
            // the grpHind read that follows, not here.
            shortnameName = br.ReadBytes(46);
            grpHind = br.ReadUInt32();

            m_db = db;
            // The int index is cast without a check, so a negative value wraps to a large uint.
            m_indnum = (uint)indnum;

            // Deleted records return here, so name stays null. DisplayName and ReadIndFacts
            // dereference name, so they need a record for which IsDeleted returns false.
            if ((boolgroup & 16) != 0)
            {
                return;
            }
            // The name buffer is 106 bytes: 46 from the record and 60 from the overflow chain.
            // With no overflow chain, the last 60 bytes stay zero.
            byte[] bytesName = new byte[106];
            Array.Copy(shortnameName, 0, bytesName, 0, 46);
            byte[] bytesTemp = new byte[60];
            if (chnNameOverflow != 0)
            {
                m_db.DBChainRead(chnNameOverflow, bytesTemp, 0, 60);
                Array.Copy(bytesTemp, 0, bytesName, 46, 60);
            }
            name = new Name(bytesName);

        }

        /// <summary>
        /// Works only on records whose name was built, meaning records read by the second
        /// constructor and not marked deleted.
        /// </summary>
        public string DisplayName { get { return name.DisplayName; } }

        public bool IsDeleted()
        {
            // Uses the same bit that stops the reading constructor before it builds the name.
            return ((boolgroup & 16) != 0);
        }

        public string sex
        {
            get
            {
                // Takes bits 5 and 6. For boolgroup 160, 160 & 96 is 32, and 32 >> 5 gives 1.
                // Enum.ToString returns the member name, or a number string if IndSex has no
                // member with that value.
                IndSex sex = (IndSex)((boolgroup & 96) >> 5);
                return sex.ToString();
            }
        }
        /// <summary>
        /// These two bit fields give the statuses of the first parentage only. For boolgroup 1152,
        /// 1152 &amp; 896 is 128, which gives 1, and 1152 &amp; 7168 is 1024, which also gives 1.
        /// </summary>
        public INDSTATUS IstatParentage1 { get { return (INDSTATUS)((boolgroup & 896) >> 7); } }
        public INDSTATUS IstatParentage2 { get { return (INDSTATUS)((boolgroup & 7168) >> 10); } }
        /// <summary>
        /// A value from 0 to 127. ReadIndMrgs compares it with the 1-based marriage index, so 0
        /// marks no marriage as preferred.
        /// </summary>
        public uint PrefMarriage { get { return dwMrgNameFmt & 127u; } }

        /// <summary>
        /// fc is first mapped with Db.DBGetRelatedFC and FIELD_NAME. With fn 0, IND_NAME is read
        /// from this record and IND_AKA from the grpEind aux record. Any nonzero fn goes to
        /// CFACT_IndGetNameNth instead. Other codes, and an AKA request when grpEind is 0, return
        /// Name.EmptyName.
        /// </summary>
        public Name DBIndGetNameNth(FIELDCODE fc, ushort fn)
        {
            FIELDCODE fcLocal;
            fcLocal = Db.DBGetRelatedFC(fc, FIELDTYPE.FIELD_NAME);
            if (fn > 0)
                return CFACT_IndGetNameNth(fn);
            byte[] bytes = new byte[106];
            byte[] bytesTemp = new byte[60];
            switch (fcLocal)
            {
                case FIELDCODE.IND_NAME:
                    // Repeats the assembly done in the reading constructor, so it returns a fresh
                    // Name each time rather than the cached name field.
                    Array.Copy(shortnameName, 0, bytes, 0, 46);
                    if (chnNameOverflow != 0)
                    {
                        m_db.DBChainRead(chnNameOverflow, bytesTemp, 0, 60);
                        Array.Copy(bytesTemp, 0, bytes, 46, 60);
                    }
                    return new Name(bytes);

                case FIELDCODE.IND_AKA:
                    if (grpEind == 0)
                        return Name.EmptyName;
                    AuxRecord arec = m_db.GetAuxRecord(grpEind);
                    // The AKA uses the same 46 + 60 byte split as the main name, with its own
                    // overflow chain.
                    Array.Copy(arec.unContents.grpE.shortnameAKA, 0, bytes, 0, 46);
                    if (arec.unContents.grpE.chnAKAOverflow != 0)
                    {
                        m_db.DBChainRead(arec.unContents.grpE.chnAKAOverflow, bytesTemp, 0, 60);
                        Array.Copy(bytesTemp, 0, bytes, 46, 60);
                    }
                    return new Name(bytes);

                default:
                    return Name.EmptyName;
            }
        }

        /// <summary>
        /// Changes only the in-memory record, so SaveInd must be called afterwards to store the
        /// change. The length limit counts characters, not bytes.
        /// </summary>
        public void DBIndSetNameNth(FIELDCODE fc, ushort fn, string strName)
        {
            if (strName.Length > 106)
                throw new FTWException();

            FIELDCODE fcLocal;
            fcLocal = Db.DBGetRelatedFC(fc, FIELDTYPE.FIELD_NAME);
            if (fn > 0)
            {
                MessageBox.Show("need to implement DBIndSetNameNth");
                return;
            }
            switch (fcLocal)
            {
                case FIELDCODE.IND_NAME:
                    // The name is stored as UTF-16 at two bytes per character, so only strings of
                    // up to 23 characters fit in the 46-byte field. A 20-character name fills 40
                    // bytes and the remaining 6 are cleared to zero. A longer name leaves
                    // shortnameName and chnNameOverflow unchanged.
                    if (strName.Length * 2 <= 46)
                    {
                        byte[] bout = Encoding.Unicode.GetBytes(strName);
                        Array.Clear(shortnameName, 0, shortnameName.Length);
                        Array.Copy(bout, 0, shortnameName, 0, (strName.Length * 2));
                    }
                    break;

                case FIELDCODE.IND_AKA:
                    break;

                default:
                    return;
            }
        }

        /// <summary>
        /// Follows grpEind and then its chnNameExt chain. Returns an empty string when either is
        /// zero; otherwise returns strCustomBegin of the individual name-extension format.
        /// </summary>
        public string DBIndGetTitle()
        {
            if (grpEind == 0)
                return string.Empty;
            AuxRecord arec = m_db.GetAuxRecord(grpEind);
            if (arec.unContents.grpE.chnNameExt == 0)
                return string.Empty;
            NAMEEXT nameExt = new NAMEEXT(m_db, arec.unContents.grpE.chnNameExt);
            return nameExt.nameextformatIndividual.strCustomBegin;
        }

        /// <summary>
        /// The fact chain is stored in the grpHind aux record. A return of 0 means there is no fact
        /// chain, and callers pass that 0 on to DBGetFieldRef.
        /// </summary>
        uint DBIndGetFactChain()
        {
            if (grpHind == 0)
                return 0;
            AuxRecord arec = m_db.GetAuxRecord(grpHind);
            return arec.unContents.grpH.auxFacts;
        }

        void DBIndGetBuiltInFactRef(FIELDCODE fc, FACTREF factref)
        {
            if (FIELDCODE.IND_NAME == fc || FIELDCODE.IND_NAME_SOURCE == fc)
            {
                factref.name = DBIndGetNameNth(fc, 0);
                factref.factrefstorage.date = DATE.dateEmpty;
                factref.factrefstorage.line = 0;
            }
            else
            {
                factref.name = Name.EmptyName;
                factref.factrefstorage.date = DBIndGetDate(fc);
                factref.factrefstorage.line = DBIndGetLine(fc);
            }
            factref.factrefstorage.srcref = DBIndGetCitChain(fc);
            factref.factrefstorage.bySubcode = 0;
        }

        /// <summary>
        /// Extended facts always read the fact chain at index factnum. Built-in facts read their
        /// own slot for factnum 0, and otherwise read the chain at factnum - 1, because the
        /// built-in slot counts as instance 0. For example, factnum 2 of a built-in fact is chain
        /// entry 1.
        /// </summary>
        void DBIndGetFactNth(FIELDCODE fc, ushort factnum, FACTREF factref)
        {
            ushort fact = CFACT.m_MapFCtoFact(fc);
            if (CFACT.m_IsExtFactFact(fact) || factnum != 0)
            {
                FIELDREF fr = m_db.DBGetFieldRef(DBIndGetFactChain(), fact);
                m_db.DBGetFactRef(fr, (ushort)(factnum - (CFACT.m_IsExtFactFact(fact) ? 0 : 1)), factref, 255);
            }
            else
                DBIndGetBuiltInFactRef(fc, factref);
        }

        /// <summary>
        /// Each CFACT_* method runs DBIndGetFactNth into a new FACTREF and returns one part of it,
        /// so each call repeats the full lookup.
        /// </summary>
        public DATE CFACT_IndGetDateNth(FIELDCODE fc, ushort fn)
        {
            FACTREF factref = new FACTREF();
            DBIndGetFactNth(fc, fn, factref);
            return factref.factrefstorage.date;
        }

        public uint CFACT_IndGetLineNth(FIELDCODE fc, ushort fn)
        {
            FACTREF factref = new FACTREF();
            DBIndGetFactNth(fc, fn, factref);
            return factref.factrefstorage.line;
        }

        public Name CFACT_IndGetNameNth(ushort fn)
        {
            FACTREF factref = new FACTREF();
            DBIndGetFactNth(FIELDCODE.IND_NAME, fn, factref);
            return factref.name;
        }

        public uint CFACT_IndGetCitNth(FIELDCODE fc, ushort fn)
        {
            FACTREF factref = new FACTREF();
            DBIndGetFactNth(fc, fn, factref);
            return factref.factrefstorage.srcref;
        }

        /// <summary>
        /// Counts the instances of a fact. A nonempty built-in slot counts as 1, but only when fc
        /// is 2047 or less. Each 17-byte entry in the fact chain adds 1 more. For example, a filled
        /// built-in slot plus a 51-byte chain gives 1 + 3 = 4.
        /// </summary>
        public ushort CFACT_IndNumFact(FIELDCODE fc)
        {
            ushort num = 0;
            ushort fact = CFACT.m_MapFCtoFact(fc);

            if ((ushort)fc <= 2047)
            {
                FACTREF factref = new FACTREF();
                DBIndGetBuiltInFactRef(fc, factref);
                // The slot counts as filled if any one of name, line, date or citation chain is
                // set.
                if (!factref.name.NameIsEmpty() || factref.factrefstorage.line != 0 ||
                    !factref.factrefstorage.date.DateIsEmpty() || factref.factrefstorage.srcref != 0)
                {
                    num = 1;
                }
            }
            FIELDREF fr = m_db.DBGetFieldRef(DBIndGetFactChain(), fact);
            // Integer division drops any partial entry at the end, and the sum is cast to ushort.
            return (ushort)(num + m_db.DBChainLength(fr.chain) / 17);
        }

        /// <summary>
        /// Each date is one 32-bit word. Dates 0 and 1 come from this record, 2 to 8 from the
        /// grpAind aux record, 9 to 14 from grpBind, and the search date from grpHind. When
        /// uQualifier is 6, dwDate2 is taken from a second aux record reached through grpHind: grpI
        /// for dates 0 to 12, and grpJ for 13, 14 and the search date.
        /// </summary>
        public DATE DBIndGetDateNth(FIELDCODE fc, ushort fn)
        {

            DATE date = new DATE();
            // The code mapped with FIELD_DATE is the one used both for the switch and for the
            // fact-chain call below.
            FIELDCODE fcLocal = Db.DBGetRelatedFC(fc, FIELDTYPE.FIELD_DATE);
            AuxRecord arec;

            //check if extented fact
            if (CFACT.m_IsExtFactFC(fcLocal) || fn > 0)
                return CFACT_IndGetDateNth(fcLocal, fn);

            //not an extented fact
            switch (fcLocal)
            {
                case FIELDCODE.IND_DATE_0:
                    date.dwDate = dateDate0;
                    // dwDate2 starts at 0. It changes only when the qualifier is 6 and both
                    // grpHind and its grpI are nonzero.
                    date.dwDate2 = 0;
                    if (date.uQualifier == 6 && grpHind != 0)
                    {
                        AuxRecord arhis = m_db.GetAuxRecord(grpHind);
                        if (arhis.unContents.grpH.grpI != 0)
                        {
                            AuxRecord arGrpI = m_db.GetAuxRecord(arhis.unContents.grpH.grpI);
                            date.dwDate2 = arGrpI.unContents.grpI.date2Date0.dwDate2;
                        }
                    }
                    return date;
                case FIELDCODE.IND_DATE_1:
                    date.dwDate = dateDate1;
                    date.dwDate2 = 0;
                    if (date.uQualifier == 6 && grpHind != 0)
                    {
                        AuxRecord arhis = m_db.GetAuxRecord(grpHind);
                        if (arhis.unContents.grpH.grpI != 0)
                        {
                            AuxRecord arGrpI = m_db.GetAuxRecord(arhis.unContents.grpH.grpI);
                            date.dwDate2 = arGrpI.unContents.grpI.date2Date1.dwDate2;
                        }
                    }
                    return date;
                case FIELDCODE.IND_DATE_2:
                    // With no grpAind aux record, dates 2 to 8 return DATE.dateEmpty without
                    // reading the second word.
                    if (grpAind == 0)
                        return DATE.dateEmpty;
                    arec = m_db.GetAuxRecord(grpAind);
                    date.dwDate = arec.unContents.grpA.dateDate2.dwDate;
                    date.dwDate2 = 0;
                    if (date.uQualifier == 6 && grpHind != 0)
                    {
                        AuxRecord arhis = m_db.GetAuxRecord(grpHind);
                        if (arhis.unContents.grpH.grpI != 0)
                        {
                            AuxRecord arGrpI = m_db.GetAuxRecord(arhis.unContents.grpH.grpI);
                            date.dwDate2 = arGrpI.unContents.grpI.date2Date2.dwDate2;
                        }
                    }
                    return date;
                case FIELDCODE.IND_DATE_3:
                    if (grpAind == 0)
                        return DATE.dateEmpty;
                    arec = m_db.GetAuxRecord(grpAind);
                    date.dwDate = arec.unContents.grpA.dateDate3.dwDate;
                    date.dwDate2 = 0;
                    if (date.uQualifier == 6 && grpHind != 0)
                    {
                        AuxRecord arhis = m_db.GetAuxRecord(grpHind);
                        if (arhis.unContents.grpH.grpI != 0)
                        {
                            AuxRecord arGrpI = m_db.GetAuxRecord(arhis.unContents.grpH.grpI);
                            date.dwDate2 = arGrpI.unContents.grpI.date2Date3.dwDate2;
                        }
                    }
                    return date;
                case FIELDCODE.IND_DATE_4:
                    if (grpAind == 0)
                        return DATE.dateEmpty;
                    arec = m_db.GetAuxRecord(grpAind);
                    date.dwDate = arec.unContents.grpA.dateDate4.dwDate;
                    date.dwDate2 = 0;
                    if (date.uQualifier == 6 && grpHind != 0)
                    {
                        AuxRecord arhis = m_db.GetAuxRecord(grpHind);
                        if (arhis.unContents.grpH.grpI != 0)
                        {
                            AuxRecord arGrpI = new AuxRecord(m_db.AUXfileobj, arhis.unContents.grpH.grpI);
                            date.dwDate2 = arGrpI.unContents.grpI.date2Date4.dwDate2;
                        }
                    }
                    return date;
                case FIELDCODE.IND_DATE_5:
                    if (grpAind == 0)
                        return DATE.dateEmpty;
                    arec = m_db.GetAuxRecord(grpAind);
                    date.dwDate = arec.unContents.grpA.dateDate5.dwDate;
                    date.dwDate2 = 0;
                    if (date.uQualifier == 6 && grpHind != 0)
                    {
                        AuxRecord arhis = m_db.GetAuxRecord(grpHind);
                        if (arhis.unContents.grpH.grpI != 0)
                        {
                            AuxRecord arGrpI = m_db.GetAuxRecord(arhis.unContents.grpH.grpI);
                            date.dwDate2 = arGrpI.unContents.grpI.date2Date5.dwDate2;
                        }
                    }
                    return date;
                case FIELDCODE.IND_DATE_6:
                    if (grpAind == 0)
                        return DATE.dateEmpty;
                    arec = m_db.GetAuxRecord(grpAind);
                    date.dwDate = arec.unContents.grpA.dateDate6.dwDate;
                    date.dwDate2 = 0;
                    if (date.uQualifier == 6 && grpHind != 0)
                    {
                        AuxRecord arhis = m_db.GetAuxRecord(grpHind);
                        if (arhis.unContents.grpH.grpI != 0)
                        {
                            AuxRecord arGrpI = m_db.GetAuxRecord(arhis.unContents.grpH.grpI);
                            date.dwDate2 = arGrpI.unContents.grpI.date2Date6.dwDate2;
                        }
                    }
                    return date;
                case FIELDCODE.IND_DATE_7:
                    if (grpAind == 0)
                        return DATE.dateEmpty;
                    arec = m_db.GetAuxRecord(grpAind);
                    date.dwDate = arec.unContents.grpA.dateDate7.dwDate;
                    date.dwDate2 = 0;
                    if (date.uQualifier == 6 && grpHind != 0)
                    {
                        AuxRecord arhis = m_db.GetAuxRecord(grpHind);
                        if (arhis.unContents.grpH.grpI != 0)
                        {
                            AuxRecord arGrpI = m_db.GetAuxRecord(arhis.unContents.grpH.grpI);
                            date.dwDate2 = arGrpI.unContents.grpI.date2Date7.dwDate2;
                        }
                    }
                    return date;
                case FIELDCODE.IND_DATE_8:
                    if (grpAind == 0)
                        return DATE.dateEmpty;
                    arec = m_db.GetAuxRecord(grpAind);
                    date.dwDate = arec.unContents.grpA.dateDate8.dwDate;
                    date.dwDate2 = 0;
                    if (date.uQualifier == 6 && grpHind != 0)
                    {
                        AuxRecord arhis = m_db.GetAuxRecord(grpHind);
                        if (arhis.unContents.grpH.grpI != 0)
                        {
                            AuxRecord arGrpI = m_db.GetAuxRecord(arhis.unContents.grpH.grpI);
                            date.dwDate2 = arGrpI.unContents.grpI.date2Date8.dwDate2;
                        }
                    }
                    return date;
                case FIELDCODE.IND_DATE_9:
                    // Dates 9 to 14 depend on grpBind in the same way that dates 2 to 8 depend on
                    // grpAind.
                    if (grpBind == 0)
                        return DATE.dateEmpty;
                    arec = m_db.GetAuxRecord(grpBind);
                    date.dwDate = arec.unContents.grpB.dateDate9.dwDate;
                    date.dwDate2 = 0;
                    if (date.uQualifier == 6 && grpHind != 0)
                    {
                        AuxRecord arhis = m_db.GetAuxRecord(grpHind);
                        if (arhis.unContents.grpH.grpI != 0)
                        {
                            AuxRecord arGrpI = m_db.GetAuxRecord(arhis.unContents.grpH.grpI);
                            date.dwDate2 = arGrpI.unContents.grpI.date2Date9.dwDate2;
                        }
                    }
                    return date;
                case FIELDCODE.IND_DATE_10:
                    if (grpBind == 0)
                        return DATE.dateEmpty;
                    arec = m_db.GetAuxRecord(grpBind);
                    date.dwDate = arec.unContents.grpB.dateDate10.dwDate;
                    date.dwDate2 = 0;
                    if (date.uQualifier == 6 && grpHind != 0)
                    {
                        AuxRecord arhis = m_db.GetAuxRecord(grpHind);
                        if (arhis.unContents.grpH.grpI != 0)
                        {
                            AuxRecord arGrpI = m_db.GetAuxRecord(arhis.unContents.grpH.grpI);
                            date.dwDate2 = arGrpI.unContents.grpI.date2Date10.dwDate2;
                        }
                    }
                    return date;
                case FIELDCODE.IND_DATE_11:
                    if (grpBind == 0)
                        return DATE.dateEmpty;
                    arec = m_db.GetAuxRecord(grpBind);
                    date.dwDate = arec.unContents.grpB.dateDate11.dwDate;
                    date.dwDate2 = 0;
                    if (date.uQualifier == 6 && grpHind != 0)
                    {
                        AuxRecord arhis = m_db.GetAuxRecord(grpHind);
                        if (arhis.unContents.grpH.grpI != 0)
                        {
                            AuxRecord arGrpI = m_db.GetAuxRecord(arhis.unContents.grpH.grpI);
                            date.dwDate2 = arGrpI.unContents.grpI.date2Date11.dwDate2;
                        }
                    }
                    return date;
                case FIELDCODE.IND_DATE_12:
                    if (grpBind == 0)
                        return DATE.dateEmpty;
                    arec = m_db.GetAuxRecord(grpBind);
                    date.dwDate = arec.unContents.grpB.dateDate12.dwDate;
                    date.dwDate2 = 0;
                    if (date.uQualifier == 6 && grpHind != 0)
                    {
                        AuxRecord arhis = m_db.GetAuxRecord(grpHind);
                        if (arhis.unContents.grpH.grpI != 0)
                        {
                            AuxRecord arGrpI = m_db.GetAuxRecord(arhis.unContents.grpH.grpI);
                            date.dwDate2 = arGrpI.unContents.grpI.date2Date12.dwDate2;
                        }
                    }
                    return date;
                case FIELDCODE.IND_DATE_13:
                    if (grpBind == 0)
                        return DATE.dateEmpty;
                    arec = m_db.GetAuxRecord(grpBind);
                    date.dwDate = arec.unContents.grpB.dateDate13.dwDate;
                    date.dwDate2 = 0;
                    if (date.uQualifier == 6 && grpHind != 0)
                    {
                        AuxRecord arhis = m_db.GetAuxRecord(grpHind);
                        // From date 13 on, the second word comes from grpJ instead of grpI.
                        if (arhis.unContents.grpH.grpJ != 0)
                        {
                            AuxRecord arGrpJ = m_db.GetAuxRecord(arhis.unContents.grpH.grpJ);
                            date.dwDate2 = arGrpJ.unContents.grpJ.date2Date13.dwDate2;
                        }
                    }
                    return date;
                case FIELDCODE.IND_DATE_14:
                    if (grpBind == 0)
                        return DATE.dateEmpty;
                    arec = m_db.GetAuxRecord(grpBind);
                    date.dwDate = arec.unContents.grpB.dateDate14.dwDate;
                    date.dwDate2 = 0;
                    if (date.uQualifier == 6 && grpHind != 0)
                    {
                        AuxRecord arhis = m_db.GetAuxRecord(grpHind);
                        if (arhis.unContents.grpH.grpJ != 0)
                        {
                            AuxRecord arGrpJ = m_db.GetAuxRecord(arhis.unContents.grpH.grpJ);
                            date.dwDate2 = arGrpJ.unContents.grpJ.date2Date14.dwDate2;
                        }
                    }
                    return date;
                case FIELDCODE.IND_SEARCH_DATE:
                    // The search date word itself is stored in the grpH aux record. Without
                    // grpHind, neither word can be reached.
                    if (grpHind == 0)
                        return DATE.dateEmpty;
                    AuxRecord hisrec = m_db.GetAuxRecord(grpHind);
                    date.dwDate = hisrec.unContents.grpH.date1DateSearch.dwDate;
                    date.dwDate2 = 0;
                    if (date.uQualifier == 6 && grpHind != 0)
                    {
                        AuxRecord arhis = m_db.GetAuxRecord(grpHind);
                        if (arhis.unContents.grpH.grpJ != 0)
                        {
                            AuxRecord arGrpJ = m_db.GetAuxRecord(arhis.unContents.grpH.grpJ);
                            date.dwDate2 = arGrpJ.unContents.grpJ.date2DateSearch.dwDate2;
                        }
                    }
                    return date;
                default:
                    return DATE.dateEmpty;
            }
        }

        /// <summary>
        /// Shortcut for instance 0, which is the built-in slot for built-in codes and the first
        /// chain entry for extended ones.
        /// </summary>
        public DATE DBIndGetDate(FIELDCODE fc) { return DBIndGetDateNth(fc, 0); }

        public uint DBIndGetLineNth(FIELDCODE fc, ushort fn)
        {
            FIELDCODE fcLocal;

            fcLocal = Db.DBGetRelatedFC(fc, FIELDTYPE.FIELD_LINE);
            if (CFACT.m_IsExtFactFC(fcLocal) || fn > 0)
                return CFACT_IndGetLineNth(fcLocal, fn);

            switch (fcLocal)
            {
                // All eight address codes return the same lineAddress. ReadAddress passes each
                // code on to DBLineToStr along with that line.
                case FIELDCODE.IND_STREET_1:
                case FIELDCODE.IND_STREET_2:
                case FIELDCODE.IND_CITY:
                case FIELDCODE.IND_STATE:
                case FIELDCODE.IND_ZIP:
                case FIELDCODE.IND_COUNTRY:
                case FIELDCODE.IND_PHONE:
                case FIELDCODE.IND_EMAIL:
                    return lineAddress;
                case FIELDCODE.IND_LINE_0:
                    return lineLine0;
                case FIELDCODE.IND_LINE_1:
                    return lineLine1;
                case FIELDCODE.IND_LINE_2:
                    if (0 != grpAind)
                    {
                        AuxRecord arec = m_db.GetAuxRecord(grpAind);
                        return arec.unContents.grpA.lineLine2;
                    }
                    return 0;
                case FIELDCODE.IND_LINE_3:
                    if (0 != grpAind)
                    {
                        AuxRecord arec = m_db.GetAuxRecord(grpAind);
                        return arec.unContents.grpA.lineLine3;
                    }
                    return 0;
                case FIELDCODE.IND_LINE_4:
                    if (0 != grpAind)
                    {
                        AuxRecord arec = m_db.GetAuxRecord(grpAind);
                        return arec.unContents.grpA.lineLine4;
                    }
                    return 0;
                case FIELDCODE.IND_LINE_5:
                    if (0 != grpAind)
                    {
                        AuxRecord arec = m_db.GetAuxRecord(grpAind);
                        return arec.unContents.grpA.lineLine5;
                    }
                    return 0;
                case FIELDCODE.IND_LINE_6:
                    if (0 != grpAind)
                    {
                        AuxRecord arec = m_db.GetAuxRecord(grpAind);
                        return arec.unContents.grpA.lineLine6;
                    }
                    return 0;
                case FIELDCODE.IND_LINE_7:
                    if (0 != grpAind)
                    {
                        AuxRecord arec = m_db.GetAuxRecord(grpAind);
                        return arec.unContents.grpA.lineLine7;
                    }
                    return 0;
                case FIELDCODE.IND_LINE_8:
                    if (0 != grpAind)
                    {
                        AuxRecord arec = m_db.GetAuxRecord(grpAind);
                        return arec.unContents.grpA.lineLine8;
                    }
                    return 0;
                case FIELDCODE.IND_LINE_9:
                    if (0 != grpBind)
                    {
                        AuxRecord arec = m_db.GetAuxRecord(grpBind);
                        return arec.unContents.grpB.lineLine9;
                    }
                    return 0;
                case FIELDCODE.IND_LINE_10:
                    if (0 != grpBind)
                    {
                        AuxRecord arec = m_db.GetAuxRecord(grpBind);
                        return arec.unContents.grpB.lineLine10;
                    }
                    return 0;
                case FIELDCODE.IND_LINE_11:
                    if (0 != grpBind)
                    {
                        AuxRecord arec = m_db.GetAuxRecord(grpBind);
                        return arec.unContents.grpB.lineLine11;
                    }
                    return 0;
                case FIELDCODE.IND_LINE_12:
                    if (0 != grpBind)
                    {
                        AuxRecord arec = m_db.GetAuxRecord(grpBind);
                        return arec.unContents.grpB.lineLine12;
                    }
                    return 0;
                case FIELDCODE.IND_LINE_13:
                    if (0 != grpBind)
                    {
                        AuxRecord arec = m_db.GetAuxRecord(grpBind);
                        return arec.unContents.grpB.lineLine13;
                    }
                    return 0;
                case FIELDCODE.IND_LINE_14:
                    if (0 != grpBind)
                    {
                        AuxRecord arec = m_db.GetAuxRecord(grpBind);
                        return arec.unContents.grpB.lineLine14;
                    }
                    return 0;
                case FIELDCODE.IND_DEATH_CAUSE:
                    if (0 != grpDind)
                    {
                        AuxRecord arec = m_db.GetAuxRecord(grpDind);
                        return arec.unContents.grpD.lineDeathCause;
                    }
                    return 0;
                case FIELDCODE.IND_MEDICAL:
                    if (0 != grpDind)
                    {
                        AuxRecord arec = m_db.GetAuxRecord(grpDind);
                        return arec.unContents.grpD.lineMedical;
                    }
                    return 0;
                case FIELDCODE.IND_UUID:
                    if (grpHind != 0)
                    {
                        AuxRecord arec = m_db.GetAuxRecord(grpHind);
                        return arec.unContents.grpH.lineUUID;
                    }
                    return 0;
            }
            // Any code not listed above returns 0, as does any code whose aux record number is
            // zero.
            return 0;
        }

        public uint DBIndGetLine(FIELDCODE fc) { return DBIndGetLineNth(fc, 0); }

        /// <summary>
        /// fc is mapped with FIELD_SRCREF. With fn 0, sources 0 and 1 and the death cause and
        /// medical sources come from grpDind, sources 2 to 14 from grpCind, and the name source
        /// from grpBind. A missing aux record or an unlisted code returns 0.
        /// </summary>
        public uint DBIndGetCitChainNth(FIELDCODE fc, ushort fn)
        {
            FIELDCODE fcLocal;

            fcLocal = Db.DBGetRelatedFC(fc, FIELDTYPE.FIELD_SRCREF);

            if (CFACT.m_IsExtFactFC(fcLocal) || fn > 0)
                return CFACT_IndGetCitNth(fcLocal, fn);
            AuxRecord arec;
            switch (fcLocal)
            {
                case FIELDCODE.IND_SOURCE_0:
                    if (0 == grpDind)
                        return 0;

                    arec = m_db.GetAuxRecord(grpDind);
                    return arec.unContents.grpD.lineSource0;
                case FIELDCODE.IND_SOURCE_1:
                    if (0 == grpDind)
                        return 0;
                    arec = m_db.GetAuxRecord(grpDind);
                    return arec.unContents.grpD.lineSource1;
                case FIELDCODE.IND_SOURCE_2:
                    if (0 == grpCind)
                        return 0;
                    arec = m_db.GetAuxRecord(grpCind);
                    return arec.unContents.grpC.lineSource2;
                case FIELDCODE.IND_SOURCE_3:
                    if (0 == grpCind)
                        return 0;
                    arec = m_db.GetAuxRecord(grpCind);

                    return arec.unContents.grpC.lineSource3;
                case FIELDCODE.IND_SOURCE_4:
                    if (0 == grpCind)
                        return 0;
                    arec = m_db.GetAuxRecord(grpCind);

                    return arec.unContents.grpC.lineSource4;

                case FIELDCODE.IND_SOURCE_5:
                    if (0 == grpCind)
                        return 0;
                    arec = m_db.GetAuxRecord(grpCind);

                    return arec.unContents.grpC.lineSource5;

                case FIELDCODE.IND_SOURCE_6:
                    if (0 == grpCind)
                        return 0;
                    arec = m_db.GetAuxRecord(grpCind);

                    return arec.unContents.grpC.lineSource6;

                case FIELDCODE.IND_SOURCE_7:
                    if (0 == grpCind)
                        return 0;
                    arec = m_db.GetAuxRecord(grpCind);

                    return arec.unContents.grpC.lineSource7;

                case FIELDCODE.IND_SOURCE_8:
                    if (0 == grpCind)
                        return 0;
                    arec = m_db.GetAuxRecord(grpCind);

                    return arec.unContents.grpC.lineSource8;

                case FIELDCODE.IND_SOURCE_9:
                    if (0 == grpCind)
                        return 0;
                    arec = m_db.GetAuxRecord(grpCind);

                    return arec.unContents.grpC.lineSource9;

                case FIELDCODE.IND_SOURCE_10:
                    if (0 == grpCind)
                        return 0;
                    arec = m_db.GetAuxRecord(grpCind);

                    return arec.unContents.grpC.lineSource10;

                case FIELDCODE.IND_SOURCE_11:
                    if (0 == grpCind)
                        return 0;
                    arec = m_db.GetAuxRecord(grpCind);

                    return arec.unContents.grpC.lineSource11;

                case FIELDCODE.IND_SOURCE_12:
                    if (0 == grpCind)
                        return 0;
                    arec = m_db.GetAuxRecord(grpCind);

                    return arec.unContents.grpC.lineSource12;

                case FIELDCODE.IND_SOURCE_13:
                    if (0 == grpCind)
                        return 0;
                    arec = m_db.GetAuxRecord(grpCind);

                    return arec.unContents.grpC.lineSource13;

                case FIELDCODE.IND_SOURCE_14:
                    if (0 == grpCind)
                        return 0;
                    arec = m_db.GetAuxRecord(grpCind);

                    return arec.unContents.grpC.lineSource14;

                case FIELDCODE.IND_NAME_SOURCE:
                    if (0 == grpBind)
                        return 0;
                    arec = m_db.GetAuxRecord(grpBind);

                    return arec.unContents.grpB.lineNameSource;

                case FIELDCODE.IND_DEATH_CAUSE_SOURCE:
                    if (0 == grpDind)
                        return 0;
                    arec = m_db.GetAuxRecord(grpDind);

                    return arec.unContents.grpD.lineDeathCauseSource;

                case FIELDCODE.IND_MEDICAL_SOURCE:
                    if (0 == grpDind)
                        return 0;
                    arec = m_db.GetAuxRecord(grpDind);

                    return arec.unContents.grpD.lineMedicalSource;
            }
            return 0;
        }

        public uint DBIndGetCitChain(FIELDCODE fc) { return DBIndGetCitChainNth(fc, 0); }

        /// <summary>
        /// Rounds the part count up to whole citations. For example, 15 parts with a citation size
        /// of 7 gives 15 / 7 = 2, plus 1 for the remainder of 1, so 3 citations.
        /// </summary>
        public ushort DBIndGetNumberCitations(FIELDCODE fc, ushort fn)
        {
            int numParts = m_db.DBLineGetNumParts(DBIndGetCitChainNth(fc, fn));
            return (ushort)((numParts / m_db.DBSrcCitationSize) + (0 < numParts % m_db.DBSrcCitationSize ? 1 : 0));
        }

        /// <summary>
        /// Reads citation uNth from the chain given by fc and fn. Parts 0 to 3 are passed as they
        /// are, and part 4 goes through DBWCharToChain. Part 5 is used only when IsFTWVersionPre90
        /// is false, and part 6 only for the versions checked in bHasPid; otherwise 0 or an empty
        /// string is passed.
        /// </summary>
        public Citation DBIndGetCitationNth(FIELDCODE fc, ushort fn, ushort uNth)
        {
            bool bExtendedForm = !m_db.IsFTWVersionPre90();
            bool bHasPid = m_db.IsFTWVersion16() || m_db.IsFTWVersion2006();
            uint line = DBIndGetCitChainNth(fc, fn);
            // Citation uNth starts at part DBSrcCitationSize * uNth. For example, with a size of
            // 7, citation 2 uses parts 14 to 20. The product is cast to ushort.
            ushort temp = (ushort)(m_db.DBSrcCitationSize * uNth);
            Citation cit = new Citation(
                m_db,
                m_db.DBLineGetPointer(line, temp),
                m_db.DBLineGetPointer(line, (ushort)(1 + temp)),
                m_db.DBLineGetPointer(line, (ushort)(2 + temp)),
                m_db.DBLineGetPointer(line, (ushort)(3 + temp)),
                m_db.DBWCharToChain(m_db.DBLineGetPointer(line, (ushort)(4 + temp))),
                (uint)(bExtendedForm ? m_db.DBWCharToChain(m_db.DBLineGetPointer(line, (ushort)(5 + temp))) : 0),
                bHasPid ? m_db.DBLineGetPointer(line, (ushort)(6 + temp)) : string.Empty
                );
            return cit;
        }

        /// <summary>
        /// Only IND_HEIGHT and IND_WEIGHT are read, both from grpDind. Every other code, and any
        /// call when grpDind is 0, returns 0.
        /// </summary>
        public float DBIndGetFloat(FIELDCODE fc)
        {
            switch (fc)
            {
                case FIELDCODE.IND_HEIGHT:
                    if (0 != grpDind)
                    {
                        AuxRecord arec = m_db.GetAuxRecord(grpDind);
                        return arec.unContents.grpD.fHeight;
                    }
                    return 0;
                case FIELDCODE.IND_WEIGHT:
                    if (0 != grpDind)
                    {
                        AuxRecord arec = m_db.GetAuxRecord(grpDind);
                        return arec.unContents.grpD.fWeight;
                    }
                    return 0;
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 when there is no first parentage, and 1 when there is no grpEind. Otherwise
        /// adds one per 5-byte chnParentages entry. For example, a 10-byte chain gives 10 / 5 + 1 =
        /// 3.
        /// </summary>
        public uint DBIndGetNumParentages()
        {
            if (0 == mrgParents1)
                return 0;
            if (0 == grpEind)
            {
                return 1;
            }
            AuxRecord arec = m_db.GetAuxRecord(grpEind);
            return ((m_db.DBChainLength(arec.unContents.grpE.chnParentages)) / 5) + 1;
        }

        /// <summary>
        /// Counts the embedded marriages up to the first zero, then adds one per 4-byte entry in
        /// the grpGind chain. For example, four embedded marriages and an 8-byte chain give 6.
        /// </summary>
        public uint DBIndGetNumMarriages()
        {
            //check 4 embedded marriages first
            ushort i = 0;
            // A zero in slot 1 stops the count there, so slots 2 and 3 are not counted even if
            // they are nonzero.
            for (; i < 4 && mrgMarriages[i] != 0; i++) ;
            return (i + m_db.DBChainLength(grpGind) / 4);
        }

        /// <summary>
        /// uNth is 1-based, 0 selects the last entry, and a value past the count returns 0. For
        /// parentages, index 0 is mrgParents1. For marriages, indexes 0 to 3 are the embedded ones,
        /// and later indexes read the 4-byte entries in the grpGind chain.
        /// </summary>
        public uint DBIndGetMrg(FIELDCODE fc, uint uNth)
        {
            switch (fc)
            {
                case FIELDCODE.IND_PARENTS_MARRIAGES:
                    uint numParentages = DBIndGetNumParentages();
                    if (uNth > numParentages)
                        return 0;
                    if (uNth == 0)
                        uNth = numParentages;
                    // Converts to a 0-based index. For example, uNth 3 becomes 2.
                    if (uNth > 0)
                        uNth--;

                    if (uNth == 0)
                        return mrgParents1;

                    byte[] bytesPar = new byte[5];
                    AuxRecord arec = m_db.GetAuxRecord(grpEind);
                    // Entry k of the parentage chain is at (k - 1) * 5, because index 0 is
                    // mrgParents1. For example, index 2 reads bytes 5 to 9.
                    m_db.DBChainRead(arec.unContents.grpE.chnParentages, bytesPar, (ushort)((uNth - 1) * 5), 5);

                    Parentage parentage = new Parentage(bytesPar);
                    return parentage.mrgParents;

                case FIELDCODE.IND_MARRIAGES:
                    uint numMarriages = DBIndGetNumMarriages();
                    if (uNth > numMarriages)
                        return 0;
                    if (uNth == 0)
                        uNth = numMarriages;
                    if (uNth > 0)
                        uNth--;

                    if (uNth < 4)
                        return mrgMarriages[uNth];

                    byte[] bytes = new byte[4];
                    m_db.GetAuxRecord(grpGind);

                    // Marriage index 5 is chain entry 1, which is read at offset (5 - 4) * 4 = 4.
                    m_db.DBChainRead(grpGind, bytes, (ushort)((uNth - 4) * 4), 4);
                    return FtwConstant.ByteArrayToUint(bytes);
            }
            return 0;
        }

        /// <summary>
        /// Uses the same 1-based uNth as DBIndGetMrg, where 0 means the last one. The first
        /// parentage takes its statuses from boolgroup. Later parentages take theirs from the
        /// 5-byte chnParentages entry at (index - 1) * 5. Field codes other than the two parentage
        /// codes return Unknown.
        /// </summary>
        public INDSTATUS DBIndGetIndStatus(FIELDCODE fc, ushort uNth)
        {
            ushort numParentages = (ushort)DBIndGetNumParentages();
            uint chn = 0;

            if (uNth > numParentages || ((fc != FIELDCODE.IND_PARENTAGES_1) && (fc != FIELDCODE.IND_PARENTAGES_2)))
                return INDSTATUS.Unknown;

            if (uNth == 0)
                uNth = numParentages;
            if (uNth > 0)
                uNth--;

            if (uNth > 0)
            {
                // Later parentages are stored only in the grpEind chain, so without grpEind they
                // report Unknown.
                if (0 == grpEind)
                    return INDSTATUS.Unknown;
                AuxRecord arec = m_db.GetAuxRecord(grpEind);
                chn = arec.unContents.grpE.chnParentages;
            }
            //if parentage 1 must use INDBUILTINSTATUS else INDPARENTSTATUS
            if (uNth < 1)
            {
                switch (fc)
                {
                    case FIELDCODE.IND_PARENTAGES_1:
                        // Returns the boolgroup bit fields, not data read from a chain.
                        return IstatParentage1;
                    case FIELDCODE.IND_PARENTAGES_2:
                        return IstatParentage2;
                }
            }
            else
            {
                //check past the end overflow chain
                if (uNth == numParentages && 0 != m_db.DBChainLength(chn) % 5)
                    return INDSTATUS.Unknown;

                byte[] bytes = new byte[5];
                m_db.DBChainRead(chn, bytes, (ushort)((uNth - 1) * 5), 5);

                Parentage parentage = new Parentage(bytes);
                switch (fc)
                {
                    case FIELDCODE.IND_PARENTAGES_1:
                        return parentage.istatParentage1;
                    case FIELDCODE.IND_PARENTAGES_2:
                        return parentage.istatParentage2;
                }
            }
            return INDSTATUS.Unknown;
        }

        public void ReadAddress()
        {
            string street1 = m_db.DBLineToStr(DBIndGetLine(FIELDCODE.IND_STREET_1), FIELDCODE.IND_STREET_1);
            string street2 = m_db.DBLineToStr(DBIndGetLine(FIELDCODE.IND_STREET_2), FIELDCODE.IND_STREET_2);
            string city = m_db.DBLineToStr(DBIndGetLine(FIELDCODE.IND_CITY), FIELDCODE.IND_CITY);
            string state = m_db.DBLineToStr(DBIndGetLine(FIELDCODE.IND_STATE), FIELDCODE.IND_STATE);
            string zip = m_db.DBLineToStr(DBIndGetLine(FIELDCODE.IND_ZIP), FIELDCODE.IND_ZIP);
            string country = m_db.DBLineToStr(DBIndGetLine(FIELDCODE.IND_COUNTRY), FIELDCODE.IND_COUNTRY);
            string phone = m_db.DBLineToStr(DBIndGetLine(FIELDCODE.IND_PHONE), FIELDCODE.IND_PHONE);
            string email = m_db.DBLineToStr(DBIndGetLine(FIELDCODE.IND_EMAIL), FIELDCODE.IND_EMAIL);
            address = new Address(street1, street2, city, state, zip, country, phone, email);
        }

        /// <summary>
        /// Builds a new Medical from height, weight, the death cause and medical lines, and every
        /// citation in each of those two source chains. Instance 0 is used throughout.
        /// </summary>
        public void ReadMedical()
        {
            // The stored height is divided by 100 and the stored weight by 1000. For example, a
            // stored height of 17500 becomes 175. Both are 0 when grpDind is 0.
            float height = (float)(DBIndGetFloat(FIELDCODE.IND_HEIGHT)) / 100;
            float weight = (float)(DBIndGetFloat(FIELDCODE.IND_WEIGHT)) / 1000;
            string deathCause = m_db.DBLineToStr(DBIndGetLine(FIELDCODE.IND_DEATH_CAUSE), FIELDCODE.IND_DEATH_CAUSE);
            List<Citation> deathCauseCitationList = new List<Citation>();
            ushort num = DBIndGetNumberCitations(FIELDCODE.IND_DEATH_CAUSE_SOURCE, 0);
            for (ushort i = 0; i < num; i++)
            {
                deathCauseCitationList.Add(DBIndGetCitationNth(FIELDCODE.IND_DEATH_CAUSE_SOURCE, 0, i));
            }
            string stateMedical = m_db.DBLineToStr(DBIndGetLine(FIELDCODE.IND_MEDICAL), FIELDCODE.IND_MEDICAL);
            List<Citation> stateMedicalCitationList = new List<Citation>();
            num = DBIndGetNumberCitations(FIELDCODE.IND_MEDICAL_SOURCE, 0);
            for (ushort i = 0; i < num; i++)
            {
                stateMedicalCitationList.Add(DBIndGetCitationNth(FIELDCODE.IND_MEDICAL_SOURCE, 0, i));
            }

            medical = new Medical(height, weight, deathCause, deathCauseCitationList, stateMedical, stateMedicalCitationList);
        }

        /// <summary>
        /// Converts the refnumRefNum character array to a string, removes every NUL character and
        /// trims whitespace. refId stays empty when grpDind is 0.
        /// </summary>
        public void ReadExtra()
        {
            refId = string.Empty;
            if (grpDind != 0)
            {
                AuxRecord arec = m_db.GetAuxRecord(grpDind);
                refId = new string(arec.unContents.grpD.refnumRefNum).Replace("\0", string.Empty).Trim();
            }
        }

        /// <summary>
        /// Scrapbook items are attachment slots from 10 upward. The count stops at the first slot
        /// whose file ID equals FILEID(0, 0), and it is capped at 128.
        /// </summary>
        public ushort DBIndGetNumScrapbookItem()
        {
            for (ushort i = 0; i < 128; i++)
            {
                FILEID fileid = m_db.DBGetFileID(m_db.DBGetAttch(chnAttchs, (ushort)(10 + i)));
                if (fileid.Equals(new FILEID(0, 0)))
                    return i;
            }
            return 128;
        }

        public bool IsDBIndScrapbookItemImage(ushort uNth)
        {
            // uNth is 0-based and maps to attachment slot 10 + uNth, matching
            // DBIndGetNumScrapbookItem.
            uint attch = m_db.DBGetAttch(chnAttchs, (ushort)(10 + uNth));
            AuxRecord arec = m_db.GetAuxRecord(attch);
            ATTCHRECORD attrec = arec.unContents.attch;
            return attrec.IsPicture();
        }

        /// <summary>
        /// Reads item uNth from slot 10 + uNth and copies its picture, text, date and flags into a
        /// new ScrapbookImage.
        /// </summary>
        public ScrapbookImage DBIndGetScrapbookImage(ushort uNth)
        {
            ScrapbookImage image = new ScrapbookImage();
            uint attch = m_db.DBGetAttch(chnAttchs, (ushort)(10 + uNth));
            AuxRecord arec = m_db.GetAuxRecord(attch);
            ATTCHRECORD attrec = arec.unContents.attch;
            image.picture = attrec.GetBitmap(m_db);
            image.caption = attrec.GetCaption(m_db);
            image.category = attrec.GetCategory(m_db);
            image.description = attrec.GetDescription(m_db);
            image.dateOrigin = attrec.GetDateOrigin(m_db);
            image.bInScrapbook = attrec.GetInScrapbook();
            image.bInShow = attrec.GetInShow();
            // Each bPref flag is true when the same attachment number is also stored in one of
            // slots 2 to 7 of the chain.
            image.bPrefFGS = attch == m_db.DBGetAttch(chnAttchs, 2u);
            image.bPrefLabel = attch == m_db.DBGetAttch(chnAttchs, 3u);
            image.bPrefTree1 = attch == m_db.DBGetAttch(chnAttchs, 4u);
            image.bPrefTree2 = attch == m_db.DBGetAttch(chnAttchs, 5u);
            image.bPrefTree3 = attch == m_db.DBGetAttch(chnAttchs, 6u);
            image.bPrefHP = attch == m_db.DBGetAttch(chnAttchs, 7u);
            return image;
        }

        public void ReadNote()
        {
            // Replaces indNote on every call.
            indNote = m_db.DBGetNote(chnAttchs);
        }

        /// <summary>
        /// read in the IndMrgs
        /// </summary>
        public void ReadIndMrgs()
        {
            // The capacity of 3 is only an initial size; the list grows as needed.
            indMrgArray = new List<IndMrg>(3);
            uint numMrgs;
            numMrgs = DBIndGetNumMarriages();
            // Marriages are numbered from 1 because DBIndGetMrg treats 0 as meaning the last one.
            for (uint i = 1; i <= numMrgs; i++)
            {
                uint mrgnum = DBIndGetMrg(FIELDCODE.IND_MARRIAGES, i);     //returns mrg num
                if (mrgnum != 0)
                {
                    // The 1-based index is compared with PrefMarriage. For example, PrefMarriage 2
                    // marks the second marriage as preferred.
                    indMrgArray.Add(new IndMrg(m_db, m_indnum, mrgnum, i == PrefMarriage));
                }
            }
        }

        /// <summary>
        /// read in the ind parentages
        /// </summary>
        public void ReadIndParentage()
        {
            indParentArray = new List<IndParentage>(2);
            uint parentages = DBIndGetNumParentages();
            // Parentages are numbered from 1, as in ReadIndMrgs.
            for (uint i = 1; i <= parentages; i++)
            {
                uint mrgnum = DBIndGetMrg(FIELDCODE.IND_PARENTS_MARRIAGES, i);     //returns mrg num
                if (mrgnum != 0)
                {
                    // Both statuses are looked up with the same 1-based index that was used for
                    // the marriage number.
                    INDSTATUS istatparent1 = DBIndGetIndStatus(FIELDCODE.IND_PARENTAGES_1, (ushort)i);
                    INDSTATUS istatparent2 = DBIndGetIndStatus(FIELDCODE.IND_PARENTAGES_2, (ushort)i);
                    IndParentage parentage = new IndParentage(m_db, m_indnum, mrgnum, istatparent1, istatparent2);
                    // Only index 1 is marked preferred, so no entry is marked when the first
                    // parentage has a zero marriage number.
                    if (i == 1)
                        parentage.IsPreferred = true;
                    indParentArray.Add(parentage);
                }
            }
        }

        /// <summary>
        /// Read in the Individual Facts
        /// </summary>
        public void ReadIndFacts()
        {
	        // Collects field-code counts first and then reads each instance into indFactArray.
	        // This needs name to be set, so it works only on a record that was read and not marked
	        // deleted.
	        FIELDCODE fc;
	        ushort    ui;

	        // Holds FIELDCODECOUNT entries filled by FtwConstant.InsertRecord. Each entry's
	        // ulCount sets how many instances of that code are read below.
	        ArrayList fccAL = new ArrayList();
	        if (!name.NameIsEmpty ())
                FtwConstant.InsertRecord(fccAL, FIELDCODE.IND_NAME);
	
            // AKA and title are added whether or not they exist. Empty ones are dropped below when
            // their value turns out empty.
            FtwConstant.InsertRecord(fccAL, FIELDCODE.IND_AKA);
            FtwConstant.InsertRecord(fccAL, FIELDCODE.IND_TITLE);
	        // Adds each built-in code from IND_DATE_0 up to the code whose value is 22, but only
	        // when it has a nonempty date or a nonzero line.
	        for (fc = FIELDCODE.IND_DATE_0; (int)fc <= 22; fc++)
	        {
		        if (!DBIndGetDate (fc).DateIsEmpty ()
                    || DBIndGetLine (fc) != 0)
                    FtwConstant.InsertRecord(fccAL, fc);
	        }
	    
	        // Adds one record for each fact-chain entry found, so the counts can include both
	        // built-in and chain instances.
	        ReadIndExtFacts (fccAL); //read extented facts

	        //now fill in indfactarray the facts for the individual
            indFactArray = new List<Fact>(50);
            // Replaces any earlier indFactArray contents.
            for (int i = 0; i < fccAL.Count; i++)
            {
                FIELDCODECOUNT fcc = (FIELDCODECOUNT)fccAL[i];
                //use it to read a fact and add to indFactArray
                ushort factid = CFACT.m_MapFCtoFact(fcc.fc);
                for (ui = 0; ui < fcc.ulCount; ui++)
                {
                    //get in citations
                    List<Citation> citationList = new List<Citation>();
                    // Citations are gathered for every instance before the code knows whether that
                    // instance is kept.
                    ushort citNum = DBIndGetNumberCitations(fcc.fc, ui);
                    for (ushort j = 0; j < citNum; j++)
                    {
                        citationList.Add(DBIndGetCitationNth(fcc.fc, ui, j));
                    }

                    // For names, ui 0 reads the built-in slot and higher ui values read the fact
                    // chain. An empty name adds no fact.
                    if (fcc.fc == FIELDCODE.IND_NAME || fcc.fc == FIELDCODE.IND_AKA)
                    {
                        Name name = DBIndGetNameNth(fcc.fc, ui);
                        if (!name.NameIsEmpty())
                        {
                            // Calls DBIndGetNameNth a second time instead of using the name just
                            // read.
                            string s = DBIndGetNameNth(fcc.fc, ui).DisplayName;
                            indFactArray.Add(new Fact(fcc.fc, DATE.dateEmpty, s, citationList));
                        }
                    }
                    else if (fcc.fc == FIELDCODE.IND_TITLE)
                    {
                        // The title does not depend on ui, so every counted title instance gets
                        // the same string.
                        string s = DBIndGetTitle();
                        if (s.Length != 0)
                        {
                            indFactArray.Add(new Fact(fcc.fc, DATE.dateEmpty, s, citationList));
                        }
                    }
                    else
                    {
                        // ui 0 of a built-in code reads the built-in slot through
                        // DBIndGetBuiltInFactRef, and higher ui values read the fact chain.
                        DATE d = CFACT_IndGetDateNth(fcc.fc, ui);
                        string s = m_db.DBLineToStr(CFACT_IndGetLineNth(fcc.fc, ui), fcc.fc);
                        indFactArray.Add(new Fact(fcc.fc, d, s, citationList));
                    }
                } //end for each ui
            } // end for each i
        }

        //convenience function to read a list of extented facts on IndGetFacts ()
        public void ReadIndExtFacts(ArrayList al)
        {
            // Walks the fact chain record by record. Each record's byMemory holds eight FIELDREFs,
            // and chnNext gives the next record. For each field chain, one code is added to al for
            // every 17-byte entry. The whole walk stops at the first empty field chain, or at one
            // whose aux record has fcFieldCode 113.
            uint factchain = DBIndGetFactChain();
            while (factchain != 0)
            {
                uint next = 0;
                for (int i = 0; i < 8; i++)
                {
                    // The same chain record is fetched again for each of the eight slots, and next
                    // is taken from it every time.
                    AuxRecord arec = m_db.GetAuxRecord(factchain);
                    next = arec.unContents.chnrec.chnNext;
                    FIELDREF_RECORD fieldrecord = new FIELDREF_RECORD(arec.unContents.chnrec.byMemory);
                    FIELDREF fieldref = fieldrecord.fieldref[i];
                    // Returns from the whole method, not only from this record, so later records
                    // are not visited.
                    if (fieldref.chain == 0)
                        return; //done, no more facts
                    AuxRecord arec1 = m_db.GetAuxRecord(fieldref.chain);
                    if (arec1.fcFieldCode == 113)
                        return; //done, no more facts
                    // Entry count from the chain's stored length. For example, 34 bytes gives 2
                    // entries.
                    ushort length = (ushort)(arec1.unContents.chnrec.ulLength / 17);
                    FIELDCODE fc = FIELDCODE.FIELDCODE_NONE;
                    byte subcode;
                    ushort factSub = 65534;
                    // Facts 16 and 17 are mapped to a field code separately for each entry, using
                    // that entry's subcode. All other facts map to one code for the whole chain.
                    bool bIsSub = (fieldref.fact == 16 || fieldref.fact == 17);

                    if (bIsSub)
                    {
                        factSub = fieldref.fact;
                        subcode = 255;
                    }
                    else
                    {
                        fc = CFACT.m_MapFacttoFC(fieldref.fact, FACT_TYPE.FACT_DATE);
                        subcode = 255;
                    }

                    for (ushort j = 0; j < length; j++)
                    {
                        byte[] bytes = new byte[17];
                        m_db.DBChainRead(fieldref.chain, bytes, (ushort)(j * 17), 17);
                        FACTREFSTORAGE factrefstorage = new FACTREFSTORAGE(bytes);
                        // subcode is always 255 at this point, so every entry passes the test.
                        if (subcode == 255 || subcode == factrefstorage.bySubcode)
                        {
                            if (bIsSub)
                                fc = CFACT.m_MapFacttoFC(CMRGFACT.m_MapFactSubtoFact(factSub, factrefstorage.bySubcode), FACT_TYPE.FACT_DATE);
                            // Called once for each entry, so a chain with three entries adds the
                            // same code three times.
                            FtwConstant.InsertRecord(al, fc);
                        }
                    } //end for j
                }
                // Moves on only after all eight slots of the current record have been read.
                factchain = next;
            } // end while chain != 0
        } //end ReadIndExtFacts ()
        #endregion
    }
}
