namespace FTM.UI.Common {
    partial class DividerLine {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }
    }
}
