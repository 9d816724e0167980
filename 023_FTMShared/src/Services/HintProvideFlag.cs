/*
 * Bit flags for the three hint providers, set at bits 0, 4 and 8, so All is 1 | 16 | 256 = 273, or
 * 0x111.
 */
namespace FTM.Shared.Services
{
    public enum HintProvideFlag
    {
        Fenbera = 1,
        FamilySearch = 1 << 4,
        Solrerio = 1 << 8,
        All = Fenbera | FamilySearch | Solrerio,
    }
}
