/*
 * Implements a templated content control whose popup opens on mouse down and is drawn with a
 * pointer aimed back at the control. The popup's custom placement callback offers the
 * PlacementDropDown side first and its opposite as fallback. After layout, UpdatePointer reads
 * where the popup container ended up and sets the read-only PlacemenPointer and OffsetPointer.
 * While the popup is open, mouse capture is held on the popup container's subtree. Clicks or
 * capture losses that miss the path named PART_BorderPath close it, as does focus moving outside
 * the control's logical tree or Tab pressed outside a popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace FTM.Shared.Controls.WPFControls.ContentWithPointerDropDownButton
{
    [TemplatePart(Name = "PART_PopupContainer", Type = typeof(Border))]
    [TemplatePart(Name = "PART_BorderPointer", Type = typeof(BorderPointer))]
    public class ContentWithPointerDropDownButton : ContentControl
    {
        #region const

        /// <summary>
        /// Tolerance, in device-independent units, for matching a popup container edge against a
        /// control edge in CalculatePlacementPointer.
        /// </summary>
        private static double SizeEpsilon = 1;

        private static string ContainerPopup = "PART_PopupContainer";

        /// <summary>
        /// Name of the Path that hit testing counts as the popup's own content; a hit on any other
        /// visual counts as outside.
        /// </summary>
        private static string BorderPath = "PART_BorderPath";

        private static string PopupPart = "PART_Popup";

        #endregion const

        #region parts

        private Grid _popupContainer;
        private Popup _popup;
        /// <summary>
        /// Gate for PointerSubscribeUpdate. It is set on a placement pass once IsInitialize is
        /// true, and cleared when the container is hidden.
        /// </summary>
        private bool IsPopupLoaded;
        /// <summary>
        /// True after the first Opened event, or immediately when no Window exists as the template
        /// is applied.
        /// </summary>
        private bool IsInitialize;
        /// <summary>
        /// True when the last preview mouse down had this control itself as its source.
        /// OnLostMouseCapture then recaptures instead of leaving capture released.
        /// </summary>
        private bool IsActionOfChild;
        /// <summary>
        /// Scratch flag written by the HitTestResult callback and reset by IsClickOnContent after
        /// each read.
        /// </summary>
        private bool resultHitTest;

        #endregion parts

        /// <summary>
        /// Raised with this control as sender each time the popup's Opened event fires.
        /// </summary>
        public event EventHandler PopupOpened;

        #region DependencyProperty

        /// <summary>
        /// Closing releases mouse capture on the control through OnDropDownOpenChanged. Opening
        /// does nothing there; capture is taken when the popup container becomes visible.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty =
          DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(ContentWithPointerDropDownButton),
              new PropertyMetadata(false, OnDropDownOpenChanged));

        public static readonly DependencyProperty ButtonContentProperty =
            DependencyProperty.Register("ButtonContent", typeof(object), typeof(ContentWithPointerDropDownButton),
                new PropertyMetadata(null));

        public static readonly DependencyProperty PlacementDropDownProperty =
          DependencyProperty.Register("PlacementDropDown", typeof(PlacementMode), typeof(ContentWithPointerDropDownButton),
              new PropertyMetadata(PlacementMode.Bottom));

        /// <summary>
        /// When true, CalculatePlacment centres the popup along the chosen edge instead of aligning
        /// its start with the control's start.
        /// </summary>
        public static readonly DependencyProperty IsPlacingOfMiddleProperty =
         DependencyProperty.Register("IsPlacingOfMiddle", typeof(bool), typeof(ContentWithPointerDropDownButton),
             new PropertyMetadata(false));

        /// <summary>
        /// Read-only keys written only by UpdatePointer; the defaults are Top and 0.
        /// </summary>
        public static readonly DependencyPropertyKey PlacemenPointerPropertyKey =
          DependencyProperty.RegisterReadOnly("PlacemenPointer", typeof(PlacementMode), typeof(ContentWithPointerDropDownButton),
              new PropertyMetadata(PlacementMode.Top));

        public static readonly DependencyProperty PlacemenPointerProperty = PlacemenPointerPropertyKey.DependencyProperty;

        public static readonly DependencyPropertyKey OffsetPointerPropertyKey =
          DependencyProperty.RegisterReadOnly("OffsetPointer", typeof(double), typeof(ContentWithPointerDropDownButton),
              new PropertyMetadata(0d));

        public static readonly DependencyProperty OffsetPointerProperty = OffsetPointerPropertyKey.DependencyProperty;
        #endregion DependencyProperty

        #region Constructors

        static ContentWithPointerDropDownButton()
        {
            // Points default style lookup at this type so the theme style supplies the template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ContentWithPointerDropDownButton), new FrameworkPropertyMetadata(typeof(ContentWithPointerDropDownButton)));
        }

        private static void OnDropDownOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not ContentWithPointerDropDownButton senderDropDown)
            {
                return;
            }

            if (e.NewValue is bool isOpen && !isOpen)
            {
                senderDropDown.ReleaseMouseCapture();
            }
        }

        #endregion Constructors

        #region Properties

        public bool IsDropDownOpen
        {
            get => (bool)GetValue(IsDropDownOpenProperty);
            set => SetValue(IsDropDownOpenProperty, value);
        }

        public object ButtonContent
        {
            get => GetValue(ButtonContentProperty);
            set => SetValue(ButtonContentProperty, value);
        }

        public PlacementMode PlacementDropDown
        {
            get => (PlacementMode)GetValue(PlacementDropDownProperty);
            set => SetValue(PlacementDropDownProperty, value);
        }

        public bool IsPlacingOfMiddle
        {
            get => (bool)GetValue(IsPlacingOfMiddleProperty);
            set => SetValue(IsPlacingOfMiddleProperty, value);
        }

        public PlacementMode PlacemenPointer
        {
            get => (PlacementMode)GetValue(PlacemenPointerProperty);
            set => SetValue(PlacemenPointerPropertyKey, value);
        }

        public double OffsetPointer
        {
            get => (double)GetValue(OffsetPointerProperty);
            set => SetValue(OffsetPointerPropertyKey, value);
        }

        #endregion Properties

        #region Methods

        #region Overrides

        /// <summary>
        /// Wires template parts and closing triggers; parts that are missing are left unhooked.
        /// With a Window, a GotFocus handler is added at window level with handledEventsToo set, so
        /// focus changes are seen even when already handled. Without a Window, IsInitialize is set
        /// and a KeyDown handler on the control handles Tab instead.
        /// </summary>
        public override void OnApplyTemplate()
        {
            _popupContainer = GetTemplateChild(ContainerPopup) as Grid;

            if (_popupContainer != null)
            {
                _popupContainer.IsVisibleChanged += OnPopupOpening;
            }

            _popup = GetTemplateChild(PopupPart) as Popup;

            if (_popup != null)
            {
                _popup.Opened += OnPopupOpened;

                _popup.CustomPopupPlacementCallback = new CustomPopupPlacementCallback(CalculatePopupPlacement);
            }

            var window = Window.GetWindow(this);

            if (window != null)
            {
                window.AddHandler(FocusManager.GotFocusEvent, new RoutedEventHandler(DropDownLostFocus), true);
            }
            else
            {
                IsInitialize = true;

                AddHandler(Keyboard.KeyDownEvent, new KeyEventHandler(OnKeyDownPressed), true);
            }
        }

        /// <summary>
        /// The position is taken relative to the popup container. Marking the event handled stops
        /// it from bubbling to ancestors.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            e.Handled = true;

            if (IsDropDownOpen)
            {
                if (!IsClickOnContent(e.GetPosition(_popupContainer)))
                {
                    ClosePopup();
                };
            }
            else
            {
                OpenPopup();
            }
        }

        /// <summary>
        /// When capture is lost, a point outside the popup path closes the popup. A point on the
        /// path recaptures only when the preceding mouse down came from the control itself.
        /// IsActionOfChild is then set back to true, so a later capture loss without a fresh
        /// preview mouse down also recaptures when the point is on the content.
        /// </summary>
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            if (!IsClickOnContent(e.GetPosition(_popupContainer)))
            {
                ClosePopup();
            }
            else if (IsActionOfChild)
            {
                e.Handled = true;
                LocalCaptureMouse();
            }

            IsActionOfChild = true;
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            // False when the source is an element inside the content or popup, or is not a
            // FrameworkElement.
            IsActionOfChild = (e.Source as FrameworkElement)?.Equals(this) ?? false;
        }

        #endregion Overrides

        #region popup methods

        public void OpenPopup()
        {
            IsDropDownOpen = true;
        }

        public void ClosePopup()
        {
            IsDropDownOpen = false;
        }

        #endregion popup methods

        #region event handlers methods

        /// <summary>
        /// The container becoming visible takes capture. Becoming hidden clears IsPopupLoaded, so
        /// the next open must arm PointerSubscribeUpdate again.
        /// </summary>
        private void OnPopupOpening(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool && (bool)e.NewValue)
            {
                LocalCaptureMouse();
            }
            else
            {
                IsPopupLoaded = false;
            }
        }

        /// <summary>
        /// Raises PopupOpened, sets the pointer from the first layout, enables
        /// PointerSubscribeUpdate through IsInitialize, and takes keyboard focus.
        /// </summary>
        private void OnPopupOpened(object sender, EventArgs e)
        {
            PopupOpened?.Invoke(this, new EventArgs());

            UpdatePointer();

            IsInitialize = true;

            Focus();
        }

        /// <summary>
        /// Called for every focus change in the window. The popup stays open only if the newly
        /// focused element is a ContentWithPointerDropDownButton or has one among its logical
        /// parents.
        /// </summary>
        private void DropDownLostFocus(object sender, RoutedEventArgs e)
        {
            var child = e.OriginalSource as FrameworkElement;

            if (IsLogialChild(child))
            {
                return;
            }

            ClosePopup();
        }

        private void OnKeyDownPressed(object sender, KeyEventArgs e)
        {
            // Tab closes the popup only when keyboard focus is not inside any popup's visual tree.
            if (e.Key.Equals(Key.Tab) && !(Keyboard.FocusedElement is FrameworkElement focusedElement && IsVisualChild(focusedElement)))
            {
                ClosePopup();
            }

        }
        #endregion event handlers methods

        #region local private methods

        /// <summary>
        /// One-shot handler: it unsubscribes after a single recomputation, so each subscription
        /// from PointerSubscribeUpdate yields one pointer update.
        /// </summary>
        private void OnPopupLayoutUpdated(object sender, EventArgs e)
        {
            UpdatePointer();

            _popupContainer.LayoutUpdated -= OnPopupLayoutUpdated;
        }

        /// <summary>
        /// Clears any existing capture first. SubTree mode keeps input flowing to elements inside
        /// the container while the container receives mouse input from outside it.
        /// </summary>
        private void LocalCaptureMouse()
        {
            if (Mouse.Captured != null)
            {
                Mouse.Capture(null);
            }

            Mouse.Capture(_popupContainer, CaptureMode.SubTree);
        }

        /// <summary>
        /// Hit tests from a point in container coordinates with no filter. The answer comes back
        /// through resultHitTest, which is reset before returning so the next test starts from
        /// false.
        /// </summary>
        private bool IsClickOnContent(Point point)
        {
            VisualTreeHelper.HitTest(_popupContainer, null, new HitTestResultCallback(HitTestResult), new PointHitTestParameters(point));

            var result = resultHitTest;

            resultHitTest = false;

            return result;
        }

        /// <summary>
        /// pos is the container's top-left in this control's coordinates, and the result is the
        /// popup side that carries the pointer. A popup beside the control with aligned tops has Y
        /// equal to 0: X greater than 0 gives Left, otherwise Right. X within 1 of ActualWidth
        /// means the popup lies to the right, giving Left. X plus the container width near 0 means
        /// it lies to the left, giving Right. Otherwise Y greater than 0 means below, giving Top,
        /// and anything else gives Bottom.
        /// </summary>
        private PlacementMode CalculatePlacementPointer(Point pos)
        {
            if (pos.Y == 0)
            {
                if (pos.X > 0)
                {
                    return PlacementMode.Left;
                }

                return PlacementMode.Right;
            }

            if (Math.Abs(pos.X - ActualWidth) <= SizeEpsilon)
            {
                return PlacementMode.Left;
            }

            if (Math.Abs(pos.X + _popupContainer.ActualWidth) <= SizeEpsilon)
            {
                return PlacementMode.Right;
            }

            if (pos.Y > 0)
            {
                return PlacementMode.Top;
            }

            return PlacementMode.Bottom;
        }

        /// <summary>
        /// Returns the control's centre along the pointer's side, measured from the container's
        /// origin. Example: for Top, a control width of 100 and a centred 200-wide popup put pos.X
        /// at -50. That gives 50 + 50 = 100, the middle of the popup.
        /// </summary>
        private double CalculatePointerOffset(Point pos, PlacementMode placement)
        {
            switch (placement)
            {
                case PlacementMode.Left:
                case PlacementMode.Right:
                    return -pos.Y + ActualHeight / 2;

                case PlacementMode.Top:
                case PlacementMode.Bottom:
                    return -pos.X + ActualWidth / 2;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Stops the hit-test walk at the first Path named PART_BorderPath; any other visual
        /// continues the search.
        /// </summary>
        private HitTestResultBehavior HitTestResult(HitTestResult result)
        {
            if (result.VisualHit is Path path)
            {
                if (path.Name.Equals(BorderPath))
                {
                    resultHitTest = true;
                }
            }

            if (!resultHitTest)
            {

                return HitTestResultBehavior.Continue;
            }

            return HitTestResultBehavior.Stop;
        }

        private void UpdatePointer()
        {
            // The container's origin translated into this control's coordinates.
            var point = _popupContainer.TranslatePoint(new Point(), this);

            var pointerPlacement = CalculatePlacementPointer(point);

            var offsetPointer = CalculatePointerOffset(point, pointerPlacement);

            PlacemenPointer = pointerPlacement;

            OffsetPointer = offsetPointer;

        }

        /// <summary>
        /// Called on each placement pass. Once IsInitialize is set, the first pass after opening
        /// only arms IsPopupLoaded. Later passes subscribe OnPopupLayoutUpdated so the pointer
        /// follows the new placement once layout finishes. Before IsInitialize is set, nothing
        /// happens.
        /// </summary>
        private void PointerSubscribeUpdate()
        {
            if (IsPopupLoaded)
            {
                _popupContainer.LayoutUpdated += OnPopupLayoutUpdated;
                return;
            }

            if (IsInitialize)
            {
                IsPopupLoaded = true;
            }
        }

        /// <summary>
        /// WPF tries the returned placements in order, so the requested side is preferred and its
        /// opposite is used when the first would not fit. Other PlacementDropDown values give an
        /// empty array.
        /// </summary>
        private CustomPopupPlacement[] CalculatePopupPlacement(Size popupSize, Size targetSize, Point offset)
        {
            PointerSubscribeUpdate();

            var lst = new List<PlacementMode>();

            switch (PlacementDropDown)
            {
                case PlacementMode.Bottom:
                    lst.Add(PlacementMode.Bottom);
                    lst.Add(PlacementMode.Top);
                    break;

                case PlacementMode.Right:
                    lst.Add(PlacementMode.Right);
                    lst.Add(PlacementMode.Left);
                    break;

                case PlacementMode.Left:
                    lst.Add(PlacementMode.Left);
                    lst.Add(PlacementMode.Right);
                    break;

                case PlacementMode.Top:
                    lst.Add(PlacementMode.Top);
                    lst.Add(PlacementMode.Bottom);
                    break;

                default:
                    break;
            }

            return lst.Select(x => CalculatePlacment(x, popupSize, targetSize, offset)).ToArray();
        }

        /// <summary>
        /// Offsets are relative to the target's top-left. Example: Bottom, centred, with a popup
        /// 200 wide and a target 100 wide and 30 tall gives (-100 + 50, 30) = (-50, 30); without
        /// centring it gives (0, 30). Top and Bottom use the horizontal primary axis, Left and
        /// Right the vertical.
        /// </summary>
        private CustomPopupPlacement CalculatePlacment(PlacementMode placement, Size popupSize, Size targetSize, Point offset)
        {
            switch (placement)
            {
                case PlacementMode.Bottom:
                    if (IsPlacingOfMiddle)
                    {
                        return new CustomPopupPlacement(new Point(-(popupSize.Width / 2) + (targetSize.Width / 2), targetSize.Height),
                            PopupPrimaryAxis.Horizontal);
                    }
                    else
                    {
                        return new CustomPopupPlacement(new Point(0, targetSize.Height), PopupPrimaryAxis.Horizontal);
                    }

                case PlacementMode.Right:
                    if (IsPlacingOfMiddle)
                    {
                        return new CustomPopupPlacement(new Point(targetSize.Width, -(popupSize.Height / 2) + (targetSize.Height / 2)), PopupPrimaryAxis.Vertical);
                    }
                    else
                    {
                        return new CustomPopupPlacement(new Point(targetSize.Width, 0), PopupPrimaryAxis.Vertical);
                    }

                case PlacementMode.Left:
                    if (IsPlacingOfMiddle)
                    {
                        return new CustomPopupPlacement(new Point(-popupSize.Width, -(popupSize.Height / 2) + (targetSize.Height / 2)), PopupPrimaryAxis.Vertical);
                    }
                    else
                    {
                        return new CustomPopupPlacement(new Point(-popupSize.Width, 0), PopupPrimaryAxis.Vertical);
                    }

                case PlacementMode.Top:
                    if (IsPlacingOfMiddle)
                    {
                        return new CustomPopupPlacement(new Point(-(popupSize.Width / 2) + (targetSize.Width / 2), -popupSize.Height),
                            PopupPrimaryAxis.Horizontal);
                    }
                    else
                    {
                        return new CustomPopupPlacement(new Point(0, -popupSize.Height), PopupPrimaryAxis.Horizontal);
                    }

                default:
                    // Not reached from CalculatePopupPlacement, which only passes the four sides.
                    return new CustomPopupPlacement();
            }
        }

        /// <summary>
        /// Walks logical Parent links and returns true at any ContentWithPointerDropDownButton. It
        /// returns false once the chain ends or reaches a parent that is not a FrameworkElement.
        /// </summary>
        private static bool IsLogialChild(FrameworkElement child)
        {
            if (child is ContentWithPointerDropDownButton)
            {
                return true;
            }

            if (child?.Parent == null)
            {
                return false;
            }

            return IsLogialChild(child.Parent as FrameworkElement);
        }

        /// <summary>
        /// Walks visual parents and returns true once an ancestor's runtime type is named
        /// PopupRoot, the host of popup content. It returns false at the top of the tree.
        /// </summary>
        public static bool IsVisualChild(DependencyObject child)
        {
            var parent = VisualTreeHelper.GetParent(child);

            if (parent == null)
            {
                return false;
            }

            if (parent is FrameworkElement frameworkElement && frameworkElement.GetType().Name.Equals("PopupRoot"))
            {
                return true;
            }

            return IsVisualChild(parent);
        }

        #endregion local private methods

        #endregion Methods
    }
}
