/*
 * Export targets with implicit values 0 through 12 in declaration order, so inserting or
 * reordering members shifts every later value.
 */
namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Supported export formats.
    /// </summary>
    internal enum ExportFormats
    {
        FTM2017,
        FTM2017_23,
        FTM2014_1,
        FTM2014,
        FTM2012,
        FTM2011,
        FTM2010,
        FTM2008_2009,
        Gedcom55,
        GedcomFenbera,
        GedcomMyCanvas,
        VeldaniaSyncBulk,
        VeldaniaSyncIncremental
    }
}
