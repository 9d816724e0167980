/*
 * View model for a numeric spinner. Value stays between MinValue and MaxValue and moves by Step
 * through UpCommand and DownCommand, while StringValue holds the text the user types. Text is
 * accepted only if it is made of digits, with a dot when AllowDecimal is set and a leading minus
 * only when MinValue is negative, and its number is in range; rejected text leaves both values
 * untouched. Value and StringValue update each other, and after each step the whole text is
 * selected through SelectionStart and SelectionLength.
 */
using FTM.Shared.Controls;
using FTM.Shared.ViewModels;
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace FTM.UI.Controls.NumericUpDown.ViewModel
{
    /// <summary>
    /// Provide a model for NumericUpDownVM - a control that allows the user to select a numeric value by clicking the up or down buttons.
    /// </summary>
    public class NumericUpDownVM : ViewModelBase
    {
        /// <summary>
        /// Each pattern matches any character outside the allowed set, so a match means the input
        /// is rejected.
        /// </summary>
        private const string allowDecRegex = @"[^0-9.-]+";
        private const string noAllowDecRegex = @"[^0-9-]+";

        #region Public Properties

        private double _value;

        private double _step;

        private double _minValue;

        private double _maxValue;

        private string _stringValue;

        private bool _isValid;

        public bool IsValid
        {
            get
            {
                return _isValid;
            }
            set
            {
                _isValid = value;
                RaisePropertyChanged("IsValid");
            }
        }

        public string StringValue
        {
            get
            {
                return _stringValue;
            }
            set
            {
                double newValue;
                // Unparsable text leaves newValue at 0, so a lone "-" passes the range check when
                // 0 lies within MinValue and MaxValue; text such as "150" with MaxValue 100 is
                // dropped without any notification.
                double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out newValue);
                if (IsValidInputNumber(value) && newValue <= MaxValue && newValue >= MinValue)
                {
                    // A lone "-" is kept as typed so a negative number can still be finished, but
                    // it is marked invalid and Value is not changed.
                    if (value == null || value == "-")
                    {
                        _stringValue = value;
                        IsValid = false;
                    }
                    else
                    {
                        IsValid = true;
                        // The stored text is the parsed number, so "007" becomes "7".
                        _stringValue = newValue.ToString(CultureInfo.InvariantCulture);
                        Value = newValue;
                        RaisePropertyChanged("StringValue");
                    }
                }
            }
        }

        public bool AllowDecimal
        {
            get
            {
                return Get<bool>();
            }
            set
            {
                Set(value);
            }
        }

        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (Math.Abs(_value - value) < double.Epsilon)
                {
                    return;
                }
                _value = value;
                // The text is rewritten from Value only while it is valid, so partial text such as
                // "-" is never parsed here; Value 5 with StringValue "4" rewrites the text to "5".
                if (IsValid)
                {
                    if (Math.Abs(Convert.ToDouble(StringValue, CultureInfo.InvariantCulture) - value) >= double.Epsilon)
                    {
                        _stringValue = value.ToString(CultureInfo.InvariantCulture);
                        RaisePropertyChanged("StringValue");
                    }

                }
                RaisePropertyChanged("Value");
            }
        }

        public double Step
        {
            get
            {
                return _step;
            }
            set
            {
                if (Math.Abs(_step - value) < double.Epsilon)
                {
                    return;
                }
                _step = value;
                RaisePropertyChanged("Step");
            }
        }

        public double MinValue
        {
            get
            {
                return _minValue;
            }
            set
            {
                if (Math.Abs(_minValue - value) < double.Epsilon)
                {
                    return;
                }
                _minValue = value;
                RaisePropertyChanged("MinValue");
            }
        }

        public double MaxValue
        {
            get
            {
                return _maxValue;
            }
            set
            {
                if (Math.Abs(_maxValue - value) < double.Epsilon)
                {
                    return;
                }
                _maxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }


        //Thosw two properties allow to keep a selection in textbox.  
        public int SelectionStart
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        public int SelectionLength
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        private void SelectValue()
        {
            SelectionStart = 0;
            SelectionLength = StringValue.Length;
        }
        #endregion

        #region Commands

        public ICommand UpCommand { get; }

        public ICommand DownCommand { get; }

        #endregion

        #region Constructors
        /// <summary>
        /// Value is set while IsValid is still false, so its setter leaves StringValue alone; the
        /// StringValue assignment then validates and fills the text, and IsValid is finally set
        /// from the range check. With the defaults, Value 1 gives the text "1" and IsValid true.
        /// </summary>
        public NumericUpDownVM(double value = 1, double step = 1d, double maxValue = 100d, double minValue = 0, bool allowDecimal = false)
        {
            Step = step;
            MaxValue = maxValue;
            MinValue = minValue;
            AllowDecimal = allowDecimal;
            Value = value;
            StringValue = value.ToString(CultureInfo.InvariantCulture);
            IsValid = value <= maxValue && value >= minValue;
            UpCommand = new RelayCommandEx(UpExecute, UpCanExecute);
            DownCommand = new RelayCommandEx(DownExecute, DownCanExecute);
        }

        #endregion

        #region Private Methods

        private bool IsValidInputNumber(string input)
        {
            Regex regex = AllowDecimal ? new Regex(allowDecRegex) : new Regex(noAllowDecRegex);
            // A minus sign is allowed only once, only as the first character, and only when
            // MinValue is negative.
            if (input.Contains("-"))
            {
                if (input.Count(x => x == '-') > 1 || input[0] != '-' || MinValue >= 0)
                {
                    return false;
                }
            }
            return !regex.IsMatch(input) && !input.Contains(" ");
        }



        private bool UpCanExecute()
        {
            return Value < MaxValue;
        }
        private void UpExecute()
        {
            // Example: Value 95, Step 10, MaxValue 100 gives 100, after which UpCanExecute returns
            // false.
            Value = Math.Min(Value + Step, MaxValue);
            SelectValue();
        }

        private bool DownCanExecute()
        {
            return Value > MinValue;
        }
        private void DownExecute()
        {
            // Example: Value 3, Step 5, MinValue 0 gives 0, after which DownCanExecute returns
            // false.
            Value = Math.Max(Value - Step, MinValue);
            SelectValue();
        }
        #endregion
    }
}
