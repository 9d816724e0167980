/*
 * Publishes theme brushes as a single bindable instance. Each brush property fetches a
 * System.Drawing.Color from the Settings property of the same name by reflection. It converts that
 * colour to a WPF brush and caches it per name. When a setting changes, the cached brush is
 * dropped and a change is raised under that name, so bindings fetch a fresh brush. The
 * selected-item gradient is recoloured in place instead of being rebuilt.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Shared.ViewModels;

namespace FTM.UI
{
    public class FtmWpfStyles : ViewModelBase
    {
        public static FtmWpfStyles Instance { get; } = new FtmWpfStyles();

        /// <summary>
        /// This holds the brush cache, keyed by the calling property name. Entries are created
        /// lazily by GetBrush and are removed only when the matching setting changes.
        /// </summary>
        private Dictionary<string, SolidColorBrush> _brushes = new Dictionary<string, SolidColorBrush>();

        public SolidColorBrush ControlTextColor => GetBrush();
        public SolidColorBrush ControlTextSoft => GetBrush();
        public SolidColorBrush ControlTextAlert => GetBrush();
        public SolidColorBrush ControlDarkDarkColor => GetBrush();
        public SolidColorBrush ControlDarkColor => GetBrush();
        public SolidColorBrush ControlColor => GetBrush();
        public SolidColorBrush ControlLightColor => GetBrush();
        public SolidColorBrush GrayTextColor => GetBrush();
        public SolidColorBrush GrayTextColorDark => GetBrush();
        public SolidColorBrush ActiveBorderColor => GetBrush();
        public SolidColorBrush HighlightColor => GetBrush();

        public SolidColorBrush ButtonOrangeLightLight => GetBrush();
        public SolidColorBrush ButtonOrangeLightDark => GetBrush();
        public SolidColorBrush ButtonOrangeDarkLight => GetBrush();
        public SolidColorBrush ButtonOrangeDarkDark => GetBrush();

        public SolidColorBrush ButtonShadowColor => GetBrush();
        public SolidColorBrush WalkthroughHintColor => GetBrush();
        public SolidColorBrush ButtonHighlightColor => GetBrush();

        public SolidColorBrush WpfButtonOrangeLight => GetBrush();
        public SolidColorBrush WpfButtonOrangeDark => GetBrush();

        public LinearGradientBrush SelectedItemBrush { get; private set; } = null;
        public LinearGradientBrush OrangeButtonCheckedBrush { get; private set; } = null;

        protected FtmWpfStyles()
        {
            // Reading ControlDarkColor and ControlDarkDarkColor here already fills the cache for
            // those two names. The two-colour constructor creates exactly two gradient stops, and
            // UpdateSelectedItemBrush relies on that.
            SelectedItemBrush = new LinearGradientBrush(ControlDarkColor.Color, ControlDarkDarkColor.Color, 90.0);
            OrangeButtonCheckedBrush = new LinearGradientBrush(WpfButtonOrangeLight.Color, WpfButtonOrangeDark.Color, new Point(0.5, 0.0), new Point(0.5, 1.0));

            Settings.Default.PropertyChanged += DefaultOnPropertyChanged;
        }

        private void DefaultOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only names that have already been cached are evicted and announced. A setting with
            // no cached brush needs no notice, because its next read builds the brush anyway.
            if (_brushes.ContainsKey(propertyChangedEventArgs.PropertyName))
            {
                _brushes.Remove(propertyChangedEventArgs.PropertyName);
                RaisePropertyChanged(propertyChangedEventArgs.PropertyName);
            }

            switch (propertyChangedEventArgs.PropertyName)
            {
                case nameof(Settings.ControlDarkDarkColor):
                case nameof(Settings.ControlDarkColor):
                    // This runs after eviction, so ControlDarkColor and ControlDarkDarkColor are
                    // rebuilt from the new settings values, not taken from the stale cache.
                    UpdateSelectedItemBrush();
                    break;
            }
        }

        private System.Drawing.Color GetColorFromSettings([CallerMemberName] string propertyName = null)
        {
            // The Settings property must exist under the exact caller name and hold a
            // System.Drawing.Color. Otherwise GetProperty returns null and the chained call
            // throws, or the cast fails.
            return (System.Drawing.Color)Settings.Default.GetType().GetProperty(propertyName).GetValue(Settings.Default);
        }

        /// <summary>
        /// CallerMemberName supplies the name of the property getter that calls this method, so
        /// each brush property needs no explicit key.
        /// </summary>
        private SolidColorBrush GetBrush([CallerMemberName] string propertyName = null)
        {
            if (!_brushes.ContainsKey(propertyName))
            {
                var brush = new SolidColorBrush(ColorCodingUtil.ToMediaColor(GetColorFromSettings(propertyName)));
                _brushes[propertyName] = brush;
                return brush;
            }

            return _brushes[propertyName];
        }

        private void UpdateSelectedItemBrush()
        {
            // The stops are mutated in place, so the same brush instance stays in use and every
            // holder of it sees the new colours.
            SelectedItemBrush.GradientStops.First().Color = ControlDarkColor.Color;
            SelectedItemBrush.GradientStops.Last().Color = ControlDarkDarkColor.Color;
            RaisePropertyChanged(nameof(SelectedItemBrush));
        }
    }
}
