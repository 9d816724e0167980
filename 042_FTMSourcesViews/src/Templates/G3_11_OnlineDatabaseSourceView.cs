namespace FTM.Sources.Views.Templates
{
    using System.ComponentModel;

    /// <summary>
    /// Shows properties of the "G3.11 Online database" source template.
    /// </summary>
    [ToolboxItem(false)]
    internal partial class G3_11_OnlineDatabaseSource : SourceView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="G3_11_OnlineDatabaseSource"/> class.
        /// </summary>
        public G3_11_OnlineDatabaseSource()
        {
            // InitializeComponent sets DataMember to "G3_11_OnlineDatabaseSource" and sets
            // LabelWidth to 108, the shared left edge of all six text boxes.
            this.InitializeComponent();
        }
    }
}
