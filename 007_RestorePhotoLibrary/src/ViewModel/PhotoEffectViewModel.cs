/*
 * Keeps the adjustment values for a photo: brightness, contrast, saturation, and a single
 * sharpness control that drives either sharpening amount or blur. The constructor pushes these
 * into a RestorePhotoEffect and a BlurEffect through two-way bindings, and every setter clamps its
 * value to a fixed range. Undo works through one pending snapshot: PrepareUndo captures the state
 * before the first change, then blocks further snapshots until a slider drag completes, a preset
 * finishes, a reset ends or an UndoLocker is disposed. ActionExecuted publishes that snapshot.
 * Presets for dark photos add fixed deltas to the current values.
 */
using System;
using FTM.Shared.ViewModels;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Effects;
using RestorePhotoLibrary.PhotoEffect;
using RestorePhotoLibrary.Converters;

namespace RestorePhotoLibrary.ViewModel
{
    public class PhotoEffectViewModel : ViewModelBase, IPhotoEffectProperties
    {
        /// <summary>
        /// Значение по умолчанию
        /// </summary>
        private static double kDefaultBrightness { get { return kBrightnessRange.Item2; } }
        /// <summary>
        /// Defaults for the three-part ranges are their middle element, so brightness starts at 0,
        /// contrast at 1 and saturation at 1; amount and blur start at 0.
        /// </summary>
        static readonly double kDefaultAmount = 0;
        private static double kDefaultContrast { get { return kContrastRange.Item2; } }
        static readonly double kDefaultBlur = 0;
        private static double kDefaultSaturation { get { return kSaturationRange.Item2; } }
 
        /// <summary>
        /// Preset targets are stored as slider-scale constants and passed through
        /// ScalingConverter.ScaleSliderValue with the matching converter before use.
        /// </summary>
        private static double kLowDarkBrightness { get { return ScalingConverter.ScaleSliderValue<BrightnessConverter>(kLowDarkBrightnessValue); } }
        /// <summary>
        /// Контраст для слабо темной ч/б фотографии
        /// </summary>
        private static double kLowDarkContrast { get { return ScalingConverter.ScaleSliderValue<ContrastConverter>(kLowDarkContrastValue); } }
        /// <summary>
        /// Amount and saturation presets equal their defaults, so every preset's amount and
        /// saturation deltas come out as 0 and only brightness and contrast move.
        /// </summary>
        static readonly double kLowDarkAmount = 0;
        static readonly double kLowDarkSaturation = 1;
 
        private static double kMiddleDarkBrightness { get { return ScalingConverter.ScaleSliderValue<BrightnessConverter>(kMiddleDarkBrightnessValue); } }
        /// <summary>
        /// Контраст для средне темной ч/б фотографии
        /// </summary>
        private static double kMiddleDarkContrast { get { return ScalingConverter.ScaleSliderValue<ContrastConverter>(kMiddleDarkContrastValue); } }
        static readonly double kMiddleDarkAmount = 0;
        static readonly double kMiddleDarkSaturation = 1;
 
        private static double kHighBrightness { get { return ScalingConverter.ScaleSliderValue<BrightnessConverter>(kHighDarkBrightnessValue); } }
        /// <summary>
        /// Контраст для сильно темной ч/б фотографии
        /// </summary>
        private static double kHighContrast { get { return ScalingConverter.ScaleSliderValue<ContrastConverter>(kHighDarkContrastValue); } }
        static readonly double kHighAmount = 0;
        static readonly double kHighSaturation = 1;

        /// <summary>
        /// The visible slider runs from -10 to 10, independent of the effect ranges.
        /// </summary>
        public double MaxVisibleSliderValue { get { return kVisibleSliderRange.Item3; } }
        public double MinVisibleSliderValue { get { return kVisibleSliderRange.Item1; } }

        /// <summary>
        /// Clamps to the first and last elements of the range: with kBrightnessRange, 0.8 becomes
        /// 0.45 and -1 becomes -0.6.
        /// </summary>
        private static double TrimValueToRange(double value, Tuple<double, double, double> minMaxRange)
        {
            return Math.Max(minMaxRange.Item1, Math.Min(minMaxRange.Item3, value));
        }

