using System;
using System.Collections.Generic;
using System.Windows.Forms;

using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;

using FTM.Shared;
using FTM.Shared.Commands;
using FTM.UI.Common;
using FTM.Shared.Containers;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Containers;
using FTM.Charting.Shared.Models;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.PublishModule.Utilities
{
    /// <summary>
    /// A Utility class for charts...
    /// </summary>
    public static class ChartUtilities
    {

        /// <summary>
        /// This method is used by the chart factory to publish the selected persons to delete from file.
        /// </summary>
        /// <param name="sender">The object that is sending the event</param>
        /// <param name="args">Additional parms sent by the event (e.g. underlying people for a person block graph)</param>
        /// <param name="graph">The chart sending the event</param>
        /// <param name="workItem">The workItem to publish on</param>
        public static void OnDeleteFromFileSelectedPersons(object sender, StringDictionaryEventArgs args, PersonPRGraph graph, WorkItem workItem)
        {
            // The single-chart overload wraps the chart in a one-item list so the multi-chart
            // overload holds all of the logic.
            IList<PersonPRGraph> graphs = new List<PersonPRGraph>();
            graphs.Add(graph);
            OnDeleteFromFileSelectedPersons(sender, args, graphs, workItem);
        }

        /// <summary>
        /// This method is used by the chart factory to publish the selected persons to delete from file.
        /// </summary>
        /// <param name="sender">The object that is sending the event</param>
        /// <param name="args">Additional parms sent by the event (e.g. underlying people for a person block graph)</param>
        /// <param name="graphs">The charts sending the event</param>
        /// <param name="workItem">The workItem to publish on</param>
        public static void OnDeleteFromFileSelectedPersons(object sender, StringDictionaryEventArgs args, IList<PersonPRGraph> graphs, WorkItem workItem)
        {
            // Unique selection across all charts, so a person shown in several charts is offered
            // and deleted only once. An empty selection ends here with no dialog.
            IList<IPerson> people = PersonPRGraph.GetUniqueSelectedPersons(graphs);
            if (people.Count > 0)
            {
                IDataService dataService = workItem.Services.Get<IDataService>();

                DeleteSelectedPersonsDialog dialog = new DeleteSelectedPersonsDialog(dataService, workItem, people);
                // The dialog lets the user narrow the list; anything but OK cancels the whole
                // delete.
                if (dialog.ShowDialog(FTMApplicationContext.Instance.MainForm) == DialogResult.OK)
                {
                    // The dialog's result replaces the chart selection, so only the people left
                    // checked are deleted.
                    people = dialog.SelectedPersons();

                    if (people != null && people.Count > 0)
                    {
                        // Button2 (No) is the default so a stray Enter does not confirm an
                        // irreversible delete.
                        if (MessageBox.Show(GlobalStrings.WarningAreYouSureYouWantToDeletePersonsFromYourFile,
                                            GlobalStrings.DeleteFromFileWarning,
                                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            // Don't allow undo/redo on this in case it results in broken data
                            using (new CommandIrreversible())
                            {
                                // Make sure the user is not trying to delete all the people in the
                                // whole file. If they are, show an error and remove the home person
                                // from the list of persons to delete.
                                CheckIfRemovingEveryone(people, dataService);
                                // The delete command reads its targets from root state, so this
                                // list must be in place before Execute runs.
                                workItem.RootWorkItem.State["SelectedPersons"] = people;
                                workItem.Commands["DeleteSelectedPersons"].Execute();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares counts only: if the selection is as large as the whole file, the home person is
        /// taken out so at least one person remains. With 5 people in the file and 5 selected, 4
        /// are deleted. If the home person is not in the list nothing is removed and no message
        /// shows.
        /// </summary>
        private static void CheckIfRemovingEveryone(IList<IPerson> selectedPersons, IDataService dataManager)
        {
            {
                // If the number of selected persons matches the number of
                // people in the file, then we are trying to completely
                // delete all stuff in that file. Stop the user and explain.
                if (selectedPersons.Count == dataManager.People.Count)
                {
                    // The home person is the one always kept, so it is the one removed from the
                    // list.
                    PersonID homePersonID = dataManager.HomePerson;

                    // We need to remove the home person, since this would be
                    // trying to delete everything in the file.
                    IPerson personToRemove = null;
                    for (int i = 0; i < selectedPersons.Count; i++)
                    {
                        if (selectedPersons[i].ID.Equals(homePersonID))
                        {
                            personToRemove = selectedPersons[i];
                            // Only the first match is removed; the list is expected to be unique.
                            break;
                        }
                    }

                    if (personToRemove != null)
                    {
                        // This changes the caller's list in place, which is the same list then
                        // handed to the delete command.
                        selectedPersons.Remove(personToRemove);

                        MessageBox.Show(GlobalStrings.YouCannotDeleteTheLastPersonInYourTree,
                                        GlobalStrings.CannotDeleteLastPerson,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        /// This method is used by the chart factory to publish all persons to delete from file.
        /// </summary>
        /// <param name="sender">The object that is sending the event</param>
        /// <param name="args">Additional parms sent by the event (e.g. underlying people for a person block graph)</param>
        /// <param name="graph">The chart sending the event</param>
        /// <param name="workItem">The workItem to publish on</param>
        public static void OnDeleteFromFileAllPersonsInChart(object sender, StringDictionaryEventArgs args, PersonPRGraph graph, WorkItem workItem)
        {
            // Wraps the single chart in a list and defers to the multi-chart overload.
            IList<PersonPRGraph> graphs = new List<PersonPRGraph>();
            graphs.Add(graph);
            OnDeleteFromFileAllPersonsInChart(sender, args, graphs, workItem);
        }

        /// <summary>
        /// This method is used by the chart factory to publish all persons to delete from file.
        /// </summary>
        /// <param name="sender">The object that is sending the event</param>
        /// <param name="args">Additional parms sent by the event (e.g. underlying people for a person block graph)</param>
        /// <param name="graphs">The charts sending the event</param>
        /// <param name="workItem">The workItem to publish on</param>
        public static void OnDeleteFromFileAllPersonsInChart(object sender, StringDictionaryEventArgs args, IList<PersonPRGraph> graphs, WorkItem workItem)
        {
            // Every unique person in the charts, not just the selected ones, is offered for
            // deletion.
            IList<IPerson> people = PersonPRGraph.GetUniquePersons(graphs);
            if (people.Count > 0)
            {
                IDataService dataService = workItem.Services.Get<IDataService>();

                DeleteSelectedPersonsDialog dialog = new DeleteSelectedPersonsDialog(dataService, workItem, people);
                if (dialog.ShowDialog(FTMApplicationContext.Instance.MainForm) == DialogResult.OK)
                {
                    // Only the people the user keeps checked in the dialog go on to deletion.
                    people = dialog.SelectedPersons();

                    if (people != null && people.Count > 0)
                    {
                        // Button2 (No) is the default, as in the selected-persons path.
                        if (MessageBox.Show("Warning! Are you sure you want to delete persons from your file? The deletion can not be canceled or undone!",
                                            "Delete from File WARNING",
                                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            // Don't allow undo/redo on this in case it results in broken data
                            using (new CommandIrreversible())
                            {
                                // Make sure the user is not trying to delete all the people in the
                                // whole file. If they are, show an error and remove the home person
                                // from the list of persons to delete.
                                CheckIfRemovingEveryone(people, dataService);

                                // Set after the home-person check so the command never sees the
                                // unfiltered list.
                                workItem.RootWorkItem.State["SelectedPersons"] = people;
                                workItem.Commands["DeleteSelectedPersons"].Execute();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is used by the chart factory to publish the selected persons to export to gedcom file.
        /// </summary>
        /// <param name="sender">The object that is sending the event</param>
        /// <param name="args">Additional parms sent by the event (e.g. underlying people for a person block graph)</param>
        /// <param name="graph">The chart sending the event</param>
        /// <param name="workItem">The workItem to publish on</param>
        public static void OnExportSelectedPersons(object sender, StringDictionaryEventArgs args, PersonPRGraph graph, WorkItem workItem)
        {
            // Wraps the single chart in a list and defers to the multi-chart overload.
            IList<PersonPRGraph> graphs = new List<PersonPRGraph>();
            graphs.Add(graph);
            OnExportSelectedPersons(sender, args, graphs, workItem);
        }

        /// <summary>
        /// This method is used by the chart factory to publish the selected persons to export to gedcom file.
        /// </summary>
        /// <param name="sender">The object that is sending the event</param>
        /// <param name="args">Additional parms sent by the event (e.g. underlying people for a person block graph)</param>
        /// <param name="graphs">The charts sending the event</param>
        /// <param name="workItem">The workItem to publish on</param>
        public static void OnExportSelectedPersons(object sender, StringDictionaryEventArgs args, IList<PersonPRGraph> graphs, WorkItem workItem)
        {
            // Nothing is exported when no person is selected.
            IList<IPerson> people = PersonPRGraph.GetUniqueSelectedPersons(graphs);
            if (people.Count > 0)
            {
                // Don't allow undo/redo on this in case it results in broken data
                using (new CommandIrreversible())
                {
                    // The export command takes the people to write from root state rather than
                    // from a parameter.
                    workItem.RootWorkItem.State["SelectedPersons"] = people;
                    workItem.Commands["FileExport"].Execute();
                }
            }
        }

        /// <summary>
        /// This method is used by the chart factory to publish the all persons to export to gedcom file.
        /// </summary>
        /// <param name="sender">The object that is sending the event</param>
        /// <param name="args">Additional parms sent by the event (e.g. underlying people for a person block graph)</param>
        /// <param name="graph">The chart sending the event</param>
        /// <param name="workItem">The workItem to publish on</param>
        public static void OnExportAllPersonsInChart(object sender, StringDictionaryEventArgs args, PersonPRGraph graph, WorkItem workItem)
        {
            // Wraps the single chart in a list and defers to the multi-chart overload.
            IList<PersonPRGraph> graphs = new List<PersonPRGraph>();
            graphs.Add(graph);
            OnExportAllPersonsInChart(sender, args, graphs, workItem);
        }

        /// <summary>
        /// This method is used by the chart factory to publish the all persons to export to gedcom file.
        /// </summary>
        /// <param name="sender">The object that is sending the event</param>
        /// <param name="args">Additional parms sent by the event (e.g. underlying people for a person block graph)</param>
        /// <param name="graphs">The charts sending the event</param>
        /// <param name="workItem">The workItem to publish on</param>
        public static void OnExportAllPersonsInChart(object sender, StringDictionaryEventArgs args, IList<PersonPRGraph> graphs, WorkItem workItem)
        {
            // Exports every unique person shown in the charts, selected or not.
            IList<IPerson> people = PersonPRGraph.GetUniquePersons(graphs);
            if (people.Count > 0)
            {
                // Don't allow undo/redo on this in case it results in broken data
                using (new CommandIrreversible())
                {
                    workItem.RootWorkItem.State["SelectedPersons"] = people;
                    workItem.Commands["FileExport"].Execute();
                }
            }
        }

        /// <summary>
        /// Show the standard FindMedia dialog, and return an IMedia
        /// object.
        /// </summary>
        /// <param name="workItem">the workItem publishing the caller for this event</param>
        /// <returns>the selected media, or null</returns>
        public static IMedia ShowFindMediaDialog(WorkItem workItem)
        {
            IMedia mediaSelected = null;
            // Values written to the state inside this block are meant only for the dialog call and
            // are scoped to it by VolatileState.
            using (new VolatileState(workItem.State))
            {
                // Cleared first so a value left from an earlier pick cannot be read back as this
                // pick's result.
                workItem.State["SelectedPerson"] = null;
                workItem.State["SelectedMedia"] = null;
                workItem.State["MediaImagesOnly"] = true;
                workItem.State["MediaAllowMultiple"] = false;

                // Enabled before Execute so the command runs even if its status was left disabled
                // elsewhere.
                workItem.Commands["MediaFindMedia"].Status = CommandStatus.Enabled;
                workItem.Commands["MediaFindMedia"].Execute();

                // Null or an empty list means the user cancelled, and null is returned.
                IList<IMedia> selectedMedia = workItem.State["SelectedMedia"] as IList<IMedia>;
                if (selectedMedia != null && selectedMedia.Count > 0)
                {
                    // Only the first item is used, matching the single-selection request above.
                    mediaSelected = selectedMedia[0];
                    // A missing file is still returned after the user is led to find it; the
                    // caller gets the same object.
                    if (!System.IO.File.Exists(mediaSelected.Filename))
                    {
                        // This file doesnt exist. Try to lead the user to it...
                        workItem.State["SelectedMedia"] = mediaSelected;
                        workItem.Commands["MediaFindMissingMedia"].Status = CommandStatus.Enabled;
                        workItem.Commands["MediaFindMissingMedia"].Execute();
                    }
                }
            }

            return mediaSelected;
        }

        /// <summary>
        /// Show the standard MediaManager dialog, but in
        /// an image-picking mode. Then return the string
        /// corresponding to the result...
        /// </summary>
        /// <param name="workItem">the workItem publishing the caller for this event</param>
        /// <returns>the selected image file, or null</returns>
        public static string ShowImageBrowseDialog(WorkItem workItem)
        {
            // Stays null when the user picks nothing.
            string imageFile = null;

            // See if we have anything in the static version
            // of MRU_InsertImageDirectory...
            if (String.IsNullOrEmpty(ChartUtilities.MRU_InsertImageDirectory))
            {
                // Falls back to the embellishments folder when no directory has been remembered.
                ChartUtilities.MRU_InsertImageDirectory = FTM.Charting.Shared.Utilities.ImageFileUtils.GetProjectEmbellishmentsFilePath();
            }

            using (new VolatileState(workItem.State))
            {
                workItem.State["MediaText"] = GlobalStrings.SelectReportBackgroundImage;
                workItem.State["MediaImagesOnly"] = true;
                workItem.State["MediaAllowMultiple"] = false;
                // The picker opens in the last directory used.
                workItem.State["SelectedMediaDirectory"] = ChartUtilities.MRU_InsertImageDirectory;

                workItem.Commands["MediaPickMedia"].Status = CommandStatus.Enabled;
                workItem.Commands["MediaPickMedia"].Execute();

                IList<string> selectedMedia = workItem.State["SelectedMediaFiles"] as IList<string>;
                if (selectedMedia != null && selectedMedia.Count > 0)
                {
                    // Only the first file is used, matching the single-selection request above.
                    imageFile = selectedMedia[0];
                    // The chosen file's folder is saved so the next pick opens there.
                    ChartUtilities.MRU_InsertImageDirectory = System.IO.Path.GetDirectoryName(imageFile);
                }
            }

            return imageFile;
        }


        /// <summary>
        /// MRU setting for the insert image directory.
        /// </summary>
        public static string MRU_InsertImageDirectory
        {
            get
            {
                // Stays null when the setting is empty or cannot be decoded; callers treat null as
                // nothing remembered.
                string mruDir = null;
                try
                {
                    if (!String.IsNullOrEmpty(FTM.UI.PublishModule.Properties.Settings.Default.MRU_InsertImageDirectory))
                    {
                        // The stored value is XML-encoded, so it is decoded on read to mirror the
                        // setter.
                        mruDir = XmlUtil.XmlDocUtil.DecodeXML(FTM.UI.PublishModule.Properties.Settings.Default.MRU_InsertImageDirectory);
                    }
                }
                catch
                {
                }
                return mruDir;
            }
            set
            {
                // Null is ignored, so the remembered directory can never be cleared through this
                // setter.
                if (value != null)
                {
                    try
                    {
                        // Encoded so the path survives storage in the XML settings file; failures
                        // are swallowed and leave the old value.
                        FTM.UI.PublishModule.Properties.Settings.Default.MRU_InsertImageDirectory =
                            XmlUtil.XmlDocUtil.EncodeXML(value);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Same remembered-directory rules as MRU_InsertImageDirectory, for background images.
        /// </summary>
        public static string MRU_BackgroundImageDirectory
        {
            get
            {
                // Stays null when the setting is empty or cannot be decoded.
                string mruDir = null;
                try
                {
                    if (!String.IsNullOrEmpty(FTM.UI.PublishModule.Properties.Settings.Default.MRU_BackgroundImageDirectory))
                    {
                        mruDir = XmlUtil.XmlDocUtil.DecodeXML(FTM.UI.PublishModule.Properties.Settings.Default.MRU_BackgroundImageDirectory);
                    }
                }
                catch
                {
                }
                return mruDir;
            }
            set
            {
                // Null is ignored; failures on write leave the old value.
                if (value != null)
                {
                    try
                    {
                        FTM.UI.PublishModule.Properties.Settings.Default.MRU_BackgroundImageDirectory =
                            XmlUtil.XmlDocUtil.EncodeXML(value);
                    }
                    catch
                    {
                    }
                }
            }
        }

    }
}
