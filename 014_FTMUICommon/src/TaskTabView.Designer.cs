namespace FTM.UI.Common
{
	partial class TaskTabView
	{
		private System.ComponentModel.IContainer components;

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskTabView));
			this.lblAddTask = new System.Windows.Forms.Label();
			this.panelWhatToDo = new System.Windows.Forms.Panel();
			this.lblAddTaskTitle = new System.Windows.Forms.Label();
			this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuAddTask = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEditTask = new System.Windows.Forms.ToolStripMenuItem();
			this.menuDeleteTask = new System.Windows.Forms.ToolStripMenuItem();
			this.menuDeleteAllCompleteTasks = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuShowGroups = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFilterTaskList = new System.Windows.Forms.ToolStripMenuItem();
			this.menuShowAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuShowUncompleted = new System.Windows.Forms.ToolStripMenuItem();
			this.lstTasks = new FTM.Shared.Controls.ThemedListView();
			this.colCheckbox = new System.Windows.Forms.ColumnHeader();
			this.colDescription = new System.Windows.Forms.ColumnHeader();
			this.colCategory = new System.Windows.Forms.ColumnHeader();
			this.colDueDate = new System.Windows.Forms.ColumnHeader();
			this.colSysDate = new System.Windows.Forms.ColumnHeader();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.toolStrip = new FTM.Shared.Controls.ToolStripEx();
			this.tsbAdd = new System.Windows.Forms.ToolStripButton();
			this.tsbEdit = new System.Windows.Forms.ToolStripButton();
			this.tsbDelete = new System.Windows.Forms.ToolStripButton();
			this.tsbDeleteAllComplete = new System.Windows.Forms.ToolStripButton();
			this.tsbGroup = new System.Windows.Forms.ToolStripButton();
			this.tsbView = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsbShowAll = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbShowUncomplete = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbPrint = new System.Windows.Forms.ToolStripButton();
			this.panelWhatToDo.SuspendLayout();
			this.contextMenu.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblAddTask
			// 
			resources.ApplyResources(this.lblAddTask, "lblAddTask");
			this.lblAddTask.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblAddTask.ForeColor = System.Drawing.Color.DarkGray;
			this.lblAddTask.Name = "lblAddTask";
			this.lblAddTask.Click += new System.EventHandler(this.lblAddTaskTitle_Click);
			// 
			// panelWhatToDo
			// 
			this.panelWhatToDo.Controls.Add(this.lblAddTaskTitle);
			this.panelWhatToDo.Controls.Add(this.lblAddTask);
			resources.ApplyResources(this.panelWhatToDo, "panelWhatToDo");
			this.panelWhatToDo.Name = "panelWhatToDo";
			// 
			// lblAddTaskTitle
			// 
			resources.ApplyResources(this.lblAddTaskTitle, "lblAddTaskTitle");
			this.lblAddTaskTitle.AutoEllipsis = true;
			this.lblAddTaskTitle.ForeColor = System.Drawing.Color.DarkGray;
			this.lblAddTaskTitle.Name = "lblAddTaskTitle";
			this.lblAddTaskTitle.Click += new System.EventHandler(this.lblAddTaskTitle_Click);
			// 
			// contextMenu
			// 
			this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuAddTask,
			this.menuEditTask,
			this.menuDeleteTask,
			this.menuDeleteAllCompleteTasks,
			this.toolStripMenuItem1,
			this.menuShowGroups,
			this.menuFilterTaskList});
			this.contextMenu.Name = "contextMenu";
			resources.ApplyResources(this.contextMenu, "contextMenu");
			this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
			// 
			// menuAddTask
			// 
			this.menuAddTask.Name = "menuAddTask";
			resources.ApplyResources(this.menuAddTask, "menuAddTask");
			this.menuAddTask.Click += new System.EventHandler(this.tsbAdd_Click);
			// 
			// menuEditTask
			// 
			this.menuEditTask.Name = "menuEditTask";
			resources.ApplyResources(this.menuEditTask, "menuEditTask");
			this.menuEditTask.Click += new System.EventHandler(this.tsbEdit_Click);
			// 
			// menuDeleteTask
			// 
			this.menuDeleteTask.Name = "menuDeleteTask";
			resources.ApplyResources(this.menuDeleteTask, "menuDeleteTask");
			this.menuDeleteTask.Click += new System.EventHandler(this.tsbDelete_Click);
			// 
			// menuDeleteAllCompleteTasks
			// 
			this.menuDeleteAllCompleteTasks.Name = "menuDeleteAllCompleteTasks";
			resources.ApplyResources(this.menuDeleteAllCompleteTasks, "menuDeleteAllCompleteTasks");
			this.menuDeleteAllCompleteTasks.Click += new System.EventHandler(this.tsbDeleteAllComplete_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			// 
			// menuShowGroups
			// 
			this.menuShowGroups.Name = "menuShowGroups";
			resources.ApplyResources(this.menuShowGroups, "menuShowGroups");
			this.menuShowGroups.Click += new System.EventHandler(this.mnuGroup_Click);
			// 
			// menuFilterTaskList
			// 
			this.menuFilterTaskList.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuShowAll,
			this.menuShowUncompleted});
			this.menuFilterTaskList.Name = "menuFilterTaskList";
			resources.ApplyResources(this.menuFilterTaskList, "menuFilterTaskList");
			// 
			// menuShowAll
			// 
			this.menuShowAll.Name = "menuShowAll";
			resources.ApplyResources(this.menuShowAll, "menuShowAll");
			this.menuShowAll.Click += new System.EventHandler(this.tsbShowAll_Click);
			// 
			// menuShowUncompleted
			// 
			this.menuShowUncompleted.Name = "menuShowUncompleted";
			resources.ApplyResources(this.menuShowUncompleted, "menuShowUncompleted");
			this.menuShowUncompleted.Click += new System.EventHandler(this.tsbShowUncomplete_Click);
			// 
			// lstTasks
			// 
			resources.ApplyResources(this.lstTasks, "lstTasks");
			this.lstTasks.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lstTasks.CheckBoxes = true;
			this.lstTasks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colCheckbox,
			this.colDescription,
			this.colCategory,
			this.colDueDate,
			this.colSysDate});
			this.lstTasks.ContextMenuStrip = this.contextMenu;
			this.lstTasks.FullRowSelect = true;
			this.lstTasks.HideSelection = false;
			this.lstTasks.MultiSelect = false;
			this.lstTasks.Name = "lstTasks";
			this.lstTasks.OwnerDraw = true;
			this.lstTasks.ShowItemToolTips = true;
			this.lstTasks.SmallImageList = this.imageList;
			this.lstTasks.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.lstTasks.UseCompatibleStateImageBehavior = false;
			this.lstTasks.UseThemedColor = true;
			this.lstTasks.View = System.Windows.Forms.View.Details;
			this.lstTasks.DrawListSubItem += new System.EventHandler<FTM.Shared.Controls.DrawThemedListViewSubItemEventArgs>(this.lstTasks_DrawListSubItem);
			this.lstTasks.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstTasks_ColumnClick);
			this.lstTasks.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lstTasks_ColumnWidthChanged);
			this.lstTasks.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstTasks_ItemCheck);
			this.lstTasks.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstTasks_ItemChecked);
			this.lstTasks.SelectedIndexChanged += new System.EventHandler(this.lstTasks_SelectedIndexChanged);
			this.lstTasks.DoubleClick += new System.EventHandler(this.lstTasks_DoubleClick);
			this.lstTasks.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstTasks_KeyDown);
			this.lstTasks.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lstTasks_KeyUp);
			this.lstTasks.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lstTasks_MouseClick);
			// 
			// colCheckbox
			// 
			resources.ApplyResources(this.colCheckbox, "colCheckbox");
			// 
			// colDescription
			// 
			resources.ApplyResources(this.colDescription, "colDescription");
			// 
			// colCategory
			// 
			resources.ApplyResources(this.colCategory, "colCategory");
			// 
			// colDueDate
			// 
			resources.ApplyResources(this.colDueDate, "colDueDate");
			// 
			// colSysDate
			// 
			resources.ApplyResources(this.colSysDate, "colSysDate");
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			resources.ApplyResources(this.imageList, "imageList");
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// toolStrip
			// 
			this.toolStrip.ClickThrough = true;
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsbAdd,
			this.tsbEdit,
			this.tsbDelete,
			this.tsbDeleteAllComplete,
			this.tsbGroup,
			this.tsbView,
			this.tsbPrint});
			resources.ApplyResources(this.toolStrip, "toolStrip");
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.toolStrip.SuppressHighlighting = false;
			this.toolStrip.TabStop = true;
			// 
			// tsbAdd
			// 
			resources.ApplyResources(this.tsbAdd, "tsbAdd");
			this.tsbAdd.Name = "tsbAdd";
			this.tsbAdd.Click += new System.EventHandler(this.tsbAdd_Click);
			// 
			// tsbEdit
			// 
			this.tsbEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbEdit, "tsbEdit");
			this.tsbEdit.Name = "tsbEdit";
			this.tsbEdit.Click += new System.EventHandler(this.tsbEdit_Click);
			// 
			// tsbDelete
			// 
			this.tsbDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbDelete, "tsbDelete");
			this.tsbDelete.Name = "tsbDelete";
			this.tsbDelete.Click += new System.EventHandler(this.tsbDelete_Click);
			// 
			// tsbDeleteAllComplete
			// 
			this.tsbDeleteAllComplete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbDeleteAllComplete, "tsbDeleteAllComplete");
			this.tsbDeleteAllComplete.Name = "tsbDeleteAllComplete";
			this.tsbDeleteAllComplete.Click += new System.EventHandler(this.tsbDeleteAllComplete_Click);
			// 
			// tsbGroup
			// 
			this.tsbGroup.CheckOnClick = true;
			this.tsbGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbGroup, "tsbGroup");
			this.tsbGroup.Name = "tsbGroup";
			this.tsbGroup.Click += new System.EventHandler(this.tsbGroup_Click);
			// 
			// tsbView
			// 
			this.tsbView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsbShowAll,
			this.tsbShowUncomplete});
			resources.ApplyResources(this.tsbView, "tsbView");
			this.tsbView.Name = "tsbView";
			// 
			// tsbShowAll
			// 
			this.tsbShowAll.Name = "tsbShowAll";
			resources.ApplyResources(this.tsbShowAll, "tsbShowAll");
			this.tsbShowAll.Click += new System.EventHandler(this.tsbShowAll_Click);
			// 
			// tsbShowUncomplete
			// 
			this.tsbShowUncomplete.Name = "tsbShowUncomplete";
			resources.ApplyResources(this.tsbShowUncomplete, "tsbShowUncomplete");
			this.tsbShowUncomplete.Click += new System.EventHandler(this.tsbShowUncomplete_Click);
			// 
			// tsbPrint
			// 
			this.tsbPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbPrint, "tsbPrint");
			this.tsbPrint.Name = "tsbPrint";
			this.tsbPrint.Click += new System.EventHandler(this.tsbPrint_Click);
			// 
			// TaskTabView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.panelWhatToDo);
			this.Controls.Add(this.lstTasks);
			this.Controls.Add(this.toolStrip);
			this.Name = "TaskTabView";
			resources.ApplyResources(this, "$this");
			this.panelWhatToDo.ResumeLayout(false);
			this.contextMenu.ResumeLayout(false);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private FTM.Shared.Controls.ToolStripEx toolStrip;
		private System.Windows.Forms.ToolStripButton tsbAdd;
		private System.Windows.Forms.ToolStripButton tsbEdit;
		private System.Windows.Forms.ToolStripButton tsbDelete;
		private FTM.Shared.Controls.ThemedListView lstTasks;
		private System.Windows.Forms.ToolStripButton tsbGroup;
		private System.Windows.Forms.ToolStripButton tsbDeleteAllComplete;
		private System.Windows.Forms.ToolStripDropDownButton tsbView;
		private System.Windows.Forms.ToolStripMenuItem tsbShowAll;
		private System.Windows.Forms.ToolStripMenuItem tsbShowUncomplete;
		private System.Windows.Forms.Label lblAddTask;
		private System.Windows.Forms.Panel panelWhatToDo;
		private System.Windows.Forms.Label lblAddTaskTitle;
		private System.Windows.Forms.ContextMenuStrip contextMenu;
		private System.Windows.Forms.ToolStripMenuItem menuAddTask;
		private System.Windows.Forms.ToolStripMenuItem menuEditTask;
		private System.Windows.Forms.ToolStripMenuItem menuDeleteTask;
		private System.Windows.Forms.ToolStripMenuItem menuDeleteAllCompleteTasks;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem menuShowGroups;
		private System.Windows.Forms.ToolStripMenuItem menuFilterTaskList;
		private System.Windows.Forms.ToolStripMenuItem menuShowAll;
		private System.Windows.Forms.ToolStripMenuItem menuShowUncompleted;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ColumnHeader colCheckbox;
		private System.Windows.Forms.ColumnHeader colDescription;
		private System.Windows.Forms.ColumnHeader colCategory;
		private System.Windows.Forms.ColumnHeader colDueDate;
		private System.Windows.Forms.ColumnHeader colSysDate;
		private System.Windows.Forms.ToolStripButton tsbPrint;
	}
}
