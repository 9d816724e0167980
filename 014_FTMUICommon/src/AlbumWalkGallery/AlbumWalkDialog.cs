using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using FTM.Shared;

namespace FTM.UI.Common.AlbumWalkGallery
{
    /// <summary>
    /// The album-walk gallery: the list of albums and stories of its AlbumWalkDialogViewModel
    /// (DataContext); OK closes it with the selected item.
    /// </summary>
    public class AlbumWalkDialog : Window
    {
        public AlbumWalkDialog()
        {
            Title = GlobalStrings.Download;
            Width = 480;
            Height = 400;
            ShowInTaskbar = false;

            var list = new ListBox { Margin = new Thickness(8) };
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("GalleryItems"));
            list.SetBinding(ListBox.SelectedItemProperty, new Binding("SelectedGalleryItem") { Mode = BindingMode.TwoWay });

            var ok = new Button { Content = GlobalStrings.OK, IsDefault = true, Width = 80, Margin = new Thickness(4) };
            ok.Click += (s, e) => DialogResult = true;
            var cancel = new Button { Content = GlobalStrings.Cancel, IsCancel = true, Width = 80, Margin = new Thickness(4) };

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(4) };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            var root = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            root.Children.Add(buttons);
            root.Children.Add(list);
            Content = root;
        }
    }
}
