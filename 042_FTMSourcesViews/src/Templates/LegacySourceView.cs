using System.Windows.Forms;

namespace FTM.Sources.Views.Templates
{
    using System.ComponentModel;

    using FTM.Shared.Controls;

    /// <summary>
    /// Represents a view of a Legacy source.
    /// </summary>
    [ToolboxItem(false)]
    public partial class LegacySourceView : SourceView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LegacySourceView"/> class.
        /// </summary>
        public LegacySourceView()
        {
            // Label text, positions and sizes come from the resources for LegacySourceView rather
            // than being set in code.
            this.InitializeComponent();
        }

        /// <summary>
        /// Disposes the view and all its child components.
        /// </summary>
        /// <param name="disposing">
        /// <para><b>true</b> to release both managed and unmanaged resources;</para>
        /// <para><b>false</b> to release only unmanaged resources.</para>
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // components is declared in the designer part and owns the five HintTextBoxes created
            // with it.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            // Runs on every path, including the finalizer path.
            base.Dispose(disposing);
        }
    }
}
