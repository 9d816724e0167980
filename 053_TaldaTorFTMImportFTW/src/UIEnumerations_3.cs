using System;

namespace TaldaTor.FTM.Import.FTW
{
    public enum ACCESS_MODE
    {
        READ = 0,
        WRITE = 1
    };

    /// <summary>
    /// Values are read as a ushort from attachment records, so the order and implicit numbering
    /// must not change.
    /// </summary>
    public enum ATTCHTYPE
    {
        ATTCHTYPE_NONE = 0,
        ATTCHTYPE_OLE_EMBED,
        ATTCHTYPE_NOTE,
        ATTCHTYPE_24BITIMG,
        ATTCHTYPE_1BITIMG,
        ATTCHTYPE_OLE_LINK,
        ATTCHTYPE_PCD,
        ATTCHTYPE_24CLIPIMG,
        ATTCHTYPE_J2K
    };

    public enum BUFFERTYPE
    {
        BUFFERTYPE_IND = 0,		// Various Indexes
        BUFFERTYPE_AUX,		// AUX Records
        BUFFERTYPE_GENERAL,	// in-record labels, chain records and such
        BUFFERTYPE_NAME,	// indi name and ext records
        BUFFERTYPE_BIRTH,	// headers, onfile records
        BUFFERTYPE_SOURCE,	// Source Records
        BUFFERTYPE_EXTRA,	// Extra Space in the indi records
        BUFFERTYPE_SPILLINDEX,	// Indexes for Runlines
        BUFFERTYPE_SPILLITEM,	// Labels linked too large for their usual space
        BUFFERTYPE_TEMP,		// Temporary storage of labels
        BUFFERTYPE_CDDATA,	// Custom Field Data
        BUFFERTYPE_BDBDATA, 	// Bible Data
        BUFFERTYPE_EMPTY         // Unused space require

    };

    /// <summary>
    /// Stored in the date record's qualifier byte; 6 means a second date half follows.
    /// </summary>
    public enum DATEQUALIFIER
    {
        DATE_BEFORE = 0,
        DATE_ABOUT = 1,
        DATE_NONE = 2,		// no date qualification ("is equal to")
        DATE_AFTER = 3,
        DATE_RANGE = 4,
        DATE_EST_RANGE = 5,
        DATE_MORE_DATE = 6,
        DATE_INTERPRETED = 7
    };

    public enum DATEQUALIFIER2
    {
        DATE_MORE_NONE = 0, // aka unknown
        DATE_MORE_RANGE	= 1
    };


    /// <summary>
    /// Implicit numbering; new classes must go before DBCLASS_FINAL, which marks the end.
    /// </summary>
    public enum DBCLASS
    {
        DBCLASS_IND = 0,
        DBCLASS_GROUP_A,
        DBCLASS_GROUP_B,
        DBCLASS_GROUP_C,
        DBCLASS_GROUP_D,
        DBCLASS_GROUP_E,
        DBCLASS_GROUP_F,
        DBCLASS_GROUP_G,
        DBCLASS_AUX,
        DBCLASS_MRG,							// Married Classes
        DBCLASS_GROUP_M,
        DBCLASS_GROUP_N,
        DBCLASS_ATTCH,							// The current attachment
        DBCLASS_TEMP,							// Any temp labels
        DBCLASS_SOURCE,
        DBCLASS_NONE,							// No class selected
        DBCLASS_GROUP_H,
        DBCLASS_GROUP_I,
        DBCLASS_GROUP_J,
        DBCLASS_TODO,							// ToDo List
        DBCLASS_LABEL,							// Label define...
        DBCLASS_FINAL							// Must be here
    };

    public enum FACT_CLASS
    {
        CLASS_IND = 0, // this means they are in the PersonAttributes.IndFct array
        CLASS_MRG,
        CLASS_NONE,
        CLASS_ERROR,
    };

    public enum FACT_TYPE
    {
        FACT_DATE = 0,
        FACT_LOC,
        FACT_CITE,
        FACT_NOTE,
        FACT_HOLD1,
        FACT_HOLD2,
        /// <summary>
        /// 0xFFFF sits apart from the small values.
        /// </summary>
        FACT_BASE = 0xFFFF,
        /// <summary>No fact type (FactConst.FACT_NONE).</summary>
        FACT_NONE = 0xFFFE,
    };


