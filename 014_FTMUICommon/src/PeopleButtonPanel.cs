namespace FTM.UI.Common
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using FTM.Shared;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using Microsoft.Practices.ObjectBuilder;
    using Microsoft.Practices.CompositeUI.WinForms;
    using Shared.Services;
    using System.Drawing;
    using Settings = FTM.Shared.Settings;
    using System.Windows.Forms.Integration;

    /// <summary>
    /// Button panel with the add, delete, color coding, print and share actions for people.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public partial class PeopleButtonPanel : UserControl, IPeopleButtonPanel
    {
        #region Constructor

        /// <summary>
        /// Creates and initializes a new instance of the <see cref="PeopleButtonPanel"/> class.
        /// </summary>
        public PeopleButtonPanel()
        {
            this.InitializeComponent();

            // Since the control is manually placed on the main view, 
            // section and page does not work
            this.BackColor = Settings.Default.BackgroundPanel;

            // Add Event Handlers
            this._PeopleButtonPanel.buttonAdd.Click += this.buttonAdd_Click;
            this._PeopleButtonPanel.buttonColors.Click += this.buttonColors_Click;
            this._PeopleButtonPanel.buttonDelete.Click += this.buttonDelete_Click;

            // tool tips
            this.toolTip = new ToolTip(this.components)
                               {
                                   Active = true,
                                   AutoPopDelay = 5000,
                                   AutomaticDelay = 1000,
                                   ReshowDelay = 500,
                                   ShowAlways = true
                               };
            // Tooltips are set here rather than in the designer, so the strings come from
            // GlobalStrings at run time.
            this.toolTip.SetToolTip(this._PeopleButtonPanel.buttonColors, GlobalStrings.ColorCoding);
            this.toolTip.SetToolTip(this._PeopleButtonPanel.buttonAdd, GlobalStrings.AddPerson);
            this.toolTip.SetToolTip(this._PeopleButtonPanel.buttonDelete, GlobalStrings.DeletePerson);
            this.toolTip.SetToolTip(this._PeopleButtonPanel.buttonPrint, GlobalStrings.Print);
            this.toolTip.SetToolTip(this._PeopleButtonPanel.buttonShare, GlobalStrings.Share);

            // Image List

            this._PeopleButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.person_add);
            this._PeopleButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.person_delete);
            this._PeopleButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_print);
            this._PeopleButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_share);
            this._PeopleButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.lpane_index);
            this._PeopleButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_print_disabled);
            this._PeopleButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_share_disabled);
            this._PeopleButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.person_color);

            // These indexes depend on the order of the Add calls above: 0 add, 1 delete, 2 print,
            // 3 share, 4 lpane_index, 5 print disabled, 6 share disabled, 7 colour. Inserting or
            // reordering an image shifts every index after it.
            this._PeopleButtonPanel.buttonColors.ImageIndex = 7;

            // Initialize drop down button image from the image list
            this._PeopleButtonPanel.buttonAdd.ImageIndex = 0;
            this._PeopleButtonPanel.buttonDelete.ImageIndex = 1;

            //Print Context Menu
            this._PeopleButtonPanel.buttonPrint.ContextMenuStrip = this.contextMenuPrint;
            // Assigning the ContextMenuStrip also lets a right-click open these menus. The Click
            // handlers below open the same strip on a left-click, anchored below the button.
            this._PeopleButtonPanel.buttonShare.ContextMenuStrip = this.contextMenuShare;
            this._PeopleButtonPanel.buttonPrint.Click += this.buttonPrint_Click;
            this._PeopleButtonPanel.buttonShare.Click += this.buttonShare_Click;

            // The upload item and the separator below it are hidden together, so the share menu
            // does not start with an empty separator line.
            this.uploadToFenberacomToolStripMenuItem.Visible = false;
            this.toolStripMenuItem1.Visible = false;

            this.Disposed += this.PeopleButtonPanel_Disposed;
        }

        /// <summary>
        /// Handles the Disposed event is fired when the host control is disposed. 
        /// (this Control may still be in use) and gets rid of host control if created
        /// </summary>
        private void PeopleButtonPanel_Disposed(object sender, EventArgs e)
        {
            // if was created, remove control host from toolstrip
            if (this.colorCodingPopupElementHost != null)
            {
                // The element host is disposed when the panel is disposed. The host sits in a
                // ToolStripControlHost inside a ToolStripDropDown that is not among the panel's
                // child controls.
                this.colorCodingPopupElementHost.Dispose();
            }
        }

        /// <summary>
        /// A left-click opens the print menu anchored below the button, not at the cursor.
        /// </summary>
        private void buttonPrint_Click(object sender, EventArgs e)
        {
            this.ShowPrintContextMenu();
        }

        /// <summary>
        /// A left-click opens the share menu below the button; the Opening handler rechecks the
        /// upload item each time.
        /// </summary>
        private void buttonShare_Click(object sender, EventArgs e)
        {
            this.ShowShareContextMenu();
        }

        #endregion

        #region IPeopleButtonPanel Members

        void IPeopleButtonPanel.PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            // SettingsChanged is treated as a flag set, so a change notice that also carries other
            // flags still repaints when the colour bit is present.
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.ColorChanged) != 0)
            {
                this.SetDisplayColors();
            }
        }

        /// <summary>
        /// For accessibility reasons only, this API is provided in the case that, we
        /// want to trigger the context menu programatically, similar to the share button
        /// </summary>
        void IPeopleButtonPanel.ShowPrintOptions()
        {
            // Passes true so the menu opens at the mouse position instead of below the print
            // button.
            this.ShowPrintContextMenu(true);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// This function sets the display colors.
        /// </summary>
        private void SetDisplayColors()
        {
            // Every button is set explicitly to the panel colour, because a new panel background
            // alone is not shown on the buttons.
            this._PeopleButtonPanel.BackColor = Settings.Default.BackgroundPanel;
            this._PeopleButtonPanel.buttonColors.BackColor = Settings.Default.BackgroundPanel;
            this._PeopleButtonPanel.buttonAdd.BackColor = Settings.Default.BackgroundPanel;
            this._PeopleButtonPanel.buttonDelete.BackColor = Settings.Default.BackgroundPanel;
            this._PeopleButtonPanel.buttonPrint.BackColor = Settings.Default.BackgroundPanel;
            this._PeopleButtonPanel.buttonShare.BackColor = Settings.Default.BackgroundPanel;
        }

        #endregion
        #region Presenter

        /// <summary>
        /// The presenter.
        /// </summary>
        [CreateNew]
        public PeopleButtonPanelPresenter Presenter
        {
            set
            {
                // View must be set before IsReadOnly is queried, in case the presenter needs its
                // view. A read-only tree disables colour, add and delete, while print and share
                // stay available.
                this._presenter = value;
                this._presenter.View = this;
                // This runs on every injection, so replacing the presenter re-evaluates read-only.
                // The earlier presenter is not disposed here; Dispose only releases the one held
                // at that time.
                this.PrivatizeControl(_presenter.IsReadOnly());
            }
        }

        /// <summary>
        /// The privatize control.
        /// </summary>
        /// <param name="privatize">
        /// The privatize.
        /// </param>
        public void PrivatizeControl(bool privatize)
        {
            // Only the three buttons that change the tree are toggled. Print and share enabled
            // state is left unchanged.
            if (privatize)
            {
                this._PeopleButtonPanel.buttonColors.Enabled = false;
                this._PeopleButtonPanel.buttonAdd.Enabled = false;
                this._PeopleButtonPanel.buttonDelete.Enabled = false;
            }
            else
            {
                this._PeopleButtonPanel.buttonColors.Enabled = true;
                this._PeopleButtonPanel.buttonAdd.Enabled = true;
                this._PeopleButtonPanel.buttonDelete.Enabled = true;
            }
        }

        /// <summary>
        /// Sets the image on the print and share button based on if they are enabled
        /// </summary>
        private void _PeopleButtonPanel_Load(object sender, EventArgs e)
        {
            // Print and share images are picked once at load, from the enabled state at that
            // moment (2/5 and 3/6). Enabling or disabling the buttons later does not swap the
            // image.
            if (this._PeopleButtonPanel.buttonPrint.Enabled)
            {
                this._PeopleButtonPanel.buttonPrint.ImageIndex = 2;
            }
            else
            {
                this._PeopleButtonPanel.buttonPrint.ImageIndex = 5;
            }

            if (this._PeopleButtonPanel.buttonShare.Enabled)
            {
               this._PeopleButtonPanel.buttonShare.ImageIndex = 3;
            }
            else 
            {
                this._PeopleButtonPanel.buttonShare.ImageIndex = 6;
            }
        }

        #endregion

        #region Actions

        /// <summary>
        /// The add father_ on click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void AddFather_Click(object sender, EventArgs e)
        {
            // The presenter takes a one-letter relation code: F father, M mother, E spouse, C
            // child.
            this._presenter.ShowAddPersonDialog("F");
        }

        /// <summary>
        /// The add mother_ on click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void AddMother_OnClick(object sender, EventArgs e)
        {
            this._presenter.ShowAddPersonDialog("M");
        }

        /// <summary>
        /// The add spouse_ on click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void AddSpouse_OnClick(object sender, EventArgs e)
        {
            this._presenter.ShowAddPersonDialog("E");
        }

        /// <summary>
        /// The add child_ on click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void AddChild_OnClick(object sender, EventArgs e)
        {
            this._presenter.ShowAddPersonDialog("C");
        }

        /// <summary>
        /// The add unrelated person_ on click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void AddUnrelatedPerson_OnClick(object sender, EventArgs e)
        {
            // An empty code is used for a person added with no relation to the selected one.
            this._presenter.ShowAddPersonDialog(string.Empty);
        }

        /// <summary>
        /// The buttonAdd_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Anchored at the add button's bottom-left in _PeopleButtonPanel coordinates, opening
            // down and to the right like the print and share menus.
            this.AddPersonDropDownMenu.Show(
                (Control)this._PeopleButtonPanel,
                new Point(this._PeopleButtonPanel.buttonAdd.Bounds.Left, this._PeopleButtonPanel.buttonAdd.Bounds.Bottom),
                ToolStripDropDownDirection.BelowRight);
        }

        /// <summary>
        /// The buttonColors_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void buttonColors_Click(object sender, EventArgs e)
        {
            this.ShowColorCodingPopup();
        }

        #region Color Code Button Panel
        /// <summary>
        /// The popup control is reused across opens. Its event handlers exist only between Show and
        /// Closed, so a pick made while it is closed reaches no presenter.
        /// </summary>
        private void ShowColorCodingPopup()
        {
            // get the currently selected colors for the person radio buttons.
            SingleColors personColor = 0;
            // These start at 0 so the popup still gets a defined value when
            // GetSelectedPersonColors throws before assigning its out parameters.
            SingleColors ancestorsColor = 0;
            SingleColors descendantsColor = 0;
            QuadColors ancestorsColor4 = 0;

            try
            {
                // If the presenter throws here, every colour stays 0 and the popup opens with
                // nothing selected instead of failing.
                this._presenter.GetSelectedPersonColors(out personColor, out ancestorsColor,
                    out ancestorsColor4, out descendantsColor);
            }
            catch (Exception )
            {
                // do nothing, no selected person color.
            }

            // initialize color coding popup control
            try
            {
                // Initialize runs before the handlers are attached, so setting the starting
                // colours does not raise the selection events or write back to the presenter.
                this.colorCodingPopupControl.InitializeWithColors(personColor, ancestorsColor, ancestorsColor4, descendantsColor);

                // Handlers are attached on every open and removed in ColorCodingPopup_Closed. If
                // that removal is skipped, the next open adds a second copy of each handler and
                // one pick is applied twice.
                this.colorCodingPopupControl.PersonColorSelected += this.ColorCodingPopupControl_PersonColorSelected;
                this.colorCodingPopupControl.AncestorsColorSelected += this.ColorCodingPopupControl_AncestorsColorSelected;
                this.colorCodingPopupControl.AncestorsQuadColorSelected += this.ColorCodingPopupControl_AncestorsQuadColorSelected;
                this.colorCodingPopupControl.DesendersColorSelected += this.ColorCodingPopupControl_DesendersColorSelected;
                this.colorCodingPopupControl.ClearAllColorsEnabled = this._presenter.IsAnyColorGroup();
                if (colorCodingPopupControl.ClearAllColorsEnabled)
                {
                    // Clear All is only wired when some colour group exists. The unconditional
                    // removal on close and on failure is still harmless, because removing a
                    // handler that was never added does nothing.
                    colorCodingPopupControl.ClearAllColorsSelected += ColorCodingPopupControl_ClearAllColorsSelected;
                }

                this.colorCodingPopupControl.RequestClosing += this.ColorCodingPopupControl_RequestClosing;
                // Closed is attached last, just before Show, so everything attached above is
                // released together when the drop-down closes.
                this.ColorCodingPopup.Closed += this.ColorCodingPopup_Closed;

                this.ColorCodingPopup.Show(this._PeopleButtonPanel, new Point(this._PeopleButtonPanel.buttonColors.Bounds.Left,
                    this._PeopleButtonPanel.buttonColors.Bounds.Bottom), ToolStripDropDownDirection.BelowRight);
            }
            catch (Exception)
            {
                // dispose of the item if there was an exception opening it
                this.ColorCodingPopup.Closed -= this.ColorCodingPopup_Closed;
                this.colorCodingPopupControl.RequestClosing -= this.ColorCodingPopupControl_RequestClosing;

                this.colorCodingPopupControl.PersonColorSelected -= this.ColorCodingPopupControl_PersonColorSelected;
                this.colorCodingPopupControl.AncestorsColorSelected -= this.ColorCodingPopupControl_AncestorsColorSelected;
                this.colorCodingPopupControl.AncestorsQuadColorSelected -= this.ColorCodingPopupControl_AncestorsQuadColorSelected;
                this.colorCodingPopupControl.DesendersColorSelected -= this.ColorCodingPopupControl_DesendersColorSelected;
                this.colorCodingPopupControl.ClearAllColorsSelected -= this.ColorCodingPopupControl_ClearAllColorsSelected;
            }
        }

        private void ColorCodingPopupControl_PersonColorSelected(SingleColors c)
        {
            try
            {
                // Any presenter exception is swallowed so a failed colour write cannot take down
                // the popup's event dispatch. The failure leaves no visible trace.
                this._presenter.SetCurrentPersonColor(c);
            }
            catch(Exception)
            {
            }
        }

        private void ColorCodingPopupControl_AncestorsColorSelected(SingleColors c)
        {
            try
            {
                this._presenter.SetAllAncestors1Color(c);
            }
            catch (Exception)
            {
            }
        }

        private void ColorCodingPopupControl_AncestorsQuadColorSelected(QuadColors qc)
        {
            try
            {
                this._presenter.SetAllAncestors4Color(qc);
            }
            catch (Exception)
            {
            }
        }

        private void ColorCodingPopupControl_DesendersColorSelected(SingleColors c)
        {
            try
            {
                this._presenter.SetAllDescendantsColor(c);
            }
            catch (Exception)
            {
            }
        }

        private void ColorCodingPopupControl_ClearAllColorsSelected()
        {
            try
            {
                // ClearColors runs first; if it throws, the popup keeps its current colours and
                // the Clear All state, so it still shows what the presenter holds.
                this._presenter.ClearColors();

                // initialize the control again with No colors
                this.colorCodingPopupControl.InitializeWithColors(0, 0, 0, 0);
                this.colorCodingPopupControl.ClearAllColorsEnabled = false;
            }
            catch (Exception)
            {
            }
        }

        private void ColorCodingPopup_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Closed is detached first, so the handler runs once per open; ShowColorCodingPopup
            // attaches it again next time.
            this.ColorCodingPopup.Closed -= this.ColorCodingPopup_Closed;
            this.colorCodingPopupControl.RequestClosing -= this.ColorCodingPopupControl_RequestClosing;

            this.colorCodingPopupControl.PersonColorSelected -= this.ColorCodingPopupControl_PersonColorSelected;
            this.colorCodingPopupControl.AncestorsColorSelected -= this.ColorCodingPopupControl_AncestorsColorSelected;
            this.colorCodingPopupControl.AncestorsQuadColorSelected -= this.ColorCodingPopupControl_AncestorsQuadColorSelected;
            this.colorCodingPopupControl.DesendersColorSelected -= this.ColorCodingPopupControl_DesendersColorSelected;
            this.colorCodingPopupControl.ClearAllColorsSelected -= this.ColorCodingPopupControl_ClearAllColorsSelected;
        }

        private void ColorCodingPopupControl_RequestClosing()
        {
            // Closing the drop-down raises ColorCodingPopup.Closed, which detaches all popup
            // handlers.
            this.ColorCodingPopup.Close();
        }

        #endregion

        /// <summary>
        /// The buttonDelete_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            this._presenter.DeletePerson();
        }

        /// <summary>
        /// The btnFindPerson_click event handler.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void btnFindPerson_Click(object sender, EventArgs e)
        {
            this._presenter.FindPersonDialog();
        }

        /// <summary>
        /// The menu item print pedigree_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void menuItemPrintPedigree_Click(object sender, EventArgs e)
        {
            this._presenter.PrintPedigreeChart();
        }

        /// <summary>
        /// The menu item print descendant_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void menuItemPrintDescendant_Click(object sender, EventArgs e)
        {
            this._presenter.PrintDescendantChart();
        }

        /// <summary>
        /// The menu item print family group sheet_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void menuItemPrintFamilyGroupSheet_Click(object sender, EventArgs e)
        {
            this._presenter.PrintFamilyGroupSheet();
        }

        /// <summary>
        /// The menu item print family view report_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void menuItemPrintFamilyViewReport_Click(object sender, EventArgs e)
        {
            this._presenter.PrintFamilyViewReport();
        }

        /// <summary>
        /// The menu item print individual report_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void menuItemPrintIndividualReport_Click(object sender, EventArgs e)
        {
            this._presenter.PrintIndividualReport();
        }

        /// <summary>
        /// The menu item print outline descendant_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void menuItemPrintOutlineDescendantReport_Click(object sender, EventArgs e)
        {
            this._presenter.PrintOutlineDescendantReport();
        }

        /// <summary>
        /// The menu item print outline ancestor_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void menuItemPrintOutlineAncestorReport_Click(object sender, EventArgs e)
        {
            this._presenter.PrintOutlineAncestorReport();
        }

        /// <summary>
        /// The menu item print photo album_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void menuItemPrintPhotoAlbum_Click(object sender, EventArgs e)
        {
            this._presenter.PrintPhotoAlbum();
        }

        /// <summary>
        /// The event handler for the print relationship report menu item click.
        /// </summary>
        /// <param name="sender">
        /// The objec that raised the event
        /// </param>
        /// <param name="e">
        /// The event arguments
        /// </param>
        private void printRelationshipReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._presenter.PrintRelationshipReport();
        }

        /// <summary>
        /// The event handler for the send family group sheet menu item click.
        /// </summary>
        /// <param name="sender">
        /// The object that raised the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void sendFamilyGroupSheet_Click(object sender, EventArgs e)
        {
            // true sends the report; the matching export handlers pass false to the same presenter
            // method.
            this._presenter.ShareFamilyGroupSheet(true);
        }

        /// <summary>
        /// The send family view report_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void sendFamilyViewReport_Click(object sender, EventArgs e)
        {
            this._presenter.ShareFamilyViewReport(true);
        }

        /// <summary>
        /// The event handler for the send individual report menu item click.
        /// </summary>
        /// <param name="sender">
        /// The object that raised the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void sendIndividualReport_Click(object sender, EventArgs e)
        {
            this._presenter.ShareIndividualReport(true);
        }

        /// <summary>
        /// The menu item share outline descendant report_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void menuItemShareOutlineDescendantReport_Click(object sender, EventArgs e)
        {
            this._presenter.ShareOutlineDescendantReport(true);
        }

        /// <summary>
        /// The menu item share outline ancestor report_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void menuItemShareOutlineAncestorReport_Click(object sender, EventArgs e)
        {
            this._presenter.ShareOutlineAncestorReport(true);
        }

        /// <summary>
        /// The event handler for the send photo album menu item click.
        /// </summary>
        /// <param name="sender">
        /// The object that raised the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void sendPhotoAlbum_Click(object sender, EventArgs e)
        {
            this._presenter.SharePhotoAlbum(true);
        }

        /// <summary>
        /// The event handler for the send relationship chart menu item click.
        /// </summary>
        /// <param name="sender">
        /// The object that raised the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void sendRelationshipChart_Click(object sender, EventArgs e)
        {
            this._presenter.ShareRelationshipReport(true);
        }

        /// <summary>
        /// The exportFamilyGroupSheet_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void exportFamilyGroupSheet_Click(object sender, EventArgs e)
        {
            this._presenter.ShareFamilyGroupSheet(false);
        }

        /// <summary>
        /// The export family view report_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void exportFamilyViewReport_Click(object sender, EventArgs e)
        {
            this._presenter.ShareFamilyViewReport(false);
        }

        /// <summary>
        /// The export individual report_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void exportIndividualReport_Click(object sender, EventArgs e)
        {
            this._presenter.ShareIndividualReport(false);
        }

        /// <summary>
        /// The exportOutlineDescendantReportToolStripMenuItem_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void exportOutlineDescendantReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._presenter.ShareOutlineDescendantReport(false);
        }

        /// <summary>
        /// The exportOutlineAncestorReportToolStripMenuItem_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void exportOutlineAncestorReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._presenter.ShareOutlineAncestorReport(false);
        }

        /// <summary>
        /// The exportPhotoAlbum_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void exportPhotoAlbum_Click(object sender, EventArgs e)
        {
            this._presenter.SharePhotoAlbum(false);
        }

        /// <summary>
        /// The export relationship chart click.
        /// </summary>
        /// <param name="sender">
        /// The object that raised the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void exportRelationshipChart_Click(object sender, EventArgs e)
        {
            this._presenter.ShareRelationshipReport(false);
        }

        /// <summary>
        /// The upload to Fenbera.com item click
        /// </summary>
        private void uploadToFenberacomToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The upload item is hidden in the constructor, so this handler only fires if that
            // item is made visible.
            this._presenter.UploadToFenbera();
        }

        /// <summary>
        /// Prints the timeline report
        /// </summary>
        private void printTimelineReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._presenter.PrintTimelineReport();
        }

        /// <summary>
        /// The event handler for the send timeline report menu item click.
        /// </summary>
        private void sendTimelineReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._presenter.ShareTimelineReport(true);
        }

        /// <summary>
        /// The event handler for the export timeline report menu item click.
        /// </summary>
        private void exportTimelineReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._presenter.ShareTimelineReport(false);
        }

        /// <summary>
        /// When the context menu for share is opened, it needs to recheck the status of all options.
        /// </summary>
        private void contextMenuShare_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Upload is enabled only while the sync service reports no current state, and this is
            // rechecked on every open. Get<ISyncService>(true) requires the service to be
            // registered in the root work item. The item itself is hidden in the constructor, so
            // this has no visible effect until it is shown.
            this.uploadToFenberacomToolStripMenuItem.Enabled = (this._presenter.WorkItem.RootWorkItem.Services.Get<ISyncService>(true).GetCurrentState() == null);
        }

        /// <summary>
        /// Shows the print context menu below the print button, or at the mouse position.
        /// </summary>
        private void ShowPrintContextMenu(bool showAtMouse = false)
        {
            if (showAtMouse)
            {
                // Accessibility path: opens at the cursor, since it may be triggered without a
                // click on the print button.
                this._PeopleButtonPanel.buttonPrint.ContextMenuStrip.Show(Cursor.Position);
                return;
            }

            // The point is given in _PeopleButtonPanel coordinates, so the menu opens at the print
            // button's bottom-left.
            this._PeopleButtonPanel.buttonPrint.ContextMenuStrip.Show(this._PeopleButtonPanel,
                    new Point(this._PeopleButtonPanel.buttonPrint.Left, this._PeopleButtonPanel.buttonPrint.Bottom),
                    ToolStripDropDownDirection.BelowRight);
        }

        /// <summary>
        /// This does the actual work to launch the context menu for the Share button.
        /// </summary>
        private void ShowShareContextMenu()
        {
            this._PeopleButtonPanel.buttonShare.ContextMenuStrip.Show(this._PeopleButtonPanel,
                    new Point(this._PeopleButtonPanel.buttonShare.Left, this._PeopleButtonPanel.buttonShare.Bottom),
                    ToolStripDropDownDirection.BelowRight);
        }

        #endregion

        private PeopleButtonPanelPresenter _presenter;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        public ButtonPanel _PeopleButtonPanel;
        private ContextMenuStrip AddPersonDropDownMenu;
        private ToolStripMenuItem addFatherToolStripMenuItem;
        private ToolStripMenuItem addMotherToolStripMenuItem;
        private ToolStripMenuItem addSpouseToolStripMenuItem;
        private ToolStripMenuItem addChildToolStripMenuItem;
        private ToolStripMenuItem addUnrelatedPersonToolStripMenuItem;
        private ContextMenuStrip contextMenuPrint;
        private ToolStripMenuItem menuItemPrintPedigree;
        private ToolStripMenuItem menuItemPrintFamilyGroupSheet;
        private ToolStripMenuItem menuItemPrintIndividualReport;
        private ToolStripMenuItem printRelationshipReportToolStripMenuItem;
        private ContextMenuStrip contextMenuShare;
        private ToolStripMenuItem menuItemSharePedigree;
        private ToolStripMenuItem menuItemShareFamilyGroup;
        private ToolStripMenuItem menuItemShareIndividualReport;
        private ToolStripMenuItem shareToolStripMenuItem;
        private ToolStripMenuItem printPhotoAlbumToolStripMenuItem;
        private ToolStripMenuItem uploadToFenberacomToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem exportPedigreeChartToolStripMenuItem;
        private ToolStripMenuItem exportFamilyGroupSheetToolStripMenuItem;
        private ToolStripMenuItem exportPhotoAlbumToolStripMenuItem;
        private ToolStripMenuItem exportRelationshipReportToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem sharePhotoAlbumToolStripMenuItem;
        private ToolStripMenuItem exportIndividualReportToolStripMenuItem;
        private ToolStripMenuItem printTimelineReportToolStripMenuItem;
        private ToolStripMenuItem sendTimelineReportToolStripMenuItem;
        private ToolStripMenuItem exportTimelineReportToolStripMenuItem;
        private ToolStripMenuItem menuItemPrintFamilyViewReport;
        private ToolStripMenuItem menuItemShareFamilyViewReport;
        private ToolStripMenuItem exportFamilyViewReportToolStripMenuItem;
        private ColorCodingPopup colorCodingPopupControl;
        private ElementHost colorCodingPopupElementHost;
        private ToolStripControlHost colorCodingMenu2ControlHost;
        private ToolStripDropDown ColorCodingPopup;
    }
}
