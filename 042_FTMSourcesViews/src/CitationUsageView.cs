using System.Windows.Forms;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sources.Views
{
    /// <summary>
    /// Lists what a citation is linked to (people, facts, relationships...).
    /// </summary>
    public class CitationUsageView : Form
    {
        private readonly ListBox _usageListBox = new ListBox { Name = "usageListBox", Dock = DockStyle.Fill };

        public CitationUsageView(IDataService dataService, ICitation citation)
        {
            Text = citation.ToString();
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(_usageListBox);
            foreach (object reference in dataService.Citations.GetReferences(citation))
            {
                _usageListBox.Items.Add(reference);
            }
        }

        public ListBox.ObjectCollection Usage
        {
            get { return _usageListBox.Items; }
        }
    }
}
