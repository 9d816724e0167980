/*
 * Shows the selected person's picture in a PictureBox and hands every user action to a
 * ThumbnailViewPresenter, reading back the presenter's HasPersonPhoto flag to decide what clicks,
 * the context menu and painting do. The presenter arrives through the Presenter setter, which also
 * points the presenter's View back at this control; until then, and after disposal, each handler
 * returns early on a null presenter. Images arrive through UpdatePersonMedia, which falls back to
 * a silhouette and records that in IsSilhouette, or directly through UpdatePersonPhoto.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;

namespace FTM.UI.Common
{
	[SmartPart, ToolboxItem(false)]
	public partial class ThumbnailView : UserControl, IThumbnailView
	{
		ThumbnailViewPresenter viewPresenter;

		/// <summary>
		/// ObjectBuilder injects a new presenter here when the view is built, and the setter links
		/// the two both ways.
		/// </summary>
		[CreateNew]
		public ThumbnailViewPresenter Presenter
		{
			set
			{ this.viewPresenter = value; this.viewPresenter.View = this; }
		}

		public ThumbnailView()
		{
			InitializeComponent();
			this.toolTip.SetToolTip(this.pictureBox, Shared.GlobalStrings.PhotoClickHere);
		}

	    public void SetOverridePerson(TaldaTor.Shared.Interfaces.IPerson person)
	    {
            this.viewPresenter?.SetOverridePerson(person);
	    }

	    public void ClearOverridePerson()
	    {
            this.viewPresenter?.ClearOverridePerson();
	    }

		public void UpdatePersonMedia(TaldaTor.Shared.Interfaces.IMedia media)
		{
			if (this.viewPresenter == null)
				return;

			// IsSilhouette is cleared first and set again only on fallback, so HasPersonPhoto
			// stays false while a silhouette is displayed.
			var image = this.viewPresenter.GetPersonImage(media);
		    this.viewPresenter.IsSilhouette = false;

			if (image == null)
			{
				image = this.viewPresenter.GetSilhouette();
			    this.viewPresenter.IsSilhouette = true;
			}
			this.UpdatePersonPhoto(image);
		}

		public void UpdatePersonPhoto(Image photo)
		{
			// A null photo is reported to the user and replaced with the silhouette for the
			// selected person.
			if (photo == null)
			{
				MessageBox.Show(this, Shared.GlobalStrings.PersonPhotoNotImage,
					Shared.GlobalStrings.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                photo = this.viewPresenter?.GetSilhouette();
			}

			this.pictureBox.Image = photo;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Nulling the presenter makes any event handler that still fires after disposal
				// return early.
				if (this.viewPresenter != null)
				{
					this.viewPresenter.Dispose();
					this.viewPresenter = null;
				}

				if (this.components != null)
				{
					this.components.Dispose();
					this.components = null;
				}
			}

			base.Dispose(disposing);
		}

		private void pictureBox_Click(object sender, EventArgs args)
		{
			// With no real photo a single click opens the context menu at the cursor so one can be
			// added, while a double click only views an existing photo.
			if (this.viewPresenter != null && !this.viewPresenter.HasPersonPhoto)
				this.contextMenu.Show(Control.MousePosition);
		}

		private void pictureBox_DoubleClick(object sender, EventArgs args)
		{
			if (this.viewPresenter != null && this.viewPresenter.HasPersonPhoto)
			{
				this.viewMenuItem_Click(sender, args);
			}
		}

		private void pictureBox_Paint(object sender, PaintEventArgs args)
		{
			if (this.viewPresenter != null)
			{
				var cropImage = Shared.Settings.Default.CropImages;
				// Cropping needs the setting on, a real photo and an image no wider than tall; for
				// a 300x400 image the crop rectangle is (0,0,300,300), the top square, drawn over
				// the whole client area.
				if (!this.viewPresenter.HasPersonPhoto ||
					this.pictureBox.Image == null || this.pictureBox.Image.Width > this.pictureBox.Image.Height)
					cropImage = false;

				using (SolidBrush brush = new SolidBrush(Color.White))
				{
					if (cropImage)
					{
						var rect = new Rectangle(
							0,
							0,
							this.pictureBox.Image.Width, this.pictureBox.Image.Width
							);

					    using (var croppedImg = FTM.Shared.Controls.ImageProcessing.ImageUtils.Crop(this.pictureBox.Image, rect))
					    {
					        args.Graphics.FillRectangle(brush, this.pictureBox.ClientRectangle);
					        if (croppedImg != null)
					            args.Graphics.DrawImage(croppedImg, this.pictureBox.ClientRectangle);
					    }
					}
					else
					{
						// The client area is cleared to white, then the image is drawn into the
						// rectangle GetScaledRectangle derives from the image and the client area.
						args.Graphics.FillRectangle(brush, this.pictureBox.ClientRectangle);

						if (this.pictureBox.Image != null)
						{
							var rect = FTM.Shared.Controls.ImageProcessing.ImageUtils.GetScaledRectangle(this.pictureBox.Image, this.pictureBox.ClientRectangle);
							args.Graphics.DrawImage(this.pictureBox.Image, rect);
						}
					}
				}
			}
		}

		private void contextMenu_Opening(Object sender, CancelEventArgs args)
		{
			if (this.viewPresenter == null)
				return;

			var isReadOnly = this.viewPresenter.DataService.IsReadOnly;
			var hasMedia = this.viewPresenter.DataService.Media.Count > 0;
			var hasPersonPhoto = this.viewPresenter.HasPersonPhoto;

			// Read-only data disables every item; linking also needs at least one media item, and
			// viewing, hiding and refreshing need a real photo.
			this.newMenuItem.Enabled = !isReadOnly;
			this.linkMenuItem.Enabled = !isReadOnly && hasMedia;
			this.viewMenuItem.Enabled = !isReadOnly && hasPersonPhoto;
			this.hideMenuItem.Enabled = !isReadOnly && hasPersonPhoto;
			this.refreshMenuItem.Enabled = !isReadOnly && hasPersonPhoto;
			this.separatorMenuItem.Visible = true;
		}

		private void newMenuItem_Click(Object sender, EventArgs args)
		{
			this.viewPresenter?.AddPhoto();
		}

		private void linkMenuItem_Click(Object sender, EventArgs args)
		{
			this.viewPresenter?.LinkToPhoto();
		}

		private void viewMenuItem_Click(Object sender, EventArgs args)
		{
			this.viewPresenter?.ViewPhoto();
		}

		private void hideMenuItem_Click(Object sender, EventArgs args)
		{
			this.viewPresenter?.UnlinkPhoto();
		}

		private void refreshMenuItem_Click(Object sender, EventArgs args)
		{
			this.viewPresenter?.RefreshPhoto();
		}
	}
}
