namespace FTM.UI.Common;

public partial class AddPersonEditField : global::System.Windows.Forms.UserControl {
    //UserControl overrides dispose to clean up the component list.
    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    
    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.  
    //Do not modify it using the code editor.
    [global::System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent() {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddPersonEditField));
        this.textBoxPersonName = new FTM.Shared.Controls.FastFillTextBox(this.components);
        this.buttonCancel = new System.Windows.Forms.Button();
        this.imageListAddPersonButtons = new System.Windows.Forms.ImageList(this.components);
        this.buttonOK = new System.Windows.Forms.Button();
        this.buttonTab = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // buttonCancel
        // 
        resources.ApplyResources(this.buttonCancel, "buttonCancel");
        this.buttonCancel.FlatAppearance.BorderSize = 0;
        this.buttonCancel.ImageList = this.imageListAddPersonButtons;
        this.buttonCancel.Name = "buttonCancel";
        this.buttonCancel.TabStop = false;
        this.buttonCancel.UseVisualStyleBackColor = true;
        // 
        // imageListAddPersonButtons
        // 
        this.imageListAddPersonButtons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
        resources.ApplyResources(this.imageListAddPersonButtons, "imageListAddPersonButtons");
        this.imageListAddPersonButtons.TransparentColor = System.Drawing.Color.Transparent;
        // 
        // buttonOK
        // 
        resources.ApplyResources(this.buttonOK, "buttonOK");
        this.buttonOK.FlatAppearance.BorderSize = 0;
        this.buttonOK.ImageList = this.imageListAddPersonButtons;
        this.buttonOK.Name = "buttonOK";
        this.buttonOK.TabStop = false;
        this.buttonOK.UseVisualStyleBackColor = true;
        // 
        // buttonTab
        // 
        resources.ApplyResources(this.buttonTab, "buttonTab");
        this.buttonTab.FlatAppearance.BorderSize = 0;
        this.buttonTab.ImageList = this.imageListAddPersonButtons;
        this.buttonTab.Name = "buttonTab";
        this.buttonTab.TabStop = false;
        this.buttonTab.UseVisualStyleBackColor = true;
        // 
        // textBoxPersonName
        // 
        resources.ApplyResources(this.textBoxPersonName, "textBoxPersonName");
        this.textBoxPersonName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
        this.textBoxPersonName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
        this.textBoxPersonName.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.textBoxPersonName.FastFillLetterMinimum = 4;
        this.textBoxPersonName.FastFillMode = FTM.Shared.Controls.FastFillMode.None;
        this.textBoxPersonName.LeaveOnEnter = false;
        this.textBoxPersonName.Name = "textBoxPersonName";
        this.textBoxPersonName.ResetTextOnEscape = true;
        // 
        // AddPersonEditField
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.buttonTab);
        this.Controls.Add(this.buttonOK);
        this.Controls.Add(this.buttonCancel);
        this.Controls.Add(this.textBoxPersonName);
        this.Name = "AddPersonEditField";
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private global::System.Windows.Forms.ToolTip toolTip;
    public global::FTM.Shared.Controls.FastFillTextBox textBoxPersonName;
    public global::System.Windows.Forms.Button buttonCancel;
    private global::System.Windows.Forms.ImageList imageListAddPersonButtons;
    public global::System.Windows.Forms.Button buttonOK;
    public global::System.Windows.Forms.Button buttonTab;
}
