using System;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.Common
{
    /// <summary>
    /// Lets the user put right GPS text a place's coordinate box could not read: the text is shown,
    /// latitude and longitude are set in decimal degrees (optionally to the place's known
    /// coordinates), and OK gives them back as text the box reads.
    /// </summary>
    public class GPSCalculatorDialog : Form
    {
        private readonly Label _invalid = new Label { AutoSize = true, Location = new Point(12, 12) };
        private readonly NumericUpDown _latitude = new NumericUpDown { Minimum = -90, Maximum = 90, DecimalPlaces = 4, Increment = 0.0001m, Location = new Point(12, 40), Width = 120 };
        private readonly NumericUpDown _longitude = new NumericUpDown { Minimum = -180, Maximum = 180, DecimalPlaces = 4, Increment = 0.0001m, Location = new Point(144, 40), Width = 120 };
        private readonly Button _useDefault = new Button { Text = GlobalStrings.GPSLatLon, Location = new Point(276, 38), Width = 110, Enabled = false };
        private float[] _defaultCoordinates;

        public GPSCalculatorDialog()
        {
            Text = GlobalStrings.LocationCalculator;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(398, 108);
            var ok = new Button { Text = GlobalStrings.OK, DialogResult = DialogResult.OK, Location = new Point(210, 74) };
            var cancel = new Button { Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel, Location = new Point(300, 74) };
            _useDefault.Click += (s, e) => InitDialogWithCoordinates(_defaultCoordinates[0], _defaultCoordinates[1]);
            Controls.AddRange(new Control[] { _invalid, _latitude, _longitude, _useDefault, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The text that could not be read, shown to the user.
        /// </summary>
        public string InvalidString
        {
            set { _invalid.Text = value; }
        }

        /// <summary>
        /// The place's known latitude and longitude in degrees, offered through a button.
        /// </summary>
        public float[] DefaultCoordinates
        {
            set
            {
                _defaultCoordinates = value;
                _useDefault.Enabled = value != null && value.Length == 2;
            }
        }

        /// <summary>
        /// Starts from a latitude and longitude in degrees, held within their ranges.
        /// </summary>
        public void InitDialogWithCoordinates(float latitude, float longitude)
        {
            _latitude.Value = Math.Max(_latitude.Minimum, Math.Min(_latitude.Maximum, (decimal)latitude));
            _longitude.Value = Math.Max(_longitude.Minimum, Math.Min(_longitude.Maximum, (decimal)longitude));
        }

        /// <summary>
        /// The coordinates as two signed decimal numbers (latitude, then longitude).
        /// </summary>
        public string ValidString
        {
            get { return _latitude.Value.ToString("0.####") + " " + _longitude.Value.ToString("0.####"); }
        }
    }
}
