/*
 * Holds the adjustable photo settings (brightness, contrast, saturation, sharpness) for a restore
 * view, clamps each to a fixed range and raises change notifications for binding. Sharpness drives
 * two derived values: a negative value becomes BlurRadius and a positive one becomes Amount. The
 * Brightness, Contrast, Saturation and Sharpness setters push a snapshot of the prior settings
 * onto an undo stack. Presets, resets, Undo itself and slider drags turn recording off, so a batch
 * of changes yields at most one record. A separate record type marks a revert to an earlier
 * bitmap. That record, together with a backup-file check, decides whether reverting is offered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using RestorePhotoLibrary.PhotoEffect;
using RestorePhotoLibrary.Converters;
using RestorePhotoLibrary.Properties;
using System.Windows.Media.Effects;
using FTM.Shared;

namespace RestorePhotoLibrary.ViewModel
{
    public class RestorePhotoEffectVM : BaseRestorePhotoEffectVM, IPhotoEffectProperties
    {
        /// <summary>
        /// Defaults and preset targets for the values without a range triple. The preset deltas
        /// subtract these defaults, so the Amount and Saturation parts of every preset delta here
        /// are zero (0.0 - 0.0 and 1.0 - 1.0).
        /// </summary>
        private static readonly double kDefaultAmount = 0.0;
        private static readonly double kDefaultBlur = 0;

        private static readonly double kLowDarkAmount = 0.0;
        private static readonly double kLowDarkSaturation = 1.0;

        private static readonly double kMiddleDarkAmount = 0.0;
        private static readonly double kMiddleDarkSaturation = 1.00;

        private static readonly double kHighAmount = 0.0;
        private static readonly double kHighSaturation = 1.00;

        /// <summary>
        /// Triples hold (minimum, default, maximum): TrimValueToRange clamps to Item1 and Item3,
        /// and the kDefault properties below read Item2.
        /// </summary>
        public static readonly Tuple<double, double, double> kBrightnessRange = new Tuple<double, double, double>(-0.6, 0.0, 0.45);

        public static readonly Tuple<double, double, double> kContrastRange = new Tuple<double, double, double>(0.2, 1.0, 3.0);

        public static readonly Tuple<double, double, double> kSharpnessRange = new Tuple<double, double, double>(-1.7, 0.0, 0.7);
        public static readonly Tuple<double, double, double> kSaturationRange = new Tuple<double, double, double>(0.0, 1.0, 2.0);

        /// <summary>
        /// Pairs hold (minimum, maximum) with no default; Amount and BlurRadius are clamped to
        /// them.
        /// </summary>
        public static readonly Tuple<double, double> kAmountRange = new Tuple<double, double>(0.0, 2.0);

        public static readonly Tuple<double, double> kBlurRange = new Tuple<double, double>(0.0, 20.0);

        public static readonly Tuple<double, double, double> kVisibleSliderRange = new Tuple<double, double, double>(-10.0, 0.0, 10.0);

        internal static Tuple<double, double> kScaleFactorRange = new Tuple<double, double>(0.5, 3.0);
        internal static Tuple<double, double> kScaleSliderRange = new Tuple<double, double>(0.5, 3.0);

        internal static readonly double kDefaultScaleFactor = 1.0;

        private double _saturation = RestorePhotoEffectVM.kDefaultSaturation;
        private double _brightness = RestorePhotoEffectVM.kDefaultBrightness;
        private double _contrast = RestorePhotoEffectVM.kDefaultContrast;
        /// <summary>
        /// Sharpness starts from kDefaultAmount, which is 0.0, the same value as the middle item of
        /// kSharpnessRange.
        /// </summary>
        private double _sharpness = RestorePhotoEffectVM.kDefaultAmount;
        private double _amount = RestorePhotoEffectVM.kDefaultAmount;
        private double _blurRadius = RestorePhotoEffectVM.kDefaultBlur;
        private BitmapSource _bitmap;
        private BitmapSource _bitmapOriginal;
        /// <summary>
        /// Used until a non-null Bitmap is set, which replaces it with the bitmap's pixel width and
        /// height.
        /// </summary>
        private Size _inputSize = new Size(1024, 768);
        private string _filePath;

        /// <summary>
        /// Defaults come from the middle item of each range, so editing a range triple also moves
        /// its default and every preset delta built from it.
        /// </summary>
        private static double kDefaultBrightness { get { return kBrightnessRange.Item2; } }
        private static double kDefaultContrast { get { return kContrastRange.Item2; } }
        private static double kDefaultSaturation { get { return kSaturationRange.Item2; } }

        /// <summary>
        /// Preset inputs for the three darkness levels; each value is passed to
        /// ScalingConverter.ScaleSliderValue with the brightness or contrast converter on every
        /// read of the properties below.
        /// </summary>
        private const double kLowDarkBrightnessSliderValue = -0.5;
        private const double kLowDarkContrastSliderValue = 1.3;

        private const double kMiddleDarkBrightnessSliderValue = -1;
        private const double kMiddleDarkContrastSliderValue = 2.5;

        private const double kHighDarkBrightnessSliderValue = -1.5;
        private const double kHighDarkContrastSliderValue = 3.5;

        private static double kLowDarkBrightness { get { return ScalingConverter.ScaleSliderValue<BrightnessConverter>(kLowDarkBrightnessSliderValue); } }
        private static double kLowDarkContrast { get { return ScalingConverter.ScaleSliderValue<ContrastConverter>(kLowDarkContrastSliderValue); } }

        private static double kMiddleDarkBrightness { get { return ScalingConverter.ScaleSliderValue<BrightnessConverter>(kMiddleDarkBrightnessSliderValue); } }
        private static double kMiddleDarkContrast { get { return ScalingConverter.ScaleSliderValue<ContrastConverter>(kMiddleDarkContrastSliderValue); } }

        private static double kHighBrightness { get { return ScalingConverter.ScaleSliderValue<BrightnessConverter>(kHighDarkBrightnessSliderValue); } }
        private static double kHighContrast { get { return ScalingConverter.ScaleSliderValue<ContrastConverter>(kHighDarkContrastSliderValue); } }

        /// <summary>
        /// Range bounds exposed as instance properties so the view can bind to them.
        /// </summary>
        public double MaxVisibleSliderValue
        {
            get
            {
                return RestorePhotoEffectVM.kVisibleSliderRange.Item3;
            }
        }

        public double MinVisibleSliderValue
        {
            get
            {
                return RestorePhotoEffectVM.kVisibleSliderRange.Item1;
            }
        }

        public double MaxScaleFactorRange
        {
            get
            {
                return RestorePhotoEffectVM.kScaleFactorRange.Item2;
            }
        }

        public double MinScaleFactorRange
        {
            get
            {
                return RestorePhotoEffectVM.kScaleFactorRange.Item1;
            }
        }

        public double MaxScaleSliderValue
        {
            get
            {
                return RestorePhotoEffectVM.kScaleSliderRange.Item2;
            }
        }

        public double MinScaleSliderrValue
        {
            get
            {
                return RestorePhotoEffectVM.kScaleSliderRange.Item1;
            }
        }

        #region Helper Methods
        /// <summary>
        /// Clamps into [Item1, Item3] and ignores the default in Item2; for example, a brightness
        /// of 0.6 becomes 0.45 and -1.0 becomes -0.6.
        /// </summary>
        static private double TrimValueToRange(double value, Tuple<double, double, double> minMaxRange)
        {
            return Math.Max(minMaxRange.Item1, Math.Min(minMaxRange.Item3, value));
        }

        /// <summary>
        /// Version for ranges with no default, clamping into [Item1, Item2]; for example, a
        /// BlurRadius of 25 becomes 20.
        /// </summary>
        static private double TrimValueToRange(double value, Tuple<double, double> minMaxRange)
        {
            return Math.Max(minMaxRange.Item1, Math.Min(minMaxRange.Item2, value));
        }

        /// <summary>
        /// Applies the preset as a shift from the default settings rather than as absolute values,
        /// so it stacks on what is already set; an enum value other than Low, Middle or High does
        /// nothing.
        /// </summary>
        internal void ApplyEffect(DarkEffect darkEffect)
        {
            switch (darkEffect)
            {
                case DarkEffect.Low:
                    LowDelta();
                    break;

                case DarkEffect.Middle:
                    MiddleDelta();
                    break;

                case DarkEffect.High:
                    HighDelta();
                    break;
            }
        }

        #endregion

        #region Enhancer Reuse -- handed peer

        /// <summary>
        /// Bitmap
        /// </summary>
        /// <remarks>
        /// Setting the bitmap also updates InputSize to its pixel dimensions.
        /// </remarks>
        public BitmapSource Bitmap
        {
            get
            {
                return _bitmap;
            }

            set
            {
                // A null bitmap is stored and announced but leaves InputSize at its previous
                // value.
                _bitmap = value;
                RaisePropertyChanged(() => this.Bitmap);

                if (_bitmap != null)
                {
                    this.InputSize = new Size((double)_bitmap.PixelWidth, (double)_bitmap.PixelHeight);
                }
            }
        }

        /// <summary>
        /// BitmapOriginal
        /// </summary >
        /// <remarks>
        /// A copy of the original bitmap, kept so the effects can be recreated without
        /// altering the original, and for the before view.
        /// </remarks>
        public BitmapSource BitmapOriginal
        {
            get
            {
                return _bitmapOriginal;
            }

            set
            {
                _bitmapOriginal = value;
                RaisePropertyChanged(() => this.BitmapOriginal);
            }
        }

        /// <summary>
        /// PhotoEffect
        /// </summary>
        public RestorePhotoEffect PhotoEffect
        {
            get
            {
                return _photoEffect;
            }
        }

        /// <summary>
        /// BlurEffect
        /// </summary> 
        public BlurEffect BlurEffect
        {
            get
            {
                return _blurEffect;
            }
        }

        public string FilePath
        {
            get
            {
                return _filePath;
            }

            set
            {
                // Only CanRevertToOriginal is announced, because its result depends on whether a
                // backup exists for this path.
                _filePath = value;
                RaisePropertyChanged(() => this.CanRevertToOriginal);
            }
        }
        #endregion

        //
        // OFFERED EFFECTS
        //
        #region EVENT HANDLERS

        public double Saturation
        {
            get
            {
                return _saturation;
            }

            set
            {
                // The check uses the clamped value, so input that clamps to the current value
                // records no undo and raises nothing; the snapshot is taken before the field
                // changes, so it holds the old value.
                var normalized = TrimValueToRange(value, RestorePhotoEffectVM.kSaturationRange);
                if (_saturation != normalized)
                {
                    this.PrepareUndo();
                    _saturation = normalized;
                    this.RaisePropertyChanged(() => this.Saturation);
                }
            }
        }

        public double Brightness
        {
            get
            {
                return _brightness;
            }

            set
            {
                // Same clamp-then-record order as Saturation; for example, setting 0.9 while
                // Brightness is already 0.45 clamps to 0.45 and changes nothing.
                var normalized = TrimValueToRange(value, RestorePhotoEffectVM.kBrightnessRange);
                if (_brightness != normalized)
                {
                    this.PrepareUndo();
                    _brightness = normalized;
                    this.RaisePropertyChanged(() => this.Brightness);
                }
            }
        }

        public double Contrast
        {
            get
            {
                return _contrast;
            }

            set
            {
                var normalized = TrimValueToRange(value, RestorePhotoEffectVM.kContrastRange);
                if (_contrast != normalized)
                {
                    this.PrepareUndo();
                    _contrast = normalized;
                    this.RaisePropertyChanged(() => this.Contrast);
                }
            }
        }

        public double Sharpness
        {
            get
            {
                return _sharpness;
            }

            set
            {
                // There is no equality check here, so each set records undo (when recording is on)
                // and raises Sharpness even if the value is unchanged.
                var normalized = TrimValueToRange(value, RestorePhotoEffectVM.kSharpnessRange);
                this.PrepareUndo();
                // Zero turns off both blur and sharpening; a nonzero value sets one of
                // BlurRadius or Amount and turns the other off.
                if (normalized == 0.0)
                {
                    this.BlurRadius = 0.0;
                    this.Amount = 0.0;
                }
                else if (normalized < 0.0)
                {
                    // Map negative sharpness onto the blur range
                    var ratio = RestorePhotoEffectVM.kSharpnessRange.Item3 / RestorePhotoEffectVM.kBlurRange.Item2 * 100.0;
                    // The ratio is 0.7 / 20 * 100 = 3.5, so the minimum sharpness of -1.7 gives a
                    // BlurRadius of 5.95 and -0.5 gives 1.75; the BlurRadius setter would clamp
                    // anything past 20.
                    this.BlurRadius = -(normalized * ratio);
                    this.Amount = 0.0;
                }
                else
                {
                    this.BlurRadius = 0.0;
                    // Positive sharpness is used directly as Amount; the sharpness cap of 0.7 lies
                    // inside the Amount range of 0 to 2, so it passes through unclamped.
                    this.Amount = normalized;
                }
                // The field is set after BlurRadius and Amount, so their change notifications fire
                // before the one for Sharpness.
                _sharpness = normalized;
                this.RaisePropertyChanged(() => this.Sharpness);
            }
        }

        public double Amount
        {
            get
            {
                return _amount;
            }

            set
            {
                // Amount and BlurRadius record no undo themselves; undo snapshots keep only
                // Sharpness, and replaying it through the Sharpness setter derives both again.
                var normalized = TrimValueToRange(value, RestorePhotoEffectVM.kAmountRange);
                if (_amount != normalized)
                {
                    _amount = normalized;
                    this.RaisePropertyChanged(() => this.Amount);
                }
            }
        }

        /// <summary>
        /// BlurRadius
        /// </summary> 
        public double BlurRadius
        {
            get
            {
                return _blurRadius;
            }

            set
            {
                var normalized = TrimValueToRange(value, RestorePhotoEffectVM.kBlurRange);
                if (_blurRadius != normalized)
                {
                    _blurRadius = normalized;
                    this.RaisePropertyChanged(() => this.BlurRadius);
                }
            }
        }

        public Size InputSize
        {
            get
            {
                return _inputSize;
            }

            set
            {
                // Raises a change on every set, even when the size is equal to the current one.
                _inputSize = value;
                this.RaisePropertyChanged(() => this.InputSize);
            }
        }

        #endregion

        //
        // PRESETS
        //
        private void ApplyDelta(double deltaB, double deltaC, double deltaA, double deltaS)
        {
            // One snapshot is pushed for the whole preset, then recording is turned off so the
            // four setters below add no records; a single Undo then reverses the preset. Each sum
            // is clamped by its setter: Brightness at -0.5 with a delta of -0.3 ends at -0.6.
            this.PrepareUndo();
            this.UndoEnabled = false;
            this.Brightness += deltaB;
            this.Contrast += deltaC;
            this.Amount += deltaA;
            this.Saturation += deltaS;
            this.UndoEnabled = true;
        }

        private void Low()
        {

            this.PrepareUndo();
            this.UndoEnabled = false;
            this.Brightness = kLowDarkBrightness;
            this.Contrast = kLowDarkContrast;
            this.Amount = kLowDarkAmount;
            this.Saturation = kLowDarkSaturation;
            this.UndoEnabled = true;
        }

        private void LowDelta()
        {
            // Passes each preset target minus its default; for Amount and Saturation these are
            // equal, so only Brightness and Contrast actually move.
            ApplyDelta(kLowDarkBrightness - kDefaultBrightness,
                       kLowDarkContrast - kDefaultContrast, 
                       kLowDarkAmount - kDefaultAmount, 
                       
                       kLowDarkSaturation - kDefaultSaturation);
        }

        private void Middle()
        {
            this.PrepareUndo();
            this.UndoEnabled = false;
            this.Brightness = kMiddleDarkBrightness;
            this.Contrast = kMiddleDarkContrast;
            this.Amount = kMiddleDarkAmount;
            this.Saturation = kMiddleDarkSaturation;
            this.UndoEnabled = true;
        }

        private void MiddleDelta()
        {
            // Same shape as LowDelta, using the middle-level targets.
            ApplyDelta(kMiddleDarkBrightness - kDefaultBrightness,
                       kMiddleDarkContrast - kDefaultContrast,
                       kMiddleDarkAmount - kDefaultAmount,

                       kMiddleDarkSaturation - kDefaultSaturation);
        }

        private void High()
        {
            this.PrepareUndo();
            this.UndoEnabled = false;
            this.Brightness = kHighBrightness;
            this.Contrast = kHighContrast;
            this.Amount = kHighAmount;
            this.Saturation = kHighSaturation;
            this.UndoEnabled = true;
        }

        private void HighDelta()
        {
            // Same shape as LowDelta, using the high-level targets.
            ApplyDelta(kHighBrightness - kDefaultBrightness,
                      kHighContrast - kDefaultContrast,
                      kHighAmount - kDefaultAmount,

                      kHighSaturation - kDefaultSaturation);
        }

        // "Clear" preset
        public void ResetDefault(bool resetZoom, bool resetUndo = true)
        {
            // Recording is off, so the resets push no records; setting Sharpness to 0.0 also
            // zeroes BlurRadius and Amount through the Sharpness setter.
            this.UndoEnabled = false;
            this.Brightness = kDefaultBrightness;
            this.Contrast = kDefaultContrast;
            this.Sharpness = kDefaultAmount;
            this.Saturation = kDefaultSaturation;
            this.BlurRadius = kDefaultBlur;
            // The zoom stays as it is unless resetZoom is true.
            if (resetZoom)
            {
                this.ScaleFactor = RestorePhotoEffectVM.kDefaultScaleFactor;
            }
            this.UndoEnabled = true;
            // With resetUndo false, earlier records remain and the reset adds none, so the next
            // Undo restores the state from before the last recorded change.
            if (resetUndo)
            {
                this.ClearUndo();
            }
        }

        //
        // UNDO/REVERT
        //
        #region UNDO, CANUNDO, CLEARUNDO

        // Snapshot of the effect properties used as an undo record.
        private class PhotoEffectProperties : IPhotoEffectProperties, IPhotoEffectUndoRecord
        {
            /// <summary>
            /// Copies only the four values the interface exposes; Amount and BlurRadius are not
            /// stored because the Sharpness setter derives them.
            /// </summary>
            public PhotoEffectProperties(IPhotoEffectProperties src)
            {
                this.Sharpness = src.Sharpness;
                this.Brightness = src.Brightness;
                this.Contrast = src.Contrast;
                this.Saturation = src.Saturation;
            }

            public double Sharpness { get; private set; }
            public double Brightness { get; private set; } 
            public double Contrast { get; private set; }
            public double Saturation { get; private set; }

            public virtual void ApplyUndo(RestorePhotoEffectVM undoTarget)
            {
                // Sharpness is replayed first. Undo turns recording off before calling this, so
                // these setters push no new records.
                undoTarget.Sharpness = this.Sharpness;
                undoTarget.Brightness = this.Brightness;
                undoTarget.Contrast = this.Contrast;
                undoTarget.Saturation = this.Saturation;
            }
        }

        // subclass for revert
        private class RevertToOriginalUndoRecord : PhotoEffectProperties
        {
            readonly private BitmapSource _prevBitmap;
            public RevertToOriginalUndoRecord(BitmapSource prevBitmap, IPhotoEffectProperties props) : base(props)
            {
                _prevBitmap = prevBitmap;
            }

            public override void ApplyUndo(RestorePhotoEffectVM undoTarget)
            {
                // A null bitmap leaves the current Bitmap in place; the stored settings are
                // restored in either case.
                if (_prevBitmap != null)
                {
                    undoTarget.Bitmap = _prevBitmap;
                }

                base.ApplyUndo(undoTarget);
            }
        }

        /// <summary>
        /// Used last in, first out: the top entry is the newest snapshot, which Undo pops and
        /// Reverted inspects.
        /// </summary>
        private Stack<IPhotoEffectUndoRecord> _undoQueue = new Stack<IPhotoEffectUndoRecord>();

        private void PrepareUndo()
        {
            // Skipped while recording is off, which is how presets, resets, Undo and slider drags
            // limit a batch of changes to one record or none.
            if (this.UndoEnabled)
            {
                var props = new PhotoEffectProperties(this);
                _undoQueue.Push(props);
                RaisePropertyChanged(() => CanUndo);
                RaiseCanRevertToOriginal();
            }
        }

        private void ClearUndo()
        {
            // Clearing also turns recording back on, so a drag or batch left with recording off
            // does not outlast a reset.
            this.UndoEnabled = true;
            _undoQueue.Clear();
            RaisePropertyChanged(() => CanUndo);
            this.RaiseCanRevertToOriginal();
        }

        public void Undo()
        {
            // While recording is off, such as during a slider drag, this does nothing, not even
            // notify.
            if (this.UndoEnabled)
            {
                if (this.CanUndo)
                {
                    // Recording is off while the record is applied so the setters it calls push
                    // nothing; the notifications below are raised even when the stack was empty.
                    this.UndoEnabled = false;
                    var effectProps = _undoQueue.Pop();
                    effectProps.ApplyUndo(this);
                    this.UndoEnabled = true;
                }

                RaisePropertyChanged(() => CanUndo);
                this.RaiseCanRevertToOriginal();
            }
        }

        public bool CanUndo 
        {
            get
            {
                return _undoQueue.Count > 0;
            }
        }

        public bool HasChanges
        {
            get
            {
                // Any undo record counts as a change, including a revert record.
                return this.CanUndo;
            }
        }

        /// <summary>
        /// True when the most recent undo record is a revert to the original.
        /// </summary>
        public bool Reverted
        {
            get
            {
                if (this.CanUndo)
                {
                    // Only the top record is checked, so a later change pushed above a revert
                    // record makes this false again.
                    if(_undoQueue.Peek() is RevertToOriginalUndoRecord)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <param name="bitmap">The bitmap to restore when this record is undone.</param>
        public void RegisterRevertToOriginalUndoRecord(BitmapSource bitmap)
        {
            // Pushed even while recording is off, with a snapshot of the current settings. As the
            // new top entry it makes Reverted true and CanRevertToOriginal false until it is
            // undone or covered by a newer record.
            var record = new RevertToOriginalUndoRecord(bitmap, this);
            _undoQueue.Push(record);

            RaisePropertyChanged(() => CanUndo);
        }

        public void RaiseCanRevertToOriginal()
        {
            RaisePropertyChanged(() => CanRevertToOriginal);
        }

        public bool CanRevertToOriginal
        {
            get
            {
                try
                {
                    // True when there is anything to undo or a backup exists for FilePath, but not
                    // right after a revert; for example, an opened photo with a backup and an
                    // empty stack gives true. Any exception, such as one from the backup check,
                    // yields false.
                    if ((this.HasChanges || FileUtils.DarkroomBackupPhotoExists(this.FilePath)) && !this.Reverted)
                    {
                        return true;
                    }
                }
                catch { }

                return false;
            }
        }

        /// <summary>
        /// UndoEnabled
        /// </summary>
        /// <remarks>
        /// While false, property changes push no undo records.
        /// </remarks>
        private bool _undoEnabled = true;
        private bool UndoEnabled
        {
            get
            {
                return _undoEnabled;
            }

            set
            {
                _undoEnabled = value;
            }
        }

        #endregion

        #region ZOOM

        // Zoom
        private double _scaleFactor = RestorePhotoEffectVM.kDefaultScaleFactor;
        /// <remarks>
        /// ScaleFactor is rounded to 1 decimal place for better comparisons.
        /// </remarks>
        public double ScaleFactor
        {
            get { return _scaleFactor; }

            set
            {
                // Math.Round defaults to rounding half to even, so 1.25 becomes 1.2 while 1.26
                // becomes 1.3.
                _scaleFactor = Math.Round(value, 1);
                RaisePropertyChanged(() => this.ScaleFactor);
            }
        }

        private bool _isOriginalOnlyView = true;

        /// <remarks>
        /// Leaving the original-only view resets the zoom to its default.
        /// </remarks>
        public bool IsOriginalOnlyView
        {
            get
            {
                return _isOriginalOnlyView;
            }

            set
            {
                _isOriginalOnlyView = value;

                // ScaleFactor is reset and announced before IsOriginalOnlyView is raised; setting
                // true leaves the zoom unchanged.
                if (!_isOriginalOnlyView)
                {
                    this.ScaleFactor = RestorePhotoEffectVM.kDefaultScaleFactor;
                }

                RaisePropertyChanged("IsOriginalOnlyView");
            }
        }

        #endregion

        #region Slider Event Handlers

        /// <summary>
        /// OnSliderDragStarted
        /// </summary>
        /// <remarks>
        /// Records one undo entry for the whole drag, then disables undo until the drag completes.
        /// </remarks>
        public void OnSliderDragStarted()
        {
            // The snapshot is taken before recording is turned off, so it holds the values from
            // before the drag.
            this.PrepareUndo();
            this.UndoEnabled = false;
        }

        public void OnSliderDragCompleted()
        {
            // Nothing is pushed when the drag ends; the changes made while dragging are covered by
            // the snapshot taken in OnSliderDragStarted.
            this.UndoEnabled = true;
        }

        #endregion
    }
}
