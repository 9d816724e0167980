/*
 * Reads one marriage record from the database behind Db. The constructor loads the marriage
 * contents into m_mrgrec, and the accessors return husband, wife, children, dates, places,
 * citations, reference ID and scrapbook attachments, following grpM, grpN, the fact chain and the
 * attachment chain when the base record lacks the value. Occurrence 0 of a built-in fact is read
 * from fixed fields, while later occurrences and extended facts come from the fact chain through
 * DBMrgGetFactNth. ReadMrgFacts first gathers the fact codes that are present and then expands
 * each one into Fact objects; it runs with ReadMrgNote only when the constructor is given
 * initNotesFacts.
 */
using System; using FTM.Shared;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace FTM.Import.FTW
{
    public class FTWMrg
    {
        /// <summary>
        /// Fact numbers whose entries carry a subcode; DBMrgPreferredSubcode pairs the first with
        /// the marriage kind and the second with the marriage status.
        /// </summary>
        private const ushort FACT_DATE_MRG_STATUS = 16;
        private const ushort FACT_DATE_MRG_END = 17;
        private const ushort FACT_NONE = 65534;
        /// <summary>
        /// Subcode value meaning no particular subcode is requested.
        /// </summary>
        private const byte NO_SUBCODE = 255;
        /// <summary>
        /// Each chain-of-chains record holds eight field references, which ReadMrgExtFacts visits
        /// in order.
        /// </summary>
        private const int FIELDREFSPERCHAINRECORD = 8;
        /// <summary>
        /// Bytes per stored fact entry: a chain's ulLength divided by this gives its entry count,
        /// so 51 bytes give 3 entries.
        /// </summary>
        private const ushort SIZEOFFACTREFSTORAGE = 17;
        /// <summary>
        /// Aux field code of an unused record; ReadMrgExtFacts stops when it reaches one.
        /// </summary>
        private const int AUXTYPE_NONE = 113;
        /// <summary>
        /// Date qualifier whose second date half is stored in the grpM aux record, not the base
        /// record.
        /// </summary>
        private const int QUALIFIER_TWO = 6;
        /// <summary>
        /// Attachment index of the first scrapbook item; the attachments at indices 2 to 7 are
        /// compared against an item to set its preference flags.
        /// </summary>
        private const ushort MRG_NAME_ATTACHMENT_START = 10;

        public Db m_db;
        public uint m_mrg;
        /// <summary>
        /// Marriage contents read in the constructor; several accessors use it, while others read
        /// the aux record again.
        /// </summary>
        public MRGRECORD m_mrgrec;				//from db
        /// <summary>
        /// Filled by ReadMrgFacts and null until that runs.
        /// </summary>
        public List<Fact> mrgFactArray;
        public string m_MrgNote;

        /// <summary>
        /// m_mrg is the aux record number of the marriage; with initNotesFacts false, m_MrgNote and
        /// mrgFactArray stay unset until ReadMrgNote and ReadMrgFacts are called.
        /// </summary>
        public FTWMrg(Db db, uint mrg, bool initNotesFacts)
        {
            m_db = db;
            m_mrg = mrg;
            AuxRecord auxRecord = m_db.GetAuxRecord(m_mrg);
            m_mrgrec = auxRecord.unContents.mrg;
            if (initNotesFacts)
            {
                ReadMrgNote();
                ReadMrgFacts();
            }
        }

        public uint GetHusband()
        {
            return DBMrgGetInd(FIELDCODE.MRG_HUSBAND,0);
        }

        public uint GetWife()
        {
            return DBMrgGetInd(FIELDCODE.MRG_WIFE,0);
        }

        /// <summary>
        /// Asks for every child position below the count and drops zero entries, so the list can be
        /// shorter than DBMrgGetNumChildren.
        /// </summary>
        public List<uint> GetChildren()
        {
            List<uint> ret = new List<uint>(10);
            var numkids = DBMrgGetNumChildren();
            for (ushort i = 0; i < numkids; i++)
            {
                uint kid = DBMrgGetInd(FIELDCODE.MRG_CHILDREN, i);
                if (kid != 0) ret.Add(kid);
            }
            return ret;
        }

        /// <summary>
        /// Counts the leading nonzero entries among the four built-in child slots, stopping at the
        /// first zero, then adds one for each 4-byte entry in the grpN chain; 4 filled slots and a
        /// 12-byte chain give 7.
        /// </summary>
        public ushort DBMrgGetNumChildren()
        {
            ushort ushNumber;
            AuxRecord auxrecChildren;

            auxrecChildren = m_db.GetAuxRecord(m_mrg);
            for (ushNumber = 0; ushNumber < 4 && auxrecChildren.unContents.mrg.indChildren[ushNumber] != 0; ushNumber++) ;
            return (ushort)(ushNumber + (m_db.DBChainLength(auxrecChildren.unContents.mrg.grpN) / (sizeof(uint))));
        }

        /// <summary>
        /// Husband and wife come straight from the aux record. Child uNth is read from a built-in
        /// slot when below SIZEOFMRG (4) and otherwise from the grpN chain at byte offset
        /// (uNth-4)*4, so child 6 is read at offset 8. Positions at or past the child count, and
        /// any other field code, give 0.
        /// </summary>
        public uint DBMrgGetInd(FIELDCODE fc, ushort uNth)
        {
            switch (fc)
            {
                case FIELDCODE.MRG_HUSBAND:
                    return m_db.GetAuxRecord(m_mrg).unContents.mrg.indHusband;
                case FIELDCODE.MRG_WIFE:
                    return m_db.GetAuxRecord(m_mrg).unContents.mrg.indWife;
                case FIELDCODE.MRG_CHILDREN:
                    ushort numKids = DBMrgGetNumChildren();
                    AuxRecord auxrecMrg = m_db.GetAuxRecord(m_mrg);
                    if (uNth >= numKids) return 0;
                    if (uNth < MrgConst.SIZEOFMRG)
                        return auxrecMrg.unContents.mrg.indChildren[uNth];
                    else
                    {
                        byte[] mem = new byte[4];
                        m_db.DBChainRead(auxrecMrg.unContents.mrg.grpN, mem, (ushort)((uNth - MrgConst.SIZEOFMRG) * 4), (sizeof(uint)));
                        return FtwConstant.ByteArrayToUint(mem);
                    }
                default:
                    return 0;
            }
        }

        public MRGKIND DBMrgGetMrgKind()
        {
            return (MRGKIND)m_mrgrec.mrgKindMrgKind;
        }

        public MRGSTATUS DBMrgGetMrgStatus()
        {
            return (MRGSTATUS)m_mrgrec.mrgstatusMrgStatus;
        }

        /// <summary>
        /// Gives the subcode that the base record's built-in occurrence of a fact carries: the
        /// marriage kind for FACT_DATE_MRG_STATUS, the status for FACT_DATE_MRG_END, and 0
        /// otherwise.
        /// </summary>
        public byte DBMrgPreferredSubcode(ushort fact)
        {
            switch (fact)
            {
                case FACT_DATE_MRG_STATUS:
                    return (byte)DBMrgGetMrgKind();
                case FACT_DATE_MRG_END:
                    return (byte)DBMrgGetMrgStatus();
                default:
                    return 0;
            }
        }

        /*	returns the facts code of the fact that is preferred for this attachment */
        public FIELDCODE DBMrgFCGetPrefFC(FIELDCODE fc)
        {
            ushort fact;

            fact = CFACT.m_MapFCtoFact(fc);

            // Only the two base date fields are remapped: the generic fact is combined with the
            // record's kind or status to give the specific fact, which is turned back into its
            // date field code; any other code gives FIELDCODE_NONE.
            switch (fc)
            {
                case FIELDCODE.MRG_DATE_0:
                    fact = CMRGFACT.m_MapFactSubtoFact(fact, (byte)DBMrgGetMrgKind());
                    return CFACT.m_MapFacttoFC(fact, FACT_TYPE.FACT_DATE);

                case FIELDCODE.MRG_DATE_1:
                    fact = CMRGFACT.m_MapFactSubtoFact(fact, (byte)DBMrgGetMrgStatus());
                    return CFACT.m_MapFacttoFC(fact, FACT_TYPE.FACT_DATE);

                default:
                    return FIELDCODE.FIELDCODE_NONE;
            }
        }

        /// <summary>
        /// Fills factref from the base record's occurrence 0 date, place line and citation chain
        /// for fc, with the preferred subcode and the shared empty name.
        /// </summary>
        public void DBMrgGetBuiltInFactRef(FIELDCODE fc, FACTREF factref)
        {
            factref.factrefstorage.date = DBMrgGetDateNth(fc, 0);
            factref.factrefstorage.line = DBMrgGetLineNth(fc, 0);
            factref.factrefstorage.srcref = DBMrgGetCitChainNth(fc, 0);
            factref.factrefstorage.bySubcode = DBMrgPreferredSubcode(CFACT.m_MapFCtoFact(fc));
            factref.name = Name.EmptyName;
        }

        /// <summary>
        /// The fact-group address is 32 bits split between auxgrpOLow in this record and
        /// auxgrpOHigh in the grpM aux record; low 0x0010 with high 0x0002 gives 0x00020010, and
        /// without grpM the high half is 0.
        /// </summary>
        public uint DBMrgGetGroup(FIELDCODE fc)
        {
            AuxRecord aux;
            ushort grpOLow, grpOHigh;

            switch (fc)
            {
                case FIELDCODE.MRG_GROUP_M:
                    return m_mrgrec.grpM;
                case FIELDCODE.MRG_GROUP_N:
                    return m_mrgrec.grpN;
                case FIELDCODE.MRG_GROUP_O:
                    grpOLow = m_mrgrec.auxgrpOLow;
                    grpOHigh = 0;
                    if (m_mrgrec.grpM != 0)
                    {
                        aux = m_db.GetAuxRecord(m_mrgrec.grpM);
                        grpOHigh = aux.unContents.grpM.auxgrpOHigh;
                    }
                    return (uint)grpOHigh << 16 | grpOLow;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Follows the fact-group address to its aux record and returns that record's fact chain,
        /// or 0 when there is no fact group.
        /// </summary>
        public uint DBMrgGetFactChain()
        {
            AuxRecord aux;
            uint auxgrpO;

            auxgrpO = DBMrgGetGroup(FIELDCODE.MRG_GROUP_O);
            if (auxgrpO == 0)
                return 0;
            aux = m_db.GetAuxRecord(auxgrpO);
            return aux.unContents.grpO.auxFacts;
        }

        /*	given a fact code and a number, return, with a FACTREF, the specified fact */
        /* the rules are different if it is a date and an ext fact */
        public void DBMrgGetFactNth(FIELDCODE fc, ushort fn, FACTREF factref)
        {
            ushort fact;
            byte bySubcode;
            bool firstbuiltin;
            FIELDREF fieldref;

            fact = CFACT.m_MapFCtoFact(fc);
            bySubcode = NO_SUBCODE;
            // Facts 4096 to 4127 are subcoded date facts: they are split into a base fact and a
            // subcode, and occurrence 0 is built in only when the record's kind or status matches
            // that subcode. Other facts have a built-in occurrence 0 unless they are extended
            // facts.
            if (4096 <= fact && fact <= 4127)
            {

                fact = CMRGFACT.m_MapFacttoFactSub(fact, ref bySubcode);
                firstbuiltin = DBMrgPreferredSubcode(fact) == bySubcode;
                fc = CFACT.m_MapFacttoFC(fact, FACT_TYPE.FACT_DATE);
            }
            else
            {
                bySubcode = NO_SUBCODE;
                firstbuiltin = !CFACT.m_IsExtFactFact(fact);
            }
            // A built-in occurrence 0 is read from the base record, which calls the Get*Nth
            // methods below with fn 0 and ends in their switch statements.
            if (firstbuiltin && fn == 0)
            {
                DBMrgGetBuiltInFactRef(fc, factref);
                return;
            }
            // Chain entries skip the built-in slot when there is one, so fn 2 of a built-in fact
            // reads chain entry 1, and fn 2 of an extended fact reads chain entry 2.
            fieldref = m_db.DBGetFieldRef(DBMrgGetFactChain(), fact);
            m_db.DBGetFactRef(fieldref, (ushort)(fn - (firstbuiltin ? 1 : 0)), factref, bySubcode);
        }

        /// <summary>
        /// This wrapper and the two below run DBMrgGetFactNth into a fresh FACTREF and keep one
        /// field of it.
        /// </summary>
        public DATE CFACT_MrgGetDateNth(FIELDCODE fc, ushort fn)
        {
            FACTREF factref = new FACTREF();

            DBMrgGetFactNth(fc, fn, factref);
            return factref.factrefstorage.date;
        }

        public uint CFACT_MrgGetLineNth(FIELDCODE fc, ushort fn)
        {
            FACTREF factref = new FACTREF();

            DBMrgGetFactNth(fc, fn, factref);
            return factref.factrefstorage.line;
        }

        public uint CFACT_MrgGetCitNth(FIELDCODE fc, ushort fn)
        {
            FACTREF factref = new FACTREF();

            DBMrgGetFactNth(fc, fn, factref);
            return factref.factrefstorage.srcref;
        }


        public DATE DBMrgGetDateNth(FIELDCODE fc, ushort fn)
        {
            AuxRecord aux;
            DATE date = new DATE();

            // Extended facts and occurrences after the first go through the fact chain; only
            // occurrence 0 of the three base dates is read directly here.
            fc = Db.DBGetRelatedFC(fc, FIELDTYPE.FIELD_DATE);
            if (CFACT.m_IsExtFactFC(fc) || fn > 0)
            {
                return CFACT_MrgGetDateNth(fc, fn);
            }
            //fn == 0
            switch (fc)
            {
                case FIELDCODE.MRG_DATE_0:
                    //specified date structure
                    date.dwDate = m_mrgrec.dateDate0.dwDate;
                    // The second half is cleared first and filled from grpM only for a two-part
                    // date, so it stays 0 when the record has no grpM.
                    date.dwDate2 = 0;
                    //update by date2 if necessary
                    if (date.uQualifier == QUALIFIER_TWO && m_mrgrec.grpM != 0)
                    {
                        aux = m_db.GetAuxRecord(m_mrgrec.grpM);
                        date.dwDate2 = aux.unContents.grpM.dateDate0.dwDate2;
                    }
                    return date;
                case FIELDCODE.MRG_DATE_1:
                    date.dwDate = m_mrgrec.dateDate1.dwDate;
                    date.dwDate2 = 0;
                    if (date.uQualifier == QUALIFIER_TWO && m_mrgrec.grpM != 0)
                    {
                        aux = m_db.GetAuxRecord(m_mrgrec.grpM);
                        date.dwDate2 = aux.unContents.grpM.dateDate1.dwDate2;
                    }
                    return date;
                case FIELDCODE.MRG_DATE_2:
                    date.dwDate = m_mrgrec.dateDate2.dwDate;
                    date.dwDate2 = 0;
                    if (date.uQualifier == QUALIFIER_TWO && m_mrgrec.grpM != 0)
                    {
                        aux = m_db.GetAuxRecord(m_mrgrec.grpM);
                        date.dwDate2 = aux.unContents.grpM.dateDate2.dwDate2;
                    }
                    return date;
                default:
                    return DATE.dateEmpty;
            }
        }

        public DATE DBMrgGetDate(FIELDCODE fc)
        {
            return DBMrgGetDateNth(fc, 0);
        }

        public uint DBMrgGetLineNth(FIELDCODE fc, ushort fn)
        {
            AuxRecord auxgrpM;

            fc = Db.DBGetRelatedFC(fc, FIELDTYPE.FIELD_LINE);
            if (CFACT.m_IsExtFactFC(fc) || fn > 0)
                return CFACT_MrgGetLineNth(fc, fn);

            switch (fc)
            {
                case FIELDCODE.MRG_LINE_0:
                    return m_mrgrec.lineLine0;
                case FIELDCODE.MRG_LINE_1:
                    return m_mrgrec.lineLine1;
                case FIELDCODE.MRG_LINE_2:
                    if (m_mrgrec.grpM != 0)
                    {
                        auxgrpM = m_db.GetAuxRecord(m_mrgrec.grpM);
                        return auxgrpM.unContents.grpM.lineLine2;
                    }
                    else
                        return 0;
                default:
                    return 0;
            }
        }

        public uint DBMrgGetLine(FIELDCODE fc)
        {
            return DBMrgGetLineNth(fc, 0);
        }

        public uint DBMrgGetCitChainNth(FIELDCODE fc, ushort fn)
        {
            AuxRecord aux;

            fc = Db.DBGetRelatedFC(fc, FIELDTYPE.FIELD_SRCREF);
            if (CFACT.m_IsExtFactFC(fc) || fn > 0)
            {
                return CFACT_MrgGetCitNth(fc, fn);
            }
            // The citation chains of all three base facts live in grpM, so without grpM occurrence
            // 0 has no citations.
            if (m_mrgrec.grpM == 0)
                return 0;
            aux = m_db.GetAuxRecord(m_mrgrec.grpM);
            switch (fc)
            {
                case FIELDCODE.MRG_SOURCE_0:
                    return aux.unContents.grpM.lineSource0;
                case FIELDCODE.MRG_SOURCE_1:
                    return aux.unContents.grpM.lineSource1;
                case FIELDCODE.MRG_SOURCE_2:
                    return aux.unContents.grpM.lineSource2;
                default:
                    return 0;
            }
        }

        public ushort DBMrgGetNumberCitations(FIELDCODE fc, ushort fn)
        {
            int count;
            uint firstLine = this.DBMrgGetCitChainNth(fc, fn);

            count = m_db.DBLineGetNumParts(firstLine);
            // Rounds the part count up to whole citations; with a citation size of 6, 13 parts
            // give 3 citations.
            return ((ushort)((count / m_db.DBSrcCitationSize) + (count % m_db.DBSrcCitationSize > 0 ? 1 : 0)));
        }

        /*	returns the nth citation */

        public Citation DBMrgGetCitationNth(FIELDCODE fc, ushort fn, ushort uNth)
        {
            uint src = this.DBMrgGetCitChainNth(fc, fn);

            // Citation uNth begins at part uNth*DBSrcCitationSize of the line and uses parts 0 to
            // 6 from there. Part 5 is read only when IsFTWVersionPre90 is false, and part 6 only
            // for version 16 or 2006 files; otherwise those parts are 0 or empty.
            ushort foffset = (ushort)(m_db.DBSrcCitationSize * uNth);

            return new Citation(m_db,m_db.DBLineGetPointer(src, foffset),
                                m_db.DBLineGetPointer(src, (ushort)(1 + foffset)),
                                m_db.DBLineGetPointer(src, (ushort)(2 + foffset)),
                                m_db.DBLineGetPointer(src, (ushort)(3 + foffset)),
                                m_db.DBWCharToChain(m_db.DBLineGetPointer(src, (ushort)(4 + foffset))),
                                !m_db.IsFTWVersionPre90() ? m_db.DBWCharToChain(m_db.DBLineGetPointer(src, (ushort)(5 + foffset))) : 0,
                                (m_db.IsFTWVersion16() || m_db.IsFTWVersion2006()) ? m_db.DBLineGetPointer(src,(ushort)(6 + foffset)) : String.Empty);
        }

        /// <summary>
        /// Uses the reference number stored in grpM after removing nulls and trimming. If that is
        /// empty and automatic numbering is on, it builds one from the record number with the
        /// prefix, else with the suffix, else bare, so prefix "M" and record 42 give "M42".
        /// </summary>
        public string DBMrgGetRefID()
        {
            string displayrefnum = String.Empty;

            if (m_mrgrec.grpM != 0)
            {
                AuxRecord aux = m_db.GetAuxRecord(m_mrgrec.grpM);
                displayrefnum = new string(aux.unContents.grpM.refnumRefNum).Replace("\0", String.Empty).Trim();
            }
            if (String.IsNullOrEmpty(displayrefnum) && m_db.bAutoRefMrg)
            {
                if (m_db.bAutoRefMrgUsePrefix)
                {
                    displayrefnum = m_db.MrgNumPrefix + m_mrg.ToString();
                }
                else if (m_db.bAutoRefMrgUseSuffix)
                {
                    displayrefnum = m_mrg.ToString() + m_db.MrgNumSuffix;
                }
                else
                    displayrefnum = m_mrg.ToString();
            }
            return displayrefnum;
        }
        /// <summary>
        /// Steps through the attachments from index 10 until one has a zero file ID, so the count
        /// ends at the first such gap.
        /// </summary>
        public ushort DBMrgGetNumScrapbookItem()
        {
            ushort num = 0;

            while (!m_db.DBGetFileID(m_db.DBGetAttch(m_mrgrec.chnAttchs, (ushort)(MRG_NAME_ATTACHMENT_START + num))).Equals(new FILEID(0, 0)))
                num++;
            return num;
        }

        /// <summary>
        /// Scrapbook item uNth is attachment 10+uNth; this method and the next test that
        /// attachment's type.
        /// </summary>
        public bool IsDBMrgScrapbookItemImage(ushort uNth)
        {
            uint attch;
            AuxRecord auxattach;

            attch = m_db.DBGetAttch(m_mrgrec.chnAttchs, (ushort)(MRG_NAME_ATTACHMENT_START + uNth));
            auxattach = m_db.GetAuxRecord(attch);
            return auxattach.unContents.attch.IsPicture();
        }

        public bool IsDBMrgScrapbookItemOleObject(ushort uNth)
        {
            uint attch;
            AuxRecord auxattach;

            attch = m_db.DBGetAttch(m_mrgrec.chnAttchs, (ushort)(MRG_NAME_ATTACHMENT_START + uNth));
            auxattach = m_db.GetAuxRecord(attch);
            return auxattach.unContents.attch.IsOleObject();
        }

        /// <summary>
        /// Copies the picture attachment's path, data, texts and flags. Each preference flag is
        /// true when the attachment at index 2 to 7 of the same chain is this one.
        /// </summary>
        public ScrapbookImage DBMrgGetScrapbookImage(ushort uNth)
        {
            ScrapbookImage image = new ScrapbookImage();
            uint attch;
            AuxRecord auxattach;
            ATTCHRECORD attchrec;

            attch = m_db.DBGetAttch(m_mrgrec.chnAttchs, (ushort)(MRG_NAME_ATTACHMENT_START + uNth));
            auxattach = m_db.GetAuxRecord(attch);
            attchrec = auxattach.unContents.attch;
            // set filename to bitmap path
            image.fileName = attchrec.GetBitmapPath(m_db);
            image.imageData = attchrec.GetBitmapData(m_db);
            image.caption = attchrec.GetCaption(m_db);
            image.category = attchrec.GetCategory(m_db);
            image.description = attchrec.GetDescription(m_db);
            image.dateOrigin = attchrec.GetDateOrigin(m_db);
            image.bInScrapbook = attchrec.GetInScrapbook();
            image.bInShow = attchrec.GetInShow();
            image.bPrefFGS = (attch == m_db.DBGetAttch(m_mrgrec.chnAttchs, 2));
            image.bPrefLabel = (attch == m_db.DBGetAttch(m_mrgrec.chnAttchs, 3));
            image.bPrefTree1 = (attch == m_db.DBGetAttch(m_mrgrec.chnAttchs, 4));
            image.bPrefTree2 = (attch == m_db.DBGetAttch(m_mrgrec.chnAttchs, 5));
            image.bPrefTree3 = (attch == m_db.DBGetAttch(m_mrgrec.chnAttchs, 6));
            image.bPrefHP = (attch == m_db.DBGetAttch(m_mrgrec.chnAttchs, 7));
            return image;
        }

        /// <summary>
        /// Works like DBMrgGetScrapbookImage for an OLE item: fileName comes from GetOleObject with
        /// dbFileName, and no image data is read.
        /// </summary>
        public ScrapbookImage DBMrgGetScrapbookItemOle(ushort uNth, string dbFileName)
        {
            ScrapbookImage image = new ScrapbookImage();
            uint attch;
            AuxRecord auxattach;
            ATTCHRECORD attchrec;

            attch = m_db.DBGetAttch(m_mrgrec.chnAttchs, (ushort)(MRG_NAME_ATTACHMENT_START + uNth));
            auxattach = m_db.GetAuxRecord(attch);
            attchrec = auxattach.unContents.attch;
            // set filename to ole object path
            image.picture = null;
        
            image.fileName = attchrec.GetOleObject(m_db, dbFileName);
            image.caption = attchrec.GetCaption(m_db);
            image.category = attchrec.GetCategory(m_db);
            image.description = attchrec.GetDescription(m_db);
            image.dateOrigin = attchrec.GetDateOrigin(m_db);
            image.bInScrapbook = attchrec.GetInScrapbook();
            image.bInShow = attchrec.GetInShow();
            image.bPrefFGS = (attch == m_db.DBGetAttch(m_mrgrec.chnAttchs, 2));
            image.bPrefLabel = (attch == m_db.DBGetAttch(m_mrgrec.chnAttchs, 3));
            image.bPrefTree1 = (attch == m_db.DBGetAttch(m_mrgrec.chnAttchs, 4));
            image.bPrefTree2 = (attch == m_db.DBGetAttch(m_mrgrec.chnAttchs, 5));
            image.bPrefTree3 = (attch == m_db.DBGetAttch(m_mrgrec.chnAttchs, 6));
            image.bPrefHP = (attch == m_db.DBGetAttch(m_mrgrec.chnAttchs, 7));
            return image;
        }


        /// <summary>
        /// The first pass lists fact codes: each base field with a non-empty date or nonzero line,
        /// with the two base dates remapped to their specific kind or status date, followed by the
        /// chain's extended facts. The second pass reads ulCount occurrences of each FIELDCODECOUNT
        /// entry in the list.
        /// </summary>
        public void ReadMrgFacts()
        {
            var iplaList = new ArrayList();
            // Relies on enum order, so every base date, line and place code must lie between
            // MRG_DATE_0 and MRG_PLACE_2.
            for (FIELDCODE i = FIELDCODE.MRG_DATE_0; i <= FIELDCODE.MRG_PLACE_2; i++)
            {
                if (!(DBMrgGetDate(i)).DateIsEmpty() ||
                    (DBMrgGetLine(i)) != 0)
                {
                    FtwConstant.InsertRecord(iplaList, (i == FIELDCODE.MRG_DATE_0 || i == FIELDCODE.MRG_DATE_1) ? DBMrgFCGetPrefFC(i) : i);
                }
            }
            ReadMrgExtFacts(iplaList);
            mrgFactArray = new List<Fact>(10);
            for (int i = 0; i < iplaList.Count; i++)
            {
                FIELDCODECOUNT fcc = (FIELDCODECOUNT)iplaList[i];
                ushort fact = CFACT.m_MapFCtoFact(fcc.fc);
                // Each occurrence becomes one Fact with its date, its place text and all of its
                // citations.
                for (ushort Nth = 0; Nth < fcc.ulCount; Nth++)
                {
                    DATE date = CFACT_MrgGetDateNth(fcc.fc, Nth);
                    string place = m_db.DBLineToStr(CFACT_MrgGetLineNth(fcc.fc, Nth), fcc.fc);
                    //get citations
                    List<Citation> listCitation = new List<Citation>();
                    var nCit = DBMrgGetNumberCitations(fcc.fc, Nth);
                    for (ushort j = 0; j < nCit; j++)
                    {
                        listCitation.Add(DBMrgGetCitationNth(fcc.fc, Nth, j));
                    }
                    mrgFactArray.Add(new Fact(fcc.fc, date, place, listCitation));
                }
            }
        }

        /// <summary>
        /// Walks the fact chain. Each chain-of-chains record holds up to eight field references,
        /// and each reference points to a chain of 17-byte fact entries, every one of which passes
        /// its field code to al. The walk returns at the first empty reference or unused record;
        /// otherwise it follows chnNext until that is 0.
        /// </summary>
        public void ReadMrgExtFacts(ArrayList al)
        {
            AuxRecord aux;
            FIELDREF fieldref;
            FIELDCODE fieldcode;
            uint chainOfChains, nextChainOfChains;
            byte bySubcode;
            ushort numElement;
            bool doSubcode;

            chainOfChains = DBMrgGetFactChain();
            while (chainOfChains != 0) //chainManager
            {
                nextChainOfChains = 0;
                for (int i = 0; i < FIELDREFSPERCHAINRECORD; i++)
                {
                    // Reloaded on every pass because aux is reused below for the referenced fact
                    // chain.
                    aux = m_db.GetAuxRecord(chainOfChains);
                    //chainManager
                    nextChainOfChains = aux.unContents.chnrec.chnNext;
                    //fieldref
                    fieldref = new FIELDREF_RECORD(aux.unContents.chnrec.byMemory).fieldref[i];
                    if (fieldref.chain == 0) return;
                    aux = m_db.GetAuxRecord(fieldref.chain);
                    if (aux.fcFieldCode == AUXTYPE_NONE) return;

                    // A trailing partial entry is ignored, so ulLength 40 gives 2 entries.
                    numElement = (ushort)(aux.unContents.chnrec.ulLength / SIZEOFFACTREFSTORAGE);
                    fieldcode = FIELDCODE.FIELDCODE_NONE;
                    ushort doFact = FACT_NONE;
                    bySubcode = NO_SUBCODE;
                    // Status and end dates take their specific fact from each entry's own subcode;
                    // other facts map straight to their date field code.
                    doSubcode = (fieldref.fact == FACT_DATE_MRG_STATUS || fieldref.fact == FACT_DATE_MRG_END);
                    if (doSubcode)
                    {
                        //doFact here is DATE_MRG_STATUS or DATE_MRG_END
                        doFact = fieldref.fact;
                        bySubcode = NO_SUBCODE;
                    }
                    else
                    {
                        fieldcode = CFACT.m_MapFacttoFC(fieldref.fact, FACT_TYPE.FACT_DATE);
                        bySubcode = NO_SUBCODE;
                    }

                    for (ushort Nth = 0; Nth < numElement; Nth++)
                    {
                        byte[] mem = new byte[SIZEOFFACTREFSTORAGE];
                        m_db.DBChainRead(fieldref.chain, mem, (ushort)(Nth * SIZEOFFACTREFSTORAGE), SIZEOFFACTREFSTORAGE);
                        FACTREFSTORAGE factrefstorage = new FACTREFSTORAGE(mem);

                        //a doSubcode was requested. If the subcode doesn't match, skip to the next
                        if (bySubcode != NO_SUBCODE && bySubcode != factrefstorage.bySubcode) continue;

                        // An entry with subcode s counts as the specific fact for s, so entries of
                        // different kinds go under different codes.
                        if (doSubcode) fieldcode = CFACT.m_MapFacttoFC(CMRGFACT.m_MapFactSubtoFact(doFact, factrefstorage.bySubcode), FACT_TYPE.FACT_DATE);
                        FtwConstant.InsertRecord(al, fieldcode);
                    }
                }
                chainOfChains = nextChainOfChains;
            }
        }

        /// <summary>
        /// The note text is taken from the attachment chain.
        /// </summary>
        public void ReadMrgNote()
        {
            m_MrgNote = m_db.DBGetNote(m_mrgrec.chnAttchs);
        } 
    }
}
