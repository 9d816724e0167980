namespace FTM.UI.PublishModule
{
    using System;
    using System.Windows.Controls;
    using FTM.Reports;
    using FTM.UI.PublishModule.ReportsWPF;
    using FTM.UI.PublishModule.Views.Controls;
    using FTM.Workspace.Publish.View;

    public class PublishDetailsPreviewViewWPF : System.Windows.Forms.UserControl, IPreviewViewWPF
    {
        private System.ComponentModel.IContainer components = null;
        private PreviewViewWPFPresenter _presenter;
        private System.Windows.Forms.Integration.ElementHost wpfPreviewHost;

        public int CurrentPageIndex { get; private set; }

        public PublishDetailsPreviewViewWPF()
        {
            InitializeComponent();

            var pagesViewer = new PagesViewer();
            pagesViewer.SetBinding(PagesViewer.HeaderRowBackgroundProperty, new System.Windows.Data.Binding
            {
                Source = FtmWpfStyles.Instance,
                Path = new System.Windows.PropertyPath("ControlColor")
            });
            pagesViewer.SetBinding(PagesViewer.BorderBrushProperty, new System.Windows.Data.Binding
            {
                Source = FtmWpfStyles.Instance,
                Path = new System.Windows.PropertyPath("ControlDarkDarkColor")
            });
            pagesViewer.OnUriDblClicked += (s, uri) =>
            {
                var personId = FTM.Shared.PersonFormatUtilities.FormatExtras.PersonIdFromHyperlink(uri);
                if (personId != null)
                {
                    var person = Presenter.DataManager.People.Get(personId.Value);
                    if (person != null)
                        FTM.UI.PublishModule.Views.Controls.MessagePumper.EditPerson(Presenter?.WorkItem, person);
                    return;
                }
                var relationshipId = FTM.Shared.PersonFormatUtilities.FormatExtras.RelationshipIdFromHyperlink(uri);
                if (relationshipId != null)
                {
                    var relationship = Presenter.DataManager.Relationships.Get(relationshipId.Value);
                    if (relationship != null)
                        FTM.UI.PublishModule.Views.Controls.MessagePumper.EditRelationship(Presenter?.WorkItem, relationship);
                }
            };

#pragma warning disable CA1806
            System.ComponentModel.DependencyPropertyDescriptor.FromProperty(PagesViewer.SelectedPageIndexProperty, typeof(PagesViewer))?.AddValueChanged(pagesViewer, OnCurrentPageIndexChanged);
#pragma warning restore CA1806

            var border = new System.Windows.Controls.Border
            {
                Child = pagesViewer,
                BorderThickness = new System.Windows.Thickness(1, 0, 1, 1)
            };
            border.SetBinding(System.Windows.Controls.Border.BorderBrushProperty, new System.Windows.Data.Binding
            {
                Source = FtmWpfStyles.Instance,
                Path = new System.Windows.PropertyPath("ControlDarkDarkColor")
            });
            wpfPreviewHost.Child = border;
        }

        void OnCurrentPageIndexChanged(object sender, EventArgs e)
        {
            CurrentPageIndex = PagesViewer?.SelectedPageIndex ?? -1;
            Presenter.OnCurrentPageIndexChanged(CurrentPageIndex);
        }

        [Microsoft.Practices.ObjectBuilder.CreateNew]
        public PreviewViewWPFPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
                OnPresenterCreated();
            }
            get
            {
                return _presenter;
            }
        }

        void OnPresenterCreated()
        {
            PagesViewer.ContextMenu = CreateContextMenu(Presenter);
        }

        PagesViewer PagesViewer => (wpfPreviewHost.Child as System.Windows.Controls.Decorator)?.Child as PagesViewer;

        public void SetReportPaginator(ReportPaginator paginator)
        {
            var viewer = PagesViewer;
            if (viewer == null)
                return;
            viewer.PagesSource = paginator;
        }

        static ContextMenu CreateContextMenu(PreviewViewWPFPresenter presenter)
        {
            var menu = new System.Windows.Controls.ContextMenu();
            AddItemToMenu(FTM.Shared.GlobalStrings.Report_ContextMenu_Print, () => System.Windows.Visibility.Visible, presenter.OnPrint);
            menu.Items.Add(new Separator());

            Func<ExportFeatures, Func<System.Windows.Visibility>> mapper = feature => () =>
                presenter.ExportFeatures.HasFlag(feature)
                    ? System.Windows.Visibility.Visible
                    : System.Windows.Visibility.Collapsed;

            AddItemToMenu(FTM.Shared.GlobalStrings.Report_ContextMenu_SendPdf,
                mapper(ExportFeatures.PDF),
                () => presenter.OnShareAsPdf(PostExportAction.Send));

            AddItemToMenu(FTM.Shared.GlobalStrings.Report_ContextMenu_SendCsv,
                mapper(ExportFeatures.CSV),
                () => presenter.OnShareAsCsv(PostExportAction.Send));

            AddItemToMenu(FTM.Shared.GlobalStrings.Report_ContextMenu_SendDocx,
              mapper(ExportFeatures.DocX),
              () => presenter.OnShareAsRtf(PostExportAction.Send));

            AddItemToMenu(FTM.Shared.GlobalStrings.Report_ContextMenu_SendImage,
              mapper(ExportFeatures.Image),
              () => presenter.OnShareAsImage(PostExportAction.Send));

            menu.Items.Add(new Separator());

            AddItemToMenu(FTM.Shared.GlobalStrings.Report_ContextMenu_ExportPdf,
                mapper(ExportFeatures.PDF),
                () => presenter.OnShareAsPdf(PostExportAction.Open));

            AddItemToMenu(FTM.Shared.GlobalStrings.Report_ContextMenu_ExportCsv,
                mapper(ExportFeatures.CSV),
                () => presenter.OnShareAsCsv(PostExportAction.Open));

            AddItemToMenu(FTM.Shared.GlobalStrings.Report_ContextMenu_ExportDocx,
               mapper(ExportFeatures.DocX),
               () => presenter.OnShareAsRtf(PostExportAction.Open));

            AddItemToMenu(FTM.Shared.GlobalStrings.Report_ContextMenu_ExportHtml,
               mapper(ExportFeatures.HTML),
              () => presenter.OnShareAsHtml(PostExportAction.Open));

            AddItemToMenu(FTM.Shared.GlobalStrings.Report_ContextMenu_ExportImage,
              mapper(ExportFeatures.Image),
              () => presenter.OnShareAsImage(PostExportAction.Open));

            return menu;

            void AddItemToMenu(string textKey, Func<System.Windows.Visibility> checkVisibilityFunc, Action action)
            {
                var item = new System.Windows.Controls.MenuItem { Header = FTM.Themes.Localized.Get(textKey) };
                item.Click += (s, args) => action();
                menu.Opened += (s, args) => item.Visibility = checkVisibilityFunc();
                menu.Items.Add(item);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.wpfPreviewHost = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // wpfPreviewHost
            // 
            this.wpfPreviewHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wpfPreviewHost.Location = new System.Drawing.Point(0, 0);
            this.wpfPreviewHost.Margin = new System.Windows.Forms.Padding(0);
            this.wpfPreviewHost.Name = "wpfPreviewHost";
            this.wpfPreviewHost.Size = new System.Drawing.Size(150, 150);
            this.wpfPreviewHost.TabIndex = 0;
            this.wpfPreviewHost.Text = "elementHost1";
            this.wpfPreviewHost.Child = null;
            // 
            // PublishDetailsPreviewViewWPF
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wpfPreviewHost);
            this.Name = "PublishDetailsPreviewViewWPF";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
