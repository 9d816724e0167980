/*
 * Kinds of note a family group sheet report can include.
 */
namespace FTM.UI.PublishModule.Models.Reports {
    
    public enum FGSNoteType
    {
        Person,
        Relationship,
        Research,
        Fact
    }
}
