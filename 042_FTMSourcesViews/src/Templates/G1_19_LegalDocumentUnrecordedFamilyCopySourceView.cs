namespace FTM.Sources.Views.Templates
{
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Provides a default user interface for the <see cref="G1_19_LegalDocumentUnrecordedFamilyCopySourceController"/> class.
    /// </summary>
    [ToolboxItem(false)]
    internal partial class G1_19_LegalDocumentUnrecordedFamilyCopySourceView : SourceView
    {
        #region Constructors

        /// <remarks/>
        public G1_19_LegalDocumentUnrecordedFamilyCopySourceView()
        {
            // InitializeComponent binds seven text boxes by property name under DataMember
            // "G1_19_LegalDocumentUnrecordedFamilyCopySource"; labels take even tab indexes and
            // their boxes the next odd one, so mnemonics focus the matching field.
            this.InitializeComponent();
        }

        #endregion
    }
}
