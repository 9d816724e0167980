using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace FTM.UI.TreeSharingModule.Controls.StatsPopup
{
    /// <summary>
    /// The stats drop-down's content: one row per count, a label and the view model's value bound
    /// to it.
    /// </summary>
    public abstract class StatsView : UserControl
    {
        protected StatsView(string title, params (string Label, string Property)[] rows)
        {
            var grid = new Grid { Margin = new Thickness(8) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var header = new TextBlock { Text = title, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 6) };
            Grid.SetColumnSpan(header, 2);
            grid.Children.Add(header);
            for (int i = 0; i < rows.Length; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var label = new TextBlock { Text = rows[i].Label, Margin = new Thickness(0, 2, 12, 2) };
                Grid.SetRow(label, i + 1);
                var value = new TextBlock { Margin = new Thickness(0, 2, 0, 2), HorizontalAlignment = HorizontalAlignment.Right };
                value.SetBinding(TextBlock.TextProperty, new Binding(rows[i].Property));
                Grid.SetRow(value, i + 1);
                Grid.SetColumn(value, 1);
                grid.Children.Add(label);
                grid.Children.Add(value);
            }
            Content = grid;
            Background = System.Windows.SystemColors.WindowBrush;
        }
    }
}
