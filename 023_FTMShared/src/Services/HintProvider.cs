/*
 * The hint providers, numbered 1 to 3; a value of zero matches no member.
 */
namespace FTM.Shared.Services
{
    public enum HintProvider
    {
        Fenbera = 1,
        FamilySearch,
        Solrerio,
    }
}
