/*
 * Modal dialog that shows a missing file's name read-only and lets the user choose manual or
 * automatic search. OK and Cancel close it through their dialog results, and the caller then reads
 * AutoSearch. Automatic search can be chosen only when a file name was given. F1 and the Help
 * button both open help, using the keyword and navigator loaded from the form's resources.
 */
using System; 
using System.Drawing; 
using System.ComponentModel; 
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.Common 
{   
  /// <summary> 
  /// Dialog shown when a file cannot be found. 
  /// </summary>   
  [ToolboxItem(false)]
  public class FileNotFoundDialog : Form
  { 
    /// <summary> 
    /// Required designer variable. 
    /// </summary> 
    private Container components = null; 
    private Label label1;
    private TextBox textBoxFileName;
    private Button btnOK;
    private Button btnCancel;
    private RadioButton radioBtnManualSearch;
    private RadioButton radioBtnAutoSearch;
    private Button btnHelp;
    private HelpProvider helpProvider;

    #region properties
    /// <summary>
    /// Setting this checks one radio button and unchecks the other explicitly, so the two always
    /// disagree.
    /// </summary>
    public bool AutoSearch
    {
      get
      {
        return radioBtnAutoSearch.Checked;
      }
      set
      {
        radioBtnAutoSearch.Checked = value;
        radioBtnManualSearch.Checked = !value;
      }
    }
    #endregion

    public FileNotFoundDialog() 
    { 
      InitializeComponent();

      // Must run after InitializeComponent, which creates helpProvider.
      helpProvider.HelpNamespace = Utils.GetHelpFilePath();
    }

    public FileNotFoundDialog(string filename)
      : this()
    {
      // set the file name
      textBoxFileName.Text = filename;
      // Leaves no text selected, so the name is not highlighted when the dialog opens.
      textBoxFileName.Select(0,0);
      // With a null or empty name there is nothing to search for, so only manual search stays
      // usable; manual is checked by default.
      radioBtnAutoSearch.Enabled = !string.IsNullOrEmpty(filename);
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      // Base processing runs first so the usual command keys still work; F1 is then reported as
      // handled whatever the base returned.
      var handled = base.ProcessCmdKey(ref msg, keyData);

      if (keyData == Keys.F1)
      {
        btnHelp_Click(null, null);
        handled = true;
      }

      return handled;
    }

    private void btnHelp_Click(object sender, EventArgs args)
    {
      HelpUtility.ShowHelp(this.helpProvider.HelpNamespace, this.helpProvider.GetHelpNavigator(this), this.helpProvider.GetHelpKeyword(this));
    }

    /// <summary> 
    /// Clean up any resources being used. 
    /// </summary> 
    protected override void Dispose( bool disposing )
    {
        if( disposing )
        {
            if (components != null) 
      {
        components.Dispose();
      }
        }
        base.Dispose( disposing );
    }

    #region Windows Form Designer generated code 

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor. 
    /// </summary> 
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileNotFoundDialog));
      this.label1 = new System.Windows.Forms.Label();
      this.textBoxFileName = new System.Windows.Forms.TextBox();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.radioBtnManualSearch = new System.Windows.Forms.RadioButton();
      this.radioBtnAutoSearch = new System.Windows.Forms.RadioButton();
      this.btnHelp = new System.Windows.Forms.Button();
      this.helpProvider = new System.Windows.Forms.HelpProvider();
      this.SuspendLayout();
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      this.helpProvider.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
      // 
      // textBoxFileName
      // 
      resources.ApplyResources(this.textBoxFileName, "textBoxFileName");
      this.textBoxFileName.Name = "textBoxFileName";
      this.textBoxFileName.ReadOnly = true;
      this.helpProvider.SetShowHelp(this.textBoxFileName, ((bool)(resources.GetObject("textBoxFileName.ShowHelp"))));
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
      // radioBtnManualSearch
      // 
      resources.ApplyResources(this.radioBtnManualSearch, "radioBtnManualSearch");
      this.radioBtnManualSearch.Checked = true;
      this.radioBtnManualSearch.Name = "radioBtnManualSearch";
      this.helpProvider.SetShowHelp(this.radioBtnManualSearch, ((bool)(resources.GetObject("radioBtnManualSearch.ShowHelp"))));
      this.radioBtnManualSearch.TabStop = true;
      this.radioBtnManualSearch.UseVisualStyleBackColor = true;
      // 
      // radioBtnAutoSearch
      // 
      resources.ApplyResources(this.radioBtnAutoSearch, "radioBtnAutoSearch");
      this.radioBtnAutoSearch.Name = "radioBtnAutoSearch";
      this.helpProvider.SetShowHelp(this.radioBtnAutoSearch, ((bool)(resources.GetObject("radioBtnAutoSearch.ShowHelp"))));
      this.radioBtnAutoSearch.UseVisualStyleBackColor = true;
      // 
      // btnHelp
      // 
      resources.ApplyResources(this.btnHelp, "btnHelp");
      this.btnHelp.Name = "btnHelp";
      this.helpProvider.SetShowHelp(this.btnHelp, ((bool)(resources.GetObject("btnHelp.ShowHelp"))));
      this.btnHelp.UseVisualStyleBackColor = true;
      this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
      // 
      // FileNotFoundDialog
      // 
      this.AcceptButton = this.btnOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.Controls.Add(this.radioBtnAutoSearch);
      this.Controls.Add(this.radioBtnManualSearch);
      this.Controls.Add(this.btnHelp);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.textBoxFileName);
      this.Controls.Add(this.label1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FileNotFoundDialog";
      this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.ResumeLayout(false);
      this.PerformLayout();

    } 
    #endregion 
  } 
}
