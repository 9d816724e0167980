/*
 * Presents the outline descendant report. Each setting change from the view is written into
 * OutlineDescendantReportOptions. A person-selected event sets the root person, rebuilds the
 * name-sorted descendant list and resets the title. Children are followed only when the kinship
 * manager, asked about the root person and that child, reports a descendant. The view's descendant
 * choice is an index into the list, offset by one leading "none" entry.
 */
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView
{
	public sealed class OutlineDescendantReportViewPresenter : TypedPublishDetailsEditReportViewPresenter<OutlineDescendantReportOptions>
	{
		/// <summary>
		/// Taken from the data service at construction and used for every kinship check during the
		/// descendant walk.
		/// </summary>
		private IKinshipManager kinshipMgr;

		#region Constructor
		public OutlineDescendantReportViewPresenter(IDataService dbManager)
			: base(dbManager)
		{
			kinshipMgr = dbManager.Kinship;

			// The cast throws if the stored preferred options are not
			// OutlineDescendantReportOptions.
			ReportOptions = (OutlineDescendantReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.OutlineDescendant, dbManager);

			SetReportObject(new OutlineDescendantReportWrapper());
		}
		#endregion
		#region Presentation Logic
		public void GenerationsChanged(decimal value)
		{
			var options = ReportOptions;
			if (null != options)
			{
				// The decimal is truncated before the list is rebuilt; the title is kept.
				options.NumGenerations = (int)value;
				LoadDescendants(true, false);
			}
		}

		public void LoadDescendants(bool updateUI, bool resetTitle)
		{
			var options = ReportOptions;
			if (null != options)
			{
				// Replaces the list so no entries from an earlier root or depth remain.
				options.DescendantList =
					new System.Collections.Generic.List<IPerson>();
				GetDescendants(options.RootPerson, 1);

				PersonNameComparer pnc = new PersonNameComparer("LFM");
				options.DescendantList.Sort(pnc.Compare);

				if (resetTitle)
					ResetReportTitle();
			}

			// The view is updated even when the options are null, and it then receives null.
			if (updateUI)
				View.UpdateUI(options);
		}
		/// <summary>
		/// Recursion stops once level reaches NumGenerations. With NumGenerations 2, the root (1)
		/// and its children (2) are added but grandchildren are not. A person reached twice is
		/// listed once but walked again.
		/// </summary>
		private void GetDescendants(IPerson person, int level)
		{
			var options = ReportOptions;
			if (null != options)
			{
				if (!options.DescendantList.Contains(person))
					options.DescendantList.Add(person);

				// The cast throws if the person is not an FtmPerson.
				foreach (var relation in ((FTM.Data.FtmPerson)person).GetSortedRelationships())
				{
					if (relation != null && level < options.NumGenerations)
					{
						foreach (var child in relation.GetChildren(true))
						{
							if (child != null)
							{
								// Kinship is always measured from the root person, not from the
								// current parent, so a child whose kinship to the root is not a
								// descendant is neither listed nor walked.
								IKinship kin = kinshipMgr.CalculateKinship(options.RootPerson.ID, child.Person.ID);
								if (kinshipMgr.IsDescendant(kin))
									GetDescendants(child.Person, level + 1);
							}
						}
					}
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
		public void HandleDescendantChanged(int index, bool resetTitle)
		{
			var options = ReportOptions;
			// Index 0 is the leading "none" entry and clears the descendant; index n picks
			// DescendantList[n - 1], which matches the sorted order.
			options.DescendantID = 0 == index ? (PersonID)(string)null : options.DescendantList[index - 1].ID;
			if (resetTitle)
				ResetReportTitle();
		}

		public void ResetReportTitle()
		{
			var options = ReportOptions;
			// The title falls back to the base rule when no descendant is chosen.
			if (options.DescendantID == PersonID.None)
			{
				// Without a descendent, do the generic thing
				base.ResetReportTitle();
				return;
			}

			// Reset title with root and descendent names
			IPerson directDesc = _dbManager.People.Get(options.DescendantID);
			// Both names follow the name format from the current items-to-include list.
			string rootname = ReportUtils.FormatPersonName(options.RootPerson, ReportUtils.GetNameOptions(options.ItemsToIncludeOptions.IncludedItemsList));
			string descname = ReportUtils.FormatPersonName(directDesc, ReportUtils.GetNameOptions(options.ItemsToIncludeOptions.IncludedItemsList));
			ReportTitle = string.Format(GlobalStrings.DirectDescendantChartFor, rootname, descname);
		}

		/// <summary>
		/// Runs on the UI thread. The base handling comes first, then the new root rebuilds the
		/// list, refreshes the view and resets the title.
		/// </summary>
		[EventSubscription("PersonSelected", ThreadOption.UserInterface)]
		public void OnPersonSelected(object sender, FTM.Shared.EventArgs<Tuple<IPerson, bool>> e)
		{
			base.OnPersonSelected(sender, e);
			ReportOptions.RootPerson = e.Data.Item1;
			LoadDescendants(true, true);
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
			// Returns false only for the report title text type.
			return !(TextType.Report_Title == texttype);
		}
		#endregion
	}
}
