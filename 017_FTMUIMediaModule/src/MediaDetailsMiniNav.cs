/*
 * Shows a horizontal strip of media thumbnails centred on the selected item of the presenter's
 * sorted media list, with back and forward arrows, a find button, hover tooltips and a sliding
 * animation when the selection moves. Clicks, arrow keys and SelectMedia go through
 * MiniNavAnimationStart, whose timer slides a prebuilt bitmap and whose end step
 * MiniNavAnimationEnd reports the new item back to the presenter; UpdateCollection instead
 * reselects at once without animating. _indexSelected, _imageIndex and _imageHome are shared by
 * painting, hit testing and animation. panelImages_SizeChanged must set up _imageIndex and
 * _imageHome before any of those run, which the constructor does.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.SmartParts;

using FTM.Shared;
using FTM.UI.Common;

using TaldaTor.Shared.Interfaces;
using ImageUtils = FTM.Shared.Controls.ImageProcessing.ImageUtils;

namespace FTM.UI.MediaModule
{
    [ToolboxItem(false)]
    [SmartPart]
    public partial class MediaDetailsMiniNav : UserControl, IMediaDetailsMiniNav
    {
        /// <summary>
        /// Side of one square thumbnail cell in pixels; strip widths, hit-test rectangles and the
        /// slide distance are all whole multiples of it.
        /// </summary>
        private const int CxImage = 40;
        /// <summary>
        /// Gap in pixels between the panel edge and each arrow image, and between the nav panel and
        /// the find button.
        /// </summary>
        private const int CxPadding = 3;

        /// <summary>
        /// Index into the presenter's SortedMediaList shown in each visible cell, left to right, or
        /// -1 for an empty cell; its length is the cell count set on resize.
        /// </summary>
        private List<int> _imageIndex;
        /// <summary>
        /// Background colour darkened to 91%, used for the rounded panel, empty cells and erasing
        /// behind arrow hover images.
        /// </summary>
        private Color _newColor;
        /// <summary>
        /// Bitmap and on-screen surface that exist only while a slide runs; created in
        /// MiniNavAnimationStart and disposed in MiniNavAnimationEnd.
        /// </summary>
        private Image _image;
        private Graphics _graphics;
        /// <summary>
        /// Last pointer position recorded by panelImages_MouseMove.
        /// </summary>
        private Point _ptLast;
        /// <summary>
        /// One-based cell position that shows the selected item, the middle cell when the count is
        /// odd.
        /// </summary>
        private int _imageHome;
        /// <summary>
        /// Pixels the strip moves per timer tick.
        /// </summary>
        private int _speed = 10;
        /// <summary>
        /// Position of the current item in SortedMediaList.
        /// </summary>
        private int _indexSelected;
        /// <summary>
        /// +1 slides the strip right, towards lower indices; -1 slides it left.
        /// </summary>
        private int _direction;
        /// <summary>
        /// Total pixels to slide, one cell width per step of index difference.
        /// </summary>
        private int _distance;
        private int _distanceTraveled;
        /// <summary>
        /// SortedMediaList index whose tooltip is showing, or -1, so the tooltip is only re-shown
        /// when the hovered item changes.
        /// </summary>
        private int _overIndex = -1;
        /// <summary>
        /// Current x offset at which the animation bitmap is drawn.
        /// </summary>
        private int _xPos;

        /// <summary>
        /// Set once an arrow hover image has been drawn, so the plain image is restored a single
        /// time when the pointer moves off.
        /// </summary>
        private bool _isDirty;

        /// <summary>
        /// Arrow states read by panelMiniNav_Paint and the mouse handlers; recomputed after each
        /// selection change.
        /// </summary>
        private bool _prevEnabled;
        private bool _nextEnabled;

        /// <summary>
        /// Disposed in Dispose in the designer file.
        /// </summary>
        private MediaDetailsMiniNavPresenter _presenter;

        /// <summary>
        /// ObjectBuilder creates a new presenter for this view when the smart part is built; the
        /// setter gives the presenter a reference back to this view.
        /// </summary>
        [CreateNew]
        public MediaDetailsMiniNavPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public MediaDetailsMiniNav()
        {
            InitializeComponent();

            // Builds _imageIndex and _imageHome from the initial panel width before any paint or
            // mouse handler reads them.
            panelImages_SizeChanged(null, null);

            // A 1 ms interval asks for ticks as fast as the Windows Forms timer allows; the slide
            // speed then comes from _speed per tick.
            timerAnimationDelay.Interval = 1;
            timerAnimationDelay.Tick += timerAnimationDelay_Tick;

            buttonFind.Image = GlobalResources.lpane_index;

            // Keeps the list the sizing call just built and only creates an empty one if it is
            // still null.
            _imageIndex = _imageIndex ?? new List<int>();

            SetDisplayColors();
        }

        /// <summary>
        /// Only the Appearance flag is acted on; other setting changes leave the colours alone.
        /// </summary>
        public void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.Appearance) != 0)
            {
                SetDisplayColors();
            }
        }

        /// <summary>
        /// Re-establishes the selection after the presenter's list changes, without animating, and
        /// pushes the chosen item back to the presenter.
        /// </summary>
        public void UpdateCollection()
        {
            if (_presenter.SortedMediaList != null && _presenter.SortedMediaList.Count > 0)
            {
                if (_presenter.SelectedMedia != null)
                {
                    // IndexOf is given the media ID and yields -1 when the selected item is no
                    // longer in the list.
                    _indexSelected = _presenter.SortedMediaList.IndexOf((int)_presenter.SelectedMedia.ID);
                }

                // An index equal to Count, e.g. 5 in a five-item list, moves to the last item 4
                // instead of falling back to 0 below.
                if (_indexSelected == _presenter.SortedMediaList.Count)
                {
                    _indexSelected--;
                }

                // Any other out-of-range value, including -1, resets to the first item.
                if (_indexSelected < 0 || _indexSelected >= _presenter.SortedMediaList.Count)
                {
                    _indexSelected = 0;
                }

                _presenter.SelectMedia(_presenter.SortedMediaList[_indexSelected], true);

                _prevEnabled = _indexSelected != 0;
                // For a one-item list both flags end false.
                _nextEnabled = _presenter.SortedMediaList.Count != 0 && _indexSelected != _presenter.SortedMediaList.Count - 1;
            }
            else
            {
                // A non-null empty list clears the presenter's selection; a null list leaves it
                // untouched.
                if (_presenter.SortedMediaList != null)
                {
                    _presenter.SelectMedia(null, true);
                }

                _prevEnabled = false;
                _nextEnabled = false;
            }

            // Invalidate(true) repaints the arrows and, through the child panel, the thumbnails.
            panelMiniNav.Invalidate(true);
        }

        /// <summary>
        /// Moves the strip to the given media, animating when its index differs; the presenter is
        /// told of the item when the slide ends. A null media, or one not in the list, only
        /// refreshes the arrow states for the current index.
        /// </summary>
        public void SelectMedia(IMedia media)
        {
            if (media != null)
            {
                int indexSelected = -1;

                if (_presenter.SortedMediaList != null)
                {
                    indexSelected = _presenter.SortedMediaList.IndexOf((int)media.ID);
                }

                if (indexSelected != _indexSelected && indexSelected > -1)
                {
                    // MiniNavAnimationStart already assigns _indexSelected, so the step below
                    // repeats that value.
                    MiniNavAnimationStart(false, indexSelected);
                }

                if (indexSelected > -1)
                {
                    _indexSelected = indexSelected;
                }
            }

            _prevEnabled = _indexSelected != 0;

            // With no list, _nextEnabled keeps its previous value while _prevEnabled is still
            // recomputed.
            if (_presenter.SortedMediaList != null)
            {
                _nextEnabled = _presenter.SortedMediaList.Count != 0 && _indexSelected != _presenter.SortedMediaList.Count - 1;
            }

            panelMiniNav.Invalidate(true);
        }

        /// <summary>
        /// e.g. a background of (200, 220, 240) gives (182, 200, 218); scaling by 0.91 and
        /// truncating keeps each channel within 0 to 255.
        /// </summary>
        private void SetDisplayColors()
        {
            BackColor = Settings.Default.BackgroundPanel;

            int r = (int)(BackColor.R * 0.91);
            int g = (int)(BackColor.G * 0.91);
            int b = (int)(BackColor.B * 0.91);

            _newColor = Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Builds a wide bitmap of the strip with extra cells on both sides, then starts the timer
        /// that slides it by the distance to indexSelected. The bitmap is built before
        /// _indexSelected is updated, so it starts at the old position and the slide reveals the
        /// new one.
        /// </summary>
        private void MiniNavAnimationStart(bool createCommandEntry, int indexSelected)
        {
            // Taking focus routes later key presses to this control; the tooltip is hidden so it
            // does not sit over the moving strip.
            Focus();
            toolTip.Hide(panelImages);

            // e.g. with five cells _imageHome is 3, so four extra cells are drawn on each side,
            // enough for a slide of up to four positions.
            int extraImageCount = _imageHome + 1;

            _image = CreateImageBitmap(extraImageCount);
            _graphics = panelImages.CreateGraphics();
            // Moving to a lower index slides the image right (+1); a higher index slides it left
            // (-1).
            _direction = indexSelected < _indexSelected ? 1 : -1;
            // e.g. from index 10 to 12 gives 80 pixels, which at 10 pixels per tick is eight
            // frames.
            _distance = Math.Abs((indexSelected - _indexSelected) * CxImage);
            _distanceTraveled = 0;
            // Starts the bitmap shifted left by the extra cells so its middle section lines up
            // with the strip on screen, e.g. -160 for four extra cells.
            _xPos = CxImage * extraImageCount * -1;

            _indexSelected = indexSelected;

            timerAnimationDelay.Start();
        }

        /// <summary>
        /// Releases the animation resources, clamps the index to the list, refreshes and repaints
        /// the arrows, then tells the presenter which item is now selected.
        /// </summary>
        private void MiniNavAnimationEnd()
        {
            _image.Dispose();
            _graphics.Dispose();

            // The list may have shrunk during the slide; clamp to its last item.
            if (_indexSelected > _presenter.SortedMediaList.Count - 1)
            {
                _indexSelected = _presenter.SortedMediaList.Count - 1;
            }

            _prevEnabled = _indexSelected != 0;
            _nextEnabled = _presenter.SortedMediaList.Count != 0 && _indexSelected != _presenter.SortedMediaList.Count - 1;

            panelMiniNav.Invalidate(true);

            // Skipped for an empty list, where the clamp leaves -1.
            if (_indexSelected >= 0 && _indexSelected < _presenter.SortedMediaList.Count)
            {
                _presenter.SelectMedia(_presenter.SortedMediaList[_indexSelected], true);
            }
        }

        /// <summary>
        /// Builds a pill shape: semicircles of diameter Height-1 at each end joined by straight top
        /// and bottom edges. e.g. bounds 200 by 30 give 29-pixel arcs at x 0 and x 170.
        /// </summary>
        private GraphicsPath GenerateGraphicsPath(Rectangle bounds)
        {
            var graphicsPath = new GraphicsPath();

            var startArc = bounds;
            startArc.Width = bounds.Height - 1;
            startArc.Height -= 1;
            var endArc = startArc;
            endArc.X = bounds.X + bounds.Width - endArc.Width - 1;

            // The left arc runs from the bottom (90°) round to the top, the right arc from the top
            // (270°) round to the bottom; the line between them forms the top edge and CloseFigure
            // the bottom.
            graphicsPath.AddArc(startArc, 90, 180);
            graphicsPath.AddArc(endArc, 270, 180);
            graphicsPath.CloseFigure();

            return graphicsPath;
        }

        /// <summary>
        /// Draws a media's picture fitted inside bounds with a 2-pixel margin. Any failure loading
        /// or drawing it is swallowed, so one bad item leaves its cell blank instead of breaking
        /// the strip.
        /// </summary>
        private void DrawMediaImage(IMedia media, Graphics g, Rectangle bounds)
        {
            try
            {
                Image image = ImageUtils.GetMediaImage(media);

                if (image != null)
                {
                    Rectangle rect = bounds;
                    rect.Inflate(-2, -2);

                    rect = ImageUtils.GetScaledRectangle(image, rect);

                    g.DrawImage(image, rect);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Renders extraImageCount cells, then one cell per _imageIndex entry, then extraImageCount
        /// more. Main cell i, counted from 1, shows item i + _indexSelected - _imageHome; e.g. five
        /// cells, home 3 and selection 10 give items 8 to 12. The main pass rewrites _imageIndex,
        /// so it also refreshes the record used by hit testing. Occupied cells get the picture and
        /// a gray frame, and cells outside the list are filled with the panel colour.
        /// </summary>
        private Image CreateImageBitmap(int extraImageCount)
        {
            // e.g. five cells with four extra on each side give 40*5 + 40*8 = 520 by 40 pixels.
            int width = CxImage * _imageIndex.Count + (CxImage * (extraImageCount * 2));
            int height = CxImage;

            Bitmap bitmap = new Bitmap(width, height);
            Rectangle rectangle = new Rectangle(0, 0, CxImage, CxImage);

            using (Graphics imageGraphics = Graphics.FromImage(bitmap))
            {
                try
                {
                    imageGraphics.SmoothingMode = SmoothingMode.AntiAlias;
                    imageGraphics.FillRectangle(SystemBrushes.Control, 0, 0, bitmap.Width, bitmap.Height);

                    using (Pen p = new Pen(Settings.Default.GrayTextColor))
                    {
                        using (SolidBrush brush = new SolidBrush(_newColor))
                        {
                            // Left extras count down from the item before _imageIndex[0], read
                            // before the main pass rewrites the list, so the leftmost cell shows
                            // _imageIndex[0] - extraImageCount.
                            for (int i = extraImageCount; i > 0; i--)
                            {
                                try
                                {
                                    int index = _imageIndex[0] - i;
                                    if (-1 != _imageIndex[0] && 0 <= index && _presenter.SortedMediaList != null &&
                                        index < _presenter.SortedMediaList.Count)
                                    {
                                        DrawMediaImage(_presenter.SortedMediaList[index], imageGraphics, rectangle);
                                        // The frame is inset one pixel and is 37 by 37, so it sits
                                        // inside the cell.
                                        imageGraphics.DrawRectangle(p, rectangle.X + 1, rectangle.Y + 1, rectangle.Width - 3, rectangle.Height - 3);
                                    }
                                    else
                                    {
                                        // Fills a 43-pixel square starting one pixel before the
                                        // cell, covering the whole cell and its edges.
                                        imageGraphics.FillRectangle(brush, rectangle.X - 1, rectangle.Y - 1, rectangle.Width + 3, rectangle.Width + 3);
                                    }
                                }
                                catch (Exception)
                                {
                                    imageGraphics.FillRectangle(brush, rectangle.X - 1, rectangle.Y - 1, rectangle.Width + 3, rectangle.Width + 3);
                                }

                                rectangle.X += CxImage;
                            }

                            for (int i = 1; i <= _imageIndex.Count; i++)
                            {
                                try
                                {
                                    // The home cell, where i equals _imageHome, maps to
                                    // _indexSelected.
                                    int index = i + _indexSelected - _imageHome;

                                    if (0 <= index && _presenter.SortedMediaList != null && index < _presenter.SortedMediaList.Count)
                                    {
                                        _imageIndex[i - 1] = index;

                                        DrawMediaImage(_presenter.SortedMediaList[index], imageGraphics, rectangle);
                                        imageGraphics.DrawRectangle(p, rectangle.X + 1, rectangle.Y + 1, rectangle.Width - 3, rectangle.Height - 3);
                                    }
                                    else
                                    {
                                        _imageIndex[i - 1] = -1;
                                        imageGraphics.FillRectangle(brush, rectangle.X - 1, rectangle.Y - 1, rectangle.Width + 3, rectangle.Width + 3);
                                    }
                                }
                                catch (Exception)
                                {
                                    imageGraphics.FillRectangle(brush, rectangle.X - 1, rectangle.Y - 1, rectangle.Width + 3, rectangle.Width + 3);
                                }

                                rectangle.X += CxImage;
                            }

                            for (int i = 1; i <= extraImageCount; i++)
                            {
                                try
                                {
                                    // Right extras continue from the last main cell, which the
                                    // loop above has just updated.
                                    int index = _imageIndex[_imageIndex.Count - 1] + i;
                                    if (-1 != _imageIndex[_imageIndex.Count - 1] &&
                                        _presenter.SortedMediaList != null && index < _presenter.SortedMediaList.Count)
                                    {
                                        DrawMediaImage(_presenter.SortedMediaList[index], imageGraphics, rectangle);
                                        imageGraphics.DrawRectangle(p, rectangle.X + 1, rectangle.Y + 1, rectangle.Width - 3, rectangle.Height - 3);
                                    }
                                    else
                                    {
                                        imageGraphics.FillRectangle(brush, rectangle.X - 1, rectangle.Y - 1, rectangle.Width + 3, rectangle.Width + 3);
                                    }
                                }
                                catch (Exception)
                                {
                                    imageGraphics.FillRectangle(brush, rectangle.X - 1, rectangle.Y - 1, rectangle.Width + 3, rectangle.Width + 3);
                                }

                                rectangle.X += CxImage;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return bitmap;
        }

        /// <summary>
        /// Paints the pill background over the whole nav panel and the back and forward arrows at
        /// its ends, enabled or disabled per the flags; a zero-size panel is skipped.
        /// </summary>
        private void panelMiniNav_Paint(object sender, PaintEventArgs e)
        {
            var ncr = panelMiniNav.ClientRectangle;

            if (0 < ncr.Width && 0 < ncr.Height)
            {
                var graphics = e.Graphics;
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                using (var pen = new Pen(_newColor))
                {
                    using (var brush = new SolidBrush(_newColor))
                    {
                        using (var graphicsPath = GenerateGraphicsPath(ncr))
                        {
                            graphics.FillPath(brush, graphicsPath);
                            graphics.DrawPath(pen, graphicsPath);
                        }
                    }
                }

                // The back arrow sits CxPadding from the left, centred vertically; the forward
                // arrow reuses the rectangle at the right edge. The mouse handlers rebuild the
                // same rectangles for hit testing, so the geometry must stay in step.
                var rect = new Rectangle
                {
                    X = CxPadding,
                    Y = (panelMiniNav.Height - GlobalResources.NavBackEnabled.Height) / 2,
                    Width = GlobalResources.NavBackEnabled.Width,
                    Height = GlobalResources.NavBackEnabled.Height
                };

                if (_prevEnabled)
                {
                    graphics.DrawImage(GlobalResources.NavBackEnabled, rect);
                }
                else
                {
                    graphics.DrawImage(GlobalResources.NavBackDisabled, rect);
                }

                rect.X = panelMiniNav.Width - GlobalResources.NavForwardEnabled.Width - CxPadding;

                if (_nextEnabled)
                {
                    graphics.DrawImage(GlobalResources.NavForwardEnabled, rect);
                }
                else
                {
                    graphics.DrawImage(GlobalResources.NavForwardDisabled, rect);
                }
            }
        }

        /// <summary>
        /// Renders the strip with no extra cells at the panel's top-left and draws a three-pixel
        /// highlight frame around the home cell.
        /// </summary>
        private void panelImages_Paint(object sender, PaintEventArgs e)
        {
            var ncr = panelImages.ClientRectangle;

            if (0 < ncr.Width && 0 < ncr.Height)
            {
                var graphics = e.Graphics;

                using (Image image = CreateImageBitmap(0))
                {
                    graphics.DrawImageUnscaled(image, ncr.X, ncr.Y);
                }

                Rectangle rectangle = new Rectangle(0, 0, CxImage, CxImage);

                // e.g. home cell 3 puts the frame at x 80; the three nested rectangles are 39, 37
                // and 35 pixels wide.
                rectangle.X += (_imageHome - 1) * CxImage;
                rectangle.Width -= 1;
                rectangle.Height -= 1;
                graphics.DrawRectangle(SystemPens.Highlight, rectangle);
                rectangle.Inflate(-1, -1);
                graphics.DrawRectangle(SystemPens.Highlight, rectangle);
                rectangle.Inflate(-1, -1);
                graphics.DrawRectangle(SystemPens.Highlight, rectangle);
            }
        }

        /// <summary>
        /// Recomputes the cell count and home cell from the thumbnail panel width and marks every
        /// cell empty; the next paint refills them. The designer wires it to the nav panel's
        /// SizeChanged, and the constructor calls it directly. e.g. width 215 gives 5 cells and
        /// home 3; width 160 gives 4 cells and home 2.
        /// </summary>
        private void panelImages_SizeChanged(object sender, EventArgs e)
        {
            int iIndices = panelImages.Width / CxImage;

            _imageHome = iIndices / 2 + iIndices % 2;

            _imageIndex = new List<int>(iIndices);

            for (int i = 0; i < iIndices; i++)
            {
                _imageIndex.Add(-1);
            }

            panelMiniNav.Invalidate(true);
        }

        /// <summary>
        /// Hit-tests cells laid out from an offset of half the unused width; clicking an occupied
        /// cell other than the selection animates to it.
        /// </summary>
        private void panelImages_MouseClick(object sender, MouseEventArgs e)
        {
            var ncr = panelImages.ClientRectangle;
            var point = new Point(e.X, e.Y);
            var rect = new Rectangle
            {
                X = ncr.X + ((ncr.Width - (CxImage * _imageIndex.Count)) / 2),
                Y = ncr.Y,
                Width = CxImage,
                Height = CxImage
            };

            for (int i = 0; i < _imageIndex.Count; i++)
            {
                if (rect.Contains(point))
                {
                    if (-1 != _imageIndex[i] && _indexSelected != _imageIndex[i])
                    {
                        MiniNavAnimationStart(true, _imageIndex[i]);
                    }
                    break;
                }

                rect.X += CxImage;
            }
        }

        /// <summary>
        /// Shows the hovered item's name below its cell, and a hand cursor over occupied cells
        /// other than the selection.
        /// </summary>
        private void panelImages_MouseMove(object sender, MouseEventArgs e)
        {
            var ncr = panelImages.ClientRectangle;
            var point = new Point(e.X, e.Y);

            // Ignores a move to the recorded point; _ptLast is only recorded when the pointer is
            // over no cell, since a hit returns first.
            if (!point.Equals(_ptLast))
            {
                var rect = new Rectangle
                {
                    X = ncr.X + ((ncr.Width - (CxImage * _imageIndex.Count)) / 2),
                    Y = ncr.Y,
                    Width = CxImage,
                    Height = CxImage
                };

                for (int i = 0; i < _imageIndex.Count; i++)
                {
                    if (rect.Contains(point))
                    {
                        if (-1 != _imageIndex[i])
                        {
                            if (_indexSelected != _imageIndex[i])
                            {
                                panelImages.Cursor = Cursors.Hand;
                            }

                            if (_overIndex != _imageIndex[i])
                            {
                                _overIndex = _imageIndex[i];

                                // Names over 80 characters are cut to 80 and get "..." appended.
                                string sName = (_presenter.SortedMediaList[_imageIndex[i]])?.ToString() ?? string.Empty;

                                if (80 < sName.Length)
                                {
                                    sName = sName.Substring(0, 80);
                                    sName += "...";
                                }

                                toolTip.Show(sName, panelImages, rect.X, rect.Y + rect.Height);
                            }
                        }
                        else
                        {
                            _overIndex = -1;
                            toolTip.Hide(panelImages);
                        }
                        return;
                    }

                    // Runs for each cell before the one under the pointer, and for every cell when
                    // there is no hit.
                    panelImages.Cursor = Cursors.Default;

                    rect.X += CxImage;
                }

                _ptLast = point;
            }
        }

        private void panelImages_MouseLeave(object sender, EventArgs e)
        {
            toolTip.Hide(panelImages);
        }

        /// <summary>
        /// Draws arrow hover states straight onto the panel, outside Paint: it erases behind the
        /// arrow with the panel colour and draws the hover image while the pointer is over an
        /// enabled arrow, then the plain image once after it leaves.
        /// </summary>
        private void panelMiniNav_MouseMove(object sender, MouseEventArgs e)
        {
            using (var graphics = panelMiniNav.CreateGraphics())
            {
                using (var brush = new SolidBrush(_newColor))
                {
                    var rect = new Rectangle
                    {
                        X = CxPadding,
                        Y = (panelMiniNav.Height - GlobalResources.NavBackEnabled.Height) / 2,
                        Width = GlobalResources.NavBackEnabled.Width,
                        Height = GlobalResources.NavBackEnabled.Height
                    };

                    if (_prevEnabled && rect.Contains(e.Location))
                    {
                        // The flag is shared by both arrows.
                        _isDirty = true;
                        panelMiniNav.Cursor = Cursors.Hand;
                        graphics.FillRectangle(brush, rect);
                        graphics.DrawImage(GlobalResources.NavBackEnabledHover, rect);
                    }
                    else if (_prevEnabled && _isDirty)
                    {
                        _isDirty = false;
                        panelMiniNav.Cursor = Cursors.Default;
                        graphics.FillRectangle(brush, rect);
                        graphics.DrawImage(GlobalResources.NavBackEnabled, rect);
                    }

                    rect.X = panelMiniNav.Width - GlobalResources.NavForwardEnabled.Width - CxPadding;

                    if (_nextEnabled && rect.Contains(e.Location))
                    {
                        _isDirty = true;
                        panelMiniNav.Cursor = Cursors.Hand;
                        graphics.FillRectangle(brush, rect);
                        graphics.DrawImage(GlobalResources.NavForwardEnabledHover, rect);
                    }
                    else if (_nextEnabled && _isDirty)
                    {
                        _isDirty = false;
                        panelMiniNav.Cursor = Cursors.Default;
                        graphics.FillRectangle(brush, rect);
                        graphics.DrawImage(GlobalResources.NavForwardEnabled, rect);
                    }
                }
            }
        }

        /// <summary>
        /// A click on an enabled back arrow steps one item back and on an enabled forward arrow one
        /// item forward, both animated; the back arrow is checked first and returns.
        /// </summary>
        private void panelMiniNav_MouseClick(object sender, MouseEventArgs e)
        {
            var rect = new Rectangle
            {
                X = CxPadding,
                Y = (panelMiniNav.Height - GlobalResources.NavBackEnabled.Height) / 2,
                Width = GlobalResources.NavBackEnabled.Width,
                Height = GlobalResources.NavBackEnabled.Height
            };

            if (_prevEnabled && rect.Contains(e.Location))
            {
                MiniNavAnimationStart(true, _indexSelected - 1);
                return;
            }

            rect.X = panelMiniNav.Width - GlobalResources.NavForwardEnabled.Width - CxPadding;

            if (_nextEnabled && rect.Contains(e.Location))
            {
                MiniNavAnimationStart(true, _indexSelected + 1);
            }
        }

        /// <summary>
        /// Sizes the nav panel to a whole, odd number of cells plus room for both arrows, then
        /// places the find button after it. e.g. width 400, button 30, arrow 16: 367 remain, arrow
        /// room is (4+16+3)*2 = 46, and 321 fits 8 cells; trimmed to 320 and made odd at 280, the
        /// panel becomes 326 wide. Without room for one cell the panel is hidden.
        /// </summary>
        private void MediaDetailsMiniNav_SizeChanged(object sender, EventArgs e)
        {
            var rect = ClientRectangle;
            rect.Width -= buttonFind.Width + CxPadding;

            int extra = (4 + GlobalResources.NavBackDisabled.Width + CxPadding) * 2;
            rect.Width -= extra;

            int num = rect.Width / CxImage;

            if (num != 0)
            {
                // Since num*40 is at most the width and less than twice it, this removes the
                // remainder and leaves exactly num*40.
                rect.Width -= rect.Width % (num * CxImage);
                // An even count drops one cell so a middle home cell exists.
                if ((num % 2) == 0)
                {
                    rect.Width -= CxImage;
                }

                rect.Width += extra;

                if (rect.Width < extra)
                {
                    rect.Width = 0;
                }

                panelMiniNav.Visible = true;
                panelMiniNav.Size = new Size(rect.Width, panelMiniNav.Height);
            }
            else
            {
                rect.Width = 0;
                panelMiniNav.Visible = false;
            }

            buttonFind.Location = new Point(panelMiniNav.Location.X + rect.Width + CxPadding, buttonFind.Location.Y);
        }

        private void buttonFind_Click(object sender, EventArgs e)
        {
            _presenter.FindMediaDialog();
        }

        /// <summary>
        /// Each tick moves the bitmap _speed pixels and redraws it through _graphics, outside
        /// Paint, with the home-cell highlight on top; the first tick after the full distance is
        /// covered stops the timer and finishes the move.
        /// </summary>
        private void timerAnimationDelay_Tick(object sender, EventArgs e)
        {
            if (_distanceTraveled < _distance)
            {
                _xPos += _direction * _speed;
                _graphics.DrawImageUnscaled(_image, _xPos, 0);

                Rectangle rectangle = new Rectangle(0, 0, CxImage, CxImage);

                rectangle.X += (_imageHome - 1) * CxImage;
                rectangle.Width -= 1;
                rectangle.Height -= 1;
                _graphics.DrawRectangle(SystemPens.Highlight, rectangle);
                rectangle.Inflate(-1, -1);
                _graphics.DrawRectangle(SystemPens.Highlight, rectangle);
                rectangle.Inflate(-1, -1);
                _graphics.DrawRectangle(SystemPens.Highlight, rectangle);

                _distanceTraveled += _speed;
            }
            else
            {
                timerAnimationDelay.Stop();
                MiniNavAnimationEnd();
            }
        }

        /// <summary>
        /// Raises KeyDown for each dialog key, such as the arrow keys, that reaches this control,
        /// so the handler below sees them, then passes the key on for normal dialog processing.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            OnKeyDown(new KeyEventArgs(keyData));
            
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Left and Right step one item through SelectMedia, which animates; at either end of the
        /// list the key is left unhandled. The find button is wired to this handler too.
        /// </summary>
        private void MediaDetailsMiniNav_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Left:
                    if (0 < _indexSelected)
                    {
                        IMedia media = _presenter.SortedMediaList[_indexSelected - 1];
                        SelectMedia(media);
                        e.Handled = true;
                    }
                    break;

                case Keys.Right:
                    if (_indexSelected < _presenter.SortedMediaList.Count - 1)
                    {
                        IMedia media = _presenter.SortedMediaList[_indexSelected + 1];
                        SelectMedia(media);
                        e.Handled = true;
                    }
                    break;
            }
        }
    }
}
