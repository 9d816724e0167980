/*
 * Decodes one individual's 128-byte record from IND.DB, writes it back, and resolves its fields
 * through the shared Db. The group indices grpAind through grpHind point into auxiliary records,
 * with zero meaning none, and the DBIndGet* accessors follow them to dates, lines, citations,
 * names, marriages and parentages. Extra instances and extended facts are 17-byte entries on a
 * fact chain reached through group H, and DBIndGetFactNth merges them with the built-in slots for
 * the CFACT_* methods. The Read* methods copy the results into the public name, address, medical,
 * note, refId, UID and list fields, which stay unset until the matching Read* call runs.
 */
namespace FTM.Import.FTW
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    /// <summary>
    /// Holds one decoded record plus values gathered on demand; the Db reference is needed by
    /// nearly all methods, since group records, chains and attachments are all fetched through it.
    /// </summary>
    public class FTWInd
    {
        /// <summary>
        /// Fields from dateDate0 to grpHind, in declaration order, form the on-disk record:
        /// nineteen 4-byte values (76 bytes), boolgroup (2), shortnameName (46) and grpHind (4), so
        /// 76 + 2 + 46 + 4 = 128. Resizing or reordering any of them shifts every later field.
        /// dateDate0 and dateDate1 are returned for IND_DATE_0 and IND_DATE_1.
        /// </summary>
        public uint dateDate0;
        public uint dateDate1;
        /// <summary>
        /// lineLine0 and lineLine1 answer IND_LINE_0 and IND_LINE_1, while lineAddress is one line
        /// value returned for all eight address field codes.
        /// </summary>
        public uint lineLine0;
        public uint lineLine1;
        public uint lineAddress;
        /// <summary>
        /// chnAttchs is the attachment chain: slots 2 to 7 point to preferred images, scrapbook
        /// items start at slot 10, and the note is read from it too. chnNameOverflow, when nonzero,
        /// holds the last 60 bytes of the 106-byte name.
        /// </summary>
        public uint chnAttchs;
        public uint chnNameOverflow;
        public uint grpAind;
        public uint grpBind;
        public uint grpCind;
        public uint grpDind;
        public uint grpEind;
        public uint grpGind;
        /// <summary>
        /// mrgParents1 is the marriage number of the first parentage; when it is zero the person
        /// counts as having no parentage, whatever group E holds.
        /// </summary>
        public uint mrgParents1;
        /// <summary>
        /// The first four marriage numbers; counting stops at the first zero slot, and later
        /// marriages are 4-byte entries on the grpGind chain.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public uint[] mrgMarriages;
        /// <summary>
        /// Only the low 7 bits are used, as the 1-based number of the preferred marriage.
        /// </summary>
        public uint dwMrgNameFmt;

        /// <summary>
        /// Packed flags: 0x10 marks the record deleted, bits 5–6 hold the sex, and bits 7–9 and
        /// 10–12 hold the two INDSTATUS values of the first parentage.
        /// </summary>
        public ushort boolgroup;

        /// <summary>
        /// First 46 bytes of the name; DBIndSetNameNth stores UTF-16 here, so at most 23 characters
        /// fit without the overflow chain.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 46)]
        public byte[] shortnameName;
        public uint grpHind;
        /// <summary>
        /// Set only by the byte-array constructor, and only for a record not flagged deleted;
        /// otherwise it stays null.
        /// </summary>
        public Name name;
        public Address address;
        public Medical medical;
        public string indNote;
        public ushort uNumScrapbookItem;
        public ScrapbookImage indimage;
        /// <summary>
        /// refId is set by ReadExtra and UID by ReadUID; after those calls both are strings,
        /// possibly empty, not null.
        /// </summary>
        public string refId;
        public string UID;
        /// <summary>
        /// Record number; the record starts at byte m_indnum * 128 of IND.DB, so record 3 starts at
        /// 384.
        /// </summary>
        public uint m_indnum;
        public Db m_db;
        /// <summary>
        /// These lists stay null until ReadIndFacts, ReadIndMrgs and ReadIndParentage run, and each
        /// call replaces its list with a new one.
        /// </summary>
        public List<Fact> indFactArray;
        public List<IndMrg> indMrgArray;
        public List<IndParentage> indParentArray;

        /// <summary>
        /// Builds a zeroed record for a new individual; the arrays get their on-disk sizes so
        /// SaveInd can write them, while name and the lists stay null.
        /// </summary>
        public FTWInd(Db db, uint indnum)
        {
            this.dateDate0 = 0;
            this.dateDate1 = 0;
            this.lineLine0 = 0;
            this.lineLine1 = 0;
            this.lineAddress = 0;
            this.chnAttchs = 0;
            this.chnNameOverflow = 0;
            this.grpAind = 0;
            this.grpBind = 0;
            this.grpCind = 0;
            this.grpDind = 0;
            this.grpEind = 0;
            this.grpGind = 0;
            this.mrgParents1 = 0;
            this.mrgMarriages = new uint[4];
            this.mrgMarriages[0] = 0;
            this.mrgMarriages[1] = 0;
            this.mrgMarriages[2] = 0;
            this.mrgMarriages[3] = 0;
            this.dwMrgNameFmt = 0;
            this.boolgroup = 0;
            // Must be exactly 46 bytes, because BinaryWriter writes the whole array and any other
            // length would shift grpHind and break the 128-byte size.
            this.shortnameName = new byte[46];
            this.grpHind = 0;
            this.m_db = db;
            this.m_indnum = indnum;
        }

        /// <summary>
        /// Serializes the fields with BinaryWriter, little-endian and in the order the byte-array
        /// constructor reads them, then writes the 128 bytes into IND.DB at this record's slot.
        /// </summary>
        public void SaveInd()
        {
            // A MemoryStream over a fixed array cannot grow, so the writes below must total
            // exactly 128 bytes or a write throws NotSupportedException.
            byte[] data = new byte[128];
            BinaryWriter w = new BinaryWriter(new MemoryStream(data));
            w.Write(this.dateDate0);
            w.Write(this.dateDate1);
            w.Write(this.lineLine0);
            w.Write(this.lineLine1);
            w.Write(this.lineAddress);
            w.Write(this.chnAttchs);
            w.Write(this.chnNameOverflow);
            w.Write(this.grpAind);
            w.Write(this.grpBind);
            w.Write(this.grpCind);
            w.Write(this.grpDind);
            w.Write(this.grpEind);
            w.Write(this.grpGind);
            w.Write(this.mrgParents1);
            w.Write(this.mrgMarriages[0]);
            w.Write(this.mrgMarriages[1]);
            w.Write(this.mrgMarriages[2]);
            w.Write(this.mrgMarriages[3]);
            w.Write(this.dwMrgNameFmt);
            w.Write(this.boolgroup);
            w.Write(this.shortnameName);
            w.Write(this.grpHind);
            w.Flush();
            // Closing the writer closes the MemoryStream too, but data is the stream's backing
            // array and keeps the bytes written.
            w.Close();

            foreach (FileObject fileobj in this.m_db.m_isw.foCollection.Values)
            {
                // The file name test ignores case, and a matching file that cannot be read is
                // passed over.
                if (fileobj.CanRead && fileobj.FileName.Equals("IND.DB", System.StringComparison.OrdinalIgnoreCase))
                {
                    // An offset at or past the current length means a new record: the code seeks
                    // to the end and grows the file by 128 bytes before writing. For a 1280-byte
                    // file holding records 0–9, record 10 (offset 1280) takes this path.
                    if (this.m_indnum * 128 >= fileobj.Length)
                    {
                        fileobj.Seek(0, SeekOrigin.End);
                        fileobj.SetLength(fileobj.Length + 128);
                    }
                    else
                    {
                        // An existing record is overwritten in place at its slot.
                        fileobj.Seek(this.m_indnum * 128, SeekOrigin.Begin);
                    }
                    fileobj.Write(data, 0, 128);
                    // Stops at the first matching file so the record is written once.
                    break;
                }
            }
        }

        /// <summary>
        /// Reads the same 128-byte layout SaveInd writes; an array shorter than 128 bytes makes one
        /// of the ReadUInt32 calls throw EndOfStreamException. The indnum given is stored unsigned
        /// as the record number.
        /// </summary>
        public FTWInd(Db db, int indnum, byte[] IndRecbytes)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(IndRecbytes));
            this.dateDate0 = r.ReadUInt32();
            this.dateDate1 = r.ReadUInt32();
            this.lineLine0 = r.ReadUInt32();
            this.lineLine1 = r.ReadUInt32();
            this.lineAddress = r.ReadUInt32();
            this.chnAttchs = r.ReadUInt32();
            this.chnNameOverflow = r.ReadUInt32();
            this.grpAind = r.ReadUInt32();
            this.grpBind = r.ReadUInt32();
            this.grpCind = r.ReadUInt32();
            this.grpDind = r.ReadUInt32();
            this.grpEind = r.ReadUInt32();
            this.grpGind = r.ReadUInt32();
            this.mrgParents1 = r.ReadUInt32();
            this.mrgMarriages = new uint[4];
            this.mrgMarriages[0] = r.ReadUInt32();
            this.mrgMarriages[1] = r.ReadUInt32();
            this.mrgMarriages[2] = r.ReadUInt32();
            this.mrgMarriages[3] = r.ReadUInt32();
            this.dwMrgNameFmt = r.ReadUInt32();
            this.boolgroup = r.ReadUInt16();
            this.shortnameName = r.ReadBytes(46);
            this.grpHind = r.ReadUInt32();
            this.m_db = db;
            this.m_indnum = (uint)indnum;

            // A deleted record stops here with name left null; IsDeleted reports the same 0x10
            // bit.
            if ((boolgroup & 16) != 0)
            {
                return;
            }

            // The full name is 106 bytes: the 46 inline bytes followed by 60 from the overflow
            // chain; with no overflow chain the last 60 bytes stay zero. DBIndGetNameNth builds
            // IND_NAME and IND_AKA in the same layout.
            byte[] np = new byte[106];
            System.Array.Copy(this.shortnameName, 0, np, 0, 46);
            byte[] nameParts = new byte[60];
            if (this.chnNameOverflow != 0)
            {
                this.m_db.DBChainRead(this.chnNameOverflow, nameParts, 0, 60);
                System.Array.Copy(nameParts, 0, np, 46, 60);
            }
            this.name = new Name(np);
        }

        public string DisplayName
        {
            get
            {
                // Reads through name, so it needs a record decoded by the byte-array constructor
                // and not flagged deleted.
                return this.name.DisplayName;
            }
        }
        public bool IsDeleted()
        {
            return (this.boolgroup & 16) != 0;
        }
        public string sex
        {
            get
            {
                // Bits 5–6 give an IndSex value from 0 to 3. For boolgroup 0x0CA0, (0x0CA0 & 0x60)
                // >> 5 = 1; ToString returns that enum member's name, or the digits if IndSex
                // defines no member with that value.
                return ((IndSex)((this.boolgroup & 96) >> 5)).ToString();
            }
        }
        public INDSTATUS IstatParentage1
        {
            get
            {
                // Bits 7–9 give 0 to 7; for 0x0CA0, (0x0CA0 & 0x380) >> 7 = 1. Only the first
                // parentage uses these bits; later ones come from the parentage chain.
                return (INDSTATUS)((this.boolgroup & 896) >> 7);
            }
        }
        public INDSTATUS IstatParentage2
        {
            get
            {
                // Bits 10–12; for 0x0CA0, (0x0CA0 & 0x1C00) >> 10 = 3.
                return (INDSTATUS)((this.boolgroup & 7168) >> 10);
            }
        }
        public uint PrefMarriage
        {
            get
            {
                // Ranges 0 to 127 and is compared with the 1-based marriage position in
                // ReadIndMrgs, so 0 marks no marriage as preferred.
                return this.dwMrgNameFmt & 127u;
            }
        }


        /// get indinfo with databasefile index from the database file.        
        public Name DBIndGetNameNth(FIELDCODE fc, ushort fn)
        {
            // The code is first mapped to its name-type partner. Any fn above 0 goes to the fact
            // chain through CFACT_IndGetNameNth, which looks it up under IND_NAME whatever fc was;
            // fn 0 reads the built-in name or AKA.
            fc = Db.DBGetRelatedFC(fc, FIELDTYPE.FIELD_NAME);
            if (fn > 0)
            {
                return this.CFACT_IndGetNameNth(fn);
            }

            byte[] np = new byte[106];
            byte[] nameParts = new byte[60];

            // IND_NAME joins the inline name and its overflow as the constructor does; IND_AKA
            // uses group E's AKA bytes and their own overflow chain in the same 46 + 60 layout.
            // Other codes, and IND_AKA without group E, give Name.EmptyName.
            switch (fc)
            {
                case FIELDCODE.IND_NAME:
                    System.Array.Copy(this.shortnameName, 0, np, 0, 46);
                    if (chnNameOverflow != 0)
                    {
                        this.m_db.DBChainRead(this.chnNameOverflow, nameParts, 0, 60);
                        System.Array.Copy(nameParts, 0, np, 46, 60);
                    }
                    return new Name(np);

                case FIELDCODE.IND_AKA:
                    if (grpEind == 0)
                    {
                        return Name.EmptyName;
                    }
                    AuxRecord aux = this.m_db.GetAuxRecord(grpEind);
                    System.Array.Copy(aux.unContents.grpE.shortnameAKA, 0, np, 0, 46);
                    if (aux.unContents.grpE.chnAKAOverflow != 0)
                    {
                        this.m_db.DBChainRead(aux.unContents.grpE.chnAKAOverflow, nameParts, 0, 60);
                        System.Array.Copy(nameParts, 0, np, 46, 60);
                    }
                    return new Name(np);
                default:
                    return Name.EmptyName;
            }
        }

        /// set indinfo with databasefile index from the database file.
        public void DBIndSetNameNth(FIELDCODE fc, ushort fn, string strName)
        {
            // Names over 106 characters throw FTWException before anything else, and only the
            // IND_NAME code with fn 0 changes the record.
            if (strName.Length > 106)
            {
                throw new FTWException();
            }
            fc = Db.DBGetRelatedFC(fc, FIELDTYPE.FIELD_NAME);

            if (fn > 0)
            {
                MessageBox.Show("need to implement DBIndSetNameNth");
                return;
            }

            switch (fc)
            {
                case FIELDCODE.IND_NAME:
                    // The field is cleared first, so no bytes of an older, longer name stay.
                    if (strName.Length * 2 <= this.shortnameName.Length)
                    {
                        // Only names of at most 23 characters are stored, since each UTF-16
                        // character takes 2 of the 46 bytes; a 10-character name fills bytes 0–19
                        // and the rest stay zero. The overflow chain is left as it was, and
                        // nothing reaches disk until SaveInd runs.
                        System.Array.Clear(this.shortnameName, 0, this.shortnameName.Length);
                        System.Array.Copy(System.Text.Encoding.Unicode.GetBytes(strName), 0, this.shortnameName, 0, strName.Length * 2);
                    }
                    break;
            }
        }

        /// <summary>
        /// The title is the custom-begin string of the NAMEEXT reached through group E's
        /// chnNameExt; without group E or that chain it is an empty string.
        /// </summary>
        public string DBIndGetTitle()
        {
            if (grpEind == 0)
            {
                return string.Empty;
            }
            AuxRecord aux = this.m_db.GetAuxRecord(grpEind);
            if (aux.unContents.grpE.chnNameExt == 0)
            {
                return string.Empty;
            }
            return new NAMEEXT(m_db, aux.unContents.grpE.chnNameExt).nameextformatIndividual.strCustomBegin;
        }

        private uint DBIndGetFactChain()
        {
            // Head of the fact chain kept in group H; 0 when the person has no group H record,
            // which callers read as no chain-held facts.
            if (this.grpHind == 0)
            {
                return 0;
            }
            return this.m_db.GetAuxRecord(this.grpHind).unContents.grpH.auxFacts;
        }

        // wrapper for ind built-in dates, lines, and srcrefs
        // we must build a temporary factref structure if this data is requested
        private void DBIndGetBuiltInFactRef(FIELDCODE fc, FACTREF factref)
        {

            // Fills a FACTREF from the fixed fields so a built-in fact looks like a chain entry:
            // name codes carry a name with an empty date and zero line, other codes carry a date
            // and line with an empty name. The citation chain is filled either way and the subcode
            // is always 0.
            if (FIELDCODE.IND_NAME == fc ||
                FIELDCODE.IND_NAME_SOURCE == fc)
            {
                factref.name = this.DBIndGetNameNth(fc, 0);
                factref.factrefstorage.date = DATE.dateEmpty;
                factref.factrefstorage.line = 0;
            }
            else
            {
                factref.name = Name.EmptyName;
                factref.factrefstorage.date = this.DBIndGetDate(fc);
                factref.factrefstorage.line = this.DBIndGetLine(fc);
            }
            factref.factrefstorage.srcref = this.DBIndGetCitChain(fc);
            factref.factrefstorage.bySubcode = 0;

        }

        //	wrapper for ind dates, lines, and srcrefs - works for built-in and extended facts
        private void DBIndGetFactNth(FIELDCODE fc, ushort factnum, FACTREF factref)
        {
            // Extended facts and any factnum above 0 are read from the fact chain. For a built-in
            // fact the chain index is factnum − 1, because instance 0 sits in the fixed fields:
            // the third instance of a built-in date (factnum 2) is chain entry 1. Extended facts
            // keep factnum as the index, since they have no fixed slot.
            ushort factcode = CFACT.m_MapFCtoFact(fc);

            if (CFACT.m_IsExtFactFact(factcode) || factnum != 0)
            {
                FIELDREF fieldref = this.m_db.DBGetFieldRef(this.DBIndGetFactChain(), factcode);
                this.m_db.DBGetFactRef(fieldref, (ushort)(factnum - (CFACT.m_IsExtFactFact(factcode) ? 0 : 1)), factref, 0xff);
            }
            else
            {
                this.DBIndGetBuiltInFactRef(fc, factref);
            }
        }

        // returns date for specified field/number
        public DATE CFACT_IndGetDateNth(FIELDCODE fc, ushort fn)
        {
            // Each CFACT_IndGet*Nth method fills a fresh FACTREF through DBIndGetFactNth and
            // returns one member, so reading a fact's date and line fetches the fact twice.
            FACTREF factref = new FACTREF();
            this.DBIndGetFactNth(fc, fn, factref);
            return factref.factrefstorage.date;
        }

        // returns line for specified field/number
        public uint CFACT_IndGetLineNth(FIELDCODE fc, ushort fn)
        {
            FACTREF factref = new FACTREF();
            this.DBIndGetFactNth(fc, fn, factref);
            return factref.factrefstorage.line;
        }

        // returns name for specified field/number
        public Name CFACT_IndGetNameNth(ushort fn)
        {
            // The code is fixed to IND_NAME; fn 0 yields the inline name through
            // DBIndGetBuiltInFactRef.
            FACTREF factref = new FACTREF();
            this.DBIndGetFactNth(FIELDCODE.IND_NAME, fn, factref);
            return factref.name;
        }

        // returns citation chain for specified field/number
        public uint CFACT_IndGetCitNth(FIELDCODE fc, ushort fn)
        {
            FACTREF factref = new FACTREF();
            this.DBIndGetFactNth(fc, fn, factref);
            return factref.factrefstorage.srcref;
        }

        // returns number of facts
        public ushort CFACT_IndNumFact(FIELDCODE fc)
        {
            // Counts one fact's instances: 1 for the built-in slot when it holds anything, plus
            // one per 17-byte entry on the matching fact-chain field. A date in the fixed fields
            // and a 34-byte chain give 1 + 34 / 17 = 3; bKludge is only ever 0 or 1.
            ushort bKludge = 0;
            ushort factcode = CFACT.m_MapFCtoFact(fc);

            // is this a builtin fact ?
            // if this fact has any info inc asc it flag the caller to add a fact
            if ((ushort)fc <= 2047)
            {
                // Only codes up to 2047 can add the fixed-field instance.
                FACTREF factref = new FACTREF();
                this.DBIndGetBuiltInFactRef(fc, factref);

                // One is added only when the built-in slot has a name, line, date or citation.
                if (!factref.name.NameIsEmpty() || 0 != factref.factrefstorage.line
                     || !factref.factrefstorage.date.DateIsEmpty() || 0 != factref.factrefstorage.srcref)
                {
                    bKludge = 1;
                }
            }

            FIELDREF fieldref = this.m_db.DBGetFieldRef(this.DBIndGetFactChain(), factcode);
            // Integer division drops a partial entry, so a 40-byte chain counts as 2.
            return (ushort)(bKludge + this.m_db.DBChainLength(fieldref.chain) / 17u);          
        }

        /// get indinfo with databasefile index from the database file.
        /// Dates are not stored in an indirect fashion, so we can't
        /// use read DBIndStrings for them.  For now, we are only reading
        /// them using a dword(4).       
        public DATE DBIndGetDateNth(FIELDCODE fc, ushort fn)
        {
            // After mapping fc to its date partner, extended codes and fn above 0 go to the fact
            // chain. Otherwise the first date word comes from the fixed record (dates 0–1), group
            // A (2–8), group B (9–14) or group H (search date), and a missing group gives
            // DATE.dateEmpty.
            DATE date = new DATE();

            fc = Db.DBGetRelatedFC(fc, FIELDTYPE.FIELD_DATE);

            // extended fact or fact count is set
            if (CFACT.m_IsExtFactFC(fc) || fn > 0)
            {
                return this.CFACT_IndGetDateNth(fc, fn);
            }

            switch (fc)
            {
                case FIELDCODE.IND_DATE_0: // individual birth date

                    date.dwDate = this.dateDate0; // Extract 4 byte dword from buffer
                    date.dwDate2 = 0;

                    if (6 == date.uQualifier && this.grpHind != 0) // bet
                    {
                        AuxRecord aux = this.m_db.GetAuxRecord(this.grpHind);

                        if (aux.unContents.grpH.grpI != 0) // bet 2
                        {
                            AuxRecord aux2 = this.m_db.GetAuxRecord(aux.unContents.grpH.grpI);
                            date.dwDate2 = aux2.unContents.grpI.date2Date0.dwDate2;
                        }
                    }
                    return date;

                case FIELDCODE.IND_DATE_1: // individual altdate(CHR)

                    date.dwDate = this.dateDate1;
                    date.dwDate2 = 0;

                    if (6 == date.uQualifier && this.grpHind != 0) // bet
                    {
                        AuxRecord aux = this.m_db.GetAuxRecord(this.grpHind);

                        if (aux.unContents.grpH.grpI != 0) // bet 2
                        {
                            AuxRecord aux2 = this.m_db.GetAuxRecord(aux.unContents.grpH.grpI);
                            date.dwDate2 = aux2.unContents.grpI.date2Date1.dwDate2;
                        }
                    }
                    return date;

                case FIELDCODE.IND_DATE_2: // individual seconday date(Buried)

                    if (0 == this.grpAind)
                    {
                        return DATE.dateEmpty;
                    }

                    AuxRecord aux3 = this.m_db.GetAuxRecord(this.grpAind);
                    date.dwDate = aux3.unContents.grpA.dateDate2.dwDate;
                    date.dwDate2 = 0;

                    if (6 == date.uQualifier && this.grpHind != 0) // bet
                    {
                        AuxRecord aux4 = this.m_db.GetAuxRecord(this.grpHind);

                        if (aux4.unContents.grpH.grpI != 0) // bet 2
                        {
                            AuxRecord aux5 = this.m_db.GetAuxRecord(aux4.unContents.grpH.grpI);
                            date.dwDate2 = aux5.unContents.grpI.date2Date2.dwDate2;
                        }
                    }
                    return date;

                case FIELDCODE.IND_DATE_3:	// individual seconday date(marriage)

                    if (0 == this.grpAind)
                    {
                        return DATE.dateEmpty;
                    }

                    AuxRecord aux6 = this.m_db.GetAuxRecord(this.grpAind);
                    date.dwDate = aux6.unContents.grpA.dateDate3.dwDate;
                    date.dwDate2 = 0;

                    if (6 == date.uQualifier && this.grpHind != 0) // bet
                    {
                        AuxRecord aux7 = this.m_db.GetAuxRecord(this.grpHind);

                        if (aux7.unContents.grpH.grpI != 0) // bet 2
                        {
                            AuxRecord aux8 = this.m_db.GetAuxRecord(aux7.unContents.grpH.grpI);
                            date.dwDate2 = aux8.unContents.grpI.date2Date3.dwDate2;
                        }
                    }
                    return date;

                case FIELDCODE.IND_DATE_4: // seconday date(Cremated/Cremation)

                    if (0 == this.grpAind)
                    {
                        return DATE.dateEmpty;
                    }

                    AuxRecord aux9 = this.m_db.GetAuxRecord(this.grpAind);
                    date.dwDate = aux9.unContents.grpA.dateDate4.dwDate;
                    date.dwDate2 = 0;

                    if (6 == date.uQualifier && this.grpHind != 0) // bet
                    {
                        AuxRecord aux10 = this.m_db.GetAuxRecord(this.grpHind);

                        if (aux10.unContents.grpH.grpI != 0) // bet 2
                        {
                            AuxRecord aux11 = new AuxRecord(m_db.AUXfileobj, aux10.unContents.grpH.grpI);
                            date.dwDate2 = aux11.unContents.grpI.date2Date4.dwDate2;
                        }
                    }
                    return date;

                case FIELDCODE.IND_DATE_5: // seconday date(divorce)

                    if (0 == this.grpAind)
                    {
                        return DATE.dateEmpty;
                    }

                    AuxRecord aux12 = this.m_db.GetAuxRecord(this.grpAind);
                    date.dwDate = aux12.unContents.grpA.dateDate5.dwDate;
                    date.dwDate2 = 0;

                    if (6 == date.uQualifier && this.grpHind != 0) // bet
                    {
                        AuxRecord aux13 = this.m_db.GetAuxRecord(this.grpHind);

                        if (aux13.unContents.grpH.grpI != 0) // bet 2
                        {
                            AuxRecord aux14 = this.m_db.GetAuxRecord(aux13.unContents.grpH.grpI);
                            date.dwDate2 = aux14.unContents.grpI.date2Date5.dwDate2;
                        }
                    }
                    return date;

                case FIELDCODE.IND_DATE_6: // seconday date(annulment/annulled)

                    if (0 == this.grpAind)
                    {
                        return DATE.dateEmpty;
                    }

                    AuxRecord aux15 = this.m_db.GetAuxRecord(this.grpAind);
                    date.dwDate = aux15.unContents.grpA.dateDate6.dwDate;
                    date.dwDate2 = 0;

                    if (6 == date.uQualifier && this.grpHind != 0) // bet
                    {
                        AuxRecord aux16 = this.m_db.GetAuxRecord(this.grpHind);

                        if (aux16.unContents.grpH.grpI != 0) // bet 2
                        {
                            AuxRecord aux17 = this.m_db.GetAuxRecord(aux16.unContents.grpH.grpI);
                            date.dwDate2 = aux17.unContents.grpI.date2Date6.dwDate2;
                        }
                    }
                    return date;

                case FIELDCODE.IND_DATE_7: // secondary date(Gen 8)

                    if (0 == this.grpAind)
                    {
                        return DATE.dateEmpty;
                    }

                    AuxRecord aux18 = this.m_db.GetAuxRecord(this.grpAind);
                    date.dwDate = aux18.unContents.grpA.dateDate7.dwDate;
                    date.dwDate2 = 0;

                    if (6 == date.uQualifier && this.grpHind != 0) // bet
                    {
                        AuxRecord aux19 = this.m_db.GetAuxRecord(this.grpHind);

                        if (aux19.unContents.grpH.grpI != 0) // bet 2
                        {
                            AuxRecord aux20 = this.m_db.GetAuxRecord(aux19.unContents.grpH.grpI);
                            date.dwDate2 = aux20.unContents.grpI.date2Date7.dwDate2;
                        }
                    }
                    return date;

                case FIELDCODE.IND_DATE_8: // secondary date(Gen 9)

                    if (0 == this.grpAind)
                    {
                        return DATE.dateEmpty;
                    }

                    AuxRecord aux21 = this.m_db.GetAuxRecord(this.grpAind);
                    date.dwDate = aux21.unContents.grpA.dateDate8.dwDate;
                    date.dwDate2 = 0;

                    if (6 == date.uQualifier && this.grpHind != 0) // bet
                    {
                        AuxRecord aux22 = this.m_db.GetAuxRecord(this.grpHind);

                        if (aux22.unContents.grpH.grpI != 0) // bet 2
                        {
                            AuxRecord aux23 = this.m_db.GetAuxRecord(aux22.unContents.grpH.grpI);
                            date.dwDate2 = aux23.unContents.grpI.date2Date8.dwDate2;
                        }
                    }
                    return date;

                case FIELDCODE.IND_DATE_9: // secondary date(Gen 6)

                    if (0 == this.grpBind)
                    {
                        return DATE.dateEmpty;
                    }

                    AuxRecord aux24 = this.m_db.GetAuxRecord(this.grpBind);
                    date.dwDate = aux24.unContents.grpB.dateDate9.dwDate;
                    date.dwDate2 = 0;

                    if (6 == date.uQualifier && this.grpHind != 0) // bet
                    {
                        AuxRecord aux25 = this.m_db.GetAuxRecord(this.grpHind);

                        if (aux25.unContents.grpH.grpI != 0) // bet 2
                        {
                            AuxRecord aux26 = this.m_db.GetAuxRecord(aux25.unContents.grpH.grpI);
                            date.dwDate2 = aux26.unContents.grpI.date2Date9.dwDate2;
                        }
                    }
                    return date;

                case FIELDCODE.IND_DATE_10: // secondary date(Gen 7)

                    if (0 == this.grpBind)
                    {
                        return DATE.dateEmpty;
                    }

                    AuxRecord aux27 = this.m_db.GetAuxRecord(this.grpBind);
                    date.dwDate = aux27.unContents.grpB.dateDate10.dwDate;
                    date.dwDate2 = 0;

                    if (6 == date.uQualifier && this.grpHind != 0) // bet
                    {
                        AuxRecord aux28 = this.m_db.GetAuxRecord(this.grpHind);

                        if (aux28.unContents.grpH.grpI != 0) // bet 2
                        {
                            AuxRecord aux29 = this.m_db.GetAuxRecord(aux28.unContents.grpH.grpI);
                            date.dwDate2 = aux29.unContents.grpI.date2Date10.dwDate2;
                        }
                    }
                    return date;

                case FIELDCODE.IND_DATE_11: // secondary date(DNA)

                    if (0 == this.grpBind)
                    {
                        return DATE.dateEmpty;
                    }

                    AuxRecord aux30 = this.m_db.GetAuxRecord(this.grpBind);
                    date.dwDate = aux30.unContents.grpB.dateDate11.dwDate;
                    date.dwDate2 = 0;

                    if (6 == date.uQualifier && this.grpHind != 0) // bet
                    {
                        AuxRecord aux31 = this.m_db.GetAuxRecord(this.grpHind);

                        if (aux31.unContents.grpH.grpI != 0) // bet 2
                        {
                            AuxRecord aux32 = this.m_db.GetAuxRecord(aux31.unContents.grpH.grpI);
                            date.dwDate2 = aux32.unContents.grpI.date2Date11.dwDate2;
                        }
                    }
                    return date;

                case FIELDCODE.IND_DATE_12: // secondary date(ordinance/LDS)

                    if (0 == this.grpBind)
                    {
                        return DATE.dateEmpty;
                    }

                    AuxRecord aux33 = this.m_db.GetAuxRecord(this.grpBind);
                    date.dwDate = aux33.unContents.grpB.dateDate12.dwDate;
                    date.dwDate2 = 0;

                    if (6 == date.uQualifier && this.grpHind != 0) // bet
                    {
                        AuxRecord aux34 = this.m_db.GetAuxRecord(this.grpHind);

                        if (aux34.unContents.grpH.grpI != 0) // bet 2
                        {
                            AuxRecord aux35 = this.m_db.GetAuxRecord(aux34.unContents.grpH.grpI);
                            date.dwDate2 = aux35.unContents.grpI.date2Date12.dwDate2;
                        }
                    }
                    return date;

                case FIELDCODE.IND_DATE_13: // secondary date(Soundex Date)

                    if (0 == this.grpBind)
                    {
                        return DATE.dateEmpty;
                    }

                    AuxRecord aux36 = this.m_db.GetAuxRecord(this.grpBind);
                    date.dwDate = aux36.unContents.grpB.dateDate13.dwDate;
                    date.dwDate2 = 0;

                    if (6 == date.uQualifier && this.grpHind != 0) // bet
                    {
                        AuxRecord aux37 = this.m_db.GetAuxRecord(this.grpHind);

                        if (aux37.unContents.grpH.grpJ != 0) // bet 2
                        {
                            AuxRecord aux38 = this.m_db.GetAuxRecord(aux37.unContents.grpH.grpJ);
                            date.dwDate2 = aux38.unContents.grpJ.date2Date13.dwDate2;
                        }
                    }
                    return date;

                case FIELDCODE.IND_DATE_14: // secondary date(Custom Begin)

                    if (0 == this.grpBind)
                    {
                        return DATE.dateEmpty;
                    }

                    AuxRecord aux39 = this.m_db.GetAuxRecord(this.grpBind);
                    date.dwDate = aux39.unContents.grpB.dateDate14.dwDate;
                    date.dwDate2 = 0;

                    if (6 == date.uQualifier && this.grpHind != 0) // bet
                    {
                        AuxRecord aux40 = this.m_db.GetAuxRecord(this.grpHind);

                        if (aux40.unContents.grpH.grpJ != 0) // bet 2
                        {
                            AuxRecord aux41 = this.m_db.GetAuxRecord(aux40.unContents.grpH.grpJ);
                            date.dwDate2 = aux41.unContents.grpJ.date2Date14.dwDate2;
                        }
                    }
                    return date;

                case FIELDCODE.IND_SEARCH_DATE: // secondary date(Search Date)

                    if (0 == this.grpHind)
                    {
                        return DATE.dateEmpty;
                    }

                    AuxRecord aux42 = this.m_db.GetAuxRecord(this.grpHind);
                    date.dwDate = aux42.unContents.grpH.date1DateSearch.dwDate;
                    date.dwDate2 = 0;

                    // grpHind is already known to be nonzero here, so only the qualifier decides
                    // this test.
                    if (6 == date.uQualifier && this.grpHind != 0) // bet
                    {
                        AuxRecord aux43 = this.m_db.GetAuxRecord(this.grpHind);

                        if (aux43.unContents.grpH.grpJ != 0) // bet 2
                        {
                            AuxRecord aux44 = this.m_db.GetAuxRecord(aux43.unContents.grpH.grpJ);
                            date.dwDate2 = aux44.unContents.grpJ.date2DateSearch.dwDate2;
                        }
                    }
                    return date;
                default:
                    return DATE.dateEmpty;
            }
        }


        public DATE DBIndGetDate(FIELDCODE fc)
        {
            // Instance 0; for built-in codes this reads the fixed fields and never the fact chain.
            return DBIndGetDateNth(fc, 0);
        }


        /// get lines with databasefile index from the database file.
        public uint DBIndGetLineNth(FIELDCODE fc, ushort fn)
        {
            fc = Db.DBGetRelatedFC(fc, FIELDTYPE.FIELD_LINE);
            // extended fact or fact count is set 
            if (CFACT.m_IsExtFactFC(fc) || fn > 0)
            {
                return this.CFACT_IndGetLineNth(fc, fn);
            }

            switch (fc)
            {
                // All eight address codes return the same lineAddress; ReadAddress passes each
                // code to DBLineToStr along with that shared line.
                case FIELDCODE.IND_STREET_1:
                case FIELDCODE.IND_STREET_2:
                case FIELDCODE.IND_CITY:
                case FIELDCODE.IND_STATE:
                case FIELDCODE.IND_ZIP:
                case FIELDCODE.IND_COUNTRY:
                case FIELDCODE.IND_PHONE:
                case FIELDCODE.IND_EMAIL:
                    return this.lineAddress;

                case FIELDCODE.IND_LINE_0: // individual extra string
                    return this.lineLine0;

                case FIELDCODE.IND_LINE_1: // individual alt extra string
                    return this.lineLine1;

                case FIELDCODE.IND_LINE_2: // Gen 8
                    if (this.grpAind != 0)
                    {
                        return this.m_db.GetAuxRecord(this.grpAind).unContents.grpA.lineLine2;
                    }
                    return 0;

                case FIELDCODE.IND_LINE_3: // Gen 9
                    if (this.grpAind != 0)
                    {
                        return this.m_db.GetAuxRecord(this.grpAind).unContents.grpA.lineLine3;
                    }
                    return 0;

                case FIELDCODE.IND_LINE_4: // custom D field
                    if (this.grpAind != 0)
                    {
                        return this.m_db.GetAuxRecord(this.grpAind).unContents.grpA.lineLine4;
                    }
                    return 0;

                case FIELDCODE.IND_LINE_5: // custom E field
                    if (this.grpAind != 0)
                    {
                        return this.m_db.GetAuxRecord(this.grpAind).unContents.grpA.lineLine5;
                    }
                    return 0;

                case FIELDCODE.IND_LINE_6: // custom F field
                    if (this.grpAind != 0)
                    {
                        return this.m_db.GetAuxRecord(this.grpAind).unContents.grpA.lineLine6;
                    }
                    return 0;

                case FIELDCODE.IND_LINE_7: // custom G field
                    if (this.grpAind != 0)
                    {
                        return this.m_db.GetAuxRecord(this.grpAind).unContents.grpA.lineLine7;
                    }
                    return 0;

                case FIELDCODE.IND_LINE_8: // custom H field
                    if (this.grpAind != 0)
                    {
                        return this.m_db.GetAuxRecord(this.grpAind).unContents.grpA.lineLine8;
                    }
                    return 0;

                case FIELDCODE.IND_LINE_9: // custom I field
                    if (this.grpBind != 0)
                    {
                        return this.m_db.GetAuxRecord(this.grpBind).unContents.grpB.lineLine9;
                    }
                    return 0;

                case FIELDCODE.IND_LINE_10: // custom J field
                    if (this.grpBind != 0)
                    {
                        return this.m_db.GetAuxRecord(this.grpBind).unContents.grpB.lineLine10;
                    }
                    return 0;

                case FIELDCODE.IND_LINE_11: // custom K field 
                    if (this.grpBind != 0)
                    {
                        return this.m_db.GetAuxRecord(this.grpBind).unContents.grpB.lineLine11;
                    }
                    return 0;

                case FIELDCODE.IND_LINE_12: // custom L field 
                    if (this.grpBind != 0)
                    {
                        return this.m_db.GetAuxRecord(this.grpBind).unContents.grpB.lineLine12;
                    }
                    return 0;

                case FIELDCODE.IND_LINE_13: // custom M field 
                    if (this.grpBind != 0)
                    {
                        return this.m_db.GetAuxRecord(this.grpBind).unContents.grpB.lineLine13;
                    }
                    return 0;

                case FIELDCODE.IND_LINE_14: // custom N field
                    if (this.grpBind != 0)
                    {
                        return this.m_db.GetAuxRecord(this.grpBind).unContents.grpB.lineLine14;
                    }
                    return 0;

                case FIELDCODE.IND_DEATH_CAUSE:
                    if (this.grpDind != 0)
                    {
                        return this.m_db.GetAuxRecord(this.grpDind).unContents.grpD.lineDeathCause;
                    }
                    return 0;

                case FIELDCODE.IND_MEDICAL:
                    if (this.grpDind != 0)
                    {
                        return this.m_db.GetAuxRecord(this.grpDind).unContents.grpD.lineMedical;
                    }
                    return 0;

                case FIELDCODE.IND_UUID:
                    if (this.grpHind != 0)
                    {
                        return this.m_db.GetAuxRecord(this.grpHind).unContents.grpH.lineUUID;
                    }
                    return 0;

                default:
                    return 0;
            }
        }

        public uint DBIndGetLine(FIELDCODE fc)
        {
            // Instance 0; used by ReadAddress, ReadMedical, ReadUID and ReadIndFacts.
            return DBIndGetLineNth(fc, 0);
        }


        public uint DBIndGetCitChainNth(FIELDCODE fc, ushort fn)
        {
            // check for extfact or srccnt, backed off by one
            fc = Db.DBGetRelatedFC(fc, FIELDTYPE.FIELD_SRCREF);
            if (CFACT.m_IsExtFactFC(fc) || fn > 0)
            {
                return this.CFACT_IndGetCitNth(fc, fn);
            }

            // Built-in citation chains: sources 0–1, the death cause source and the medical source
            // live in group D, sources 2–14 in group C, and the name source in group B. A missing
            // group or an unlisted code returns 0, meaning no citations.
            switch (fc)
            {
                case FIELDCODE.IND_SOURCE_0:
                    if (this.grpDind == 0)
                    {
                        return 0;
                    }
                    return this.m_db.GetAuxRecord(this.grpDind).unContents.grpD.lineSource0;

                case FIELDCODE.IND_SOURCE_1:
                    if (this.grpDind == 0)
                    {
                        return 0;
                    }
                    return this.m_db.GetAuxRecord(this.grpDind).unContents.grpD.lineSource1;

                case FIELDCODE.IND_SOURCE_2:
                    if (0 == this.grpCind)
                    {
                        return 0;
                    }
                    return this.m_db.GetAuxRecord(this.grpCind).unContents.grpC.lineSource2;

                case FIELDCODE.IND_SOURCE_3:
                    if (0 == this.grpCind)
                    {
                        return 0;
                    }
                    return this.m_db.GetAuxRecord(this.grpCind).unContents.grpC.lineSource3;

                case FIELDCODE.IND_SOURCE_4:
                    if (0 == this.grpCind)
                    {
                        return 0;
                    }
                    return this.m_db.GetAuxRecord(this.grpCind).unContents.grpC.lineSource4;

                case FIELDCODE.IND_SOURCE_5:
                    if (0 == this.grpCind)
                    {
                        return 0;
                    }
                    return this.m_db.GetAuxRecord(this.grpCind).unContents.grpC.lineSource5;

                case FIELDCODE.IND_SOURCE_6:
                    if (0 == this.grpCind)
                    {
                        return 0;
                    }
                    return this.m_db.GetAuxRecord(this.grpCind).unContents.grpC.lineSource6;

                case FIELDCODE.IND_SOURCE_7:
                    if (0 == this.grpCind)
                    {
                        return 0;
                    }
                    return this.m_db.GetAuxRecord(this.grpCind).unContents.grpC.lineSource7;

                case FIELDCODE.IND_SOURCE_8:
                    if (0 == this.grpCind)
                    {
                        return 0;
                    }
                    return this.m_db.GetAuxRecord(this.grpCind).unContents.grpC.lineSource8;

                case FIELDCODE.IND_SOURCE_9:
                    if (0 == this.grpCind)
                    {
                        return 0;
                    }
                    return this.m_db.GetAuxRecord(this.grpCind).unContents.grpC.lineSource9;

                case FIELDCODE.IND_SOURCE_10:
                    if (0 == this.grpCind)
                    {
                        return 0;
                    }
                    return this.m_db.GetAuxRecord(this.grpCind).unContents.grpC.lineSource10;

                case FIELDCODE.IND_SOURCE_11:
                    if (0 == this.grpCind)
                    {
                        return 0;
                    }
                    return this.m_db.GetAuxRecord(this.grpCind).unContents.grpC.lineSource11;

                case FIELDCODE.IND_SOURCE_12:
                    if (0 == this.grpCind)
                    {
                        return 0;
                    }
                    return this.m_db.GetAuxRecord(this.grpCind).unContents.grpC.lineSource12;

                case FIELDCODE.IND_SOURCE_13:
                    if (0 == this.grpCind)
                    {
                        return 0;
                    }
                    return this.m_db.GetAuxRecord(this.grpCind).unContents.grpC.lineSource13;

                case FIELDCODE.IND_SOURCE_14:
                    if (0 == this.grpCind)
                    {
                        return 0;
                    }
                    return this.m_db.GetAuxRecord(this.grpCind).unContents.grpC.lineSource14;

                case FIELDCODE.IND_NAME_SOURCE:
                    if (0 == this.grpBind)
                    {
                        return 0;
                    }
                    return this.m_db.GetAuxRecord(this.grpBind).unContents.grpB.lineNameSource;

                case FIELDCODE.IND_DEATH_CAUSE_SOURCE:
                    if (this.grpDind == 0)
                    {
                        return 0;
                    }
                    return this.m_db.GetAuxRecord(this.grpDind).unContents.grpD.lineDeathCauseSource;

                case FIELDCODE.IND_MEDICAL_SOURCE:
                    if (this.grpDind == 0)
                    {
                        return 0;
                    }
                    return this.m_db.GetAuxRecord(this.grpDind).unContents.grpD.lineMedicalSource;
            }

            return 0;
        }

        public uint DBIndGetCitChain(FIELDCODE fc)
        {
            // Instance 0; DBIndGetBuiltInFactRef uses it to fill a built-in fact's citation chain.
            return DBIndGetCitChainNth(fc, 0);
        }

        public ushort DBIndGetNumberCitations(FIELDCODE fc, ushort fn)
        {
            // Each citation takes DBSrcCitationSize consecutive parts of the citation line, and a
            // partial trailing group still counts: with a size of 7 and 15 parts, 15 / 7 + 1 = 3,
            // while 0 parts give 0.
            int nParts = this.m_db.DBLineGetNumParts(this.DBIndGetCitChainNth(fc, fn));
            return (ushort)(nParts / this.m_db.DBSrcCitationSize + ((nParts % this.m_db.DBSrcCitationSize) > 0 ? 1 : 0));
        }

        public Citation DBIndGetCitationNth(FIELDCODE fc, ushort fn, ushort uNth)
        {
            // uNth is 0-based: citation k starts at part k * DBSrcCitationSize, so with a size of
            // 7 citation 2 covers parts 14–20. Part 4 is turned into a chain by DBWCharToChain,
            // part 5 is read only when IsFTWVersionPre90 is false (else 0), and part 6 only for
            // IsFTWVersion16 or IsFTWVersion2006 (else an empty string).
            bool maybeAncFile = !this.m_db.IsFTWVersionPre90();
            bool maybeUbyLinks = this.m_db.IsFTWVersion16() || this.m_db.IsFTWVersion2006();
            uint cit = this.DBIndGetCitChainNth(fc, fn);

            ushort index = (ushort)(this.m_db.DBSrcCitationSize * uNth);

            return new Citation
            (
                this.m_db,
                this.m_db.DBLineGetPointer(cit, index),
                this.m_db.DBLineGetPointer(cit, (ushort)(1 + index)),
                this.m_db.DBLineGetPointer(cit, (ushort)(2 + index)),
                this.m_db.DBLineGetPointer(cit, (ushort)(3 + index)),
                this.m_db.DBWCharToChain(this.m_db.DBLineGetPointer(cit, (ushort)(4 + index))),
                maybeAncFile ? this.m_db.DBWCharToChain(this.m_db.DBLineGetPointer(cit, (ushort)(5 + index))) : 0,
                maybeUbyLinks ? this.m_db.DBLineGetPointer(cit, (ushort)(6 + index)) : string.Empty
            );
        }

        public float DBIndGetFloat(FIELDCODE fc)
        {
            // Height and weight come unscaled from group D; other codes, or no group D, give 0.
            // ReadMedical applies the scaling.
            switch (fc)
            {
                case FIELDCODE.IND_HEIGHT: // height
                    if (this.grpDind != 0)
                    {
                        return this.m_db.GetAuxRecord(this.grpDind).unContents.grpD.fHeight;
                    }
                    return 0;

                case FIELDCODE.IND_WEIGHT: // weight
                    if (this.grpDind != 0)
                    {
                        return this.m_db.GetAuxRecord(this.grpDind).unContents.grpD.fWeight;
                    }
                    return 0;

                default:
                    return 0;
            }
        }

        public uint DBIndGetNumParentages()
        {
            if (this.mrgParents1 == 0) // marriage to contain parents 1
            {
                return 0;
            }

            if (this.grpEind == 0) // there are no group E records
            {
                return 1;
            }

            // Each extra parentage is a 5-byte entry on group E's chain, so a 10-byte chain gives
            // 10 / 5 + 1 = 3.
            AuxRecord aux = this.m_db.GetAuxRecord(this.grpEind);
            return (this.m_db.DBChainLength(aux.unContents.grpE.chnParentages) / 5) + 1; // +1 because the 1st one comes from mrgParents1
        }

        public uint DBIndGetNumMarriages()
        {
            // Counts inline marriages up to the first zero slot, then one per 4-byte entry on the
            // grpGind chain: slots {a, b, 0, 0} and an 8-byte chain give 2 + 2 = 4.
            ushort inlineMarriages = 0;

            while (inlineMarriages < 4 && this.mrgMarriages[inlineMarriages] != 0)
            {
                inlineMarriages++;
            }

            return inlineMarriages + (this.m_db.DBChainLength(this.grpGind) / 4);
        }

        /// uNth is 1 based
        public uint DBIndGetMrg(FIELDCODE fc, uint uNth)
        {
            // uNth 0 selects the last one and any number above the total returns 0. Parentage 1 is
            // mrgParents1; parentage n from 2 up is read from group E's chain as a 5-byte
            // Parentage whose marriage number is returned.
            switch (fc)
            {
                case FIELDCODE.IND_PARENTS_MARRIAGES:
                    uint totParentages = this.DBIndGetNumParentages();

                    if (uNth > totParentages)
                    {
                        return 0;
                    }
                    if (uNth == 0)
                    {
                        uNth = totParentages;
                    }
                    if (uNth > 0)
                    {
                        uNth--; // switch from 1 to 0 based index
                    }
                    if (uNth == 0) // the first one is canned into dwMrgParents1
                    {
                        return this.mrgParents1;
                    }

                    //get the actual array element                
                    byte[] buf = new byte[5];
                    AuxRecord aux = this.m_db.GetAuxRecord(this.grpEind);
                    // uNth is 0-based here, so parentage 3 becomes index 2 and is read at offset
                    // (2 − 1) * 5 = 5.
                    this.m_db.DBChainRead(aux.unContents.grpE.chnParentages, buf, (ushort)((uNth - 1) * 5), 5);

                    Parentage parents = new Parentage(buf);
                    return parents.mrgParents;

                case FIELDCODE.IND_MARRIAGES:

                    uint totMarriages = this.DBIndGetNumMarriages();

                    if (uNth > totMarriages)
                    {
                        return 0;
                    }
                    if (uNth == 0)
                    {
                        uNth = totMarriages;
                    }
                    if (uNth > 0)
                    {
                        uNth--; // switch from 1 to 0 based index
                    }
                    if (uNth < 4) // the first four are held in mrgMarriages
                    {
                        return this.mrgMarriages[(int)uNth];
                    }

                    //get the actual array element
                    byte[] buf2 = new byte[4];
                    AuxRecord aux2 = this.m_db.GetAuxRecord(this.grpGind);
                    // After the switch to 0-based, marriage 6 is index 5 and is read at (5 − 4) *
                    // 4 = 4 bytes into the grpGind chain, then decoded by
                    // FtwConstant.ByteArrayToUint.
                    this.m_db.DBChainRead(this.grpGind, buf2, (ushort)((uNth - 4) * 4), 4);

                    return FtwConstant.ByteArrayToUint(buf2);

                default:
                    return 0;
            }
        }

        public INDSTATUS DBIndGetIndStatus(FIELDCODE fc, ushort uNth)
        {
            // Returns the IND_PARENTAGES_1 or IND_PARENTAGES_2 status of parentage uNth, which is
            // 1-based with 0 meaning the last; any other code, or a number past the total, gives
            // Unknown.
            ushort numParentages = (ushort)this.DBIndGetNumParentages();
            uint parentage = 0;

            if (uNth > numParentages || (fc != FIELDCODE.IND_PARENTAGES_1 && fc != FIELDCODE.IND_PARENTAGES_2))
            {
                return INDSTATUS.Unknown;
            }

            if (uNth == 0)
            {
                uNth = numParentages;
            }

            if (uNth > 0)
            {
                uNth--; // convert to a 0 based index            
            }

            if (uNth > 0)
            {
                if (0 == this.grpEind)
                {
                    return INDSTATUS.Unknown;
                }
                parentage = this.m_db.GetAuxRecord(this.grpEind).unContents.grpE.chnParentages;
            }

            // Index 0 is the first parentage, whose statuses are packed into boolgroup.
            if (uNth < 1)
            {
                switch (fc)
                {
                    case FIELDCODE.IND_PARENTAGES_1:
                        return this.IstatParentage1;
                    case FIELDCODE.IND_PARENTAGES_2:
                        return this.IstatParentage2;
                }
            }

            // correct the index for the stuff in the auxrecord
            if (uNth == numParentages && 0 != (this.m_db.DBChainLength(parentage) % 5))
            {
                // overflow is not a multiple of 5 - this is a bad record
                return INDSTATUS.Unknown;
            }

            //get the actual array element                
            byte[] buf = new byte[5];
            // Later parentages read their statuses from the chain: index 2, the third parentage,
            // takes bytes 5–9.
            this.m_db.DBChainRead(parentage, buf, (ushort)((uNth - 1) * 5), 5);

            Parentage parents = new Parentage(buf);
            switch (fc)
            {
                case FIELDCODE.IND_PARENTAGES_1:
                    return parents.istatParentage1;

                case FIELDCODE.IND_PARENTAGES_2:
                    return parents.istatParentage2;
            }

            return INDSTATUS.Unknown;
        }       

        public void ReadAddress()
        {
            // Every part starts from the same lineAddress value; only the field code passed with
            // it differs.
            string Street1 = this.m_db.DBLineToStr(this.DBIndGetLine(FIELDCODE.IND_STREET_1), FIELDCODE.IND_STREET_1);
            string Street2 = this.m_db.DBLineToStr(this.DBIndGetLine(FIELDCODE.IND_STREET_2), FIELDCODE.IND_STREET_2);
            string City = this.m_db.DBLineToStr(this.DBIndGetLine(FIELDCODE.IND_CITY), FIELDCODE.IND_CITY);
            string State = this.m_db.DBLineToStr(this.DBIndGetLine(FIELDCODE.IND_STATE), FIELDCODE.IND_STATE);
            string Zip = this.m_db.DBLineToStr(this.DBIndGetLine(FIELDCODE.IND_ZIP), FIELDCODE.IND_ZIP);
            string Country = this.m_db.DBLineToStr(this.DBIndGetLine(FIELDCODE.IND_COUNTRY), FIELDCODE.IND_COUNTRY);
            string Phone = this.m_db.DBLineToStr(this.DBIndGetLine(FIELDCODE.IND_PHONE), FIELDCODE.IND_PHONE);
            string Email = this.m_db.DBLineToStr(this.DBIndGetLine(FIELDCODE.IND_EMAIL), FIELDCODE.IND_EMAIL);
            this.address = new Address(Street1, Street2, City, State, Zip, Country, Phone, Email);
        }

        public void ReadMedical()
        {
            // Heights are divided by 100 and weights by 1000, so a stored height of 17500 becomes
            // 175; without group D both are 0.
            float height = this.DBIndGetFloat(FIELDCODE.IND_HEIGHT) / (float)100;
            float weight = this.DBIndGetFloat(FIELDCODE.IND_WEIGHT) / (float)1000;

            string deathCause = this.m_db.DBLineToStr(this.DBIndGetLine(FIELDCODE.IND_DEATH_CAUSE), FIELDCODE.IND_DEATH_CAUSE);
            List<Citation> deathCauseSrc = new List<Citation>();
            // Citations 0 to count − 1 are read for instance 0 of each source code; numDeathSrc is
            // reused below for the medical count.
            ushort numDeathSrc = this.DBIndGetNumberCitations(FIELDCODE.IND_DEATH_CAUSE_SOURCE, 0);
            for (ushort i = 0; i < numDeathSrc; i++)
            {
                deathCauseSrc.Add(this.DBIndGetCitationNth(FIELDCODE.IND_DEATH_CAUSE_SOURCE, 0, i));
            }

            string medical = this.m_db.DBLineToStr(this.DBIndGetLine(FIELDCODE.IND_MEDICAL), FIELDCODE.IND_MEDICAL);
            List<Citation> medicalSrc = new List<Citation>();
            numDeathSrc = this.DBIndGetNumberCitations(FIELDCODE.IND_MEDICAL_SOURCE, 0);
            for (ushort i = 0; i < numDeathSrc; i++)
            {
                medicalSrc.Add(this.DBIndGetCitationNth(FIELDCODE.IND_MEDICAL_SOURCE, 0, i));
            }

            this.medical = new Medical(height, weight, deathCause, deathCauseSrc, medical, medicalSrc);
        }

        public void ReadExtra()
        {
            this.refId = string.Empty;
            if (this.grpDind != 0)
            {
                // The reference number is a char array cut at its first NUL and trimmed; a NUL at
                // position 0 leaves refId empty, and with no NUL the whole array is trimmed and
                // kept.
                string refnum = new string(m_db.GetAuxRecord(this.grpDind).unContents.grpD.refnumRefNum);
                int index = refnum.IndexOf('\0');
                if (index > 0)
                {
                    this.refId = refnum.Substring(0, index).Trim();
                }
                else if (index == -1)
                {
                    this.refId = refnum.Trim();
                }
            }

            // An empty reference is replaced only when the database numbers individuals
            // automatically; prefix takes precedence over suffix, so record 42 becomes "I42" with
            // prefix "I", "42x" with suffix "x", and "42" with neither.
            if (string.IsNullOrEmpty(this.refId) && this.m_db.bAutoRefInd)
            {
                if (this.m_db.bAutoRefIndUsePrefix)
                {
                    this.refId = this.m_db.IndNumPrefix + this.m_indnum.ToString();
                }
                else if (this.m_db.bAutoRefIndUseSuffix)
                {
                    this.refId = this.m_indnum.ToString() + this.m_db.IndNumSuffix;
                }
                else
                {
                    this.refId = this.m_indnum.ToString();
                }
            }
        }

        public void ReadUID()
        {
            this.UID = string.Empty;
            // The UUID line from group H, turned into text; without group H the line value passed
            // is 0.
            this.UID = m_db.DBLineToStr(this.DBIndGetLine(FIELDCODE.IND_UUID), FIELDCODE.IND_UUID);
        }

        public ushort DBIndGetNumScrapbookItem()
        {
            FILEID id;
            // Scrapbook items occupy attachment slots from 10 upward, and counting stops at the
            // first slot whose file ID is (0, 0): slots 10, 11 and 12 in use with 13 empty give 3.
            ushort nth = 0;
            while (true)
            {
                id = this.m_db.DBGetFileID(this.m_db.DBGetAttch(this.chnAttchs, (ushort)(10 + nth)));
                if (id.Equals(new FILEID(0, 0)))
                {
                    break;
                }
                nth++;
            }

            return nth;
        }

        public bool IsDBIndScrapbookItemOleObject(ushort uNth)
        {
            // uNth is 0-based and maps to attachment slot 10 + uNth, the same mapping
            // DBIndGetNumScrapbookItem counts.
            uint iattch = this.m_db.DBGetAttch(this.chnAttchs, (ushort)(10 + uNth));
            return this.m_db.GetAuxRecord(iattch).unContents.attch.IsOleObject();
        }

        public bool IsDBIndScrapbookItemImage(ushort uNth)
        {
            uint iattch = this.m_db.DBGetAttch(this.chnAttchs, (ushort)(10 + uNth));
            return this.m_db.GetAuxRecord(iattch).unContents.attch.IsPicture();
        }

        public ScrapbookImage DBIndGetScrapbookImage(ushort uNth)
        {
            ScrapbookImage si = new ScrapbookImage();
            uint iattch = this.m_db.DBGetAttch(this.chnAttchs, (ushort)(10 + uNth));
            ATTCHRECORD attch = this.m_db.GetAuxRecord(iattch).unContents.attch;

            si.fileName = attch.GetBitmapPath(this.m_db);
            si.imageData = attch.GetBitmapData(this.m_db);
            si.caption = attch.GetCaption(this.m_db);
            si.category = attch.GetCategory(this.m_db);
            si.description = attch.GetDescription(this.m_db);
            si.dateOrigin = attch.GetDateOrigin(this.m_db);
            si.bInScrapbook = attch.GetInScrapbook();
            si.bInShow = attch.GetInShow();

            // Attachment slots 2 to 7 each point to one preferred item, and a flag is true when
            // its slot points to this same attachment, so one item can be preferred in several
            // places at once.
            si.bPrefFGS = iattch == this.m_db.DBGetAttch(this.chnAttchs, 2u);
            si.bPrefLabel = iattch == this.m_db.DBGetAttch(this.chnAttchs, 3u);
            si.bPrefTree1 = iattch == this.m_db.DBGetAttch(this.chnAttchs, 4u);
            si.bPrefTree2 = iattch == this.m_db.DBGetAttch(this.chnAttchs, 5u);
            si.bPrefTree3 = iattch == this.m_db.DBGetAttch(this.chnAttchs, 6u);
            si.bPrefHP = iattch == this.m_db.DBGetAttch(this.chnAttchs, 7u);
            return si;
        }

        public OLEOBJECTTYPE DBIndGetScrapbookItemOLEType(ushort uNth)
        {
            // Same slot mapping as the other scrapbook methods.
            uint iattch = this.m_db.DBGetAttch(this.chnAttchs, (ushort)(10 + uNth));
            return this.m_db.GetAuxRecord(iattch).unContents.attch.GetOleObjectType(this.m_db);
        }

        public ScrapbookImage DBIndGetScrapbookItemOle(ushort uNth, string dbFileName)
        {
            ScrapbookImage si = new ScrapbookImage();
            uint iattch = this.m_db.DBGetAttch(this.chnAttchs, (ushort)(10 + uNth));
            ATTCHRECORD attch = this.m_db.GetAuxRecord(iattch).unContents.attch;
            // OLE items carry no picture; fileName is whatever GetOleObject returns when given
            // dbFileName.
            si.picture = null;
            si.fileName = attch.GetOleObject(this.m_db, dbFileName);
            si.caption = attch.GetCaption(this.m_db);
            si.category = attch.GetCategory(this.m_db);
            si.description = attch.GetDescription(this.m_db);
            si.dateOrigin = attch.GetDateOrigin(this.m_db);
            si.bInScrapbook = attch.GetInScrapbook();
            si.bInShow = attch.GetInShow();

            si.bPrefFGS = iattch == this.m_db.DBGetAttch(this.chnAttchs, 2u);
            si.bPrefLabel = iattch == this.m_db.DBGetAttch(this.chnAttchs, 3u);
            si.bPrefTree1 = iattch == this.m_db.DBGetAttch(this.chnAttchs, 4u);
            si.bPrefTree2 = iattch == this.m_db.DBGetAttch(this.chnAttchs, 5u);
            si.bPrefTree3 = iattch == this.m_db.DBGetAttch(this.chnAttchs, 6u);
            si.bPrefHP = iattch == this.m_db.DBGetAttch(this.chnAttchs, 7u);
            return si;
        }

        public void ReadNote()
        {
            // The note comes from the same attachment chain that holds the scrapbook items.
            this.indNote = this.m_db.DBGetNote(this.chnAttchs);
        }

        public void ReadIndMrgs()
        {
            // Walks marriage numbers 1 to the count and keeps each nonzero one; a marriage is
            // preferred when its 1-based position equals PrefMarriage, so with PrefMarriage 2 only
            // the second is flagged.
            this.indMrgArray = new List<IndMrg>(3);
            uint numMrg = this.DBIndGetNumMarriages();
            for (uint j = 1; j <= numMrg; j++)
            {
                uint imrg = this.DBIndGetMrg(FIELDCODE.IND_MARRIAGES, j);
                if (0 != imrg)
                {
                    this.indMrgArray.Add(new IndMrg(this.m_db, this.m_indnum, imrg, j == this.PrefMarriage));
                }
            }
        }

        public void ReadIndParentage()
        {
            // Walks parentages 1 to the count, reading both statuses for each; zero marriage
            // numbers are skipped, and the first parentage is marked preferred only when it is
            // kept.
            this.indParentArray = new List<IndParentage>(2);
            uint numPar = this.DBIndGetNumParentages();
            for (uint j = 1; j <= numPar; j++)
            {
                uint imrg = this.DBIndGetMrg(FIELDCODE.IND_PARENTS_MARRIAGES, j);
                if (0 != imrg)
                {
                    INDSTATUS istat1 = this.DBIndGetIndStatus(FIELDCODE.IND_PARENTAGES_1, (ushort)j);
                    INDSTATUS istat2 = this.DBIndGetIndStatus(FIELDCODE.IND_PARENTAGES_2, (ushort)j);
                    IndParentage indParent = new IndParentage(this.m_db, this.m_indnum, imrg, istat1, istat2);
                    if (j == 1) { indParent.IsPreferred = true; }
                    this.indParentArray.Add(indParent);
                }
            }
        }

        public void ReadIndFacts()
        {
            // alsAllFacts collects FIELDCODECOUNT entries through FtwConstant.InsertRecord; the
            // loop further down reads ulCount instances of each into indFactArray. The first test
            // reads name, so this needs a name set by the byte-array constructor.
            ArrayList alsAllFacts = new ArrayList();

            if (!name.NameIsEmpty())
            {
                FtwConstant.InsertRecord(alsAllFacts, FIELDCODE.IND_NAME);
            }

            // AKA and title are listed unconditionally; the loop below drops them when their text
            // is empty.
            FtwConstant.InsertRecord(alsAllFacts, FIELDCODE.IND_AKA);

            FtwConstant.InsertRecord(alsAllFacts, FIELDCODE.IND_TITLE); // title(custom BEGIN,END)

            // Each field code value from IND_DATE_0 through IND_SEARCH_DATE is tried in turn, and
            // listed when its instance 0 has a date or a line.
            for (FIELDCODE fc = FIELDCODE.IND_DATE_0; fc <= FIELDCODE.IND_SEARCH_DATE; fc++)
            {
                if (!this.DBIndGetDate(fc).DateIsEmpty() || 0 != this.DBIndGetLine(fc))
                {
                    FtwConstant.InsertRecord(alsAllFacts, fc);
                }
            }

            // Extended facts and extra instances from the fact chain are added to the same list.
            this.ReadIndExtFacts(alsAllFacts);

            this.indFactArray = new List<Fact>(50);

            for (int j = 0; j < alsAllFacts.Count; j++)
            {
                FIELDCODECOUNT pfldcntPos = (FIELDCODECOUNT)alsAllFacts[j];
                ushort iFactNum = CFACT.m_MapFCtoFact(pfldcntPos.fc);

                ushort fn = 0;
                // fn runs from 0 to ulCount − 1; DBIndGetFactNth sends instance 0 of a built-in
                // code to the fixed fields and higher ones to the fact chain.
                while (fn < pfldcntPos.ulCount)
                {
                    List<Citation> citList = new List<Citation>();
                    ushort numc = this.DBIndGetNumberCitations(pfldcntPos.fc, fn);
                    for (ushort k = 0; k < numc; k++)
                    {
                        citList.Add(this.DBIndGetCitationNth(pfldcntPos.fc, fn, k));
                    }

                    if (pfldcntPos.fc == FIELDCODE.IND_NAME ||
                        pfldcntPos.fc == FIELDCODE.IND_AKA)
                    {
                        // An empty name adds no fact, although its citations have already been
                        // read.
                        if (!DBIndGetNameNth(pfldcntPos.fc, fn).NameIsEmpty())
                        {
                            string s = this.DBIndGetNameNth(pfldcntPos.fc, fn).DisplayName;
                            this.indFactArray.Add(new Fact(pfldcntPos.fc, DATE.dateEmpty, s, citList));
                        }
                    }
                    else if (pfldcntPos.fc == FIELDCODE.IND_TITLE)
                    {
                        string s = this.DBIndGetTitle();
                        if (s.Length > 0)
                        {
                            this.indFactArray.Add(new Fact(pfldcntPos.fc, DATE.dateEmpty, s, citList));
                        }
                    }
                    else
                    {
                        // Other facts take date and line through the CFACT path, and the line
                        // becomes text for the fact's own field code.
                        DATE date = this.CFACT_IndGetDateNth(pfldcntPos.fc, fn);
                        string s = this.m_db.DBLineToStr(this.CFACT_IndGetLineNth(pfldcntPos.fc, fn), pfldcntPos.fc);
                        this.indFactArray.Add(new Fact(pfldcntPos.fc, date, s, citList));
                    }
                    fn++;
                }
            }
        }

        public void ReadIndExtFacts(ArrayList al)
        {
            // The fact chain is a linked list of auxiliary records joined by chnNext, each holding
            // eight FIELDREF slots in byMemory. The walk ends for good at the first empty slot or
            // at a slot whose record has field code 113; otherwise it moves to the next record
            // after all eight.
            uint chain = this.DBIndGetFactChain();
            uint next;

            while (chain != 0)
            {
                next = 0;

                for (int j = 0; j < 8; j++)
                {
                    AuxRecord rec = this.m_db.GetAuxRecord(chain);
                    next = rec.unContents.chnrec.chnNext;

                    FIELDREF fieldref = new FIELDREF_RECORD(rec.unContents.chnrec.byMemory).fieldref[j];
                    if (fieldref.chain == 0)
                    {
                        return;
                    }

                    AuxRecord rec2 = this.m_db.GetAuxRecord(fieldref.chain);

                    if (rec2.fcFieldCode == 113)
                    {
                        return;
                    }

                    // Each fact entry is 17 bytes, so a 51-byte chain holds 3 and a remainder is
                    // ignored.
                    ushort nFacts = (ushort)(rec2.unContents.chnrec.ulLength / 17u);
                    FIELDCODE trueFC = FIELDCODE.FIELDCODE_NONE;

                    byte bySubMatch;
                    ushort factdisp = 65534;
                    // Facts 16 and 17 are resolved per entry, because each entry's subcode picks
                    // the field code through CMRGFACT; any other fact maps to one field code for
                    // all its entries.
                    bool bMarriages = fieldref.fact == 16 || fieldref.fact == 17;
                    if (bMarriages)
                    {
                        factdisp = fieldref.fact;
                        bySubMatch = 255;
                    }
                    else
                    {
                        trueFC = CFACT.m_MapFacttoFC(fieldref.fact, FACT_TYPE.FACT_DATE);
                        bySubMatch = 255;
                    }

                    // now get each fact	
                    for (ushort k = 0; k < nFacts; k++)
                    {
                        // Entry k is read at offset k * 17; since bySubMatch is 255 on both
                        // branches, every entry passes the subcode test and adds one record for
                        // its field code.
                        byte[] buf = new byte[17];
                        this.m_db.DBChainRead(fieldref.chain, buf, (ushort)(k * 17), 17);
                        FACTREFSTORAGE factref = new FACTREFSTORAGE(buf);

                        // check bySub
                        if (bySubMatch == 255 || bySubMatch == factref.bySubcode)
                        {
                            if (bMarriages)
                            {
                                trueFC = CFACT.m_MapFacttoFC(CMRGFACT.m_MapFactSubtoFact(factdisp, factref.bySubcode), FACT_TYPE.FACT_DATE);
                            }
                            FtwConstant.InsertRecord(al, trueFC);
                        }
                    }
                }
                chain = next;
            }
        }
    }
}
