namespace FTM.Sources.Views.Templates
{
    using System.ComponentModel;

    /// <summary>
    /// Shows properties of the "G2.9 Archived in-house" source template.
    /// </summary>
    [ToolboxItem(false)]
    internal partial class G2_9_ArchivedInHouseView : SourceView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="G2_9_ArchivedInHouseView"/> class.
        /// </summary>
        public G2_9_ArchivedInHouseView()
        {
            // InitializeComponent sets DataMember to "G2_9_ArchivedInHouse" and binds Organization
            // and Collection; both names must match the data source exactly.
            this.InitializeComponent();
        }
    }
}
