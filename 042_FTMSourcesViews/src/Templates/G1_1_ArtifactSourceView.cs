namespace FTM.Sources.Views.Templates
{
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Provides a default user interface for the <see cref="G1_1_ArtifactSourceController"/> class.
    /// </summary>
    [ToolboxItem(false)]
    internal partial class G1_1_ArtifactSourceView : SourceView
    {
        #region Constructors

        /// <remarks/>
        public G1_1_ArtifactSourceView()
        {
            // InitializeComponent creates the bound text boxes and sets the binding source's
            // DataMember to "G1_1_ArtifactSource"; each field binds by property name, so renamed
            // record properties break binding.
            this.InitializeComponent();
        }

        #endregion
    }
}
