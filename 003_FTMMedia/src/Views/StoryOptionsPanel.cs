using System;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.Media.Views
{
	/// <summary>
	/// The options tab of the story dialog: a chooser of the insert panels the presenter makes
	/// (the person's biography, notes, facts, fact sources, timeline and media), the chosen one
	/// shown for the story's person, whose item the insert button sends to the story editor.
	/// </summary>
	internal class StoryOptionsPanel : UserControl, IStoryOptionsPanel
	{
		// The panels in the chooser's order: the name of each one's insert button.
		private static readonly string[] PanelNames = { "Biography", "Notes", "Facts", "Citations", "Timeline", "Media" };
		private const int TimelineIndex = 4;

		private StoryOptionsPresenter _presenter;
		private ITextItemReportInsertObjectPanel _panel;
		private ComboBox _panelChooser;
		private ComboBox _timelineOptions;
		private Button _insert;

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
			if (_panelChooser == null)
			{
				_panelChooser = new ComboBox { Name = "cboInsertPanel", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
				_panelChooser.Items.AddRange(new object[] { GlobalStrings.InsertOrDragBiographyTextIntoYourDocument, GlobalStrings.InsertOrDragNotesIntoYourDocument,
					GlobalStrings.InsertOrDragFactsIntoYourDocument, GlobalStrings.InsertOrDragCitationsIntoYourDocument,
					GlobalStrings.InsertOrDragTimelineEventsIntoYourDocument, GlobalStrings.DragMedia });
				// The timeline's display option as InsertTimelinePanel reads it: the person's own
				// events, with her family's, with history's, or all.
				_timelineOptions = new ComboBox { Name = "cboTimelineOption", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top, Visible = false };
				_timelineOptions.Items.AddRange(new object[] { GlobalStrings.Person, GlobalStrings.PersonFamily, GlobalStrings.PersonHistorical, GlobalStrings.PersonFamilyHistorical });
				_timelineOptions.SelectedIndex = 0;
				_insert = new Button { Dock = DockStyle.Bottom, Height = 40 };
				_insert.Click += (s, e) => _presenter.SendObjectToTxTextEditor(_panel.ItemToInsert);
				Controls.Add(_insert);
				Controls.Add(_timelineOptions);
				Controls.Add(_panelChooser);
				_panelChooser.SelectedIndexChanged += (s, e) => ShowPanel();
				_timelineOptions.SelectedIndexChanged += (s, e) => ShowPanel();
				_panelChooser.SelectedIndex = 0;
			}
			else
			{
				_panel.Update(_presenter.SelectedPerson);
			}
		}

		/// <summary>
		/// Shows the chosen panel for the story's person in place of the one shown before; the
		/// panel tells by ItemSelected when its item to insert changed.
		/// </summary>
		private void ShowPanel()
		{
			if (_panel != null)
			{
				_presenter.RemovePanel(_panel);
			}
			int index = _panelChooser.SelectedIndex;
			switch (index)
			{
				case 0: _panel = _presenter.GetPersonBioPanel(); break;
				case 1: _panel = _presenter.GetNotePanel(); break;
				case 2: _panel = _presenter.GetFactDataPanel(); break;
				case 3: _panel = _presenter.GetFactSourcePanel(); break;
				case TimelineIndex: _panel = _presenter.GetTimelinePanel(_timelineOptions.SelectedIndex); break;
				default: _panel = _presenter.GetMediaPanel(); break;
			}
			_timelineOptions.Visible = index == TimelineIndex;
			_insert.Name = "btnInsert" + PanelNames[index];
			_insert.Text = (string)_panelChooser.SelectedItem;
			var control = (Control)_panel;
			control.Dock = DockStyle.Fill;
			Controls.Add(control);
			control.BringToFront();
			_panel.ItemSelected += Panel_ItemSelected;
			_panel.Update(_presenter.SelectedPerson);
			_insert.Enabled = _panel.ItemToInsert != null;
		}

		private void Panel_ItemSelected(object sender, EventArgs e)
		{
			_insert.Enabled = _panel != null && _panel.ItemToInsert != null;
		}
	}
}
