/*
 * Code-behind for the WPF view that AlphaMediaPlayerWpf hosts. It only builds its markup-defined
 * content; the host supplies the view model as DataContext.
 */
namespace FTM.Media.Views
{
    using System.Windows;
    using System.Windows.Threading;
    using Data;
    using FTM.Shared;
    using TaldaTor.Shared.Interfaces;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using FTM.Shared.AlbumWalk;
    using FTM.Shared.AlbumWalk.Interfaces;
    using System.Windows.Controls;

    /// <summary>
    /// Simple WPF media player view.
    /// </summary>
    public partial class AlphaMediaPlayerWpfView : UserControl
    {


        #region Constructors

        public AlphaMediaPlayerWpfView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
