/*
 * Defines the data items an individual report is built from, each naming through DataTemplateKey
 * the template that presents it. HeaderItem carries a label and a formatted name. SummaryItem
 * groups name, sex, parents, lifespan and an optional picture. FactItem, ChildItem and NoteItem
 * share one labeled text block through ItemWithInfo. Every item takes its index and the
 * IndividualContext when created. ChildItem reads ShowBlendedFamilies only in its constructor, so
 * a change to that option shows on items built afterwards, which the context's invalidating setter
 * provides for.
 */
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using FTM.Themes;
using FTM.Shared;
using FTM.Reports;
using System.Windows.Media;
using FTM.Reports.Utils;
using FTM.UI.PublishModule.Models.Reports;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports.Individual
{
    public class HeaderItem : ReportDataItemGeneric<IndividualContext>
    {
        public string Label { get; }

        public ParagraphWithInlines Name { get; private set; }

        public override string DataTemplateKey => "HeaderItem";

        /// <summary>
        /// The spouseName text becomes a single chunk carrying the given extras, while the label
        /// stays plain text.
        /// </summary>
        public HeaderItem (string label, string spouseName, PersonFormatUtilities.FormatExtras extras, int idx, IndividualContext ctx)
          : base (idx, ctx)
        {
            Label = label;

            Name = new ParagraphWithInlines();
            Name.AddChunkWithExtras (spouseName, PersonFormatUtilities.ChunkType.UnknowLabel, extras);
        }
    }

    /// <summary>
    /// Pairs a settable label with a paragraph of inlines. Text is created once in the constructor
    /// and filled by callers, so it is never null.
    /// </summary>
    public class SingleItemInfo
    {
        public string Label { get; set; }
        public ParagraphWithInlines Text { get; private set; }

        internal SingleItemInfo ()
        {
            Text = new ParagraphWithInlines ();
        }
    }

    public class SummaryItem : ReportDataItem
    {
        public ParagraphWithInlines Name { get; }
        
        public SingleItemInfo       Sex { get; }

        public SingleItemInfo       Father { get; }

        public SingleItemInfo       Mother { get; }
   
        public string               Lifespan { get; set; }

        /// <summary>
        /// Null until ImageInfo is assigned.
        /// </summary>
        public ImageSource Image => ImageInfo?.Image;

        internal FTM.Reports.Utils.GenericImageInfo ImageInfo { get; set; }

        public override string DataTemplateKey => "SummaryItem";

        /// <summary>
        /// Every paragraph and info member is created up front, so callers can fill them without
        /// null checks. Lifespan and ImageInfo stay unset until assigned.
        /// </summary>
        public SummaryItem (int idx, IndividualContext ctx)
          : base (idx, ctx)
        {
            Name = new ParagraphWithInlines ();
            Sex = new SingleItemInfo ();
            Father = new SingleItemInfo ();
            Mother = new SingleItemInfo ();
        }
    }

    /// <summary>
    /// ItemWithInfo class is a data item with info block.
    /// </summary>
    public abstract class ItemWithInfo : ReportDataItem
    {
        /// <summary>
        /// Gets the object containing all the fields to display.
        /// </summary>
        public SingleItemInfo Info { get; }

        /// <summary>
        /// Create a new instance of ItemWithInfo class.
        /// </summary>
        /// <param name="idx">Item index.</param>
        /// <param name="ctx">Report context.</param>
        public ItemWithInfo (int idx, IndividualContext ctx)
          : base (idx, ctx)
        {
            // Created here so every derived item has a non-null Info to fill.
            Info = new SingleItemInfo ();
        }
    }

    /// <summary>
    /// FactItem class is an item for a person's fact.
    /// </summary>
    public class FactItem : ItemWithInfo
    {
        public override string DataTemplateKey => "FactItem";

        public FactItem (int idx, IndividualContext ctx)
          : base (idx, ctx)
        {
        }
    }

    /// <summary>
    /// ChildItem class is an item for a person's child.
    /// </summary>
    public class ChildItem : ItemWithInfo
    {
        public override string DataTemplateKey => "ChildItem";

        #region Blended Family

        /// <summary>
        /// Gets the image for blended family.
        /// </summary>
        public ImageSource BlendedImage => BlendedImageInfo?.Image;

        internal FTM.Reports.Utils.GenericImageInfo BlendedImageInfo { get; set; }

        #endregion Blended Family

        /// <summary>
        /// BlendedImageInfo stays null, and BlendedImage yields null, when ShowBlendedFamilies is
        /// off or the owner is none of Ours, Hers or His. Each of the three owners maps to its own
        /// resource and key; for example, Hers uses the mother resource under key "hers".
        /// </summary>
        public ChildItem (int idx, BlendedFamilyChildOwner blendedFamilyChildOwner, IndividualContext ctx)
          : base (idx, ctx)
        {
            if (ctx.ShowBlendedFamilies)
            {
                switch (blendedFamilyChildOwner)
                {
                    case BlendedFamilyChildOwner.Ours:
                        BlendedImageInfo = ctx.GetImageInfo (GlobalResources.blendedFamily_couple, "ours");
                        break;

                    case BlendedFamilyChildOwner.Hers:
                        BlendedImageInfo = ctx.GetImageInfo (GlobalResources.blendedFamily_mother, "hers");
                        break;

                    case BlendedFamilyChildOwner.His:
                        BlendedImageInfo = ctx.GetImageInfo (GlobalResources.blendedFamily_father, "his");
                        break;
                }
            }
        }
    }
    
    /// <summary>
    /// NoteItem class is an item for a person's note.
    /// </summary>
    public class NoteItem : ItemWithInfo
    {
        public override string DataTemplateKey => "NoteItem";

        public NoteItem (int idx, IndividualContext ctx)
          : base (idx, ctx)
        {
        }
    }
}
