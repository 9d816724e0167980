namespace FTM.Charting.Shared.Containers.EventArgs
{
    /// <summary>
    /// Keys of the values carried by StringDictionaryEventArgs.
    /// </summary>
    public static class EventArgConstants
    {
        public const string ACTIONLISTENER = "ActionListener";
        public const string DESCENDANT = "Descendant";
        public const string FORCE_RELOAD = "ForceReload";
        public const string GRAPHICSGENERATOR = "GraphicsGenerator";
        public const string IEDITGADGET = "IEditGadget";
        public const string IMAGEFILENAME = "ImageFileName";
        public const string IMAGE_ALIGNMENT = "ImageAlignment";
        public const string INCLUDE_PARENTS_SPOUSE = "IncludeParentsSpouse";
        public const string METACHART = "MetaChart";
        public const string OLD_PAGE_CLIPRECT = "OldPageClipRect";
        public const string PAGENUMBER = "PageNumber";
        public const string PAGE_CLIP_RECT = "PageClipRect";
        public const string PAGE_CONTENT_CLIP_RECT = "PageContentClipRect";
        public const string PERSONMAP = "PersonMap";
        public const string PERSONVIEW = "PersonView";
        public const string ROOTPERSON = "RootPerson";
        public const string SELECTED_GADGETS = "SelectedGadgets";
        public const string SENDER = "Sender";
        public const string SOURCE = "Source";
        public const string TARGET = "Target";
    }
}
