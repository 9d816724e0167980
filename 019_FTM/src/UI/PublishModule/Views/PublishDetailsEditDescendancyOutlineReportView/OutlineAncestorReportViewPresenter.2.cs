/*
 * Presenter for the direct-ancestor outline report. UI handlers write into the report options, and
 * changing the root person or the generation count rebuilds the ancestor list those options hold.
 * LoadAncestors walks parents recursively from the root, sorts the result by name, and can refresh
 * the title and the view. The chosen ancestor is then picked from that list by index, and
 * ResetReportTitle names both the root and that ancestor.
 */
using System;
using System.Windows.Forms;
using Library;
using Sync.Data;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.DataItems;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;
using Microsoft.Practices.CompositeUI.EventBroker;
using FtmData = FTM.Data.DB;
using DialogResult = System.Windows.Forms.DialogResult;


namespace FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView
{
    public sealed class OutlineAncestorReportViewPresenter : BasePublishDetailsEditReportViewPresenter
    {
        /// <summary>
        /// Casts on every read, so an options object of any other type throws InvalidCastException
        /// here.
        /// </summary>
        private OutlineAncestorReportOptions _oaro { get { return (OutlineAncestorReportOptions)_reportOptions; }}

        #region Constructors

        public OutlineAncestorReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // The three report fields set here are inherited; InitReport later replaces only
            // _report.
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.DirectAncestorOutline, dbManager);
            _reportDoc = new OutlineAncestorReportDocument(_reportOptions, _dbManager);
            _report = new OutlineAncestorReport();
        }

        #endregion

        #region - Methods -

        #region Event Handlers

        /// <summary>
        /// The (int) cast drops any fraction, so 3.7 becomes 3. The list is rebuilt at once, but
        /// the title is not reset.
        /// </summary>
        public void GenerationsChanged(decimal value)
        {
            _oaro.NumGenerations = (int)value;
            LoadAncestors(true, false);
        }

        /// <summary>
        /// Starts from an empty list each time, so people from an earlier root or depth do not
        /// linger.
        /// </summary>
        public void LoadAncestors(bool updateUI, bool resetTitle)
        {
            _oaro.AncestorList = new System.Collections.Generic.List<IPerson>();
            GetAncestors(_oaro.RootPerson, 1);
            PersonNameComparer pNameComparer = new PersonNameComparer("LFM");
            // "LFM" is passed as it stands to the comparer that orders the names.
            _oaro.AncestorList.Sort(pNameComparer.Compare);
            if (resetTitle)
            {
                ResetReportTitle();
            }
            if (updateUI)
            {
                View.UpdateUI(_oaro);
            }
        }

        /// <summary>
        /// Level 1 is the root. With NumGenerations 2, the root and its parents are added; the
        /// parents sit at level 2, and 2 &lt; 2 is false, so grandparents are not visited. With
        /// NumGenerations 1, only the root is added.
        /// </summary>
        private void GetAncestors(IPerson person, int level)
        {
            // Keeps the list free of duplicates when one person is reached by more than one path,
            // though the walk still continues into that person's parents again.
            if (!_oaro.AncestorList.Contains(person))
            {
                _oaro.AncestorList.Add(person);
            }

            foreach (IRelationship parents in person.GetParents())
            {
                if (parents != null)
                {
                    if (level < _oaro.NumGenerations)
                    {
                        if (parents.Primary != null)
                        {
                            GetAncestors(parents.Primary, level + 1);
                        }
                        if (parents.Secondary != null)
                        {
                            GetAncestors(parents.Secondary, level + 1);
                        }
                    }
                }
            }
        }

        public void IncludeNumbersChanged(bool isChecked)
        {
            _oaro.IncludeGenNumber = isChecked; 
        }

        /// <summary>
        /// Returns true only when the text differs under a case-sensitive, culture-aware
        /// comparison, so the caller can tell whether anything changed.
        /// </summary>
        public bool IndentCharChanged(string text)
        {
            bool changed = false;
            if (String.Compare(_oaro.IndentCharacter, text, false) != 0)
            {
                _oaro.IndentCharacter = text;
                changed = true;
            }
            return changed;
        }

        public void StartingGenerationChanged(decimal value)
        {
            _oaro.StartingGenerationNumber = (int)value;
        }
        public void IncludeSpousesChanged(bool isChecked)
        {
            _oaro.IncludeSpouses = isChecked;
        }

        public void IncludeChildrenChanged(bool isChecked)
        {
            _oaro.IncludeChildren = isChecked;
        }

        public void IncludeBMDChanged(bool isChecked)
        {
            _oaro.IncludeBirthDeathInfo = isChecked;
        }
        #endregion

        public override void InitReport()
        {
            _report = new OutlineAncestorReport();
        }

        public void HandleNumIndentCharsChanged(decimal numChars)
        {
            _oaro.NumberOfCharactersPerIndent = (int)numChars;
        }

        public void HandleNumBlankLinesChanged(decimal numBlankLines)
        {
            _oaro.NumberOfBlanksLinesBetweenIndividuals = (int)numBlankLines;
        }

        /// <summary>
        /// Index 0 stands for no chosen ancestor, and other indices are offset by one into
        /// AncestorList, so index 3 selects AncestorList[2]. The indices therefore depend on the
        /// list order that LoadAncestors produced.
        /// </summary>
        public void HandleAncestorChanged(int index, bool resetTitle)
        {
            _oaro.AncestorID = (index == 0) ? (PersonID)(string)null : (_oaro.AncestorList[index - 1]).ID;
            if (resetTitle)
            {
                ResetReportTitle();
            }
        }

        /// <summary>
        /// Falls back to the base title when no ancestor is chosen. Otherwise both names are
        /// formatted with name options taken from the included items.
        /// </summary>
        public void ResetReportTitle()
        {
            if (_oaro.AncestorID == PersonID.None)
            {
                base.ResetReportTitle();
                return;
            }
            IPerson ancestor = _dbManager.People.Get(_oaro.AncestorID);
            var rootName = ReportUtils.FormatPersonName(_oaro.RootPerson, ReportUtils.GetNameOptions(_oaro.ItemsToIncludeOptions.IncludedItemsList));
            var ancestorName = ReportUtils.FormatPersonName(ancestor, ReportUtils.GetNameOptions(_oaro.ItemsToIncludeOptions.IncludedItemsList));
            ReportTitle = string.Format(GlobalStrings.DirectAncestorChartFor, rootName, ancestorName);
        }

        /// <summary>
        /// Runs on the UI thread. The base handler runs first, then the new root triggers a full
        /// reload with a title reset.
        /// </summary>
        [EventSubscription("PersonSelected", ThreadOption.UserInterface)]
        public void OnPersonSelected(object sender, FTM.Shared.EventArgs<Tuple<IPerson, bool>> e)
        {
            base.OnPersonSelected(sender, e);
            
            _oaro.RootPerson = e.Data.Item1;
            LoadAncestors(true, true);
        }

        /// <summary>
        /// The chosen fonts are copied back only on OK, so cancelling leaves the options unchanged;
        /// the dialog is disposed either way.
        /// </summary>
        public override DialogResult LaunchFontsDialog()
        {
            DialogResult result;
            using (Dialogs.FontDialog dialog = new Dialogs.FontDialog(_reportOptions.FontOptions, PublicationCategory.Descendancy, HandleAddFontItemToFormat))
            {
                result = dialog.ShowDialog();
                if (DialogResult.OK == result)
                {
                    _reportOptions.FontOptions.Set(dialog.Options);
                }
            }
            return result;
        }

        /// <summary>
        /// Offers every text type except marriage dates.
        /// </summary>
        private static bool HandleAddFontItemToFormat(TextType texttype)
        {
            return (texttype != TextType.MarriageDate);
        }
        #endregion
    }
}
