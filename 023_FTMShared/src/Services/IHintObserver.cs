/*
 * A pause and resume pair for observing document changes.
 */
namespace FTM.Shared.Services
{
    public interface IHintObserver
    {
        void SuspendDocumentChangesObserving();
        void ResumeDocumentChangesObserving();
    }
}
