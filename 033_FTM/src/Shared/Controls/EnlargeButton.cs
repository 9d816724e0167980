using System;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared.WnFmConverters;

namespace FTM.Shared.Controls
{
    /// <summary>
    /// This class represents a button which adapts its image depending on if it is checked or not.
    /// If it is not checked an enlarging symbol is displayed, if it is checked a minimizing symbol
    /// is shown.
    /// </summary>
    public class EnlargeButton : CheckBox
    {
        /// <summary> The tooltip of the button. </summary>
        private readonly ToolTip _toolTip;

        /// <summary> Initializes a new instance of the <see cref="EnlargeButton" /> class. </summary>
        public EnlargeButton()
        {
            this.MinimumSize = new Size(24, 24);
            this.ImageAlign = ContentAlignment.MiddleCenter;
            // The unchecked state shows Enlarge. OnCheckedChanged swaps to Minimize when the
            // button is checked.
            this.Image = GlobalResources.Enlarge;
            _toolTip = new ToolTip();
            _toolTip.SetToolTip(this, FTM.Shared.Controls.Properties.Resources.EnlargeButtonTooltip);
            UpdateAppearance();
        }

        /// <summary> Updates the visual appearance of the <see cref="EnlargeButton"/>. </summary>
        public void UpdateAppearance(Color? forcedBackColor = null)
        {
            void AppearanceUpdater ()
            {
                this.Appearance = Appearance.Button;
                this.FlatStyle = FlatStyle.Flat;
                // The same colour is used for normal, checked and hover states, so the flat button
                // never changes colour. forcedBackColor replaces the settings colour in all three.
                this.BackColor = forcedBackColor ?? Settings.Default.ControlLightColor;
                this.FlatAppearance.BorderSize = 0;
                this.FlatAppearance.CheckedBackColor = forcedBackColor ?? Settings.Default.ControlLightColor;
                this.FlatAppearance.MouseOverBackColor = forcedBackColor ?? Settings.Default.ControlLightColor;
            }

            // Setting these properties from another thread would fail, so the update is marshalled
            // to the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke((Action) AppearanceUpdater);
                return;
            }

            AppearanceUpdater();
        }

        /// <summary>
        /// This method ensures that the correct image is shown for the checked (minimizing symbol) or
        /// unchecked state (enlarging symbol).
        /// </summary>
        /// <param name="e">EventArgs if the Change event fired.</param>
        protected override void OnCheckedChanged(EventArgs e)
        {
            if (this.Checked)
            {
                this.Image = GlobalResources.Minimize;
            }
            else
            {
                this.Image = GlobalResources.Enlarge;
            }

            // The image is swapped before base raises CheckedChanged, so handlers already see the
            // new image.
            base.OnCheckedChanged(e);
        }

        public void AddShortcutTextInToolTip(Keys keyShortcut)
        {
            string text = _toolTip.GetToolTip(this);
            // This appends to the current text, so each call adds another shortcut suffix.
            _toolTip.SetToolTip(this, text + " (" + keyShortcut.ConvertKeysToString() + ")");
        }
    }
}
