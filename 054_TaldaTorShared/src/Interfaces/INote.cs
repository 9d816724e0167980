/*
 * A note with a fixed type, editable text and a privacy flag.
 */
using System;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines a memo.
    /// </summary>
    public interface INote : IIdentifiable<NoteID>, IEquatable<INote>
    {
        NoteType Type { get; }

        string Text { get; set; }

        bool IsPrivate { get; set; }
    }
}
