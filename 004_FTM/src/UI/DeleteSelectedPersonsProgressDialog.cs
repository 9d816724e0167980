using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.Commands.CommandCreators;
using FTM.Data.Commands.Person;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM
{
    /// <summary>
    /// Deletes the selected people under a progress bar once shown, as one undo step (named by
    /// the first person, or by the count above two): first the cleanup before, then each person
    /// while more than one is left in the tree, then the cleanup after with the deleted people.
    /// Closes itself when done.
    /// </summary>
    [ToolboxItem(false)]
    internal class DeleteSelectedPersonsProgressDialog : Form
    {
        private readonly IList<IPerson> _persons;
        private readonly DataManager _dataManager;
        private readonly IPerson _homePerson;
        private readonly Action<List<IPerson>> _handleOrphanDataAfter;
        private readonly Action _handleOrphanDataBefore;
        private readonly ProgressBar _progressBar = new ProgressBar();

        public DeleteSelectedPersonsProgressDialog(IList<IPerson> persons, DataManager dataManager, IPerson homePerson,
            Action<List<IPerson>> handleOrphanDataAfter, Action handleOrphanDataBefore)
        {
            _persons = persons;
            _dataManager = dataManager;
            _homePerson = homePerson;
            _handleOrphanDataAfter = handleOrphanDataAfter;
            _handleOrphanDataBefore = handleOrphanDataBefore;
            Text = GlobalStrings.ConfirmDeletePersonTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = ControlBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 44);
            _progressBar.SetBounds(12, 12, 336, 20);
            _progressBar.Maximum = persons.Count;
            Controls.Add(_progressBar);
        }

        /// <summary>
        /// The data of each person deleted, in order; empty when none was.
        /// </summary>
        public IList<PersonData> DeletedPersonsDatum { get; } = new List<PersonData>();

        /// <summary>
        /// The current person after the deletion.
        /// </summary>
        public IPerson CurrentPerson { get; private set; }

        public bool HomePersonDeleted { get; private set; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            BeginInvoke(new Action(DeletePersons));
        }

        private void DeletePersons()
        {
            var deleted = new List<IPerson>();
            using (_persons.Count <= 2
                ? PersonCommandCreator.Create<CommandDeletePerson>(_persons[0].ToString(), (int)_persons[0].ID)
                : PersonCommandCreator.Create<CommandDeletePerson>(_persons.Count - 1))
            {
                _handleOrphanDataBefore?.Invoke();
                foreach (var person in _persons)
                {
                    // The last person of the tree is never deleted.
                    if (_dataManager.People.Count != 1)
                    {
                        DeletedPersonsDatum.Add(_dataManager.DeletePerson(person));
                        _dataManager.CheckPersonsColorCoding(new List<IPerson> { person });
                        deleted.Add(person);
                        if (person.Equals(_homePerson))
                            HomePersonDeleted = true;
                    }
                    _progressBar.Value++;
                    Application.DoEvents();
                }
                _handleOrphanDataAfter?.Invoke(deleted);
            }
            CurrentPerson = _dataManager.People.Get(_dataManager.CurrentPerson);
            DialogResult = DialogResult.OK;
        }
    }
}
