using System;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// A place box: the place's text with suggestions, and an icon shown beside a place the place
    /// authority does not know (or always, with AlwaysShowIcon). A place picked from the
    /// suggestions, or a changed text when the box is left, becomes PlaceName and raises
    /// PlaceChanged.
    /// </summary>
    [ToolboxItem(false)]
    public class PlaceNameWithIconControl : UserControl
    {
        private readonly Button _icon = new Button { Dock = DockStyle.Right, Width = 22, FlatStyle = FlatStyle.Flat, TabStop = false };
        private IPlaceName _placeName;
        private bool _alwaysShowIcon;
        private string _textAtEnter;

        public PlaceNameWithIconControl()
        {
            PlaceTextBox = new PlaceLeaveOnEnterTextBox { Dock = DockStyle.Fill };
            _icon.FlatAppearance.BorderSize = 0;
            _icon.BackgroundImage = GlobalResources.warning;
            _icon.BackgroundImageLayout = ImageLayout.Zoom;
            Controls.Add(PlaceTextBox);
            Controls.Add(_icon);
            Height = PlaceTextBox.Height;
            PlaceTextBox.ItemSelected += (s, e) => SetPlace(PlaceTextBox.SelectedItem);
            PlaceTextBox.Enter += (s, e) => _textAtEnter = PlaceTextBox.Text;
            PlaceTextBox.Leave += (s, e) =>
            {
                if (PlaceTextBox.Text != _textAtEnter && PlaceTextBox.Text != PlaceNameString)
                    SetPlace(string.IsNullOrEmpty(PlaceTextBox.Text) ? null : new PlaceName(PlaceTextBox.Text));
            };
            UpdateIcon();
        }

        public PlaceLeaveOnEnterTextBox PlaceTextBox { get; }

        public event EventHandler PlaceChanged;

        public IPlaceName PlaceName
        {
            get { return _placeName; }
            set
            {
                _placeName = value;
                UpdateIcon();
            }
        }

        public string PlaceNameString { get; set; }

        /// <summary>
        /// Whether a place the authority does not know may be kept as typed.
        /// </summary>
        public bool AllowIgnore { get; set; }

        public bool AlwaysShowIcon
        {
            get { return _alwaysShowIcon; }
            set
            {
                _alwaysShowIcon = value;
                UpdateIcon();
            }
        }

        /// <summary>
        /// While set, changes raise no PlaceChanged.
        /// </summary>
        public bool Initializing { get; set; }

        private void SetPlace(IPlaceName place)
        {
            PlaceName = place;
            PlaceNameString = place?.ToString() ?? string.Empty;
            if (!Initializing)
                PlaceChanged?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateIcon()
        {
            _icon.Visible = _alwaysShowIcon || (_placeName != null && _placeName.Code == 0);
        }
    }
}
