using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.Media.Views
{
	/// <summary>
	/// The options tab of the story dialog: the story person's biography panel, whose text the
	/// insert button sends to the story editor.
	/// </summary>
	internal class StoryOptionsPanel : UserControl, IStoryOptionsPanel
	{
		private StoryOptionsPresenter _presenter;
		private InsertPersonBioPanel _bioPanel;

		[CreateNew]
		public StoryOptionsPresenter Presenter
		{
			set
			{
				_presenter = value;
				_presenter.View = this;
			}
		}

		public void InitView()
		{
			if (_bioPanel == null)
			{
				_bioPanel = _presenter.GetPersonBioPanel();
				_bioPanel.Dock = DockStyle.Fill;
				var insert = new Button { Name = "btnInsertBiography", Text = GlobalStrings.InsertOrDragBiographyTextIntoYourDocument, Dock = DockStyle.Bottom, Height = 40 };
				insert.Click += (s, e) =>
				{
					// The person chosen in the dialog since the panel was shown is the one written.
					_bioPanel.Update(_presenter.SelectedPerson);
					_presenter.SendObjectToTxTextEditor(_bioPanel.ItemToInsert);
				};
				Controls.Add(_bioPanel);
				Controls.Add(insert);
			}
			_bioPanel.Update(_presenter.SelectedPerson);
		}
	}
}
