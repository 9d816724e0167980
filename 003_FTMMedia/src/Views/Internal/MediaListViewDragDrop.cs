/*
 * Adds drag and drop to the media list view. A left-button press records the item under the
 * cursor, and mouse moves start a drag once DragItem reports enough movement. The drag carries the
 * list's owner name under a private format and, if allowed, the file path, and the drag image
 * comes from DragItemDrawer. On drops, the owner name decides between relinking, moving or
 * importing. Each outcome is reported to observers through events. The shell drag-image helpers
 * run only on Vista or newer; older systems get a plain copy of dropped files only.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using System.Windows.Forms;

using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data;
using Resources = FTM.Media.Properties.Resources;
using System.Drawing.Imaging;
using System.Drawing.Design;

using FTM.Shared;
using FTM.Data;
using TaldaTor.Shared;

using FTM.Media.Views.DragDrop;
using FTM.Media.Views.Drawing;

namespace FTM.Media.Views.Internal
{
	internal class MediaListViewDragDrop : MediaListViewCore
	{
		#region Private fields
		/// <summary>
		/// Set on mouse down and cleared on mouse up; a drag can start only while it is set.
		/// </summary>
		private DragItem draggedItem;
		#endregion

		#region Public fields
		/// <summary>
		/// Clipboard and drag format that carries the owner name of the source list;
		/// ClipboardHelper reads media IDs under the same name.
		/// </summary>
		internal static readonly DataFormats.Format MediaFormat = new DataFormats.Format("MediaItem", 10001);
		#endregion

		#region Internal events
		internal event EventHandler<FTM.Shared.EventArgs<IMedia>> ItemsDragged;
		internal event EventHandler<FTM.Shared.EventArgs<IList<string>>> ItemsDropped;
		internal event EventHandler ItemsRelinking;
		internal event EventHandler ItemsRelinked;
		#endregion

		#region Internal properties
		internal IMediaContainer MediaContainer
		{
			get;
			set;
		}

		private bool allowDragIn;

		/// <summary>
		/// All four drag permissions also need AllowDrop, so setting AllowDrop to false turns every
		/// one of them off whatever its own flag says.
		/// </summary>
		internal bool AllowDragIn
		{
			get { return this.AllowDrop && allowDragIn; }
			set { allowDragIn = value; }
		}

		private bool allowDragOut;

		internal bool AllowDragOut
		{
			get { return this.AllowDrop && allowDragOut; }
			set { allowDragOut = value; }
		}

		private bool allowDragMove;

		internal bool AllowDragMove
		{
			get { return this.AllowDrop && allowDragMove; }
			set { allowDragMove = value; }
		}

		private bool allowDragBetween;

		internal bool AllowDragBetween
		{
			get { return this.AllowDrop && allowDragBetween; }
			set { allowDragBetween = value; }
		}

		/// <summary>
		/// Identifies this list inside drag data; a drop whose owner name matches is treated as a
		/// drag within the same list.
		/// </summary>
		private string OwnerName
		{
			get { return MediaContainer != null ? MediaContainer.ToString() : Name; }
		}

		/// <summary>
		/// Reads MediaContainer without a null check; callers use it only after checking that
		/// MediaContainer is set.
		/// </summary>
		private string DropTargetName
		{
			get { return MediaContainer is FTM.Data.DataManager ? Resources.MediaDirectory : MediaContainer.ToString(); }
		}
		#endregion

		#region Package level constructor
		internal MediaListViewDragDrop()
		{
			AllowDrop = true;
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Records the pressed item and where it was pressed, only when some kind of outgoing drag
		/// is allowed.
		/// </summary>
		internal void ItemDragInit(MouseEventArgs args)
		{
			if (AllowDragOut || AllowDragMove || AllowDragBetween)
			{
				MediaItem dragItem = GetItemAt(args.Location);
				if (dragItem != null)
				{
					draggedItem = new DragItem(dragItem, args.Location);
				}
			}
		}

		/// <summary>
		/// Starts the shell drag once the mouse has moved far enough from the recorded press. It
		/// needs the left button, an item recorded at mouse down, and media under the cursor.
		/// </summary>
		internal void ItemDragStart(MouseEventArgs args)
		{
			if ((args.Button == MouseButtons.Left) && (draggedItem != null) && (draggedItem.Item != null))
			{
				if (AllowDragOut || AllowDragMove || AllowDragBetween)
				{
					MediaItem dragItem = GetItemAt(args.Location);
					if ((dragItem != null) && (dragItem.Media != null))
					{
						if (draggedItem.HasMoved(dragItem, args.Location))
						{
							List<KeyValuePair<string, object>> formats = new List<KeyValuePair<string, object>>();
							
							// Add media owner
							formats.Add(new KeyValuePair<string, object>(MediaFormat.Name, OwnerName));

							// Add filenames
							if (AllowDragOut)
							{
								// The file path is added only when dragging out to other programs
								// is allowed, so drags within the application carry only the owner
								// name.
								formats.Add(new KeyValuePair<string, object>(DataFormats.FileDrop, new string[] { dragItem.Media.Filename }));
							}

							// The drag begins only when cells are selected, because the first
							// selected cell sets the drag image size.
							if ((SelectedCells != null) && (SelectedCells.Count > 0))
							{
								// Create drag image
								Size cellSize = SelectedCells[0].Size;
								Rectangle bounds = new Rectangle(0, 0, cellSize.Width, cellSize.Height);
								Bitmap image = new DragItemDrawer()
								{
									Bounds = bounds,
									Font = Font,
									Media = dragItem.Media,
									MediaSize = (int)dragItem.MediaSize
								}.CreateItemWithShadow();

								// Set cursor exactly in the middle
								Point cursor = new Point();
								// Places the hotspot at the horizontal middle, 10 pixels above the
								// bottom of the image.
								cursor.X = cellSize.Width / 2;
								cursor.Y = cellSize.Height - 10;

								// Determine possible dragdrop effects
								DragDropEffects allowedEffects = DragDropEffects.None;
								// Each permission adds its own effect: drag in or out allows Copy,
								// drag between lists allows Link, and drag move allows Move.
								if (AllowDragIn || AllowDragOut)
								{
									allowedEffects |= DragDropEffects.Copy;
								}
								if (AllowDragBetween)
								{
									allowedEffects |= DragDropEffects.Link;
								}
								if (AllowDragMove)
								{
									allowedEffects |= DragDropEffects.Move;
								}

								// Start dragdrop operation
								DragSourceHelper.DoDragDrop(this, image, cursor, allowedEffects, formats.ToArray());
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Chooses the drop effect shown on entry. Media from another list may be linked. Media
		/// from this same list gets None when drag-out is on, so files are only copied or linked
		/// outside; otherwise it may be moved. Files from outside are copied when drag-in is on.
		/// Anything else is refused.
		/// </summary>
		internal void ItemDragEnter(DragEventArgs args)
		{
			if (AllowDrop)
			{
				Point point = new Point(args.X, args.Y);
				if (args.Data.GetDataPresent(MediaFormat.Name))
				{
					string sourceOwnerName = args.Data.GetDataEx(MediaFormat.Name) as string;
					if (!String.IsNullOrEmpty(sourceOwnerName) && (sourceOwnerName != OwnerName))
					{
						// Set effect for targets
						args.Effect = args.AllowedEffect & DragDropEffects.Link;
						// With a container set, the shell shows a message naming the drop target;
						// otherwise it shows no text.
						if (MediaContainer != null)
						{
							DropTargetHelper.DragEnter(this, args.Data, point, args.Effect, Resources.DragLinkMessage, DropTargetName);
						}
						else
						{
							DropTargetHelper.DragEnter(this, args.Data, point, args.Effect);
						}
					}
					else if (AllowDragOut)
					{
						// Do not allow internal move, files must be copied or linked to directories
						args.Effect = DragDropEffects.None;
						DropTargetHelper.DragEnter(this, args.Data, point, args.Effect);
					}
					else
					{
						// Allow internal move, or drop outside container will not be recognised as drop
						args.Effect = args.AllowedEffect & DragDropEffects.Move;
						DropTargetHelper.DragEnter(this, args.Data, point, args.Effect);
					}
				}
				else if (AllowDragIn && args.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    // Set effect for targets
                    args.Effect = args.AllowedEffect & DragDropEffects.Copy;
					if (MediaContainer != null)
					{
						DropTargetHelper.DragEnter(this, args.Data, point, args.Effect, Resources.DragCopyMessage, DropTargetName);
					}
					else
					{
						DropTargetHelper.DragEnter(this, args.Data, point, args.Effect, Resources.DragCopyMessage, Resources.DragInsertMessage);
					}
                }
                else
				{
					args.Effect = DragDropEffects.None;
					DropTargetHelper.DragEnter(this, args.Data, point, args.Effect);
				}
			}
		}

		/// <summary>
		/// When drag between lists is on, leaving the control tells observers not to link.
		/// </summary>
		internal void ItemDragLeave(EventArgs args)
		{
			if (AllowDragBetween && (ItemsRelinking != null))
			{
				// Notify observers not to link
				ItemsRelinking(this, args);
			}
			
			DropTargetHelper.DragLeave(this);
		}

		internal void ItemDragOver(DragEventArgs args)
		{
			Point point = new Point(args.X, args.Y);
			// The shell helper gets the allowed effects and the cursor point on every move, so its
			// drag image follows the pointer.
			DropTargetHelper.DragOver(point, args.AllowedEffect);
		}

		/// <summary>
		/// Handles a drop. Media with an owner name is first reported as a Link and ItemsRelinked
		/// is raised. Then, whether or not that happened, a Move is reported, and ItemsDragged is
		/// raised when moves or between-list drags are allowed. Dropped files are reported through
		/// ItemsDropped.
		/// </summary>
		internal void ItemDragDrop(DragEventArgs args)
		{
			if (AllowDrop)
			{
				Point point = new Point(args.X, args.Y);
				if (args.Data.GetDataPresent(MediaFormat.Name))
				{
					string sourceOwnerName = args.Data.GetDataEx(MediaFormat.Name) as string;
					if (!String.IsNullOrEmpty(sourceOwnerName))
					{
						// Relink items
						args.Effect = args.AllowedEffect & DragDropEffects.Link;
						DropTargetHelper.Drop(args.Data, point, args.Effect);

						LinkDraggedItems(args.Data);
					}

					args.Effect = args.AllowedEffect & DragDropEffects.Move;
					DropTargetHelper.Drop(args.Data, point, args.Effect);

					if (AllowDragMove || AllowDragBetween)
					{
						MoveDraggedItems(point);
					}
                }
                else if (args.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    // Import files
                    args.Effect = args.AllowedEffect & DragDropEffects.Copy;
                    DropTargetHelper.Drop(args.Data, point, args.Effect);

					AcceptDroppedItems(args.Data);
				}
				else
				{
					args.Effect = DragDropEffects.None;
					DropTargetHelper.Drop(args.Data, point, args.Effect);
				}
			}
		}

		/// <summary>
		/// DragEventArgs coordinates are screen points, so the point is converted to client
		/// coordinates before the target item is looked up.
		/// </summary>
		private void MoveDraggedItems(Point point)
		{
			// Find target item
			MediaItem dropItem = GetItemAt(this.PointToClient(point));

			// Inform observers
			if (ItemsDragged != null)
			{
				IMedia media = null;
				// Dropping over empty space raises ItemsDragged with null media.
				if (dropItem != null)
				{
					media = dropItem.Media;
				}
				ItemsDragged(this, new FTM.Shared.EventArgs<IMedia>(media));
			}
		}

		/// <summary>
		/// Does nothing when the data has no file list as a string array.
		/// </summary>
		private void AcceptDroppedItems(IDataObject data)
		{
			// Retrieve filenames
			string[] filenames = data.GetData(DataFormats.FileDrop) as string[];
			if (filenames != null)
			{
				// Inform observers
				if (ItemsDropped != null)
				{
					ItemsDropped(this, new FTM.Shared.EventArgs<IList<string>>(filenames));
				}
			}
		}

		/// <summary>
		/// Only raises ItemsRelinked with empty arguments; observers must find the items to link
		/// themselves.
		/// </summary>
		private void LinkDraggedItems(IDataObject data)
		{
			if (ItemsRelinked != null)
			{
				ItemsRelinked(this, EventArgs.Empty);
			}
		}
		#endregion

		#region Protected methods
		protected override void OnMouseDown(MouseEventArgs args)
		{
			base.OnMouseDown(args);

			ItemDragInit(args);
		}

		protected override void OnMouseMove(MouseEventArgs args)
		{
			base.OnMouseMove(args);

			// Drags can start only on Vista or newer; on older systems a mouse move never begins a
			// drag.
			if (FTM.Shared.Utils.IsOSVistaOrNewer())
			{
				ItemDragStart(args);
			}
		}

		protected override void OnMouseUp(MouseEventArgs args)
		{
			base.OnMouseUp(args);

			// Clearing the recorded item stops a later mouse move from starting a drag without a
			// fresh press.
			draggedItem = null;
		}

		protected override void OnDragEnter(DragEventArgs args)
		{
			base.OnDragEnter(args);

			if (FTM.Shared.Utils.IsOSVistaOrNewer())
			{
				ItemDragEnter(args);
			}
			else if (AllowDragIn)
			{
				if (args.Data.GetDataPresent(DataFormats.FileDrop))
				{
					args.Effect = DragDropEffects.Copy;
				}
				else
				{
					args.Effect = DragDropEffects.None;
				}
			}
		}

		protected override void OnDragLeave(EventArgs args)
		{
			base.OnDragLeave(args);

			if (FTM.Shared.Utils.IsOSVistaOrNewer())
			{
				ItemDragLeave(args);
			}
		}

		protected override void OnDragOver(DragEventArgs args)
		{
			base.OnDragOver(args);

			if (FTM.Shared.Utils.IsOSVistaOrNewer())
			{
				ItemDragOver(args);
			}
		}

		protected override void OnDragDrop(DragEventArgs args)
		{
			base.OnDragDrop(args);

			if (FTM.Shared.Utils.IsOSVistaOrNewer())
			{
				ItemDragDrop(args);
			}
			else if (AllowDrop)
			{
				AcceptDroppedItems(args.Data);
			}
		}
		#endregion
	}
}
