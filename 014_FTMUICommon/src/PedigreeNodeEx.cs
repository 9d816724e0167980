/*
 * Draws one person box of a pedigree chart on a button control and manages two small clickable
 * hint icons, a leaf and a FamilySearch icon, that overhang its top-right corner. The icons are
 * separate TransparentControl instances added to this node's parent rather than to the node, so
 * they can reach past its edges. Because of that, the node moves them in OnMove and OnSizeChanged,
 * re-attaches them in OnParentChanged, raises them in z-order on focus, mouse and invalidate
 * events, and removes and disposes them itself. Painting runs the base painting with the
 * PaintBackground override for the fill, then adds text and an optional thumbnail in double-line
 * mode, then a border.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.Drawing.Drawing2D;
using TaldaTor.Shared;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.UI.Common.Properties;
using TaldaTor.Shared.Interfaces;
using Settings = FTM.Shared.Settings;

namespace FTM.UI.Common
{
    /// <summary>
    /// Represents a node in a pedigree chart.
    /// </summary>
    public class PedigreeNodeEx : GradientImageButton
    {
        private const int PushButtonWidth = 14;

        private static int BorderSize = SystemInformation.Border3DSize.Width * 2;

        /// <summary>
        /// When true, and the node is neither selected, hot nor secondary-selected,
        /// PaintDoubleLineText draws the text in GrayTextColor.
        /// </summary>
        private bool _addPerson = false;
        private bool _connected = false;
        private bool _showLeaf = false;
        private bool _showFamilySearchLeaf = false;
        
        private bool _showThumbnail = false;

        // Things related to the person in this node.
        private string _firstLine = "";
        private string _secondLine = "";
        private bool _doubleLineText = false;
        private bool _female = false;
        private int _recordsCount = 0;
        private int _treesCount = 0;
        private int _familySearchRecordsCount = 0;
        private int _familySearchTreesCount = 0;
        private IPerson _person = null;
        /// <summary>
        /// The two hint icons. Each is created on its first show, and later shows only hide or show
        /// it. They sit in the parent's Controls, and this node removes and disposes them.
        /// </summary>
        private TransparentControl _leafCtrl;
        private TransparentControl _familyCtrl;

        private static Lazy<Font> _firstLineFont = new Lazy<Font>(() => { return new Font(GlobalStrings.Font_SegoeUI, 14F, GraphicsUnit.Pixel); });
        
        private static Lazy<Font> _firstLineFontLarge = new Lazy<Font>(() => { return new Font(GlobalStrings.Font_SegoeUI, 15F, GraphicsUnit.Pixel); });
        
        private static Lazy<Font> _secondLineFont = new Lazy<Font>(() => { return new Font(GlobalStrings.Font_SegoeUI, 13F, GraphicsUnit.Pixel); });

        private static Lazy<Font> _secondLineFontLarge = new Lazy<Font>(() => { return new Font(GlobalStrings.Font_SegoeUI, 14F, GraphicsUnit.Pixel); });

        private IContainer components;

        public PedigreeNodeEx()
        {
            // Designer setup gives the default 260x52 size that the layout examples below assume.
            InitializeComponent();

            // By default PedigreeNodeEx doesn't use gradient effect
            DrawGradient = false;
            // The icons are in the parent's control collection, so disposing this node alone would
            // leave them there. This handler detaches and disposes each icon and clears its field,
            // so later position and z-order calls skip it.
            this.Disposed += new EventHandler((sender, e) => { if (_leafCtrl != null) { _leafCtrl.Parent?.Controls.Remove(_leafCtrl); _leafCtrl.Dispose(); _leafCtrl = null; } if (_familyCtrl != null) { _familyCtrl.Parent?.Controls.Remove(_familyCtrl); _familyCtrl.Dispose(); _familyCtrl = null; } });
        }

#region Public Properties

        /// <summary>
        /// Gets or sets the number of record hints.
        /// </summary>
        public int RecordsCount
        {
            get { return _recordsCount; }
            set { _recordsCount = value; }
        }

        /// <summary>
        /// Gets or sets the number of tree hints.
        /// </summary>
        public int TreesCount
        {
            get { return _treesCount; }
            set { _treesCount = value; }
        }

        /// <summary>
        /// Gets or sets the internet connection status.
        /// </summary>
        public bool Connected
        {
            get
            {
                return _connected;
            }

            set
            {
                // Only a real change swaps the icon images and repaints; assigning the current
                // value does nothing.
                if (_connected != value)
                {
                    _connected = value;
                    SwitchHintsIcons();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of FamilySearch record hints.
        /// </summary>
        public int FamilySearchRecordsCount
        {
            get { return _familySearchRecordsCount; }
            set { _familySearchRecordsCount = value; }
        }

        /// <summary>
        /// Gets or sets the number of FamilySearch tree hints.
        /// </summary>
        public int FamilySearchTreesCount
        {
            get { return _familySearchTreesCount; }
            set { _familySearchTreesCount = value; }
        }

        /// <summary>
        /// Gets or sets whether or not to always show the leaf.
        /// </summary>
        public bool ShowLeaf
        {
            get
            {
                return _showLeaf;
            }

            set
            {
                if (_showLeaf != value)
                {
                    _showLeaf = value;

                    if (_showLeaf)
                    {
                        // The first show builds the icon. Later shows only flip Visible, so the
                        // image chosen here from _connected stays until SwitchHintsIcons replaces
                        // it.
                        if (_leafCtrl == null)
                        {
                            _leafCtrl = new TransparentControl();
                            _leafCtrl.Image = _connected ? Resources.Leaf_hint : Resources.Leaf_hint_offline;
                            // Sizes the control to its image, so the clickable area matches the
                            // icon.
                            _leafCtrl.Size = _leafCtrl.Image.Size;

                            _leafCtrl.Cursor = Cursors.Hand;

                            // Needs Size set first, because the position centres the icon on the
                            // node's top-right corner.
                            UpdateLeafCtrlPosition();

                            // If the node has no parent yet, nothing is added here;
                            // OnParentChanged attaches the icon once a parent is assigned.
                            Parent?.Controls.Add(_leafCtrl);
                            _leafCtrl.Parent = Parent;
                            // Re-raises hover and click with this node as sender, so subscribers
                            // get the node and never the icon control. Hovering also brings both
                            // icons to the front.
                            _leafCtrl.MouseHover += (sender, e) => { LeafMouseHover?.Invoke(this, e); UpdateLeavesZOrder(); };
                            _leafCtrl.Click += (sender, e) => { LeafClick?.Invoke(this, e); };
                        }
                        else
                        {
                            _leafCtrl.Visible = true;
                        }
                    }
                    else
                    {
                        if (_leafCtrl != null)
                        {
                            // Hidden rather than disposed, so turning ShowLeaf back on reuses the
                            // same control.
                            _leafCtrl.Visible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets whether or not to always show the FamilySearch leaf.
        /// </summary>
        public bool ShowFamilySearchLeaf
        {
            get
            {
                return _showFamilySearchLeaf;
            }

            set
            {
                if (_showFamilySearchLeaf != value)
                {
                    _showFamilySearchLeaf = value;

                    if (_showFamilySearchLeaf)
                    {
                        if (_familyCtrl == null)
                        {
                            _familyCtrl = new TransparentControl();
                            // Same pattern as the leaf, using the FamilySearch online and offline
                            // images.
                            _familyCtrl.Image = _connected ? Resources.FS_icon_1 : Resources.FS_offline_icon;
                            _familyCtrl.Size = _familyCtrl.Image.Size;

                            _familyCtrl.Cursor = Cursors.Hand;

                            UpdateFamilySearchCtrlPosition();

                            Parent?.Controls.Add(_familyCtrl);
                            _familyCtrl.Parent = Parent;
                            _familyCtrl.MouseHover += (sender, e) => { FamilyMouseHover?.Invoke(this, e); UpdateLeavesZOrder(); };
                            _familyCtrl.Click += (sender, e) => { FamilyClick?.Invoke(this, e); };
                        }
                        else
                        {
                            _familyCtrl.Visible = true;
                            // Showing the icon again also lifts it above siblings that may have
                            // been raised while it was hidden.
                            UpdateFamilySearchCtrlZOrder();
                        }
                    }
                    else
                    {
                        if (_familyCtrl != null)
                        {
                            _familyCtrl.Visible = false;
                        }
                    }
                }
            }
        }

        public bool ShowThumbnail
        {
            get
            {
                return _showThumbnail;
            }

            set
            {
                if (_showThumbnail != value)
                {
                    _showThumbnail = value;
                    // The thumbnail is drawn only in double-line mode with a Person set; see
                    // OnPaint.
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to display the add person (+).
        /// </summary>
        public bool AddPerson
        {
            get
            {
                return _addPerson;
            }

            set
            {
                if (_addPerson != value)
                {
                    // Changing this does not repaint; the new colour shows at the next paint.
                    _addPerson = value;
                }
            }
        }

        /// <summary>
        /// Object for the person linked to this Pedigree node.
        /// </summary>
        public IPerson Person
        {
            get { return _person; }
            set { _person = value; }
        }

        public bool DoubleLineText
        {
            get { return _doubleLineText; }
            set { _doubleLineText = value; }
        }

        public bool Female
        {
            get { return _female; }
            set { _female = value; }
        }

        public string FirstLine
        {
            get { return _firstLine; }
            set { _firstLine = value; }
        }

        public string SecondLine
        {
            get { return _secondLine; }
            set { _secondLine = value; }
        }

        /// <summary>
        /// Gets or sets the font used to display the text.
        /// </summary>
        public override Font Font
        {
            get
            {
                // Read on every access, so a LargeFonts change applies at the next paint.
                if (!Settings.Default.LargeFonts)
                {
                    return _firstLineFont.Value;
                }
                else
                {
                    return _firstLineFontLarge.Value;
                }
            }

            set
            {
                base.Font = value;
            }
        }

        public Font SecondLineFont
        {
            get
            {
                if (!Settings.Default.LargeFonts)
                {
                    return _secondLineFont.Value;
                }
                else
                {
                    return _secondLineFontLarge.Value;
                }
            }
        }

#endregion

#region Events

        // these events bubble up when the leaf or FamilySearch icon is hovered or clicked.
        public event EventHandler LeafMouseHover;

        public event EventHandler LeafClick;

        public event EventHandler FamilyMouseHover;

        public event EventHandler FamilyClick;

#endregion


        protected override void OnMouseLeave(EventArgs e)
        {
            // As on the enter, focus, leave and invalidate events below, lifts both icons back to
            // the top of the parent's z-order.
            UpdateExtensionCtrlZOrder();
            base.OnMouseLeave(e);
        }

#region Draw Methods
        protected override void OnPaint(PaintEventArgs e)
        {
            // Base painting runs first, so the text, thumbnail and border drawn below land on top
            // of the background fill.
            base.OnPaint(e);

            Graphics g = e.Graphics;

            Rectangle clientRect = this.ClientRectangle;

            // Text and thumbnail are drawn only in double-line mode. Otherwise this method adds
            // only the border.
            if (DoubleLineText)
            {
                PaintDoubleLineText(g, clientRect);

                if (_showThumbnail && Person != null)
                    DrawThumbnail(g, clientRect);
            }

            // The control's BackColor is reset from the tree workspace setting on every paint.
            BackColor = Settings.Default.TreeWorkspaceBackground;

            // Hover nodes are drawn without the gray outline.
            if (!IsHoverNode)
            {
                PaintNodeBorder(g, clientRect);
            }
        }

        protected void PaintNodeBorder(Graphics g, Rectangle bounds)
        {
            using (var pen = new Pen(Settings.Default.GrayTextColor))
            {
                // DrawRectangle with a 1 px pen puts the right and bottom edges at X+Width and
                // Y+Height, one pixel outside the client area. Shrinking by one keeps all four
                // edges visible. The bounds value is a copy, so the caller's rectangle is
                // unchanged.
                bounds.Width--;
                bounds.Height--;
                g.DrawRectangle(pen, bounds);
            }
        }

        protected override void PaintBackground(Graphics g, Rectangle bounds)
        {
            // The native button face is drawn first and then covered by the fill below.
            ButtonRenderer.DrawButton(g, bounds, State);

            Color c1;
            Color c2;
            Color lightShade;
            Color darkShade;
            {
                var color = Settings.Default.ControlColor;

                short r = color.R;
                short gValue = color.G;
                short b = color.B;

                // Each channel is scaled by 0.93 if it is strictly the largest, by 0.8 if strictly
                // the smallest, and by 0.9 otherwise. gValue is compared with the already-scaled
                // r, and b with both scaled values. For example, ControlColor (200, 100, 50) gives
                // r 186, then g 90 (neither largest nor smallest against 186 and 50), then b 40
                // (smallest against 90 and 186).
                r = Convert.ToInt16(r > gValue && r > b ? r * .93 : r < gValue && r < b ? r * .8 : r * .9);
                gValue = Convert.ToInt16(gValue > r && gValue > b ? gValue * .93 : gValue < r && gValue < b ? gValue * .8 : gValue * .9);
                b = Convert.ToInt16(b > gValue && b > r ? b * .93 : b < gValue && b < r ? b * .8 : b * .9);

                darkShade = Color.FromArgb(r, gValue, b);
                // Each light channel lies halfway from the dark channel to 255, using integer
                // division. For example, dark (186, 90, 40) gives light (220, 172, 147).
                lightShade = Color.FromArgb((255 - darkShade.R) / 2 + darkShade.R, (255 - darkShade.G) / 2 + darkShade.G, (255 - darkShade.B) / 2 + darkShade.B);
            }

            // The order of tests picks the colours: Selected comes before hot, then secondary
            // selection, then ShadedDarker, then plain hover white. When FillColor is set, the
            // selected and secondary states use the derived shades instead of the theme's dark
            // colours.
            if (Selected)
            {
                c1 = Settings.Default.ControlDarkColor;
                c2 = Settings.Default.ControlDarkDarkColor;

                if (!FillColor.IsEmpty)
                {
                    c1 = lightShade;
                    c2 = darkShade;
                }
            }
            else if (State == PushButtonState.Hot)
            {
                if (SecondarySelected)
                {
                    c1 = Settings.Default.ControlDarkColor;
                    c2 = Settings.Default.ControlDarkDarkColor;

                    if (!FillColor.IsEmpty)
                    {
                        c1 = lightShade;
                        c2 = darkShade;
                    }
                }
                else if (Selected)
                {
                    c1 = Settings.Default.ControlDarkColor;
                    c2 = Settings.Default.ControlDarkDarkColor;

                    if (!FillColor.IsEmpty)
                    {
                        c1 = lightShade;
                        c2 = darkShade;
                    }
                }
                else
                {
                    // Hot but neither selected nor secondary-selected: plain hover white.
                    c1 = Settings.Default.TreePersonHoverBackgroundWhite;
                    c2 = Settings.Default.TreePersonHoverBackgroundWhite;
                }
            }
            else if (SecondarySelected)
            {
                c1 = Settings.Default.ControlDarkColor;
                c2 = Settings.Default.ControlDarkDarkColor;

                if (!FillColor.IsEmpty)
                {
                    c1 = lightShade;
                    c2 = darkShade;
                }
            }
            else if (ShadedDarker)
            {
                c1 = lightShade;
                c2 = darkShade;
            }
            else
            {
                c1 = Settings.Default.TreePersonHoverBackgroundWhite;
                c2 = Settings.Default.TreePersonHoverBackgroundWhite;
            }
            
            // With DrawGradient off, which the constructor sets as the default, only c2 is used as
            // a solid fill. With it on, c1 at the top fades to c2 at the bottom.
            using (var brush = DrawGradient ? new LinearGradientBrush(bounds, c1, c2, LinearGradientMode.Vertical) : (Brush)new SolidBrush(c2))
            {
                g.FillRectangle(brush, bounds);
            }

            //Second highlight layer of  color.
            if (SecondarySelected)
            {
                // Secondary selection paints a second fill over the whole of bounds, using the
                // theme's light and base control colours.
                c1 = Settings.Default.ControlLightColor;
                c2 = Settings.Default.ControlColor;
                using (var brush = DrawGradient ? new LinearGradientBrush(bounds, c1, c2, LinearGradientMode.Vertical) : (Brush)new SolidBrush(c2))
                {
                    g.FillRectangle(brush, bounds);
                }
            }
        }
        
        private void DrawThumbnail(Graphics g, Rectangle Nodebounds)
        {
            bool smartCrop = Settings.Default.CropImages;

            // A square whose side is the node's height, at the node's left edge. At the default
            // 260x52 size this is 52x52, and PaintDoubleLineText starts the text at x=65 to clear
            // it.
            Rectangle rectangle = new Rectangle(Nodebounds.Left, Nodebounds.Top, Nodebounds.Height, Nodebounds.Height);

            Color Background = Settings.Default.TreePersonHoverBackgroundWhite;

            Image media;

            if (_person != null)
            {
                // Uses a ready thumbnail first, then loads the photo file if it is an image, then
                // falls back to a placeholder chosen by sex. Placeholders are never cropped.
                if (Person.Photo != null && Person.Photo.Thumbnail != null)
                {
                    media = Person.Photo.Thumbnail;
                }
                else if (Person.Photo != null && ImageUtils.IsImage(Person.Photo.Filename))
                {
                    media = FTM.Shared.Controls.ImageProcessing.ImageUtils.GetMediaImage(Person.Photo);
                }
                else
                {
                    media = _person.Sex == Sex.Female ? GlobalResources.female_pink : _person.Sex == Sex.Male ? GlobalResources.male_blue : GlobalResources.silhouette_unknown;
                    smartCrop = false;
                }
            }
            else
            {
                //Not in tree
                media = Female ? GlobalResources.female_pink : GlobalResources.male_blue;
                smartCrop = false;
            }

            using (SolidBrush b = new SolidBrush(Background))
            {
                Rectangle r = new Rectangle(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height);

                // Landscape images are never cropped; they go to the scaled branch.
                if (media.Width > media.Height)
                {
                    smartCrop = false;
                }

                if (smartCrop)
                {
                    // Takes a square as wide as the image from its top. For example, a 300x400
                    // portrait gives its top 300x300, drawn into the square thumbnail area without
                    // distortion.
                    Rectangle croprect = new Rectangle(0, 0, media.Width, media.Width);

                    using (Image thumb = FTM.Shared.Controls.ImageProcessing.ImageUtils.Crop(media, croprect))
                    {
                        // The background is filled first, so any part the image does not cover
                        // shows the hover white.
                        g.FillRectangle(b, r);

                        if (thumb != null)
                            g.DrawImage(thumb, r);
                    }

                }
                else
                {
                    // ImageUtils.GetScaledRectangle gives where media is drawn inside r, and the
                    // fill on the next line covers all of r first.
                    Rectangle scaled = FTM.Shared.Controls.ImageProcessing.ImageUtils.GetScaledRectangle(media, r);
                    g.FillRectangle(b, r);

                    if (media != null)
                        g.DrawImage(media, scaled);
                }
            }
        }

        private void PaintDoubleLineText(Graphics g, Rectangle bounds)
        {
            Rectangle firstLineRect;
            // With a person, the text is pushed right to clear the thumbnail, and the first line
            // takes the top half. Without one, the first line uses the full height from x=5, so it
            // is centred vertically.
            if (Person != null)
                firstLineRect = new Rectangle(65, 0, bounds.Width - 65, bounds.Height / 2);
            else
                firstLineRect = new Rectangle(5, 0, bounds.Width - 5, bounds.Height);

            // Starts at a third of the height plus 3, so it overlaps the first line's rectangle.
            // With a 52 px node the first line spans y 0 to 26 and this one 20 to 46, and
            // VerticalCenter puts their text centres at 13 and 33.
            Rectangle secondLineRect = new Rectangle(65, (bounds.Height / 3 + 3), bounds.Width - 65, bounds.Height / 2);

            // An empty FirstLine suppresses both lines, even when SecondLine has text.
            if (!string.IsNullOrEmpty(FirstLine))
            {
                // EndEllipsis cuts long text off with an ellipsis. NoPrefix keeps an ampersand as
                // a literal character instead of underlining the next one.
                TextFormatFlags flags = TextFormatFlags.NoPadding | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;

                // HighlightText is used when the node is selected without secondary selection.
                // GrayTextColor is used for an add-person node that is neither selected, hot nor
                // secondary-selected. WindowText is used in every other case.
                if (Selected)
                {
                    if (SecondarySelected)
                    {
                        TextRenderer.DrawText(g, FirstLine, Font, firstLineRect, SystemColors.WindowText, flags);
                        TextRenderer.DrawText(g, SecondLine, SecondLineFont, secondLineRect, SystemColors.WindowText, flags);
                    }
                    else
                    {
                        TextRenderer.DrawText(g, FirstLine, Font, firstLineRect, SystemColors.HighlightText, flags);
                        TextRenderer.DrawText(g, SecondLine, SecondLineFont, secondLineRect, SystemColors.HighlightText, flags);
                    }
                }
                else
                {
                    if (State == PushButtonState.Hot)
                    {
                        if (SecondarySelected)
                        {
                            TextRenderer.DrawText(g, FirstLine, Font, firstLineRect, SystemColors.WindowText, flags);
                            TextRenderer.DrawText(g, SecondLine, SecondLineFont, secondLineRect, SystemColors.WindowText, flags);
                        }
                        else if (Selected)
                        {
                            TextRenderer.DrawText(g, FirstLine, Font, firstLineRect, SystemColors.HighlightText, flags);
                            TextRenderer.DrawText(g, SecondLine, SecondLineFont, secondLineRect, SystemColors.HighlightText, flags);
                        }
                        else
                        {
                            TextRenderer.DrawText(g, FirstLine, Font, firstLineRect, SystemColors.WindowText, flags);
                            TextRenderer.DrawText(g, SecondLine, SecondLineFont, secondLineRect, SystemColors.WindowText, flags);
                        }
                    }
                    else
                    {
                        if (SecondarySelected)
                        {
                            TextRenderer.DrawText(g, FirstLine, Font, firstLineRect, SystemColors.WindowText, flags);
                            TextRenderer.DrawText(g, SecondLine, SecondLineFont, secondLineRect, SystemColors.WindowText, flags);
                        }
                        else if (AddPerson)
                        {
                            TextRenderer.DrawText(g, FirstLine, Font, firstLineRect, Settings.Default.GrayTextColor, flags);
                            TextRenderer.DrawText(g, SecondLine, SecondLineFont, secondLineRect, Settings.Default.GrayTextColor, flags);
                        }
                        else
                        {
                            TextRenderer.DrawText(g, FirstLine, Font, firstLineRect, SystemColors.WindowText, flags);
                            TextRenderer.DrawText(g, SecondLine, SecondLineFont, secondLineRect, SystemColors.WindowText, flags);
                        }
                    }
                }
            }
        }

#endregion

#region Extension Control

        protected override void OnMove(EventArgs e)
        {
            // The icons are positioned in the parent's coordinates and do not follow this node, so
            // every move or resize must reposition them.
            UpdateExtensionCtrlPosition();
            base.OnMove(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            UpdateExtensionCtrlPosition();
            base.OnSizeChanged(e);
        }

        private void UpdateExtensionCtrlPosition()
        {
            UpdateFamilySearchCtrlPosition();
            UpdateLeafCtrlPosition();
        }

        private void UpdateExtensionCtrlZOrder()
        {
            UpdateLeafZOrder();
            UpdateFamilySearchCtrlZOrder();
        }

        private void UpdateLeafCtrlPosition()
        {
            if (_leafCtrl == null) return;

            // Centres the icon on the node's top-right corner. For example, a 16x16 icon on a node
            // with Right 300 and Top 100 goes to (292, 92), half outside the node.
            _leafCtrl.Left = this.Right - _leafCtrl.Width / 2;
            _leafCtrl.Top = this.Top - _leafCtrl.Height / 2;
        }

        private void UpdateFamilySearchCtrlPosition()
        {
            if (_familyCtrl == null) return;

            _familyCtrl.Left = this.Right - _familyCtrl.Width / 2;
            // Same corner, shifted 20 px down so the two icons stack vertically.
            _familyCtrl.Top = this.Top - _familyCtrl.Height / 2 + 20;
        }

        private void UpdateLeafZOrder()
        {
            if (_leafCtrl != null)
            {
                // Leaves the icon at the front of the parent's z-order, above this node and every
                // other sibling.
                _leafCtrl.SendToBack();
                _leafCtrl.BringToFront();
            }
        }

        private void UpdateFamilySearchCtrlZOrder()
        {
            if (_familyCtrl != null)
            {
                _familyCtrl.SendToBack();
                _familyCtrl.BringToFront();
            }
        }

        private void UpdateLeavesZOrder()
        {
            UpdateLeafZOrder();
            UpdateFamilySearchCtrlZOrder();
        }

        /// <summary>
        /// Moves each icon from its old parent's Controls to the new parent's, or only detaches it
        /// when the new parent is null. Z-order is raised only when a parent exists.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            if (_leafCtrl != null)
            {
                _leafCtrl.Parent?.Controls.Remove(_leafCtrl);
                Parent?.Controls.Add(_leafCtrl);
                _leafCtrl.Parent = Parent;
                if (Parent != null)
                {
                    UpdateLeafZOrder();
                }
            }

            if (_familyCtrl != null)
            {
                _familyCtrl.Parent?.Controls.Remove(_familyCtrl);
                Parent?.Controls.Add(_familyCtrl);
                _familyCtrl.Parent = Parent;
                if (Parent != null)
                {
                    UpdateFamilySearchCtrlZOrder();
                }
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // Like OnMouseLeave and the focus handlers around it, keeps both icons at the top of
            // the parent's z-order.
            UpdateExtensionCtrlZOrder();
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            UpdateExtensionCtrlZOrder();
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            UpdateExtensionCtrlZOrder();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            UpdateExtensionCtrlZOrder();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            UpdateExtensionCtrlZOrder();
        }

        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            base.OnInvalidated(e);
            // Runs on every invalidation of this node, including those from Connected and
            // ShowThumbnail, so the icons are raised after each repaint request.
            UpdateExtensionCtrlZOrder();
        }


        /// <summary>
        /// Updates hints icons if internet connection status is changed.
        /// </summary>
        private void SwitchHintsIcons()
        {
            // Does nothing before either icon exists; an icon created later picks its image from
            // _connected when it is built.
            if (_leafCtrl == null && _familyCtrl == null) return;

            if (_connected)
            {
                // Only the image changes; each control keeps the size taken from the image it was
                // created with.
                if (_leafCtrl != null) _leafCtrl.Image = Properties.Resources.Leaf_hint;
                if (_familyCtrl != null) _familyCtrl.Image = Properties.Resources.FS_icon_1;
            }
            else
            {
                if (_leafCtrl != null) _leafCtrl.Image = Properties.Resources.Leaf_hint_offline;
                if (_familyCtrl != null) _familyCtrl.Image = Properties.Resources.FS_offline_icon;
            }
        }
#endregion

#region Designer generated stuff

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // base.Dispose raises Disposed, which runs the constructor's handler that removes and
            // disposes the hint icons.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// Do not modify the contents of this 
        /// method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            // 
            // PedigreeNodeEx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PedigreeNodeEx";
            this.Size = new System.Drawing.Size(260, 52);

            this.ResumeLayout(false);

        }

#endregion
    }
}
