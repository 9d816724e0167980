namespace FTM.UI.Common
{
    partial class DateCalculatorDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DateCalculatorDlg));
            this.groupBoxTop = new System.Windows.Forms.GroupBox();
            this.topDateError = new System.Windows.Forms.Label();
            this.copyEventDateBtn = new System.Windows.Forms.Button();
            this.topDate = new System.Windows.Forms.TextBox();
            this.topDayOfWeek = new System.Windows.Forms.Label();
            this.bottomDayOfWeek = new System.Windows.Forms.Label();
            this.bottomDateError = new System.Windows.Forms.Label();
            this.ageError = new System.Windows.Forms.Label();
            this.clearBtn = new System.Windows.Forms.Button();
            this.calculateBtn = new System.Windows.Forms.Button();
            this.copyBirthDateBtn = new System.Windows.Forms.Button();
            this.bottomDate = new System.Windows.Forms.TextBox();
            this.copyAgeBtn = new System.Windows.Forms.Button();
            this.days = new System.Windows.Forms.TextBox();
            this.months = new System.Windows.Forms.TextBox();
            this.years = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.helpBtn = new System.Windows.Forms.Button();
            this.closeBtn = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ageRadioBtn = new System.Windows.Forms.RadioButton();
            this.otherEventRadioBtn = new System.Windows.Forms.RadioButton();
            this.birthRadioBtn = new System.Windows.Forms.RadioButton();
            this.groupBoxAge = new System.Windows.Forms.GroupBox();
            this.groupBoxBottom = new System.Windows.Forms.GroupBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.groupBoxTop.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBoxAge.SuspendLayout();
            this.groupBoxBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxTop
            // 
            this.groupBoxTop.Controls.Add(this.topDateError);
            this.groupBoxTop.Controls.Add(this.copyEventDateBtn);
            this.groupBoxTop.Controls.Add(this.topDate);
            this.groupBoxTop.Controls.Add(this.topDayOfWeek);
            resources.ApplyResources(this.groupBoxTop, "groupBoxTop");
            this.groupBoxTop.Name = "groupBoxTop";
            this.helpProvider.SetShowHelp(this.groupBoxTop, ((bool)(resources.GetObject("groupBoxTop.ShowHelp"))));
            this.groupBoxTop.TabStop = false;
            // 
            // topDateError
            // 
            resources.ApplyResources(this.topDateError, "topDateError");
            this.topDateError.ForeColor = System.Drawing.Color.Red;
            this.topDateError.Name = "topDateError";
            this.helpProvider.SetShowHelp(this.topDateError, ((bool)(resources.GetObject("topDateError.ShowHelp"))));
            // 
            // copyEventDateBtn
            // 
            resources.ApplyResources(this.copyEventDateBtn, "copyEventDateBtn");
            this.copyEventDateBtn.Name = "copyEventDateBtn";
            this.helpProvider.SetShowHelp(this.copyEventDateBtn, ((bool)(resources.GetObject("copyEventDateBtn.ShowHelp"))));
            this.copyEventDateBtn.UseVisualStyleBackColor = true;
            this.copyEventDateBtn.Click += new System.EventHandler(this.copyEventDateBtn_Click);
            // 
            // topDate
            // 
            resources.ApplyResources(this.topDate, "topDate");
            this.topDate.Name = "topDate";
            this.helpProvider.SetShowHelp(this.topDate, ((bool)(resources.GetObject("topDate.ShowHelp"))));
            this.topDate.TextChanged += new System.EventHandler(this.topDate_TextChanged);
            // 
            // topDayOfWeek
            // 
            this.topDayOfWeek.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.topDayOfWeek, "topDayOfWeek");
            this.topDayOfWeek.Name = "topDayOfWeek";
            this.helpProvider.SetShowHelp(this.topDayOfWeek, ((bool)(resources.GetObject("topDayOfWeek.ShowHelp"))));
            // 
            // bottomDayOfWeek
            // 
            this.bottomDayOfWeek.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.bottomDayOfWeek, "bottomDayOfWeek");
            this.bottomDayOfWeek.Name = "bottomDayOfWeek";
            this.helpProvider.SetShowHelp(this.bottomDayOfWeek, ((bool)(resources.GetObject("bottomDayOfWeek.ShowHelp"))));
            // 
            // bottomDateError
            // 
            resources.ApplyResources(this.bottomDateError, "bottomDateError");
            this.bottomDateError.ForeColor = System.Drawing.Color.Red;
            this.bottomDateError.Name = "bottomDateError";
            this.helpProvider.SetShowHelp(this.bottomDateError, ((bool)(resources.GetObject("bottomDateError.ShowHelp"))));
            // 
            // ageError
            // 
            resources.ApplyResources(this.ageError, "ageError");
            this.ageError.ForeColor = System.Drawing.Color.Red;
            this.ageError.Name = "ageError";
            this.helpProvider.SetShowHelp(this.ageError, ((bool)(resources.GetObject("ageError.ShowHelp"))));
            // 
            // clearBtn
            // 
            resources.ApplyResources(this.clearBtn, "clearBtn");
            this.clearBtn.Name = "clearBtn";
            this.helpProvider.SetShowHelp(this.clearBtn, ((bool)(resources.GetObject("clearBtn.ShowHelp"))));
            this.clearBtn.UseVisualStyleBackColor = true;
            this.clearBtn.Click += new System.EventHandler(this.clearBtn_Click);
            // 
            // calculateBtn
            // 
            resources.ApplyResources(this.calculateBtn, "calculateBtn");
            this.calculateBtn.Name = "calculateBtn";
            this.helpProvider.SetShowHelp(this.calculateBtn, ((bool)(resources.GetObject("calculateBtn.ShowHelp"))));
            this.calculateBtn.UseVisualStyleBackColor = true;
            this.calculateBtn.Click += new System.EventHandler(this.calculateBtn_Click);
            // 
            // copyBirthDateBtn
            // 
            resources.ApplyResources(this.copyBirthDateBtn, "copyBirthDateBtn");
            this.copyBirthDateBtn.Name = "copyBirthDateBtn";
            this.helpProvider.SetShowHelp(this.copyBirthDateBtn, ((bool)(resources.GetObject("copyBirthDateBtn.ShowHelp"))));
            this.copyBirthDateBtn.UseVisualStyleBackColor = true;
            this.copyBirthDateBtn.Click += new System.EventHandler(this.copyBirthDateBtn_Click);
            // 
            // bottomDate
            // 
            resources.ApplyResources(this.bottomDate, "bottomDate");
            this.bottomDate.Name = "bottomDate";
            this.helpProvider.SetShowHelp(this.bottomDate, ((bool)(resources.GetObject("bottomDate.ShowHelp"))));
            this.bottomDate.TextChanged += new System.EventHandler(this.bottomDate_TextChanged);
            // 
            // copyAgeBtn
            // 
            resources.ApplyResources(this.copyAgeBtn, "copyAgeBtn");
            this.copyAgeBtn.Name = "copyAgeBtn";
            this.helpProvider.SetShowHelp(this.copyAgeBtn, ((bool)(resources.GetObject("copyAgeBtn.ShowHelp"))));
            this.copyAgeBtn.UseVisualStyleBackColor = true;
            this.copyAgeBtn.Click += new System.EventHandler(this.copyAgeBtn_Click);
            // 
            // days
            // 
            resources.ApplyResources(this.days, "days");
            this.days.Name = "days";
            this.helpProvider.SetShowHelp(this.days, ((bool)(resources.GetObject("days.ShowHelp"))));
            this.days.TextChanged += new System.EventHandler(this.ymd_TextChanged);
            this.days.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ymd_KeyPress);
            // 
            // months
            // 
            resources.ApplyResources(this.months, "months");
            this.months.Name = "months";
            this.helpProvider.SetShowHelp(this.months, ((bool)(resources.GetObject("months.ShowHelp"))));
            this.months.TextChanged += new System.EventHandler(this.ymd_TextChanged);
            this.months.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ymd_KeyPress);
            // 
            // years
            // 
            resources.ApplyResources(this.years, "years");
            this.years.Name = "years";
            this.helpProvider.SetShowHelp(this.years, ((bool)(resources.GetObject("years.ShowHelp"))));
            this.years.TextChanged += new System.EventHandler(this.ymd_TextChanged);
            this.years.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ymd_KeyPress);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.helpProvider.SetShowHelp(this.label7, ((bool)(resources.GetObject("label7.ShowHelp"))));
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.helpProvider.SetShowHelp(this.label6, ((bool)(resources.GetObject("label6.ShowHelp"))));
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.helpProvider.SetShowHelp(this.label5, ((bool)(resources.GetObject("label5.ShowHelp"))));
            // 
            // helpBtn
            // 
            resources.ApplyResources(this.helpBtn, "helpBtn");
            this.helpBtn.Name = "helpBtn";
            this.helpProvider.SetShowHelp(this.helpBtn, ((bool)(resources.GetObject("helpBtn.ShowHelp"))));
            this.helpBtn.UseVisualStyleBackColor = true;
            this.helpBtn.Click += new System.EventHandler(this.helpBtn_Click);
            // 
            // closeBtn
            // 
            this.closeBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.closeBtn, "closeBtn");
            this.closeBtn.Name = "closeBtn";
            this.helpProvider.SetShowHelp(this.closeBtn, ((bool)(resources.GetObject("closeBtn.ShowHelp"))));
            this.closeBtn.UseVisualStyleBackColor = true;
            this.closeBtn.Click += new System.EventHandler(this.closeBtn_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ageRadioBtn);
            this.groupBox2.Controls.Add(this.otherEventRadioBtn);
            this.groupBox2.Controls.Add(this.birthRadioBtn);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.helpProvider.SetShowHelp(this.groupBox2, ((bool)(resources.GetObject("groupBox2.ShowHelp"))));
            this.groupBox2.TabStop = false;
            // 
            // ageRadioBtn
            // 
            resources.ApplyResources(this.ageRadioBtn, "ageRadioBtn");
            this.ageRadioBtn.Name = "ageRadioBtn";
            this.helpProvider.SetShowHelp(this.ageRadioBtn, ((bool)(resources.GetObject("ageRadioBtn.ShowHelp"))));
            this.ageRadioBtn.TabStop = true;
            this.ageRadioBtn.UseVisualStyleBackColor = true;
            this.ageRadioBtn.CheckedChanged += new System.EventHandler(this.ageRadioBtn_CheckedChanged);
            // 
            // otherEventRadioBtn
            // 
            resources.ApplyResources(this.otherEventRadioBtn, "otherEventRadioBtn");
            this.otherEventRadioBtn.Name = "otherEventRadioBtn";
            this.helpProvider.SetShowHelp(this.otherEventRadioBtn, ((bool)(resources.GetObject("otherEventRadioBtn.ShowHelp"))));
            this.otherEventRadioBtn.TabStop = true;
            this.otherEventRadioBtn.UseVisualStyleBackColor = true;
            this.otherEventRadioBtn.CheckedChanged += new System.EventHandler(this.otherEventRadioBtn_CheckedChanged);
            // 
            // birthRadioBtn
            // 
            resources.ApplyResources(this.birthRadioBtn, "birthRadioBtn");
            this.birthRadioBtn.Name = "birthRadioBtn";
            this.helpProvider.SetShowHelp(this.birthRadioBtn, ((bool)(resources.GetObject("birthRadioBtn.ShowHelp"))));
            this.birthRadioBtn.TabStop = true;
            this.birthRadioBtn.UseVisualStyleBackColor = true;
            this.birthRadioBtn.CheckedChanged += new System.EventHandler(this.birthRadioBtn_CheckedChanged);
            // 
            // groupBoxAge
            // 
            this.groupBoxAge.Controls.Add(this.copyAgeBtn);
            this.groupBoxAge.Controls.Add(this.months);
            this.groupBoxAge.Controls.Add(this.years);
            this.groupBoxAge.Controls.Add(this.days);
            this.groupBoxAge.Controls.Add(this.ageError);
            this.groupBoxAge.Controls.Add(this.label7);
            this.groupBoxAge.Controls.Add(this.label6);
            this.groupBoxAge.Controls.Add(this.label5);
            resources.ApplyResources(this.groupBoxAge, "groupBoxAge");
            this.groupBoxAge.Name = "groupBoxAge";
            this.helpProvider.SetShowHelp(this.groupBoxAge, ((bool)(resources.GetObject("groupBoxAge.ShowHelp"))));
            this.groupBoxAge.TabStop = false;
            // 
            // groupBoxBottom
            // 
            this.groupBoxBottom.Controls.Add(this.copyBirthDateBtn);
            this.groupBoxBottom.Controls.Add(this.bottomDate);
            this.groupBoxBottom.Controls.Add(this.bottomDateError);
            this.groupBoxBottom.Controls.Add(this.bottomDayOfWeek);
            resources.ApplyResources(this.groupBoxBottom, "groupBoxBottom");
            this.groupBoxBottom.Name = "groupBoxBottom";
            this.helpProvider.SetShowHelp(this.groupBoxBottom, ((bool)(resources.GetObject("groupBoxBottom.ShowHelp"))));
            this.groupBoxBottom.TabStop = false;
            // 
            // DateCalculatorDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeBtn;
            this.Controls.Add(this.groupBoxBottom);
            this.Controls.Add(this.groupBoxAge);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.closeBtn);
            this.Controls.Add(this.helpBtn);
            this.Controls.Add(this.clearBtn);
            this.Controls.Add(this.groupBoxTop);
            this.Controls.Add(this.calculateBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DateCalculatorDlg";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DateCalculatorDlg_KeyUp);
            this.groupBoxTop.ResumeLayout(false);
            this.groupBoxTop.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBoxAge.ResumeLayout(false);
            this.groupBoxAge.PerformLayout();
            this.groupBoxBottom.ResumeLayout(false);
            this.groupBoxBottom.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxTop;
        private System.Windows.Forms.Button copyAgeBtn;
        private System.Windows.Forms.TextBox days;
        private System.Windows.Forms.TextBox months;
        private System.Windows.Forms.TextBox years;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button copyEventDateBtn;
        private System.Windows.Forms.TextBox topDate;
        private System.Windows.Forms.Button clearBtn;
        private System.Windows.Forms.Button calculateBtn;
        private System.Windows.Forms.Button copyBirthDateBtn;
        private System.Windows.Forms.TextBox bottomDate;
        private System.Windows.Forms.Button helpBtn;
        private System.Windows.Forms.Button closeBtn;
        private System.Windows.Forms.Label topDateError;
        private System.Windows.Forms.Label bottomDayOfWeek;
        private System.Windows.Forms.Label topDayOfWeek;
        private System.Windows.Forms.Label bottomDateError;
        private System.Windows.Forms.Label ageError;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton ageRadioBtn;
        private System.Windows.Forms.RadioButton otherEventRadioBtn;
        private System.Windows.Forms.RadioButton birthRadioBtn;
        private System.Windows.Forms.GroupBox groupBoxAge;
        private System.Windows.Forms.GroupBox groupBoxBottom;
        private System.Windows.Forms.HelpProvider helpProvider;
    }
}
