using System.Text;

namespace FTM.Import
{
    /// <summary>
    /// Named after the GEDCOM INDI (individual) and FAM (family) record tags.
    /// </summary>
    internal enum FTMSchemaType
    {
        INDI,
        FAM
    }

    /// <summary>
    /// Ansel is 0, so an unset character set reads as Ansel.
    /// </summary>
    public enum GedcomCharSet
    {
        Ansel,
        Ansi,
        Ascii,
        Utf8
    }

    /// <summary>
    /// Codes run without gaps from 0x0000 to 0x0029, with Success as 0. Every value is explicit, so
    /// reordering members does not change any code.
    /// </summary>
    public enum GedcomErrCode
    {
        Success = 0x0000,         /* file read/write successfully */
        InvalidLevel = 0x0001,         /* invalid level in GEDCOM line */
        LevelTooLarge = 0x0002,         /* level number too large */
        MissingTag = 0x0003,         /* missing tag in line */
        InvalidTag = 0x0004,         /* line has invalid tag */
        UnknownTag = 0x0005,         /* unknown tag in line -- continuing */
        InvalidXRef = 0x0006,         /* line has invalid cross reference */
        ConcWrong = 0x0007,         /* CONC tag on wrong level */
        ContWrong = 0x0008,         /* CONT tag on wrong level */
        InvalidRecord = 0x0009,         /* invalid GEDCOM record */
        IndNoXRef = 0x000a,         /* individual without xref_id */
        NoteNoXRef = 0x000b,         /* note without xref_id */
        NoteIgnoreTag = 0x000c,         /* unknown tag in NOTE record */
        ChangeIgnoreTag = 0x000d,         /* unknown tag in CHANGE date subrec. */
        ChangeMissing = 0x000e,         /* missing change date in CHANGE rec. */
        ChangeBad = 0x000f,         /* badly formatted CHANGE date */
        NoNotes_XRef = 0x0010,         /* annot. file has no cross references */
        NoNotes = 0x0011,         /* no annotations in annotation file */
        TextTooLong = 0x0012,         /* maximum text length exceeded */
        HdrDateMissing = 0x0013,         /* missing date in header */
        HdrDateBad = 0x0014,         /* badly formatted date in header */
        InvalidUid = 0x0015,         /* invalid uid in GEDCOM header */
        FamNoXRef = 0x0016,         /* family without xref_id */
        HusbNoXRef = 0x0017,         /* husband without xref_id */
        WifeNoXRef = 0x0018,         /* wife without xref_id */
        ChildNoXRef = 0x0019,         /* child without xref_id */
        UnknownRel = 0x001a,         /* unknown relationship in family */
        FamsNoXRef = 0x001b,         /* person's spouse/fam not found */
        FamcNoXRef = 0x001c,         /* person's parent/fam not found */
        AgeNotNum = 0x001d,         /* age value is non-numeric */
        AgeBadRange = 0x001e,         /* age value is out of range */
        DateInvalid = 0x001f,         /* date fields are invalid */
        CustomFactInvalid = 0x0020,         /* custom fact syntax invalid */
        MediaNoXref = 0x0021,         /* multimedia without xref_id */
        MediaIgnoreTag = 0x0022,         /* unknown tag in OBJE record */
        SourceIgnoreTag = 0x0023,         /* unknown tag in SOUR record */
        SourceNoXRef = 0x0024,         /* source without xref_id */
        RepoNoXRef = 0x0025,         /* repository without xref_id */
        RepoIgnoreTag = 0x0026,         /* unknown tag in REPO record */
        InvalidData = 0x0027,         /* data size is invalid for <32 bit int */
        InvalidDate = 0x0028,        /* date has impossible value */
        InvalidPath = 0x0029,        /* path invalid */
    };

    /// <summary>
    /// Stored as ushort, so every value must fit in 0 to 65535. Unknown is the maximum, 65535, and
    /// UnknownCode is one below it. Explicit values leave gaps between groups: 1-10 file and
    /// database, 15-18 import, 20-25 lookup and rows, 50-59 dates, 70-77 names, rename and delete,
    /// and 100 for the owner.
    /// </summary>
    public enum ImportEventCode : ushort
    {
        Success = 0,
        FileInvalid = 1,
        NotOpen = 2,
        NotFound = 3,
        Open = 4,
        Create = 5,
        ReadOnly = 6,
        AlreadyOpen = 7,
        CorruptOpen = 8,
        WrongSchema = 9,
        DatabaseError = 10,
        ImportNotSupported = 15,
        ImportInvalid = 16,
        ImportVersion = 17,
        ImportFailedSys = 18,
        FindID = 20,
        FindRow = 21,
        FindFailed = 22,
        DeleteRow = 23,
        RecordMismatch = 24,
        NoteNameNull = 25,
        DateInvalid = 50,
        DateZero = 51,
        DateDualZero = 52,
        DateNotDual = 53,
        DateIsDual = 54,
        DateYear = 55,
        DateMonth = 56,
        DateDay = 57,
        DateStrPackedEmpty = 58,
        DateStrPackedInvalid = 59,
        NameAllDots = 70,
        NameChar = 71,
        NameReserved = 72,
        RenameError = 75,
        RenameErrorArgs = 76,
        DeleteError = 77,
        NameBadOwner = 100,
        Unknown = 65535,
        UnknownCode = 65534
    }
}
