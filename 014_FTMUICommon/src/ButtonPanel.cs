/*
 * Shows a panel of five image buttons with hover and press colours, and lets a caller hide or
 * restore the share button while the other buttons close the gap. The constructor records each
 * button's designer position as a slot. RemoveShareButton hands those slots to the buttons still
 * shown. A LocationChanged handler writes any later move back into its slot, so the next reshuffle
 * uses it. The slots are read from the controls that InitializeComponent adds, so it must run
 * first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Shared.Controls;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using System.ComponentModel;
using Settings = FTM.Shared.Settings;

namespace FTM.UI.Common
{
    [SmartPart, ToolboxItem(false)]
    public class ButtonPanel : UserControl
    {
        /// <summary>
        /// Slot 0 holds the share button's designer position, because it was added to Controls last
        /// and the list is reversed.
        /// </summary>
        readonly List<Point> _buttonsLayout;
        /// <summary>
        /// These are the buttons in the order they first appeared in Controls, filtered with
        /// Controls.Contains to find the ones shown.
        /// </summary>
        readonly List<Control> _buttons;

        private IContainer components;
        public Button buttonAdd;
        public Button buttonDelete;
        public Button buttonPrint;
        public Button buttonShare;
        public ImageList imageListButtonPanel;
        public Button buttonColors;

        public ButtonPanel()
        {
            InitializeComponent();
            Font = new Font(GlobalStrings.Font_MSSanSerif, 8.25f, FontStyle.Regular);
            BackColor = Settings.Default.BackgroundPanel;
            buttonAdd.BackColor = Settings.Default.BackgroundPanel;
            buttonDelete.BackColor = Settings.Default.BackgroundPanel;
            buttonPrint.BackColor = Settings.Default.BackgroundPanel;
            buttonShare.BackColor = Settings.Default.BackgroundPanel;

            // Retrieve the original layout so we know where to put the buttons again after we remove the share button
            
            _buttonsLayout = new List<Point>(Controls.Count);
            _buttons = new List<Control>(Controls.Count);
            foreach (var obj in Controls)
            {
                var btn = obj as Button;
                if (btn != null)
                {
                    _buttonsLayout.Add(btn.Location);
                    _buttons.Add(btn);
                    btn.LocationChanged += ButtonLocationChanged;
                }
            }
            
            // _buttons keeps the order buttons were added (Controls changes it when a hovered
            // button is brought to front), so after reversing, slot j belongs to the button
            // Count - 1 - j of those present. RemoveShareButton walks them in that same order.
            _buttonsLayout.Reverse();
        }

        /// <summary>
        /// RemoveShareButton's own moves also raise this handler. The location written back is then
        /// the one just taken from that slot, so the list is unchanged.
        /// </summary>
        private void ButtonLocationChanged(object sender, EventArgs e)
        {
            var btn = sender as Button;
            if (btn != null)
            {
                var present = _buttons.FindAll(Controls.Contains);
                var i = present.IndexOf(btn);
                if (i >= 0)
                {
                    // This uses the same reversed mapping over the buttons there are now, so the
                    // stored slot follows a button that is moved, with or without the share button.
                    _buttonsLayout[present.Count - i - 1] = btn.Location;
                }
            }
        }

        public void RemoveShareButton(bool remove)
        {
            var present = Controls.Contains(buttonShare);
            // Returns unless the call changes state: removing while share is shown, or restoring
            // while it is absent. Repeated calls do nothing.
            if (remove != present) return;

            try
            {
                //suspend layout so we don't see all the funkiness going on
                SuspendLayout();
                if (remove)
                {
                    Controls.Remove(buttonShare);
                }
                else
                {
                    Controls.Add(buttonShare);
                }

                // after we remove the button, we need to update the rest buttons locations
                var shown = _buttons.FindAll(Controls.Contains);
                if (shown.Count > 0)
                {
                    var j = 0;
                    // With share removed, shown is Colors, Delete, Add, Print. Walking from the
                    // end, Print takes slot 0 (share's spot), Add takes slot 1 (Print's), Delete
                    // slot 2 and Colors slot 3, so each shifts over by one. Restoring share gives
                    // it slot 0 again and sends the rest back.
                    for (var i = shown.Count - 1; i >= 0; i--)
                    {
                        // shown never has more entries than there are slots, so Math.Min only
                        // bounds the index.
                        shown[i].Location = _buttonsLayout[Math.Min(j, _buttonsLayout.Count - 1)];
                        j++;
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                //resume layout
                ResumeLayout(false);
            }
        }

        private void button_MouseEnter(object sender, EventArgs e)
        {
            var btn = sender as Button;
            // BringToFront moves the button to index 0 of Controls; the layout slots are matched
            // against _buttons, whose order it leaves alone.
            btn.BringToFront();
            btn.FlatStyle = FlatStyle.Standard;
            btn.BackColor =  FTM.Shared.Settings.Default.ButtonOrangeDarkLight;
        }

        /// <summary>
        /// Restores the flat, panel-coloured look that button_MouseEnter replaced.
        /// </summary>
        private void button_MouseLeave(object sender, EventArgs e)
        {
            (sender as Button).FlatStyle = FlatStyle.Flat;
            (sender as Button).BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
        }

        /// <summary>
        /// Wired to every button except buttonColors, which gets only the hover handlers.
        /// </summary>
        private void buttonFind_MouseDown(object sender, MouseEventArgs e)
        {
            (sender as Button).FlatStyle = FlatStyle.Standard;
            (sender as Button).BackColor = FTM.Shared.Settings.Default.ButtonOrangeLightDark;
        }

        private void ButtonPanel_Load(object sender, EventArgs e)
        {
            BackColor = Settings.Default.BackgroundPanel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ButtonPanel));
            buttonAdd = new Button();
            imageListButtonPanel = new ImageList(components);
            buttonDelete = new Button();
            buttonPrint = new Button();
            buttonShare = new Button();
            buttonColors = new Button();
            SuspendLayout();
            // 
            // buttonAdd
            // 
            resources.ApplyResources(buttonAdd, "buttonAdd");
            buttonAdd.Cursor = Cursors.Hand;
            buttonAdd.FlatAppearance.BorderSize = 0;
            buttonAdd.ImageList = imageListButtonPanel;
            buttonAdd.Name = "buttonAdd";
            buttonAdd.MouseDown += buttonFind_MouseDown;
            buttonAdd.MouseEnter += button_MouseEnter;
            buttonAdd.MouseLeave += button_MouseLeave;
            // 
            // imageListButtonPanel
            // 
            imageListButtonPanel.ColorDepth = ColorDepth.Depth32Bit;
            resources.ApplyResources(imageListButtonPanel, "imageListButtonPanel");
            imageListButtonPanel.TransparentColor = Color.Transparent;
            // 
            // buttonDelete
            // 
            resources.ApplyResources(buttonDelete, "buttonDelete");
            buttonDelete.Cursor = Cursors.Hand;
            buttonDelete.FlatAppearance.BorderSize = 0;
            buttonDelete.ImageList = imageListButtonPanel;
            buttonDelete.Name = "buttonDelete";
            buttonDelete.MouseDown += buttonFind_MouseDown;
            buttonDelete.MouseEnter += button_MouseEnter;
            buttonDelete.MouseLeave += button_MouseLeave;
            // 
            // buttonPrint
            // 
            resources.ApplyResources(buttonPrint, "buttonPrint");
            buttonPrint.Cursor = Cursors.Hand;
            buttonPrint.FlatAppearance.BorderSize = 0;
            buttonPrint.ImageList = imageListButtonPanel;
            buttonPrint.Name = "buttonPrint";
            buttonPrint.MouseDown += buttonFind_MouseDown;
            buttonPrint.MouseEnter += button_MouseEnter;
            buttonPrint.MouseLeave += button_MouseLeave;
            // 
            // buttonShare
            // 
            resources.ApplyResources(buttonShare, "buttonShare");
            buttonShare.Cursor = Cursors.Hand;
            buttonShare.FlatAppearance.BorderSize = 0;
            buttonShare.ImageList = imageListButtonPanel;
            buttonShare.Name = "buttonShare";
            buttonShare.MouseDown += buttonFind_MouseDown;
            buttonShare.MouseEnter += button_MouseEnter;
            buttonShare.MouseLeave += button_MouseLeave;
            // 
            // buttonColors
            // 
            resources.ApplyResources(buttonColors, "buttonColors");
            buttonColors.Cursor = Cursors.Hand;
            buttonColors.FlatAppearance.BorderSize = 0;
            buttonColors.ImageList = imageListButtonPanel;
            buttonColors.Name = "buttonColors";
            buttonColors.MouseEnter += button_MouseEnter;
            buttonColors.MouseLeave += button_MouseLeave;
            // 
            // ButtonPanel
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(buttonColors);
            Controls.Add(buttonDelete);
            Controls.Add(buttonAdd);
            Controls.Add(buttonPrint);
            Controls.Add(buttonShare);
            Name = "ButtonPanel";
            resources.ApplyResources(this, "$this");
            Load += ButtonPanel_Load;
            ResumeLayout(false);
        }
    }
}
