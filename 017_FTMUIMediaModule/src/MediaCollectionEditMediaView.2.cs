/*
 * Edits the caption, date, description, privacy flag and categories of the presenter's current
 * media item, writing each field back through the presenter when its control loses focus or, for
 * the privacy box, when it changes. The presenter is injected through the Presenter setter, which
 * links it to this view; UpdateView then clears and refills the controls from MediaItem. A
 * saveChanges flag is lowered while controls are filled in code so their change events do not
 * write the same values back. A file watcher on the media file's folder refreshes the filename
 * link when that file changes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using FTM.Shared;
using static FTM.Shared.Utils;
using FTM.UI.Common;
using TaldaTor.Shared.Interfaces;
using Settings = FTM.Shared.Settings;

namespace FTM.UI.MediaModule
{
	[SmartPart]
	[ToolboxItem(false)]
	public partial class MediaCollectionEditMediaView : UserControl, IMediaCollectionEditMediaView
	{
		private MediaCollectionEditMediaViewPresenter viewPresenter;
		/// <summary>
		/// Lowered during programmatic fills; with a presenter and a media item present it makes up
		/// CanSave, which each write-back handler checks.
		/// </summary>
		private bool saveChanges;

		private bool CanSave { get { return saveChanges && viewPresenter != null && viewPresenter.MediaItem != null; } }

		#region Constructors and Destructors

		/// <summary>
		/// CreateNew has ObjectBuilder build a new presenter for this view; the setter back-links
		/// the view and enables editing only when the data service is writable and an item is
		/// loaded.
		/// </summary>
		[CreateNew]
	    public MediaCollectionEditMediaViewPresenter Presenter
		{
			set
			{
				viewPresenter = value;
				viewPresenter.View = this;

				UpdateControlState(!viewPresenter.DataService.IsReadOnly && (viewPresenter.MediaItem != null));
			}
		}


		public MediaCollectionEditMediaView()
		{
			InitializeComponent();
			SetDisplayColors();
		}

		#endregion Constructors and Destructors

		public void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
		{
			// Colors are reapplied only when the Display bit is set, but the enabled state is
			// always recomputed.
			if ((info & ProgramSettingsInfoChanged.SettingsChanged.Display) !=
				ProgramSettingsInfoChanged.SettingsChanged.None)
				SetDisplayColors();

			UpdateControlState(!viewPresenter.DataService.IsReadOnly && (viewPresenter.MediaItem != null));
		}

		public void UpdateView()
		{
			UpdateControls();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (viewPresenter != null)
				{
					// The view disposes its presenter together with the designer components.
					viewPresenter.Dispose();
#pragma warning disable 0219
                    viewPresenter = null;
#pragma warning restore 0219
                }

                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }
            }

            base.Dispose(disposing);
        }

		private void SetDisplayColors()
		{
			BackColor = Settings.Default.ControlLightColor;
		}

		private void ClearControls()
		{
			// Lowered first because setting chkMarkPrivate.Checked raises CheckedChanged, which
			// would otherwise save false to the current item.
			saveChanges = false;

			linkLabelFilename.Text = String.Empty;
			labelLocationPath.Text = String.Empty;
			textBoxCaption.Text = String.Empty;
			textBoxDate.Text = String.Empty;
			textBoxDescription.Text = String.Empty;
			chkMarkPrivate.Checked = false;
			labelCategoriesList.Text = String.Empty;

			saveChanges = true;
		}

		private void UpdateControls()
		{
			// Clearing first means a null MediaItem leaves the controls empty and disabled instead
			// of showing the previous item.
			ClearControls();
			UpdateControlState(!viewPresenter.DataService.IsReadOnly && (viewPresenter.MediaItem != null));

			if (viewPresenter.MediaItem != null)
			{
				saveChanges = false;

				textBoxCaption.Text = viewPresenter.MediaItem.Caption;

				textBoxDate.Text = viewPresenter.MediaItem.Date;
				textBoxDescription.Text = viewPresenter.MediaItem.Description;
				chkMarkPrivate.Checked = viewPresenter.MediaItem.IsPrivate;

				UpdateFileControls();

				saveChanges = true;
			}
		}

		private void UpdateFileControls()
		{
			if ((viewPresenter != null) && (viewPresenter.MediaItem != null))
			{
				var filename = viewPresenter.MediaItem.Filename;
				var path = String.Empty;

				// Splits on the last backslash: for C:\Pics\a.jpg the link shows a.jpg and the
				// location shows C:\Pics; a name with no backslash keeps its full text and an
				// empty path.
				if (filename.IndexOf(@"\") > -1)
				{
					filename = filename.Substring(filename.LastIndexOf(@"\") + 1);
					path = Path.GetDirectoryName(viewPresenter.MediaItem.Filename);
				}

				// The existence test uses the full stored name; a missing file is shown in red
				// through the FileNotFoundWarning format.
				if (File.Exists(viewPresenter.MediaItem.Filename))
				{
					linkLabelFilename.Text = filename;
					linkLabelFilename.LinkColor = System.Drawing.Color.Blue;
				}
				else
				{
					linkLabelFilename.Text = String.Format(GlobalStrings.FileNotFoundWarning, filename);
					linkLabelFilename.LinkColor = System.Drawing.Color.Red;
				}

				labelLocationPath.Text = path;
				labelCategoriesList.Text = viewPresenter.BuildCateogyList();

				try
				{
					// The watcher follows just this one file name in an existing folder and
					// otherwise stops raising events; an exception while setting it is swallowed,
					// leaving the labels already updated.
					if (!String.IsNullOrEmpty(path) && Directory.Exists(path))
					{
						fileWatcher.Path = path;
						fileWatcher.Filter = filename;
						fileWatcher.EnableRaisingEvents = true;
					}
					else
					{
						fileWatcher.EnableRaisingEvents = false;
					}
				}
				catch {}
			}
		}

		private void UpdateControlState(bool enabled)
		{
			linkLabelFilename.Enabled = enabled;
			textBoxCaption.Enabled = enabled;
			textBoxDate.Enabled = enabled;
			textBoxDescription.Enabled = enabled;
			chkMarkPrivate.Enabled = enabled;

			labelCategoriesList.Enabled = enabled;
			buttonEditCategories.Enabled = enabled;
		}

		#region Control Events

		private void buttonEdit_Click(object sender, EventArgs args)
		{
			InstrumentationTracer.TraceEvent(TraceEventType.Information,
				3,
				"Media.Categorize");

			viewPresenter.ShowCategoriesDialog();

			// The presenter shows the categories dialog, so the label is rebuilt once it returns.
			labelCategoriesList.Text = viewPresenter.BuildCateogyList();
		}

		private void linkLabelFilename_LinkClicked(object sender, LinkLabelLinkClickedEventArgs args)
		{
			viewPresenter.OpenMediaItem();
		}

		private void labelLocationPath_LinkClicked(object sender, LinkLabelLinkClickedEventArgs args)
		{
			viewPresenter.OpenMediaDirectory();
		}

		private void textBoxCaption_Leave(object sender, EventArgs args)
		{
			if (CanSave)
			{
				viewPresenter.UpdateMediaCaption(textBoxCaption.Text);
			}
		}

		private void textBoxDescription_Leave(object sender, EventArgs args)
		{
			if (CanSave)
			{
				viewPresenter.UpdateMediaDescription(textBoxDescription.Text);
			}
		}

		private void textBoxDate_Leave(object sender, System.EventArgs args)
		{
			if (CanSave)
			{
				viewPresenter.UpdateMediaDate(textBoxDate.Text);
			}
		}

		private void chkMarkPrivate_CheckedChanged(object sender, EventArgs e)
		{
			if (CanSave)
			{
				viewPresenter.UpdateMediaPrivate(chkMarkPrivate.Checked);
			}
		}

		/// <summary>
		/// Watcher events reach the UI thread because SynchronizingObject is this control, so
		/// labels can be updated directly; changed, created and deleted events share this handler.
		/// </summary>
		private void fileWatcher_Changed(object sender, FileSystemEventArgs e)
		{
			UpdateFileControls();
		}

		private void fileWatcher_Renamed(object sender, RenamedEventArgs e)
		{
			UpdateFileControls();
		}



		#endregion Control Events
	}
}
