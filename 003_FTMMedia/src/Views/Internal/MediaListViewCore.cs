using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using FTM.Shared;

using FTM.Media.Views.Helpers;
using TaldaTor.Shared.Interfaces;

using Timer = System.Windows.Forms.Timer;

namespace FTM.Media.Views.Internal
{
	[ToolboxItem(false)]
	internal class MediaListViewCore : DataGridView
	{
		internal event EventHandler<EventArgs<IMedia>> MediaItemSelected;

		internal event EventHandler<EventArgs<Keys>> KeysPressed;

		private const int ToolTipDelayTime = 500;

		private const int ToolTipDurationTime = 3000;

		/// <summary>
		/// The collection of media used to populate the view.
		/// </summary>
		private MediaCollection _mediaCollection;

		/// <summary>
		/// Used to remove reference to media that is possible holding item selected
		/// </summary>
		private IMedia _lastSelected;

		/// <summary>
		/// The tool tip used to display information about an item whenever a user moves the pointer over it.
		/// </summary>
		private ToolTip _toolTip;

		/// <summary>
		/// The label used to hold a tool tip.
		/// </summary>
		private Label _toolTipLabel;

		/// <summary>
		/// The timer used to trigger the display of a tool tip.
		/// </summary>
		private Timer _toolTipTimer;

		/// <summary>
		/// The message to display in a tool tip.
		/// </summary>
		private string _toolTipMessage;

		/// <summary>
		/// A flag used to indicate whether or not a user has selected media and is dragging the pointer.
		/// </summary>
		private bool _hasMouseDrag;

		/// <summary>
		/// A flag used to indicate whether or not to display tool tips on media.
		/// </summary>
		internal bool ShowTooltips { get; set; }

		/// <summary>
		/// The time it takes the tool tip to display after being triggered.
		/// </summary>
		internal int ToolTipDelay { get; set; }

		/// <summary>
		/// The time it takes the tool tip to disappear after being displayed.
		/// </summary>
		internal int ToolTipDuration { get; set; }

		/// <summary>
		/// A flag used to indicate whether or not to automatically select the first item of the collection.
		/// </summary>
		internal bool SelectFirstItem { get; set; }

		/// <summary>
		/// Enables an AddMedia tool. (called with ctrl+m)
		/// </summary>
		internal bool AllowAdd { get; set; }
        internal bool AllowMultiselect = true;

        /// <summary>
        /// The size (height and width) of each item in the collection.
        /// </summary>
        internal int CellSize { get; set; }

		/// <summary>
		/// The size of the thumbnails used to populate the grid.
		/// </summary>
		internal MediaSize MediaSize { get; set; }

		/// <summary>
		/// Gets a flag used to determine whether or not the view is being initialized.
		/// </summary>
		protected bool IsInitializing { get; private set; }

		private CancellationTokenSource _thumbnailCancellationTokenSource = new CancellationTokenSource();
		private readonly IList<Task> _thumbnailTasks = new List<Task>();

		/// <summary>
		/// Gets the task factory used to generate asynchronous lightweight tasks that bind media thumbnails.
		/// </summary>
		private TaskFactory _thumbnailTaskFactory;

		private readonly object _lockMedia = new object();

		/// <summary>
		/// Gets a collection of selected items.
		/// </summary>
		internal IList<IMedia> SelectedItems
		{
			get
			{
				IList<IMedia> items = new List<IMedia>(SelectedCells.Count);
				foreach (MediaCell cell in SelectedCells)
				{
					if (cell != null && cell.Value != null)
					{
						MediaItem item = cell.Value as MediaItem;
						if (item != null && item.Media != null)
						{
							items.Add(item.Media);
						}
					}
				}
				return items;
			}
		}

		/// <summary>
		/// Selects a given item.
		/// </summary>
		/// <param name="itemToSelect">Gets the item to select.</param>
		internal void SelectItem(IMedia itemToSelect)
		{
			MediaCell cellToSelect = null;
			foreach (DataGridViewRow row in Rows)
			{
				foreach (MediaCell cell in row.Cells)
				{
					// Every cell must hold a MediaItem here; items are matched by reference.
					if ((cell.Value as MediaItem).Media == itemToSelect)
					{
						cellToSelect = cell;
						break;
					}
				}
				if (cellToSelect != null)
				{
					break;
				}
			}
			if (cellToSelect != null)
			{
                if (!AllowMultiselect)
                {
                    ClearSelection();
                }
                cellToSelect.Selected = true;
				// The row of the selected item is scrolled to the top of the view.
				FirstDisplayedScrollingRowIndex = cellToSelect.RowIndex;
			}
		}