        /// <summary>
        /// Two-part ranges hold just a minimum and a maximum.
        /// </summary>
        private static double TrimValueToRange(double value, Tuple<double, double> minMaxRange)
        {
            return Math.Max(minMaxRange.Item1, Math.Min(minMaxRange.Item2, value));
        }

        /// <summary>
        /// Three-part ranges are minimum, default and maximum.
        /// </summary>
        public static readonly Tuple<double, double, double> kBrightnessRange = new Tuple<double, double, double>(-0.6, 0, 0.45);
        public static readonly Tuple<double, double, double> kContrastRange = new Tuple<double, double, double>(0.2, 1, 3.0);
        public static readonly Tuple<double, double, double> kSharpnessRange = new Tuple<double, double, double>(-1.7, 0, 0.7);
        public static readonly Tuple<double, double, double> kSaturationRange = new Tuple<double, double, double>(0, 1, 2);
        public static readonly Tuple<double, double> kAmountRange = new Tuple<double, double>(0, 2);
        public static readonly Tuple<double, double> kBlurRange = new Tuple<double, double>(0, 30);
        public static readonly Tuple<double, double, double> kVisibleSliderRange = new Tuple<double, double, double>(-10, 0, 10);


        /// <summary>
        /// Raised with the pending undo snapshot after a preset is applied or a slider drag ends.
        /// </summary>
        public event EventHandler<IUndoAction<EffectUndoData>> ActionExecuted;
 
        /// <summary>
        /// Значения
        /// </summary>
        private const double kLowDarkBrightnessValue = -0.5;
        private const double kLowDarkContrastValue = 1.3;
        private const double kMiddleDarkBrightnessValue = -1;
        private const double kMiddleDarkContrastValue = 2.5;
        private const double kHighDarkBrightnessValue = -1.5;
        private const double kHighDarkContrastValue = 3.5;

        /// <summary>
        /// Применение эффекта
        /// </summary>
        /// <param name="darkEffect"></param>
        internal void ApplyEffect(DarkEffect darkEffect)
        {
            // Any DarkEffect other than Low, Middle or High leaves the values unchanged.
            switch (darkEffect)
            {
                case DarkEffect.Low: LowDelta(); break;
                case DarkEffect.Middle: MiddleDelta(); break;
                case DarkEffect.High: HighDelta(); break;
            }
        }

        public RestorePhotoEffect PhotoEffect { get; private set; }
        public BlurEffect BlurEffect { get; private set; }

        private bool UndoEnabled = true;

        /// <summary>
        /// The effect objects are created here, and their dependency properties are bound two-way
        /// to this object's properties so a change on either side reaches the other. Saturation
        /// maps to SaturationValueProperty and BlurRadius to the blur's RadiusProperty.
        /// </summary>
        public PhotoEffectViewModel()
        {
            PhotoEffect = new RestorePhotoEffect();
            BlurEffect = new BlurEffect();
            SetBinding(PhotoEffect, "Amount", RestorePhotoEffect.AmountProperty);
            SetBinding(PhotoEffect, "Brightness", RestorePhotoEffect.BrightnessProperty);
            SetBinding(PhotoEffect, "Contrast", RestorePhotoEffect.ContrastProperty);
            SetBinding(PhotoEffect, "InputSize", RestorePhotoEffect.InputSizeProperty);
            SetBinding(PhotoEffect, "Saturation", RestorePhotoEffect.SaturationValueProperty);
            SetBinding(BlurEffect, "BlurRadius", BlurEffect.RadiusProperty);
        }

        private void SetBinding(DependencyObject target, string path, DependencyProperty property)
        {
            var binding = new Binding(path);
            binding.Source = this;
            binding.Mode = BindingMode.TwoWay;
            // The PropertyChanged trigger sends each change of an effect property back here
            // immediately.
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(target, property, binding);
        }
        #region Public Properies: Saturation

        private double _saturation = kDefaultSaturation;

