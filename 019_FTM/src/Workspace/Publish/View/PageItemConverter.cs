/*
 * Binding converter that turns a PageInfo into PageDrawData for drawing and, as a multi-value
 * converter, gives the width or height of a page's container from the owning viewer. Parent must
 * be set before these conversions run, since they read its PagesSource; both ConvertBack overloads
 * throw NotSupportedException.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace FTM.Workspace.Publish.View
{
    public class PageItemConverter : IValueConverter, IMultiValueConverter
    {
        internal PagesViewer Parent { get; set; }

        /// <summary>
        /// Sets up the <see cref="PageInfo"/> to draw itself
        /// </summary>
        /// <param name="value">Provides the <see cref="PageInfo"/></param>
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // Only the "drawData" parameter converts; any other parameter passes the value through
            // unchanged. Returning UnsetValue while the viewer has no source makes WPF use the
            // binding's fallback or default value.
            if( parameter is string s && s == "drawData" )
            {
                if( Parent.PagesSource == null) return DependencyProperty.UnsetValue;
                if( !( value is PageInfo pi ) )
                    return null;
                return new PageDrawData( Parent.PagesSource, pi );
            }

            return value;
        }

        public object Convert( object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            if( parameter is string s )
                switch( s )
                {
                    case "container_width":
                        if( Parent.PagesSource == null ) return DependencyProperty.UnsetValue;
                        // A missing or non-PageInfo first value falls back to page index 0; a
                        // parameter other than these two cases returns null.
                        return Parent.GetPageContainerSize( ( values[0] as PageInfo )?.PageIndex ?? 0 ).Width;
                    case "container_height":
                        if( Parent.PagesSource == null ) return DependencyProperty.UnsetValue;
                        return Parent.GetPageContainerSize( ( values[0] as PageInfo )?.PageIndex ?? 0 ).Height;
                }

            return null;
        }

        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new NotSupportedException();
        }

        public object[] ConvertBack( object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new NotSupportedException();
        }
    }
}
