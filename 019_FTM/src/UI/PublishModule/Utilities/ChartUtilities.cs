using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.Shared.Helpers;
using FTM.Shared.Services;
using FTM.UI.Common;
using FTM.UI.Common.Helpers;
using FTM.UI.Common.Services;
using FTM.UI.CustomMessageBoxes;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.SmartClient.Library;
using System.Linq;

namespace FTM.UI.PublishModule.Utilities
{
    /// <summary>
    /// Static handlers for chart actions that delete or export the people in one or more graphs,
    /// and for picking images. Each single-graph overload wraps its graph in a list and calls the
    /// list overload.
    /// </summary>
    public static class ChartUtilities
    {
        /// <summary>
        /// Deletes the person from the tree.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">
        /// The args of type <see cref="StringDictionaryEventArgs"/> 
        /// which contains person id as key [with 0 = PersonID, 1 = ChartName] and boolean in string form as the value
        /// The boolean value is SaveMode, in which false = ExportMode, true = SaveMode.
        /// </param>
        /// <param name="graph"></param>
        /// <param name="workItem"></param>
        public static void OnDeleteFromFileSelectedPersons(object sender, StringDictionaryEventArgs args, PersonPRGraph graph, WorkItem workItem)
        {
            // The graph is wrapped in a list so that the list overload holds the only copy of the
            // logic.
            IList<PersonPRGraph> graphs = new List<PersonPRGraph>();
            graphs.Add(graph);

            OnDeleteFromFileSelectedPersons(sender, args, graphs, workItem);
        }

        /// <summary>
        /// Deletes the person from the tree.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">
        /// The args of type <see cref="StringDictionaryEventArgs"/> 
        /// which contains person id as key [with 0 = PersonID, 1 = ChartName] and boolean in string form as the value
        /// The boolean value is SaveMode, in which false = ExportMode, true = SaveMode.
        /// </param>
        /// <param name="graphs"></param>
        /// <param name="workItem"></param>
        public static void OnDeleteFromFileSelectedPersons(object sender, StringDictionaryEventArgs args, IList<PersonPRGraph> graphs, WorkItem workItem)
        {
            // Only the selected people are taken, once each across all graphs. An empty result
            // ends the method without showing a dialog.
            IList<IPerson> persons = PersonPRGraph.GetUniqueSelectedPersons(graphs);

            if (persons.Count != 0)
            {
                IDataService dataManager = workItem.Services.Get<IDataService>();

                // The dialog lets the user narrow the list. Only the people it returns from
                // SelectedPersons go on, and any result other than OK deletes nobody.
                DeleteSelectedPersonsDialog dlg = new DeleteSelectedPersonsDialog(dataManager, workItem, persons);
                if (dlg.ShowDialog(FTMApplicationContext.Instance.MainForm) == DialogResult.OK)
                {
                    persons = dlg.SelectedPersons();
                    DeleteSelectedPersonsExecute(persons, workItem, dataManager);
                }
            }
        }