		/// <summary>
		/// Gets whether or not media view is inside another TaldaTorLX2010 view.
		/// </summary>
		internal bool IsOwnedMediaView => Parent != null && Parent.Parent is IOwnedMediaView;

		/// <summary>
		/// Initializes a new instance of the <b>MediaListViewCore</b> class.
		/// </summary>
		internal MediaListViewCore()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.DoubleBuffer, true);
			ToolTipDelay = ToolTipDelayTime;
			ToolTipDuration = ToolTipDurationTime;
			_toolTip = new ToolTip();
			_toolTipLabel = new Label { AutoSize = false, Visible = false };
			_toolTipTimer = new Timer();
			_toolTipTimer.Tick += toolTipTimer_Tick;
			Controls.Add(_toolTipLabel);
			_thumbnailTaskFactory = new TaskFactory(new LimitedConcurrencyLevelTaskScheduler(2, false));
		}

		internal void ScrollVertically(int offset)
		{
			// Offsets smaller than 6 are ignored; anything larger scrolls by one standard wheel
			// notch of 120 in the offset's direction.
			if (Math.Abs(offset) < 6)
				return;

			MouseEventArgs args = new MouseEventArgs(MouseButtons.None, 0, Cursor.Position.X, Cursor.Position.Y, offset < 0 ? -120 : 120);
			OnMouseWheel(args);
		}

		/// <summary>
		/// Binds a given collection of media.
		/// </summary>
		/// <param name="collection">Gets the collection of media.</param>
		internal void BindDataCollection(MediaCollection collection)
		{
			_mediaCollection = collection;
			InitializeView();
		}

		/// <summary>
		/// Gets the item at a given point.
		/// </summary>
		/// <param name="point">Gets the point.</param>
		/// <returns>The item at the given point or null.</returns>
		internal MediaItem GetItemAt(Point point)
		{
			MediaItem mediaItem = null;
			HitTestInfo hit = HitTest(point.X, point.Y);
			if (hit.Type == DataGridViewHitTestType.Cell)
			{
				mediaItem = Rows[hit.RowIndex].Cells[hit.ColumnIndex].Value as MediaItem;
				// Empty cells past the end of the collection hold a MediaItem with no media, so
				// they count as no item.
				if (mediaItem.Media == null)
				{
					return null;
				}
			}
			return mediaItem;
		}

		#region Overridden DataGridView Methods

		/// <summary>
		/// Releases all resources used by the <see cref="MediaListViewCore"/> control.
		/// </summary>
		/// <param name="disposing">
		/// true to release both managed and unmanaged resources; false to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_thumbnailCancellationTokenSource != null)
				{
					_thumbnailCancellationTokenSource.Cancel();
					// With tasks still running, the token source is disposed only after all of
					// them finish; otherwise it is disposed at once.
					if (_thumbnailTasks.Count > 0)
					{
						// we want to dispose all related task resources, but do it in a background task, on completion of all the thumbnail tasks
						// this does assume that the all the tasks will quickly complete after cancellation has been requested.
						_thumbnailTaskFactory.ContinueWhenAll(_thumbnailTasks.ToArray(), t =>
						{
							List<Task> taskList = t.Where(c => c != null).ToList();
							foreach (Task task in taskList)
							{
								task.Dispose();
							}
							taskList.Clear();
							_thumbnailCancellationTokenSource.Dispose();
							_thumbnailCancellationTokenSource = null;
							return;
						});
					}
					else
					{
						_thumbnailCancellationTokenSource.Dispose();
						_thumbnailCancellationTokenSource = null;
					}
				}

				if (_toolTip != null)
				{
					_toolTip.Dispose();
					_toolTip = null;
				}
				if (_toolTipLabel != null)
				{
					_toolTipLabel.Dispose();
					_toolTipLabel = null;
				}
				if (_toolTipTimer != null)
				{
					_toolTipTimer.Stop();
					_toolTipTimer.Dispose();
					_toolTipTimer = null;
				}
			}
			base.Dispose(disposing);
		}
		

		protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs args)
		{
			// An empty MediaItem is set first so that cells past the end of the collection, or
			// shown before a collection is bound, still get a value to paint.
			args.Value = new MediaItem(null, MediaSize);
			if (_mediaCollection == null)
			{
				return;
			}
			// Cells map to the collection row-major: index = row * ColumnCount + column, so with 4
			// columns the cell at row 2, column 1 shows item 9.
			int itemIndex = args.RowIndex * Columns.Count + args.ColumnIndex;
			if (itemIndex >= _mediaCollection.Count)
			{
				return;
			}
			IMedia media = _mediaCollection[itemIndex];
			args.Value = new MediaItem(media, MediaSize);
	
			// A thumbnail is fetched only for a valid media item that has none yet; every other
			// cell is filled straight from the collection.
			if (media == null || !media.IsValid || media.Thumbnail != null)
				return;

			MediaCell cell = Rows[args.RowIndex].Cells[args.ColumnIndex] as MediaCell;
			if (cell == null)
				return;

			// The work runs on a scheduler limited to two threads, so scrolling through many cells
			// queues fetches instead of starting them all at once.
			Task task = _thumbnailTaskFactory.StartNew(() =>
			{
				// InitializeView and Dispose cancel this source; a queued task that starts after
				// that does nothing.
				if (_thumbnailCancellationTokenSource.IsCancellationRequested)
					return;
	
				// We want to prevent multiple threads that are trying
				// to get back the thumbnails of the same media to
				// be able to do so at the same time. They will have
				// to get into this lock statement one at a time.
				lock (_lockMedia)
				{
					var thumbnail = FTM.Shared.Controls.ImageProcessing.ImageUtils.RefreshThumbnail(media);
					// Another task may have set the thumbnail while this one waited for the lock,
					// so only an empty thumbnail is replaced.
					if (media.Thumbnail == null && thumbnail != null)
					{
						media.Thumbnail = thumbnail;
					}
				}
				
				// The grid may have lost rows or columns since the task was queued, so the cell's
				// position is checked before it is redrawn.
				if (IsDisposed || !IsHandleCreated)
					return;

				BeginInvoke((Action)(() =>
				{
					if (cell.ColumnIndex < 0 || cell.RowIndex < 0 || cell.ColumnIndex >= Columns.Count || cell.RowIndex >= Rows.Count)
						return;

					InvalidateCell(cell);
				}));
				return;
			}, _thumbnailCancellationTokenSource.Token);
			// Tasks are kept so Dispose can wait for them; InitializeView clears the list when it
			// cancels them.
			_thumbnailTasks.Add(task);
		}

		protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs args)
		{
			args.ToolTipText = string.Empty;
			_toolTipMessage = string.Empty;
			if (_mediaCollection != null)
			{
				int itemIndex = args.RowIndex * Columns.Count + args.ColumnIndex;
				if (ShowTooltips && itemIndex < _mediaCollection.Count)
				{
					_toolTip.Hide(_toolTipLabel);
					// No tooltip is shown at ExtraLarge size, but the earlier one is still hidden.
					if (MediaSize != MediaSize.ExtraLarge)	// we'd prefer tooltips to be hidden for extramedia
					{
						Rectangle rectangle = GetCellDisplayRectangle(args.ColumnIndex, args.RowIndex, false);
						Point location = rectangle.Location;
						// The label is placed two thirds of the way down the cell, and the tooltip
						// appears there once the delay timer ticks.
						location.Y += rectangle.Height - rectangle.Height / 3;
						_toolTipLabel.Location = location;
						_toolTipMessage = ToolTipHelper.GenerateToolTip(_mediaCollection[itemIndex]);
						_toolTipTimer.Interval = ToolTipDelay;
						_toolTipTimer.Start();
					}
				}
			}
		}

		/// <summary>
		/// Raises the MouseUp event.
		/// </summary>
		/// <param name="args">Gets the event data.</param>
		/// <remarks>
		/// Although this method is called during normal control operation, it is called as a result of other methods being overridden
		/// during Control.WndProc (Message , ref Message )
		/// .
		/// </remarks>
		protected override void OnMouseUp(MouseEventArgs args)
		{
			_hasMouseDrag = false;
			try
			{
				base.OnMouseUp(args);
			}
			catch (Exception e)
			{
				Console.WriteLine(e.ToString());
			}
		}

		/// <summary>
		/// Raises the MouseDown event.
		/// </summary>
		/// <param name="args">Gets the event data.</param>
		/// /// <remarks>
		/// Although this method is called during normal control operation, it is called as a result of other methods being overridden
		/// during Control.WndProc (Message , ref Message )
		/// .
		/// </remarks>
		protected override void OnMouseDown(MouseEventArgs args)
		{
			try
			{
				base.OnMouseDown(args);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());	
			}
			
			// A press on an item stores that item; a press on empty space leaves this null, and
			// only then does a drag in OnMouseMove change the selection.
			_lastSelected = null;
			_hasMouseDrag = true;
			if (!IsInitializing && MediaItemSelected != null && _mediaCollection != null)
			{
				MediaCell cellClicked = null;

				HitTestInfo hit = HitTest(args.X, args.Y);
				if (hit.Type == DataGridViewHitTestType.Cell)
				{
					cellClicked = Rows[hit.RowIndex].Cells[hit.ColumnIndex] as MediaCell;

					if (cellClicked != null && cellClicked.Value != null)
					{
						_lastSelected = ((MediaItem)cellClicked.Value).Media;
					}
				}
				else
				{
					ClearSelection();
					_mediaCollection.Selected.Clear();
				}

				if (args.Button == MouseButtons.Right)
				{
					Focus();
				}
				// A right click on a multiple selection keeps that selection, so a context menu
				// can act on all of it.
				if (_mediaCollection.Selected?.Count > 1 && args.Button == MouseButtons.Right)
				{
					return;
				}

				CurrentCell = cellClicked;

				// The collection's selected list is rebuilt from the grid's selected cells after
				// the base class has updated them.
				_mediaCollection.Selected.Clear();
				foreach (IMedia item in SelectedItems)
				{
					_mediaCollection.Selected.Add(item);
				}
				
				OnMediaItemSelected(_lastSelected);
			}
		}

		/// <summary>
		/// Raises the MouseMove event.
		/// </summary>
		/// <param name="args">Gets the event data.</param>
		/// <remarks>
		/// Although this method is called during normal control operation, it is called as a result of other methods being overridden
		/// during Control.WndProc (Message , ref Message )
		/// .
		/// </remarks>
		protected override void OnMouseMove(MouseEventArgs args)
		{
			try
			{
				base.OnMouseMove(args);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());	
			}
			
			// Dragging from empty space selects by moving the current cell, then copies the grid's
			// selection into the collection.
			if (!IsInitializing && _hasMouseDrag && _lastSelected == null)
			{
				HitTestInfo hit = HitTest(args.X, args.Y);
				if (hit.Type == DataGridViewHitTestType.Cell)
				{
					CurrentCell = Rows[hit.RowIndex].Cells[hit.ColumnIndex] as MediaCell;
					if (CurrentCell != null)
					{
						MediaItem item = CurrentCell.Value as MediaItem;
						if (item != null)
						{
							_mediaCollection.Selected.Clear();
							foreach (IMedia selected in SelectedItems)
							{
								_mediaCollection.Selected.Add(selected);
							}
							
							OnMediaItemSelected(item.Media);
						}
					}
				}
			}
		}

		protected override void OnCellMouseLeave(DataGridViewCellEventArgs args)
		{
			_toolTipTimer.Stop();
			_toolTip.Hide(this);
			base.OnCellMouseLeave(args);
		}

		protected override bool ProcessCmdKey(ref Message message, Keys keys)
		{
			// 0x0100 is the Windows key-down message; only key-down runs the handling below and
			// raises KeysPressed.
			if (message.Msg == 0x0100)
			{
				switch (keys)
				{
					case Keys.Control | Keys.A:
						_mediaCollection.SelectAllItems();
						SelectAll();
						break;
					case Keys.Control | Keys.M:
					case Keys.Control | Keys.Shift | Keys.M:
						if (!AllowAdd)
						{
							// Returning true swallows Ctrl+M when adding is not allowed, so the
							// shortcut goes no further.
							return true;
						}
						break;
					case Keys.Left:
					case Keys.Right:
						if (CurrentCell != null)
						{
							int previousRow = CurrentCell.RowIndex;
							int previousCol = CurrentCell.ColumnIndex;
							// Left and Right wrap across rows: Left from column 0 moves to the
							// last column of the row above. Moves past the first or last row are
							// ignored.
							int nextColumnIndex = previousCol + (keys == Keys.Left ? -1 : 1);
							if (nextColumnIndex < 0)
							{
								nextColumnIndex = ColumnCount - 1;
								--previousRow;
							}
							else if (nextColumnIndex >= ColumnCount)
							{
								nextColumnIndex = 0;
								++previousRow;
							}
							if (0 <= previousRow && previousRow < RowCount)
							{
								ClearSelection();
								this[nextColumnIndex, previousRow].Selected = true;
								CurrentCell = this[nextColumnIndex, previousRow];
							}
						}
						return true;
					default:
						// Other keys start a jump by name: digit keys become "0" to "9", and any
						// other key uses its enum name, such as "A".
						string fastFill = keys.ToString();
						if (Keys.D0 <= keys && keys <= Keys.D9)
						{
							fastFill = ((int)keys - (int)Keys.D0).ToString();
						}
						else if (Keys.NumPad0 <= keys && keys <= Keys.NumPad9)
						{
							fastFill = ((int)keys - (int)Keys.NumPad0).ToString();
						}
						FastFindByKeyPress(fastFill);
						break;
				}

				KeysPressed?.Invoke(this, new EventArgs<Keys>(keys));
			}

			// Enter is always consumed, so the grid does not move to the next row.
			if (Keys.Return == keys)
			{
				return true;
			}
			
			return base.ProcessCmdKey(ref message, keys);
		}

		private void FastFindByKeyPress(string keyPressed)
		{
			try
			{
				for (int rowInd = 0; rowInd < RowCount; rowInd++)
				{
					for (int colInd = 0; colInd < ColumnCount; colInd++)
					{
						if (this[colInd, rowInd] != null)
						{
							MediaItem cellItem = this[colInd, rowInd].Value as MediaItem;
							if (cellItem != null)
							{
								IMedia media = cellItem.Media;
								// Only the first item whose text starts with the key is selected,
								// searching row by row.
								if (media != null && media.ToString().StartsWith(keyPressed, StringComparison.InvariantCultureIgnoreCase))
								{
									ClearSelection();
									this[colInd, rowInd].Selected = true;
									CurrentCell = this[colInd, rowInd];
									OnMediaItemSelected(media);
									return;
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());	
			}
		}

		/// <summary>
		/// Raises the control's resize event.
		/// </summary>
		/// <param name="args">Gets the event data.</param>
		protected override void OnSizeChanged(EventArgs args)
		{
			if (!IsInitializing && _mediaCollection != null)
			{
				InitializeView();
			}
			// The layout is rebuilt before the base class raises the resize event, so handlers see
			// the new columns.
			base.OnSizeChanged(args);
		}

		#endregion

		public void InitializeView()
		{
			// While this flag is set the mouse handlers and OnSizeChanged do nothing, so selection
			// changes made here raise no MediaItemSelected and no nested re-layout.
			IsInitializing = true;
			try
			{
				SuspendLayout();

				// cancel any prior active thumbnail tasks (because the view has changed)
				_thumbnailTasks.Clear();
				_thumbnailCancellationTokenSource.Cancel();
				_thumbnailCancellationTokenSource.Dispose();
				_thumbnailCancellationTokenSource = new CancellationTokenSource();

				// One column per whole cell that fits: a width of 530 with CellSize 128 gives 4
				// columns and leaves 18 pixels over. A CellSize of 0 gives 0 columns and an empty
				// grid.
				int columnCount = CellSize != 0 ? Width / CellSize : 0;

				if (_mediaCollection == null || _mediaCollection.Count == 0 || columnCount == 0)
				{
					Rows.Clear();
					Columns.Clear();
					Invalidate();
				}
				else
				{
					// Remove/Add Columns
					if (columnCount > ColumnCount)
					{
						int currentCount = ColumnCount;
						while (ColumnCount < columnCount)
						{
							Columns.Add(new MediaColumn
							{
								AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
								Resizable = DataGridViewTriState.False,
								ReadOnly = true,
								Width = CellSize
							});
							currentCount++;
						}
					}
					else if (columnCount < ColumnCount)
					{
						int numberToRemove = ColumnCount - columnCount;
						for (int i = 0; i < numberToRemove; i++)
						{
							Columns.RemoveAt(ColumnCount - 1);
						}
					}
					if (ColumnCount > 0)
					{
						if (CellSize != Columns[0].Width)
						{
							foreach (DataGridViewColumn column in Columns)
							{
								column.Width = CellSize;
							}
						}
					}

					// Remove/Add Rows
					MediaCell selectedCell = null;
					// This always adds one row, so 8 items in 4 columns give 3 rows and the last
					// row shows empty items.
					int numberOfRows = _mediaCollection.Count / ColumnCount + 1;
					if (numberOfRows > RowCount)
					{
						int currentCount = RowCount;
						while (RowCount < numberOfRows)
						{
							DataGridViewRow row = new DataGridViewRow
							{
								Height = CellSize,
								Selected = false
							};
							Rows.Add(row);
							if (currentCount == 0 && Rows[currentCount].Cells.Count > 0)
							{
								Rows[currentCount].Cells[0].Selected = false;
							}
							currentCount++;
						}
					}
					else if (numberOfRows < RowCount)
					{
						int numberToRemove = RowCount - numberOfRows;
						for (int i = 0; i < numberToRemove; i++)
						{
							Rows.RemoveAt(RowCount - 1);
						}
					}
					if (RowCount > 0)
					{
						if (CellSize != Rows[0].Height)
						{
							foreach (DataGridViewRow row in Rows)
							{
								row.Height = CellSize;
							}
						}
					}

					ClearSelection();

					// With single selection only the first selected media is kept; the loop stops
					// above index 0.
					if (!MultiSelect && 1 < _mediaCollection.Selected.Count)
					{
						for (int idx = _mediaCollection.Selected.Count - 1; 0 < idx; --idx)
						{
							_mediaCollection.Selected.RemoveAt(idx);
						}
					}

					if (SelectFirstItem && _mediaCollection.Selected.Count <= 0 && _mediaCollection.Selected.Count == 0)
					{
						IMedia firstMedia = _mediaCollection[0];
						if (firstMedia != null)
						{
							_mediaCollection.Selected.Add(firstMedia);
						}
					}

					// Selected media are mapped back to cells with the same row-major rule as
					// OnCellValueNeeded; the first one found becomes the cell scrolled into view.
					foreach (IMedia mediaSelected in _mediaCollection.Selected)
					{
						if (_mediaCollection.Contains((int)mediaSelected.ID))
						{
							int index = _mediaCollection.IndexOf((int)mediaSelected.ID);
							int selectedRow = index / ColumnCount;
							int selectedCol = index - selectedRow * ColumnCount;
							MediaCell cell = null;
							if (selectedRow < Rows.Count)
							{
								cell = Rows[selectedRow].Cells[selectedCol] as MediaCell;
							}
							if (cell != null)
							{
								cell.Selected = true;
								if (selectedCell == null)
								{
									selectedCell = cell;
								}
							}
						}
					}

					// Errors from setting FirstDisplayedCell are swallowed so that a failed scroll
					// does not stop the layout.
					try
					{
						if (selectedCell != null)
						{
							FirstDisplayedCell = selectedCell;
						}
					}
					catch (Exception) { }
				}
				ResumeLayout();
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				IsInitializing = false;
			}
		}

		/// <summary>
		/// Raises the MediaItemSelected event.
		/// </summary>
		private void OnMediaItemSelected(IMedia media)
		{
			MediaItemSelected?.Invoke(this, new EventArgs<IMedia>(media));
		}

		/// <summary>
		/// Handles Ticks of the timer used to trigger the display of a tool tip, stopping the timer and displaying the tool tip.
		/// </summary>
		/// <param name="sender">Gets the source of the event.</param>
		/// <param name="args">Gets the data for the event.</param>
		private void toolTipTimer_Tick(object sender, EventArgs args)
		{
			_toolTipTimer.Stop();
			_toolTip.Show(_toolTipMessage, _toolTipLabel, ToolTipDuration);
		}

		internal void UpdateCellWithMedia(int mediaID)
		{
			for (int rowI = 0; rowI < RowCount; rowI++)
			{
				for (int colI = 0; colI < ColumnCount; colI++)
				{
					DataGridViewCell cell = Rows[rowI].Cells[colI];
					MediaID? currentID = (cell.Value as MediaItem)?.Media?.ID;
					MediaID currentMediaId = (MediaID)mediaID;
					if (currentID != null && currentID == currentMediaId)
					{
						InvalidateCell(cell);
						// Only the first match in each row is redrawn; every row is still
						// searched.
						break;
					}
				}
			}
		}
	}
}
