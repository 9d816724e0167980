using System.Windows.Input;

namespace FTM.UI.Controls.NumericUpDown.Gestures
{
    /// <summary>
    /// Represents a mouse wheel gesture with specific direction (up, down).
    /// </summary>
    public class MouseWheelGesture : MouseGesture
    {
        /// <summary>
        /// Gets or sets the direction of the rotation of the mouse wheel.
        /// </summary>
        public WheelDirection Direction { get; set; }

        /// <summary>
        /// Gets static property of MouseWheelUpGesture.
        /// </summary>
        public static MouseWheelGesture WheelUp
        {
            get
            {
                // Each access returns a new instance, so changing its Direction affects no other
                // user.
                return new MouseWheelGesture() { Direction = WheelDirection.Up };
            }
        }

        /// <summary>
        /// Gets static property of MouseWheelDownGesture.
        /// </summary>
        public static MouseWheelGesture WheelDown
        {
            get
            {
                return new MouseWheelGesture() { Direction = WheelDirection.Down };
            }
        }

        /// <summary>
        /// Init a new Mouse Wheel Gesture.
        /// </summary>
        public MouseWheelGesture()
            : base(MouseAction.WheelClick)
        {
        }

        /// <summary>
        /// Init a new Mouse Wheel Gesture.
        /// </summary>
        /// <param name="modifiers">Sets a value that indicates which modifier keys (CTRL, SHIFT, ALT, or Windows logo key) must be pressed in combination with the mouse action.</param>
        public MouseWheelGesture(ModifierKeys modifiers)
            : base(MouseAction.WheelClick, modifiers)
        {
        }

        /// <summary>
        /// Compare the target element and input event args to current actions.
        /// </summary>
        /// <param name="targetElement">Gets Target element.</param>
        /// <param name="inputEventArgs">Gets Event args.</param>
        /// <returns>Value that indecates if the action is match.</returns>
        public override bool Matches(object targetElement, InputEventArgs inputEventArgs)
        {
            // The base check covers the modifier keys and the WheelClick action given to the base
            // constructor.
            if (!base.Matches(targetElement, inputEventArgs))
            {
                return false;
            }

            // Only wheel events carry a Delta, so every other input event is rejected.
            if (!(inputEventArgs is MouseWheelEventArgs))
            {
                return false;
            }

            MouseWheelEventArgs mouseArgs = (MouseWheelEventArgs)inputEventArgs;
            switch (this.Direction)
            {
                case WheelDirection.None:
                    // None matches only an event with a zero Delta.
                    return mouseArgs.Delta == 0;
                case WheelDirection.Up:
                    // A positive Delta means the wheel turned away from the user.
                    return mouseArgs.Delta > 0;
                case WheelDirection.Down:
                    return mouseArgs.Delta < 0;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Indecates the rotation direction of the wheel.
        /// </summary>
        public enum WheelDirection
        {
            /// <summary>
            /// No information about the rotation specified in the EventArgs.
            /// </summary>
            None,

            /// <summary>
            /// The wheel rotated away from the user.
            /// </summary>
            Up,

            /// <summary>
            /// The wheel rotated towards the user.
            /// </summary>
            Down,
        }
    }
}
