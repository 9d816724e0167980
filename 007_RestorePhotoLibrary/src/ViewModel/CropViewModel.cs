/*
 * Holds the crop state for one bitmap: the shape being edited as a live SelectionBase, the last
 * applied selection and shape, and the mask geometry derived from them. Choosing a shape through
 * CurrentShape or SetSelection creates a fresh selection, and its SelectionChanged events
 * recompute CanSetMask. SetMask turns the live selection into a mask covering everything outside
 * it, stores it as the applied selection and drops the live one. GetCropGeometry, GetUndoState and
 * GetCropShapeAngle then read the applied selection, and setting TargetBitmap resets all of it.
 */
using System;
using FTM.Shared.ViewModels;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using RestorePhotoLibrary.Helpers;

namespace RestorePhotoLibrary.ViewModel
{
    public class CropViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// The applied selection and shape are what the last SetMask committed. They outlive the
        /// live Selection, which SetMask clears.
        /// </summary>
        private SelectionBase _appliedSelection;
        private CropShape _appliedShape;
        private BitmapSource _bitmap;
        private CropShape _currentShape;

        public BitmapSource TargetBitmap
        {
            get { return _bitmap; }
            set 
            {
                _bitmap = value;
                RaisePropertyChanged("TargetBitmap");
                RaisePropertyChanged("HasShapeTool");
                RaisePropertyChanged("RealBitmapSize");
                // Reset sets CurrentShape to Unidentified, which clears Selection, the mask and
                // the applied state, so a new bitmap starts with no crop.
                Reset();
                Selection?.UpdateBitmapSize(value);
            }
        }
        public Rect RealBitmapSize { get { return _bitmap != null ? new Rect(0, 0, _bitmap.PixelWidth, _bitmap.PixelHeight) : Rect.Empty; } }

        #endregion

        #region Public Properties

        /// <summary>
        /// Текущая выделение
        /// </summary>
        public SelectionBase Selection
        {
            get { return Get<SelectionBase>("Selection"); }
            // Moves the SelectionChanged subscription from the old selection to the new one. Only
            // the current selection then drives CanSetMask, and a discarded one no longer calls
            // back.
            private set
            {
                var selection = Selection;
                if (selection != null)
                    selection.SelectionChanged -= Selection_SelectionChanged;

                if (value != null)
                    value.SelectionChanged += Selection_SelectionChanged;

                Set(value, "Selection");
                RaisePropertyChanged("HasShapeTool");
            }
        }

        /// <summary>
        /// Изменение координат выделения
        /// </summary>
        private void Selection_SelectionChanged(object sender, EventArgs e)
        {
            // обновлять доступность кнопки примения выделения
            CanSetMask = EvalueateCanSetMask(Selection.GetGeometry());
        }

        /// <summary>
        /// Маска
        /// </summary>
        public Geometry MaskGeometry
        {
            get { return Get<Geometry>("MaskGeometry"); }
            private set
            {
                Set(value, "MaskGeometry");
                RaisePropertyChanged("IsMasked");
            }
        }

        /// <summary>
        /// Clears the live selection, the mask and the applied selection; the TargetBitmap setter
        /// calls this on every change.
        /// </summary>
        public void Reset()
        {
            CurrentShape = CropShape.Unidentified;
            MaskGeometry = null;
            _appliedSelection = null;
            _appliedShape = CropShape.Unidentified;
        }

        public CropShape CurrentShape
        {
            get { return _currentShape; }
            set
            {
                _currentShape = value;
                // Every assignment builds a new selection with its default placement, even when
                // the shape is the same. SelectionBase reads the bitmap's pixel size in its
                // constructor, so TargetBitmap must be set before choosing any shape other than
                // Unidentified. Any value outside the four handled ones throws
                // NotSupportedException.
                switch (_currentShape)
                {
                    case CropShape.Round:
                        Selection = new RoundSelection(TargetBitmap);
                        break;
                    case CropShape.RoundedSquare:
                        Selection = new RoundedSquareSelection(TargetBitmap);
                        break;
                    case CropShape.Square:
                        Selection = new SquareSelection(TargetBitmap);
                        break;
                    case CropShape.Unidentified:
                        Selection = null;
                        break;
                    default:
                        throw new NotSupportedException();
                }
                RaisePropertyChanged("CurrentShape");
            }
        }

        /// <summary>
        /// Доступность инструмента выделения
        /// </summary>
        public bool HasShapeTool
        {
            get { return Selection != null; }
        }

        /// <summary>
        /// Доступна ли маска
        /// </summary>
        public bool IsMasked
        {
            get
            {
                return MaskGeometry != null;
            }
        }