        public double Saturation
        {
            get { return _saturation; }            
            set 
            {
                double value2 = TrimValueToRange(value, kSaturationRange);
                // An unchanged value after clamping returns before PrepareUndo, so a no-op takes
                // no undo snapshot; Brightness and Contrast do the same.
                if (_saturation == value2) { return; }

                // PrepareUndo runs before the field changes so the snapshot holds the old value.
                PrepareUndo();
                _saturation = value2;
                RaisePropertyChanged("Saturation");
            }
        }

        #endregion

        #region Public Properies: Brightness

        /// <summary>
        /// Raised from OnSliderDragStarted before the undo snapshot is taken.
        /// </summary>
        public event System.Action SliderDragStartedEvent;

        private double _brightness = kDefaultBrightness;

        public double Brightness
        {
            get { return _brightness; }            
            set 
            {
                double value2 = TrimValueToRange(value, kBrightnessRange);
                if (_brightness == value2) { return; }
                
                PrepareUndo();
                _brightness = value2;
                RaisePropertyChanged("Brightness");
            }
        }
        #endregion

        #region Public Properies: Contrast

        private double _contrast = kDefaultContrast;

        public double Contrast
        {
            get { return _contrast; }            
            set 
            {
                double value2 = TrimValueToRange(value, kContrastRange);
                if (_contrast == value2) { return; }
                
                PrepareUndo();
                _contrast = value2;
                RaisePropertyChanged("Contrast");
            }
        }

        #endregion

        #region Public Properies: Amount <-> Blur

        private double _sharpness = kDefaultAmount;

        public double Sharpness
        {
            get { return _sharpness; }            
            set 
            { 
                // One slider value covers two effects: negative values become blur and positive
                // ones become sharpening amount, and the other effect is set to zero.
                double value2 = TrimValueToRange(value, kSharpnessRange);

                PrepareUndo();
                if (value2 == 0)
                {
                    BlurRadius = 0;
                    Amount = 0;
                }
                else if(value2 < 0)
                {
                    // The blur scale is 0.7 / 30 * 100 = 2.33..., so the lowest sharpness, -1.7,
                    // gives a blur radius of about 3.97, and -0.3 gives 0.7.
                    double blurMul = kSharpnessRange.Item3 / kBlurRange.Item2;
                    blurMul = blurMul * 100;
                    BlurRadius = -value2 * blurMul;
                    Amount = 0;
                }
                else
                {
                    // Positive sharpness goes up to 0.7, which fits inside the amount range 0..2,
                    // so it reaches Amount unchanged.
                    Amount = value2;
                    BlurRadius = 0;
                }
                _sharpness = value2;
                RaisePropertyChanged("Sharpness");
            }
        }

        #endregion

        #region Public Properies: Amount

        private double _amount = kDefaultAmount;

        public double Amount
        {
            get { return _amount; }            
            set 
            {
                // Amount and BlurRadius take no undo snapshot of their own; Sharpness and
                // ApplyDelta call PrepareUndo before setting them.
                double value2 = TrimValueToRange(value, kAmountRange);
                if (_amount == value2) { return; }

                _amount = value2;
                RaisePropertyChanged("Amount");
            }
        }

        #endregion

        #region Public Properies: Blur

        private double _blurRadius = kDefaultBlur;

        public double BlurRadius
        {
            get { return _blurRadius; }            
            set 
            {
                double value2 = TrimValueToRange(value, kBlurRange);
                if (_blurRadius == value2) { return; }

                _blurRadius = value2;
                RaisePropertyChanged("BlurRadius");
            }
        }

        #endregion

        #region Public Properies: InputSize

        /// <summary>
        /// Starts at 1024x768 until set; bound to the effect's InputSize.
        /// </summary>
        private Size _inputSize = new Size(1024, 768);

