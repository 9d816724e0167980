/*
 * A SourceView whose constructor builds ten labelled text boxes, each bound to one property of its
 * binding source.
 */
namespace FTM.Sources.Views.Templates {
    [System.ComponentModel.ToolboxItem(false)]
    partial class G6_10_OnlineImageSourceView:SourceView {
        public G6_10_OnlineImageSourceView() { InitializeComponent(); }
    }
}
