/*
 * Builds the tooltip text for a media item. It starts from the item's own text, then adds a
 * heading and a name that describe what the media is linked to. The owner can be a person, a
 * relationship, a place, a fact, a citation or a master source. The finished text is wrapped at
 * spaces into lines of about 60 characters.
 */
using System;
using System.Text;

using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data;

using FTM.Shared;
using Resources = FTM.Media.Properties.Resources;
using TaldaTor.Shared;

namespace FTM.Media.Views.Helpers
{
	internal class ToolTipHelper
	{
		private const string FactSeparater = ": ";
		private const string RelationSeparater = " & ";
		private const string ToolTipToLong = "...";
		/// <summary>
		/// Length limit for the tooltip, with ToolTipToLong used as the marker for cut-off text.
		/// </summary>
		private const int MaxToolTipLength = 9000;

		/// <summary>
		/// Returns an empty string for null media; otherwise returns the wrapped description.
		/// </summary>
		internal static string GenerateToolTip(IMedia media)
		{
			string tooltip = string.Empty;

			if (media != null)
			{
				// The media item's own text always comes first; owner details follow only when the
				// media is IOwned.
				StringBuilder info = new StringBuilder(media.ToString());

				if (media is IOwned)
				{
					info.Append(Environment.NewLine);
					info.Append(Environment.NewLine);

					if ((media as IOwned).Owner is IPerson)
					{
						IPerson person = (media as IOwned).Owner as IPerson;
						info.Append(GlobalStrings.LinkedViaPerson);
						info.Append(Environment.NewLine);
						info.Append(person.Name.ToString());
					}
					else if ((media as IOwned).Owner is IRelationship)
					{
						IRelationship relationship = (media as IOwned).Owner as IRelationship;
						IPerson primary = relationship.Primary;
						IPerson secondary = relationship.Secondary;
						info.Append(GlobalStrings.LinkedViaRelationship);
						info.Append(Environment.NewLine);
						// Either partner may be missing. With both present the line reads "Primary
						// & Secondary"; with one present, only that name appears and no separator
						// is added.
						if (primary != null)
						{
							info.Append(primary.Name.ToString());
						}
						if (secondary != null)
						{
							if (primary != null)
							{
								info.Append(RelationSeparater);
							}
							info.Append(secondary.Name.ToString());
						}
					}
					else if ((media as IOwned).Owner is IPlace)
					{
						IPlace place = (media as IOwned).Owner as IPlace;
						info.Append(GlobalStrings.LinkedViaPlace);
						info.Append(Environment.NewLine);
						info.Append(place.Name.ToString());
					}
					else if ((media as IOwned).Owner is IFact)
					{
						IFact fact = (media as IOwned).Owner as IFact;
						// For a media item linked to a fact, the heading depends on who owns the
						// fact, and the line reads "type: fact".
						if ((fact as IOwned).Owner is IPerson)
						{
							info.Append(GlobalStrings.LinkedViaPersonFact);
							info.Append(Environment.NewLine);
							info.Append(fact.Type.ToString());
							info.Append(FactSeparater);
							info.Append(fact.ToString());
						}
						if ((fact as IOwned).Owner is IRelationship)
						{
							info.Append(GlobalStrings.LinkedViaPersonSharedFact);
							info.Append(Environment.NewLine);
							info.Append(fact.Type.ToString());
							info.Append(FactSeparater);
							info.Append(fact.ToString());
						}
						else if ((fact as IOwned).Owner is IPlace)
						{
							info.Append(GlobalStrings.LinkedViaPlaceFact);
							info.Append(Environment.NewLine);
							info.Append(fact.Type.ToString());
							info.Append(FactSeparater);
							info.Append(fact.ToString());
						}
					}
					else if ((media as IOwned).Owner is ICitation)
					{
						ICitation citation = (media as IOwned).Owner as ICitation;
						// Works on a clone so that turning off hyperlinks does not change the
						// shared default format used elsewhere.
						CitationFormatInfo format = (CitationFormatInfo)CitationFormatInfo.Default.Clone();
						format.Options &= ~RtfFormatInfo.FormatOptions.Hyperlink;
						info.Append(GlobalStrings.LinkedViaCitation);
						info.Append(Environment.NewLine);
						info.Append(citation.ToString(format));
					}
					else if ((media as IOwned).Owner is IMasterSource)
					{
						IMasterSource source = (media as IOwned).Owner as IMasterSource;
						info.Append(GlobalStrings.LinkedViaMasterSource);
						info.Append(Environment.NewLine);
						info.Append(source.ToString());
					}
				}

				if (tooltip.Length > MaxToolTipLength)
				{
					info.Append(tooltip.Substring(0, MaxToolTipLength));
					info.Append(ToolTipToLong);
				}

				tooltip = ChangeTooltipToMultiline(info.ToString());
		    }
			return tooltip;
		}

        /// <summary>
        /// Wraps text at spaces by greedy word fill. The text is split on single spaces, and each
        /// word is added with a trailing space. currentWidth marks where the current line starts,
        /// so owner.Length - currentWidth is the length of that line. If a line already holds 55
        /// characters and the next word has 8, then 63 is more than 60, so a "\n" is added first.
        /// Line breaks already in the text are not split points, so they count as characters of the
        /// current line.
        /// </summary>
        private static string ChangeTooltipToMultiline(string tooltip)
        {
            string owner = tooltip;

            if (!string.IsNullOrEmpty(tooltip))
            {
                // Change the tooltip to multiline if it is to long
                int targetWidth = 60;

                // Text of 60 characters or fewer, or text with no spaces, is returned unchanged.
                if (tooltip.Length > targetWidth)
                {
                    string[] splitNames = tooltip.Split(' ');

                    if (splitNames.Length > 1)
                    {
                        int currentWidth = 0;
                        owner = "";

                        for (int index = 0; index < splitNames.Length; index++)
                        {
                            if ((owner.Length - currentWidth + splitNames[index].Length) <= targetWidth)
                            {
                                owner = owner + splitNames[index] + " ";
                            }
                            else
                            {
                                owner = owner + "\n";
                                currentWidth = owner.Length;
                                owner = owner + splitNames[index] + " ";
                            }
                        }
                    }
                }
            }
            return owner;
        }
	}
}
