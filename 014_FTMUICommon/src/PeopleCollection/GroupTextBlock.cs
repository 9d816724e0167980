/*
 * Shows a list of TextLine entries in a WPF TextBlock. Each entry becomes a run followed by a
 * space, wrapped in Bold when flagged. Assigning Texts calls DrawText through the property-changed
 * callback, which rebuilds all inlines.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace FTM.UI.Common.PeopleCollection
{
    public class TextLine
    {
        public TextLine(string text, bool isBold = false)
        {
            Text = text;
            IsBold = isBold;
        }

        public string Text { get; private set; }

        public bool IsBold { get; private set; }
    }

    public class GroupTextBlock : TextBlock
    {
        /// <summary>
        /// The callback fires only when a different value is assigned. Adding to the existing list
        /// leaves the display stale until DrawText is called or a new list is set.
        /// </summary>
        public static readonly DependencyProperty TextsProperty = DependencyProperty.Register("Texts",
            typeof(List<TextLine>), typeof(GroupTextBlock),
            new PropertyMetadata((o, e) =>
            {
                ((GroupTextBlock)o).DrawText();
            }));

        public List<TextLine> Texts
        {
            get { return (List<TextLine>)GetValue(TextsProperty); }
            set { SetValue(TextsProperty, value); }
        }

        public void DrawText()
        {
            Inlines.Clear();
            if (Texts != null)
            {
                foreach (TextLine text in Texts)
                {
                    // Each run gets a trailing space, so ("Smith", bold) then ("family") shows a
                    // bold "Smith " followed by "family ".
                    Run run = new Run(text.Text + " ");
                    if (text.IsBold)
                    {
                        Inlines.Add(new Bold(run));
                    }
                    else
                    {
                        Inlines.Add(run);
                    }
                }
            }
        }
    }
}
