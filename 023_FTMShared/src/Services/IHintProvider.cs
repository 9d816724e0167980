/*
 * A single hint source that can be disposed. It reports whether it is enabled and raises
 * IsEnabledChanged with its HintProvider value. It fetches a person's Hint asynchronously for a
 * given priority and source, can flush hints or change a person's priority, and exposes icons
 * through ResourceManager.
 */
using System;
using System.Threading.Tasks;

using FTM.Services.Research;

using TaldaTor.Shared.Interfaces;

namespace FTM.Shared.Services
{
   public interface IHintProvider : IDisposable
   {
      event EventHandler<HintProvider> IsEnabledChanged;

      bool IsEnabled();
      /// <summary>
      /// ignoredOnly and countOnly both default to false.
      /// </summary>
      Task<Hint> GetHintAsync(IPerson person, HintPriority hintPriority, HintRequestSource hintRequestSource, bool ignoredOnly = false, bool countOnly = false);
      void FlushHints();
      void HintPriorityChange(IPerson person, HintPriority hintPriority, HintRequestSource hintRequestSource);
      IHintResourceManager ResourceManager { get; }
   }
}
