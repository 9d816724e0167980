namespace FTM.Sources.Views.Templates
{
    using System.ComponentModel;

    /// <summary>
    /// Shows properties of the "G3.10 Cemetery abstract card file" source template.
    /// </summary>
    [ToolboxItem(false)]
    internal partial class G3_10_CemeteryAbstractCardFileSourceView : SourceView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="G3_10_CemeteryAbstractCardFileSourceView"/> class.
        /// </summary>
        public G3_10_CemeteryAbstractCardFileSourceView()
        {
            // InitializeComponent sets DataMember to "G3_10_CemeteryAbstractCardFileSource"; its
            // FileTitle and CreationDate bindings fail if those property names change.
            this.InitializeComponent();
        }
    }
}
