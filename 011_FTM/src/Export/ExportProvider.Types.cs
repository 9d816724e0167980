using FTM.Shared;
using FTM.Data.NextDB.Objects;
using TaldaTor.Shared;
using Newtonsoft.Json;

namespace FTM.Export
{
    public class ExtraDataProperties
    {
        public ExtraDataFileFormat Format { get; set; }
        public string FTMVersion { get; set; }
        public ExtraDataOS FTMOs { get; set; }
    }

    public enum ExtraDataFileFormat
    {
        XML,
        Both
    }

    public enum ExtraDataOS
    {
        Windows,
        Mac
    }

    /// <summary>
    /// None is 0, so a default-initialised value means no error.
    /// </summary>
    public enum ExportErrorType
    {
        None,
        Unknown,
        NotEnoughDiskSpace,
        // The name the export dialog reads.
        DiskSpace = NotEnoughDiskSpace
    }

    internal enum FactSourceType
    {
        Person,
        Relationship
    }

    /// <summary>
    /// Other is 0, so an unset value reads as Other.
    /// </summary>
    public enum GedcomDest
    {
        Other,
        Ftm16,
        Ftm2008,
        Ftm2009,
        Ftm2010,
        Ftm2011,
        Ftm2012,
        Ftm2014,
        // GEDCOM the program's own older readers take (the export dialog then targets FTW).
        Safe,
        // The name the export dialog gives the unset destination.
        Default = Other
    }

    public enum GedcomTarget
    {
        Standard,
        FTW
    }
}
