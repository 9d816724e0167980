namespace FTM.UI.Common
{
    public interface IMergeDuplicateFacts
    {
    }
}