    //**********************************************************
    public enum FIELDCODE
    {
        //Indi name, aka, etc.;

        FIELDCODE_NONE = 0,
        IND_NAME = 1,
        IND_AKA,
        IND_PARENTS_MARRIAGES,  // deprecated -- 3
        IND_MARRIAGES,  // deprecated
        IND_SEX,

        IND_PARENTAGES_1,  // deprecated //6
        IND_PARENTAGES_2,

        IND_DATE_0,
        IND_DATE_1,
        IND_DATE_2,
        IND_DATE_3,
        IND_DATE_4,
        IND_DATE_5,
        IND_DATE_6,
        IND_DATE_7,
        IND_DATE_8,
        IND_DATE_9,
        IND_DATE_10,
        IND_DATE_11,
        IND_DATE_12,
        IND_DATE_13,
        IND_DATE_14, // 22

        IND_LINE_0,
        IND_LINE_1,
        IND_LINE_2,
        IND_LINE_3,
        IND_LINE_4,
        IND_LINE_5,
        IND_LINE_6,
        IND_LINE_7,
        IND_LINE_8,
        IND_LINE_9,
        IND_LINE_10,
        IND_LINE_11,
        IND_LINE_12,
        IND_LINE_13,
        IND_LINE_14, //37


        IND_SOURCE_0,
        IND_SOURCE_1,
        IND_SOURCE_2,
        IND_SOURCE_3,
        IND_SOURCE_4,
        IND_SOURCE_5,
        IND_SOURCE_6,
        IND_SOURCE_7,
        IND_SOURCE_8,
        IND_SOURCE_9,
        IND_SOURCE_10,
        IND_SOURCE_11,
        IND_SOURCE_12,
        IND_SOURCE_13,
        IND_SOURCE_14,	// 52

        IND_DEATH_CAUSE,
        IND_DEATH_CAUSE_SOURCE,

        IND_MEDICAL,			// record doesn't have 'source' demand
        IND_MEDICAL_SOURCE,	// record has 'source' demand // 56

        IND_HEIGHT,
        IND_WEIGHT,
        IND_STREET_1,			// 59
        IND_STREET_2,  // deprecated
        IND_CITY,
        IND_STATE,
        IND_ZIP,
        IND_COUNTRY,			// 64
        IND_PHONE,  // deprecated

        // Attachments
        IND_ATTCHS,  // deprecated

        IND_ATTCHS_USE,	// Aux.ulUsed is set to TRUE for each attachment
        // ExtractData used the attachment info when reading people

        IND_REF_NUM,		// our reference #
        IND_IN_TREES_REPORTS_1,  // deprecated
        IND_IN_CALENDAR,
        IND_IN_BOOKS,
        IND_DONT_MAKE_SAME,	// 72 do not recommend this name for a new person
        IND_GROUP_A,		// 73 One of these fields is linked if it is in that group
        IND_GROUP_B,
        IND_GROUP_C,
        IND_GROUP_D,
        IND_GROUP_E,
        IND_GROUP_F,
        IND_GROUP_G,

        IND_DELETED,		// 80 Is the record deleted
        IND_TEMP_1,			// 81

        IND_NEXT_FREE,		// 82

        // Marriage fields;

        MRG_HUSBAND,		// Link back to the husbands info
        MRG_WIFE,			// Link back to the wife and others info
        MRG_CHILDREN,  // deprecated 

        // Dates;
        MRG_DATE_0,
        MRG_DATE_1,
        MRG_DATE_2,
        MRG_LINE_0,
        MRG_LINE_1,
        MRG_LINE_2,
        MRG_SOURCE_0,
        MRG_SOURCE_1,
        MRG_SOURCE_2,

        MRG_STATUS,
        MRG_KIND,

        MRG_REF_NUM,		// our reference #

        MRG_ATTCHS,  // deprecated
        MRG_ATTCHS_USE,

        MRG_GROUP_M,		// One of these is linked if it is in that group
        MRG_GROUP_N,


