using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common.FamilyNode
{
    /// <summary>
    /// Converts parameters to XAML visibilites for different types of tool tips.
    /// </summary>
    public class ColorCodingToolTipVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts parameters to XAML visibilites for different types of tool tips.
        /// </summary>
        /// <param name="values">Values from the XAML multi-binding.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Specifies value used in condition (Regular or Extended).</param>
        /// <param name="culture">Not used.</param>
        /// <returns>XAML visibility.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] is the ShowExtendedToolTip flag and values[1] is the colour-group data. If
            // either is missing or of the wrong type, the tooltip stays collapsed.
            if (values == null || values.Length < 2)
            {
                return Visibility.Collapsed;
            }

            // A node with no colour group shows neither tooltip.
            if (values[1] as IColorGroupInfo == null)
            {
                return Visibility.Collapsed;
            }

            // The parameter must be a ColorCodingToolTipType; anything else, including null,
            // collapses the tooltip.
            var toolTipType = parameter as ColorCodingToolTipType?;

            if (toolTipType == null)
            {
                return Visibility.Collapsed;
            }

            var showExtendedToolTip = values[0] as bool?;

            if (showExtendedToolTip == null)
            {
                return Visibility.Collapsed;
            }

            // Regular and Extended are exact opposites, so only one of them is visible for a given
            // flag value.
            switch (toolTipType.Value)
            {
                case ColorCodingToolTipType.Regular:
                    return showExtendedToolTip.Value ? Visibility.Collapsed : Visibility.Visible;

                case ColorCodingToolTipType.Extended:
                    return showExtendedToolTip.Value ? Visibility.Visible : Visibility.Collapsed;

                default:
                    return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Not used.
        /// </summary>
        /// <param name="value">Not used.</param>
        /// <param name="targetTypes">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>Does not return a value; throws NotSupportedException.</returns>
        /// <exception cref="NotSupportedException">The container cannot convert back given only the visibility.</exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
