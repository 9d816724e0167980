/*
 * Holds no behaviour of its own; MessagePumper creates one, places it on the main form and posts
 * calls through its BeginInvoke so that they run later on that form's thread.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Views.Controls
{
    [ToolboxItem(false)]
    public class MessagePump : UserControl
    {
        private System.ComponentModel.IContainer components;

        public MessagePump()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessagePump));
            this.SuspendLayout();
            // 
            // MessagePump
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MessagePump";
            this.ResumeLayout(false);

        }
    }
}
