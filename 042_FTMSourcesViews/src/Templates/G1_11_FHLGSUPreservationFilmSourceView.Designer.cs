namespace FTM.Sources.Views.Templates
{
	partial class G1_11_FHLGSUPreservationFilmSourceView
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
			System.Windows.Forms.Label CompilerSurnameLabel;
			System.Windows.Forms.Label CompilerForenamesLabel;
			System.Windows.Forms.Label SeriesTitleLabel;
			System.Windows.Forms.Label NumberOfVolumesLabel;
			System.Windows.Forms.Label ItemTypeLabel;
			System.Windows.Forms.Label CreationDateLabel;
			System.Windows.Forms.Label OwnerRepositoryLabel;
			System.Windows.Forms.Label OwnerLocationLabel;
			System.Windows.Forms.Label FilmTypeLabel;
			System.Windows.Forms.Label NumberOfRollsLabel;
			this.compilerSurnameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.compilerForenamesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.seriesTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.numberOfVolumesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.itemTypeHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.creationDateHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.ownerRepositoryHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.ownerLocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.filmTypeHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.numberOfRollsHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			CompilerSurnameLabel = new System.Windows.Forms.Label();
			CompilerForenamesLabel = new System.Windows.Forms.Label();
			SeriesTitleLabel = new System.Windows.Forms.Label();
			NumberOfVolumesLabel = new System.Windows.Forms.Label();
			ItemTypeLabel = new System.Windows.Forms.Label();
			CreationDateLabel = new System.Windows.Forms.Label();
			OwnerRepositoryLabel = new System.Windows.Forms.Label();
			OwnerLocationLabel = new System.Windows.Forms.Label();
			FilmTypeLabel = new System.Windows.Forms.Label();
			NumberOfRollsLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
			this.SuspendLayout();
			// 
			// bindingSource
			// 
			this.bindingSource.DataMember = "G1_11_FHLGSUPreservationFilmSource";
			// 
			// CompilerSurnameLabel
			// 
			CompilerSurnameLabel.AutoSize = true;
			CompilerSurnameLabel.Location = new System.Drawing.Point(3, 6);
			CompilerSurnameLabel.Name = "compilerSurnameLabel";
			CompilerSurnameLabel.Size = new System.Drawing.Size(93, 13);
			CompilerSurnameLabel.TabIndex = 0;
			CompilerSurnameLabel.Text = "Compiler s&urname:";
			// 
			// compilerSurnameHintTextBox
			// 
			this.compilerSurnameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CompilerSurname", true));
			this.compilerSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.compilerSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.compilerSurnameHintTextBox.HintText = null;
			this.compilerSurnameHintTextBox.LeaveOnEnter = true;
			this.compilerSurnameHintTextBox.Location = new System.Drawing.Point(117, 3);
			this.compilerSurnameHintTextBox.Name = "compilerSurnameHintTextBox";
			this.compilerSurnameHintTextBox.PopupEnabled = true;
			this.compilerSurnameHintTextBox.ResetTextOnEscape = true;
			this.compilerSurnameHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.compilerSurnameHintTextBox.TabIndex = 1;
			// 
			// CompilerForenamesLabel
			// 
			CompilerForenamesLabel.AutoSize = true;
			CompilerForenamesLabel.Location = new System.Drawing.Point(3, 32);
			CompilerForenamesLabel.Name = "compilerForenamesLabel";
			CompilerForenamesLabel.Size = new System.Drawing.Size(108, 13);
			CompilerForenamesLabel.TabIndex = 2;
			CompilerForenamesLabel.Text = "Compiler &forename(s):";
			// 
			// compilerForenamesHintTextBox
			// 
			this.compilerForenamesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CompilerForenames", true));
			this.compilerForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.compilerForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.compilerForenamesHintTextBox.HintText = null;
			this.compilerForenamesHintTextBox.LeaveOnEnter = true;
			this.compilerForenamesHintTextBox.Location = new System.Drawing.Point(117, 29);
			this.compilerForenamesHintTextBox.Name = "compilerForenamesHintTextBox";
			this.compilerForenamesHintTextBox.PopupEnabled = true;
			this.compilerForenamesHintTextBox.ResetTextOnEscape = true;
			this.compilerForenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.compilerForenamesHintTextBox.TabIndex = 3;
			// 
			// SeriesTitleLabel
			// 
			SeriesTitleLabel.AutoSize = true;
			SeriesTitleLabel.Location = new System.Drawing.Point(3, 58);
			SeriesTitleLabel.Name = "seriesTitleLabel";
			SeriesTitleLabel.Size = new System.Drawing.Size(58, 13);
			SeriesTitleLabel.TabIndex = 4;
			SeriesTitleLabel.Text = "Series &title:";
			// 
			// seriesTitleHintTextBox
			// 
			this.seriesTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SeriesTitle", true));
			this.seriesTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.seriesTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.seriesTitleHintTextBox.HintText = null;
			this.seriesTitleHintTextBox.LeaveOnEnter = true;
			this.seriesTitleHintTextBox.Location = new System.Drawing.Point(117, 55);
			this.seriesTitleHintTextBox.Name = "seriesTitleHintTextBox";
			this.seriesTitleHintTextBox.PopupEnabled = true;
			this.seriesTitleHintTextBox.ResetTextOnEscape = true;
			this.seriesTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.seriesTitleHintTextBox.TabIndex = 5;
			// 
			// NumberOfVolumesLabel
			// 
			NumberOfVolumesLabel.AutoSize = true;
			NumberOfVolumesLabel.Location = new System.Drawing.Point(3, 84);
			NumberOfVolumesLabel.Name = "numberOfVolumesLabel";
			NumberOfVolumesLabel.Size = new System.Drawing.Size(50, 13);
			NumberOfVolumesLabel.TabIndex = 6;
			NumberOfVolumesLabel.Text = "&Volumes:";
			// 
			// numberOfVolumesHintTextBox
			// 
			this.numberOfVolumesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "NumberOfVolumes", true));
			this.numberOfVolumesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.numberOfVolumesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.numberOfVolumesHintTextBox.HintText = null;
			this.numberOfVolumesHintTextBox.LeaveOnEnter = true;
			this.numberOfVolumesHintTextBox.Location = new System.Drawing.Point(117, 81);
			this.numberOfVolumesHintTextBox.Name = "numberOfVolumesHintTextBox";
			this.numberOfVolumesHintTextBox.PopupEnabled = true;
			this.numberOfVolumesHintTextBox.ResetTextOnEscape = true;
			this.numberOfVolumesHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.numberOfVolumesHintTextBox.TabIndex = 7;
			// 
			// ItemTypeLabel
			// 
			ItemTypeLabel.AutoSize = true;
			ItemTypeLabel.Location = new System.Drawing.Point(3, 110);
			ItemTypeLabel.Name = "itemTypeLabel";
			ItemTypeLabel.Size = new System.Drawing.Size(87, 13);
			ItemTypeLabel.TabIndex = 8;
			ItemTypeLabel.Text = "&Item type/format:";
			// 
			// itemTypeHintTextBox
			// 
			this.itemTypeHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ItemType", true));
			this.itemTypeHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.itemTypeHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.itemTypeHintTextBox.HintText = null;
			this.itemTypeHintTextBox.LeaveOnEnter = true;
			this.itemTypeHintTextBox.Location = new System.Drawing.Point(117, 107);
			this.itemTypeHintTextBox.Name = "itemTypeHintTextBox";
			this.itemTypeHintTextBox.PopupEnabled = true;
			this.itemTypeHintTextBox.ResetTextOnEscape = true;
			this.itemTypeHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.itemTypeHintTextBox.TabIndex = 9;
			// 
			// CreationDateLabel
			// 
			CreationDateLabel.AutoSize = true;
			CreationDateLabel.Location = new System.Drawing.Point(3, 136);
			CreationDateLabel.Name = "creationDateLabel";
			CreationDateLabel.Size = new System.Drawing.Size(73, 13);
			CreationDateLabel.TabIndex = 10;
			CreationDateLabel.Text = "Creation d&ate:";
			// 
			// creationDateHintTextBox
			// 
			this.creationDateHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CreationDate", true));
			this.creationDateHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.creationDateHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.creationDateHintTextBox.HintText = null;
			this.creationDateHintTextBox.LeaveOnEnter = true;
			this.creationDateHintTextBox.Location = new System.Drawing.Point(117, 133);
			this.creationDateHintTextBox.Name = "creationDateHintTextBox";
			this.creationDateHintTextBox.PopupEnabled = true;
			this.creationDateHintTextBox.ResetTextOnEscape = true;
			this.creationDateHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.creationDateHintTextBox.TabIndex = 11;
			// 
			// OwnerRepositoryLabel
			// 
			OwnerRepositoryLabel.AutoSize = true;
			OwnerRepositoryLabel.Location = new System.Drawing.Point(3, 162);
			OwnerRepositoryLabel.Name = "ownerRepositoryLabel";
			OwnerRepositoryLabel.Size = new System.Drawing.Size(89, 13);
			OwnerRepositoryLabel.TabIndex = 12;
			OwnerRepositoryLabel.Text = "O&wner repository:";
			// 
			// ownerRepositoryHintTextBox
			// 
			this.ownerRepositoryHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "OwnerRepository", true));
			this.ownerRepositoryHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.ownerRepositoryHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.ownerRepositoryHintTextBox.HintText = null;
			this.ownerRepositoryHintTextBox.LeaveOnEnter = true;
			this.ownerRepositoryHintTextBox.Location = new System.Drawing.Point(117, 159);
			this.ownerRepositoryHintTextBox.Name = "ownerRepositoryHintTextBox";
			this.ownerRepositoryHintTextBox.PopupEnabled = true;
			this.ownerRepositoryHintTextBox.ResetTextOnEscape = true;
			this.ownerRepositoryHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.ownerRepositoryHintTextBox.TabIndex = 13;
			// 
			// OwnerLocationLabel
			// 
			OwnerLocationLabel.AutoSize = true;
			OwnerLocationLabel.Location = new System.Drawing.Point(3, 188);
			OwnerLocationLabel.Name = "ownerLocationLabel";
			OwnerLocationLabel.Size = new System.Drawing.Size(81, 13);
			OwnerLocationLabel.TabIndex = 14;
			OwnerLocationLabel.Text = "Owner &location:";
			// 
			// ownerLocationHintTextBox
			// 
			this.ownerLocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "OwnerLocation", true));
			this.ownerLocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.ownerLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.ownerLocationHintTextBox.HintText = null;
			this.ownerLocationHintTextBox.LeaveOnEnter = true;
			this.ownerLocationHintTextBox.Location = new System.Drawing.Point(117, 185);
			this.ownerLocationHintTextBox.Name = "ownerLocationHintTextBox";
			this.ownerLocationHintTextBox.PopupEnabled = true;
			this.ownerLocationHintTextBox.ResetTextOnEscape = true;
			this.ownerLocationHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.ownerLocationHintTextBox.TabIndex = 15;
			// 
			// FilmTypeLabel
			// 
			FilmTypeLabel.AutoSize = true;
			FilmTypeLabel.Location = new System.Drawing.Point(3, 214);
			FilmTypeLabel.Name = "filmTypeLabel";
			FilmTypeLabel.Size = new System.Drawing.Size(51, 13);
			FilmTypeLabel.TabIndex = 16;
			FilmTypeLabel.Text = "Film t&ype:";
			// 
			// filmTypeHintTextBox
			// 
			this.filmTypeHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "FilmType", true));
			this.filmTypeHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.filmTypeHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.filmTypeHintTextBox.HintText = null;
			this.filmTypeHintTextBox.LeaveOnEnter = true;
			this.filmTypeHintTextBox.Location = new System.Drawing.Point(117, 211);
			this.filmTypeHintTextBox.Name = "filmTypeHintTextBox";
			this.filmTypeHintTextBox.PopupEnabled = true;
			this.filmTypeHintTextBox.ResetTextOnEscape = true;
			this.filmTypeHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.filmTypeHintTextBox.TabIndex = 17;
			// 
			// NumberOfRollsLabel
			// 
			NumberOfRollsLabel.AutoSize = true;
			NumberOfRollsLabel.Location = new System.Drawing.Point(3, 240);
			NumberOfRollsLabel.Name = "numberOfRollsLabel";
			NumberOfRollsLabel.Size = new System.Drawing.Size(80, 13);
			NumberOfRollsLabel.TabIndex = 18;
			NumberOfRollsLabel.Text = "Num&ber of rolls:";
			// 
			// numberOfRollsHintTextBox
			// 
			this.numberOfRollsHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "NumberOfRolls", true));
			this.numberOfRollsHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.numberOfRollsHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.numberOfRollsHintTextBox.HintText = null;
			this.numberOfRollsHintTextBox.LeaveOnEnter = true;
			this.numberOfRollsHintTextBox.Location = new System.Drawing.Point(117, 237);
			this.numberOfRollsHintTextBox.Name = "numberOfRollsHintTextBox";
			this.numberOfRollsHintTextBox.PopupEnabled = true;
			this.numberOfRollsHintTextBox.ResetTextOnEscape = true;
			this.numberOfRollsHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.numberOfRollsHintTextBox.TabIndex = 19;
			// 
			// G1_11_FHLGSUPreservationFilmSourceView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(CompilerSurnameLabel);
			this.Controls.Add(this.compilerSurnameHintTextBox);
			this.Controls.Add(CompilerForenamesLabel);
			this.Controls.Add(this.compilerForenamesHintTextBox);
			this.Controls.Add(SeriesTitleLabel);
			this.Controls.Add(this.seriesTitleHintTextBox);
			this.Controls.Add(NumberOfVolumesLabel);
			this.Controls.Add(this.numberOfVolumesHintTextBox);
			this.Controls.Add(ItemTypeLabel);
			this.Controls.Add(this.itemTypeHintTextBox);
			this.Controls.Add(CreationDateLabel);
			this.Controls.Add(this.creationDateHintTextBox);
			this.Controls.Add(OwnerRepositoryLabel);
			this.Controls.Add(this.ownerRepositoryHintTextBox);
			this.Controls.Add(OwnerLocationLabel);
			this.Controls.Add(this.ownerLocationHintTextBox);
			this.Controls.Add(FilmTypeLabel);
			this.Controls.Add(this.filmTypeHintTextBox);
			this.Controls.Add(NumberOfRollsLabel);
			this.Controls.Add(this.numberOfRollsHintTextBox);
			this.LabelWidth = 117;
			this.Name = "G1_11_FHLGSUPreservationFilmSourceView";
			this.Size = new System.Drawing.Size(220, 260);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private FTM.Shared.Controls.HintTextBox compilerSurnameHintTextBox;
		private FTM.Shared.Controls.HintTextBox compilerForenamesHintTextBox;
		private FTM.Shared.Controls.HintTextBox seriesTitleHintTextBox;
		private FTM.Shared.Controls.HintTextBox numberOfVolumesHintTextBox;
		private FTM.Shared.Controls.HintTextBox itemTypeHintTextBox;
		private FTM.Shared.Controls.HintTextBox creationDateHintTextBox;
		private FTM.Shared.Controls.HintTextBox ownerRepositoryHintTextBox;
		private FTM.Shared.Controls.HintTextBox ownerLocationHintTextBox;
		private FTM.Shared.Controls.HintTextBox filmTypeHintTextBox;
		private FTM.Shared.Controls.HintTextBox numberOfRollsHintTextBox;
	}
}