        /// <summary>
        /// This runs only when the selection is as large as the whole tree. In that case the home
        /// person is removed from the list in place, and a message explains why. The list must
        /// therefore be writable. If the home person is not in the list, nothing changes and no
        /// message appears.
        /// </summary>
        private static void CheckIfRemovingEveryone(IList<IPerson> selectedPersons, IDataService dataManager)
        {
            if (selectedPersons.Count == dataManager.People.Count)
            {
                PersonID homePersonID = dataManager.HomePerson;
                IPerson personToRemove = null;

                // The match is made by ID, so a different IPerson instance with the home person's
                // ID is still caught.
                for (int i = 0; i < selectedPersons.Count; i++)
                {
                    if (selectedPersons[i].ID.Equals(homePersonID))
                    {
                        personToRemove = selectedPersons[i];
                        break;
                    }
                }

                if (personToRemove != null)
                {
                    selectedPersons.Remove(personToRemove);
                    MessageBox.Show(
                        GlobalStrings.YouCannotDeleteTheLastPersonInYourTree,
                        GlobalStrings.CannotDeleteLastPerson,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Delete all persons from the file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args">
        /// The args of type <see cref="StringDictionaryEventArgs"/> 
        /// which contains person id as key [with 0 = PersonID, 1 = ChartName] and boolean in string form as the value
        /// The boolean value is SaveMode, in which false = ExportMode, true = SaveMode.
        /// </param>
        /// <param name="graph"></param>
        /// <param name="workItem"></param>
        public static void OnDeleteFromFileAllPersonsInChart(object sender, StringDictionaryEventArgs args, PersonPRGraph graph, WorkItem workItem)
        {
            IList<PersonPRGraph> graphs = new List<PersonPRGraph>();
            graphs.Add(graph);

            OnDeleteFromFileAllPersonsInChart(sender, args, graphs, workItem);
        }

        /// <summary>
        /// Delete all persons from the file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args">
        /// The args of type <see cref="StringDictionaryEventArgs"/> 
        /// which contains person id as key [with 0 = PersonID, 1 = ChartName] and boolean in string form as the value
        /// The boolean value is SaveMode, in which false = ExportMode, true = SaveMode.
        /// </param>
        /// <param name="graphs"></param>
        /// <param name="workItem"></param>
        public static void OnDeleteFromFileAllPersonsInChart(object sender, StringDictionaryEventArgs args, IList<PersonPRGraph> graphs, WorkItem workItem)
        {
            // A null or empty list ends the method without showing a dialog.
            IList<IPerson> persons = PersonPRGraph.GetUniquePersons(graphs);

            if ((persons != null) && persons.Any())
            {
                IDataService dataManager = workItem.Services.Get<IDataService>();

                DeleteSelectedPersonsDialog dlg = new DeleteSelectedPersonsDialog(dataManager, workItem, persons);
                if (dlg.ShowDialog(FTMApplicationContext.Instance.MainForm) == DialogResult.OK)
                {
                    persons = dlg.SelectedPersons();
                    DeleteSelectedPersonsExecute(persons, workItem, dataManager);
                }
            }
        }

        private static void DeleteSelectedPersonsExecute(IList<IPerson> selectedPersons, WorkItem workItem, IDataService dataManager)
        {
            // A null or empty list from the dialog means there is nothing to confirm.
            if ((selectedPersons != null) && selectedPersons.Any())
            {
                // This one instance goes into the button array and is passed again in the two
                // arguments that follow the array. All three places therefore refer to the same
                // button.
                MessageBoxService.ButtonInfo cancelButton =
                    MessageBoxPredefinedButtonInfoFactory.CreateCancel(
                        null,
                        MessageBoxService.ButtonInfo.HorizontalAlignment.Far);

                IFTMMessageBoxService messageBoxService = workItem.Services.Get<IFTMMessageBoxService>();
                int? rtn = CustomMessageBoxHelper.CreateStandardDialog(
                    messageBoxService,
                    GlobalStrings.DeleteFromFileWarning,
                    null,
                    GlobalStrings.WarningAreYouSureYouWantToDeletePersonsFromYourFile,
                    MessageBoxService.Image.Warning,
                    new MessageBoxService.ButtonInfo[]
                    {
                        FTMMessageBoxPredefinedButtonInfoFactory.CreateHelp("/c_Plan/To_roll_back_changes_to_your_tree.htm", MessageBoxService.ButtonInfo.HorizontalAlignment.Near),
                        MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.Delete, null, MessageBoxService.ButtonInfo.HorizontalAlignment.Far),
                        cancelButton
                    },
                    cancelButton,
                    cancelButton,
                    true).ShowDialog();

                // A null result deletes nothing.
                if (rtn.HasValue)
                {
                    switch (rtn.Value)
                    {
                        // Only 1 leads to deletion. It matches the Delete button's position in the
                        // array above: Help 0, Delete 1, Cancel 2.
                        case 1:
                            // The everyone check runs only after the user confirms. It can empty
                            // the list, for example when the home person is the only person in the
                            // tree, so the count is tested again.
                            CheckIfRemovingEveryone(selectedPersons, dataManager);
                            if (selectedPersons.Any())
                            {
                                // The command reads the people from this root state key, so the
                                // key must be set before Execute and must match the name the
                                // command uses.
                                workItem.RootWorkItem.State["SelectedPersons"] = selectedPersons;
                                workItem.Commands["DeleteSelectedPersons"].Execute();
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Export the person to the File (NCS or TAP), either from nav tree or chart.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args">
        /// The args of type <see cref="StringDictionaryEventArgs"/> 
        /// which contains person id as key [with 0 = PersonID, 1 = ChartName] and boolean in string form as the value
        /// The boolean value is SaveMode, in which false = ExportMode, true = SaveMode.
        /// </param>
        /// <param name="graph"></param>
        /// <param name="workItem"></param>
        public static void OnExportSelectedPersons(object sender, StringDictionaryEventArgs args, PersonPRGraph graph, WorkItem workItem)
        {
            IList<PersonPRGraph> graphs = new List<PersonPRGraph>();
            graphs.Add(graph);

            OnExportSelectedPersons(sender, args, graphs, workItem);
        }

        /// <summary>
        /// Export the person to the File (NCS or TAP), either from nav tree or chart.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args">
        /// The args of type <see cref="StringDictionaryEventArgs"/> 
        /// which contains person id as key [with 0 = PersonID, 1 = ChartName] and boolean in string form as the value
        /// The boolean value is SaveMode, in which false = ExportMode, true = SaveMode.
        /// </param>
        /// <param name="graphs"></param>
        /// <param name="workItem"></param>
        public static void OnExportSelectedPersons(object sender, StringDictionaryEventArgs args, IList<PersonPRGraph> graphs, WorkItem workItem)
        {
            IList<IPerson> persons = PersonPRGraph.GetUniqueSelectedPersons(graphs);

            if (persons.Count != 0)
            {
                // The export command reads the people from this root state key, so the key must be
                // set before Execute.
                workItem.RootWorkItem.State["SelectedPersons"] = persons;
                workItem.Commands["FileExport"].Execute();
            }
        }

        /// <summary>
        /// Export all persons in graph to the File (NCS or TAP).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args">
        /// The args of type <see cref="StringDictionaryEventArgs"/> 
        /// which contains person id as key [with 0 = PersonID, 1 = ChartName] and boolean in string form as the value
        /// The boolean value is SaveMode, in which false = ExportMode, true = SaveMode.
        /// </param>
        /// <param name="graph"></param>
        /// <param name="workItem"></param>
        public static void OnExportAllPersonsInChart(object sender, StringDictionaryEventArgs args, PersonPRGraph graph, WorkItem workItem)
        {
            IList<PersonPRGraph> graphs = new List<PersonPRGraph>();
            graphs.Add(graph);

            OnExportAllPersonsInChart(sender, args, graphs, workItem);
        }

        /// <summary>
        /// Export all persons in graph to the File (NCS or TAP).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args">
        /// The args of type <see cref="StringDictionaryEventArgs"/> 
        /// which contains person id as key [with 0 = PersonID, 1 = ChartName] and boolean in string form as the value
        /// The boolean value is SaveMode, in which false = ExportMode, true = SaveMode.
        /// </param>
        /// <param name="graphs"></param>
        /// <param name="workItem"></param>
        public static void OnExportAllPersonsInChart(object sender, StringDictionaryEventArgs args, IList<PersonPRGraph> graphs, WorkItem workItem)
        {
            // Unlike the delete path, this takes every person in the graphs, selected or not.
            IList<IPerson> persons = PersonPRGraph.GetUniquePersons(graphs);

            if (persons.Count != 0)
            {
                workItem.RootWorkItem.State["SelectedPersons"] = persons;
                workItem.Commands["FileExport"].Execute();
            }
        }

        /// <summary>
        /// Returns the first chosen media item, or null if none was chosen. A missing file still
        /// returns the item, after the missing-media command has run.
        /// </summary>
        public static IMedia ShowFindMediaDialog(WorkItem workItem)
        {
            IMedia rtn = null;
            // All state keys are written and read inside this block, and the result is copied to
            // rtn before the block ends.
            using (new VolatileState(workItem.State))
            {
                // These keys are cleared first, so a value left by an earlier call cannot be read
                // back as this dialog's result.
                workItem.State["SelectedPerson"] = null;
                workItem.State["SelectedMedia"] = null;
                workItem.State["MediaImagesOnly"] = true;
                workItem.State["MediaAllowMultiple"] = false;
                workItem.State["FindMediaDialogHideTapFiles"] = true;

                // The command is enabled just before it runs, so it executes regardless of its
                // earlier status.
                workItem.Commands["MediaFindMedia"].Status = CommandStatus.Enabled;
                workItem.Commands["MediaFindMedia"].Execute();
                IList<IMedia> seletedMedia = workItem.State["SelectedMedia"] as IList<IMedia>;

                if ((seletedMedia != null) && (seletedMedia.Count > 0))
                {
                    // Multiple selection is turned off above, so only the first item counts.
                    rtn = seletedMedia[0];

                    //Is Media Missing??
                    if (!System.IO.File.Exists(rtn.Filename))
                    {
                        // The missing-media command takes a single IMedia under this key, not the
                        // list that was read above.
                        workItem.State["SelectedMedia"] = rtn;
                        workItem.Commands["MediaFindMissingMedia"].Status = CommandStatus.Enabled;
                        workItem.Commands["MediaFindMissingMedia"].Execute();
                    }
                }
            }
            return rtn;
        }

        /// <summary>
        /// Returns the full path of the first picked file, or null. The folder it sits in is
        /// remembered for the next call.
        /// </summary>
        public static string ShowImageBrowseDialog(WorkItem workItem)
        {
            string rtn = null;

            // With no remembered folder, the project embellishments folder is the starting point.
            if (string.IsNullOrEmpty(MRU_InsertImageDirectory))
            {
                MRU_InsertImageDirectory = FTM.Charting.Shared.Utilities.ImageFileUtils.GetProjectEmbellishmentsFilePath();
            }

            using (new VolatileState(workItem.State))
            {
                workItem.State["MediaText"] = GlobalStrings.SelectReportBackgroundImage;
                workItem.State["MediaImagesOnly"] = true;
                workItem.State["MediaAllowMultiple"] = false;
                workItem.State["SelectedMediaDirectory"] = MRU_InsertImageDirectory;
                workItem.Commands["MediaPickMedia"].Status = CommandStatus.Enabled;
                workItem.Commands["MediaPickMedia"].Execute();

                IList<string> selectedFiles = workItem.State["SelectedMediaFiles"] as IList<string>;
                if ((selectedFiles != null) && (selectedFiles.Count > 0))
                {
                    rtn = selectedFiles[0];
                    // Only a successful pick updates the remembered folder. Cancelling keeps the
                    // previous one.
                    MRU_InsertImageDirectory = System.IO.Path.GetDirectoryName(rtn);
                }
            }
            return rtn;
        }

        /// <summary>
        /// The folder is stored XML-encoded in the user settings. The getter returns null when the
        /// setting is empty or cannot be decoded. Any exception in either accessor is swallowed.
        /// </summary>
        public static String MRU_InsertImageDirectory
        {
            get
            {
                string mruPath = null;
                try
                {
                    if (!string.IsNullOrEmpty(FTM.UI.PublishModule.Properties.Settings.Default.MRU_InsertImageDirectory))
                    {
                        mruPath = FTM.Shared.XmlUtil.XmlDocUtil.DecodeXML(FTM.UI.PublishModule.Properties.Settings.Default.MRU_InsertImageDirectory);
                    }
                }
                catch
                {
                }
                return mruPath;
            }
            set
            {
                // Null is ignored, so it can never clear the remembered folder. An empty string is
                // still stored.
                if (value != null)
                {
                    try
                    {
                        FTM.UI.PublishModule.Properties.Settings.Default.MRU_InsertImageDirectory = FTM.Shared.XmlUtil.XmlDocUtil.EncodeXML(value);
                    }
                    catch
                    {
                    }
                }
            }
        }


        /// <summary>
        /// Always starts in the embellishments folder, and neither reads nor updates a remembered
        /// folder. If that folder does not exist, no start folder is set.
        /// </summary>
        public static string ShowEmbellishmentBrowseDialog(WorkItem workItem)
        {
            string rtn = null;

            string path = FTM.Charting.Shared.Utilities.ImageFileUtils.GetProjectEmbellishmentsFilePath();

            using (new VolatileState(workItem.State))
            {

                workItem.State["MediaText"] = GlobalStrings.SelectReportBackgroundImage;
                workItem.State["MediaImagesOnly"] = true;
                workItem.State["MediaAllowMultiple"] = false;

                if (!string.IsNullOrEmpty(path) && System.IO.Directory.Exists(path))
                {
                    workItem.State["SelectedMediaDirectory"] = path;
                }

                workItem.Commands["MediaPickMedia"].Status = CommandStatus.Enabled;
                workItem.Commands["MediaPickMedia"].Execute();
                IList<string> selectedFiles = workItem.State["SelectedMediaFiles"] as IList<string>;
                
                if ((selectedFiles != null) && (selectedFiles.Count > 0))
                {
                    rtn = selectedFiles[0];
                }
            }
            return rtn;
        }

        /// <summary>
        /// Follows the same rules as MRU_InsertImageDirectory: stored XML-encoded, null on an empty
        /// or undecodable value, null writes ignored, and exceptions swallowed.
        /// </summary>
        public static string MRU_BackgroundImageDirectory
        {
            get
            {
                string mruPath = null;
                try
                {
                    if (!string.IsNullOrEmpty(FTM.UI.PublishModule.Properties.Settings.Default.MRU_BackgroundImageDirectory))
                    {
                        mruPath = FTM.Shared.XmlUtil.XmlDocUtil.DecodeXML(FTM.UI.PublishModule.Properties.Settings.Default.MRU_BackgroundImageDirectory);
                    }
                }
                catch
                {
                }
                return mruPath;
            }
            set
            {
                if (value != null)
                {
                    try
                    {
                        FTM.UI.PublishModule.Properties.Settings.Default.MRU_BackgroundImageDirectory = FTM.Shared.XmlUtil.XmlDocUtil.EncodeXML(value);
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
