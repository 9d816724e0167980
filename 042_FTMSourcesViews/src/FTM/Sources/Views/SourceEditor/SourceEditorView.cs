using System;
using System.Windows.Forms;
using FTM.Sources.Models.Templates;
using FTM.Sources.Views.Templates;

namespace FTM.Sources.Views.SourceEditor
{
    /// <summary>
    /// Picks a source template and shows its view; the filled-in fields, in the view's order, make
    /// the source's title.
    /// </summary>
    public class SourceEditorView : UserControl
    {
        private readonly ComboBox _templateComboBox;
        private readonly Panel _templatePanel;
        private SourceView _view;

        public SourceEditorView()
        {
            _templatePanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            _templateComboBox = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            foreach (SourceType template in SourceTemplate.Templates)
            {
                _templateComboBox.Items.Add(template);
            }
            _templateComboBox.SelectedIndexChanged += (sender, e) => ShowTemplate((SourceType)_templateComboBox.SelectedItem);
            Controls.Add(_templatePanel);
            Controls.Add(_templateComboBox);
        }

        public SourceType Template
        {
            get { return (SourceType)_templateComboBox.SelectedItem; }
            set { _templateComboBox.SelectedItem = value; }
        }

        public SourceView View
        {
            get { return _view; }
        }

        /// <summary>
        /// The title the template's fields make, or an empty string when none is filled in.
        /// </summary>
        public string Title
        {
            get { return _view == null ? string.Empty : string.Join(", ", _view.FieldValues); }
        }

        private void ShowTemplate(SourceType template)
        {
            if (_view != null)
            {
                _templatePanel.Controls.Remove(_view);
                _view.Dispose();
            }
            _view = SourceTemplate.CreateView(template);
            _view.Dock = DockStyle.Top;
            _templatePanel.Controls.Add(_view);
        }
    }
}
