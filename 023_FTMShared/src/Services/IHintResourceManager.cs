/*
 * Picks the hint icon for a count, a connection state and a request source, returned either as a
 * System.Drawing Image or as an untyped bitmap source object.
 */
using System.Drawing;

namespace FTM.Shared.Services
{
   public interface IHintResourceManager
   {
      Image GetImage(HintCount hintCount, bool isConnected, HintRequestSource hintRequestSource);
      object GetBitmapSource(HintCount hintCount, bool isConnected, HintRequestSource hintRequestSource);
   }
}
