/*
 * Provides a base view model with four custom color brushes, read and written through an indexer
 * and enumerated for WPF binding. The slots start from four fixed colors, and the constructor
 * copies any given colors over the leading ones. Changes raise PropertyChanged so bound views
 * refresh.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;
using FTM.Shared.Controls;
using FTM.Shared.ViewModels;

namespace FTM.Shared.Controls
{
    public abstract class ColorSelectorBaseVm : ViewModelBase, IEnumerable<Brush>
    {
        public const string InitialCustomColorString1 = "#FFA4BE55";
        public const string InitialCustomColorString2 = "#FF55BEA4";
        public const string InitialCustomColorString3 = "#FFBE55A4";
        public const string InitialCustomColorString4 = "#FF55A4BE";

        /// <summary>
        /// The number of color slots; the indexer ignores any index from this value up.
        /// </summary>
        public const int MaxColorNumber = 4;

        private CustomColorSelectorType _customColorSelectorType;

        private readonly IList<Brush> _customColors = new List<Brush>
        {
            new SolidColorBrush((Color)ColorConverter.ConvertFromString(InitialCustomColorString1)),
            new SolidColorBrush((Color)ColorConverter.ConvertFromString(InitialCustomColorString2)),
            new SolidColorBrush((Color)ColorConverter.ConvertFromString(InitialCustomColorString3)),
            new SolidColorBrush((Color)ColorConverter.ConvertFromString(InitialCustomColorString4))
        };

        protected ColorSelectorBaseVm(IList<Brush> colors)
        {
            // A null list keeps the defaults. A shorter list replaces only the first slots, and
            // entries beyond four are dropped by the setter. Each entry is cast to
            // SolidColorBrush.
            if (colors != null)
            {
                for (int i = 0; i < colors.Count; i++)
                {
                    // Copies the color into a new brush so the caller's brush objects are not
                    // shared.
                    this[i] = new SolidColorBrush(((SolidColorBrush)colors[i]).Color);
                }
            }
        }

        public CustomColorSelectorType ColorSelectorType
        {
            get { return _customColorSelectorType; }
            set
            {
                if (_customColorSelectorType != value)
                {
                    _customColorSelectorType = value;
                    RaisePropertyChanged("ColorSelectorType");
                    // UseOneColor is derived from this property, so it is notified as well.
                    RaisePropertyChanged("UseOneColor");
                }
            }
        }

        public bool UseOneColor { get { return ColorSelectorType == CustomColorSelectorType.SingleColor; } }

        public Brush this[int i]
        {
            get
            {
                // Indexes of 4 and above read as null; a negative index reaches the list and
                // throws.
                if (i < MaxColorNumber)
                    return _customColors[i];
                return null;
            }

            set
            {
                // An unchanged value raises no notification. "Item[]" is the property name WPF
                // uses to refresh indexer bindings.
                if (i >= MaxColorNumber || Equals(_customColors[i], value)) return;
                _customColors[i] = value;
                RaisePropertyChanged("Item[]");
            }
        }

        public IEnumerator<Brush> GetEnumerator()
        {
            // Yields exactly MaxColorNumber brushes, in slot order.
            for(var i = 0; i < MaxColorNumber; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator()  { return GetEnumerator(); }
    }
}
