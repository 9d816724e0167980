/*
 * Shows publication categories in a captioned, grouped single-select list and hands selections to
 * its presenter. Assigning the Presenter property links the presenter back to this view and builds
 * the groups and rows from the presenter's publication types. A selection change passes the row
 * text to the presenter, or deselects when nothing is selected. Theme colours are applied at
 * construction and again when display settings change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using FTM.Charting.Shared;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.PublishModule.Models;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;

using ListViewItem = System.Windows.Forms.ListViewItem;

namespace FTM.UI.PublishModule
{
    [ToolboxItem(false)]
	[SmartPart]
	public class PublishCollectionListView : System.Windows.Forms.UserControl, IPublishCollectionListView
	{
	    #region Fields

		/// <summary>
		/// Reference to the Presenter.
		/// </summary>
        private PublishCollectionListViewPresenter _presenter;

        private System.ComponentModel.IContainer components;
        private FTM.UI.Common.CaptionPanel captionPanel1;
        private FTM.Shared.Controls.ThemedListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;

	    #endregion

        public PublishCollectionListView()
        {
            InitializeComponent();
            SetDisplayColors();
        }

        /// <summary>
        /// Only a set Display bit triggers a colour refresh. Other settings changes are ignored.
        /// </summary>
        void IPublishCollectionListView.PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.Display) != 0)
            {
                SetDisplayColors();
            }
        }

        void IPublishCollectionListView.ReceiveFocus()
        {
            listView1.Focus();
        }

        private void SetDisplayColors()
        {
            this.BackColor = Shared.Settings.Default.ControlLightColor;
            captionPanel1.BackColor = Shared.Settings.Default.ControlColor;
            captionPanel1.BorderColor = Shared.Settings.Default.GrayTextColor;
            captionPanel1.CaptionGradientBegin = Shared.Settings.Default.ControlDarkColor;
            captionPanel1.CaptionGradientEnd = Shared.Settings.Default.ControlDarkDarkColor;
        }

		/// <summary>
		/// Dependency-injection of the Presenter.
		/// </summary>
		[CreateNew]
		public PublishCollectionListViewPresenter Presenter
		{
			set 
			{ 
				_presenter = value;
				// The presenter gets its View before the list is filled, so calls it makes back to
				// the view during filling already reach this control.
				_presenter.View = this;

                AdditionalInitialization();
			}
		}

	    private void AdditionalInitialization()
	    {
            var allGroups = new Dictionary<string, ListViewGroup>();

            // Each publication type becomes a named ListViewGroup. A repeated type makes the
            // dictionary Add throw.
            foreach (var type in _presenter.GetPublicationTypes())
            {
                ListViewGroup group = new ListViewGroup(type, HorizontalAlignment.Left);
                allGroups.Add(type, group);
                group.Header = type;
                group.Name = type;
                this.listView1.Groups.Add(group);

                var groupItems = _presenter.GetPublicationTypeItems(type);

                foreach (var str in groupItems)
                {
                    var group1 = ChartReportTypeInfo.MapDisplayableGroup(str);
                    // Entries that map to the Error group get no row.
                    if (group1 == ChartReportGroup.Error)
                        continue;

                    // The text is mapped to a group and back, so each row shows the group's own
                    // display text, and its Tag keeps the group value.
                    var item = new ListViewItem(ChartReportTypeInfo.MapDisplayableGroup(group1));
                    item.Group = group;
                    item.Selected = false;
                    item.Tag = group1;
                    this.listView1.Items.Add(item);
                }
            }

            // The first row is selected so a category is already chosen when the control appears.
            listView1.Items[0].Selected = true;
	    }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                // Ctrl+PageUp and Ctrl+PageDown still go through the base handler, but true is
                // returned whatever it reports, so the keys count as handled here.
                case Keys.Control | Keys.PageUp:
                case Keys.Control | Keys.PageDown:
                    base.ProcessCmdKey(ref msg, keyData);
                    return true;
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }
           

		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            var reportType = listView1.SelectedItems;
			if (reportType.Count > 0)
			{
				// MultiSelect is off, so at most one row's text reaches the presenter.
				foreach (ListViewItem item in reportType)
				{
					var value = item.Text;
                    _presenter.SelectItem(value);
				}
			}
			else
			{
                _presenter.DeselectItem();
			}
		}

        private void listView1_SizeChanged(object sender, System.EventArgs e)
        {
            // The column is 5 pixels narrower than the list, matching the 5-pixel inset used when
            // items are drawn.
            listView1.Columns[0].Width = listView1.Width - 5;
        }
        

        private void listView1_DrawListItem(object sender, FTM.Shared.Controls.DrawThemedListViewItemEventArgs e)
        {
            var bounds = e.Bounds;
            bounds.Width -= 5;
            // For bounds X=0 and Width=200, the text area becomes X=5 and Width=195, so the right
            // edge stays at 200.
            bounds.X = bounds.X + 5;
            listView1.FillRectangle(e.Graphics, bounds, e.BackColor);
            listView1.DrawText(e.Graphics, bounds, e.ForeColor, e.Item.Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                {
                    // The presenter is disposed together with the view that owns it.
                    _presenter.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishCollectionListView));
            this.captionPanel1 = new FTM.UI.Common.CaptionPanel();
            this.listView1 = new FTM.Shared.Controls.ThemedListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.captionPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // captionPanel1
            // 
            this.captionPanel1.BackColor = System.Drawing.Color.FromArgb(242, 245, 249);
            this.captionPanel1.BorderColor = System.Drawing.Color.FromArgb(158, 178, 201);
            this.captionPanel1.BorderRoundedBottom = false;
            this.captionPanel1.BorderRoundedTop = true;
            this.captionPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.captionPanel1.CaptionFont = null;
            this.captionPanel1.CaptionGradientBegin = System.Drawing.Color.FromArgb(158, 178, 201);
            this.captionPanel1.CaptionGradientEnd = System.Drawing.Color.FromArgb(96, 116, 160);
            this.captionPanel1.CaptionGradientPaint = false;
            this.captionPanel1.CaptionHeight = 27;
            resources.ApplyResources(this.captionPanel1, "captionPanel1");
            this.captionPanel1.CaptionTextWidth = -1;
            this.captionPanel1.CaptionVisible = true;
            this.captionPanel1.Controls.Add(this.listView1);
            this.captionPanel1.Name = "captionPanel1";
            this.captionPanel1.PanelGradientPaint = false;
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listView1.FullRowSelect = true;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView1.HideSelection = false;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Scrollable = true;
            this.listView1.ShowItemToolTips = true;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.SizeChanged += new System.EventHandler(this.listView1_SizeChanged);
            this.listView1.DrawListItem += new System.EventHandler<FTM.Shared.Controls.DrawThemedListViewItemEventArgs>(this.listView1_DrawListItem);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // PublishCollectionListView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.captionPanel1);
            this.Name = "PublishCollectionListView";
            resources.ApplyResources(this, "$this");
            this.captionPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
