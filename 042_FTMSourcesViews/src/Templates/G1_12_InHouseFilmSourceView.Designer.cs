namespace FTM.Sources.Views.Templates
{
	partial class G1_12_InHouseFilmSourceView
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.Label CollectionLabel;
			System.Windows.Forms.Label FilmIDLabel;
			System.Windows.Forms.Label NumberOfRollsLabel;
			this.collectionHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.filmIDHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.numberOfRollsHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			CollectionLabel = new System.Windows.Forms.Label();
			FilmIDLabel = new System.Windows.Forms.Label();
			NumberOfRollsLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
			this.SuspendLayout();
			// 
			// bindingSource
			// 
			this.bindingSource.DataMember = "G1_12_InHouseFilmSource";
			// 
			// CollectionLabel
			// 
			CollectionLabel.AutoSize = true;
			CollectionLabel.Location = new System.Drawing.Point(3, 6);
			CollectionLabel.Name = "collectionLabel";
			CollectionLabel.Size = new System.Drawing.Size(56, 13);
			CollectionLabel.TabIndex = 0;
			CollectionLabel.Text = "Collec&tion:";
			// 
			// collectionHintTextBox
			// 
			this.collectionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Collection", true));
			this.collectionHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.collectionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.collectionHintTextBox.LeaveOnEnter = true;
			this.collectionHintTextBox.Location = new System.Drawing.Point(65, 3);
			this.collectionHintTextBox.Name = "collectionHintTextBox";
			this.collectionHintTextBox.ResetTextOnEscape = true;
			this.collectionHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.collectionHintTextBox.TabIndex = 1;
			// 
			// FilmIDLabel
			// 
			FilmIDLabel.AutoSize = true;
			FilmIDLabel.Location = new System.Drawing.Point(3, 32);
			FilmIDLabel.Name = "filmIDLabel";
			FilmIDLabel.Size = new System.Drawing.Size(42, 13);
			FilmIDLabel.TabIndex = 2;
			FilmIDLabel.Text = "&Film ID:";
			// 
			// filmIDHintTextBox
			// 
			this.filmIDHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "FilmID", true));
			this.filmIDHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.filmIDHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.filmIDHintTextBox.LeaveOnEnter = true;
			this.filmIDHintTextBox.Location = new System.Drawing.Point(65, 29);
			this.filmIDHintTextBox.Name = "filmIDHintTextBox";
			this.filmIDHintTextBox.ResetTextOnEscape = true;
			this.filmIDHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.filmIDHintTextBox.TabIndex = 3;
			// 
			// NumberOfRollsLabel
			// 
			NumberOfRollsLabel.AutoSize = true;
			NumberOfRollsLabel.Location = new System.Drawing.Point(3, 58);
			NumberOfRollsLabel.Name = "numberOfRollsLabel";
			NumberOfRollsLabel.Size = new System.Drawing.Size(33, 13);
			NumberOfRollsLabel.TabIndex = 4;
			NumberOfRollsLabel.Text = "Ro&lls:";
			// 
			// numberOfRollsHintTextBox
			// 
			this.numberOfRollsHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "NumberOfRolls", true));
			this.numberOfRollsHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.numberOfRollsHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.numberOfRollsHintTextBox.LeaveOnEnter = true;
			this.numberOfRollsHintTextBox.Location = new System.Drawing.Point(65, 55);
			this.numberOfRollsHintTextBox.Name = "numberOfRollsHintTextBox";
			this.numberOfRollsHintTextBox.ResetTextOnEscape = true;
			this.numberOfRollsHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.numberOfRollsHintTextBox.TabIndex = 5;
			// 
			// G1_12_InHouseFilmSourceView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(CollectionLabel);
			this.Controls.Add(this.collectionHintTextBox);
			this.Controls.Add(FilmIDLabel);
			this.Controls.Add(this.filmIDHintTextBox);
			this.Controls.Add(NumberOfRollsLabel);
			this.Controls.Add(this.numberOfRollsHintTextBox);
			this.LabelWidth = 65;
			this.Name = "G1_12_InHouseFilmSourceView";
			this.Size = new System.Drawing.Size(168, 78);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private FTM.Shared.Controls.HintTextBox collectionHintTextBox;
		private FTM.Shared.Controls.HintTextBox filmIDHintTextBox;
		private FTM.Shared.Controls.HintTextBox numberOfRollsHintTextBox;
	}
}
