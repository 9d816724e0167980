/*
 * Windows Forms strip of tab buttons that mirrors an observable collection of TabNavigationItem
 * view models. Collection changes create or drop one TabButton per item, tracked in _buttons and
 * hosted in a private panel that stacks its children left to right in child-index order. Whenever
 * the collection or an item's properties change, RefreshTabs reapplies each button's text, enabled
 * state, pressed state, top margin and position so the strip matches Tabs. A click leaves only the
 * clicked item selected and raises TabClicked; selection also shows as a top margin of 2, which
 * the button painter reads to choose the underline color.
 */
using FTM.Shared;
using FTM.Shared.ViewModels;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace FTM.UI.TreeSharingModule
{
    using System.Collections.ObjectModel;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;

    public class TabsNavigationPanel : UserControl
    {
        /// <summary>
        /// One button per distinct item; every item currently in Tabs has an entry, added when it
        /// first appears in NewItems.
        /// </summary>
        private Dictionary<TabNavigationItem, FTM.UI.Common.TabButton> _buttons;
        private IContainer components;
        private StackPanel flowLayoutPanel;
        /// <summary>
        /// Designer-created button with text Default, put in the panel by InitializeComponent;
        /// RefreshTabs removes it so only buttons from _buttons remain.
        /// </summary>
        private FTM.UI.Common.TabButton tabButton;
        public FTM.UI.Common.NavStackButtons _navStackButtons;

        public TabsNavigationPanel()
        {
            InitializeComponent();
            _buttons = new Dictionary<TabNavigationItem, FTM.UI.Common.TabButton>();

            Tabs = new ObservableCollection<TabNavigationItem>();
            Tabs.CollectionChanged += Tabs_CollectionChanged;
        }



        /// <summary>
        /// Content serialization makes the designer write the collection's items, and the
        /// collection editor lets them be edited in the property grid.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(UITypeEditor))]
        public ObservableCollection<TabNavigationItem> Tabs { get; }

        public event EventHandler<TabNavigationItem> TabClicked;

        /// <summary>
        /// Null when no item is selected, which makes SelectedTabIndex -1.
        /// </summary>
        public TabNavigationItem SelectedTab => Tabs.FirstOrDefault(t => t.IsSelected);

        public int SelectedTabIndex => Tabs.IndexOf(SelectedTab);


        private void Tabs_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //if all items have been removed
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Reset carries no old items, so the dictionary supplies the items to unhook and
                // the buttons to remove.
                foreach (var b in _buttons.Keys)
                {
                    b.PropertyChanged -= TabItemPropertyChanged;
                    var tab = _buttons[b];
                    flowLayoutPanel.Controls.Remove(tab);
                    tab.Click -= Button_Click;
                    tab.Paint -= Button_Paint;
                }

                _buttons.Clear();
                flowLayoutPanel.Controls.Clear();
            }
            else
            {
                // On Move the item is both old and new and still in Tabs, so it is skipped here
                // and found in the dictionary below, leaving RefreshTabs to reorder it; on Replace
                // the old item loses its button before the new one gets its own.
                if (e.OldItems?.Count > 0)
                {
                    foreach (TabNavigationItem item in e.OldItems)
                    {
                        // An item still present elsewhere in Tabs keeps its one button and handler.
                        if (Tabs.Contains(item))
                            continue;
                        item.PropertyChanged -= TabItemPropertyChanged;
                        var tab = _buttons[item];
                        flowLayoutPanel.Controls.Remove(tab);
                        _buttons.Remove(item);
                    }
                }
                if (e.NewItems?.Count > 0)
                {
                    foreach (TabNavigationItem tab in e.NewItems)
                    {
                        // An item added twice gets one button; its text and state are applied by
                        // the RefreshTabs call below, not here.
                        if (!_buttons.TryGetValue(tab, out var button))
                        {
                            tab.PropertyChanged += TabItemPropertyChanged;
                            button = new FTM.UI.Common.TabButton();
                            button.AutoSize = true;
                            button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                            button.Click += Button_Click;
                            button.CustomPaint += Button_Paint;
                            _buttons.Add(tab, button);
                            flowLayoutPanel.Controls.Add(button);
                        }
                    }
                }
            }
            RefreshTabs();
        }

        private void TabItemPropertyChanged(object item, PropertyChangedEventArgs e)
        {
            RefreshTabs();
        }

        private void RefreshTabs()
        {
            if (Tabs == null)
                return;

            // Layout is suspended so the many property and order changes lead to one layout pass
            // at ResumeLayout.
            SuspendLayout();
            // Removing the designer button first keeps the panel's child indexes equal to the
            // indexes in Tabs, which ApplyTabProperties relies on.
            if (tabButton.Parent != null)
            {
                flowLayoutPanel.Controls.Remove(tabButton);
            }

            foreach (var t in Tabs)
            {
                if (_buttons.TryGetValue(t, out var button))
                {
                    ApplyTabProperties(button, t);
                }
            }
            ResumeLayout();
        }

        private void Button_Paint(object sender, PaintEventArgs e)
        {
            var button = (FTM.UI.Common.TabButton)sender;
            // A top margin of 2 is set only for the selected tab, which gets the lighter
            // underline; every other button gets the gray one.
            var color = button.Margin.Top == 2 ? FTM.Shared.Settings.Default.ControlLightColor : FTM.Shared.Settings.Default.GrayTextColor;
            using (Pen pen = new Pen(color, 1))
            {
                System.Drawing.Rectangle myRectangle = button.ClientRectangle;
                // The underline is inset 2 pixels: on an 80 by 24 button it runs from (2, 22) to
                // (78, 22).
                e.Graphics.DrawLine(pen, myRectangle.Left + 2, myRectangle.Bottom - 2, myRectangle.Right - 2, myRectangle.Bottom - 2);
            }
        }

        private void flowLayoutPanel_Paint(object sender, PaintEventArgs e)
        {
            // Draws a 1-pixel gray rule along the panel's bottom pixel row.
            using (Pen pen = new Pen(FTM.Shared.Settings.Default.GrayTextColor, 1))
            {
                System.Drawing.Rectangle myRectangle = flowLayoutPanel.ClientRectangle;
                e.Graphics.DrawLine(pen, myRectangle.Left, myRectangle.Bottom - 1, myRectangle.Right, myRectangle.Bottom - 1);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (SolidBrush brush = new SolidBrush(FTM.Shared.Settings.Default.BackgroundPanel))
            {
                // The clipped area is filled first, then the control's own bottom rule is drawn
                // over it.
                e.Graphics.FillRectangle(brush, e.ClipRectangle);
            }
            using (Pen pen = new Pen(FTM.Shared.Settings.Default.GrayTextColor, 1))
            {
                e.Graphics.DrawLine(pen, ClientRectangle.Left, ClientRectangle.Bottom - 1, ClientRectangle.Right, ClientRectangle.Bottom - 1);
            }
        }


        private void Button_Click(object sender, EventArgs e)
        {
            if (sender is FTM.UI.Common.TabButton tabButton)
            {
                // All items are deselected before the clicked one is selected, so at most one
                // stays selected; tabButton here is the clicked button, not the field.
                foreach (var t in Tabs)
                {
                    t.IsSelected = false;
                }
                // Finds the item by scanning dictionary values; First throws if the button has no
                // entry.
                var item = _buttons.First(v => v.Value == tabButton).Key;

                item.IsSelected = true;
                // Called explicitly so the final selection is applied to every button; TabClicked
                // then gets the button as sender and the item as data.
                RefreshTabs();
                TabClicked?.Invoke(tabButton, item);
            }
        }

        private void ApplyTabProperties(FTM.UI.Common.TabButton button, TabNavigationItem viewModel)
        {
            button.MinimumSize = new Size(80, 24);
            button.Margin = new Padding(0, 3, 0, 0);
            button.Text = viewModel.FormattedTitle;
            button.Enabled = viewModel.IsEnabled;
            button.State = viewModel.IsSelected ? PushButtonState.Pressed : PushButtonState.Default;
            // An unselected button sits at Y 3 and a selected one at Y 2, because the stack layout
            // places each control at its top margin.
            if (viewModel.IsSelected)
            {
                button.Margin = new Padding(0, 2, 0, 0);
            }

            // Moving the button to the item's index in Tabs makes the left-to-right order follow
            // the collection order.
            var index = Tabs.IndexOf(viewModel);
            if (flowLayoutPanel.Controls.GetChildIndex(button) != index)
            {
                flowLayoutPanel.Controls.SetChildIndex(button, index);
            }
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
            this.flowLayoutPanel = new StackPanel();
            this.tabButton = new FTM.UI.Common.TabButton();
            this._navStackButtons = new FTM.UI.Common.NavStackButtons();
            this.flowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.flowLayoutPanel.Controls.Add(this.tabButton);
            this.flowLayoutPanel.Location = new System.Drawing.Point(58, 23);
            this.flowLayoutPanel.Margin = new Padding(0, 3, 0, 3);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new Size(538, 26);
            this.flowLayoutPanel.TabIndex = 17;
            this.flowLayoutPanel.Paint += new PaintEventHandler(this.flowLayoutPanel_Paint);
            // 
            // tabButton
            // 
            this.tabButton.AutoEllipsis = true;
            this.tabButton.Cursor = Cursors.Hand;
            this.tabButton.ImeMode = ImeMode.NoControl;
            this.tabButton.Location = new System.Drawing.Point(0, 3);
            this.tabButton.Margin = new Padding(0, 3, 0, 3);
            this.tabButton.Name = "tabButton";
            this.tabButton.Size = new Size(100, 22);
            this.tabButton.State = PushButtonState.Default;
            this.tabButton.TabIndex = 15;
            this.tabButton.Text = "Default";
            this.tabButton.UseVisualStyleBackColor = false;
            // 
            // _navStackButtons
            // 
            this._navStackButtons.Cursor = Cursors.Hand;
            this._navStackButtons.Location = new System.Drawing.Point(8, 24);
            this._navStackButtons.Name = "_navStackButtons";
            this._navStackButtons.RightToLeft = RightToLeft.No;
            this._navStackButtons.Size = new Size(48, 23);
            this._navStackButtons.TabIndex = 16;
            // 
            // TabsNavigationPanel
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.Controls.Add(this.flowLayoutPanel);
            this.Controls.Add(this._navStackButtons);
            this.MinimumSize = new Size(0, 49);
            this.Name = "TabsNavigationPanel";
            this.Size = new Size(595, 49);
            this.flowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private class StackPanel : Panel
        {
            private HorizontalStackLayout _stackLayoutEngine = new HorizontalStackLayout();

            public override System.Windows.Forms.Layout.LayoutEngine LayoutEngine => _stackLayoutEngine;

            private class HorizontalStackLayout : System.Windows.Forms.Layout.LayoutEngine
            {
                public override bool Layout(object container, System.Windows.Forms.LayoutEventArgs layoutEventArgs)
                {
                    Control parent = container as Control;
                    System.Drawing.Rectangle displayRectangle = parent.DisplayRectangle;
                    System.Drawing.Point point = displayRectangle.Location;
                    Control[] controls = parent.Controls.OfType<Control>().ToArray();
                    foreach (var control in controls)    
                    {
                        if (control.Visible)
                        {
                            // The left margin is not used; each control's Y comes from its top
                            // margin alone.
                            point.Y = control.Margin.Top;
                            control.Location = point;
                            if (control.AutoSize)
                            {
                                // Auto-sized controls take their preferred size, asked with the
                                // display area size as the proposed size.
                                control.Size = control.GetPreferredSize(displayRectangle.Size);
                            }
                            // Subtracting 1 makes neighbours overlap by one pixel: two 80-wide
                            // buttons with zero right margin start at X 0 and X 79. Hidden
                            // controls take no space.
                            point.X += control.Width + control.Margin.Right - 1;
                        }
                    }
                    // False tells the parent it does not need to lay itself out again.
                    return false;
                }

                public HorizontalStackLayout() { }
            }
        }
    }

    public class TabNavigationItem : ViewModelBase
    {
        public TabNavigationItem()
        {
            // IsEnabled starts true; the other state properties start at their type defaults.
            IsEnabled = true;
        }

        /// <summary>
        /// Gets or sets a string which holds the title of a tab.
        /// </summary>
        public string Title
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Gets or sets a counter which will be shown in the tab if ShowCounter is true.
        /// </summary>
        public int Counter
        {
            get => Get<int>();
            set => Set(value);
        }

        /// <summary>
        /// Indicates whether the Counter will be shown in the title of the tab.
        /// </summary>
        public bool ShowCounter
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// Indicates whether the user can activate (click) a tab.
        /// </summary>
        public bool IsEnabled
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// Indicates whether a tab is currently selected/activated.
        /// </summary>
        public bool IsSelected
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// A plain property, so unlike the others it does not go through Get and Set.
        /// </summary>
        public string CommandName { get; set; }

        /// <summary>
        /// Hidden from the property grid because it is derived: Title Guests with Counter 3 and
        /// ShowCounter true gives Guests (3), otherwise just the title.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string FormattedTitle
        {
            get
            {
                return ShowCounter
                    ? string.Format("{0} ({1})", Title, Counter)
                    : Title;
            }
        }

        public override string ToString()
        {
            // A null title shows as Tab Item.
            return Title ?? "Tab Item";
        }
    }

}
