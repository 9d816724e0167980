/*
 * Implements a clone stamp with two modes. In define mode, a click records the source point, and
 * holding Alt keeps the tool in define mode for further picks. In paint mode, the first capture of
 * a stroke fixes Offset as source minus start point and snapshots the whole bitmap into unmanaged
 * memory. Each Stamp call then copies snapshot pixels from the offset position into the brush
 * rectangle, weighted by the brush mask. Release clears Offset and frees the snapshot, so every
 * stroke measures its offset again. Keyboard input and activation switch modes, and the cursor
 * follows the mode.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;

namespace RestorePhotoLibrary.ViewModel.FlawFixTools
{
    /// <summary>
    /// Инструмент "Штамп"
    /// </summary>
    public class StampTool : FlawFixToolBase
    {
        #region Поля

        /// <summary>
        /// Точка с которой инструмент копирует пиксели.
        /// </summary>
        private Point? CapturedPoint { get; set; }

        /// <summary>
        /// The tool starts in define mode, so a source has to be picked first.
        /// </summary>
        private bool _isInDefineState = true;

        /// <summary>
        /// Смещение между захваченой точкой и точкой рисования.
        /// </summary>
        private Vector? Offset { get; set; }

        /// <summary>
        /// Snapshot of the whole bitmap taken at the start of a paint stroke. Stamp reads from it,
        /// so pixels already stamped in the stroke are not sampled again.
        /// </summary>
        private unsafe int* copiedImage;
        private int copiedImageLength;
        #endregion

        #region Свойства

        /// <summary>
        /// Возвращает или устанавливает состояние, при котором пользователь может выбрать источник пикселей для копирования.
        /// </summary>
        public Boolean IsInDefineState
        {
            get
            {
                return _isInDefineState;
            }

            set
            {
                if (_isInDefineState != value)
                {
                    if (_isInDefineState != value && IsActive)
                    {
                        // The field is set before GetCursor, which reads IsInDefineState, so the
                        // new cursor matches the new mode.
                        _isInDefineState = value;
                        BrushCursor = GetCursor();
                        RaisePropertyChanged("BrushCursor");
                    }

                    _isInDefineState = value;
                    RaisePropertyChanged("IsInDefineState");
                }
            }
        }

        /// <summary>
        /// Возвращает состояние, при котором пользователь может рисовать.
        /// </summary>
        public Boolean IsSourceDefined
        {
            get
            {
                return CapturedPoint.HasValue;
            }
        }
        #endregion

        #region Методы



        /// <summary>
        /// Возвращает курсор инструмента.
        /// </summary>
        /// <returns>Курсор</returns>
        protected override Cursor GetCursor()
        {
            if (IsInDefineState)
            {
                return CursorHelper.CreateFromResource("Image/Crosshair_Define.ani");
            }

            return base.GetCursor();
        }

        protected override unsafe void OnCapture(Point point)
        {
            if (IsInDefineState)
            {
                // Clearing Offset makes the next paint stroke measure the offset from the newly
                // picked source.
                Offset = null;
                CapturedPoint = point;

                // Without Alt held the tool switches straight to painting; with Alt it stays ready
                // for another pick.
                if (Keyboard.Modifiers != ModifierKeys.Alt)
                {
                    IsInDefineState = false;
                }

                RaisePropertyChanged("IsSourceDefined");
            }
            else
            {
                if (!CapturedPoint.HasValue)
                {
                    // Painting with no source releases mouse capture so the stroke does not
                    // continue.
                    Mouse.Capture(null);
                    return;
                }

                if (!Offset.HasValue)
                {
                    // Subtracting two points gives a vector, e.g. source (100, 50) and start (300,
                    // 80) give (−200, −30), and it stays fixed for the whole stroke.
                    Offset = CapturedPoint - point;
                }

                IsInDefineState = false;

                // The snapshot takes 4 bytes per pixel of the full bitmap, e.g. 4000×3000 needs
                // 48,000,000 bytes, allocated on every stroke and freed in CleanUp.
                copiedImageLength = BitmapSize.Width * BitmapSize.Height * 4;
                copiedImage = (int*)Marshal.AllocHGlobal(copiedImageLength);
                Bitmap.CopyPixels(new Int32Rect(0, 0, BitmapSize.Width, BitmapSize.Height),
                                                (IntPtr)copiedImage,
                                                copiedImageLength,
                                                BitmapSize.Width * 4);

                Stamp(point);
            }
        }
        /// <summary>
        /// Обрабатывает событие Draw относительно выбранного инструмента.
        /// </summary>
        /// <param name="point">Точка, по которой пользователь щелкнул мышкой.</param>        
        protected override void OnDraw(Point point)
        {
            Stamp(point);
        }

        /// <summary>
        /// Обрабатывает событие Release относительно выбранного инструмента.
        /// </summary>
        /// <param name="point">Точка, по которой пользователь щелкнул мышкой.</param>        
        protected override void OnRelease(Point point)
        {
            // Ending the stroke drops the offset and frees the snapshot.
            Offset = null;
            CleanUp();

            // Leaves define mode after a pick once Alt is no longer held.
            if (IsInDefineState && Keyboard.Modifiers != ModifierKeys.Alt)
            {
                IsInDefineState = false;
            }
        }

        /// <summary>
        /// Обрабатывает события клавиатуры для выбранного инструмента.
        /// </summary>
        /// <param name="key">Клавиша</param>
        /// <param name="state">Состояние клавишы</param>
        protected override void OnKeyInput(Key key, System.Windows.Input.KeyStates state)
        {
            // Unless the tool is in define mode with no source, define mode follows whether Alt is
            // held, so Alt switches to picking and releasing it switches back.
            if (!IsInDefineState || IsSourceDefined)
            {
                IsInDefineState = Keyboard.Modifiers == ModifierKeys.Alt;
            }
        }

        /// <summary>
        /// Обрабатывает событие активации выбранного инструмента.        
        /// </summary>        
        protected override void OnActivated()
        {
            // Without a source the tool opens in define mode, since painting needs one.
            if (!IsSourceDefined)
            {
                IsInDefineState = true;
            }

            BrushHardness = 0.99f;

            RaisePropertyChanged("IsSourceDefined");
            base.OnActivated();
        }
        /// <summary>
        /// Обрабатывает событие деактивации выбранного инструмента.       
        /// </summary>
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            // Leaving the tool turns define mode off and frees any snapshot still held.
            IsInDefineState = false;
            CleanUp();
        }

        /// <summary>
        /// Выполняет операцию штамповки. 
        /// </summary>
        /// <param name="point">Координаты точки на битмапе.</param>
        unsafe private void Stamp(Point point)
        {
            var brushRect = CreateValidatedBrushRect((int)point.X, (int)point.Y);
            if (!brushRect.HasArea || Offset == null)
            {
                return;
            }

            int bitmapWidth = BitmapSize.Width;
            int bitmapHeight = BitmapSize.Height;

            // The source square is BrushSize wide, centred on the pointer plus Offset. It may
            // reach outside the bitmap, which the loops below handle pixel by pixel.
            var copiedRect = new Int32Rect((int)point.X + (int)Offset.Value.X - BrushSize / 2,
                                           (int)point.Y + (int)Offset.Value.Y - BrushSize / 2,
                                           BrushSize,
                                           BrushSize);

            int rectStride = brushRect.Width * 4;
            int rectByteLength = brushRect.Width * brushRect.Height * 4;
            int* rectPixelsBuffer = (int*)Marshal.AllocHGlobal(rectByteLength);

            Bitmap.CopyPixels(brushRect, (IntPtr)rectPixelsBuffer, rectByteLength, rectStride);

            UndoAction.PushFrame(new DrawingUndoData(brushRect, (byte*)rectPixelsBuffer, rectByteLength));

            // When the brush rectangle is cut off at the left or top edge, these skip the lost
            // part of the source square and the mask. For example, BrushSize 20 with a rectangle
            // 13 wide at X 0 gives 7.
            int xOffset = brushRect.Width < copiedRect.Width && brushRect.X == 0 ? copiedRect.Width - brushRect.Width : 0;
            int yOffset = brushRect.Height < copiedRect.Height && brushRect.Y == 0 ? copiedRect.Height - brushRect.Height : 0;

            for (int i = 0; i < brushRect.Width; i++)
            {
                int x = i + copiedRect.X + xOffset;

                if (x < 0)
                {
                    // Source columns left of the image are skipped, and the loop stops at the
                    // right edge because x only grows.
                    continue;
                }

                if (x >= bitmapWidth)
                {
                    break;
                }

                for (int k = 0; k < brushRect.Height; k++)
                {
                    int y = k + copiedRect.Y + yOffset;

                    if (y < 0)
                    {
                        continue;
                    }

                    if (y >= bitmapHeight)
                    {
                        break;
                    }

                    // Index of the alpha byte of the mask pixel that matches this brush position.
                    int opacityOffset = (k + yOffset) * BrushSize * 4 + (i + xOffset) * 4 + 3;

                    Byte opacityMask = BrushMask[opacityOffset];
                    if (opacityMask > 0)
                    {
                        // The snapshot pixel at the source position (bg) is blended over the
                        // snapshot pixel indexed from the brush rectangle. Its alpha is then
                        // scaled by the mask (255 with mask 64 gives 64) and the result is blended
                        // onto the current pixel.
                        int  copiedPixel = copiedImage[(brushRect.Y + k + yOffset) * bitmapWidth + brushRect.X + i + xOffset];

                        int* pixelColor = ((int*)rectPixelsBuffer) + k * brushRect.Width + i;
                        int bg = copiedImage[y * bitmapWidth + x];
                        int fg = AlphaBlend(copiedPixel, bg);
                        
                        byte* c = (byte*)&fg;

                        c[3]  = (byte)(c[3] * opacityMask / 255);

                        *pixelColor = AlphaBlend(*pixelColor, fg);
                    }
                }
            }

            // Writes the blended rectangle back into the shared bitmap after the undo frame for it
            // was pushed above.
            Bitmap.WritePixels(brushRect, (IntPtr)rectPixelsBuffer, rectByteLength, rectStride);

            Marshal.FreeHGlobal((IntPtr)rectPixelsBuffer);
        }

        /// <summary>
        /// Очищает промежуточные буфера после выполнения каждого штриха. 
        /// </summary>
        unsafe private void CleanUp()
        {
            // The null check lets both release and deactivation call this without freeing the
            // snapshot twice.
            if (copiedImage != null)
            {
                Marshal.FreeHGlobal((IntPtr)copiedImage);

                copiedImage = null;
                
                copiedImageLength = 0;
            }

            // Requests a forced collection of all generations without blocking and without
            // compaction.
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, false, false);
        }

        #endregion
    }
}
