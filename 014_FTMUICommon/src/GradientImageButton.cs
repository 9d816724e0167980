/*
 * Draws a rounded button with a vertical gradient fill, text, up to two small images and an
 * optional spouse icon, with colors chosen from Selected, SecondarySelected, ShadedDarker and the
 * push-button State. When GroupColors holds entries, InitializeMarker lays a row of thin Label
 * markers along the bottom edge, one per group, and rebuilds them when the list is assigned or the
 * control resizes. Hovering a marker raises it from 6 to 9 pixels through UpdateActiveMarker and
 * raises ColorGroupPersonChanged with that marker's group. Moving over the control itself while
 * markers exist and none is raised raises the event with null. The selection and State setters
 * repaint only when the value changes; the other appearance setters do not repaint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
  [ToolboxItem(false)]
  public class GradientImageButton : System.Windows.Forms.UserControl
  {
    private const int PushButtonWidth = 14;
    private static int BorderSize = SystemInformation.Border3DSize.Width * 2;

    private PushButtonState _state;
    private bool _imageAlignLeft;
    private bool _centeredText;
    private bool _selected;
    private bool _secondarySelected;
    private bool _shadedDarker;
    private Image _image1;
    private Image _image2;
    private System.Drawing.Color _fillColor = System.Drawing.Color.Empty;
    private List<IColorGroupInfo> _groupColors = null;
    /// <summary>
    /// Stays -1 until PersonId is assigned.
    /// </summary>
    private int _personID = -1;

    /// <summary>
    /// Starts with an empty handler, so the calls in OnMouseMove and UpdateActiveMarker need no
    /// null check.
    /// </summary>
    public event Action<IColorGroupInfo> ColorGroupPersonChanged = delegate(IColorGroupInfo a) { };

    public bool IsHoverNode { get; set; } 
    public bool IsSpouseNode = false;
    /// <summary>
    /// Resting and raised marker heights. Their 3 pixel difference is the amount a marker's Y moves
    /// when it is raised or reset, so its bottom edge stays in place.
    /// </summary>
    private int _markerHeight =6;
    private int _markerActiveHeight = 9;
    private bool _drawGradient = true; 
    /// <summary>
    /// Last marker the mouse moved over. OnColorPanelMouseMove reuses it, and it stays null until a
    /// marker has been hovered.
    /// </summary>
    private Label _selectedLabel = null;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public GradientImageButton()
      : base()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
      // Double buffering together with AllPaintingInWmPaint paints each frame in one pass off
      // screen.
      this.DoubleBuffered = true;
      this.Cursor = Cursors.Hand;

      // Our style flags.
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      // Marker widths come from the client width, so every resize rebuilds them.
      this.SizeChanged += GradientImageButton_SizeChanged;
    }

    void GradientImageButton_SizeChanged(object sender, EventArgs e)
    {
      InitializeMarker();
    }

    

    #region Properties
    public bool DisabledColorEvent { get; set; } 
    public int PersonId
    {
      get { return _personID; }
      set { _personID = value; }
    }

    public List<IColorGroupInfo> GroupColors
    {
      get { return _groupColors; }
      // Only assigning a list rebuilds the markers. Adding to or removing from the current list
      // does not change them until the next assignment or resize.
      set { _groupColors = value; InitializeMarker(); }
    }

    public virtual void InitializeMarker()
    {
      // Removes every child whose exact type is Label and detaches its handlers first. The i-- is
      // needed because removal moves the next control into the same index.
      for (int i = 0 ; i < this.Controls.Count ; i++)
      {
        Control c = this.Controls[i];
        if (c.GetType() == typeof(Label))
        {
          c.MouseMove -= MarkerOnMouseMove;
          c.MouseLeave -= MarkerOnMouseLeave;
          this.Controls.Remove(c);
          i--;
        }
      }

      // A null or empty list leaves the control with no markers.
      if ((_groupColors == null) || (_groupColors.Count == 0))
      {
        return;
      }

      Rectangle r = this.ClientRectangle;

      // Calculate the width of each marker.
      float width = (float)Math.Ceiling((float)(r.Width - 1) / (float)_groupColors.Count);
      // Each marker is the inner width divided by the group count, rounded up. For example, width
      // 101 with 3 groups gives ceil(100/3) = 34, so markers start at x = 1, 35 and 69. The last
      // one is then widened or narrowed to 101 - 1 - 69 = 31 and ends at x = 100.
      float beginOffset = 1;
      int offset = 1;
      // Hover nodes use the full width and height with no 1 pixel inset. For 101 wide and 3
      // groups, that gives markers at 0, 34 and 68, with a last width of 33.
      if (IsHoverNode)
      {
        offset = 0;
        beginOffset = 0;
      }

      for (int i = 0 ; i < _groupColors.Count ; i++)
      {
        Label marker = new Label();
        marker.MouseMove += MarkerOnMouseMove;
        marker.MouseLeave += MarkerOnMouseLeave;
        marker.Width = (int)width;
        marker.Height = _markerHeight;
        // Offset the first column by 1, for the 1px border.  The last column
        // won't have a border because we'll stretch it to the right edge of
        // the control.
        marker.Location = new Point((int)beginOffset, r.Y + r.Height - offset - _markerHeight);
        marker.BackColor = _groupColors[i].Color;
        marker.BorderStyle = BorderStyle.None;
        // UpdateActiveMarker reads the Tag to pass the group to ColorGroupPersonChanged.
        marker.Tag = _groupColors[i];

        // If we're on the last column, extend us to the right of the parent.
        if (i + 1 == _groupColors.Count)
        {
          // The last marker fills whatever remains, which absorbs the rounding from Math.Ceiling.
          marker.Width = r.Width - offset - (int)beginOffset;
        }

        beginOffset += marker.Width;

        this.Controls.Add(marker);
      }
    }

    /// <summary>
    /// Lets outside code re-apply the raised state to the last hovered marker. It does nothing
    /// before any hover, and UpdateActiveMarker returns at once if that marker is still raised.
    /// </summary>
    public void OnColorPanelMouseMove()
    {
      if (_selectedLabel != null)
      {
        UpdateActiveMarker();
      }
    }
    private void MarkerOnMouseLeave(object sender, EventArgs e)
    {
      // Lowers only the marker being left and raises no event. OnMouseMove on the control then
      // reports the null group.
      ResetMarker(sender as Label);

    }
    private void MarkerOnMouseMove(object sender, MouseEventArgs e)
    {
      // Did we just hover over the same bar, nothing changed...
      if ((sender as Label).Height == _markerActiveHeight)
      {
        return;
      }

      // An already raised marker returns above, so ColorGroupPersonChanged fires once per newly
      // hovered marker rather than on every mouse move.
      _selectedLabel = sender as Label;

      UpdateActiveMarker();
    }

    private void ResetMarker(Control c)
    {
      // If it's already not enlarged...
      if(c.Height ==  _markerHeight)
      {
         return;
      }

      c.Height = _markerHeight;
      // Moves the marker down by the same 3 pixels that raising moved it up.
      c.Location = new Point(c.Location.X, c.Location.Y + (_markerActiveHeight - _markerHeight));
    }

    /// <summary>
    /// Markers are child controls, so this runs only while the mouse is over the button surface
    /// outside them. It scans the Labels, stops at the first raised one, and raises the event with
    /// null if markers exist but none is raised. Base handlers run afterwards either way, unless
    /// DisabledColorEvent returned early.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      if (DisabledColorEvent)
        return;

      bool hasActiveColors = false;
       int colorCount = 0;

      for (int i = 0 ; i < this.Controls.Count ; i++)
      {
        var c = this.Controls[i];
        if (c.GetType() == typeof(Label))
        {
          colorCount++;
          
          if (c.Height != _markerHeight)
          {
              hasActiveColors = true;
              break;
              
          }
          
        }
      }
      if (colorCount > 0 && hasActiveColors == false)
      {
        ColorGroupPersonChanged(null);
      }
      base.OnMouseMove(e);
    }
    private void UpdateActiveMarker()
    {
      if (DisabledColorEvent)
        return;
      // Reset the positions of all of the labels.
      // Then bump up the one they're hovering over.
      // Unless this one is already active.
      if (_selectedLabel.Height != _markerActiveHeight)
      {
        // Lowering every marker first keeps at most one marker raised at a time.
        for (int i = 0 ; i < this.Controls.Count ; i++)
        {
          Control c = this.Controls[i];
          if (c.GetType() == typeof(Label))
          {
            ResetMarker(c);
          }
        }

        _selectedLabel.Height = _markerActiveHeight;
        // Grows the height by 3 and shifts Y up by 3, so the raised marker grows upward from the
        // same bottom edge.
        _selectedLabel.Location = new Point(_selectedLabel.Location.X, _selectedLabel.Location.Y - (_markerActiveHeight - _markerHeight));

        ColorGroupPersonChanged(_selectedLabel.Tag as IColorGroupInfo);
      }
    }
    public Color FillColor
    {
      get { return _fillColor; }
      set { _fillColor = value; }
    }
    public bool CenteredText
    {
      get { return _centeredText; }
      set { _centeredText = value; }
    }
    public bool ImageAlignLeft
    {
      get { return _imageAlignLeft; }
      set { _imageAlignLeft = value; }
    }
    public Image Image1
    {
      get { return _image1; }
      set { _image1 = value; }
    }
    public Image Image2
    {
      get { return _image2; }
      set { _image2 = value; }
    }
    public bool Selected
    {
      get
      {
        return _selected;
      }

      set
      {
        if (_selected != value)
        {
          _selected = value;
          this.Invalidate();
        }
      }
    }

    public bool SecondarySelected
    {
      get
      {
        return _secondarySelected;
      }

      set
      {
        if (_secondarySelected != value)
        {
          _secondarySelected = value;
          this.Invalidate();
        }
      }
    }

    public bool ShadedDarker
    {
      get
      {
        return _shadedDarker;
      }

      set
      {
        if (_shadedDarker != value)
        {
          _shadedDarker = value;
          this.Invalidate();
        }
      }
    }

    public PushButtonState State
    {
      get
      {
        return _state;
      }

      set
      {
        // Uses Equals on the enum, so assigning the same state causes no repaint.
        if (!_state.Equals(value))
        {
          _state = value;
          this.Invalidate();
        }
      }
    }

    public bool DrawGradient
    {
      get { return _drawGradient; }
      set { _drawGradient = value; }
    }
    #endregion

    protected override void OnMouseEnter(System.EventArgs e)
    {
      // Mouse entry and keyboard focus both switch to Hot. Pressed and Disabled are left
      // untouched.
      if (!State.Equals(PushButtonState.Pressed) && !State.Equals(PushButtonState.Disabled))
      {
        State = PushButtonState.Hot;
      }
    }

    protected override void OnEnter(System.EventArgs e)
    {
      if (!State.Equals(PushButtonState.Pressed) && !State.Equals(PushButtonState.Disabled))
      {
        State = PushButtonState.Hot;
      }
    }

    protected override void OnLeave(System.EventArgs e)
    {
      if (!State.Equals(PushButtonState.Pressed) && !State.Equals(PushButtonState.Disabled))
      {
        // On leaving, a focused control goes back to Default and an unfocused one to Normal.
        if (this.Focused)
        {
          State = PushButtonState.Default;
          return;
        }

        State = PushButtonState.Normal;
      }
    }

    protected override void OnMouseLeave(System.EventArgs e)
    {
      if (!State.Equals(PushButtonState.Pressed) && !State.Equals(PushButtonState.Disabled))
      {
        if (this.Focused)
        {
          State = PushButtonState.Default;
          return;
        }

        State = PushButtonState.Normal;
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      Graphics g = e.Graphics;
      Rectangle bounds = this.ClientRectangle;
      // Background, then text, then images, then the spouse icon, so each later layer draws over
      // the earlier ones.
      this.PaintBackground(g, bounds);
      this.PaintText(g, bounds);

      if (ImageAlignLeft == true)
      {
        DrawImageLeft(g, bounds);
        
      }
      else
      {
        DrawImageRight(g, bounds);
      }
      if(IsSpouseNode == true)
      {
        int topOffset = 0;
        if(GroupColors != null && GroupColors.Count > 0)
        {
          // The icon is lifted 2 pixels when markers occupy the bottom edge.
          topOffset = 2;
        }
        // The icon is centered vertically at x = 5. For a height of 30 and a 16 pixel icon with
        // markers present, y is 14/2 - 2 = 5.
        bounds = new System.Drawing.Rectangle(5, (this.Height - GlobalResources.SpouseNode.Height)/2- topOffset, GlobalResources.SpouseNode.Width, GlobalResources.SpouseNode.Height);
        g.DrawImage(GlobalResources.SpouseNode, bounds);
      }
      
    }

    /// <summary>
    /// Two 16x16 slots sit 4 pixels below the top, at Right - 20 and Right - 40. Image1 takes the
    /// right slot and Image2 the left one. When only Image2 is set, it moves into the right slot.
    /// </summary>
    private void DrawImageRight(Graphics g, Rectangle Nodebounds)
    {
      // If only the second image is set, then show it in the first location...
      if (Image1 != null)
      {
        if (Image2 != null)
        {
          Rectangle image2Bounds = new Rectangle(Nodebounds.Right - 40, Nodebounds.Top + 4, 16, 16);
          g.DrawImage(Image2, image2Bounds);
        }
        Rectangle image1Bounds = new Rectangle(Nodebounds.Right - 20, Nodebounds.Top + 4, 16, 16);
        g.DrawImage(Image1, image1Bounds);
      }
      else
      {
        if (Image2 != null)
        {
          Rectangle image2Bounds = new Rectangle(Nodebounds.Right - 20, Nodebounds.Top + 4, 16, 16);
          g.DrawImage(Image2, image2Bounds);
        }
      }
    }

    private void DrawImageLeft(Graphics g, Rectangle Nodebounds)
    {
      // In left mode only Image1 is drawn, as an 11x11 image at (6,6). Image2 is ignored.
      Rectangle imageBounds = new Rectangle(Nodebounds.Left + 6, Nodebounds.Top + 6, 11, 11);
      if (Image1 != null)
      {
        g.DrawImage(Image1, imageBounds);
      }
    }

    protected virtual void PaintBackground(Graphics g, Rectangle bounds)
    {
      // The system button is drawn first and is then covered by the fill, except for the outer 1
      // pixel ring.
      ButtonRenderer.DrawButton(g, bounds, State);

      // Darken the control color to get the base gradient color.
      Color color = Shared.Settings.Default.ControlColor;
      // Each channel of ControlColor is darkened by 0.93 if it is strictly the largest, by 0.8 if
      // strictly the smallest, and by 0.9 otherwise. Green and blue compare against channels
      // already darkened on the previous lines. For example, (200,150,100) becomes (186,135,80).
      short red = color.R;
      short green = color.G;
      short blue = color.B;

      red = Convert.ToInt16(red > green && red > blue ? (double)red * .93 : red < green && red < blue ? (double)red * .8 : (double)red * .9);
      green = Convert.ToInt16(green > red && green > blue ? (double)green * .93 : green < red && green < blue ? (double)green * .8 : (double)green * .9);
      blue = Convert.ToInt16(blue > green && blue > red ? (double)blue * .93 : blue < green && blue < red ? (double)blue * .8 : (double)blue * .9);

      Color darkColor = Color.FromArgb(red, green, blue);
      // Each step moves every channel halfway toward 255 with integer division. Dark (186,135,80)
      // gives light (220,195,167), which gives lightened (237,225,211).
      Color lightColor = Color.FromArgb(((255 - darkColor.R) / 2) + darkColor.R, ((255 - darkColor.G) / 2) + darkColor.G, ((255 - darkColor.B) / 2) + darkColor.B);
      Color lightenedColor = Color.FromArgb(((255 - lightColor.R) / 2) + lightColor.R, ((255 - lightColor.G) / 2) + lightColor.G, ((255 - lightColor.B) / 2) + lightColor.B);

      Color topGradientColor, bottomGradientColor;

      // Selected wins over every other flag and uses the two dark settings colors. Otherwise
      // SecondarySelected also uses the dark colors. A Hot or ShadedDarker button fades light to
      // dark, and any other button fades lightened to light.
      if (Selected == true)
      {
        topGradientColor = Shared.Settings.Default.ControlDarkColor;
        bottomGradientColor = Shared.Settings.Default.ControlDarkDarkColor;
      }
      else
      {
        if (State == PushButtonState.Hot)
        {
          if (SecondarySelected == true)
          {
            topGradientColor = Shared.Settings.Default.ControlDarkColor;
            bottomGradientColor = Shared.Settings.Default.ControlDarkDarkColor;
          }
          else
          {
            if (Selected == true)
            {
              topGradientColor = Shared.Settings.Default.ControlDarkColor;
              bottomGradientColor = Shared.Settings.Default.ControlDarkDarkColor;
            }
            else
            {
              topGradientColor = lightColor;
              bottomGradientColor = darkColor;
            }
          }
        }
        else
        {
          if (SecondarySelected == true)
          {
            topGradientColor = Shared.Settings.Default.ControlDarkColor;
            bottomGradientColor = Shared.Settings.Default.ControlDarkDarkColor;
          }
          else
          {
            if (ShadedDarker == true)
            {
              topGradientColor = lightColor;
              bottomGradientColor = darkColor;
            }
            else
            {
              topGradientColor = lightenedColor;
              bottomGradientColor = lightColor;
            }
          }
        }
      }

      Brush fillBrush;
      // With DrawGradient off, the fill is a solid bottom color.
      if (_drawGradient)
      {
        fillBrush = new LinearGradientBrush(bounds, topGradientColor, bottomGradientColor, LinearGradientMode.Vertical);
      }
      else
      {
        fillBrush = new SolidBrush(bottomGradientColor);
      }
      try
      {
        // The fill is inset by 1 pixel, leaving the edge for the outline below. The inflate
        // afterwards restores bounds for the later steps.
        bounds.Inflate(-1, -1);
        g.FillRectangle(fillBrush, bounds);
        bounds.Inflate(1, 1);
      }
      finally
      {
        if (fillBrush != null) fillBrush.Dispose();
      }

      using (Pen ControlTextPen = new Pen(Shared.Settings.Default.GrayTextColor))
      {
        // The eight lines trace an outline with 2 pixel diagonal corners. Width and Height serve
        // as the right and bottom coordinates, which works because ClientRectangle starts at 0,0.
        // After the 1 pixel reduction, these are the last pixel column and row.
        bounds.Width -= 1;
        bounds.Height -= 1;

        g.DrawLine(ControlTextPen, bounds.X, bounds.Y + 2, bounds.X + 2, bounds.Y);
        g.DrawLine(ControlTextPen, bounds.X + 2, bounds.Y, bounds.Width - 2, bounds.Y);
        g.DrawLine(ControlTextPen, bounds.Width - 2, bounds.Y, bounds.Width, bounds.Y + 2);
        g.DrawLine(ControlTextPen, bounds.Width, bounds.Y + 2, bounds.Width, bounds.Height - 2);
        g.DrawLine(ControlTextPen, bounds.Width, bounds.Height - 2, bounds.Width - 2, bounds.Height);
        g.DrawLine(ControlTextPen, bounds.Width - 2, bounds.Height, 2, bounds.Height);
        g.DrawLine(ControlTextPen, bounds.X + 2, bounds.Height, bounds.X, bounds.Height - 2);
        g.DrawLine(ControlTextPen, bounds.X, bounds.Height - 2, bounds.X, bounds.Y + 2);

        bounds.Width += 1;
        bounds.Height += 1;
      }

      // A secondary selection adds an inner panel inset 4 pixels, filled light to ControlColor, so
      // a band of the dark fill shows around it.
      if (SecondarySelected == true)
      {
        topGradientColor = Shared.Settings.Default.ControlLightColor;
        bottomGradientColor = Shared.Settings.Default.ControlColor;

        if (_drawGradient)
        {
          fillBrush = new LinearGradientBrush(bounds, topGradientColor, bottomGradientColor, LinearGradientMode.Vertical);
        }
        else
        {
          fillBrush = new SolidBrush(bottomGradientColor);
        }
        try
        {
          bounds.Inflate(-4, -4);
          g.FillRectangle(fillBrush, bounds);
          bounds.Inflate(4, 4);
        }
        finally
        {
          if (fillBrush != null) fillBrush.Dispose();
        }
      }
    }

    
    private void PaintText(Graphics g, Rectangle bounds)
    {
      // Text starts 2 pixels in and is shifted right by the spouse icon width plus 5. Its width
      // shrinks by that shift but not by the 2. With markers present, the bottom 5 pixels are left
      // for them. For example, width 150 and a 16 pixel icon give X = 23 and width 129.
      Rectangle textRectangle = new Rectangle(0,0, bounds.Width, bounds.Height);
      textRectangle.X += 2;
      int colorOffset = 0;
      int spouseOffset = 0;
      if (this.IsSpouseNode == true)
      {
        spouseOffset = GlobalResources.SpouseNode.Width + 5;
      }
      if (GroupColors != null && GroupColors.Count > 0)
      {
        colorOffset = 5;
      }
      textRectangle = new Rectangle(textRectangle.X + spouseOffset, textRectangle.Y, textRectangle.Width - spouseOffset, textRectangle.Height - colorOffset);
      // Null or empty text draws nothing.
      if (this.Text != null && this.Text != string.Empty)
      {
        // NoPrefix shows an ampersand literally instead of as a mnemonic. Horizontal centering is
        // added only in the unselected CenteredText branches, which also use ControlTextColor.
        TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter;
        if (Selected)
        {
          // A selected button draws WindowText when also secondary selected, and HighlightText
          // otherwise.
          if (SecondarySelected == true)
          {
            TextRenderer.DrawText(g, this.Text, this.Font, textRectangle, SystemColors.WindowText, flags);
          }
          else
          {
            TextRenderer.DrawText(g, this.Text, this.Font, textRectangle, SystemColors.HighlightText, flags);
          }
        }
        else
        {
          if (State == PushButtonState.Hot)
          {
            if (SecondarySelected == true)
            {
              TextRenderer.DrawText(g, this.Text, this.Font, textRectangle, SystemColors.WindowText, flags);
            }
            else
            {
              if (Selected == true)
              {
                TextRenderer.DrawText(g, this.Text, this.Font, textRectangle, SystemColors.HighlightText, flags);
              }
              else
              {
                if (CenteredText == true)
                {
                  flags = TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter;
                  TextRenderer.DrawText(g, this.Text, this.Font, textRectangle, Shared.Settings.Default.ControlTextColor, flags);
                }
                else
                {
                  TextRenderer.DrawText(g, this.Text, this.Font, textRectangle, SystemColors.WindowText, flags);
                }
              }
            }
          }
          else
          {
            if (SecondarySelected == true)
            {
              TextRenderer.DrawText(g, this.Text, this.Font, textRectangle, SystemColors.WindowText, flags);
            }
            else
            {
              // Labels starting with the add-father or add-mother strings are grayed only when not
              // Hot. While hovered, they follow the normal color rules.
              if (this.Text.StartsWith(GlobalStrings.AddFather) || this.Text.StartsWith(GlobalStrings.AddMother))
              {
                TextRenderer.DrawText(g, this.Text, this.Font, textRectangle, Shared.Settings.Default.GrayTextColor, flags);
              }
              else
              {
                if (CenteredText == true)
                {
                  flags = TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter;
                  TextRenderer.DrawText(g, this.Text, this.Font, textRectangle, Shared.Settings.Default.ControlTextColor, flags);
                }
                else
                {
                  TextRenderer.DrawText(g, this.Text, this.Font, textRectangle, SystemColors.WindowText, flags);
                }
              }
            }
          }
        }
      }
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Only the designer container is released here. Images assigned through Image1 and Image2
      // are not disposed by this control.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GradientImageButton));
      this.SuspendLayout();
      // 
      // GradientImageButton
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "GradientImageButton";
      this.ResumeLayout(false);

    }
    #endregion
  }
}
