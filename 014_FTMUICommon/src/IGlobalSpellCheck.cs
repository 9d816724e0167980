namespace FTM.UI.Common
{
    public interface IGlobalSpellCheck
    {
    }
}
