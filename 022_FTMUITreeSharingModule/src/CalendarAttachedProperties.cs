using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Lets XAML bind a shared blackout-date collection onto a Calendar or DatePicker. Their
    /// BlackoutDates property is read-only, so the ranges are copied into it rather than assigned.
    /// </summary>
    public class CalendarAttachedProperties : DependencyObject
    {
        /// <summary>
        /// Registered controls are kept here so a later change to the source collection can be
        /// matched back to the control whose Tag holds it.
        /// </summary>
        private static readonly List<Calendar> _calendars = new List<Calendar>();
        private static readonly List<DatePicker> _datePickers = new List<DatePicker>();

        public static DependencyProperty RegisterBlackoutDatesProperty = DependencyProperty.RegisterAttached(
                                                                        "RegisterBlackoutDates",
                                                                        typeof(CalendarBlackoutDatesCollection),
                                                                        typeof(CalendarAttachedProperties),
                                                                        new PropertyMetadata(null, OnRegisterCommandBindingChanged));

        public static void SetRegisterBlackoutDates(DependencyObject d, CalendarBlackoutDatesCollection value)
        {
            d.SetValue(RegisterBlackoutDatesProperty, value);
        }
        public static CalendarBlackoutDatesCollection GetRegisterBlackoutDates(DependencyObject d)
        {
            return (CalendarBlackoutDatesCollection)d.GetValue(RegisterBlackoutDatesProperty);
        }

        /// <summary>
        /// Only Add actions are forwarded. Removing ranges from the source or resetting it does not
        /// reach the calendar.
        /// </summary>
        private static void CalendarBindings_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (sender is CalendarBlackoutDatesCollection blackoutDates && e.Action == NotifyCollectionChangedAction.Add)
            {
                // The match is by reference between Tag and the changed collection. First throws
                // if no registered calendar carries it.
                var calendar = _calendars.First(c => c.Tag == blackoutDates);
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

        private static void DatePickerBindings_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (sender is CalendarBlackoutDatesCollection blackoutDates && e.Action == NotifyCollectionChangedAction.Add)
            {
                var calendar = _datePickers.First(c => c.Tag == blackoutDates);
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

        /// <summary>
        /// A control's Tag is set only on its first registration. Each new value replaces the
        /// control's ranges with a copy of the source and subscribes to its later additions.
        /// </summary>
        private static void OnRegisterCommandBindingChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is CalendarBlackoutDatesCollection newBlackoutDates)
            {
                if (sender is Calendar calendar && _calendars != null && calendar.BlackoutDates != null)
                {
                    if (!_calendars.Contains(calendar))
                    {
                        calendar.Tag = newBlackoutDates;
                        _calendars.Add(calendar);
                    }
                    // Clearing first means re-assigning the property replaces the ranges instead
                    // of adding to them.
                    calendar.BlackoutDates.Clear();
                    foreach (var blackout in newBlackoutDates)
                    {
                        calendar.BlackoutDates.Add(blackout);
                    }
                    newBlackoutDates.CollectionChanged += CalendarBindings_CollectionChanged;

                    return;
                }
                if (sender is DatePicker datePicker && _datePickers != null && datePicker.BlackoutDates != null)
                {
                    if (!_datePickers.Contains(datePicker))
                    {
                        datePicker.Tag = newBlackoutDates;
                        _datePickers.Add(datePicker);
                    }
                    datePicker.BlackoutDates.Clear();
                    foreach (var blackout in newBlackoutDates)
                    {
                        datePicker.BlackoutDates.Add(blackout);
                    }
                    newBlackoutDates.CollectionChanged += DatePickerBindings_CollectionChanged;
                }
            }
        }
    }
}
