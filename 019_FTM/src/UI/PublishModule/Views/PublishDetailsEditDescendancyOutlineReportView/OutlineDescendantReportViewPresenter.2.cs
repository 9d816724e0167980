/*
 * Presenter for the direct-descendant outline report. Handlers write into the report options, and
 * changing the root or the generation count rebuilds the descendant list by walking relationships
 * and children downward from the root. A child is followed only when the kinship manager, fetched
 * once in the constructor, classes it as a descendant of the root. The chosen descendant is picked
 * from the sorted list by index and used in the title. Some handlers test the options type with as
 * and do nothing on a mismatch, while others cast directly and throw InvalidCastException instead.
 */
using System;
using System.Windows.Forms;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

using FTM.Shared;
using FTM.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.UI.PublishModule.Utilities;
using Microsoft.Practices.CompositeUI.EventBroker;
using FtmData = FTM.Data;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView
{
    public sealed class OutlineDescendantReportViewPresenter : BasePublishDetailsEditReportViewPresenter
    {
        /// <summary>
        /// Taken from the data service at construction and used for every kinship check during the
        /// walk.
        /// </summary>
        private IKinshipManager kinshipMgr;

        #region Constructors

        public OutlineDescendantReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.DirectDescendantOutline, dbManager);
            _reportDoc = new OutlineDescendantReportDocument(_reportOptions, _dbManager);
            _report = new OutlineDescendantReport();
            kinshipMgr = dbManager.Kinship;
        }

        #endregion

        #region - Methods -

        #region Event Handlers

        /// <summary>
        /// When the options are not OutlineDescendantReportOptions, the value is dropped and no
        /// reload happens. Otherwise the (int) cast drops any fraction.
        /// </summary>
        public void GenerationsChanged(decimal value)
        {
            var r = _reportOptions as OutlineDescendantReportOptions;
            if (r != null)
            {
                r.NumGenerations = (int)value;
                LoadDescendants(true, false);
            }
        }

        /// <summary>
        /// Rebuilds the list from empty on each call, then sorts it by name. Title and view updates
        /// are optional, so GenerationsChanged can refresh the list without renaming the report.
        /// </summary>
        public void LoadDescendants(bool updateUI, bool resetTitle)
        {
            var r = _reportOptions as OutlineDescendantReportOptions;
            if (r != null)
            {
                r.DescendantList = new System.Collections.Generic.List<IPerson>();
                GetDescendants(r.RootPerson, 1);
                PersonNameComparer pNameComparer = new PersonNameComparer("LFM");
                r.DescendantList.Sort(pNameComparer.Compare);
                if (resetTitle)
                {
                    ResetReportTitle();
                }
            }

            // View.UpdateUI runs whenever updateUI is set, whether or not the options had the
            // expected type.
            if (updateUI)
            {
                View.UpdateUI(r);
            }
        }

        /// <summary>
        /// Level 1 is the root, and children are visited only while level &lt; NumGenerations. With
        /// NumGenerations 3, the walk reaches grandchildren at level 3 and stops there.
        /// </summary>
        private void GetDescendants(IPerson person, int level)
        {
            var r = _reportOptions as OutlineDescendantReportOptions;
            if (r != null)
            {
                // A person already in the list is not added again, but their relationships are
                // still walked again.
                if (!r.DescendantList.Contains(person))
                {
                    r.DescendantList.Add(person);
                }
                // Casts person to the concrete FtmPerson type to get its relationships in sorted
                // order; any other IPerson implementation throws InvalidCastException.
                foreach (IRelationship child in ((FtmData.FtmPerson)person).GetSortedRelationships())
                {
                    if (child != null)
                    {
                        if (level < r.NumGenerations)
                        {
                            foreach (IChild c in child.GetChildren(true))
                            {
                                if (c != null)
                                {
                                    // Kinship is measured from the root rather than from the
                                    // current person, so each child is checked against the
                                    // report's starting person before the walk descends into it.
                                    IKinship kin = kinshipMgr.CalculateKinship(r.RootPerson.ID, c.Person.ID); 
                                    if (kinshipMgr.IsDescendant(kin))
                                    {
                                        GetDescendants(c.Person, level + 1);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void IncludeNumbersChanged(bool isChecked)
        {
            ((OutlineDescendantReportOptions)_reportOptions).IncludeGenNumber = isChecked;
        }

        /// <summary>
        /// Returns true only when the text differs under a case-sensitive, culture-aware
        /// comparison, and stores the new text only in that case.
        /// </summary>
        public bool IndentCharChanged(string text)
        {
            bool changed = false;
            var r = (OutlineDescendantReportOptions)_reportOptions;
            if (String.Compare(r.IndentCharacter, text, false) != 0)
            {
                r.IndentCharacter = text;
                changed = true;
            }
            return changed;
        }

        public void StartingGenerationChanged(decimal value)
        {
            ((OutlineDescendantReportOptions) _reportOptions).StartingGenerationNumber = (int) value;
        }
        public void IncludeSpousesChanged(bool isChecked)
        {
            ((OutlineDescendantReportOptions)_reportOptions).IncludeSpouses = isChecked;
        }

        public void IncludeBMDChanged(bool isChecked)
        {
            ((OutlineDescendantReportOptions)_reportOptions).IncludeBirthDeathInfo = isChecked;
        }
        #endregion

        public override void InitReport()
        {
            _report = new OutlineDescendantReport();
        }

        public void HandleNumIndentCharsChanged(decimal numChars)
        {
            ((OutlineDescendantReportOptions)_reportOptions).NumberOfCharactersPerIndent = (int)numChars;
        }

        public void HandleNumBlankLinesChanged(decimal numBlankLines)
        {
            ((OutlineDescendantReportOptions)_reportOptions).NumberOfBlanksLinesBetweenIndividuals = (int)numBlankLines;
        }

        /// <summary>
        /// Index 0 means no chosen descendant, and other indices are offset by one into
        /// DescendantList, so index 1 selects DescendantList[0].
        /// </summary>
        public void HandleDescendantChanged(int index, bool resetTitle)
        {
            var r = (OutlineDescendantReportOptions)_reportOptions;
            r.DescendantID = (index == 0) ? (PersonID)(string)null : (r.DescendantList[index - 1]).ID;
            if (resetTitle)
            {
                ResetReportTitle();
            }
        }

        /// <summary>
        /// Uses the base title when no descendant is chosen. Otherwise it formats the root and
        /// descendant names with the same name options.
        /// </summary>
        public void ResetReportTitle()
        {
            var r = (OutlineDescendantReportOptions)_reportOptions;
            if (r.DescendantID == PersonID.None)
            {
                base.ResetReportTitle();
            }
            else
            {
                IPerson desc = _dbManager.People.Get(r.DescendantID);
                var rootName = ReportUtils.FormatPersonName(r.RootPerson, ReportUtils.GetNameOptions(r.ItemsToIncludeOptions.IncludedItemsList));
                var descName = ReportUtils.FormatPersonName(desc, ReportUtils.GetNameOptions(r.ItemsToIncludeOptions.IncludedItemsList));
                ReportTitle = string.Format(GlobalStrings.DirectDescendantChartFor, rootName, descName);
            }
        }

        /// <summary>
        /// Runs on the UI thread. The base handler runs first, then the root is replaced and the
        /// list is reloaded with a title reset.
        /// </summary>
        [EventSubscription("PersonSelected", ThreadOption.UserInterface)]
        public void OnPersonSelected(object sender, FTM.Shared.EventArgs<Tuple<IPerson, bool>> e)
        {
            base.OnPersonSelected(sender, e);
            
            ((OutlineDescendantReportOptions)_reportOptions).RootPerson = e.Data.Item1;
            LoadDescendants(true, true);
        }

        /// <summary>
        /// The chosen fonts are copied back only on OK, and the dialog is disposed either way.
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