        // Attachments
        ATTCH_IND_OWNER, // 102 when not set to 0xFFFFFFFE
        ATTCH_MRG_OWNER,

        ATTCH_CAPTION, // 104, comma-separated, quoted text
        ATTCH_CATEGORY,
        ATTCH_DESCRIPTION,

        ATTCH_OBJ_TYPE,  // deprecated 			// type of this attachment FTW_OBJECT_DATA

        ATTCH_DATE_ORIGIN,

        ATTCH_TYPE, // 109

        ATTCH_OBJ,  // deprecated // OLE Attchment data

        //Aux Data Stuff is next. Note the AUX_OWNER must stay first for
        //ReadCompressedRecord to work;
        AUX_OWNER,			// 111 Owner of this piece of data
        AUX_FIELDCODE,		// Record Type
        AUX_DELETED,		// 113
        AUX_ATTCH,			// points back to the ATTCH record if
        // this is an attachment
        AUX_MRG,

        SRCH_DATES_ALL,		// 116 For Bible Matcher Searching
        SRCH_TEXT_ALL,

        SRCH_NO_CHILDREN_OR_PARENTS,
        SRCH_PARENTAGE,

        RPT_PHOTOGRAPH, // 120
        RPT_AGEBIRTHFIRSTCHLD,
        RPT_AGEBIRTHLASTCHLD,
        RPT_AGEDEATH,			// 123
        RPT_AGEMRG,
        RPT_NUMCHILD,
        RPT_STANDARDNUM,
        RPT_BLANKROW,
        RPT_LINE,
        RPT_TITLE,
        RPT_SUBTITLE,
        RPT_FOOTNOTE, // 131
        RPT_LABEL,
        RPT_PAGENUM, // 133, group d

        /// <summary>
        /// Numbering restarts in the trailing comments from here (0 to 10), but the enum values
        /// continue on from 133.
        /// </summary>
        IND_HEIGHT_DIV,  // 0
        IND_HEIGHT_MOD,
        IND_WEIGHT_DIV,
        IND_WEIGHT_MOD,  // 3

        IND_PREF_MRG,

        IND_FATHER,
        IND_FATHER_AKA,
        IND_MOTHER,
        IND_MOTHER_AKA,		// 8
        IND_SPOUSE,
        IND_SPOUSE_AKA, // 10

        IND_PARENTS, // 145


        CAL_NAMES,
        CAL_DAY_NUMBERS, // 147
        CAL_DAY_NAMES,
        CAL_MONTH_NAMES,
        CAL_BIRTHDAYS,
        CAL_ANNIVERSARIES,

        FGS_FGS_PAGE,
        FGS_FACTS_IND,
        FGS_ADDRESS,
        FGS_MEDICAL,
        FGS_LINEAGE,
        FGS_NOTES_IND,
        FGS_FACTS_MRG,
        FGS_NOTES_MRG,
        FGS_ADDT_PAGES,
        NOTES_ALL, // 161 for the notes report

        GLB_MARRIED,
        GLB_MARRIAGE,
        GLB_ABOUT,
        GLB_ABT,
        GLB_OTHER, // 166

        FGS_SUB_NAME,
        FGS_SUB_ADDR_1,
        FGS_SUB_ADDR_2,
        FGS_SUB_ADDR_3,
        FGS_SUB_PHONE,
        FGS_SUB_DATE,
        FGS_SUB_STAKE,
        FGS_SUB_UNIT_NO,

        GED_SUB_NOTE_1,
        GED_SUB_NOTE_2,
        GED_SUB_NOTE_3,
        GEDCOM_SUBMITTER, // 178

        IND_NAMEEXT, // 179

        FILEID_FIDFREE, // 180, deprecated

        IND_IN_TREES_REPORTS_2,  // deprecated
        IND_IMPORT_STATUS,
        IND_ID,
        IND_NAME_SOURCE, // 184, 0 bad, 1 garbage, 2 good

        AUX_SRC,
        SRC_TITLE,
        SRC_AUTHOR,
        SRC_PUBFACTS,
        SRC_CALLNUM,
        SRC_LOCATION,
        SRC_COMMENTS,
        SRC_QUALITY,
        SRC_MEDIUM,
        SRC_SOURCE,
        SRC_TEXT,
        SRC_PAGE,
        SRC_FOOTNOTE,// 197

