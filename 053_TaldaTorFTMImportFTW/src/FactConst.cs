/*
 * Holds only constants: fact-kind indices, fact-ID ranges, sentinel codes, record sizes and
 * attachment slot numbers used while reading the imported data.
 */
using System;

namespace TaldaTor.FTM.Import.FTW
{
    public class FactConst
    {
        /// <summary>
        /// Indices 0–15 are individual facts, 16–19 are marriage facts and 20–21 are the name fact
        /// and its end marker. Each block's LAST value is one past its final real entry.
        /// </summary>
        public const UInt16 IND_FACT_BIRTH = 0;
        public const UInt16 IND_FACT_DEATH = 1;
        public const UInt16 IND_FACT_1 = 2;
        public const UInt16 IND_FACT_2 = 3;
        public const UInt16 IND_FACT_3 = 4;
        public const UInt16 IND_FACT_4 = 5;
        public const UInt16 IND_FACT_5 = 6;
        public const UInt16 IND_FACT_6 = 7;
        public const UInt16 IND_FACT_7 = 8;
        public const UInt16 IND_FACT_8 = 9;
        public const UInt16 IND_FACT_9 = 10;
        public const UInt16 IND_FACT_10 = 11;
        public const UInt16 IND_FACT_11 = 12;
        public const UInt16 IND_FACT_12 = 13;
        public const UInt16 IND_FACT_13 = 14;
        public const UInt16 IND_FACT_LAST = 15;
        public const UInt16 MRG_FACT_MARRIED = 16;
        public const UInt16 MRG_FACT_DIVORCED = 17;
        public const UInt16 MRG_FACT_MARINFO = 18;
        public const UInt16 MRG_FACT_LAST = 19;
        public const UInt16 IND_FACT_NAME = 20;
        public const UInt16 IND_FACT_GROUP2_LAST = 21;

        public const UInt16 FACTS_ID_SYSTEM_HIGH = 21;

        /// <summary>
        /// The marriage fact span runs from 4096 to 4112, which is sixteen codes followed by its
        /// end value and matches MRG_SUBGROUP_SIZE.
        /// </summary>
        public const UInt16 MRG_FACT_BEGIN = 4096;
        public const UInt16 MRG_FACT_END = 4112;

        public const byte SUBCODE_NONE = 255;

        public const UInt16 MRG_SUBGROUP_SIZE = 16;
        /// <summary>
        /// 4096 + 2 × 16 − 1 = 4127, so the subgroup range holds exactly two subgroups of 16 codes.
        /// </summary>
        public const UInt16 MRG_SUBGROUP_BEGIN = 4096;
        public const UInt16 MRG_SUBGROUP_END = 4127;

        /// <summary>
        /// System, individual and marriage fact IDs form adjacent inclusive ranges of 0–2047,
        /// 2048–3071 and 3072–3583, so an ID above 3583 falls in none of them.
        /// </summary>
        public const UInt16 FACTS_IND_LOW = 2048;
        public const UInt16 FACTS_IND_HIGH = 3071;
        public const UInt16 FACTS_MRG_LOW = 3072;
        public const UInt16 FACTS_MRG_HIGH = 3583;

        public const UInt16 FACT_MODULUS = 6;

        public const UInt16 FACT_PREF = 0;
        public const UInt16 FACT_ADDTL = 1;
        /// <summary>
        /// Several sentinels share a value: FACT_TERM, FACT_APPEND, FACT_ERROR and ID_ERROR are all
        /// 0xFFFF, and FACT_LAST and FACT_NONE are both 0xFFFE. A comparison against one therefore
        /// also matches the others.
        /// </summary>
        public const UInt16 FACT_LAST = 0xFFFE;
        public const UInt16 FACT_TERM = 0xFFFF;   /* make sure that FACT_TERM == FACT_APPEND */
        public const UInt16 FACT_APPEND = 0xFFFF;
        public const UInt16 FACT_ERROR = 0xFFFF;

        public const UInt16 NOT_FACT_ERROR = 0x0000;
        public const UInt16 FACT_NONE = 0xFFFE;
        public const UInt16 ID_ERROR = 0xFFFF;

        public const UInt16 FIELDREFS_PER_RECORD = 8;
        public const UInt16 SIZEOFFACTREFSTORAGE = 17;

        public const UInt16 FACTS_SYSTEM_LOW = 0;
        public const UInt16 FACTS_SYSTEM_HIGH = 2047;

        public const UInt16 LABEL_HEADER_LENGTH = 6;    /* length of label rec header */
        /// <summary>
        /// This equals the 59-byte window that CHAINRECORD reads for each record (4 + 4 + 51).
        /// </summary>
        public const UInt16 SIZEOFFACTLABEL = 59;
        public const UInt16 SIZEOFATTCH = 4;
        public const UInt16 ATTCHS_NOTES_FIRST = 1;
        public const UInt16 ATTCHS_NOTES_LAST = 1;
        /// <summary>
        /// Slot 1 is notes and slots 2–7 are the named preferred slots. Slots 8–9 stay inside the
        /// preferred range without names, and the scrapbook begins at slot 10.
        /// </summary>
        public const UInt16 ATTCHS_PREFERRED_FIRST = 2;
        public const UInt16 ATTCHS_PREFERRED_FOR_FGS = ATTCHS_PREFERRED_FIRST;
        public const UInt16 ATTCHS_PREFERRED_FOR_LABELS_CARDS = ATTCHS_PREFERRED_FIRST + 1;
        public const UInt16 ATTCHS_PREFERRED_FOR_TREES_1 = ATTCHS_PREFERRED_FIRST + 2;
        public const UInt16 ATTCHS_PREFERRED_FOR_TREES_2 = ATTCHS_PREFERRED_FIRST + 3;
        public const UInt16 ATTCHS_PREFERRED_FOR_TREES_3 = ATTCHS_PREFERRED_FIRST + 4;
        public const UInt16 ATTCHS_PREFERRED_FOR_HP = ATTCHS_PREFERRED_FIRST + 5;
        public const UInt16 ATTCHS_PREFERRED_LAST = 9;
        public const UInt16 ATTCHS_SCRAPBOOK_FIRST = ATTCHS_PREFERRED_LAST + 1;
        public const UInt16 MAX_SCRAPBOOK_ENTRIES = 128;
    }
}
