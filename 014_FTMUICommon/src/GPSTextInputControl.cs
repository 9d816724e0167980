/*
 * Lets the user type a GPS position as free text and parses it into signed decimal degrees. The
 * result is kept in Latitude and Longitude after ConvertCartToDeg scales it by π/180. Text is
 * parsed when the inner text box loses focus or when Text is assigned. _origValue holds the last
 * accepted text, so text that has not changed is not parsed again. Parsed input is rewritten into
 * the GetDisplayName form and PlaceNameChanged is raised; input that cannot be parsed opens
 * GPSCalculatorDialog, seeded where possible from PlaceAuthority coordinates for Code.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using TaldaTor.Shared;
using FTM.Shared;
using System.Globalization;
using FTM.Shared.Controls;

namespace FTM.UI.Common
{
    public class GPSTextInputControl : TextBoxWithIconControl
    {
        private System.Windows.Forms.ToolTip toolTip1;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Baseline text that edits are compared against; TextChangedHandler and
        /// PlaceNameHasChanged only act when the box differs from it, and a cancelled dialog
        /// restores it.
        /// </summary>
        private string _origValue = string.Empty; // cache the original gps value

        /// <summary>
        /// Raised by PlaceNameHasChanged with null event args, after the text has been reformatted
        /// and a new baseline stored.
        /// </summary>
        public event System.EventHandler PlaceNameChanged;

        public GPSTextInputControl()
            : base()
        {
            InitializeComponent();
            btnIcon.Image = GlobalResources.EditFactCalculator;
            // Only the icon image and its visibility are set here; the click wiring and tooltip
            // are attached in InitializeComponent.
            AlwaysShowIcon = false;
        }

        public string GPSString 
        {
            get
            {
                return textBox.Text;
            }
            // Sets the text and the baseline together, so nothing is parsed on the next focus loss
            // and no event is raised; Latitude, Longitude and Code are left untouched.
            set
            {
                this.textBox.Text = value;
                _origValue = value;
                if (string.IsNullOrEmpty(textBox.Text))
                {
                    textBox.DisplayHint();
                }
            }
        }

        public float? Latitude { get; private set; }
        public float? Longitude { get; private set; }
        public int? Code { get; private set; }       

        /// <summary>
        /// Loads stored coordinates without raising PlaceNameChanged; the formatted text becomes
        /// the baseline, and if either coordinate is null the text and baseline become empty and
        /// the hint is shown.
        /// </summary>
        public void SetCoordinates(float? latitude, float? longitude, int? GPID)
        {
            Latitude = latitude;
            Longitude = longitude;
            this.Code = GPID;
            _origValue = (latitude.HasValue && longitude.HasValue) ? GetDisplayName(latitude, longitude) : string.Empty;
            textBox.Text = _origValue;
            if (string.IsNullOrEmpty(_origValue))
            {
                textBox.DisplayHint();
            }
        }

        /// <summary>
        /// Runs only when the box differs from the baseline. It then replaces whatever the user
        /// typed with the canonical GetDisplayName form of the stored coordinates, or with empty
        /// text when either is null.
        /// </summary>
        private void PlaceNameHasChanged()
        {
            if (this._origValue != textBox.Text)
            {
                textBox.Text = (Latitude.HasValue && Longitude.HasValue) ? GetDisplayName(Latitude, Longitude) : string.Empty;
                _origValue = textBox.Text;
                if (this.PlaceNameChanged != null)
                {
                    this.PlaceNameChanged(this, null);
                }
            }
        }

        /// <summary>
        /// Scales each stored value by 180/π back to degrees, then picks the hemisphere from the
        /// sign; zero counts as S or W because the test is strictly greater than zero. For a stored
        /// latitude equal to 40.44612° the magnitude prints as "40.4461" and is followed by "° "
        /// and GlobalStrings.N. At most four decimals are shown.
        /// </summary>
        private static string GetDisplayName(float? lat, float? lon)
        {
            if(lat != null && lon != null)
            {
                float latDeg = ConvertDegToCart((float)lat);
                float lonDeg = ConvertDegToCart((float)lon);
                string north = latDeg > 0 ? "° " + GlobalStrings.N : "° " + GlobalStrings.S;
                string east = lonDeg > 0 ? "° " + GlobalStrings.E : "° " + GlobalStrings.W;
                north = north.Insert(0, Math.Abs(latDeg).ToString("0.####"));
                east = east.Insert(0, Math.Abs(lonDeg).ToString("0.####"));

                return string.Format("{0}, {1}", north, east);
            }
            else
            {
                return "";
            }
        }

        #region TextBoxWithIconControl Members

        /// <summary>
        /// Hides the base Text, so only callers typed as this control reach it. A differing value
        /// forces parsing even when it matches the baseline, and parsing may open the calculator
        /// dialog.
        /// </summary>
        public new string Text
        {
            get
            {
                return textBox.Text;
            }
            set
            {
                if (this.textBox.Text != value )
                {
                    this.textBox.Text = value;
                    this.TextChangedHandler(true);
                }
            }
        }

        /// <summary>
        /// With force false, text equal to the baseline is ignored. Empty text clears both
        /// coordinates. Parsable text stores the coordinates scaled by π/180. Any other text opens
        /// the calculator; OK stores its result, and Cancel restores the baseline text while
        /// leaving the coordinates unchanged.
        /// </summary>
        private void TextChangedHandler(bool force)
        {
            if( force || !(this.textBox.Text == this._origValue))
            {
                if (string.IsNullOrEmpty(textBox.Text))
                {
                    // clear the point name if no text
                    Longitude = null;
                    Latitude = null;
                    PlaceNameHasChanged();
                }
                else
                {
                    float latitude = 0.0F;
                    float longitude = 0.0F;
                    if (this.DecodeStringToDD(this.textBox.Text, out latitude, out longitude))
                    {
                        Latitude = ConvertCartToDeg(latitude);
                        Longitude = ConvertCartToDeg(longitude);
                        PlaceNameHasChanged();
                    }
                    else
                    {
                        // bad value given, launch calculator and let the user fix it...
                        GPSCalculatorDialog gpsDlg = new GPSCalculatorDialog();

                        gpsDlg.InvalidString = this.textBox.Text;
                        // Gets whatever DecodeStringToDD left in the out values after failing:
                        // zero for most failures, or a value already parsed before a later token
                        // threw, clamped to range.
                        gpsDlg.InitDialogWithCoordinates(latitude, longitude);

                        float? defLat = null, defLon = null;
                        GetDefaultLatLon(ref defLat, ref defLon);
                        if(defLat != null && defLon != null)
                        {
                            // If you already won't it defaulted in init, don't worry about it. 1/10,000 of a degree of accuracy should be ok
                            if (Math.Round(latitude, 5) != Math.Round((float)defLat, 5) || Math.Round(longitude, 5) != Math.Round((float)defLon, 5))
                                gpsDlg.DefaultCoordinates = new float[] { ConvertDegToCart((float)defLat), ConvertDegToCart((float)defLon) };
                        }

                        if (gpsDlg.ShowDialog(this.ParentForm) == DialogResult.OK)
                        {
                            textBox.Text = gpsDlg.ValidString;
                            // The dialog's ValidString is decoded without checking the return
                            // value; on failure the zero or clamped outputs are stored.
                            this.DecodeStringToDD(this.textBox.Text, out latitude, out longitude);
                            Latitude = ConvertCartToDeg(latitude);
                            Longitude = ConvertCartToDeg(longitude);

                            PlaceNameHasChanged();
                        }
                        else
                        {
                            this.textBox.Text = this._origValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Leaves both arguments untouched unless Code is positive and PlaceAuthority reports
        /// coordinates for it, so callers must pre-set them to null and test both afterwards.
        /// </summary>
        private void GetDefaultLatLon(ref float? defaultLat, ref float? defaultLon)
        {
            if (this.Code != null && Code > 0)
            {
                PlaceAuthority pa = new PlaceAuthority();
                float? lat;
                float? lon;
                if (pa.GetCoordinates((int)Code, out lat, out lon))
                {
                    defaultLat = lat;
                    defaultLon = lon;
                }
            }
        }

        #region GPS String Parsing / Formatting

        /// <summary>
        /// Puts a space before each matched direction designation so that a token like "45"
        /// followed directly by a designation splits into a number and a direction.
        /// </summary>
        string neswReplacer(Match m)
            {
                return " " + m.Value;
            }

        /// <summary>
        /// Characters other than digits, whitespace, '-', the current decimal separator and the
        /// designations become spaces; the string is then split on spaces. The token count picks
        /// the format: 8 means degrees, minutes, seconds and direction for each axis; 6 means
        /// degrees, decimal minutes and direction; 4 means decimal degrees and direction; 2 means
        /// two signed numbers with no direction. Any other count, or any parse exception, returns
        /// false.
        /// </summary>
        private Boolean DecodeStringToDD(String gpsString, out float latitude, out float longitude)
        {
            Boolean valid = false;

            latitude = 0.0F;
            longitude = 0.0F;

            //Remove all of the characters in the string that are not digits or direction designations
            string regexRemoveToken = @"[^\d\s-" + NumberFormatInfo.CurrentInfo.NumberDecimalSeparator + GlobalStrings.DirectionDesignations + "]";
            // remove all non-approved characters
            string goodChars = Regex.Replace(gpsString, regexRemoveToken, " ");

            // add space before and after direction designations
            string direction = @"[" + GlobalStrings.DirectionDesignations + "]";
            MatchEvaluator directionReplaceDelegate = new MatchEvaluator(neswReplacer);
            string[] direcvals = Regex.Replace(goodChars, direction, directionReplaceDelegate)
                .Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            double latDegs = 0;
            double latMins = 0;
            double latSecs = 0;

            double lonDegs = 0;
            double lonMins = 0;
            double lonSecs = 0;

            //process the remaining characters
            //Example DD MM.MMMM
            try
            {
                switch (direcvals.Length)
                {
                    case 8:
                        //DD MM SS.SSSSS
                        latDegs = double.Parse(direcvals[0].TrimEnd(',')
                            , System.Globalization.NumberFormatInfo.CurrentInfo);
                        latMins = double.Parse(direcvals[1].TrimEnd(',')
                            , System.Globalization.NumberFormatInfo.CurrentInfo);
                        latSecs = double.Parse(direcvals[2].TrimEnd(',')
                            , System.Globalization.NumberFormatInfo.CurrentInfo);

                        lonDegs = double.Parse(direcvals[4].TrimEnd(',')
                            , System.Globalization.NumberFormatInfo.CurrentInfo);
                        lonMins = double.Parse(direcvals[5].TrimEnd(',')
                            , System.Globalization.NumberFormatInfo.CurrentInfo);
                        lonSecs = double.Parse(direcvals[6].TrimEnd(',')
                            , System.Globalization.NumberFormatInfo.CurrentInfo);

                        // For tokens 10, 30, 36 this gives 10 + 30/60 + 36/3600 = 10.51.
                        latitude = (float)(latDegs + (latMins / 60) + (latSecs / 3600));
                        longitude = (float)(lonDegs + (lonMins / 60) + (lonSecs / 3600));

                        // A direction token containing GlobalStrings.S or GlobalStrings.W negates
                        // the value, even if the degrees were already negative.
                        if (direcvals[3].ToUpper().Contains(GlobalStrings.S))
                            latitude *= -1;

                        if (direcvals[7].ToUpper().Contains(GlobalStrings.W))
                            longitude *= -1;

                        valid = true;
                        break;
                    case 6:
                        //DD MM.MMMM
                        latDegs = double.Parse(direcvals[0].TrimEnd(',')
                            , System.Globalization.NumberFormatInfo.CurrentInfo);
                        latMins = double.Parse(direcvals[1].TrimEnd(',')
                            , System.Globalization.NumberFormatInfo.CurrentInfo);

                        lonDegs = double.Parse(direcvals[3].TrimEnd(',')
                            , System.Globalization.NumberFormatInfo.CurrentInfo);
                        lonMins = double.Parse(direcvals[4].TrimEnd(',')
                            , System.Globalization.NumberFormatInfo.CurrentInfo);

                        // For tokens 40 and 26.767 the latitude is 40 + 26.767/60 ≈ 40.4461.
                        latitude = (float)(latDegs + (latMins / 60));
                        longitude = (float)(lonDegs + (lonMins / 60));

                        if (direcvals[2].ToUpper().Contains(GlobalStrings.S))
                            latitude *= -1;

                        if (direcvals[5].ToUpper().Contains(GlobalStrings.W))
                            longitude *= -1;

                        valid = true;
                        break;
                    case 4:
                        //DD.DDDDD
                        latitude = float.Parse(direcvals[0],
                            System.Globalization.NumberFormatInfo.CurrentInfo);
                        longitude = float.Parse(direcvals[2],
                            System.Globalization.NumberFormatInfo.CurrentInfo);

                        if (direcvals[1].ToUpper().Contains(GlobalStrings.S))
                            latitude = latitude * -1;

                        if (direcvals[3].ToUpper().Contains(GlobalStrings.W))
                            longitude = longitude * -1;

                        valid = true;
                        break;
                    // With no direction tokens, the sign comes only from a leading '-', and the
                    // first number is always taken as latitude.
                    case 2:

                        latitude = float.Parse(direcvals[0].TrimEnd(','),
                             System.Globalization.NumberFormatInfo.CurrentInfo);
                        longitude = float.Parse(direcvals[1].TrimEnd(','),
                             System.Globalization.NumberFormatInfo.CurrentInfo);

                        valid = true;
                        break;
                    default:
                        valid = false;
                        break;
                }
            }
            catch
            {
                valid = false;
            }

            // normalize to supported range
            if (latitude > 89.9999)
                latitude = 89.9999f;
            if (latitude < -89.9999)
                latitude = -89.9999f;
            if (longitude > 179.9999)
                longitude = 179.9999f;
            if (longitude < -179.9999)
                longitude = -179.9999f;

            // The clamping above runs whatever valid is, so 95 becomes 89.9999 and -200 becomes
            // -179.9999, and a failed parse still returns 0 or clamped values.
            return valid;
        }

        /// <summary>
        /// Multiplies by 180/π and is the exact inverse of ConvertCartToDeg, so a stored value
        /// round-trips to degrees for display and for the dialog.
        /// </summary>
        public static float ConvertDegToCart(float deg)
        {
            return (float)(57.2957795130823208 * deg);
        }

        public static float ConvertCartToDeg(float cart)
        {
            return (float)(cart * Math.PI / 180);
        }
        #endregion GPS String Parsing / Formatting

        #endregion

        #region Event Handling

        protected override void textBox_Leave(object sender, EventArgs e)
        {
            // Parses before the base leave handling runs, with force false so unchanged text is
            // skipped.
            this.TextChangedHandler(false); // parse string if changed and valid
            base.textBox_Leave(sender, e);
        }

        /// <summary>
        /// Opens the calculator for the current coordinates, treating a null coordinate as zero,
        /// and also passes the current text as InvalidString. Cancel changes nothing; OK stores the
        /// dialog's string and coordinates and raises PlaceNameChanged through PlaceNameHasChanged.
        /// </summary>
        private void buttonLaunchCalculator_Click(object sender, EventArgs e)
        {
            GPSCalculatorDialog gpsDlg = new GPSCalculatorDialog();

            float lat = (Latitude == null) ? 0 : (float)Latitude;
            float lon = (Longitude == null) ? 0 : (float)Longitude;
            gpsDlg.InitDialogWithCoordinates(ConvertDegToCart(lat), ConvertDegToCart(lon));
            gpsDlg.InvalidString = this.textBox.Text;

            float? defLat = null, defLon = null;
            GetDefaultLatLon(ref defLat, ref defLon);
            if (defLat != null && defLon != null)
            {
                // If you already won't it defaulted in init, don't worry about it. 1/10,000 of a degree of accuracy should be ok
                if (Math.Round(lat, 5) != Math.Round((float)defLat, 5) || Math.Round(lon, 5) != Math.Round((float)defLon, 5))
                    gpsDlg.DefaultCoordinates = new float[] { ConvertDegToCart((float)defLat), ConvertDegToCart((float)defLon) };
            }

            if (gpsDlg.ShowDialog(this.ParentForm) == DialogResult.OK)
            {
                textBox.Text = gpsDlg.ValidString;
                this.DecodeStringToDD(this.textBox.Text, out lat, out lon);
                Latitude = ConvertCartToDeg(lat);
                Longitude = ConvertCartToDeg(lon);

                PlaceNameHasChanged();
            }
        }
        #endregion Event Handling

        /// <summary>
        /// Sets the hint and grey text, attaches the calculator tooltip to the icon button, and
        /// routes the button's clicks to buttonLaunchCalculator_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.textBox)).BeginInit();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.textBox.HintText = FTM.Shared.GlobalStrings.GPSLatLon;
            // 
            // toolTip1
            // 
            this.toolTip1.SetToolTip(this.btnIcon, FTM.Shared.GlobalStrings.LocationCalculator);
            this.btnIcon.Click += new System.EventHandler(this.buttonLaunchCalculator_Click);
            this.toolTip1.ShowAlways = true;
            // 
            // GPSTextInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "GPSTextInputControl";
            ((System.ComponentModel.ISupportInitialize)(this.textBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