        AUX_ALTCHAIN,
        IND_GROUP_H,
        IND_GROUP_I,
        IND_GROUP_J, // 201

        // To-do list
        TODO_LIST, // 202
        TODO_NOTE1,
        TODO_CATEGORY,
        TODO_NOTE2,
        FACT_LABEL,
        MRG_GROUP_O,
        FACTREF_OTHER,
        IND_EMAIL,
        SRC_ATTCHCHAIN,
        IND_SEARCH_DATE, // 211

        IND_MATCH_RANK, // 212
        IND_NUMBER_MATCH,
        IND_UUID,
        /// <summary>
        /// Reserved slots hold the numbering so that ATTCH_OBJ_OTHER and later codes keep their
        /// values.
        /// </summary>
        FIELDCODE_RES37,
        FIELDCODE_RES38,
        FIELDCODE_RES39,
        FIELDCODE_RES40,
        FIELDCODE_RES41,
        FIELDCODE_RES42,
        FIELDCODE_RES43,
        FIELDCODE_RES44,
        FIELDCODE_RES45,
        FIELDCODE_RES46,
        FIELDCODE_RES47,
        FIELDCODE_RES48,
        FIELDCODE_RES49,
        FIELDCODE_RES50,
        FIELDCODE_RES51,
        FIELDCODE_RES52,
        FIELDCODE_RES53,
        FIELDCODE_RES54,
        FIELDCODE_RES55,
        FIELDCODE_RES56,
        FIELDCODE_RES57,
        FIELDCODE_RES58,
        FIELDCODE_RES59,
        FIELDCODE_RES60,
        FIELDCODE_RES61,
        FIELDCODE_RES62,
        FIELDCODE_RES63,
        FIELDCODE_RES64,
        FIELDCODE_RES65,
        FIELDCODE_RES66,
        FIELDCODE_RES67,
        FIELDCODE_RES68,
        FIELDCODE_RES69,
        FIELDCODE_RES70,
        FIELDCODE_RES71,
        FIELDCODE_RES72,
        FIELDCODE_RES73,
        FIELDCODE_RES74,
        FIELDCODE_RES75,
        FIELDCODE_RES76,
        FIELDCODE_RES77,
        FIELDCODE_RES78,
        FIELDCODE_RES79,
        ATTCH_OBJ_OTHER,
        ATTCH_CLIPBOARD_OWNER,
        ATTCH_HEIGHT,
        ATTCH_WIDTH,
        RPT_CUSTOMFLD,
        IND_CITYSTZIP,
        IND_PHOTO_OBJ,
        ATTCH_IN_SCRAPBOOK,
        ATTCH_SCRAPBOOK_NUM,
        FGS_FGS_OBJ_PAGE,	// group d //267

