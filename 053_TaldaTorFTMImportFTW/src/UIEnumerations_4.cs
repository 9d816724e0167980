using System;

namespace TaldaTor.FTM.Import.FTW
{
    /// <summary>
    /// Implicit numbering; order must be preserved for stored values.
    /// </summary>
    public enum FIELDTYPE
    {
        FIELD_ATTCH = 0,			// Type of an attachment
        FIELD_ATTCHTYPE,		// Type of this specific attachment
        FIELD_BOOL,
        FIELD_DATE,					// A date, with qualifiers
        FIELD_DWORD,
        FIELD_FILEID,			// The fileid of an attachment
        FIELD_FLOAT,
        FIELD_GROUP,
        FIELD_IND,					// Link back to an individial record
        FIELD_INDSTATUS,			// Status of the relationship
        FIELD_LINE, 				// Standard line (probably text)
        FIELD_MRG,					// Link back to a marriage record
        FIELD_MRGKIND,			// Marriage kind
        FIELD_MRGSTATUS,		// Status of a marriage
        FIELD_NAME,					// Name of a individual
        FIELD_NAMEEXT,			// Name extension (title and such)
        FIELD_NONE,
        FIELD_NOTE, 				// Standard note
        FIELD_OBJTYPE,
        FIELD_REFNUM,				// Reference number
        FIELD_SEX,					// Sex
        FIELD_SOURCE,			// Source record
        FIELD_SRCREF,			// Reference to a source
        FIELD_TITLESTR,
        FIELD_IMPSTATUS,			// Added for version 3.1.11 to support Version 3.1's import feature
        FIELD_INDID,               // indi 'primary key' used to identify indi during import data compare.
    };

    public enum INDEXMODES
    {
        INDEXMODE_ALL = 0,
        INDEXMODE_TEMP_1,
        INDEXMODE_INVALID,
        INDEXMODE_MRG
    };

    public enum INDGROUPSORT
    {
        INDGROUPSORT_NAME_ASCENDING = 0,
        INDGROUPSORT_NAME_DESCENDING,
        INDGROUPSORT_BIRTH_ASCENDING,
        INDGROUPSORT_BIRTH_DESCENDING,
        INDGROUPSORT_CUSTOM_SORT,
        INDGROUPSORT_AS_ADDED
    };

    // INDi status
    public enum INDSTATUS
    {
        /// <summary>
        /// Explicit values match the stored relationship codes.
        /// </summary>
        Unknown = 0,
        Natural = 1,
        Adopted = 2,
        Foster = 3,
        StepParent = 4,
        FamilyMember = 5,
        Private	= 6
    }

    // indi sex
    public enum IndSex
    {
        Unknown = 0,
        Male,
        Female
    }

    /// <summary>
    /// Implicit numbering; MKIND_PRIVATE must stay at 7.
    /// </summary>
    public enum MRGKIND
    {
        MKIND_DEFAULT = 0,	// Not set
        MKIND_UNKNOWN,			// Unknown
        MKIND_MARRIED,			// Married
        MKIND_FRIENDS,			// Friends
        MKIND_PARTNERS,			// Partners
        MKIND_SINGLE,				// Single
        MKIND_OTHER,				// Other
        MKIND_PRIVATE,				// 7 - marked as private
    };

    /// <summary>
    /// Implicit numbering, in alphabetical order, so insertions shift stored values.
    /// </summary>
    public enum MRGSTATUS
    {
        MSTAT_ANNULLED = 0,
        MSTAT_DIED,
        MSTAT_DIVORCED,
        MSTAT_NONE,
        MSTAT_ONGOING,
        MSTAT_OTHER,
        MSTAT_SEPARATED,
        MSTAT_UNKNOWN,
        MSTAT_PRIVATE
    };

    // name extension format codes
    public enum NAMEEXT_BEGIN_CODE
    {
        NAMEEXT_BEGIN_NONE = 0,
        NAMEEXT_BEGIN_CUSTOM,
        NAMEEXT_BEGIN_THE,
        NAMEEXT_BEGIN_MR_MRS,
        NAMEEXT_BEGIN_SALUTS
    }
    public enum NAMEEXT_END_CODE
    {
        NAMEEXT_END_NONE = 0,
        NAMEEXT_END_CUSTOM,
        NAMEEXT_END_FAMILY,
        NAMEEXT_END_AND_FAMILY,
        NAMEEXT_END_AND_CHILDREN
    }
}
