/*
 * Receives formatted text as typed chunks, optionally with FormatExtras. It can add a separating
 * space when one is needed, and Clear empties it.
 */
namespace FTM.Shared.PersonFormatUtilities {
   public interface IInlinedTextProcessor {
      void AddChunk(string text, ChunkType type);
      void AddChunkWithExtras(string text, ChunkType type, FormatExtras extras);
      void AddSeparatorSpaceIfNeeded();

      void Clear();
   }
}
