namespace FTM.Sources.Views.Templates
{
    using System.ComponentModel;

    /// <summary>
    /// Shows properties of the "G2.8 Online database" source template.
    /// </summary>
    [ToolboxItem(false)]
    internal partial class G2_8_OnlineDatabaseSourceView : SourceView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="G2_8_OnlineDatabaseSourceView"/> class.
        /// </summary>
        public G2_8_OnlineDatabaseSourceView()
        {
            // InitializeComponent sets the binding source's DataMember to
            // "G2_8_OnlineDatabaseSource" and binds four boxes; renaming that member or its
            // properties breaks binding.
            this.InitializeComponent();
        }
    }
}
