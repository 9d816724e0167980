namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// The citation fields a footnote may include, as the CitationInfo flags that allow them: ved
    /// is the citation text and wl the web link.
    /// </summary>
    public static class CitationField
    {
        public const CitationInfo ved = CitationInfo.IncludeCitationTextInFootnote;
        public const CitationInfo wl = CitationInfo.IncludeWebLinkInFootnote;
    }
}
