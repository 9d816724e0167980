using System;
using System.Threading;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
	/// <summary>
	/// The story dialog: the story's person and its text, saved as a story file of the tree.
	/// </summary>
	internal class StoryDialog : Form, IStoryDialog
	{
		private readonly CancellationTokenSource _closing = new CancellationTokenSource();
		private StoryDialogPresenter _presenter;
		private FullRTFEditor _editor;
		private readonly Label _personLabel;
		private readonly Button _saveButton;

		public StoryDialog()
		{
			Text = GlobalStrings.Story.Trim();
			ClientSize = new System.Drawing.Size(760, 520);
			_personLabel = new Label { Name = "lblPerson", Dock = DockStyle.Top, AutoSize = false, Height = 24 };
			var choosePerson = new Button { Name = "btnPerson", Text = "...", Dock = DockStyle.Right, Width = 32 };
			choosePerson.Click += (s, e) => _presenter.LaunchPersonIndexDialog();
			_personLabel.Controls.Add(choosePerson);
			_saveButton = new Button { Name = "btnSave", Text = GlobalStrings.OK, Dock = DockStyle.Right };
			_saveButton.Click += SaveButton_Click;
			var cancelButton = new Button { Name = "btnCancel", Text = GlobalStrings.Cancel, Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
			var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
			buttons.Controls.Add(_saveButton);
			buttons.Controls.Add(cancelButton);
			Controls.Add(buttons);
			Controls.Add(_personLabel);
			CancelButton = cancelButton;
		}

		[CreateNew]
		public StoryDialogPresenter Presenter
		{
			set
			{
				_presenter = value;
				_presenter.View = this;
			}
			get { return _presenter; }
		}

		public bool IsReady { get; private set; }

		public void InitView()
		{
			_editor = _presenter.GetEditor(_closing.Token);
			_editor.Dock = DockStyle.Fill;
			Controls.Add(_editor);
			_editor.BringToFront();
			StoryOptionsPanel options = _presenter.GetOptionsPanel();
			options.Dock = DockStyle.Right;
			options.Width = 220;
			Controls.Add(options);
			options.InitView();
			ShowPersonName(_presenter.SelectedPerson);
			IsReady = true;
		}

		private void ShowPersonName(IPerson person)
		{
			if (person != null)
			{
				UpdatePersonName(person.Name.ToString());
			}
		}

		public void UpdatePersonName(string name)
		{
			_personLabel.Text = name;
		}

		// The items inserted into the story editor are written once: nothing refreshes them when
		// their facts or notes change.
		public void UpdateFactField(FactID factId)
		{
		}

		public void UpdateNoteField(NoteID noteId)
		{
		}

		public void UpdateAllFields()
		{
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			InitView();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			_closing.Cancel();
			base.OnFormClosed(e);
		}

		private void SaveButton_Click(object sender, EventArgs e)
		{
			if (_presenter.SaveReport(_editor.Rtf))
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}
	}
}
