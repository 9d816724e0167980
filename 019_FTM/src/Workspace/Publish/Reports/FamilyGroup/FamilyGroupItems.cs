/*
 * Defines the row items that the family group report displays, each bound to the shared
 * FamilyGroupContext and naming the data template that draws it. Spouse and child rows share a
 * base that carries an optional image and a list of fact entries created on first use. Child and
 * note rows also give a TableId, which groups them under a table in the report. Note rows wrap a
 * NoteInfo and expose its type text, header and inline contents through null-safe properties.
 */
using FTM.Reports;
using FTM.Reports.Utils;
using FTM.Shared;
using FTM.Shared.PersonFormatUtilities;
using FTM.UI.PublishModule.Models.Reports;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace FTM.Workspace.Publish.Reports.FamilyGroup
{
    #region items

    public abstract class FamilyGroupBaseItem : ReportDataItemGeneric<FamilyGroupContext>
    {
        protected FamilyGroupBaseItem(int idx, FamilyGroupContext ctx)
            : base(idx, ctx)
        {
        }
    }

    public class PictureItem : FamilyGroupBaseItem
    {
        public override string DataTemplateKey => "PictureItem";

        /// <summary>
        /// Null whenever no image info has been assigned.
        /// </summary>
        public ImageSource Image => ImageInfo?.Image;
        public GenericImageInfo ImageInfo { get; set; }

        internal PictureItem(int idx, FamilyGroupContext ctx)
            : base(idx, ctx)
        {
        }
    }

    public abstract class FamilyGroupItem : FamilyGroupBaseItem
    {
        #region fact info

        public class FactInfo
        {
            /// <summary>
            /// Kept exactly as passed to the constructor; the item itself never reads it.
            /// </summary>
            public object Context { get; }
            public string Label { get; set; }
            public ParagraphWithInlines Text { get; }
            /// <summary>
            /// Shows the blank line only when the text has no inlines; a null Text or Inlines
            /// counts as empty. For example, 0 inlines gives Visible and 3 inlines gives Collapsed.
            /// </summary>
            public Visibility BlankLineVisibility
            {
                get
                {
                    int? cnt = Text?.Inlines?.Count;
                    return cnt.HasValue && cnt.Value != 0 ? Visibility.Collapsed : Visibility.Visible;
                }
            }

            internal FactInfo(object context)
            {
                Context = context;
                Text = new ParagraphWithInlines();
            }
        }

        #endregion

        /// <summary>
        /// Created by the first AddFactInfo call, so Facts stays null for an item that never
        /// received a fact.
        /// </summary>
        private List<FactInfo> _facts;

        public IReadOnlyList<FactInfo> Facts => _facts;

        public ImageSource Image => ImageInfo?.Image;
        /// <summary>
        /// Collapsed both when ImageInfo is null and when it holds no image, so the layout never
        /// reserves space for an empty picture.
        /// </summary>
        public Visibility ImageVisibility => ImageInfo?.Image != null ? Visibility.Visible : Visibility.Collapsed;

        internal GenericImageInfo ImageInfo { get; set; }

        protected FamilyGroupItem(int idx, FamilyGroupContext ctx)
            : base(idx, ctx)
        {
        }

        internal void AddFactInfo(FactInfo info)
        {
            if (_facts == null)
                _facts = new List<FactInfo>();
            _facts.Add(info);
        }
    }

    public class SpouseItem : FamilyGroupItem
    {
        public override string DataTemplateKey => "SpouseItem";
        public string Title { get; }
        public ParagraphWithInlines Name { get; }

        internal SpouseItem(string title, int idx, FamilyGroupContext ctx)
            : base(idx, ctx)
        {
            Title = title;
            Name = new ParagraphWithInlines();
        }
    }

    public class ChildItem : FamilyGroupItem
    {
        internal const string HEADER = "Children";

        private int _idx;
        public string IndexStr => _idx.ToString();
        public string GenderStr { get; }
        public ImageSource OwnerIcon => OwnerIconInfo?.Image;
        public GenericImageInfo OwnerIconInfo { get; }

        public override string TableId => HEADER;
        public override string DataTemplateKey => "ChildItem";

        internal ChildItem(int childIdx, string gender, GenericImageInfo ownerIcon, int idx, FamilyGroupContext ctx)
            : base(idx, ctx)
        {
            // Stored one-based for display, so childIdx 0 shows as "1"; this is separate from idx,
            // the item's position in the report.
            _idx = childIdx + 1;
            GenderStr = gender;
            OwnerIconInfo = ownerIcon;
        }
    }

    internal class NoteInfo
    {
        public FGSNoteType Type { get; set; }
        public string TypeText { get; set; }
        public string Header { get; set; }
        public ReportInlinesProcessor Contents { get; }

        internal NoteInfo()
        {
            Contents = new ReportInlinesProcessor();
        }
    }

    public class NoteItem : FamilyGroupBaseItem
    {
        internal const string EMPTY_NOTES_HEADER = "EMPTY_NOTES_HEADER";

        private NoteInfo _info;

        /// <summary>
        /// Set once in the constructor, so different notes can be placed under different tables.
        /// </summary>
        public override string TableId { get; }
        public override string DataTemplateKey => "NoteItem";

        /// <summary>
        /// If the item was built with a null info, TypeText, Header and Contents all read as null
        /// instead of throwing.
        /// </summary>
        public string TypeText => _info?.TypeText;
        public string Header => _info?.Header;
        public ReportInlinesProcessor Contents => _info?.Contents;

        internal NoteItem(NoteInfo info, string tableId, int idx, FamilyGroupContext ctx)
            : base(idx, ctx)
        {
            _info = info;
            TableId = tableId;
        }
    }

    #endregion
}
