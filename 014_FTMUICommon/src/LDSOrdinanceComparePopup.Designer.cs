namespace FTM.UI.Common
{
    partial class LDSOrdinanceComparePopup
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
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip( components );
            this.btnClose = new System.Windows.Forms.Button();
            this.panel1 = new CaptionPanel();
            this.panelLayout = new System.Windows.Forms.TableLayoutPanel();
            this.lblFTM = new System.Windows.Forms.Label();
            this.lblFS = new System.Windows.Forms.Label();
            this.panelOrdinancesFTM = new System.Windows.Forms.TableLayoutPanel();
            this.lblDividerFTM = new System.Windows.Forms.Label();
            this.lblBapFTM = new System.Windows.Forms.Label();
            this.lblRollUpFTM = new System.Windows.Forms.Label();
            this.lblConfFTM = new System.Windows.Forms.Label();
            this.lblInitFTM = new System.Windows.Forms.Label();
            this.lblEndowFTM = new System.Windows.Forms.Label();
            this.lblSealParFTM = new System.Windows.Forms.Label();
            this.lblSealSpFTM = new System.Windows.Forms.Label();
            this.lblBaptDataFTM = new System.Windows.Forms.Label();
            this.lblRollUpDataFTM = new System.Windows.Forms.Label();
            this.lblConfDataFTM = new System.Windows.Forms.Label();
            this.lblInitDataFTM = new System.Windows.Forms.Label();
            this.lblEndowDataFTM = new System.Windows.Forms.Label();
            this.lblSealParDataFTM = new System.Windows.Forms.Label();
            this.lblSealSpDataFTM = new System.Windows.Forms.Label();
            this.lblDivider = new System.Windows.Forms.Label();
            this.panelOrdinancesFS = new System.Windows.Forms.TableLayoutPanel();
            this.lblDividerFS = new System.Windows.Forms.Label();
            this.lblBapFS = new System.Windows.Forms.Label();
            this.lblRollUpFS = new System.Windows.Forms.Label();
            this.lblConfFS = new System.Windows.Forms.Label();
            this.lblInitFS = new System.Windows.Forms.Label();
            this.lblEndowFS = new System.Windows.Forms.Label();
            this.lblSealParFS = new System.Windows.Forms.Label();
            this.lblSealSpFS = new System.Windows.Forms.Label();
            this.lblBapDataFS = new System.Windows.Forms.Label();
            this.lblRollUpDataFS = new System.Windows.Forms.Label();
            this.lblConfDataFS = new System.Windows.Forms.Label();
            this.lblInitDataFS = new System.Windows.Forms.Label();
            this.lblEndowDataFS = new System.Windows.Forms.Label();
            this.lblSealParDataFS = new System.Windows.Forms.Label();
            this.lblSealSpDataFS = new System.Windows.Forms.Label();
            this.lblDivider2 = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btnUpdateOrdinances = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.panelLayout.SuspendLayout();
            this.panelOrdinancesFTM.SuspendLayout();
            this.panelOrdinancesFS.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.btnClose.BackgroundImage = global::FTM.UI.Common.Properties.Resources.RedCloseButton;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Location = new System.Drawing.Point( 385, 2 );
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size( 13, 13 );
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "x";
            this.btnClose.UseVisualStyleBackColor = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 242 ) ) ) ), ( (int)( ( (byte)( 245 ) ) ) ), ( (int)( ( (byte)( 249 ) ) ) ) );
            this.panel1.BorderColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 158 ) ) ) ), ( (int)( ( (byte)( 178 ) ) ) ), ( (int)( ( (byte)( 201 ) ) ) ) );
            this.panel1.BorderRoundedBottom = false;
            this.panel1.BorderRoundedTop = false;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.CaptionFont = null;
            this.panel1.CaptionForeColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 32 ) ) ) ), ( (int)( ( (byte)( 64 ) ) ) ), ( (int)( ( (byte)( 96 ) ) ) ) );
            this.panel1.CaptionGradientBegin = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 158 ) ) ) ), ( (int)( ( (byte)( 178 ) ) ) ), ( (int)( ( (byte)( 201 ) ) ) ) );
            this.panel1.CaptionGradientEnd = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 96 ) ) ) ), ( (int)( ( (byte)( 116 ) ) ) ), ( (int)( ( (byte)( 160 ) ) ) ) );
            this.panel1.CaptionGradientPaint = false;
            this.panel1.CaptionHeight = 20;
            this.panel1.CaptionText = "";
            this.panel1.CaptionTextWidth = -1;
            this.panel1.CaptionVisible = true;
            this.panel1.Controls.Add( this.btnClose );
            this.panel1.Controls.Add( this.panelLayout );
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.FixResize = false;
            this.panel1.Location = new System.Drawing.Point( 0, 0 );
            this.panel1.Name = "panel1";
            this.panel1.PanelGradientPaint = false;
            this.panel1.Size = new System.Drawing.Size( 400, 208 );
            this.panel1.TabIndex = 1;
            // 
            // panelLayout
            // 
            this.panelLayout.BackColor = System.Drawing.Color.Transparent;
            this.panelLayout.ColumnCount = 3;
            this.panelLayout.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 50F ) );
            this.panelLayout.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Absolute, 1F ) );
            this.panelLayout.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 50F ) );
            this.panelLayout.Controls.Add( this.lblFTM, 0, 0 );
            this.panelLayout.Controls.Add( this.lblFS, 2, 0 );
            this.panelLayout.Controls.Add( this.panelOrdinancesFTM, 0, 1 );
            this.panelLayout.Controls.Add( this.lblDivider, 1, 0 );
            this.panelLayout.Controls.Add( this.panelOrdinancesFS, 2, 1 );
            this.panelLayout.Controls.Add( this.lblDivider2, 0, 2 );
            this.panelLayout.Controls.Add( this.panelButtons, 0, 3 );
            this.panelLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLayout.Location = new System.Drawing.Point( 0, 0 );
            this.panelLayout.Name = "panelLayout";
            this.panelLayout.RowCount = 4;
            this.panelLayout.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 20F ) );
            this.panelLayout.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.panelLayout.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 1F ) );
            this.panelLayout.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 32F ) );
            this.panelLayout.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 20F ) );
            this.panelLayout.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 20F ) );
            this.panelLayout.Size = new System.Drawing.Size( 400, 208 );
            this.panelLayout.TabIndex = 2;
            // 
            // lblFTM
            // 
            this.lblFTM.AutoSize = true;
            this.lblFTM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblFTM.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lblFTM.Location = new System.Drawing.Point( 0, 0 );
            this.lblFTM.Margin = new System.Windows.Forms.Padding( 0 );
            this.lblFTM.Name = "lblFTM";
            this.lblFTM.Size = new System.Drawing.Size( 199, 20 );
            this.lblFTM.TabIndex = 0;
            this.lblFTM.Text = "Family Tree Maker";
            this.lblFTM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFS
            // 
            this.lblFS.AutoSize = true;
            this.lblFS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblFS.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lblFS.Location = new System.Drawing.Point( 200, 0 );
            this.lblFS.Margin = new System.Windows.Forms.Padding( 0 );
            this.lblFS.Name = "lblFS";
            this.lblFS.Size = new System.Drawing.Size( 200, 20 );
            this.lblFS.TabIndex = 0;
            this.lblFS.Text = "FamilySearch";
            this.lblFS.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelOrdinancesFTM
            // 
            this.panelOrdinancesFTM.AutoSize = true;
            this.panelOrdinancesFTM.ColumnCount = 2;
            this.panelOrdinancesFTM.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() );
            this.panelOrdinancesFTM.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
            this.panelOrdinancesFTM.Controls.Add( this.lblDividerFTM, 0, 1 );
            this.panelOrdinancesFTM.Controls.Add( this.lblBapFTM, 0, 2 );
            this.panelOrdinancesFTM.Controls.Add( this.lblRollUpFTM, 0, 0 );
            this.panelOrdinancesFTM.Controls.Add( this.lblConfFTM, 0, 3 );
            this.panelOrdinancesFTM.Controls.Add( this.lblInitFTM, 0, 4 );
            this.panelOrdinancesFTM.Controls.Add( this.lblEndowFTM, 0, 5 );
            this.panelOrdinancesFTM.Controls.Add( this.lblSealParFTM, 0, 6 );
            this.panelOrdinancesFTM.Controls.Add( this.lblSealSpFTM, 0, 7 );
            this.panelOrdinancesFTM.Controls.Add( this.lblBaptDataFTM, 1, 2 );
            this.panelOrdinancesFTM.Controls.Add( this.lblRollUpDataFTM, 1, 0 );
            this.panelOrdinancesFTM.Controls.Add( this.lblConfDataFTM, 1, 3 );
            this.panelOrdinancesFTM.Controls.Add( this.lblInitDataFTM, 1, 4 );
            this.panelOrdinancesFTM.Controls.Add( this.lblEndowDataFTM, 1, 5 );
            this.panelOrdinancesFTM.Controls.Add( this.lblSealParDataFTM, 1, 6 );
            this.panelOrdinancesFTM.Controls.Add( this.lblSealSpDataFTM, 1, 7 );
            this.panelOrdinancesFTM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelOrdinancesFTM.Location = new System.Drawing.Point( 0, 20 );
            this.panelOrdinancesFTM.Margin = new System.Windows.Forms.Padding( 0 );
            this.panelOrdinancesFTM.Name = "panelOrdinancesFTM";
            this.panelOrdinancesFTM.RowCount = 8;
            this.panelOrdinancesFTM.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.panelOrdinancesFTM.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 1F ) );
            this.panelOrdinancesFTM.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.panelOrdinancesFTM.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.panelOrdinancesFTM.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.panelOrdinancesFTM.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.panelOrdinancesFTM.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.panelOrdinancesFTM.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.panelOrdinancesFTM.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 20F ) );
            this.panelOrdinancesFTM.Size = new System.Drawing.Size( 199, 155 );
            this.panelOrdinancesFTM.TabIndex = 3;
            // 
            // lblDividerFTM
            // 
            this.panelOrdinancesFTM.SetColumnSpan( this.lblDividerFTM, 2 );
            this.lblDividerFTM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDividerFTM.Location = new System.Drawing.Point( 0, 22 );
            this.lblDividerFTM.Margin = new System.Windows.Forms.Padding( 0 );
            this.lblDividerFTM.Name = "lblDividerFTM";
            this.lblDividerFTM.Size = new System.Drawing.Size( 199, 1 );
            this.lblDividerFTM.TabIndex = 14;
            // 
            // lblBapFTM
            // 
            this.lblBapFTM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBapFTM.Location = new System.Drawing.Point( 2, 25 );
            this.lblBapFTM.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblBapFTM.Name = "lblBapFTM";
            this.lblBapFTM.Size = new System.Drawing.Size( 16, 18 );
            this.lblBapFTM.TabIndex = 0;
            this.lblBapFTM.Text = "B";
            this.lblBapFTM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblRollUpFTM
            // 
            this.lblRollUpFTM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblRollUpFTM.Location = new System.Drawing.Point( 2, 2 );
            this.lblRollUpFTM.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblRollUpFTM.Name = "lblRollUpFTM";
            this.lblRollUpFTM.Size = new System.Drawing.Size( 16, 18 );
            this.lblRollUpFTM.TabIndex = 12;
            this.lblRollUpFTM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblConfFTM
            // 
            this.lblConfFTM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblConfFTM.Location = new System.Drawing.Point( 2, 47 );
            this.lblConfFTM.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblConfFTM.Name = "lblConfFTM";
            this.lblConfFTM.Size = new System.Drawing.Size( 16, 18 );
            this.lblConfFTM.TabIndex = 2;
            this.lblConfFTM.Text = "C";
            this.lblConfFTM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblInitFTM
            // 
            this.lblInitFTM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblInitFTM.Location = new System.Drawing.Point( 2, 69 );
            this.lblInitFTM.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblInitFTM.Name = "lblInitFTM";
            this.lblInitFTM.Size = new System.Drawing.Size( 16, 18 );
            this.lblInitFTM.TabIndex = 4;
            this.lblInitFTM.Text = "I";
            this.lblInitFTM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblEndowFTM
            // 
            this.lblEndowFTM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblEndowFTM.Location = new System.Drawing.Point( 2, 91 );
            this.lblEndowFTM.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblEndowFTM.Name = "lblEndowFTM";
            this.lblEndowFTM.Size = new System.Drawing.Size( 16, 18 );
            this.lblEndowFTM.TabIndex = 6;
            this.lblEndowFTM.Text = "E";
            this.lblEndowFTM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSealParFTM
            // 
            this.lblSealParFTM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSealParFTM.Location = new System.Drawing.Point( 2, 113 );
            this.lblSealParFTM.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblSealParFTM.Name = "lblSealParFTM";
            this.lblSealParFTM.Size = new System.Drawing.Size( 16, 18 );
            this.lblSealParFTM.TabIndex = 8;
            this.lblSealParFTM.Text = "P";
            this.lblSealParFTM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSealSpFTM
            // 
            this.lblSealSpFTM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSealSpFTM.Location = new System.Drawing.Point( 2, 135 );
            this.lblSealSpFTM.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblSealSpFTM.Name = "lblSealSpFTM";
            this.lblSealSpFTM.Size = new System.Drawing.Size( 16, 18 );
            this.lblSealSpFTM.TabIndex = 10;
            this.lblSealSpFTM.Text = "S";
            this.lblSealSpFTM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblBaptDataFTM
            // 
            this.lblBaptDataFTM.AutoEllipsis = true;
            this.lblBaptDataFTM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBaptDataFTM.Location = new System.Drawing.Point( 22, 25 );
            this.lblBaptDataFTM.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblBaptDataFTM.Name = "lblBaptDataFTM";
            this.lblBaptDataFTM.Size = new System.Drawing.Size( 175, 18 );
            this.lblBaptDataFTM.TabIndex = 1;
            this.lblBaptDataFTM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRollUpDataFTM
            // 
            this.lblRollUpDataFTM.AutoEllipsis = true;
            this.lblRollUpDataFTM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblRollUpDataFTM.Location = new System.Drawing.Point( 22, 2 );
            this.lblRollUpDataFTM.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblRollUpDataFTM.Name = "lblRollUpDataFTM";
            this.lblRollUpDataFTM.Size = new System.Drawing.Size( 175, 18 );
            this.lblRollUpDataFTM.TabIndex = 13;
            this.lblRollUpDataFTM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblConfDataFTM
            // 
            this.lblConfDataFTM.AutoEllipsis = true;
            this.lblConfDataFTM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblConfDataFTM.Location = new System.Drawing.Point( 22, 47 );
            this.lblConfDataFTM.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblConfDataFTM.Name = "lblConfDataFTM";
            this.lblConfDataFTM.Size = new System.Drawing.Size( 175, 18 );
            this.lblConfDataFTM.TabIndex = 3;
            this.lblConfDataFTM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInitDataFTM
            // 
            this.lblInitDataFTM.AutoEllipsis = true;
            this.lblInitDataFTM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblInitDataFTM.Location = new System.Drawing.Point( 22, 69 );
            this.lblInitDataFTM.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblInitDataFTM.Name = "lblInitDataFTM";
            this.lblInitDataFTM.Size = new System.Drawing.Size( 175, 18 );
            this.lblInitDataFTM.TabIndex = 5;
            this.lblInitDataFTM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblEndowDataFTM
            // 
            this.lblEndowDataFTM.AutoEllipsis = true;
            this.lblEndowDataFTM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblEndowDataFTM.Location = new System.Drawing.Point( 22, 91 );
            this.lblEndowDataFTM.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblEndowDataFTM.Name = "lblEndowDataFTM";
            this.lblEndowDataFTM.Size = new System.Drawing.Size( 175, 18 );
            this.lblEndowDataFTM.TabIndex = 7;
            this.lblEndowDataFTM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSealParDataFTM
            // 
            this.lblSealParDataFTM.AutoEllipsis = true;
            this.lblSealParDataFTM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSealParDataFTM.Location = new System.Drawing.Point( 22, 113 );
            this.lblSealParDataFTM.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblSealParDataFTM.Name = "lblSealParDataFTM";
            this.lblSealParDataFTM.Size = new System.Drawing.Size( 175, 18 );
            this.lblSealParDataFTM.TabIndex = 9;
            this.lblSealParDataFTM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSealSpDataFTM
            // 
            this.lblSealSpDataFTM.AutoEllipsis = true;
            this.lblSealSpDataFTM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSealSpDataFTM.Location = new System.Drawing.Point( 22, 135 );
            this.lblSealSpDataFTM.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblSealSpDataFTM.Name = "lblSealSpDataFTM";
            this.lblSealSpDataFTM.Size = new System.Drawing.Size( 175, 18 );
            this.lblSealSpDataFTM.TabIndex = 11;
            this.lblSealSpDataFTM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDivider
            // 
            this.lblDivider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDivider.Location = new System.Drawing.Point( 199, 0 );
            this.lblDivider.Margin = new System.Windows.Forms.Padding( 0 );
            this.lblDivider.Name = "lblDivider";
            this.panelLayout.SetRowSpan( this.lblDivider, 2 );
            this.lblDivider.Size = new System.Drawing.Size( 1, 175 );
            this.lblDivider.TabIndex = 2;
            // 
            // panelOrdinancesFS
            // 
            this.panelOrdinancesFS.AutoSize = true;
            this.panelOrdinancesFS.ColumnCount = 2;
            this.panelOrdinancesFS.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() );
            this.panelOrdinancesFS.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
            this.panelOrdinancesFS.Controls.Add( this.lblDividerFS, 0, 1 );
            this.panelOrdinancesFS.Controls.Add( this.lblBapFS, 0, 2 );
            this.panelOrdinancesFS.Controls.Add( this.lblRollUpFS, 0, 0 );
            this.panelOrdinancesFS.Controls.Add( this.lblConfFS, 0, 3 );
            this.panelOrdinancesFS.Controls.Add( this.lblInitFS, 0, 4 );
            this.panelOrdinancesFS.Controls.Add( this.lblEndowFS, 0, 5 );
            this.panelOrdinancesFS.Controls.Add( this.lblSealParFS, 0, 6 );
            this.panelOrdinancesFS.Controls.Add( this.lblSealSpFS, 0, 7 );
            this.panelOrdinancesFS.Controls.Add( this.lblBapDataFS, 1, 2 );
            this.panelOrdinancesFS.Controls.Add( this.lblRollUpDataFS, 1, 0 );
            this.panelOrdinancesFS.Controls.Add( this.lblConfDataFS, 1, 3 );
            this.panelOrdinancesFS.Controls.Add( this.lblInitDataFS, 1, 4 );
            this.panelOrdinancesFS.Controls.Add( this.lblEndowDataFS, 1, 5 );
            this.panelOrdinancesFS.Controls.Add( this.lblSealParDataFS, 1, 6 );
            this.panelOrdinancesFS.Controls.Add( this.lblSealSpDataFS, 1, 7 );
            this.panelOrdinancesFS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelOrdinancesFS.Location = new System.Drawing.Point( 200, 20 );
            this.panelOrdinancesFS.Margin = new System.Windows.Forms.Padding( 0 );
            this.panelOrdinancesFS.Name = "panelOrdinancesFS";
            this.panelOrdinancesFS.RowCount = 8;
            this.panelOrdinancesFS.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.panelOrdinancesFS.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 1F ) );
            this.panelOrdinancesFS.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.panelOrdinancesFS.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.panelOrdinancesFS.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.panelOrdinancesFS.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.panelOrdinancesFS.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.panelOrdinancesFS.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.panelOrdinancesFS.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 20F ) );
            this.panelOrdinancesFS.Size = new System.Drawing.Size( 200, 155 );
            this.panelOrdinancesFS.TabIndex = 4;
            // 
            // lblDividerFS
            // 
            this.panelOrdinancesFS.SetColumnSpan( this.lblDividerFS, 2 );
            this.lblDividerFS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDividerFS.Location = new System.Drawing.Point( 0, 22 );
            this.lblDividerFS.Margin = new System.Windows.Forms.Padding( 0 );
            this.lblDividerFS.Name = "lblDividerFS";
            this.lblDividerFS.Size = new System.Drawing.Size( 200, 1 );
            this.lblDividerFS.TabIndex = 14;
            // 
            // lblBapFS
            // 
            this.lblBapFS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBapFS.Location = new System.Drawing.Point( 2, 25 );
            this.lblBapFS.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblBapFS.Name = "lblBapFS";
            this.lblBapFS.Size = new System.Drawing.Size( 16, 18 );
            this.lblBapFS.TabIndex = 0;
            this.lblBapFS.Text = "B";
            this.lblBapFS.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblRollUpFS
            // 
            this.lblRollUpFS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblRollUpFS.Location = new System.Drawing.Point( 2, 2 );
            this.lblRollUpFS.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblRollUpFS.Name = "lblRollUpFS";
            this.lblRollUpFS.Size = new System.Drawing.Size( 16, 18 );
            this.lblRollUpFS.TabIndex = 12;
            this.lblRollUpFS.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblConfFS
            // 
            this.lblConfFS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblConfFS.Location = new System.Drawing.Point( 2, 47 );
            this.lblConfFS.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblConfFS.Name = "lblConfFS";
            this.lblConfFS.Size = new System.Drawing.Size( 16, 18 );
            this.lblConfFS.TabIndex = 2;
            this.lblConfFS.Text = "C";
            this.lblConfFS.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblInitFS
            // 
            this.lblInitFS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblInitFS.Location = new System.Drawing.Point( 2, 69 );
            this.lblInitFS.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblInitFS.Name = "lblInitFS";
            this.lblInitFS.Size = new System.Drawing.Size( 16, 18 );
            this.lblInitFS.TabIndex = 4;
            this.lblInitFS.Text = "I";
            this.lblInitFS.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblEndowFS
            // 
            this.lblEndowFS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblEndowFS.Location = new System.Drawing.Point( 2, 91 );
            this.lblEndowFS.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblEndowFS.Name = "lblEndowFS";
            this.lblEndowFS.Size = new System.Drawing.Size( 16, 18 );
            this.lblEndowFS.TabIndex = 6;
            this.lblEndowFS.Text = "E";
            this.lblEndowFS.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSealParFS
            // 
            this.lblSealParFS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSealParFS.Location = new System.Drawing.Point( 2, 113 );
            this.lblSealParFS.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblSealParFS.Name = "lblSealParFS";
            this.lblSealParFS.Size = new System.Drawing.Size( 16, 18 );
            this.lblSealParFS.TabIndex = 8;
            this.lblSealParFS.Text = "P";
            this.lblSealParFS.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSealSpFS
            // 
            this.lblSealSpFS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSealSpFS.Location = new System.Drawing.Point( 2, 135 );
            this.lblSealSpFS.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblSealSpFS.Name = "lblSealSpFS";
            this.lblSealSpFS.Size = new System.Drawing.Size( 16, 18 );
            this.lblSealSpFS.TabIndex = 10;
            this.lblSealSpFS.Text = "S";
            this.lblSealSpFS.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblBapDataFS
            // 
            this.lblBapDataFS.AutoEllipsis = true;
            this.lblBapDataFS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBapDataFS.Location = new System.Drawing.Point( 22, 25 );
            this.lblBapDataFS.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblBapDataFS.Name = "lblBapDataFS";
            this.lblBapDataFS.Size = new System.Drawing.Size( 176, 18 );
            this.lblBapDataFS.TabIndex = 1;
            this.lblBapDataFS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRollUpDataFS
            // 
            this.lblRollUpDataFS.AutoEllipsis = true;
            this.lblRollUpDataFS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblRollUpDataFS.Location = new System.Drawing.Point( 22, 2 );
            this.lblRollUpDataFS.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblRollUpDataFS.Name = "lblRollUpDataFS";
            this.lblRollUpDataFS.Size = new System.Drawing.Size( 176, 18 );
            this.lblRollUpDataFS.TabIndex = 13;
            this.lblRollUpDataFS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblConfDataFS
            // 
            this.lblConfDataFS.AutoEllipsis = true;
            this.lblConfDataFS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblConfDataFS.Location = new System.Drawing.Point( 22, 47 );
            this.lblConfDataFS.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblConfDataFS.Name = "lblConfDataFS";
            this.lblConfDataFS.Size = new System.Drawing.Size( 176, 18 );
            this.lblConfDataFS.TabIndex = 3;
            this.lblConfDataFS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInitDataFS
            // 
            this.lblInitDataFS.AutoEllipsis = true;
            this.lblInitDataFS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblInitDataFS.Location = new System.Drawing.Point( 22, 69 );
            this.lblInitDataFS.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblInitDataFS.Name = "lblInitDataFS";
            this.lblInitDataFS.Size = new System.Drawing.Size( 176, 18 );
            this.lblInitDataFS.TabIndex = 5;
            this.lblInitDataFS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblEndowDataFS
            // 
            this.lblEndowDataFS.AutoEllipsis = true;
            this.lblEndowDataFS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblEndowDataFS.Location = new System.Drawing.Point( 22, 91 );
            this.lblEndowDataFS.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblEndowDataFS.Name = "lblEndowDataFS";
            this.lblEndowDataFS.Size = new System.Drawing.Size( 176, 18 );
            this.lblEndowDataFS.TabIndex = 7;
            this.lblEndowDataFS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSealParDataFS
            // 
            this.lblSealParDataFS.AutoEllipsis = true;
            this.lblSealParDataFS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSealParDataFS.Location = new System.Drawing.Point( 22, 113 );
            this.lblSealParDataFS.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblSealParDataFS.Name = "lblSealParDataFS";
            this.lblSealParDataFS.Size = new System.Drawing.Size( 176, 18 );
            this.lblSealParDataFS.TabIndex = 9;
            this.lblSealParDataFS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSealSpDataFS
            // 
            this.lblSealSpDataFS.AutoEllipsis = true;
            this.lblSealSpDataFS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSealSpDataFS.Location = new System.Drawing.Point( 22, 135 );
            this.lblSealSpDataFS.Margin = new System.Windows.Forms.Padding( 2 );
            this.lblSealSpDataFS.Name = "lblSealSpDataFS";
            this.lblSealSpDataFS.Size = new System.Drawing.Size( 176, 18 );
            this.lblSealSpDataFS.TabIndex = 11;
            this.lblSealSpDataFS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDivider2
            // 
            this.panelLayout.SetColumnSpan( this.lblDivider2, 3 );
            this.lblDivider2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDivider2.Location = new System.Drawing.Point( 0, 175 );
            this.lblDivider2.Margin = new System.Windows.Forms.Padding( 0 );
            this.lblDivider2.Name = "lblDivider2";
            this.lblDivider2.Size = new System.Drawing.Size( 400, 1 );
            this.lblDivider2.TabIndex = 6;
            // 
            // panelButtons
            // 
            this.panelLayout.SetColumnSpan( this.panelButtons, 3 );
            this.panelButtons.Controls.Add( this.btnUpdateOrdinances );
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelButtons.Location = new System.Drawing.Point( 0, 176 );
            this.panelButtons.Margin = new System.Windows.Forms.Padding( 0 );
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size( 400, 32 );
            this.panelButtons.TabIndex = 5;
            // 
            // btnUpdateOrdinances
            // 
            this.btnUpdateOrdinances.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnUpdateOrdinances.Location = new System.Drawing.Point( 100, 4 );
            this.btnUpdateOrdinances.Name = "btnUpdateOrdinances";
            this.btnUpdateOrdinances.Size = new System.Drawing.Size( 200, 25 );
            this.btnUpdateOrdinances.TabIndex = 0;
            this.btnUpdateOrdinances.Text = "&Update Ordinances...";
            this.btnUpdateOrdinances.UseVisualStyleBackColor = true;
            this.btnUpdateOrdinances.Click += new System.EventHandler( this.btnUpdateOrdinances_Click );
            // 
            // LDSOrdinanceComparePopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size( 400, 208 );
            this.Controls.Add( this.panel1 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximumSize = new System.Drawing.Size( 600, 208 );
            this.MinimumSize = new System.Drawing.Size( 200, 208 );
            this.Name = "LDSOrdinanceComparePopup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.LDSOrdinanceComparePopup_FormClosing );
            this.MouseMove += new System.Windows.Forms.MouseEventHandler( this.LDSOrdinanceComparePopup_MouseMove );
            this.panel1.ResumeLayout( false );
            this.panelLayout.ResumeLayout( false );
            this.panelLayout.PerformLayout();
            this.panelOrdinancesFTM.ResumeLayout( false );
            this.panelOrdinancesFS.ResumeLayout( false );
            this.panelButtons.ResumeLayout( false );
            this.ResumeLayout( false );

        }

        #endregion
        private CaptionPanel panel1;
        private System.Windows.Forms.TableLayoutPanel panelLayout;
        private System.Windows.Forms.TableLayoutPanel panelOrdinancesFTM;
        private System.Windows.Forms.Label lblFTM;
        private System.Windows.Forms.Label lblBapFTM;
        private System.Windows.Forms.Label lblConfFTM;
        private System.Windows.Forms.Label lblInitFTM;
        private System.Windows.Forms.Label lblEndowFTM;
        private System.Windows.Forms.Label lblSealParFTM;
        private System.Windows.Forms.Label lblSealSpFTM;
        private System.Windows.Forms.Label lblBaptDataFTM;
        private System.Windows.Forms.Label lblConfDataFTM;
        private System.Windows.Forms.Label lblInitDataFTM;
        private System.Windows.Forms.Label lblEndowDataFTM;
        private System.Windows.Forms.Label lblSealParDataFTM;
        private System.Windows.Forms.Label lblSealSpDataFTM;
        private System.Windows.Forms.TableLayoutPanel panelOrdinancesFS;
        private System.Windows.Forms.Label lblFS;
        private System.Windows.Forms.Label lblBapFS;
        private System.Windows.Forms.Label lblConfFS;
        private System.Windows.Forms.Label lblInitFS;
        private System.Windows.Forms.Label lblEndowFS;
        private System.Windows.Forms.Label lblSealParFS;
        private System.Windows.Forms.Label lblSealSpFS;
        private System.Windows.Forms.Label lblBapDataFS;
        private System.Windows.Forms.Label lblConfDataFS;
        private System.Windows.Forms.Label lblInitDataFS;
        private System.Windows.Forms.Label lblEndowDataFS;
        private System.Windows.Forms.Label lblSealParDataFS;
        private System.Windows.Forms.Label lblSealSpDataFS;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button btnUpdateOrdinances;
        private System.Windows.Forms.Label lblDivider;
        private System.Windows.Forms.Label lblDivider2;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label lblDividerFTM;
        private System.Windows.Forms.Label lblRollUpFTM;
        private System.Windows.Forms.Label lblRollUpDataFTM;
        private System.Windows.Forms.Label lblDividerFS;
        private System.Windows.Forms.Label lblRollUpFS;
        private System.Windows.Forms.Label lblRollUpDataFS;


    }
}
