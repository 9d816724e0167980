using System.Collections.Generic;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule
{
    /// <summary>
    /// Lists the people a chart would delete from the tree, each ticked; the user unticks those to
    /// keep. SelectedPersons gives the ones still ticked.
    /// </summary>
    public class DeleteSelectedPersonsDialog : Form
    {
        readonly IList<IPerson> persons;
        readonly CheckedListBox personList = new CheckedListBox();

        public DeleteSelectedPersonsDialog(IDataService dataService, WorkItem workItem, IList<IPerson> persons)
        {
            this.persons = persons;
            Text = GlobalStrings.DeleteFromFileWarning;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            Width = 400;
            Height = 400;

            personList.Dock = DockStyle.Fill;
            personList.CheckOnClick = true;
            foreach (IPerson person in persons)
            {
                personList.Items.Add(person.Name != null ? person.Name.FullNameReversed : string.Empty, true);
            }

            Button okButton = new Button { Text = GlobalStrings.Delete, DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancelButton = new Button { Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;

            Controls.Add(personList);
            Controls.Add(buttons);
        }

        /// <summary>
        /// The people still ticked, in the order they were given.
        /// </summary>
        public IList<IPerson> SelectedPersons()
        {
            List<IPerson> selected = new List<IPerson>();
            for (int i = 0; i < persons.Count; i++)
            {
                if (personList.GetItemChecked(i))
                {
                    selected.Add(persons[i]);
                }
            }
            return selected;
        }
    }
}
