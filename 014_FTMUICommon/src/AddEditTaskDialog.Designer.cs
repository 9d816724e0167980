using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.ObjectBuilder;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Data;
using System.ComponentModel;
using System.Resources;
using TaskPriority = FTM.Import.TaskPriority;

namespace FTM.UI.Common
{
    [System.ComponentModel.ToolboxItemAttribute(false)]
    public class AddEditTaskDialog : Form
    {
        #region Data Members
        private FTM.Shared.Controls.HiddenMenuManager _hiddenMenu;
        private WorkItem _workItem;
        private TaskData _taskData;
        private ITask _task;
        private IList<string> _categoryList;
        #endregion

        #region Private Methods
        public AddEditTaskDialog(WorkItem workItem)
        {
            _workItem = workItem;
            InitializeComponent();
            imageList.Images.Add(GlobalResources.priority_high);
            imageList.Images.Add(GlobalResources.priority_medium);
            imageList.Images.Add(GlobalResources.priority_low);
            rbtnHigh.BackgroundImage = GlobalResources.priority_high_rb;
            rbtnNormal.BackgroundImage = GlobalResources.priority_medium_rb;
            rbtnLow.BackgroundImage = GlobalResources.priority_low_rb;
            dateDue.Value = DateTime.Now;
            
            //Set the Help File
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
            _hiddenMenu = new FTM.Shared.Controls.HiddenMenuManager(this);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool ret = base.ProcessCmdKey(ref msg, keyData);

            if (keyData == Keys.F1)
            {
                btnHelp_Click(null, null);
                ret = true;
            }

            return ret;
        }
        #endregion

        #region Presenter Properties
        public ITask Task
        {
            set
            {
                _task = value;
                _taskData = new TaskData(value);
                TaskData = _taskData;
            }
        }

        public TaskData TaskData
        {
            set
            {
                _taskData = value;

                chkComplete.Checked = _taskData.Complete;

                dateDue.Checked = _taskData.DueDate != null;
                dateDue.Value = _taskData.DueDate == null ? DateTime.Now : (DateTime)_taskData.DueDate;

                // convert priority into radio button
                if (_taskData.Priority == (short)TaskPriority.High)
                {
                    rbtnHigh.Checked = true;
                }
                else if (_taskData.Priority == (short)TaskPriority.Medium)
                {
                    rbtnNormal.Checked = true;
                }
                else if (_taskData.Priority == (short)TaskPriority.Low)
                {
                    rbtnLow.Checked = true;
                }
                else
                {
                    rbtnNormal.Checked = true;
                }

                txtDescription.Text = _taskData.Text;
            }
            get
            {
                if (_taskData == null)
                    _taskData = new TaskData();

                _taskData.Complete = chkComplete.Checked;
                _taskData.DueDate = dateDue.Checked ? dateDue.Value : (DateTime?)null;
                if (rbtnHigh.Checked)
                    _taskData.Priority = (short)TaskPriority.High;
                else if (rbtnLow.Checked)
                    _taskData.Priority = (short)TaskPriority.Low;
                else
                    _taskData.Priority = (short)TaskPriority.Medium;

                _taskData.Text = txtDescription.Text;
                return _taskData;
            }
        }
        
        public string DialogTitle
        {
            set
            {
                this.Text = value;
            }
        }
        #endregion

        #region Private Events
        private void txtDescription_TextChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = txtDescription.Text.Length != 0;
        }
        #endregion

        #region Public Events

