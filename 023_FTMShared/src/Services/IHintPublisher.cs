/*
 * Notified when a provider's hints for one person change.
 */
namespace FTM.Shared.Services
{
   using TaldaTor.Shared.Interfaces;

   public interface IHintPublisher
   {
      void OnHintChanged(HintProvider provider, PersonID personId);
   }
}
