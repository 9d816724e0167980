using System.ComponentModel;

namespace FTM.Sources.Views.Templates
{
    partial class G12_12_RadioTelevisionClipSourceView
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.Label presenterSurnameLabel;
            System.Windows.Forms.Label presenterForenamesLabel;
            System.Windows.Forms.Label presenterOtherLabel;
            System.Windows.Forms.Label clipIDLabel;
            System.Windows.Forms.Label showTitleLabel;
            System.Windows.Forms.Label segmentTitleLabel;
            System.Windows.Forms.Label broadcastDateLabel;
            System.Windows.Forms.Label formatLabel;
            System.Windows.Forms.Label producerNetworkLabel;
            System.Windows.Forms.Label websiteTitleLabel;
            System.Windows.Forms.Label uRLLabel;
            System.Windows.Forms.Label yearLabel;
            presenterSurnameHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            presenterForenamesHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            presenterOtherHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            clipIDHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            showTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            segmentTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            broadcastDateHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            formatHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            producerNetworkHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            websiteTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            uRLHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            yearHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            presenterSurnameLabel = new System.Windows.Forms.Label();
            presenterForenamesLabel = new System.Windows.Forms.Label();
            presenterOtherLabel = new System.Windows.Forms.Label();
            clipIDLabel = new System.Windows.Forms.Label();
            showTitleLabel = new System.Windows.Forms.Label();
            segmentTitleLabel = new System.Windows.Forms.Label();
            broadcastDateLabel = new System.Windows.Forms.Label();
            formatLabel = new System.Windows.Forms.Label();
            producerNetworkLabel = new System.Windows.Forms.Label();
            websiteTitleLabel = new System.Windows.Forms.Label();
            uRLLabel = new System.Windows.Forms.Label();
            yearLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G12_12_RadioTelevisionClipSource";
            // 
            // presenterSurnameLabel
            // 
            presenterSurnameLabel.AutoSize = true;
            presenterSurnameLabel.Location = new System.Drawing.Point(3, 6);
            presenterSurnameLabel.Name = "presenterSurnameLabel";
            presenterSurnameLabel.Size = new System.Drawing.Size(98, 13);
            presenterSurnameLabel.TabIndex = 0;
            presenterSurnameLabel.Text = "&Presenter surname:";
            // 
            // presenterSurnameHintTextBox
            // 
            this.presenterSurnameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PresenterSurname", true));
            this.presenterSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.presenterSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.presenterSurnameHintTextBox.HintText = null;
            this.presenterSurnameHintTextBox.LeaveOnEnter = true;
            this.presenterSurnameHintTextBox.Location = new System.Drawing.Point(122, 3);
            this.presenterSurnameHintTextBox.Name = "presenterSurnameHintTextBox";
            this.presenterSurnameHintTextBox.PopupEnabled = true;
            this.presenterSurnameHintTextBox.ResetTextOnEscape = true;
            this.presenterSurnameHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.presenterSurnameHintTextBox.TabIndex = 1;
            // 
            // presenterForenamesLabel
            // 
            presenterForenamesLabel.AutoSize = true;
            presenterForenamesLabel.Location = new System.Drawing.Point(3, 32);
            presenterForenamesLabel.Name = "presenterForenamesLabel";
            presenterForenamesLabel.Size = new System.Drawing.Size(113, 13);
            presenterForenamesLabel.TabIndex = 2;
            presenterForenamesLabel.Text = "Presenter &forename(s):";
            // 
            // presenterForenamesHintTextBox
            // 
            this.presenterForenamesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PresenterForenames", true));
            this.presenterForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.presenterForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.presenterForenamesHintTextBox.HintText = null;
            this.presenterForenamesHintTextBox.LeaveOnEnter = true;
            this.presenterForenamesHintTextBox.Location = new System.Drawing.Point(122, 29);
            this.presenterForenamesHintTextBox.Name = "presenterForenamesHintTextBox";
            this.presenterForenamesHintTextBox.PopupEnabled = true;
            this.presenterForenamesHintTextBox.ResetTextOnEscape = true;
            this.presenterForenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.presenterForenamesHintTextBox.TabIndex = 3;
            // 
            // presenterOtherLabel
            // 
            presenterOtherLabel.AutoSize = true;
            presenterOtherLabel.Location = new System.Drawing.Point(3, 58);
            presenterOtherLabel.Name = "presenterOtherLabel";
            presenterOtherLabel.Size = new System.Drawing.Size(94, 13);
            presenterOtherLabel.TabIndex = 4;
            presenterOtherLabel.Text = "O&ther presenter(s):";
            // 
            // presenterOtherHintTextBox
            // 
            this.presenterOtherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PresenterOther", true));
            this.presenterOtherHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.presenterOtherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.presenterOtherHintTextBox.HintText = null;
            this.presenterOtherHintTextBox.LeaveOnEnter = true;
            this.presenterOtherHintTextBox.Location = new System.Drawing.Point(122, 55);
            this.presenterOtherHintTextBox.Name = "presenterOtherHintTextBox";
            this.presenterOtherHintTextBox.PopupEnabled = true;
            this.presenterOtherHintTextBox.ResetTextOnEscape = true;
            this.presenterOtherHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.presenterOtherHintTextBox.TabIndex = 5;
            // 
            // clipIDLabel
            // 
            clipIDLabel.AutoSize = true;
            clipIDLabel.Location = new System.Drawing.Point(3, 84);
            clipIDLabel.Name = "clipIDLabel";
            clipIDLabel.Size = new System.Drawing.Size(41, 13);
            clipIDLabel.TabIndex = 6;
            clipIDLabel.Text = "Clip &ID:";
            // 
            // clipIDHintTextBox
            // 
            this.clipIDHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ClipID", true));
            this.clipIDHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.clipIDHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.clipIDHintTextBox.HintText = null;
            this.clipIDHintTextBox.LeaveOnEnter = true;
            this.clipIDHintTextBox.Location = new System.Drawing.Point(122, 81);
            this.clipIDHintTextBox.Name = "clipIDHintTextBox";
            this.clipIDHintTextBox.PopupEnabled = true;
            this.clipIDHintTextBox.ResetTextOnEscape = true;
            this.clipIDHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.clipIDHintTextBox.TabIndex = 7;
            // 
            // showTitleLabel
            // 
            showTitleLabel.AutoSize = true;
            showTitleLabel.Location = new System.Drawing.Point(3, 110);
            showTitleLabel.Name = "showTitleLabel";
            showTitleLabel.Size = new System.Drawing.Size(56, 13);
            showTitleLabel.TabIndex = 8;
            showTitleLabel.Text = "Show title:";
            // 
            // showTitleHintTextBox
            // 
            this.showTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ShowTitle", true));
            this.showTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.showTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.showTitleHintTextBox.HintText = null;
            this.showTitleHintTextBox.LeaveOnEnter = true;
            this.showTitleHintTextBox.Location = new System.Drawing.Point(122, 107);
            this.showTitleHintTextBox.Name = "showTitleHintTextBox";
            this.showTitleHintTextBox.PopupEnabled = true;
            this.showTitleHintTextBox.ResetTextOnEscape = true;
            this.showTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.showTitleHintTextBox.TabIndex = 9;
            // 
            // segmentTitleLabel
            // 
            segmentTitleLabel.AutoSize = true;
            segmentTitleLabel.Location = new System.Drawing.Point(3, 136);
            segmentTitleLabel.Name = "segmentTitleLabel";
            segmentTitleLabel.Size = new System.Drawing.Size(71, 13);
            segmentTitleLabel.TabIndex = 10;
            segmentTitleLabel.Text = "Segment title:";
            // 
            // segmentTitleHintTextBox
            // 
            this.segmentTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SegmentTitle", true));
            this.segmentTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.segmentTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.segmentTitleHintTextBox.HintText = null;
            this.segmentTitleHintTextBox.LeaveOnEnter = true;
            this.segmentTitleHintTextBox.Location = new System.Drawing.Point(122, 133);
            this.segmentTitleHintTextBox.Name = "segmentTitleHintTextBox";
            this.segmentTitleHintTextBox.PopupEnabled = true;
            this.segmentTitleHintTextBox.ResetTextOnEscape = true;
            this.segmentTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.segmentTitleHintTextBox.TabIndex = 11;
            // 
            // broadcastDateLabel
            // 
            broadcastDateLabel.AutoSize = true;
            broadcastDateLabel.Location = new System.Drawing.Point(3, 162);
            broadcastDateLabel.Name = "broadcastDateLabel";
            broadcastDateLabel.Size = new System.Drawing.Size(82, 13);
            broadcastDateLabel.TabIndex = 12;
            broadcastDateLabel.Text = "&Broadcast date:";
            // 
            // broadcastDateHintTextBox
            // 
            this.broadcastDateHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "BroadcastDate", true));
            this.broadcastDateHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.broadcastDateHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.broadcastDateHintTextBox.HintText = null;
            this.broadcastDateHintTextBox.LeaveOnEnter = true;
            this.broadcastDateHintTextBox.Location = new System.Drawing.Point(122, 159);
            this.broadcastDateHintTextBox.Name = "broadcastDateHintTextBox";
            this.broadcastDateHintTextBox.PopupEnabled = true;
            this.broadcastDateHintTextBox.ResetTextOnEscape = true;
            this.broadcastDateHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.broadcastDateHintTextBox.TabIndex = 13;
            // 
            // formatLabel
            // 
            formatLabel.AutoSize = true;
            formatLabel.Location = new System.Drawing.Point(3, 188);
            formatLabel.Name = "formatLabel";
            formatLabel.Size = new System.Drawing.Size(42, 13);
            formatLabel.TabIndex = 14;
            formatLabel.Text = "Form&at:";
            // 
            // formatHintTextBox
            // 
            this.formatHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Format", true));
            this.formatHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.formatHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.formatHintTextBox.HintText = null;
            this.formatHintTextBox.LeaveOnEnter = true;
            this.formatHintTextBox.Location = new System.Drawing.Point(122, 185);
            this.formatHintTextBox.Name = "formatHintTextBox";
            this.formatHintTextBox.PopupEnabled = true;
            this.formatHintTextBox.ResetTextOnEscape = true;
            this.formatHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.formatHintTextBox.TabIndex = 15;
            // 
            // producerNetworkLabel
            // 
            producerNetworkLabel.AutoSize = true;
            producerNetworkLabel.Location = new System.Drawing.Point(3, 214);
            producerNetworkLabel.Name = "producerNetworkLabel";
            producerNetworkLabel.Size = new System.Drawing.Size(94, 13);
            producerNetworkLabel.TabIndex = 16;
            producerNetworkLabel.Text = "Producer network:";
            // 
            // producerNetworkHintTextBox
            // 
            this.producerNetworkHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ProducerNetwork", true));
            this.producerNetworkHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.producerNetworkHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.producerNetworkHintTextBox.HintText = null;
            this.producerNetworkHintTextBox.LeaveOnEnter = true;
            this.producerNetworkHintTextBox.Location = new System.Drawing.Point(122, 211);
            this.producerNetworkHintTextBox.Name = "producerNetworkHintTextBox";
            this.producerNetworkHintTextBox.PopupEnabled = true;
            this.producerNetworkHintTextBox.ResetTextOnEscape = true;
            this.producerNetworkHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.producerNetworkHintTextBox.TabIndex = 17;
            // 
            // websiteTitleLabel
            // 
            websiteTitleLabel.AutoSize = true;
            websiteTitleLabel.Location = new System.Drawing.Point(3, 240);
            websiteTitleLabel.Name = "websiteTitleLabel";
            websiteTitleLabel.Size = new System.Drawing.Size(68, 13);
            websiteTitleLabel.TabIndex = 18;
            websiteTitleLabel.Text = "&Website title:";
            // 
            // websiteTitleHintTextBox
            // 
            this.websiteTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "WebsiteTitle", true));
            this.websiteTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.websiteTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.websiteTitleHintTextBox.HintText = null;
            this.websiteTitleHintTextBox.LeaveOnEnter = true;
            this.websiteTitleHintTextBox.Location = new System.Drawing.Point(122, 237);
            this.websiteTitleHintTextBox.Name = "websiteTitleHintTextBox";
            this.websiteTitleHintTextBox.PopupEnabled = true;
            this.websiteTitleHintTextBox.ResetTextOnEscape = true;
            this.websiteTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.websiteTitleHintTextBox.TabIndex = 19;
            // 
            // uRLLabel
            // 
            uRLLabel.AutoSize = true;
            uRLLabel.Location = new System.Drawing.Point(3, 266);
            uRLLabel.Name = "uRLLabel";
            uRLLabel.Size = new System.Drawing.Size(32, 13);
            uRLLabel.TabIndex = 20;
            uRLLabel.Text = "&URL:";
            // 
            // uRLHintTextBox
            // 
            this.uRLHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "URL", true));
            this.uRLHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.uRLHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.uRLHintTextBox.HintText = null;
            this.uRLHintTextBox.LeaveOnEnter = true;
            this.uRLHintTextBox.Location = new System.Drawing.Point(122, 263);
            this.uRLHintTextBox.Name = "uRLHintTextBox";
            this.uRLHintTextBox.PopupEnabled = true;
            this.uRLHintTextBox.ResetTextOnEscape = true;
            this.uRLHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.uRLHintTextBox.TabIndex = 21;
            // 
            // yearLabel
            // 
            yearLabel.AutoSize = true;
            yearLabel.Location = new System.Drawing.Point(3, 292);
            yearLabel.Name = "yearLabel";
            yearLabel.Size = new System.Drawing.Size(32, 13);
            yearLabel.TabIndex = 22;
            yearLabel.Text = "&Year:";
            // 
            // yearHintTextBox
            // 
            this.yearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true));
            this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.HintText = null;
            this.yearHintTextBox.LeaveOnEnter = true;
            this.yearHintTextBox.Location = new System.Drawing.Point(122, 289);
            this.yearHintTextBox.Name = "yearHintTextBox";
            this.yearHintTextBox.PopupEnabled = true;
            this.yearHintTextBox.ResetTextOnEscape = true;
            this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearHintTextBox.TabIndex = 23;
            // 
            // G12_12_RadioTelevisionClipSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(presenterSurnameLabel);
            this.Controls.Add(this.presenterSurnameHintTextBox);
            this.Controls.Add(presenterForenamesLabel);
            this.Controls.Add(this.presenterForenamesHintTextBox);
            this.Controls.Add(presenterOtherLabel);
            this.Controls.Add(this.presenterOtherHintTextBox);
            this.Controls.Add(clipIDLabel);
            this.Controls.Add(this.clipIDHintTextBox);
            this.Controls.Add(showTitleLabel);
            this.Controls.Add(this.showTitleHintTextBox);
            this.Controls.Add(segmentTitleLabel);
            this.Controls.Add(this.segmentTitleHintTextBox);
            this.Controls.Add(broadcastDateLabel);
            this.Controls.Add(this.broadcastDateHintTextBox);
            this.Controls.Add(formatLabel);
            this.Controls.Add(this.formatHintTextBox);
            this.Controls.Add(producerNetworkLabel);
            this.Controls.Add(this.producerNetworkHintTextBox);
            this.Controls.Add(websiteTitleLabel);
            this.Controls.Add(this.websiteTitleHintTextBox);
            this.Controls.Add(uRLLabel);
            this.Controls.Add(this.uRLHintTextBox);
            this.Controls.Add(yearLabel);
            this.Controls.Add(this.yearHintTextBox);
            this.LabelWidth = 122;
            this.Name = "G12_12_RadioTelevisionClipSourceView";
            this.Size = new System.Drawing.Size(225, 311);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private FTM.Shared.Controls.HintTextBox presenterSurnameHintTextBox;
        private FTM.Shared.Controls.HintTextBox presenterForenamesHintTextBox;
        private FTM.Shared.Controls.HintTextBox presenterOtherHintTextBox;
        private FTM.Shared.Controls.HintTextBox clipIDHintTextBox;
        private FTM.Shared.Controls.HintTextBox showTitleHintTextBox;
        private FTM.Shared.Controls.HintTextBox segmentTitleHintTextBox;
        private FTM.Shared.Controls.HintTextBox broadcastDateHintTextBox;
        private FTM.Shared.Controls.HintTextBox formatHintTextBox;
        private FTM.Shared.Controls.HintTextBox producerNetworkHintTextBox;
        private FTM.Shared.Controls.HintTextBox websiteTitleHintTextBox;
        private FTM.Shared.Controls.HintTextBox uRLHintTextBox;
        private FTM.Shared.Controls.HintTextBox yearHintTextBox;
    }
}
