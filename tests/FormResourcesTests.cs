using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Forms and controls whose InitializeComponent reads a ComponentResourceManager: each one's
    /// resources are embedded under the name the code asks for, and the ones made without arguments build.
    /// </summary>
    public class FormResourcesTests
    {
        [Theory]
        [InlineData(typeof(FTM.Media.Views.CopyAndCategorizeView))]
        [InlineData(typeof(FTM.Media.Views.MediaDetailsAlbumWalkTranscriptView))]
        [InlineData(typeof(FTM.UI.PublishModule.PublishDetailsEditMediaErrorsReportView))]
        [InlineData(typeof(FTM.UI.PublishModule.Views.Controls.LineView))]
        [InlineData(typeof(FTM.UI.PublishModule.Views.Controls.MessagePump))]
        [InlineData(typeof(FTM.UI.PlanModule.BulkDownloadProgressDialog))]
        [InlineData(typeof(FTM.UI.PlanModule.BulkUploadProgressDialog))]
        [InlineData(typeof(FTM.Shared.UpdateDialog))]
        [InlineData(typeof(WebServiceProxies.HiddenBrowserView))]
        [InlineData(typeof(WebServiceProxies.ValidateForm))]
        public void FormResourcesAreEmbeddedUnderTheNameTheCodeAsks(Type formType)
        {
            Assert.Contains(formType.FullName + ".resources", formType.Assembly.GetManifestResourceNames());
            if (formType.GetConstructor(Type.EmptyTypes) != null)
            {
                using (var control = (Control)Activator.CreateInstance(formType))
                    Assert.NotNull(control.Name);
            }
        }
    }
}
