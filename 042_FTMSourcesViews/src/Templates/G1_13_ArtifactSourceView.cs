/*
 * Builds an input panel of eight labelled hint text boxes, each bound through the inherited
 * bindingSource to one property of the "G1_13_ArtifactSource" data member. The constructor runs
 * InitializeComponent, which lays the controls out in two columns, with labels at x=3 and boxes at
 * x=117, and rows 26 pixels apart (3, 29, 55 and so on). Binding setup sits between BeginInit and
 * EndInit calls on bindingSource and sources.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using FTM.Sources.Controllers.Sources;
using FTM.Sources.Views.SourceEditor;
using FTM.Shared.Controls;
using FTM.Data;

namespace FTM.Sources.Views.Templates
{
  /// <summary>
  /// Artifact source view.
  /// </summary>
  [ToolboxItem(false)]
  internal class G1_13_ArtifactSourceView : SourceView
  {
    /// <summary>
    /// Creates a new instance of a <see cref="G1_13_ArtifactSourceView"/>.
    /// </summary>
    public G1_13_ArtifactSourceView()
      : base()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Release any resources belonging to this instance of a <see
    /// cref="G1_13_ArtifactSourceView"/>.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Only the disposing path touches managed controls, and components is null if
      // InitializeComponent never ran.
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Initialize this <see cref="G1_13_ArtifactSourceView"/>, laying out the
    /// GUI components in this view.
    /// </summary>
    private void InitializeComponent()
    {
      components = new Container();
      this.compilerSurnameHintTextBox = new HintTextBox(components);
      this.compilerForenamesHintTextBox = new HintTextBox(components);
      this.artifactTypeHintTextBox = new HintTextBox(components);
      this.creationDateHintTextBox = new HintTextBox(components);
      this.ownerHintTextBox = new HintTextBox(components);
      this.ownerAddressHintTextBox = new HintTextBox(components);
      this.ownerLocationHintTextBox = new HintTextBox(components);
      this.yearOwnedHintTextBox = new HintTextBox(components);
      Label compilerSurnameLabel = new Label();
      Label compilerForenamesLabel = new Label();
      Label artifactTypeLabel = new Label();
      Label creationDateLabel = new Label();
      Label ownerLabel = new Label();
      Label ownerAddressLabel = new Label();
      Label ownerLocationLabel = new Label();
      Label yearOwnedLabel = new Label();
      ((ISupportInitialize)(this.bindingSource)).BeginInit();
      ((ISupportInitialize)(this.sources)).BeginInit();
      this.SuspendLayout();
      // 
      // bindingSource
      // 
      this.bindingSource.DataMember = "G1_13_ArtifactSource";
      // 
      // compilerSurnameLabel
      // 
      compilerSurnameLabel.AutoSize = true;
      compilerSurnameLabel.Location = new System.Drawing.Point(3, 6);
      compilerSurnameLabel.Name = "compilerSurnameLabel";
      compilerSurnameLabel.Size = new System.Drawing.Size(93, 13);
      compilerSurnameLabel.TabIndex = 0;
      compilerSurnameLabel.Text = "Compiler s&urname:";
      // 
      // compilerSurnameHintTextBox
      // 
      this.compilerSurnameHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "CompilerSurname", true));
      this.compilerSurnameHintTextBox.ForeColor = SystemColors.WindowText;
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
      // compilerForenamesLabel
      // 
      compilerForenamesLabel.AutoSize = true;
      compilerForenamesLabel.Location = new System.Drawing.Point(3, 32);
      compilerForenamesLabel.Name = "compilerForenamesLabel";
      compilerForenamesLabel.Size = new System.Drawing.Size(108, 13);
      compilerForenamesLabel.TabIndex = 2;
      compilerForenamesLabel.Text = "Compiler &forename(s):";
      // 
      // compilerForenamesHintTextBox
      // 
      this.compilerForenamesHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "CompilerForenames", true));
      this.compilerForenamesHintTextBox.ForeColor = SystemColors.WindowText;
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
      // artifactTypeLabel
      // 
      artifactTypeLabel.AutoSize = true;
      artifactTypeLabel.Location = new System.Drawing.Point(3, 58);
      artifactTypeLabel.Name = "artifactTypeLabel";
      artifactTypeLabel.Size = new System.Drawing.Size(66, 13);
      artifactTypeLabel.TabIndex = 4;
      artifactTypeLabel.Text = "Artifact &type:";
      // 
      // artifactTypeHintTextBox
      // 
      this.artifactTypeHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "ArtifactType", true));
      this.artifactTypeHintTextBox.ForeColor = SystemColors.WindowText;
      this.artifactTypeHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.artifactTypeHintTextBox.HintText = null;
      this.artifactTypeHintTextBox.LeaveOnEnter = true;
      this.artifactTypeHintTextBox.Location = new System.Drawing.Point(117, 55);
      this.artifactTypeHintTextBox.Name = "artifactTypeHintTextBox";
      this.artifactTypeHintTextBox.PopupEnabled = true;
      this.artifactTypeHintTextBox.ResetTextOnEscape = true;
      this.artifactTypeHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.artifactTypeHintTextBox.TabIndex = 5;
      // 
      // creationDateLabel
      // 
      creationDateLabel.AutoSize = true;
      creationDateLabel.Location = new System.Drawing.Point(3, 84);
      creationDateLabel.Name = "creationDateLabel";
      creationDateLabel.Size = new System.Drawing.Size(73, 13);
      creationDateLabel.TabIndex = 6;
      creationDateLabel.Text = "Creation &date:";
      // 
      // creationDateHintTextBox
      // 
      this.creationDateHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "CreationDate", true));
      this.creationDateHintTextBox.ForeColor = SystemColors.WindowText;
      this.creationDateHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.creationDateHintTextBox.HintText = null;
      this.creationDateHintTextBox.LeaveOnEnter = true;
      this.creationDateHintTextBox.Location = new System.Drawing.Point(117, 81);
      this.creationDateHintTextBox.Name = "creationDateHintTextBox";
      this.creationDateHintTextBox.PopupEnabled = true;
      this.creationDateHintTextBox.ResetTextOnEscape = true;
      this.creationDateHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.creationDateHintTextBox.TabIndex = 7;
      // 
      // ownerLabel
      // 
      ownerLabel.AutoSize = true;
      ownerLabel.Location = new System.Drawing.Point(3, 110);
      ownerLabel.Name = "ownerLabel";
      ownerLabel.Size = new System.Drawing.Size(41, 13);
      ownerLabel.TabIndex = 8;
      ownerLabel.Text = "O&wner:";
      // 
      // ownerHintTextBox
      // 
      this.ownerHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "Owner", true));
      this.ownerHintTextBox.ForeColor = SystemColors.WindowText;
      this.ownerHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.ownerHintTextBox.HintText = null;
      this.ownerHintTextBox.LeaveOnEnter = true;
      this.ownerHintTextBox.Location = new System.Drawing.Point(117, 107);
      this.ownerHintTextBox.Name = "ownerHintTextBox";
      this.ownerHintTextBox.PopupEnabled = true;
      this.ownerHintTextBox.ResetTextOnEscape = true;
      this.ownerHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.ownerHintTextBox.TabIndex = 9;
      // 
      // ownerAddressLabel
      // 
      ownerAddressLabel.AutoSize = true;
      ownerAddressLabel.Location = new System.Drawing.Point(3, 136);
      ownerAddressLabel.Name = "ownerAddressLabel";
      ownerAddressLabel.Size = new System.Drawing.Size(81, 13);
      ownerAddressLabel.TabIndex = 10;
      ownerAddressLabel.Text = "Owner &address:";
      // 
      // ownerAddressHintTextBox
      // 
      this.ownerAddressHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "OwnerAddress", true));
      this.ownerAddressHintTextBox.ForeColor = SystemColors.WindowText;
      this.ownerAddressHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.ownerAddressHintTextBox.HintText = null;
      this.ownerAddressHintTextBox.LeaveOnEnter = true;
      this.ownerAddressHintTextBox.Location = new System.Drawing.Point(117, 133);
      this.ownerAddressHintTextBox.Name = "ownerAddressHintTextBox";
      this.ownerAddressHintTextBox.PopupEnabled = true;
      this.ownerAddressHintTextBox.ResetTextOnEscape = true;
      this.ownerAddressHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.ownerAddressHintTextBox.TabIndex = 11;
      // 
      // ownerLocationLabel
      // 
      ownerLocationLabel.AutoSize = true;
      ownerLocationLabel.Location = new System.Drawing.Point(3, 162);
      ownerLocationLabel.Name = "ownerLocationLabel";
      ownerLocationLabel.Size = new System.Drawing.Size(81, 13);
      ownerLocationLabel.TabIndex = 12;
      ownerLocationLabel.Text = "Owner &location:";
      // 
      // ownerLocationHintTextBox
      // 
      this.ownerLocationHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "OwnerLocation", true));
      this.ownerLocationHintTextBox.ForeColor = SystemColors.WindowText;
      this.ownerLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.ownerLocationHintTextBox.HintText = null;
      this.ownerLocationHintTextBox.LeaveOnEnter = true;
      this.ownerLocationHintTextBox.Location = new System.Drawing.Point(117, 159);
      this.ownerLocationHintTextBox.Name = "ownerLocationHintTextBox";
      this.ownerLocationHintTextBox.PopupEnabled = true;
      this.ownerLocationHintTextBox.ResetTextOnEscape = true;
      this.ownerLocationHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.ownerLocationHintTextBox.TabIndex = 13;
      // 
      // yearOwnedLabel
      // 
      yearOwnedLabel.AutoSize = true;
      yearOwnedLabel.Location = new System.Drawing.Point(3, 188);
      yearOwnedLabel.Name = "yearOwnedLabel";
      yearOwnedLabel.Size = new System.Drawing.Size(67, 13);
      yearOwnedLabel.TabIndex = 14;
      yearOwnedLabel.Text = "&Year owned:";
      // 
      // yearOwnedHintTextBox
      // 
      this.yearOwnedHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "YearOwned", true));
      this.yearOwnedHintTextBox.ForeColor = SystemColors.WindowText;
      this.yearOwnedHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
      this.yearOwnedHintTextBox.HintText = null;
      this.yearOwnedHintTextBox.LeaveOnEnter = true;
      this.yearOwnedHintTextBox.Location = new System.Drawing.Point(117, 185);
      this.yearOwnedHintTextBox.Name = "yearOwnedHintTextBox";
      this.yearOwnedHintTextBox.PopupEnabled = true;
      this.yearOwnedHintTextBox.ResetTextOnEscape = true;
      this.yearOwnedHintTextBox.Size = new System.Drawing.Size(100, 20);
      this.yearOwnedHintTextBox.TabIndex = 15;
      // 
      // G1_13_ArtifactSourceView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(compilerSurnameLabel);
      this.Controls.Add(this.compilerSurnameHintTextBox);
      this.Controls.Add(compilerForenamesLabel);
      this.Controls.Add(this.compilerForenamesHintTextBox);
      this.Controls.Add(artifactTypeLabel);
      this.Controls.Add(this.artifactTypeHintTextBox);
      this.Controls.Add(creationDateLabel);
      this.Controls.Add(this.creationDateHintTextBox);
      this.Controls.Add(ownerLabel);
      this.Controls.Add(this.ownerHintTextBox);
      this.Controls.Add(ownerAddressLabel);
      this.Controls.Add(this.ownerAddressHintTextBox);
      this.Controls.Add(ownerLocationLabel);
      this.Controls.Add(this.ownerLocationHintTextBox);
      this.Controls.Add(yearOwnedLabel);
      this.Controls.Add(this.yearOwnedHintTextBox);
      this.LabelWidth = 117;
      this.Name = "G1_13_ArtifactSourceView";
      this.Size = new System.Drawing.Size(221, 209);
      ((ISupportInitialize)(this.bindingSource)).EndInit();
      ((ISupportInitialize)(this.sources)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    /// <summary>
    /// Owns all eight hint text boxes, since each is constructed with it, so disposing it releases
    /// them. The labels are held only through Controls.
    /// </summary>
    private IContainer components;
    private HintTextBox compilerSurnameHintTextBox;
    private HintTextBox compilerForenamesHintTextBox;
    private HintTextBox artifactTypeHintTextBox;
    private HintTextBox creationDateHintTextBox;
    private HintTextBox ownerHintTextBox;
    private HintTextBox ownerAddressHintTextBox;
    private HintTextBox ownerLocationHintTextBox;
    private HintTextBox yearOwnedHintTextBox;
  }
}
