using System;
using System.Collections.Generic;
using FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports.SourceBiblio
{
    /// <summary>
    /// The entry of one master source: author, title and publication facts in bibliography order,
    /// with the source's comment when the annotated format is chosen. Made on first use.
    /// </summary>
    internal partial class SourceBiblioItemPrototype
    {
        internal string SortString
        {
            get
            {
                if (_sortString == null)
                {
                    _source = new ParagraphWithInlines();
                    var parts = new List<string>();
                    if (!String.IsNullOrEmpty(_src.Author))
                        parts.Add(_src.Author.TrimEnd('.'));
                    if (!String.IsNullOrEmpty(_src.Title))
                        parts.Add(_src.Title.TrimEnd('.'));
                    string publisher = _src.PublisherLocation;
                    if (!String.IsNullOrEmpty(_src.PublisherName))
                        publisher = String.IsNullOrEmpty(publisher) ? _src.PublisherName : publisher + ": " + _src.PublisherName;
                    if (!String.IsNullOrEmpty(_src.PublishDate))
                        publisher = String.IsNullOrEmpty(publisher) ? _src.PublishDate : publisher + ", " + _src.PublishDate;
                    if (!String.IsNullOrEmpty(publisher))
                        parts.Add(publisher);
                    string text = parts.Count > 0 ? String.Join(". ", parts) + "." : String.Empty;
                    _source.AddChunk(text, ChunkType.Plain);
                    if (_useAnnotated && !String.IsNullOrEmpty(_src.Comment))
                        _source.AddChunk(" " + _src.Comment, ChunkType.Plain);
                    _sortString = text;
                }
                return _sortString;
            }
        }
    }
}