        IND_DEFAULT_NAME,
        IND_INDGROUP_COMMON,
        SRCH_PREF_TREE_1,
        SRCH_PREF_TREE_2,
        SRCH_PREF_TREE_3,
        SRCH_PREF_LBL_CRD,
        SRCH_PREF_FAM_GRP,
        SRCH_ANC_TREE,
        SRCH_DEC_TREE_SP,
        SRCH_DEC_TREE,
        MRG_PHOTO_OBJ,
        ATTCH_STYLE_OWNER,
        IND_TITLE,
        ATTCH_NOT_IN_SHOW,
        ATTCH_CONTRAST,
        IND_FROM_WFT,
        IND_ADDR_MULTILINE,
        IND_PARENT_MULTILINE,
        IND_PRNTREL_MULTILINE,
        IND_AGEATNEXTBDAY,		// now unused and unsettable  // 287
        IND_IGNORENAMEERR,
        IND_IGNOREDATEERR,
        IND_ZIPCITY,
        GNRPT_CHILDREN,
        RPT_HEADER,
        RPT_FOOTER, // 293
        BOOK_SECTION,
        BOOK_CHAPTER,
        BOOK_NORMAL,
        BOOK_INDEX,
        PGTREE_CONT,
        RPT_ENDNOTE,
        RPT_BODY_TEXT,
        TODO_DONE,
        TODO_STARS,
        TODO_FFRELMTYPE,
        TODO_DATE_0,
        IND_NAME_FMT,
        EXTENDED_DATE,
        EXTENDED_LINE,
        EXTENDED_SOURCE,
        TIMELINE_LABEL,
        TIMELINE_EVENT,
        BOOK_LETTER,
        BOOK_SURNAME,
        BOOK_FIRSTNAME,
        PICTURE_CAPTION,
        MAP_NATION,
        MAP_STATE,
        MAP_COUNTY,
        MAP_CITY,
        MAP_TOWN,
        MAP_SEEALSO,
        MAP_SCALE,
        MAP_SYMBOL,
        MAP_FACT,
        MAP_HEADING,
        FFR_SECTIONHEADING,
        FFR_EXPLANATIONS,
        FFR_COLUMNHEADING,
        FFR_LARGETEXT,
        VIEW_BOXDELTALIST,
        VIEW_PICDELTALIST,
        OTHER_CAPTIONS,
        ATTCH_SHOW_CAPTION,
        ATTCH_IS_PICCAPT,
        SRCH_PREF_HP,
        IND_PHONE_EMAIL,
        ATTCH_SOURCE_OWNER, // 336
        /// <summary>
        /// End marker, not a real code.
        /// </summary>
        FIELDCODE_LAST,

        // Names the fact mapping and the marriage reader use for the same codes.
        IND_BIRTH_DATE = IND_DATE_0,
        IND_EVENT_2_DATE = IND_DATE_14,
        IND_BIRTH_LOCATION = IND_LINE_0,
        IND_EVENT_2_LOCATION = IND_LINE_14,
        IND_BIRTH_SOURCE = IND_SOURCE_0,
        IND_EVENT_2_SOURCE = IND_SOURCE_14,
        MRG_MARR_DATE = MRG_DATE_0,
        MRG_MARR_DATE2 = MRG_DATE_2,
        MRG_MARR_LOCATION = MRG_LINE_0,
        MRG_MARR_LOCATION2 = MRG_LINE_2,
        MRG_PLACE_2 = MRG_LINE_2,
        MRG_MARR_SOURCE = MRG_SOURCE_0,
        MRG_MARR_SOURCE2 = MRG_SOURCE_2,
        MRG_LAST_MRG_FC = MRG_LINE_2,
        // Names the other reader version (038) uses: facts 0-14 and the three marriage facts, by
        // date ("internal"), line ("external") and source codes.
        FACT0_DATE = IND_DATE_0,
        FACT9_DATE = IND_DATE_14,
        FACT0_LOC = IND_LINE_0,
        FACT9_LOC = IND_LINE_14,
        FACT0_CITE = IND_SOURCE_0,
        FACT9_CITE = IND_SOURCE_14,
        NEW_INDNAME_DATE = MRG_DATE_0,
        NEW_INDNAME_DATE1 = MRG_DATE_2,
        NEW_INDNAME_LOC = MRG_LINE_0,
        NEW_INDNAME_LOC1 = MRG_LINE_2,
        NEW_INDNAME_CITE = MRG_SOURCE_0,
        NEW_INDNAME_CITE1 = MRG_SOURCE_2,
        IND_FIRST_INTERNAL = IND_DATE_0,
        IND_LAST_INTERNAL = IND_DATE_14,
        IND_FIRST_EXTERNAL = IND_LINE_0,
        IND_LAST_EXTERNAL = IND_LINE_14,
        IND_FIRST_SRC_EXTERNAL = IND_SOURCE_0,
        IND_LAST_SRC_EXTERNAL = IND_SOURCE_14,
        FAM_FIRST_INTERNAL = MRG_DATE_0,
        FAM_LAST_INTERNAL = MRG_DATE_2,
        FAM_FIRST_EXTERNAL = MRG_LINE_0,
        FAM_LAST_EXTERNAL = MRG_LINE_2,
        FAM_FIRST_SRC_EXTERNAL = MRG_SOURCE_0,
        FAM_LAST_SRC_EXTERNAL = MRG_SOURCE_2,
    };
}
