/*
 * Builds a SourceView that edits seven G5_9_ChurchCertificateSource fields through bound hint text
 * boxes.
 */
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Sources.Views;

namespace FTM.Sources.Views.Templates
{
    [ToolboxItem(false)]
    internal partial class G5_9_ChurchCertificateSourceView : SourceView
    {
        public G5_9_ChurchCertificateSourceView()
        {
            // Creates, lays out and binds the seven label and text box pairs.
            InitializeComponent();
        }
    }
}
