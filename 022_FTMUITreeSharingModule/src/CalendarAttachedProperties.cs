/*
 * Keeps the blackout date ranges of Calendar and DatePicker controls in step with a shared
 * CalendarBlackoutDatesCollection, which is set through the RegisterBlackoutDates attached
 * property. When the property is set, the change callback stores the source collection in the
 * control's Tag, copies its ranges into the control, and subscribes to the source's
 * CollectionChanged. Later additions to the source are pushed to every listed control whose Tag is
 * that source. The two static lists hold the controls to update, and the Loaded and Unloaded
 * handlers add and remove controls from them.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.TreeSharingModule
{
    public class CalendarAttachedProperties : DependencyObject
    {
        /// <summary>
        /// Shared by every registered control in the process. A control enters on registration or
        /// on Loaded after it was removed, and leaves on Unloaded, so an unloaded control gets no
        /// further additions.
        /// </summary>
        private static readonly List<Calendar> _calendars = new List<Calendar>();
        private static readonly List<DatePicker> _datePickers = new List<DatePicker>();

        /// <summary>
        /// Default is null. The change callback acts only when the target is a Calendar or
        /// DatePicker, so any other target type is ignored.
        /// </summary>
        public static DependencyProperty RegisterBlackoutDatesProperty = DependencyProperty.RegisterAttached(
                                                                        "RegisterBlackoutDates",
                                                                        typeof(CalendarBlackoutDatesCollection),
                                                                        typeof(CalendarAttachedProperties),
                                                                        new PropertyMetadata(null, OnRegisterCommandBindingChanged));

        /// <summary>
        /// Standard attached-property setter that XAML uses; assigning a new collection runs the
        /// change callback.
        /// </summary>
        public static void SetRegisterBlackoutDates(DependencyObject d, CalendarBlackoutDatesCollection value)
        {
            d.SetValue(RegisterBlackoutDatesProperty, value);
        }
        public static CalendarBlackoutDatesCollection GetRegisterBlackoutDates(DependencyObject d)
        {
            return (CalendarBlackoutDatesCollection)d.GetValue(RegisterBlackoutDatesProperty);
        }

        private static void CalendarBindings_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add is forwarded. Remove, Replace and Reset on the source leave the controls'
            // ranges as they are until the control is registered again or reloaded.
            if (sender is CalendarBlackoutDatesCollection blackoutDates && e.Action == NotifyCollectionChangedAction.Add)
            {
                // The match is by reference between Tag and the changed collection. Every
                // registered calendar carrying it is updated.
                foreach (var calendar in _calendars.Where(c => c.Tag == blackoutDates).ToList())
                if (calendar.BlackoutDates != null)
                {
                    // Guards against a null or empty NewItems before the loop casts each entry to
                    // CalendarDateRange.
                    if ((e.NewItems?.Count ?? 0) > 0)
                    {
                        foreach (CalendarDateRange item in e.NewItems)
                        {
                            calendar.BlackoutDates.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the calendar handler, but searches the DatePicker list.
        /// </summary>
        private static void DatePickerBindings_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (sender is CalendarBlackoutDatesCollection blackoutDates && e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var calendar in _datePickers.Where(c => c.Tag == blackoutDates).ToList())
                if (calendar.BlackoutDates != null)
                {
                    if ((e.NewItems?.Count ?? 0) > 0)
                    {
                        foreach (CalendarDateRange item in e.NewItems)
                        {
                            calendar.BlackoutDates.Add(item);
                        }
                    }
                }
            }
        }

        private static void Calendar_Loaded(object sender, RoutedEventArgs e)
        {
            // A control registered by the change callback is already in the list, so its first
            // Loaded does nothing. After Unloaded removes it, the next Loaded adds it back and
            // copies the full source again, which picks up ranges added while it was unloaded.
            if (sender is Calendar calendar && calendar.Tag is CalendarBlackoutDatesCollection source && !_calendars.Contains(calendar))
            {
                _calendars.Add(calendar);
                // Cleared first so the copy replaces the ranges rather than duplicating them.
                calendar.BlackoutDates.Clear();
                foreach (var blackout in source)
                {
                    calendar.BlackoutDates.Add(blackout);
                }
            }
        }

        /// <summary>
        /// The Loaded and Unloaded handlers stay attached, so a later Loaded can register the
        /// control again.
        /// </summary>
        private static void Calendar_Unloaded(object sender, RoutedEventArgs e)
        {
            if (sender is Calendar calendar)
            {
                _calendars.Remove(calendar);
            }
        }

        private static void DatePicker_Loaded(object sender, RoutedEventArgs e)
        {
            if (sender is DatePicker datePicker && datePicker.Tag is CalendarBlackoutDatesCollection source && !_datePickers.Contains(datePicker))
            {
                _datePickers.Add(datePicker);
                datePicker.BlackoutDates.Clear();
                foreach (var blackout in source)
                {
                    datePicker.BlackoutDates.Add(blackout);
                }
            }
        }

        private static void DatePicker_Unloaded(object sender, RoutedEventArgs e)
        {
            if (sender is DatePicker datePicker)
            {
                _datePickers.Remove(datePicker);
            }
        }

        /// <summary>
        /// A control's Tag is set to each new value. Each new value replaces the
        /// control's ranges with a copy of the source and subscribes to its later additions.
        /// </summary>
        private static void OnRegisterCommandBindingChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // A null or non-collection new value does nothing, so the control keeps its Tag and
            // its current ranges.
            if (e.NewValue is CalendarBlackoutDatesCollection newBlackoutDates)
            {
                if (sender is Calendar calendar && _calendars != null && calendar.BlackoutDates != null)
                {
                    // The CollectionChanged handlers find their targets by this Tag reference. A
                    // control therefore only receives additions from the collection currently
                    // assigned to it, and any earlier Tag value is overwritten.
                    calendar.Tag = newBlackoutDates;
                    if (!_calendars.Contains(calendar))
                    {
                        _calendars.Add(calendar);
                        // Removing the handler before adding it keeps exactly one subscription
                        // when the property is set again.
                        calendar.Loaded -= Calendar_Loaded;
                        calendar.Loaded += Calendar_Loaded;
                        calendar.Unloaded -= Calendar_Unloaded;
                        calendar.Unloaded += Calendar_Unloaded;
                    }
                    calendar.BlackoutDates.Clear();
                    foreach (var blackout in newBlackoutDates)
                    {
                        calendar.BlackoutDates.Add(blackout);
                    }
                    // There is one subscription per source collection, shared by all controls that
                    // use it. The handler reaches each of those controls through its Tag.
                    newBlackoutDates.CollectionChanged -= CalendarBindings_CollectionChanged;
                    newBlackoutDates.CollectionChanged += CalendarBindings_CollectionChanged;

                    // Returns so that a Calendar is not checked again as a DatePicker.
                    return;
                }
                if (sender is DatePicker datePicker && _datePickers != null && datePicker.BlackoutDates != null)
                {
                    datePicker.Tag = newBlackoutDates;
                    if (!_datePickers.Contains(datePicker))
                    {
                        _datePickers.Add(datePicker);
                        datePicker.Loaded -= DatePicker_Loaded;
                        datePicker.Loaded += DatePicker_Loaded;
                        datePicker.Unloaded -= DatePicker_Unloaded;
                        datePicker.Unloaded += DatePicker_Unloaded;
                    }
                    datePicker.BlackoutDates.Clear();
                    foreach (var blackout in newBlackoutDates)
                    {
                        datePicker.BlackoutDates.Add(blackout);
                    }
                    newBlackoutDates.CollectionChanged -= DatePickerBindings_CollectionChanged;
                    newBlackoutDates.CollectionChanged += DatePickerBindings_CollectionChanged;
                }
            }
        }
    }
}
