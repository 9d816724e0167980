using System;
using System.Linq;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Edits which dashboard sections are shown and expanded (DashboardOptionFlags in the settings).
    /// </summary>
    public class DashboardOptionsController : WorkItemController
    {
        public override void Run()
        {
            var options = (DashboardOptions)Properties.Settings.Default.DashboardOptionFlags;
            using (var dialog = new Form { Text = GlobalStrings.DashboardOptionsTitle, FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent, Width = 300, Height = 380 })
            {
                var list = new CheckedListBox { Name = "listOptions", Dock = DockStyle.Fill, CheckOnClick = true };
                var flags = Enum.GetValues(typeof(DashboardOptions)).Cast<DashboardOptions>().Where(f => f != DashboardOptions.None).ToList();
                foreach (var flag in flags)
                {
                    list.Items.Add(flag, (options & flag) == flag);
                }
                var ok = new Button { Name = "buttonOK", Text = GlobalStrings.OK, DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                dialog.Controls.Add(list);
                dialog.Controls.Add(ok);
                dialog.AcceptButton = ok;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    var chosen = DashboardOptions.None;
                    foreach (DashboardOptions flag in list.CheckedItems)
                    {
                        chosen |= flag;
                    }
                    Properties.Settings.Default.DashboardOptionFlags = (int)chosen;
                    Properties.Settings.Default.Save();
                }
            }
            WorkItem.Terminate();
        }
    }
}
