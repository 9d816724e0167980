using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TaldaTor.Shared;

namespace FTM.Media.Views
{
    /// <summary>
    /// One way of inserting a fact into a story: a title over the fact's text as its format string
    /// and format provider give it (description, place, date, data or a sentence). The insert
    /// panels stack these and insert the one entered.
    /// </summary>
    [ToolboxItem(false)]
    public class FactDisplayPanel : UserControl, IFactDisplayPanel
    {
        private readonly Label _titleLabel = new Label();
        private readonly Label _textLabel = new Label();
        private object _panelObject;
        private string _formatString;
        private IFormatProvider _formatProvider;

        public FactDisplayPanel()
        {
            _titleLabel.Dock = DockStyle.Top;
            _titleLabel.AutoSize = false;
            _titleLabel.Height = 18;
            _titleLabel.Font = new Font(Font, FontStyle.Bold);
            _textLabel.Dock = DockStyle.Fill;
            _textLabel.AutoEllipsis = true;
            Controls.Add(_textLabel);
            Controls.Add(_titleLabel);
            Height = 60;
            BackColor = SystemColors.Window;
            SetStyle(ControlStyles.Selectable, true);
            TabStop = true;
            // A click on the title or text selects the panel (raises Enter) and can start a drag.
            _titleLabel.MouseDown += Child_MouseDown;
            _textLabel.MouseDown += Child_MouseDown;
        }

        public string Title
        {
            get { return _titleLabel.Text; }
            set { _titleLabel.Text = value; }
        }

        public object PanelObject
        {
            get { return _panelObject; }
            set { _panelObject = value; UpdateText(); }
        }

        public string FormatString
        {
            get { return _formatString; }
            set { _formatString = value; UpdateText(); }
        }

        public IFormatProvider FormatProvider
        {
            get { return _formatProvider; }
            set { _formatProvider = value; UpdateText(); }
        }

        /// <summary>
        /// The panel offers no weather choice: its fact inserts without historical weather.
        /// </summary>
        public bool UseHistoricalWeather
        {
            get { return false; }
        }

        public void SetActive()
        {
            BackColor = SystemColors.Window;
            _titleLabel.ForeColor = _textLabel.ForeColor = SystemColors.WindowText;
        }

        public void SetInactive()
        {
            BackColor = SystemColors.Control;
            _titleLabel.ForeColor = _textLabel.ForeColor = SystemColors.GrayText;
        }

        protected override void OnEnter(EventArgs e)
        {
            BackColor = SystemColors.Highlight;
            _titleLabel.ForeColor = _textLabel.ForeColor = SystemColors.HighlightText;
            base.OnEnter(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
        }

        private void Child_MouseDown(object sender, MouseEventArgs e)
        {
            Focus();
            OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, e.X + ((Control)sender).Left, e.Y + ((Control)sender).Top, e.Delta));
        }

        private void UpdateText()
        {
            _textLabel.Text = FormatObject();
        }

        private string FormatObject()
        {
            if (_panelObject == null)
                return string.Empty;
            IFormatProvider provider = _formatProvider ?? FormatInfo.CurrentInfo;
            var formatter = provider.GetFormat(typeof(ICustomFormatter)) as ICustomFormatter;
            if (formatter != null)
                return formatter.Format(_formatString, _panelObject, provider);
            var formattable = _panelObject as IFormattable;
            return formattable != null ? formattable.ToString(_formatString, provider) : _panelObject.ToString();
        }
    }
}
