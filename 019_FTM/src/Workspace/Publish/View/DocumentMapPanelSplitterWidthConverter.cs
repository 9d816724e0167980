using System;
using System.Windows;
using System.Windows.Data;

namespace FTM.Workspace.Publish.View
{

    /// <summary>
    /// Turns the show flag into the document map column width and remembers a user-resized width
    /// between hiding and showing.
    /// </summary>
    public class DocumentMapPanelSplitterWidthConverter : System.Windows.Data.IValueConverter
    {
        internal PagesViewer Parent { get; set; }

        /// <summary>
        /// Guides the call to update the view when showing or hiding the document 
        /// map panel (<see cref="PagesViewer.ShowDocumentMap"/>) using the specified 
        /// value. It sets the width of the document map panel accordingly.
        /// </summary>
        /// <param name="value">Value from which we get information about showing or hiding the document map panel.</param>
        /// <returns>
        /// The value of type <see cref="System.Windows.GridLength"/> representing the width of the document map panel.
        /// </returns>
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            GridLength? gl = null;
            if ( value is bool )
            {
                var flag = (bool)value;
                // Shown gives Auto and hidden gives 0; a value that is not a bool also gives 0.
                gl = flag ? GridLength.Auto : new GridLength( 0 );

                if ( Parent != null )
                {
                    if ( flag )
                        Parent.documentMapPanelColumn.Width = Parent.DocumentMapPanelWidth;
                    else
                    {
                        // The current width is saved before the column collapses. Saving after
                        // zeroing would store 0 and lose the user's size.
                        Parent.DocumentMapPanelWidth = Parent.documentMapPanelColumn.Width;
                        Parent.documentMapPanelColumn.Width = new GridLength( 0 );
                    }
                }
            }

            return gl.HasValue ? gl.GetValueOrDefault() : new GridLength( 0 );
        }


        /// <summary>
        /// Called after width of document map panel has been set so that we can read 
        /// and save how user wants the panel to be displayed. It saves the width of 
        /// the panel locally in <see cref="PagesViewer.DocumentMapPanelWidth"/> so that 
        /// it is reused afterwards when document map panel is displayed.
        /// </summary>
        /// <param name="value">Updated GridLength representing the width of the document map panel.</param>
        /// <returns>
        /// The checked state of the document map toggle button.
        /// </returns>
        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            if ( Parent != null )
            {
                if ( value is GridLength )
                {
                    // The width is read from the column itself, not from the passed value.
                    Parent.DocumentMapPanelWidth = Parent.documentMapPanelColumn.Width;
                }
            }

            // The toggle's own state is returned so the bound flag is left as it is.
            return Parent.documentMapToggleButton.IsChecked;
        }
    }
}
