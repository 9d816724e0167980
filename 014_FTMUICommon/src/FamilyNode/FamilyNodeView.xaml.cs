/*
 * Turns mouse, touch and stylus input on the node's main button into the shared NodeClicked,
 * NodeRightClicked and NodeDoubleClicked routed commands. Each command receives the button's
 * CommandParameter, with the button as target. Right-click and double-click raise NodeClicked
 * first, so the node is selected before the specific action runs. The file also exposes
 * ShowExtendedToolTip, a bindable flag that defaults to true.
 */
using System.Windows;
using System.Windows.Input;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;


namespace FTM.UI.Common.FamilyNode
{
    public partial class FamilyNodeView
    {
        /// <summary>
        /// The default constructor fixes only the width at 80 and leaves the height to the layout.
        /// </summary>
        public FamilyNodeView()
        {
            InitializeComponent();
            this.Width = 80;
        }

        public FamilyNodeView(int height, int width)
        {
            InitializeComponent(); 
            this.Height = height;
            this.Width = width;

        }

        private void MainBtn_OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // NodeClicked runs before NodeRightClicked, so handlers of the right-click see the
            // node already selected.
            EventCommands.NodeClicked.Execute(((System.Windows.Controls.Button)sender).CommandParameter, (System.Windows.Controls.Button)sender);
            EventCommands.NodeRightClicked.Execute(((System.Windows.Controls.Button)sender).CommandParameter, (System.Windows.Controls.Button)sender);
        }

        private void MainBtn_OnTouchUp(object sender, TouchEventArgs e)
        {
            EventCommands.NodeClicked.Execute(((System.Windows.Controls.Button)sender).CommandParameter, (System.Windows.Controls.Button)sender);
        }

        private void MainBtn_OnStylusSystemGesture(object sender, StylusSystemGestureEventArgs e)
        {
            // A stylus right-tap raises only NodeRightClicked, without the preceding NodeClicked
            // that a mouse right-click sends.
            if (e.SystemGesture == SystemGesture.RightTap)
            {
                EventCommands.NodeRightClicked.Execute(((System.Windows.Controls.Button)sender).CommandParameter, (System.Windows.Controls.Button)sender);
            }
        }

        private void MainBtn_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            EventCommands.NodeClicked.Execute(((System.Windows.Controls.Button)sender).CommandParameter, (System.Windows.Controls.Button)sender);
            EventCommands.NodeDoubleClicked.Execute(((System.Windows.Controls.Button)sender).CommandParameter, (System.Windows.Controls.Button)sender);
        }

        /// <summary>
        /// Registration uses the const name declared below. The default of true means the extended
        /// tool tip is shown unless a binding turns it off.
        /// </summary>
        public static readonly DependencyProperty ShowExtendedToolTipProperty =
            DependencyProperty.Register(ShowExtendedToolTipPropertyName, typeof(bool), typeof(FamilyNodeView), new FrameworkPropertyMetadata(true));

        public bool ShowExtendedToolTip
        {
            get { return (bool)GetValue(ShowExtendedToolTipProperty); }
            set { SetValue(ShowExtendedToolTipProperty, value); }
        }

        public const string ShowExtendedToolTipPropertyName = "ShowExtendedToolTip";

        private void GroupColorOnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Always uses MainBtn rather than the sender, so a click on the group color selects
            // the same node as a click on the main button.
            EventCommands.NodeClicked.Execute(MainBtn.CommandParameter, MainBtn);
        }
    }
}
