/*
 * A modal dialog that shows a media item's picture and caption and lists the people,
 * relationships, places, citations and master sources that refer to it. On load it asks the
 * presenter for the sorted link list, turns each link into a row whose icon depends on the owner's
 * type, and keeps the link in the row's Tag. When unlinking is allowed, the user checks rows, and
 * the unlink button passes the checked links and the delete checkbox state back to the presenter,
 * then closes the form. The Presenter setter must run before MediaItem is used, because MediaItem
 * lives on the presenter. The form's size is written to settings on every resize.
 */
using FTM.Data;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Media.Views
{
	/// <summary>
	/// Dialog to display the links to a media file.
	/// </summary>
	[SmartPart, ToolboxItem(false)]
	public class MediaUsageView : System.Windows.Forms.Form, IMediaUsageView
	{
		#region Private Data Members

		// Presenter object.
		private MediaUsageViewPresenter viewPresenter;

		/// Flag to indicate if references to the media can be deleted (unlinked).
		private bool allowUnlinking = false;

		/// <summary>
		/// Owns the image list created in InitializeComponent, and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListView listViewLinks;
		private System.Windows.Forms.ColumnHeader colLink;
		private System.Windows.Forms.ColumnHeader colFact;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.PictureBox imgMedia;
		private System.Windows.Forms.Label lblCaption;
		private FTM.UI.Common.MultiLineLabel dividerLine;
		private System.Windows.Forms.ImageList imageListLinks;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.Button btnUnlink;
		private System.Windows.Forms.CheckBox checkBoxDelete;
		#endregion

		#region Public Properties

		/// <summary>
		/// Sets the presenter object for the view.
		/// </summary>
		[CreateNew]
		public MediaUsageViewPresenter Presenter
		{
			// The [CreateNew] attribute fills this when the view is built, and the back-reference
			// lets the presenter reach this view.
			set
			{
				this.viewPresenter = value;
				this.viewPresenter.View = this;
			}
		}

		/// <summary>
		/// Get/Set the "MediaItem" that is being used.
		/// </summary>
		public IMedia MediaItem
		{
			get
			{
				// The value is kept on the presenter, so reading or writing it before Presenter is
				// set throws NullReferenceException.
				return viewPresenter.MediaItem;
			}
			set
			{
				viewPresenter.MediaItem = value;
			}
		}

		/// <summary>
		/// Flag to allow Media items to be unlinked from related items.
		/// </summary>
		public bool AllowUnlinking
		{
			get
			{
				return allowUnlinking;
			}
			set
			{
				allowUnlinking = value;

				// The designer turns row checkboxes on, so setting this to false also hides them,
				// together with the unlink controls.
				btnUnlink.Visible = value;
				listViewLinks.CheckBoxes = value;
				checkBoxDelete.Visible = value;
			}
		}
		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public MediaUsageView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Handle the view's onload event.
		/// </summary>
		/// <param name="args"></param>
		protected override void OnLoad(EventArgs args)
		{
			// AddLink looks these keys up with IndexOfKey, so they must be added before any rows
			// are built; a missing key would give -1 and no icon. "place_fact" reuses the place
			// image and "master_source" reuses the source image.
			imageListLinks.Images.Add("person_male", GlobalResources.person_male_small);
			imageListLinks.Images.Add("person_female", GlobalResources.person_female_small);
			imageListLinks.Images.Add("person_fact_male", GlobalResources.person_fact_male_small);
			imageListLinks.Images.Add("person_fact_female", GlobalResources.person_fact_female_small);
			imageListLinks.Images.Add("relationship", GlobalResources.relation);
			imageListLinks.Images.Add("place", GlobalResources.place_small);
			imageListLinks.Images.Add("place_fact", GlobalResources.place_small);
			imageListLinks.Images.Add("source", GlobalResources.source_small);
			imageListLinks.Images.Add("master_source", GlobalResources.source_small);

			// Set here so that both the Help button and F1 have a help file path.
			helpProvider.HelpNamespace = FTM.Shared.Utils.GetHelpFilePath();

			if (null != MediaItem)
			{
				// put the image in the image control.
				imgMedia.Image = ImageUtils.GetMediaImage(MediaItem);

				lblCaption.Text = (MediaItem != null) ? MediaItem.ToString() : string.Empty;

				// Suppresses repainting while rows are cleared and re-added; it is paired with
				// EndUpdate below.
				listViewLinks.BeginUpdate();
				listViewLinks.Items.Clear();

				// The presenter returns the links already sorted, and rows are added in that
				// order.
				MediaLinkCollection links = viewPresenter.CreateLinksList();

				foreach (MediaLink link in links)
				{
					AddLink(link);
				}

				// Make the first item selected.
				if (listViewLinks.Items.Count > 0)
					listViewLinks.Items[0].Selected = true;

				listViewLinks.EndUpdate();
			}

			// it may need more space to fit the scrollbar.
			listViewLinks_SizeChanged(this, null);

			base.OnLoad(args);
		}

		/// <summary>
		/// Process a command key.
		/// </summary>
		/// <param name="message">Windows message associated with the key.</param>
		/// <param name="keys">Key to process.</param>
		/// <returns>True if processed.</returns>
		protected override bool ProcessCmdKey(ref Message message, Keys keys)
		{
			// F1 goes to the same handler as the Help button, and returning true stops further key
			// handling.
			if (keys == Keys.F1)
			{
				btnHelp_Click(null, null);
				return true;
			}

			return base.ProcessCmdKey(ref message, keys);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The presenter is disposed with the form and set to null, so a second Dispose
				// call skips it.
				if (viewPresenter != null)
				{
					viewPresenter.Dispose();
					viewPresenter = null;
				}

				if (components != null)
				{
					components.Dispose();
					components = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Save the size of the form when it changes.
		/// </summary>
		/// <param name="args"></param>
		protected override void OnSizeChanged(EventArgs args)
		{
			// The controller reads this setting back into Size before each ShowDialog, so the
			// dialog reopens at its last size.
			FTM.Shared.Settings.Default.MediaUsageViewSize = Size;
			base.OnSizeChanged(args);
		}

		/// <summary>
		/// Add a link to the list view.
		/// </summary>
		/// <param name="link">Link to add.</param>
		private void AddLink(MediaLink link)
		{
			// Two empty cells match the two columns, and ImageIndex -1 means no icon. An owner
			// that matches no branch below still gets a blank row with its link in Tag.
			ListViewItem item = new ListViewItem(new string[] { string.Empty, string.Empty }) { ImageIndex = -1 };

			if (link.Owner is IPerson)
			{
				IPerson person = link.Owner as IPerson;
				IFact fact = link.Fact as IFact;

				item.SubItems[colLink.Index].Text = person.Name.ToString("R");

				if (null != fact)
				{
					// The fact cell reads "Type: text", for example a fact of type Birth whose
					// text is "1900" shows "Birth: 1900".
					item.SubItems[colFact.Index].Text = string.Format("{0}: {1}", fact.Type.ToString(), fact.ToString());

					// Any sex other than Male gets the female icon.
					if (person.Sex == Sex.Male)
					{
						item.ImageIndex = imageListLinks.Images.IndexOfKey("person_fact_male");
					}
					else
					{
						item.ImageIndex = imageListLinks.Images.IndexOfKey("person_fact_female");
					}
				}
				else
				{
					if (person.Sex == Sex.Male)
					{
						item.ImageIndex = imageListLinks.Images.IndexOfKey("person_male");
					}
					else
					{
						item.ImageIndex = imageListLinks.Images.IndexOfKey("person_female");
					}
				}
			}
			else if (link.Owner is IRelationship)
			{
				IRelationship relationship = link.Owner as IRelationship;
				IFact fact = link.Fact as IFact;

				item.SubItems[colLink.Index].Text = relationship.ToString();

				if (null != fact)
				{
					item.SubItems[colFact.Index].Text = string.Format("{0}: {1}", fact.Type.ToString(), fact.ToString());

					// A relationship row uses the same icon whether or not it has a fact.
					item.ImageIndex = imageListLinks.Images.IndexOfKey("relationship");
				}
				else
				{
					item.ImageIndex = imageListLinks.Images.IndexOfKey("relationship");
				}
			}
			else if (link.Owner is IPlace)
			{
				IPlace place = link.Owner as IPlace;
				IFact fact = link.Fact as IFact;

				item.SubItems[colLink.Index].Text = place.Name.ToString();

				if (null != fact)
				{
					item.SubItems[colFact.Index].Text = string.Format("{0}: {1}", fact.Type.ToString(), fact.ToString());

					item.ImageIndex = imageListLinks.Images.IndexOfKey("place_fact");
				}
				else
				{
					item.ImageIndex = imageListLinks.Images.IndexOfKey("place");
				}
			}
			else if (link.Owner is ICitation)
			{
				// Works on a clone so that clearing the bold and italic master flags leaves the
				// shared default format unchanged.
				RtfFormatInfo info = (RtfFormatInfo)CitationFormatInfo.Default.Clone();
				info.Options &= ~(RtfFormatInfo.FormatOptions.BoldMaster |
					RtfFormatInfo.FormatOptions.ItalicMaster);

				ICitation citation = link.Owner as ICitation;
				item.SubItems[colLink.Index].Text = citation.ToString(info);
				item.ImageIndex = imageListLinks.Images.IndexOfKey("source");
			}
			else if (link.Owner is IMasterSource)
			{
				IMasterSource source = link.Owner as IMasterSource;
				item.SubItems[colLink.Index].Text = source.ToString();

				item.ImageIndex = imageListLinks.Images.IndexOfKey("master_source");
			}

			// btnUnlink_Click reads the link back from Tag to build the collection it passes to
			// the presenter.
			item.Tag = link;

			listViewLinks.Items.Add(item);
		}

		/// <summary>
		/// Paint the image scaled to the control.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void imgMedia_Paint(object sender, PaintEventArgs args)
		{
			// The brush is disposed by the using block, and the background is filled even when
			// there is no image.
			using (SolidBrush brush = new SolidBrush(FTM.Shared.Settings.Default.ControlLightColor))
			{
				// Clear the control.
				args.Graphics.FillRectangle(brush, imgMedia.ClientRectangle);

				// Scale the image to maximize visibility.
				if (imgMedia.Image != null)
				{
					// Scale the image to the view.
					Rectangle rect = ImageUtils.GetScaledRectangle(imgMedia.Image, imgMedia.ClientRectangle);
					// Draws the image into a rectangle computed by ImageUtils for the control's
					// client area.
					args.Graphics.DrawImage(imgMedia.Image, rect);
				}
			}
		}

		/// <summary>
		/// Handle the ListView resizing.
		/// </summary>
		/// <param name="sender">Unused.</param>
		/// <param name="args">Unused.</param>
		private void listViewLinks_SizeChanged(object sender, EventArgs args)
		{
			// The fact column fills the width left after the link column, a scrollbar and a 4 px
			// margin, with a floor of 100. For example, 500 - 200 - 17 - 4 = 279, but a 250 px
			// list gives 29, which is raised to 100.
			colFact.Width = Math.Max(100, (listViewLinks.Width - colLink.Width - SystemInformation.VerticalScrollBarWidth - 4));
		}

		/// <summary>
		/// Enable or disable the buttons when items are checked/unchecked.
		/// </summary>
		/// <param name="sender">Unused.</param>
		/// <param name="args">Unused.</param>
		private void listViewLinks_ItemChecked(object sender, ItemCheckedEventArgs args)
		{
			// Unlink needs at least one checked row, and the delete option is enabled only when
			// every row is checked.
			btnUnlink.Enabled = (allowUnlinking && listViewLinks.CheckedIndices.Count > 0);
			checkBoxDelete.Enabled = (allowUnlinking && listViewLinks.CheckedIndices.Count == listViewLinks.Items.Count);
		}

		/// <summary>
		/// Show the help dialog.
		/// </summary>
		/// <param name="sender">Unused.</param>
		/// <param name="args">Unused.</param>
		private void btnHelp_Click(object sender, EventArgs args)
		{
			FTM.Shared.HelpUtility.ShowHelp(helpProvider.HelpNamespace,
				helpProvider.GetHelpNavigator(this),
				helpProvider.GetHelpKeyword(this));
		}

		/// <summary>
		/// Unlink the selected items.
		/// </summary>
		/// <param name="sender">Unused.</param>
		/// <param name="args">Unused.</param>
		private void btnUnlink_Click(object sender, EventArgs args)
		{
			if (listViewLinks.CheckedIndices.Count > 0)
			{
				// The capacity is set to the number of checked rows, which is the number of links
				// added below.
				MediaLinkCollection links = new MediaLinkCollection(listViewLinks.CheckedIndices.Count);

				for (int i = 0; i < listViewLinks.CheckedIndices.Count; i++)
				{
					// Get the item to be deleted.
					links.Add(listViewLinks.CheckedItems[i].Tag as MediaLink);
				}

				// Delete them.
				viewPresenter.DeleteLinks(links, checkBoxDelete.Checked);

				// Closes right after handing the links to the presenter, so the list shown is not
				// refreshed here.
				Close();
			}
		}

		/// <summary>
		/// Keep the columns at a minimum width.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void listViewLinks_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
		{
			// Any column dragged narrower than 100 px is pushed back to 100.
			if (listViewLinks.Columns[e.ColumnIndex].Width < 100)
				listViewLinks.Columns[e.ColumnIndex].Width = 100;
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaUsageView));
			this.listViewLinks = new System.Windows.Forms.ListView();
			this.colLink = new System.Windows.Forms.ColumnHeader();
			this.colFact = new System.Windows.Forms.ColumnHeader();
			this.imageListLinks = new System.Windows.Forms.ImageList(this.components);
			this.btnClose = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.imgMedia = new System.Windows.Forms.PictureBox();
			this.lblCaption = new System.Windows.Forms.Label();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.btnUnlink = new System.Windows.Forms.Button();
			this.dividerLine = new FTM.UI.Common.MultiLineLabel();
			this.checkBoxDelete = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.imgMedia)).BeginInit();
			this.SuspendLayout();
			//
			// listViewLinks
			//
			resources.ApplyResources(this.listViewLinks, "listViewLinks");
			this.listViewLinks.CheckBoxes = true;
			this.listViewLinks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colLink,
			this.colFact});
			this.listViewLinks.FullRowSelect = true;
			this.listViewLinks.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewLinks.MultiSelect = false;
			this.listViewLinks.Name = "listViewLinks";
			this.helpProvider.SetShowHelp(this.listViewLinks, ((bool)(resources.GetObject("listViewLinks.ShowHelp"))));
			this.listViewLinks.ShowItemToolTips = true;
			this.listViewLinks.SmallImageList = this.imageListLinks;
			this.listViewLinks.UseCompatibleStateImageBehavior = false;
			this.listViewLinks.View = System.Windows.Forms.View.Details;
			this.listViewLinks.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.listViewLinks_ColumnWidthChanged);
			this.listViewLinks.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewLinks_ItemChecked);
			this.listViewLinks.SizeChanged += new System.EventHandler(this.listViewLinks_SizeChanged);
			//
			// colLink
			//
			resources.ApplyResources(this.colLink, "colLink");
			//
			// colFact
			//
			resources.ApplyResources(this.colFact, "colFact");
			//
			// imageListLinks
			//
			this.imageListLinks.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			resources.ApplyResources(this.imageListLinks, "imageListLinks");
			this.imageListLinks.TransparentColor = System.Drawing.Color.Transparent;
			//
			// btnClose
			//
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Name = "btnClose";
			this.helpProvider.SetShowHelp(this.btnClose, ((bool)(resources.GetObject("btnClose.ShowHelp"))));
			this.btnClose.UseVisualStyleBackColor = true;
			//
			// btnHelp
			//
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.helpProvider.SetShowHelp(this.btnHelp, ((bool)(resources.GetObject("btnHelp.ShowHelp"))));
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			//
			// imgMedia
			//
			resources.ApplyResources(this.imgMedia, "imgMedia");
			this.imgMedia.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.imgMedia.Cursor = System.Windows.Forms.Cursors.Default;
			this.imgMedia.Name = "imgMedia";
			this.helpProvider.SetShowHelp(this.imgMedia, ((bool)(resources.GetObject("imgMedia.ShowHelp"))));
			this.imgMedia.TabStop = false;
			this.imgMedia.Paint += new System.Windows.Forms.PaintEventHandler(this.imgMedia_Paint);
			//
			// lblCaption
			//
			resources.ApplyResources(this.lblCaption, "lblCaption");
			this.lblCaption.AutoEllipsis = true;
			this.lblCaption.Name = "lblCaption";
			this.helpProvider.SetShowHelp(this.lblCaption, ((bool)(resources.GetObject("lblCaption.ShowHelp"))));
			this.lblCaption.UseMnemonic = false;
			//
			// btnUnlink
			//
			resources.ApplyResources(this.btnUnlink, "btnUnlink");
			this.btnUnlink.Name = "btnUnlink";
			this.helpProvider.SetShowHelp(this.btnUnlink, ((bool)(resources.GetObject("btnUnlink.ShowHelp"))));
			this.btnUnlink.UseVisualStyleBackColor = true;
			this.btnUnlink.Click += new System.EventHandler(this.btnUnlink_Click);
			//
			// dividerLine
			//
			resources.ApplyResources(this.dividerLine, "dividerLine");
			this.dividerLine.BackColor = System.Drawing.Color.Black;
			this.dividerLine.Name = "dividerLine";
			this.helpProvider.SetShowHelp(this.dividerLine, ((bool)(resources.GetObject("dividerLine.ShowHelp"))));
			this.dividerLine.TabStop = false;
			//
			// checkBoxDelete
			//
			resources.ApplyResources(this.checkBoxDelete, "checkBoxDelete");
			this.checkBoxDelete.Name = "checkBoxDelete";
			this.helpProvider.SetShowHelp(this.checkBoxDelete, ((bool)(resources.GetObject("checkBoxDelete.ShowHelp"))));
			this.checkBoxDelete.UseVisualStyleBackColor = true;
			//
			// MediaUsageView
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.Controls.Add(this.checkBoxDelete);
			this.Controls.Add(this.btnUnlink);
			this.Controls.Add(this.imgMedia);
			this.Controls.Add(this.lblCaption);
			this.Controls.Add(this.dividerLine);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.listViewLinks);
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MediaUsageView";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.imgMedia)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