        /// <summary>
        /// Можно ли установить маску
        /// </summary>
        public bool CanSetMask
        {
            get { return Get<bool>("CanSetMask"); }
            private set
            {
                Set(value, "CanSetMask");
            }
        }


        /// <summary>
        /// Получить геометрию выделения
        /// </summary>
        /// <returns></returns>
        public Geometry GetCropGeometry()
        {
            // After SetMask the live Selection is null, so the applied one supplies the geometry;
            // with neither, the result is null.
            var _selection = Selection ?? _appliedSelection;
            if (_selection == null)
                return null;
            return _selection.GetGeometry();
        }

        /// <summary>
        /// Установить маску
        /// </summary>
        public void SetMask()
        {
            if (Selection != null)
            {
                // Exclude subtracts the selection from the full-bitmap rectangle, so the mask is
                // the area outside the crop. Clone keeps the mask fixed even if the selection's
                // geometry object is later changed in place.
                var full = new RectangleGeometry(RealBitmapSize);
                var cg = new CombinedGeometry(full, Selection.GetGeometry().Clone());
                cg.GeometryCombineMode = GeometryCombineMode.Exclude;
                MaskGeometry = cg;
            }
            else
                MaskGeometry = null;
            // The selection is remembered before CurrentShape is reset, because that reset
            // replaces Selection with null and hides the tool.
            _appliedSelection = Selection;
            _appliedShape = CurrentShape;
            CurrentShape = CropShape.Unidentified;
        }

        public void SetSelection(CropShape shape)
        {
            CurrentShape = shape;

            // After a SetMask, reopening the tool puts the previously applied position, size and
            // angle onto the fresh selection instead of the default placement. ApplySelection
            // raises no SelectionChanged, so CanSetMask is recomputed on the next line.
            if (_appliedSelection != null)
                Selection.ApplySelection(_appliedSelection.Left, _appliedSelection.Top, _appliedSelection.Width, _appliedSelection.Height, _appliedSelection.Angle);
            CanSetMask = Selection != null ? EvalueateCanSetMask(Selection.GetGeometry()) : false;
        }

        /// <summary>
        /// Вычислить, хватает ли выделения
        /// </summary>
        /// <param name="cropGeometry"></param>
        /// <returns></returns>
        private bool EvalueateCanSetMask(Geometry cropGeometry)
        {
            // True only when the selection partly overlaps the bitmap. For a 1000x800 bitmap, a
            // 720x720 square fully inside gives an intersection area of 518400, above 0 and below
            // 800000, so a mask is allowed. A selection covering the whole bitmap gives exactly
            // 800000 and one entirely outside gives 0; both return false.
            if (cropGeometry == null)
                return false;
            // The intersect geometry is created once and reused, with both operands replaced on
            // each call.
            if (cg == null)
            {
                cg = new CombinedGeometry();
                cg.GeometryCombineMode = GeometryCombineMode.Intersect;
            }
            cg.Geometry1 = new RectangleGeometry(RealBitmapSize);
            cg.Geometry2 = cropGeometry;

            // Rounding the area to whole units makes an overlap of under half a unit count as
            // none.
            var area = Math.Round(cg.GetArea());
            return area > 0 && area < RealBitmapSize.Height * RealBitmapSize.Width;
        }
        System.Windows.Media.CombinedGeometry cg;

        public IUndoAction GetUndoState()
        {
            // The undo snapshot holds only the committed selection and shape, not the one still
            // being edited.
            return new UndoAction<CropUndoData>(new CropUndoData(_appliedSelection, _appliedShape));
        }

        public void KeyInput(Key key, KeyStates keyStates)
        {
            if (Selection == null)
                return;

            // Each arrow key moves the selection by one pixel, and other keys are ignored. The
            // selection's setters raise SelectionChanged, so CanSetMask follows.
            switch (key)
            {
                case Key.Up:
                    Selection.Top -= 1;
                    break;
                case Key.Down:
                    Selection.Top += 1;
                    break;
                case Key.Left:
                    Selection.Left -= 1;
                    break;
                case Key.Right:
                    Selection.Left += 1;
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// Получить угол выделения
        /// </summary>
        /// <returns></returns>
        public double? GetCropShapeAngle()
        {
            double? result = null;
            // Angles within 0.8 degrees of 0 or 360 count as unrotated and give null. For example,
            // 359.5 gives 360 - 359.5 = 0.5, below 0.8, so null, while 5 comes back as 5. No
            // applied selection also gives null.
            double significantAngle = 0.8;

            result = _appliedSelection?.Angle;
            if (result.HasValue && (Math.Abs(result.Value) < significantAngle || 360 - result.Value < significantAngle))
                result = null;
            return result;
        }

        #endregion
    }
}
