using System.Windows.Forms;

namespace FTM.UI.Common
{
    partial class IEBrowserView
    {
        private System.ComponentModel.IContainer components;
        private MyWebBrowser webBrowser1;
        private WaitControl ctlWait;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IEBrowserView));
            this.webBrowser1 = new MyWebBrowser();
            this.ctlWait = new WaitControl();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            resources.ApplyResources(this.webBrowser1, "webBrowser1");
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Navigated += new WebBrowserNavigatedEventHandler(this.webBrowser1_Navigated);
            this.webBrowser1.ProgressChanged += new WebBrowserProgressChangedEventHandler(this.webBrowser1_ProgressChanged);
            this.webBrowser1.Navigating += new WebBrowserNavigatingEventHandler(this.webBrowser1_Navigating);
            this.webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            // 
            // ctlWait
            // 
            this.ctlWait.AutoValidate = AutoValidate.Disable;
            this.ctlWait.BackColor = System.Drawing.Color.Transparent;
            this.ctlWait.CausesValidation = false;
            resources.ApplyResources(this.ctlWait, "ctlWait");
            this.ctlWait.MinimumSize = new System.Drawing.Size(20, 20);
            this.ctlWait.Name = "ctlWait";
            // 
            // IEBrowserView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.ctlWait);
            this.Name = "IEBrowserView";
            this.ResumeLayout(false);
        }
    }
}
