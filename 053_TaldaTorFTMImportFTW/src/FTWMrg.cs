/*
 * Wraps one marriage record of a Db. The constructor looks up the aux record for the given
 * reference, keeps its MRGRECORD, then reads the note and builds mrgFactArray, so a finished
 * object already holds every fact. Spouses and the first four children come straight from the
 * record; further children are read as 4-byte xrefs from the grpN chain. Built-in facts keep their
 * date, text line and citation chain in fixed fields of the record or of its group M aux record,
 * while later and custom facts are reached through the group O fact chain. DBMrgGetFactNth chooses
 * between the two sources, and the date, line and citation getters call back into it for any
 * instance past the first. The file also holds Parentage and the two halves of the packed FTW date
 * word.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;

namespace TaldaTor.FTM.Import.FTW
{
    // a wrapper class used to handle a FTW marriage record
    public class FTWMrg
    {
        /// <summary>
        /// Database that resolves every aux record, chain and line this wrapper reads.
        /// </summary>
        public Db m_db;
        /// <summary>
        /// Reference of the marriage aux record; GetAuxRecord on it yields the MRGRECORD.
        /// </summary>
        public uint m_mrg;

        /// <summary>
        /// Snapshot taken in the constructor. The date, line, group, kind and attachment getters
        /// read it, whereas DBMrgGetInd and DBMrgGetNumChildren fetch the aux record again on every
        /// call.
        /// </summary>
        public MRGRECORD m_mrgrec;

        /// <summary>
        /// One entry per fact instance, built by ReadMrgFacts; a new list replaces the old one on
        /// each call.
        /// </summary>
        public List<Fact> mrgFactArray;
        public string m_MrgNote;

        /// <summary>
        /// m_mrgrec has to be set before ReadMrgNote and ReadMrgFacts run, since both read its
        /// attachment chain and group references.
        /// </summary>
        public FTWMrg(Db db, uint mrg)
        {
            this.m_db = db;
            this.m_mrg = mrg;
            
            AuxRecord ax = this.m_db.GetAuxRecord(this.m_mrg);
            this.m_mrgrec = ax.unContents.mrg;

            this.ReadMrgNote();
            this.ReadMrgFacts();
        }

        public uint GetHusband()
        {
            return DBMrgGetInd(FIELDCODE.MRG_HUSBAND, 0);
            
        }
        public uint GetWife()
        {
            return DBMrgGetInd(FIELDCODE.MRG_WIFE, 0);
        }
        /// <summary>
        /// Xrefs of 0 are dropped, so the list can be shorter than the count DBMrgGetNumChildren
        /// reports. Order follows the child index, with the fixed slots first.
        /// </summary>
        public List<uint> GetChildren()
        {
            List<uint> Children = new List<uint>(10);
            ushort uChildren = DBMrgGetNumChildren();
            for (ushort i = 0; i < uChildren; i++)
            {
                uint xref = this.DBMrgGetInd(FIELDCODE.MRG_CHILDREN, i);
                if (xref != 0) Children.Add(xref);
            }
            return Children;
        }

        // Get the total number of children.
        // Not that in rare cases, the child xref is recoreded 0 in MRG record,
        // e.g. when a person listed as a child in an individual's record cannot 
        // be found in the file.
        // This method will return the count  including those children 
        // of xref = 0.
        public ushort DBMrgGetNumChildren()
        {
            // The fixed part of the count stops at the first zero slot; the chain then adds one
            // child per 4 bytes. Example: slots {5, 9, 0, 0} and a 12-byte grpN chain give 2 + 3 =
            // 5.
            ushort uChildren;
            AuxRecord ax = this.m_db.GetAuxRecord(this.m_mrg);
            // number of children stored directly in MRG record
            for (uChildren = 0; uChildren < MrgConst.MRG_NUM_BASE_CHILDREN; uChildren++)
            {
                if (ax.unContents.mrg.indChildren[uChildren] == 0)
                    break;
            }

            // number of children store in the linked linke list stored in the MRG aux record
            // each is an uint xref.
            return (ushort) (uChildren + this.m_db.DBChainLength(ax.unContents.mrg.grpN)/4);
        }

        /// <summary>
        /// Returns 0 for any field code other than husband, wife and children, and for a child
        /// index at or beyond the count. Children 0 to 3 come from indChildren.
        /// </summary>
        public uint DBMrgGetInd(FIELDCODE fc, ushort uNth)
        {
            switch (fc)
            {
                case FIELDCODE.MRG_HUSBAND:
                {
                    AuxRecord ax = this.m_db.GetAuxRecord(this.m_mrg);
                    return ax.unContents.mrg.indHusband;
                }
                case FIELDCODE.MRG_WIFE:
                {
                    AuxRecord ax = this.m_db.GetAuxRecord(this.m_mrg);
                    return ax.unContents.mrg.indWife;
                }
                case FIELDCODE.MRG_CHILDREN:
                {
                    ushort uChildren = this.DBMrgGetNumChildren();

                    AuxRecord ax = this.m_db.GetAuxRecord(this.m_mrg);
                    if (uNth >= uChildren)
                    {
                        return 0;
                    }
                    if (uNth < MrgConst.MRG_NUM_BASE_CHILDREN)
                    {
                        return ax.unContents.mrg.indChildren[uNth];
                    }
                    else
                    {
                        // A child index n of 4 or more reads 4 bytes at offset (n − 4)·4 of the
                        // grpN chain; for example, index 6 reads bytes 8 to 11.
                        byte[] xrefbin = new byte[4];
                        this.m_db.DBChainRead(ax.unContents.mrg.grpN, xrefbin, (ushort )((uNth - MrgConst.MRG_NUM_BASE_CHILDREN)*4), 4);
                        return FtwConstant.ByteArrayToUint(xrefbin);
                    }
                }               
                default:
                    return 0;               
            }
        }

        public MRGKIND DBMrgGetMrgKind()
        {
            return m_mrgrec.mrgKindMrgKind;
        }
        public MRGSTATUS DBMrgGetMrgStatus()
        {
            return m_mrgrec.mrgstatusMrgStatus;
        }

        /// <summary>
        /// fact is a fact number. The marriage license fact maps to the record's kind nibble and
        /// the bann fact to its status nibble; every other fact has preferred subcode 0.
        /// DBMrgGetFactNth compares this value with the subcode decoded from a fact in 4096..4127
        /// to decide whether the fixed field holds that fact.
        /// </summary>
        public byte DBMrgPreferredSubcode(ushort fact)
        {
            switch (fact)
            {
                case (ushort)FACTCODE.FACT_MARRIAGE_LICENSE:
                    return (byte)DBMrgGetMrgKind();
                case (ushort)FACTCODE.FACT_MARRIAGE_BANN:
                    return (byte)DBMrgGetMrgStatus();
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Only MRG_DATE_0 and MRG_DATE_1 have a preferred field code: the field's fact is combined
        /// with the current kind or status subcode and mapped back to a date field code.
        /// ReadMrgFacts uses this so that the fixed marriage dates are listed under the subcoded
        /// fact. Any other code yields FIELDCODE_NONE.
        /// </summary>
        public FIELDCODE DBMrgFCGetPrefFC(FIELDCODE fc)
        {

            ushort fact = CFACT.m_MapFCtoFact(fc);       // fact
            switch (fc)
            {
                case FIELDCODE.MRG_DATE_0:
                    fact = CMRGFACT.m_MapFactSubtoFact(fact, (byte)DBMrgGetMrgKind());	// fact with subcode
                    return CFACT.m_MapFacttoFC(fact, FACT_TYPE.FACT_DATE);

                case FIELDCODE.MRG_DATE_1:
                    fact = CMRGFACT.m_MapFactSubtoFact(fact, (byte)DBMrgGetMrgStatus());    // fact with subcode
                    return CFACT.m_MapFacttoFC(fact, FACT_TYPE.FACT_DATE);

                default:
                    return FIELDCODE.FIELDCODE_NONE;
            }
        }

        /// <summary>
        /// Fills the fact ref from instance 0 of the fixed fields, so DBMrgGetDateNth,
        /// DBMrgGetLineNth and DBMrgGetCitChainNth must answer fn 0 without going back to the fact
        /// chain. The name is set to the shared Name.EmptyName instance.
        /// </summary>
        public void DBMrgGetBuiltInFactRef(FIELDCODE fc, FACTREF factref)
        {
            factref.factrefstorage.date = this.DBMrgGetDateNth(fc, 0);
            factref.factrefstorage.line = this.DBMrgGetLineNth(fc, 0);
            factref.factrefstorage.srcref = this.DBMrgGetCitChainNth(fc, 0);
            factref.factrefstorage.bySubcode = this.DBMrgPreferredSubcode(CFACT.m_MapFCtoFact(fc));
            factref.name = Name.EmptyName;
        }
        
        public uint DBMrgGetGroup(FIELDCODE fc)
        {
            switch (fc)
            {
                case FIELDCODE.MRG_GROUP_M:
                    return m_mrgrec.grpM;		// from structure
                case FIELDCODE.MRG_GROUP_N:
                    return m_mrgrec.grpN;		// from structure
                case FIELDCODE.MRG_GROUP_O:                     // Here we compute the chain of the group O
                    // The group O reference is split in two: the low 16 bits are stored in the
                    // marriage record and the high 16 bits in the group M record. The high half is
                    // taken as 0 when there is no group M. Example: high 0x0002 and low 0x0010
                    // give 0x00020010.
                    ushort auxgrpOLow = m_mrgrec.auxgrpOLow;
                    ushort auxgrpOHigh = 0;
                    if (m_mrgrec.grpM != 0)
                    {
                        AuxRecord ax = this.m_db.GetAuxRecord(this.m_mrgrec.grpM);
                        auxgrpOHigh = ax.unContents.grpM.auxgrpOHigh;
                    }
                    return ((uint)auxgrpOHigh << 16) + auxgrpOLow;


                default:
                    return 0;
            }
        }
        /// <summary>
        /// Returns the head of the fact chain that group O holds, or 0 when the marriage has no
        /// group O; ReadMrgExtFacts stops at once on 0.
        /// </summary>
        public uint DBMrgGetFactChain()
        {
            uint grpO = this.DBMrgGetGroup(FIELDCODE.MRG_GROUP_O); 
            if (grpO == 0)
            {
                return 0;
            }
            AuxRecord ax = this.m_db.GetAuxRecord(grpO);
            return ax.unContents.grpO.auxFacts;
           
        }

        /// <summary>
        /// Reads instance fn of field fc into the caller's factref, either from the fixed fields or
        /// from the fact chain. The fact ref is filled in place, not returned.
        /// </summary>
        public void DBMrgGetFactNth(FIELDCODE fc, ushort fn, FACTREF factref)
        {
            byte subcode = 255;
            bool useDBMrgGetBuiltInFactRef;
            ushort fact = CFACT.m_MapFCtoFact(fc);

            // In FTW marriage record, the following facts may exist:
            // (1) structural data stored in fixed fields in the record, e.g.,:
            //      4096 MARRIAGE_DATE (date of marriage)
            //      4097 MARRIAGE_STATUS_DATE (date of sigining marriage license, banns, ...)
            // (2) extended facts stored in linked list.
            //      4096..4127 (some in this range, but only for robsutness)
            //      16 - MARRIAGE_LICENSE
            //      17 - MARRIAGE_BANN
            // The facts stored in linked list may be stored in multiple list for each field.
            // The special cases are the following structural facts u
            // MARRIAGE_DATE, MARRIAGE_BANN_DATE
            // which are stored in fixed field as well as the same in the linked
            // list (old error of an fixed field plus an empty linked list created).
            // In this case, the empty node must be ignored, and the fixed field
            // stored data shall be ignored.

            if (4096 <= fact && fact <= 4127)
            {
                // A fact in 4096..4127 carries a subcode. The base fact and the subcode are split
                // apart, and the fixed field counts as instance 0 only when that subcode is the
                // record's current preferred one. So, for example, a license date with some other
                // subcode is read from the list alone. fc is rewritten to the date field code of
                // the base fact.
                fact = CMRGFACT.m_MapFacttoFactSub(fact, ref subcode);	// "reverse" CMrgFact
                useDBMrgGetBuiltInFactRef = DBMrgPreferredSubcode(fact) == subcode;
                fc = CFACT.m_MapFacttoFC(fact, FACT_TYPE.FACT_DATE);
            }
            else
            {
                subcode = 255;
                // A non-extended fact always has its built-in instance at fn 0; 255 is passed to
                // DBGetFactRef as the subcode.
                useDBMrgGetBuiltInFactRef = !CFACT.m_IsExtFactFact(fact);
            }

            if (useDBMrgGetBuiltInFactRef && fn == 0)	// built-in, fn==0 maps to builtin, fn>0 maps to overflow list entry fn-1
            {
                this.DBMrgGetBuiltInFactRef(fc, factref);						
            }
            else						// use the linked list
            {
                // When there is no built-in instance, fn is the list index itself; for example, an
                // extended fact with fn 0 reads list entry 0.
                uint chnFactRef = this.DBMrgGetFactChain();
                FIELDREF fieldref = m_db.DBGetFieldRef(chnFactRef, fact);
                m_db.DBGetFactRef(fieldref, (ushort)(fn - (useDBMrgGetBuiltInFactRef ? 1 : 0)), factref, subcode);
            }
        }
        /// <summary>
        /// Each of these three helpers runs the full DBMrgGetFactNth lookup on a new FACTREF and
        /// keeps one part of it. Reading the date, line and citation of one instance therefore
        /// resolves that instance three times.
        /// </summary>
        public DATE CFACT_MrgGetDateNth(FIELDCODE fc, ushort fn)
        {
            FACTREF factref = new FACTREF();
            this.DBMrgGetFactNth(fc, fn, factref);
            return factref.factrefstorage.date;
        }
        public uint CFACT_MrgGetLineNth(FIELDCODE fc, ushort fn)
        {
            FACTREF factref = new FACTREF();
            this.DBMrgGetFactNth(fc, fn, factref);
            return factref.factrefstorage.line;
        }
        public uint CFACT_MrgGetCitNth(FIELDCODE fc, ushort fn)
        {
            FACTREF factref = new FACTREF();
            this.DBMrgGetFactNth(fc, fn, factref);
            return factref.factrefstorage.srcref;
        }

        /// <summary>
        /// An extended field, or any fn above 0, goes through DBMrgGetFactNth. ReadMrgFacts reads
        /// instance 0 of a built-in fact that way too, and that path returns here with fn 0 through
        /// DBMrgGetBuiltInFactRef and ends in the switch below.
        /// </summary>
        public DATE DBMrgGetDateNth(FIELDCODE fc, ushort fn)
        {
            DATE date = new DATE();

            // sets fc to secondary fc, if primary fc used (e.g. DBINDIVGetNameNth(INDIV_NAME , 0) will internally use INDIV_FIRST_NAMES to know about extended facts).
            fc = Db.DBGetRelatedFC(fc, FIELDTYPE.FIELD_DATE); 

            if (CFACT.m_IsExtFactFC(fc) || fn > 0)
            {
                return CFACT_MrgGetDateNth(fc, fn);
            }

            switch (fc)
            {
                case FIELDCODE.MRG_DATE_0:
                    date.dwDate = m_mrgrec.dateDate0.dwDate; // from structure
                    date.dwDate2 = 0;

                    // The record holds only the first half of each date. The second half exists
                    // only for a DATE_BETWEEN_QUAL date and is stored in group M; without group M,
                    // dwDate2 stays 0. The same rule applies to all three dates.
                    if (date.uQualifier == (int)DATE_QUAL.DATE_BETWEEN_QUAL && m_mrgrec.grpM != 0)
                    {
                        AuxRecord ax = this.m_db.GetAuxRecord(m_mrgrec.grpM);
                        date.dwDate2 = ax.unContents.grpM.dateDate0.dwDate2; // from structure
                    }

                    return date;

                case FIELDCODE.MRG_DATE_1:
                    date.dwDate = m_mrgrec.dateDate1.dwDate; // from structure
                    date.dwDate2 = 0;

                    if (date.uQualifier == (int)DATE_QUAL.DATE_BETWEEN_QUAL && m_mrgrec.grpM != 0)
                    {
                        AuxRecord ax = this.m_db.GetAuxRecord(m_mrgrec.grpM);
                        date.dwDate2 = ax.unContents.grpM.dateDate1.dwDate2;// from structure
                    }
                    return date;

                case FIELDCODE.MRG_DATE_2:
                    date.dwDate = m_mrgrec.dateDate2.dwDate; // from structure
                    date.dwDate2 = 0;

                    if (date.uQualifier == (int)DATE_QUAL.DATE_BETWEEN_QUAL && m_mrgrec.grpM != 0)
                    {
                        AuxRecord ax = this.m_db.GetAuxRecord(m_mrgrec.grpM);
                        date.dwDate2 = ax.unContents.grpM.dateDate2.dwDate2; // from structure
                    }
                    return date;

                default:
                    // Any other field code, including a related code with no fixed slot, returns
                    // DATE.dateEmpty.
                    return DATE.dateEmpty;
            }
        }

        public DATE DBMrgGetDate(FIELDCODE fc)
        {
            return this.DBMrgGetDateNth(fc, 0);
        }

        public uint DBMrgGetLineNth(FIELDCODE fc, ushort fn)
        {
            fc = Db.DBGetRelatedFC(fc, FIELDTYPE.FIELD_LINE);

            if (CFACT.m_IsExtFactFC(fc) || fn > 0)
            {
                return CFACT_MrgGetLineNth(fc, fn);
            }

            switch (fc)
            {
                case FIELDCODE.MRG_LINE_0:
                    return m_mrgrec.lineLine0; // from structure
                    
                case FIELDCODE.MRG_LINE_1:
                    return m_mrgrec.lineLine1; // from structure

                case FIELDCODE.MRG_LINE_2:
                    if (m_mrgrec.grpM != 0)
                    {
                        AuxRecord ax = this.m_db.GetAuxRecord(this.m_mrgrec.grpM);
                        return ax.unContents.grpM.lineLine2;
                    }
                    return 0;

                default:
                    return 0;
            }
        }

        public uint DBMrgGetLine(FIELDCODE fc)
        {
            return this.DBMrgGetLineNth(fc, 0);
        }

        /// <summary>
        /// All three fixed source chains are stored in group M, so without group M every fixed
        /// citation chain is 0. An fn above 0, or an extended field, uses the fact chain, as for
        /// dates.
        /// </summary>
        public uint DBMrgGetCitChainNth(FIELDCODE fc, ushort fn)
        {
            fc = Db.DBGetRelatedFC(fc, FIELDTYPE.FIELD_SRCREF);

            if (CFACT.m_IsExtFactFC(fc) || fn > 0)
            {
                return CFACT_MrgGetCitNth(fc, fn);
            }

            if (m_mrgrec.grpM == 0)
            {
                return 0;
            }

            AuxRecord ax = this.m_db.GetAuxRecord(this.m_mrgrec.grpM);

            switch (fc)
            {
                case FIELDCODE.MRG_SOURCE_0:
                    return ax.unContents.grpM.lineSource0;
                    
                case FIELDCODE.MRG_SOURCE_1:
                    return ax.unContents.grpM.lineSource1;
                    
                case FIELDCODE.MRG_SOURCE_2:
                    return ax.unContents.grpM.lineSource2;
                    
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Counts citations by dividing the part count of the citation line by DBSrcCitationSize
        /// and rounding up. For example, 15 parts with a size of 7 give 2 + 1 = 3.
        /// </summary>
        public ushort DBMrgGetNumberCitations(FIELDCODE fc, ushort fn)
        {
            int totalcitationbytes = m_db.DBLineGetNumParts(this.DBMrgGetCitChainNth(fc, fn));

            return (ushort)(totalcitationbytes / m_db.DBSrcCitationSize + ((totalcitationbytes % m_db.DBSrcCitationSize) > 0 ? 1 : 0));
        }

        /// <summary>
        /// Citation uNth starts at part DBSrcCitationSize·uNth of the line and takes parts 0 to 6
        /// from there; for example, size 7 and uNth 2 read parts 14 to 20. Parts 4 and 5 are
        /// converted into chain references. Part 5 is read only when IsFTWVersionPre90 is false,
        /// and part 6 only when IsFTWVersion16 or IsFTWVersion2006 is true; otherwise 0 or an empty
        /// string is used.
        /// </summary>
        public Citation DBMrgGetCitationNth(FIELDCODE fc, ushort fn, ushort uNth)
        {
            bool bHasAttchChain = !m_db.IsFTWVersionPre90();
            bool bHasPid = m_db.IsFTWVersion16() || m_db.IsFTWVersion2006();

            uint line = this.DBMrgGetCitChainNth(fc, fn);

            ushort us = (ushort)((m_db.DBSrcCitationSize) * uNth);


            Citation citation = new Citation(m_db,
                m_db.DBLineGetPointer(line, (ushort)(0 + us)),
                m_db.DBLineGetPointer(line, (ushort)(1 + us)),
                m_db.DBLineGetPointer(line, (ushort)(2 + us)),
                m_db.DBLineGetPointer(line, (ushort)(3 + us)),
                m_db.DBWCharToChain(m_db.DBLineGetPointer(line, (ushort)(4 + us))),
                bHasAttchChain ? m_db.DBWCharToChain(m_db.DBLineGetPointer(line, (ushort)(5 + us))) : 0,
                bHasPid ? m_db.DBLineGetPointer(line, (ushort)(6 + us)) : string.Empty);

            return citation;
        }

        /// <summary>
        /// The reference number is a fixed char array in group M. NUL padding is removed and
        /// surrounding white space is trimmed; a marriage without group M gives an empty string.
        /// </summary>
        public string DBMrgGetRefID()
        {
            if (m_mrgrec.grpM != 0)
            {
                AuxRecord ax = this.m_db.GetAuxRecord(this.m_mrgrec.grpM);
                return new String(ax.unContents.grpM.refnumRefNum).Replace("\0",string.Empty).Trim();
            }

            return string.Empty;
        }

        /// <summary>
        /// Counts attachment slots from slot 10 upward until one whose file id is (0, 0), checking
        /// at most 128 slots. Item n is therefore slot 10 + n for the scrapbook methods below.
        /// </summary>
        public ushort DBMrgGetNumScrapbookItem()

        // return number of scrapbook items
        {
            ushort n;
            for (n = 0; n < 128; n++)
            {
                uint attch = this.m_db.DBGetAttch(this.m_mrgrec.chnAttchs, (ushort)(10 + n));
                FILEID fileid = m_db.DBGetFileID(attch);
                if (fileid.Equals(new FILEID((ushort)0, (uint)0)))
                    break;
            }
            return n;
        }

        /// <summary>
        /// uNth uses the same numbering as DBMrgGetNumScrapbookItem, so item uNth is slot 10 +
        /// uNth.
        /// </summary>
        public bool IsDBMrgScrapbookItemImage(ushort uNth)
        {
            uint attch = m_db.DBGetAttch(this.m_mrgrec.chnAttchs, (ushort)(10 + uNth));

            AuxRecord ax = this.m_db.GetAuxRecord(attch);

            ATTCHRECORD attchrec = ax.unContents.attch;
            return attchrec.IsPicture();
        }


        /// <summary>
        /// The image fields come from the attachment's own record. Each bPref flag is set when the
        /// same attachment reference also sits in one of slots 2 to 7 of chnAttchs, so one item can
        /// carry several flags.
        /// </summary>
        public ScrapbookImage DBMrgGetScrapbookImage(ushort uNth)
        {

            ScrapbookImage image = new ScrapbookImage();

            uint attch = m_db.DBGetAttch(this.m_mrgrec.chnAttchs, (ushort)(10 + uNth));


            AuxRecord ax = this.m_db.GetAuxRecord(attch);

            ATTCHRECORD attchrec = ax.unContents.attch;

            image.picture = attchrec.GetBitmap(m_db);
            image.caption = attchrec.GetCaption(m_db);
            image.category = attchrec.GetCategory(m_db);
            image.description = attchrec.GetDescription(m_db);
            image.dateOrigin = attchrec.GetDateOrigin(m_db);
            image.bInScrapbook = attchrec.GetInScrapbook();
            image.bInShow = attchrec.GetInShow();

            image.bPrefFGS = (attch == this.m_db.DBGetAttch(this.m_mrgrec.chnAttchs, 2));
            image.bPrefLabel = (attch == this.m_db.DBGetAttch(this.m_mrgrec.chnAttchs, 3));
            image.bPrefTree1 = (attch == this.m_db.DBGetAttch(this.m_mrgrec.chnAttchs, 4));
            image.bPrefTree2 = (attch == this.m_db.DBGetAttch(this.m_mrgrec.chnAttchs, 5));
            image.bPrefTree3 = (attch == this.m_db.DBGetAttch(this.m_mrgrec.chnAttchs, 6));
            image.bPrefHP = (attch == this.m_db.DBGetAttch(this.m_mrgrec.chnAttchs, 7));

            return image;
        }

        /// <summary>
        /// Builds the fact list in two passes. First it scans every field code from MRG_DATE_0 to
        /// MRG_LAST_MRG_FC and records each one whose fixed date or line is set, listing the two
        /// marriage dates under their subcoded field code from DBMrgFCGetPrefFC. Then
        /// ReadMrgExtFacts adds the field codes found in the fact chain.
        /// </summary>
        public void ReadMrgFacts()
        {
            ArrayList fcUnsortedList = new ArrayList();
            for (FIELDCODE fc = FIELDCODE.MRG_DATE_0; (int)fc <= (int)FIELDCODE.MRG_LAST_MRG_FC; fc = (FIELDCODE)((int)fc + 1))
            {
                DATE date = this.DBMrgGetDate(fc);
                if (!date.DateIsEmpty() || (this.DBMrgGetLine(fc) != 0))
                { // insert only non-null fields
                    FtwConstant.InsertRecord(fcUnsortedList,
                        (fc == FIELDCODE.MRG_DATE_0 || fc == FIELDCODE.MRG_DATE_1) ? this.DBMrgFCGetPrefFC(fc) : fc);
                }
            }
            // take care of extended facts (custom facts)
            this.ReadMrgExtFacts(fcUnsortedList);

            // rearrange list
            mrgFactArray = new List<Fact>(10); // capacity

            // Each entry is a FIELDCODECOUNT whose ulCount sets how many instances of that field
            // are read. Instance j is read through DBMrgGetFactNth, so j = 0 is the fixed field
            // for built-in facts and later instances come from the chain. Each instance becomes
            // one Fact holding its date, text line and all its citations.
            for (int i = 0; i < fcUnsortedList.Count; i++)
            {
                FIELDCODECOUNT fcc = (FIELDCODECOUNT)fcUnsortedList[i];
                ushort theFact = CFACT.m_MapFCtoFact(fcc.fc);

                for (ushort j = 0; j < fcc.ulCount; j++)
                {
                    DATE date = this.CFACT_MrgGetDateNth(fcc.fc, j);
                    string text = m_db.DBLineToStr(this.CFACT_MrgGetLineNth(fcc.fc, j), fcc.fc);

                    List<Citation> citationsList = new List<Citation>();

                    ushort numberCitations = this.DBMrgGetNumberCitations(fcc.fc, j);
                    for (ushort k = 0; k < numberCitations; k++)
                    {
                        citationsList.Add(this.DBMrgGetCitationNth(fcc.fc, j, k));
                    }
                    mrgFactArray.Add(new Fact(fcc.fc, date, text, citationsList));
                    
                }

            }
        }

        /// <summary>
        /// Walks the fact chain node by node through chnNext. Each node's memory holds 8 FIELDREF
        /// entries, and each entry points to a chain of 17-byte fact refs for one fact. One field
        /// code is added to al per fact ref.
        /// </summary>
        public void ReadMrgExtFacts(ArrayList al)
        {
            for (uint mrgFactRef = this.DBMrgGetFactChain(); mrgFactRef != 0; /* incremented below*/)
            {
                uint nextMrgFactRef = 0;
                for (int i = 0; i < 8; i++)
                {
                    AuxRecord ax = m_db.GetAuxRecord(mrgFactRef);
                    nextMrgFactRef = ax.unContents.chnrec.chnNext;

                    FIELDREF_RECORD fr_record = new FIELDREF_RECORD(ax.unContents.chnrec.byMemory);
                    
                    FIELDREF fr = fr_record.fieldref[i];

                    // The walk returns outright at the first empty entry, or at an entry whose
                    // chain record has no field code, so no later node is visited.
                    if (fr.chain == 0)                // exit when out of fact refs
                    {
                        return;
                    }

                    AuxRecord chainAux = m_db.GetAuxRecord(fr.chain);
                 
                    if (chainAux.fcFieldCode == (int)FIELDCODE.FIELDCODE_NONE) // for sanity; should not happen.
                    {
                        return;
                    }

                    // Example: a 51-byte chain holds 3 fact refs; leftover bytes fewer than 17 are
                    // ignored.
                    ushort num = (ushort)(chainAux.unContents.chnrec.ulLength / 17); // number of fact refs
                    FIELDCODE pFC = FIELDCODE.FIELDCODE_NONE;
                    byte criteria;
                    ushort fact = 0xFFFE;
                    // License and bann facts are mapped to a field code per fact ref, because each
                    // fact ref carries its own subcode. Any other fact is mapped once to its date
                    // field code.
                    bool isStructural = ((fr.fact == (ushort)FACTCODE.FACT_MARRIAGE_LICENSE)
                        || ((fr.fact == (ushort)FACTCODE.FACT_MARRIAGE_BANN)));
                    if (isStructural)
                    {
                        fact = fr.fact;
                        criteria = 255;
                    }
                    else
                    {
                        pFC = CFACT.m_MapFacttoFC(fr.fact, FACT_TYPE.FACT_DATE);
                        criteria = 255;
                    }
                    for (ushort j = 0; j < num; j++)
                    {
                        byte[] factBytes = new byte[17];
                        m_db.DBChainRead(fr.chain, factBytes, (ushort)(j * 17), 17);
                        FACTREFSTORAGE factStore = new FACTREFSTORAGE(factBytes);

                        // criteria is always 255 here, so every fact ref is inserted.
                        if (criteria == 255 || criteria == factStore.bySubcode)
                        {
                            if (isStructural)
                            {
                                pFC = CFACT.m_MapFacttoFC(CMRGFACT.m_MapFactSubtoFact(fact, factStore.bySubcode), FACT_TYPE.FACT_DATE);
                            }
                                                            
                            FtwConstant.InsertRecord(al, pFC);
                            
                        }
                    }
                }
                mrgFactRef = nextMrgFactRef;
            }
        }

        /// <summary>
        /// The note is fetched through the marriage's attachment chain.
        /// </summary>
        public void ReadMrgNote()
        {
            this.m_MrgNote = this.m_db.DBGetNote(m_mrgrec.chnAttchs);
        }
    }

    /// <summary>
    /// Reads a 5-byte parentage entry: a 4-byte marriage reference followed by one option byte that
    /// packs two status values.
    /// </summary>
    public class Parentage
    {
        public uint mrgParents;

        private byte bOption;

        public Parentage(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream(bytes);
            BinaryReader br = new BinaryReader(ms);

            mrgParents = br.ReadUInt32();
            bOption = br.ReadByte();
        }

        /// <summary>
        /// Bits 1 to 3 of the option byte give the first status and bits 5 to 7 give the second;
        /// for example, 0x2A yields 5 and 1.
        /// </summary>
        public INDSTATUS istatParentage1
        {
            get
            {
                return (INDSTATUS)((this.bOption & 0xE) >> 1);
            }
        }
        public INDSTATUS istatParentage2
        {
            get
            {
                return (INDSTATUS)((this.bOption & 0xE0) >> 5);
            }
        }
    }

    /// <summary>
    /// Holds one 32-bit FTW date word with two readings. As a plain date, bits 0 to 2 are the
    /// qualifier, 3 to 8 the day, 9 to 15 the month and 16 to 31 the year; for example, day 15,
    /// month 6, year 1900 pack to 0x076C0C78. Each setter clears its bits and then ORs in the
    /// masked value, so an oversized value is cut to the field width.
    /// </summary>
    public class FTW_DATE_1ST_HALF
    {
        private uint dwDatePart;

        // assume 2 & 4 bytes alignments
        public ushort uQualifier
        {
            get
            {
                return (ushort)(dwDatePart & 0x07);
            }
            set
            {
                dwDatePart &= 0xFFFFFFF8;
                dwDatePart |= 0x07u & value;
            }

        }
        public ushort uDay
        {
            
            get
            {
                return (ushort)((dwDatePart & 0x1F8) >> 3);
            }
            set
            {
                dwDatePart &= 0xFFFFFE07;
                dwDatePart |= ((uint)value << 3) & 0x1F8;
            }
        }
        public ushort uMonth
        {
            get
            {
                return (ushort)((dwDatePart & 0xFE00) >> 9);
            }
            set
            {
                dwDatePart &= 0xFFFF01FF;
                dwDatePart |= ((uint)value << 9) & 0xFE00;
            }
        }
        public ushort uYear
        {
            get
            {
                return (ushort)((dwDatePart >> 16) & 0xFFFF);
            }
            set
            {
                dwDatePart &= 0xFFFF;
                dwDatePart |= (uint)((value << 16) & 0xFFFF0000);
            }
        }

        /// <summary>
        /// This is the year-range reading of the same word, using bits 0 to 2, which are the same
        /// bits as uQualifier, so setting either one changes both.
        /// </summary>
        public ushort uRangeQual
        {
            get
            {
                return (ushort)((dwDatePart) & 0x07);
            }
            set
            {
                dwDatePart &= 0xFFFFFFF8;
                dwDatePart |= ((uint)value & 0x07);
            }
        }
        /// <summary>
        /// The last year uses bits 4 to 15 and the first year bits 20 to 31, so setting either
        /// overwrites bits of the day, month or year fields.
        /// </summary>
        public ushort uYearLast
        {
            get
            {
                return (ushort)((dwDatePart >> 4) & 0xFFF);
            }
            set
            {
                dwDatePart &= 0xFFFF000F;
                dwDatePart |= ((uint)value << 4) & 0xFFF0;
            }
        }
        public ushort uYearFirst
        {
            get
            {
                return (ushort)((dwDatePart >> 20) & 0xFFF);
            }
            set
            {
                dwDatePart &= 0xFFFFF;
                dwDatePart |= (uint)((value << 20) & 0xFFF00000);
            }
        }

        public uint dwDate
        {
            get { return this.dwDatePart; }
            set { this.dwDatePart = value; }
        }

        public FTW_DATE_1ST_HALF()
        {
        }
        public FTW_DATE_1ST_HALF(uint date)
        {
            dwDatePart = date; // simple copy
        }
    }

    /// <summary>
    /// Holds the second date word, read by the between-date handling: bits 0 to 2 are the
    /// qualifier, 3 to 8 the day, 9 to 12 the month and 16 to 31 the year. The setters clear and
    /// then OR, as in the first half, but the month field here is 4 bits wide against 7 in the
    /// first half.
    /// </summary>
    public class FTW_DATE_2ND_HALF
    {
        private uint dwDate2Part;

        // assume 2 & 4 bytes alignments
        public ushort uQualifier2
        {
            get
            {
                return (ushort)(dwDate2Part & 0x07);
            }
            set
            {
                dwDate2Part &= 0xFFFFFFF8;
                dwDate2Part |= (value & 0x07u);
            }

        }
        public ushort uDay2
        {
            get
            {
                return (ushort)((dwDate2Part >> 3) & 0x3F);
            }
            set
            {
                dwDate2Part &= 0xFFFFFE07;
                dwDate2Part |= ((uint)value << 3) & 0x1F8;
            }
        }
        public ushort uMonth2
        {
            get
            {
                return (ushort)((dwDate2Part >> 9) & 0xF);
            }
            set
            {
                dwDate2Part &= 0xFFFFE1FF;
                dwDate2Part |= ((uint)value << 9) & 0x1E00;
            }
        }
        public ushort uYear2
        {
            get
            {
                return (ushort)((dwDate2Part >> 16) & 0xFFFF);
            }
            set
            {
                dwDate2Part &= 0xFFFF;
                dwDate2Part |= (uint)((value << 16) & 0xFFFF0000);
            }
        }
        public uint dwDate2
        {
            get { return this.dwDate2Part; }
            set { this.dwDate2Part = value; }
        }

        public FTW_DATE_2ND_HALF()
        {
        }
        public FTW_DATE_2ND_HALF(uint date)
        {
            dwDate2Part = date; // simple copy
        }
    };
}
