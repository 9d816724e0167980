/*
 * Shows a row of wizard steps as a bound collection of StepItemViewModel items, one per step, with
 * at most the item at CurrentStep marked selected. Changing either StepCount or CurrentStep calls
 * UpdateSteps, which grows or shrinks the collection to StepCount and then recomputes every item's
 * Selected flag. The SelectStep command lets a clicked item make itself the current step, which
 * reselects through the same change callback.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using FTM.Shared;

namespace FTM.UI.Extra
{
    [SuppressMessage("ReSharper", "StringLiteralTypo")]
    public partial class WizardStepControl
    {
        public static readonly DependencyProperty StepCountProperty =
            DependencyProperty.Register("StepCount", typeof (int), typeof (WizardStepControl),
                new PropertyMetadata(0, OnStepCountChanged));

        public static readonly DependencyProperty CurrentStepProperty =
            DependencyProperty.Register("CurrentStep", typeof (int), typeof (WizardStepControl),
                new PropertyMetadata(0, OnCurrentStepChanged));

        public WizardStepControl()
        {
            InitializeComponent();
            SelectStep = new RelayCommand<StepItemViewModel>(OnSelectStep);
        }

        /// <summary>
        /// The same collection instance is kept for the control's lifetime; only its contents
        /// change, so bindings to it stay valid.
        /// </summary>
        public ObservableCollection<StepItemViewModel> Steps { get; } =
            new ObservableCollection<StepItemViewModel>();

        internal void UpdateSteps()
        {
            // Example: StepCount 3 with 5 items gives -2 and removes two items; StepCount 5 with 3
            // items gives 2 and appends two new ones.
            var stepCountDifference = StepCount - Steps.Count;
            if (stepCountDifference < 0)
            {
                // Items are removed from the front, which is harmless because they carry no data
                // besides the selection recomputed below.
                while(stepCountDifference++<0)
                    Steps.RemoveAt(0);
            }
            else if(stepCountDifference>0)
            {
                while (stepCountDifference-->0)
                    Steps.Add(new StepItemViewModel());
            }

            // A CurrentStep outside 0 to Count-1, such as a negative value, leaves no item
            // selected.
            for (int i = 0; i < Steps.Count; i++)
            {
                Steps[i].Selected = i == CurrentStep;
            }
        }

        public int StepCount
        {
            get => (int) GetValue(StepCountProperty);
            set => SetValue(StepCountProperty, value);
        }

        private static void OnStepCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as WizardStepControl)?.UpdateSteps();
        }

        public int CurrentStep
        {
            get => (int) GetValue(CurrentStepProperty);
            set => SetValue(CurrentStepProperty, value);
        }

        private static void OnCurrentStepChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as WizardStepControl)?.UpdateSteps();
        }

        public RelayCommand<StepItemViewModel> SelectStep { get; }

        /// <summary>
        /// A null item or one not in Steps is ignored; choosing the current step again sets an
        /// equal value, which raises no change callback.
        /// </summary>
        private void OnSelectStep(StepItemViewModel parameter)
        {
            if (parameter == null)
                return;

            if (Steps.IndexOf(parameter) != -1)
                CurrentStep = Steps.IndexOf(parameter);
        }

        /// <summary>
        /// Step entry carrying only a selection flag, notifying bindings only when that flag
        /// actually changes.
        /// </summary>
        public class StepItemViewModel : INotifyPropertyChanged
        {
            private bool _selected;
            public event PropertyChangedEventHandler PropertyChanged;

            public bool Selected
            {
                get => _selected;
                set
                {
                    if (_selected == value)
                        return;

                    _selected = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Selected)));
                }
            }
        }
    }
}