        public IList<string> CategoryList
        {
            get { return _categoryList; }
            set
            {
                _categoryList = value;
                if (_categoryList == null)
                    _categoryList = new List<string>();

                lblCategory.Text = "";
                foreach (string category in _categoryList)
                {
                    if (!string.IsNullOrEmpty(lblCategory.Text))
                        lblCategory.Text += ", ";
                    lblCategory.Text += category;
                }
            }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            using (new VolatileState(_workItem.State))
            {
                IList<ITask> tasks = new List<ITask>(1);
                tasks.Add(_task);
                _workItem.State["SelectedCategories"] = _categoryList;
                _workItem.State["CategoryType"] = CategoryType.Task;
                _workItem.State["SelectedTasks"] = tasks;
                _workItem.Commands["CategoyEditCategories"].Execute();
                CategoryList = (IList<string>)_workItem.State["SelectedCategories"];
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }

        private void dateDue_ValueChanged(object sender, EventArgs e)
        {
            if (dateDue.Checked)
                labelDateCover.Visible = false;
            else
                labelDateCover.Visible = true;
        }
        #endregion

        #region Cleanup / Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_hiddenMenu != null)
                {
                    _hiddenMenu.Cleanup();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddEditTaskDialog));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkComplete = new System.Windows.Forms.CheckBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.lblPlace = new System.Windows.Forms.Label();
            this.grpPriority = new System.Windows.Forms.GroupBox();
            this.rbtnLow = new System.Windows.Forms.RadioButton();
            this.rbtnNormal = new System.Windows.Forms.RadioButton();
            this.rbtnHigh = new System.Windows.Forms.RadioButton();
            this.dateDue = new System.Windows.Forms.DateTimePicker();
            this.lblDueDate = new System.Windows.Forms.Label();
            this.btnHelp = new System.Windows.Forms.Button();
            this.lblCategory = new System.Windows.Forms.Label();
            this.btnEdit = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.labelDateCover = new System.Windows.Forms.Label();
            this.grpPriority.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.helpProvider.SetShowHelp(this.btnOK, ((bool)(resources.GetObject("btnOK.ShowHelp"))));
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.helpProvider.SetShowHelp(this.btnCancel, ((bool)(resources.GetObject("btnCancel.ShowHelp"))));
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // chkComplete
            // 
            resources.ApplyResources(this.chkComplete, "chkComplete");
            this.chkComplete.Name = "chkComplete";
            this.helpProvider.SetShowHelp(this.chkComplete, ((bool)(resources.GetObject("chkComplete.ShowHelp"))));
            this.chkComplete.UseVisualStyleBackColor = true;
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            this.helpProvider.SetShowHelp(this.lblDescription, ((bool)(resources.GetObject("lblDescription.ShowHelp"))));
            // 
            // txtDescription
            // 
            this.txtDescription.AcceptsReturn = true;
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            this.helpProvider.SetShowHelp(this.txtDescription, ((bool)(resources.GetObject("txtDescription.ShowHelp"))));
            this.txtDescription.TextChanged += new System.EventHandler(this.txtDescription_TextChanged);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Fuchsia;
            // 
            // lblPlace
            // 
            resources.ApplyResources(this.lblPlace, "lblPlace");
            this.lblPlace.Name = "lblPlace";
            this.helpProvider.SetShowHelp(this.lblPlace, ((bool)(resources.GetObject("lblPlace.ShowHelp"))));
            // 
            // grpPriority
            // 
            this.grpPriority.Controls.Add(this.rbtnLow);
            this.grpPriority.Controls.Add(this.rbtnNormal);
            this.grpPriority.Controls.Add(this.rbtnHigh);
            this.grpPriority.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.grpPriority, "grpPriority");
            this.grpPriority.Name = "grpPriority";
            this.helpProvider.SetShowHelp(this.grpPriority, ((bool)(resources.GetObject("grpPriority.ShowHelp"))));
            this.grpPriority.TabStop = false;
            // 
            // rbtnLow
            // 
            resources.ApplyResources(this.rbtnLow, "rbtnLow");
            this.rbtnLow.Name = "rbtnLow";
            this.helpProvider.SetShowHelp(this.rbtnLow, ((bool)(resources.GetObject("rbtnLow.ShowHelp"))));
            this.rbtnLow.UseVisualStyleBackColor = true;
            // 
            // rbtnNormal
            // 
            resources.ApplyResources(this.rbtnNormal, "rbtnNormal");
            this.rbtnNormal.Checked = true;
            this.rbtnNormal.Name = "rbtnNormal";
            this.helpProvider.SetShowHelp(this.rbtnNormal, ((bool)(resources.GetObject("rbtnNormal.ShowHelp"))));
            this.rbtnNormal.TabStop = true;
            this.rbtnNormal.UseVisualStyleBackColor = true;
            // 
            // rbtnHigh
            // 
            resources.ApplyResources(this.rbtnHigh, "rbtnHigh");
            this.rbtnHigh.Name = "rbtnHigh";
            this.helpProvider.SetShowHelp(this.rbtnHigh, ((bool)(resources.GetObject("rbtnHigh.ShowHelp"))));
            this.rbtnHigh.UseVisualStyleBackColor = true;
            // 
            // dateDue
            // 
            this.dateDue.Checked = false;
            this.dateDue.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dateDue, "dateDue");
            this.dateDue.MinDate = new System.DateTime(2000, 1, 2, 0, 0, 0, 0);
            this.dateDue.Name = "dateDue";
            this.dateDue.ShowCheckBox = true;
            this.helpProvider.SetShowHelp(this.dateDue, ((bool)(resources.GetObject("dateDue.ShowHelp"))));
            this.dateDue.ValueChanged += new System.EventHandler(this.dateDue_ValueChanged);
            // 
            // lblDueDate
            // 
            resources.ApplyResources(this.lblDueDate, "lblDueDate");
            this.lblDueDate.Name = "lblDueDate";
            this.helpProvider.SetShowHelp(this.lblDueDate, ((bool)(resources.GetObject("lblDueDate.ShowHelp"))));
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.helpProvider.SetShowHelp(this.btnHelp, ((bool)(resources.GetObject("btnHelp.ShowHelp"))));
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // lblCategory
            // 
            this.lblCategory.AutoEllipsis = true;
            this.lblCategory.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblCategory, "lblCategory");
            this.lblCategory.Name = "lblCategory";
            this.helpProvider.SetShowHelp(this.lblCategory, ((bool)(resources.GetObject("lblCategory.ShowHelp"))));
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.helpProvider.SetShowHelp(this.btnEdit, ((bool)(resources.GetObject("btnEdit.ShowHelp"))));
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // labelDateCover
            // 
            this.labelDateCover.BackColor = System.Drawing.SystemColors.Window;
            this.labelDateCover.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(this.labelDateCover, "labelDateCover");
            this.labelDateCover.Name = "labelDateCover";
            this.helpProvider.SetShowHelp(this.labelDateCover, ((bool)(resources.GetObject("labelDateCover.ShowHelp"))));
            // 
            // AddEditTaskDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.labelDateCover);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.lblCategory);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.dateDue);
            this.Controls.Add(this.grpPriority);
            this.Controls.Add(this.lblDueDate);
            this.Controls.Add(this.lblPlace);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.chkComplete);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddEditTaskDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.grpPriority.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblDescription;
        public System.Windows.Forms.CheckBox chkComplete;
        public System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Label lblPlace;
        private System.Windows.Forms.GroupBox grpPriority;
        private System.Windows.Forms.RadioButton rbtnHigh;
        private System.Windows.Forms.RadioButton rbtnLow;
        private System.Windows.Forms.RadioButton rbtnNormal;
        private DateTimePicker dateDue;
        private Label lblDueDate;
        private Button btnHelp;
        private Label lblCategory;
        private Button btnEdit;
        private HelpProvider helpProvider;
        private System.ComponentModel.IContainer components;
        private Label labelDateCover;

        #endregion

    }
}
