/*
 * Lets the user pick a plan file in an open-file dialog and stores the chosen path in
 * WorkItem.State["Plan_Filename"].
 */
using System;
using System.Windows.Forms;
using FTM.Data.DB;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.PlanModule
{
    public class ChooseFileController : WorkItemController
    {
        private String _dir = Settings.Default.ProjectFolder;

        public override void Run()
        {
            using (var dlg = new OpenFileDialog())
            {
                // The filter and the start folder come from WorkItem.State when present; otherwise
                // the defaults are used.
                dlg.Filter = (String) WorkItem.State["Plan_FileFilter"] ?? GlobalStrings.PlanOpenDialogFileFilter;
                dlg.InitialDirectory = (string) WorkItem.State["Plan_InitialDirectory"] ?? Settings.Default.ProjectFolder;
                dlg.Title = Properties.Resources.ChooseFileTitle;
                // On cancel, Plan_Filename keeps its earlier value.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    WorkItem.State["Plan_Filename"] = dlg.FileName;
                }
            }
        }
    }
}
