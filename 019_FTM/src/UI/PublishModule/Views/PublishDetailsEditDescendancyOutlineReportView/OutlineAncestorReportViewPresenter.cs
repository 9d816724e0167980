/*
 * Presents the outline ancestor report. Each setting change from the view is written into
 * OutlineAncestorReportOptions. A person-selected event sets the root person, rebuilds the
 * name-sorted ancestor list and resets the title. The view's ancestor choice is an index into that
 * list, offset by one leading "none" entry, and that index drives the report title.
 */
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView
{
	public sealed class OutlineAncestorReportViewPresenter : TypedPublishDetailsEditReportViewPresenter<OutlineAncestorReportOptions>
	{
		#region Constructor
		public OutlineAncestorReportViewPresenter(IDataService dbManager)
			: base(dbManager)
		{
			// The cast throws if the stored preferred options are not
			// OutlineAncestorReportOptions.
			ReportOptions = (OutlineAncestorReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.OutlineAncestor, dbManager);

			SetReportObject(new OutlineAncestorReportWrapper());
		}
		#endregion
		#region Presentation Logic
		public void GenerationsChanged(decimal value)
		{
			// The decimal is truncated, e.g. 4.9 becomes 4. The list is then rebuilt because its
			// depth depends on this value, but the title is kept.
			ReportOptions.NumGenerations = (int)value;
			LoadAncestors(true, false);
		}
		/// <summary>
		/// Replaces the ancestor list rather than editing it, so earlier entries from another root
		/// or depth never remain.
		/// </summary>
		public void LoadAncestors(bool updateUI, bool resetTitle)
		{
			var options = ReportOptions;

			options.AncestorList = new System.Collections.Generic.List<IPerson>();
			// The root person counts as level 1 and is included in the list.
			GetAncestors(options.RootPerson, 1);

			PersonNameComparer pnc = new PersonNameComparer("LFM");
			// After sorting, the list order is the order shown in the view, which
			// HandleAncestorChanged relies on.
			options.AncestorList.Sort(pnc.Compare);

			if (resetTitle)
				ResetReportTitle();
			if (updateUI)
				View.UpdateUI(options);
		}
		/// <summary>
		/// Depth-first walk through both parents of each parent relationship while level is below
		/// NumGenerations. With NumGenerations 3, the root (1), parents (2) and grandparents (3)
		/// are added and recursion stops there. A person reached by two paths is added once but
		/// walked again each time.
		/// </summary>
		private void GetAncestors(IPerson person, int level)
		{
			var options = ReportOptions;

			if (!options.AncestorList.Contains(person))
				options.AncestorList.Add(person);
			foreach (var relation in person.GetParents())
			{
				if (relation != null && level < options.NumGenerations)
				{
					if (relation.Primary != null)
						GetAncestors(relation.Primary, level + 1);
					if (relation.Secondary != null)
						GetAncestors(relation.Secondary, level + 1);
				}
			}
		}
		public void IncludeNumbersChanged(bool isChecked)
		{
			ReportOptions.IncludeGenNumber = isChecked;
		}
		public bool IndentCharChanged(string text)
		{
			bool changed = false;

			var options = ReportOptions;
			// Case-sensitive, culture-aware comparison. Returns true only when the stored
			// character actually changed.
			if (string.Compare(options.IndentCharacter, text, false) != 0)
			{
				options.IndentCharacter = text;
				changed = true;
			}

			return changed;
		}
		public void StartingGenerationChanged(decimal value)
		{
			ReportOptions.StartingGenerationNumber = (int)value;
		}
		public void IncludeSpousesChanged(bool isChecked)
		{
			ReportOptions.IncludeSpouses = isChecked;
		}
		public void IncludeChildrenChanged(bool isChecked)
		{
			ReportOptions.IncludeChildren = isChecked;
		}
		public void IncludeBMDChanged(bool isChecked)
		{
			ReportOptions.IncludeBirthDeathInfo = isChecked;
		}
		public void HandleNumIndentCharsChanged(decimal numChars)
		{
			ReportOptions.NumberOfCharactersPerIndent = (int)numChars;
		}
		public void HandleNumBlankLinesChanged(decimal numBlankLines)
		{
			ReportOptions.NumberOfBlanksLinesBetweenIndividuals = (int)numBlankLines;
		}
		public void HandleAncestorChanged(int index, bool resetTitle)
		{
			// Index 0 is the leading "none" entry and clears the ancestor; index n picks
			// AncestorList[n - 1].
			ReportOptions.AncestorID = 0 == index ? (PersonID)(string)null : ReportOptions.AncestorList[index - 1].ID;
			if (resetTitle)
				ResetReportTitle();
		}
		public void ResetReportTitle()
		{
			// The title falls back to the base rule when no ancestor is chosen; otherwise it names
			// both the root and the chosen ancestor.
			if (ReportOptions.AncestorID == PersonID.None)
			{
				// Without an ancestor, do the generic thing
				base.ResetReportTitle();
				return;
			}

			// Reset title with root and Ancestor names
			IPerson directAncestor = _dbManager.People.Get(ReportOptions.AncestorID);
			// Both names follow the name format from the current items-to-include list.
			string rootname = ReportUtils.FormatPersonName(ReportOptions.RootPerson, ReportUtils.GetNameOptions(ReportOptions.ItemsToIncludeOptions.IncludedItemsList));
			string ancestorName = ReportUtils.FormatPersonName(directAncestor, ReportUtils.GetNameOptions(ReportOptions.ItemsToIncludeOptions.IncludedItemsList));
			ReportTitle = string.Format(GlobalStrings.DirectAncestorChartFor, rootname, ancestorName);
		}

		/// <summary>
		/// Runs on the UI thread. The base handling comes first, then the new root rebuilds the
		/// list, refreshes the view and resets the title.
		/// </summary>
		[EventSubscription("PersonSelected", ThreadOption.UserInterface)]
		public void OnPersonSelected(object sender, FTM.Shared.EventArgs<System.Tuple<IPerson, bool>> e)
		{
			base.OnPersonSelected(sender, e);
			ReportOptions.RootPerson = e.Data.Item1;
			LoadAncestors(true, true);
		}
		public override DialogResult LaunchFontsDialog()
		{
			// Font options are copied back only on OK.
			using (Dialogs.FontDialog dialog = new Dialogs.FontDialog(ReportOptions.FontOptions, PublicationCategory.IndividualPublication, HandleAddFontItemToFormat))
			{
				DialogResult result = dialog.ShowDialog();
				if (DialogResult.OK == result)
					ReportOptions.FontOptions.Set(dialog.Options);

				return result;
			}
		}
		private static bool HandleAddFontItemToFormat(TextType texttype)
		{
			// Returns false only for the report title text type, so that type is the one the font
			// dialog won't add to the format.
			return !(TextType.Report_Title == texttype);
		}
		#endregion
	}
}
