/*
 * Shows the selected person's tasks in a tab, in an owner-drawn list with a completion checkbox
 * and priority icon per row and optional detail columns. The injected presenter supplies the task
 * list, selected person, current task and read-only state. RefreshTasks rebuilds the list from
 * that data, and toolbar, context-menu, keyboard and checkbox events are routed back to presenter
 * methods. The refreshingList flag stops check events from being handled while rows are being
 * built. Column widths are saved as a comma-separated setting, and the description column is
 * resized to fill the remaining width whenever the control is resized.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;
using System.Resources;
//third party
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
//my stuff
using FTM.Shared;
using FTM.Shared.Controls;
using TaldaTor.Shared.Interfaces;



namespace FTM.UI.Common
{
	[SmartPart]
	[ToolboxItem(false)]
	public partial class TaskTabView : UserControl, ITaskTabView
	{
		/// <summary>
		/// Set through the Presenter property; RefreshTasks, EnableTaskControls and the handlers
		/// dereference it without a null check, so it must be assigned before the control loads or
		/// refreshes.
		/// </summary>
		private TaskTabViewPresenter viewPresenter;

		/// <summary>
		/// Installed as the list's ListViewItemSorter; lstTasks.Sort() and ColumnClick rely on its
		/// Column and Order.
		/// </summary>
		private TaskListViewColumnSorter columnSorter;
		/// <summary>
		/// Detail column widths captured once in the constructor, so IsDetailed can restore them
		/// after collapsing the columns to 0.
		/// </summary>
		private int categoryColumnWidth;
		private int dueDateColumnWidth;
		private int sysDateColumnWidth;
		/// <summary>
		/// When false, RefreshTasks skips completed tasks, and delete-all-complete stays disabled.
		/// </summary>
		private bool showComplete;
		private bool isDetailed;

		/// <summary>
		/// True while rows are added or rechecked, so ItemCheck and ItemChecked ignore the
		/// resulting check changes; it stays true from construction until the first RefreshTasks
		/// finishes.
		/// </summary>
		private bool refreshingList;
		/// <summary>
		/// Last mouse-click point in the list; ItemChecked forwards a change only if this point
		/// lies inside the checkbox column.
		/// </summary>
		private Point _clickLocation;

		/// <summary>
		/// Injected by the object builder; also links the presenter back to this view and locks the
		/// toolbar and list when the presenter is read-only.
		/// </summary>
		[CreateNew]
		public TaskTabViewPresenter Presenter
		{
			set
			{
				viewPresenter = value;
				viewPresenter.View = this;

				toolStrip.Enabled = !viewPresenter.IsReadOnly;
				lstTasks.Enabled = !viewPresenter.IsReadOnly;
			}
		}

		/// <summary>
		/// Toggling switches between a compact list (description only, no header) and a full one.
		/// Hidden columns are set to width 0 rather than removed, so column indexes stay stable for
		/// UpdateListItem and the sorter.
		/// </summary>
		public bool IsDetailed
		{
			get { return isDetailed; }
			set
			{
				isDetailed = value;
				colCategory.Width = isDetailed ? categoryColumnWidth : 0;
				colDueDate.Width = isDetailed ? dueDateColumnWidth : 0;
				colSysDate.Width = isDetailed ? sysDateColumnWidth : 0;

				lstTasks.HeaderStyle = isDetailed ? ColumnHeaderStyle.Clickable : ColumnHeaderStyle.None;

				lstTasks.ShowGroups = tsbGroup.Checked;
				// Sets only the filter check marks; showComplete itself is not changed here.
				tsbShowAll.Checked = isDetailed;
				tsbShowUncomplete.Checked = !isDetailed;

				tsbDeleteAllComplete.Visible = isDetailed;
				tsbGroup.Visible = isDetailed;
				tsbView.Visible = isDetailed;
				SetDisplayColors();
				RefreshTasks();
			}
		}


		/// <summary>
		/// Image order matters: high, medium and low priority become indexes 0, 1 and 2, which
		/// UpdateListItem and the draw handler index directly with task.Priority.
		/// </summary>
		public TaskTabView()
		{
			refreshingList = true;
			InitializeComponent();

			imageList.Images.Add(GlobalResources.priority_high);
			imageList.Images.Add(GlobalResources.priority_medium);
			imageList.Images.Add(GlobalResources.priority_low);

			ToolStripProfessionalRenderer renderer = new ToolStripProfessionalRenderer(new BottomViewProfessionalColorTable());
			renderer.RoundedEdges = false;
			toolStrip.Renderer = renderer;

			tsbAdd.Image = GlobalResources.task_new;
			tsbEdit.Image = GlobalResources.EditFactPencilIcon;
			tsbDelete.Image = GlobalResources.tb_delete;
			tsbDeleteAllComplete.Image = GlobalResources.task_delete_completed;
			tsbGroup.Image = GlobalResources.task_view_headers;
			tsbView.Image = GlobalResources.Filter;
			tsbPrint.Image = GlobalResources.print_sm;

			showComplete = true;
			tsbShowAll.Checked = showComplete;
			tsbShowUncomplete.Checked = !showComplete;

			columnSorter = new TaskListViewColumnSorter();
			columnSorter.Column = FTM.UI.Common.Properties.Settings.Default.TaskSortColumn;
			columnSorter.Order = SortOrder.Ascending;
			lstTasks.ListViewItemSorter = columnSorter;

			// Read after InitializeComponent has applied the resource widths, so these are the
			// designed widths of the detail columns.
			categoryColumnWidth = colCategory.Width;
			dueDateColumnWidth = colDueDate.Width;
			sysDateColumnWidth = colSysDate.Width;

			// Group order is fixed: 0 and 1 are completion headers, 2 to 4 are priority headers;
			// UpdateListItem assigns groups by these positions.
			lstTasks.Groups.Clear();
			lstTasks.Groups.Add(new ListViewGroup(GlobalStrings.TaskCompleteHeader1));
			lstTasks.Groups.Add(new ListViewGroup(GlobalStrings.TaskCompleteHeader2));
			lstTasks.Groups.Add(new ListViewGroup(GlobalStrings.TaskPriorityHeader1));
			lstTasks.Groups.Add(new ListViewGroup(GlobalStrings.TaskPriorityHeader2));
			lstTasks.Groups.Add(new ListViewGroup(GlobalStrings.TaskPriorityHeader3));

			SetDisplayColors();
			refreshingList = true;
		}


		public void DisplayTasks(ITaskContainer container)
		{
			viewPresenter.UpdateTasks(container);
		}

		/// <summary>
		/// Colours are reapplied only when the TaskHeaderColors flag is set in info, but the
		/// read-only lock is re-evaluated on every call.
		/// </summary>
		public void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
		{
			if ((info & ProgramSettingsInfoChanged.SettingsChanged.TaskHeaderColors) != 0)
			{
				SetDisplayColors();
			}
			toolStrip.Enabled = !viewPresenter.IsReadOnly;
			lstTasks.Enabled = !viewPresenter.IsReadOnly;
		}

		/// <summary>
		/// Clears and repopulates the list from the presenter. Tasks whose owner is not an IPerson,
		/// or whose ID differs from the selected person's, are skipped. Selection goes to the
		/// presenter's current task if it is still listed, else to the first row.
		/// </summary>
		public void RefreshTasks()
		{
			refreshingList = true;
			lstTasks.BeginUpdate();
			lstTasks.Items.Clear();
			if (viewPresenter.HasTasks)
			{
				foreach (ITask task in viewPresenter.TaskList)
				{
					// only add if task is for current person.
					if ((task as IOwned)?.Owner is IPerson owner && owner.ID == viewPresenter.SelectedPerson.ID)
					{
						if (showComplete || (!showComplete && !task.IsComplete))
						{
							// Five empty cells are created so that SubItems[1] to [4] exist before
							// UpdateListItem writes to them.
							string[] values = new string[] { String.Empty, //column 0
							String.Empty, //column 1
							String.Empty, //column 2
							String.Empty,  //column 3
							String.Empty  //column 4
							};
							ListViewItem item = new ListViewItem(values);
							UpdateListItem(item, task);
							lstTasks.Items.Add(item);
						}
					}
				}
				lstTasks.Sort();

				if (lstTasks.Items.Count > 0)
				{
					ListViewItem item = lstTasks.Items[0];
					if (viewPresenter.Current != null)
					{
						item = FindTaskInList(viewPresenter.Current);
						if (item == null)
						{
							item = lstTasks.Items[0];
						}
					}
					SelectListItem(item);
				}
			}
			lstTasks.EndUpdate();
			lstTasks.Focus();
			EnableTaskControls();
			// Cleared last so the Checked values set during population are not reported back to
			// the presenter as user actions.
			refreshingList = false;
		}

		protected override void OnLoad(EventArgs args)
		{
			EnableTaskControls();

			base.OnLoad(args);
		}

		/// <summary>
		/// Recomputes the description width on every resize via LoadColumnWidths.
		/// </summary>
		protected override void OnSizeChanged(EventArgs args)
		{
			base.OnSizeChanged(args);

			LoadColumnWidths();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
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
		/// Cells 2 to 4 are filled only in detailed mode; otherwise they stay empty. For categories
		/// "Home" and "Work", cell 2 becomes "Home", then the separator, then "Work".
		/// </summary>
		private void UpdateListItem(ListViewItem item, ITask task)
		{
			item.SubItems[1].Text = Utils.RtfToText(task.Text, true);
			if (isDetailed)
			{
				item.SubItems[2].Text = String.Empty;
				foreach (string c in task.Categories)
				{
					if (!String.IsNullOrEmpty(item.SubItems[2].Text))
					{
						item.SubItems[2].Text += GlobalStrings.TaskCategorySeparator;
					}
					item.SubItems[2].Text += c;
				}
				item.SubItems[3].Text = task.DueDate != null ? ((DateTime)task.DueDate).ToShortDateString() : String.Empty;
				item.SubItems[4].Text = task.CreateDate.ToShortDateString();
			}
			// Priority 0 selects the first image (high), 1 medium and 2 low.
			item.ImageIndex = task.Priority;
			item.Checked = task.IsComplete;
			item.ToolTipText = task.IsComplete ? GlobalStrings.TaskStatusComplete : GlobalStrings.TaskStatusNotComplete;
			item.Tag = task;

			//set list view item group according to the priority of the item
			if (task.Priority == 0)
			{
				item.Group = lstTasks.Groups[2];
			}
			else if (task.Priority == 2)
			{
				item.Group = lstTasks.Groups[4];
			}
			else
			{
				item.Group = lstTasks.Groups[3];
			}
		}

		/// <summary>
		/// Matches by task ID, not by reference, so a task is found again after the list has been
		/// rebuilt with new objects; assumes every row's Tag holds an ITask.
		/// </summary>
		private ListViewItem FindTaskInList(ITask task)
		{
			foreach (ListViewItem item in lstTasks.Items)
			{
				if (((ITask)item.Tag).ID == task.ID)
				{
					return item;
				}
			}
			return null;
		}

		private void SelectListItem(ListViewItem item)
		{
			if (item != null)
			{
				item.Selected = true;
				item.Focused = true;
				item.EnsureVisible();
			}
		}

		/// <summary>
		/// Edit, delete and print need a selected row, and grouping needs at least one row. The
		/// "what to do" panel shows only when the list is empty. Delete-all-complete is enabled if
		/// any task in the presenter's full list is complete, not only the listed ones.
		/// </summary>
		private void EnableTaskControls()
		{
			bool itemsInList = (lstTasks.Items.Count > 0) ? true : false;
			bool selectedItemInList = (lstTasks.SelectedItems.Count > 0) ? true : false;

			tsbEdit.Enabled = selectedItemInList;
			tsbDelete.Enabled = selectedItemInList;
			tsbPrint.Enabled = selectedItemInList;
			tsbGroup.Enabled = itemsInList;

			panelWhatToDo.Visible = !itemsInList;
			tsbView.Enabled = viewPresenter.HasTasks;

			tsbDeleteAllComplete.Enabled = false;
			if (showComplete && viewPresenter.HasTasks)
			{
				foreach (ITask task in viewPresenter.TaskList)
				{
					if (task.IsComplete)
					{
						tsbDeleteAllComplete.Enabled = true;
						break;
					}
				}
			}
		}

		private void SetDisplayColors()
		{
			lstTasks.BackColor = SystemColors.Window;

			panelWhatToDo.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
			lblAddTaskTitle.ForeColor = FTM.Shared.Settings.Default.ControlTextSoft;
			lblAddTask.ForeColor = FTM.Shared.Settings.Default.ControlTextSoft;

			toolStrip.Invalidate();
		}

		/// <summary>
		/// Writes the widths in column order, for example "40,200,80,70,70".
		/// </summary>
		private void SaveColumnWidths()
		{
			StringBuilder widths = new StringBuilder();
			foreach (ColumnHeader header in lstTasks.Columns)
			{
				if (widths.Length > 0)
				{
					widths.Append(",");
				}
				widths.Append(header.Width);
			}
			FTM.UI.Common.Properties.Settings.Default.TaskTabViewColumnWidths = widths.ToString();
		}

		/// <summary>
		/// Stored widths are applied by position, and entries beyond the column count are ignored;
		/// a malformed number is swallowed and leaves later columns unchanged. The description then
		/// takes the remainder: with list width 500, detail widths 80+70+70 and a 17-pixel
		/// scrollbar, it is 500-40-80-70-70-17-4 = 219, or 500-40-17-4 = 439 when not detailed.
		/// </summary>
		private void LoadColumnWidths()
		{
			try
			{
				if (!String.IsNullOrEmpty(FTM.UI.Common.Properties.Settings.Default.TaskTabViewColumnWidths))
				{
					string[] widths = FTM.UI.Common.Properties.Settings.Default.TaskTabViewColumnWidths.Split(new char[] { ',' });
					for (int i = 0; i < widths.Length; i++)
					{
						if (i < lstTasks.Columns.Count)
						{
							lstTasks.Columns[i].Width = int.Parse(widths[i]);
						}
					}
				}
			}
			catch { }
			colCheckbox.Width = 40;
			if (isDetailed)
			{
				colDescription.Width = lstTasks.Width - colCheckbox.Width - colCategory.Width - colDueDate.Width - colSysDate.Width - SystemInformation.VerticalScrollBarWidth - 4;
			}
			else
			{
				colDescription.Width = lstTasks.Width - colCheckbox.Width - SystemInformation.VerticalScrollBarWidth - 4;
			}
		}

		private void tsbAdd_Click(object sender, EventArgs e)
		{
			if (!viewPresenter.IsReadOnly)
			{
				viewPresenter.CreateTask();
			}
		}

		private void tsbEdit_Click(object sender, EventArgs e)
		{
			if (lstTasks.SelectedItems.Count > 0)
			{
				viewPresenter.EditTask(lstTasks.SelectedItems[0].Tag as ITask);
			}
		}

		private void tsbDelete_Click(object sender, EventArgs e)
		{
			if (lstTasks.SelectedItems.Count > 0)
			{
				ITask task = lstTasks.SelectedItems[0].Tag as ITask;
				if (MessageBox.Show(String.Format(GlobalStrings.DeleteTaskConfirmation, task.Text), GlobalStrings.DeleteTaskTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					viewPresenter.RemoveTask(task);
				}
			}
		}

		/// <summary>
		/// Checked rows are the completed ones, since UpdateListItem sets Checked from IsComplete;
		/// only rows currently in the list are removed.
		/// </summary>
		private void tsbDeleteAllComplete_Click(object sender, EventArgs e)
		{
			if (lstTasks.CheckedItems.Count > 0)
			{
				if (MessageBox.Show(GlobalStrings.DeleteTaskCompletedConfirmation, GlobalStrings.DeleteTaskCompletedTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					List<ITask> tasks = new List<ITask>(lstTasks.CheckedItems.Count);
					foreach (ListViewItem item in lstTasks.CheckedItems)
					{
						tasks.Add(item.Tag as ITask);
					}
					viewPresenter.RemoveTasks(tasks);
				}
			}
		}

		/// <summary>
		/// The menu item does not toggle itself, so it flips the toolbar button and reuses its
		/// handler; the toolbar button has CheckOnClick, so its state has already flipped when
		/// tsbGroup_Click runs.
		/// </summary>
		private void mnuGroup_Click(object sender, EventArgs e)
		{
			tsbGroup.Checked = !tsbGroup.Checked;
			tsbGroup_Click(sender, e);
		}

		private void tsbGroup_Click(object sender, EventArgs e)
		{
			lstTasks.ShowGroups = tsbGroup.Checked;
			RefreshTasks();
		}

		private void tsbShowAll_Click(object sender, EventArgs e)
		{
			showComplete = true;
			tsbShowAll.Checked = showComplete;
			tsbShowUncomplete.Checked = !showComplete;
			tsbView.Text = tsbShowAll.Text;
			RefreshTasks();
		}

		private void tsbShowUncomplete_Click(object sender, EventArgs e)
		{
			showComplete = false;
			tsbShowAll.Checked = showComplete;
			tsbShowUncomplete.Checked = !showComplete;
			tsbView.Text = tsbShowUncomplete.Text;
			RefreshTasks();
		}

		/// <summary>
		/// Passes whether completed tasks are currently shown.
		/// </summary>
		private void tsbPrint_Click(object sender, EventArgs e)
		{
			viewPresenter.PrintTaskList(tsbShowAll.Checked);
		}

		/// <summary>
		/// In read-only mode the editing items are disabled, but grouping and filtering remain
		/// usable.
		/// </summary>
		private void contextMenu_Opening(object sender, CancelEventArgs e)
		{
			bool itemsInList = (lstTasks.Items.Count > 0) ? true : false;
			bool selectedItemInList = (lstTasks.SelectedItems.Count > 0) ? true : false;

			if (viewPresenter.IsReadOnly)
			{
				menuAddTask.Enabled = false;
				menuDeleteAllCompleteTasks.Enabled = false;
				menuEditTask.Enabled = false;
				menuDeleteTask.Enabled = false;
			}
			else
			{
				menuAddTask.Enabled = true;
				menuEditTask.Enabled = selectedItemInList;
				menuDeleteTask.Enabled = selectedItemInList;
				menuDeleteAllCompleteTasks.Enabled = false;
				if (showComplete)
				{
					foreach (ITask task in viewPresenter.TaskList)
					{
						if (task.IsComplete)
						{
							menuDeleteAllCompleteTasks.Enabled = true;
							break;
						}
					}
				}
			}
			menuShowGroups.Checked = lstTasks.ShowGroups;
			menuShowAll.Checked = showComplete;
			menuShowUncompleted.Checked = !showComplete;
			menuShowGroups.Enabled = itemsInList;
			menuFilterTaskList.Visible = isDetailed;
		}

		#region lstEvent Members

		/// <summary>
		/// Only a check change with a recorded click inside the checkbox column of that row goes to
		/// the presenter; other changes, such as the resync in the draw handler, are not reported.
		/// </summary>
		private void lstTasks_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			if (refreshingList) return;

			if (e.Item != null)
			{
				Rectangle checkRect = lstTasks.Items[e.Item.Index].SubItems[0].Bounds;
				checkRect.Width = colCheckbox.Width;
				if (checkRect.Contains(_clickLocation))
				{
					ITask task = e.Item.Tag as ITask;
					viewPresenter.TaskCompleted(task, e.Item.Checked);
				}
			}
		}

		/// <summary>
		/// Clicking the sorted column reverses the order; a different column starts ascending. The
		/// selected task is found again by ID after sorting.
		/// </summary>
		private void lstTasks_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			ITask selectedTask = null;
			if (lstTasks.SelectedItems.Count != 0)
			{
				selectedTask = lstTasks.SelectedItems[0].Tag as ITask;
			}

			if (e.Column == columnSorter.Column)
			{
				if (columnSorter.Order == SortOrder.Ascending)
				{
					columnSorter.Order = SortOrder.Descending;
				}
				else
				{
					columnSorter.Order = SortOrder.Ascending;
				}
			}
			else
			{
				columnSorter.Column = e.Column;
				columnSorter.Order = SortOrder.Ascending;
			}
			lstTasks.BeginUpdate();
			lstTasks.Sort();

			if (selectedTask != null)
			{
				ListViewItem foundTaskItem = FindTaskInList(selectedTask);
				if (foundTaskItem != null)
				{
					SelectListItem(foundTaskItem);
				}
			}
			lstTasks.EndUpdate();
		}

		private void lstTasks_DrawListSubItem(object sender, DrawThemedListViewSubItemEventArgs e)
		{
			ITask task = e.Item.Tag as ITask;
			if (task == null) return;

			// Column 0 draws the checkbox and priority icon itself, resyncing Checked with
			// IsComplete first. The icon is placed one image-width to the right of the checkbox
			// origin and 1 pixel higher.
			if (e.ColumnIndex == 0)
			{
				if (task.IsComplete != e.Item.Checked)
				{
					e.Item.Checked = task.IsComplete;
				}

				CheckBoxState cbs = task.IsComplete ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
				Rectangle checkPos = e.Bounds;
				checkPos.X += 4;
				checkPos.Y += FTM.Shared.Settings.Default.LargeFonts ? 3 : 1;
				CheckBoxRenderer.DrawCheckBox(e.Graphics, checkPos.Location, cbs);

				Image priorityImage = imageList.Images[task.Priority];
				Rectangle imagePos = checkPos;
				imagePos.X += priorityImage.Width;
				imagePos.Y -= 1;
				imagePos.Width = priorityImage.Width;
				imagePos.Height = priorityImage.Height;

				lstTasks.DrawImage(e.Graphics, imagePos, e.BackColor, priorityImage, e.Item.Selected);
				return;
			}

			// Text is inset 4 pixels; for the last column the width is also reduced by 4, so the
			// right edge stays at the cell bound.
			Rectangle drawPos = e.Bounds;
			drawPos.X += 4;
			if (e.ColumnIndex == colSysDate.Index)
			{
				drawPos.Width -= 4;
			}
			lstTasks.FillRectangle(e.Graphics, e.Bounds, e.BackColor);
			lstTasks.DrawText(e.Graphics, drawPos, e.ForeColor, e.SubItem.Text);
		}

		private void lstTasks_SelectedIndexChanged(object sender, EventArgs e)
		{
			EnableTaskControls();
		}

		private void lstTasks_MouseClick(object sender, MouseEventArgs e)
		{
			_clickLocation = e.Location;
		}

		/// <summary>
		/// In read-only mode the new check value is reverted to the current one, so the checkbox
		/// cannot change.
		/// </summary>
		private void lstTasks_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (refreshingList) return;
			if (viewPresenter.IsReadOnly)
			{
				e.NewValue = e.CurrentValue;
			}
		}

		private void lstTasks_DoubleClick(object sender, EventArgs e)
		{
			if (!viewPresenter.IsReadOnly)
			{
				tsbEdit_Click(sender, e);
			}
		}

		/// <summary>
		/// Return acts as a double-click, which opens the editor unless read-only.
		/// </summary>
		private void lstTasks_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				lstTasks_DoubleClick(this, null);
			}
		}

		private void lstTasks_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				tsbDelete_Click(this, null);
			}
		}

		/// <summary>
		/// Saving is skipped until the list handle exists, so width changes made during
		/// construction do not overwrite the stored setting.
		/// </summary>
		private void lstTasks_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
		{
			if (lstTasks.Created)
			{
				SaveColumnWidths();
			}
		}
		#endregion

		private void lblAddTaskTitle_Click(object sender, EventArgs e)
		{
			lstTasks.Focus();
		}
	}
}