        public Size InputSize
        {
            get { return _inputSize; }
            set 
            {
                _inputSize = value;
                RaisePropertyChanged("InputSize");
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Takes one snapshot for the whole preset and keeps further snapshots blocked while the
        /// four setters run, so none of them replaces it. It then publishes the snapshot as a
        /// single undo step. Deltas are added to the current values and each result is clamped, so
        /// applying a preset twice shifts brightness and contrast twice, up to the range limits.
        /// </summary>
        private void ApplyDelta(double deltaB, double deltaC, double deltaA, double deltaS)
        {
            PrepareUndo();
            UndoEnabled = false;
            Brightness += deltaB;
            Contrast += deltaC;
            Amount += deltaA;
            Saturation += deltaS;
            UndoEnabled = true;
            ActionExecuted?.Invoke(this, undoAction);
        }

        private void LowDelta()
        {
            // Deltas are measured from the defaults, so on an untouched photo the result equals
            // the preset target: brightness becomes 0 + (kLowDarkBrightness - 0).
            ApplyDelta(
                kLowDarkBrightness - kDefaultBrightness,
                kLowDarkContrast - kDefaultContrast,
                kLowDarkAmount - kDefaultAmount,
                kLowDarkSaturation - kDefaultSaturation);
        }

        private void MiddleDelta()
        {
            ApplyDelta(kMiddleDarkBrightness - kDefaultBrightness,
                kMiddleDarkContrast - kDefaultContrast,
                kMiddleDarkAmount - kDefaultAmount,
                kMiddleDarkSaturation - kDefaultSaturation);
        }

        private void HighDelta()
        {
            ApplyDelta(kHighBrightness - kDefaultBrightness,
                kHighContrast - kDefaultContrast,
                kHighAmount - kDefaultAmount,
                kHighSaturation - kDefaultSaturation);
        }

        /// <summary>
        /// Snapshots are blocked during the reset and no ActionExecuted is raised, so the reset
        /// itself produces no undo step. Setting Sharpness to 0 also zeroes Amount and BlurRadius.
        /// </summary>
        public void ResetDefault()
        {
            UndoEnabled = false;
            Brightness = kDefaultBrightness;
            Contrast = kDefaultContrast;
            Sharpness = kDefaultAmount;
            Saturation = kDefaultSaturation;
            BlurRadius = kDefaultBlur;
            UndoEnabled = true;
        }
        #endregion

        #region Undo-related Methods

        /// <summary>
        /// Only the first call while enabled captures a snapshot; it then disables further
        /// captures. Later changes keep that pre-change state until something sets UndoEnabled back
        /// to true.
        /// </summary>
        public void PrepareUndo()
        {
            if (!UndoEnabled) { return; }
            undoAction = new UndoAction<EffectUndoData>(new EffectUndoData(this));
            UndoEnabled = false;
        }

        public IUndoAction<EffectUndoData> GetUndoState()
        {
            // Returns a fresh snapshot of the current values without touching the pending one or
            // the undo flag.
            return new UndoAction<EffectUndoData>(new EffectUndoData(this));
        }

        public void OnSliderDragStarted()
        {
            if (SliderDragStartedEvent != null)
                SliderDragStartedEvent();

            // Capturing before the drag and blocking further captures makes the whole drag a
            // single undo step that holds the pre-drag values.
            PrepareUndo();
            UndoEnabled = false;
        }

        public void OnSliderDragCompleted()
        {
            // Re-enables capture, publishes the snapshot taken at drag start, and clears it so it
            // is not published twice.
            UndoEnabled = true;
            ActionExecuted?.Invoke(this, undoAction);
            undoAction = null;
        }

        private IUndoAction<EffectUndoData> undoAction;

        #endregion

        #region Temporary fields

        /// <summary>
        /// Blocks undo snapshots until the returned object is disposed, so it suits a using block.
        /// Dispose turns capture back on regardless of its earlier state.
        /// </summary>
        public System.IDisposable LockUndo()
        {
            return new UndoLocker(this);
        }

        private struct UndoLocker : System.IDisposable
        {
            private PhotoEffectViewModel parent;
            public UndoLocker(PhotoEffectViewModel parent) { this.parent = parent;  parent.UndoEnabled = false; }
            public void Dispose() { parent.UndoEnabled = true; }
        }

        #endregion Temporary fields
    }
}
