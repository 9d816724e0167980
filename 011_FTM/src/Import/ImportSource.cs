/*
 * Enumerates import origins; separately, MaxStrLen gives each text kind a numeric length cap, read
 * by casting the member to int.
 */
namespace FTM.Import
{
  public enum ImportSource
  {
    FtmOld,
    FtmOhana,
    Legacy,
    PAF,
    FamilyOrigins,
    RootsMagic,
    TMG,
    AncestralQuest,
    FenberaDotComTrees,
    Generations,
    GEDitCOM,
    Reunion,
    Other,
    FenberaGedcom,
    CloudFamilyTree,
  }

  public enum MaxStrLen
  {
    Note = 1048576,
    Long = 120,
    Name = 100,
    Place = 200,
    Short = 30,
    Date = 35,
    Temple = 6
  }
}
