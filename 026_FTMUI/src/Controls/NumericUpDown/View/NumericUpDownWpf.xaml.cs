/*
 * Wraps a NumericUpDownVM view model in a user control and mirrors Value, IsValid, Step, MinValue,
 * MaxValue and AllowDecimal between the control's dependency properties and the view model. Each
 * of these properties has a changed callback that writes the new value into the view model. The
 * view model's PropertyChanged event is copied back into the matching property, so a binding on
 * the control sees edits made through the view model. The constructor seeds the view model from
 * the property values current at that moment. The PropertyChanged subscription is dropped on
 * Unloaded and attached again on Loaded.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using FTM.UI.Controls.NumericUpDown.ViewModel;

namespace FTM.UI.Controls.NumericUpDown.View
{
    /// <summary>
    /// Interaction logic for NumericUpDownWpf.xaml
    /// </summary>
    public partial class NumericUpDownWpf : UserControl
    {
        /// <summary>
        /// The callback casts sender to NumericUpDownWpf and writes into ViewModel. When the view
        /// model raises PropertyChanged in response, ViewModelOnPropertyChanged writes the view
        /// model's value back; an equal value raises no further callback, so the exchange stops
        /// there.
        /// </summary>
        public static DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(NumericUpDownWpf),
           new PropertyMetadata((sender,
                                 e) => ((NumericUpDownWpf)sender).ViewModel.Value = (double)e.NewValue));

        public static DependencyProperty IsValidProperty = DependencyProperty.Register("IsValid", typeof(bool), typeof(NumericUpDownWpf),
          new PropertyMetadata((sender,
                                e) => ((NumericUpDownWpf)sender).ViewModel.IsValid = (bool)e.NewValue));

        public static DependencyProperty StepProperty = DependencyProperty.Register("Step", typeof(double), typeof(NumericUpDownWpf),
          new PropertyMetadata((sender,
                                e) => ((NumericUpDownWpf)sender).ViewModel.Step = (double)e.NewValue));
        public static DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(double), typeof(NumericUpDownWpf),
         new PropertyMetadata((sender, e) => ((NumericUpDownWpf)sender).ViewModel.MinValue = (double)e.NewValue));

        public static DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double), typeof(NumericUpDownWpf),
         new PropertyMetadata((sender, e) => ((NumericUpDownWpf)sender).ViewModel.MaxValue = (double)e.NewValue));

        /// <summary>
        /// Has no changed callback; the PropertyChanged handler is attached to whichever instance
        /// this holds when the constructor or OnLoaded runs.
        /// </summary>
        public static DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(NumericUpDownVM), typeof(NumericUpDownWpf));

        public static DependencyProperty AllowDecimalProperty = DependencyProperty.Register("AllowDecimal", typeof(bool), typeof(NumericUpDownWpf),
         new PropertyMetadata((sender, e) => ((NumericUpDownWpf)sender).ViewModel.AllowDecimal = (bool)e.NewValue));

        public bool AllowDecimal
        {
            get { return (bool)GetValue(AllowDecimalProperty); }
            set { SetValue(AllowDecimalProperty, value); }
        }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Step
        {
            get { return (double)GetValue(StepProperty); }
            set { SetValue(StepProperty, value); }
        }

        public double MinValue
        {
            get { return (double)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }
        public double MaxValue
        {
            get { return (double)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public NumericUpDownVM ViewModel
        {
            get { return (NumericUpDownVM)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        public NumericUpDownWpf()
        {
            InitializeComponent();
            // The values passed here are the registered defaults of 0 and false unless the
            // control's own XAML set them; settings applied later reach the view model through the
            // changed callbacks.
            this.ViewModel = new NumericUpDownVM(Value, Step, MinValue, MaxValue, AllowDecimal);
            this.ViewModel.PropertyChanged += ViewModelOnPropertyChanged;

            this.Unloaded += OnUnloaded;
            this.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps exactly one subscription of each handler whether or not
            // OnUnloaded ran, since Loaded can fire more than once.
            this.ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            this.ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
            this.Unloaded -= OnUnloaded;
            this.Unloaded += OnUnloaded;
        }

        /// <summary>
        /// The handler removes itself as well, so while the control is unloaded, view-model
        /// changes no longer reach these properties; OnLoaded attaches both again.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            this.Unloaded -= OnUnloaded;
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // AllowDecimal has no case here, so it flows only from the control into the view
            // model; any other property name is ignored.
            switch (e.PropertyName)
            {
                case nameof(ViewModel.Value):
                    this.Value = this.ViewModel.Value;
                    break;
                case nameof(ViewModel.Step):
                    this.Step = this.ViewModel.Step;
                    break;
                case nameof(ViewModel.MinValue):
                    this.MinValue = this.ViewModel.MinValue;
                    break;
                case nameof(ViewModel.MaxValue):
                    this.MaxValue = this.ViewModel.MaxValue;
                    break;
                case nameof(ViewModel.IsValid):
                    this.IsValid = this.ViewModel.IsValid;
                    break;
            }
        }
    }
}
